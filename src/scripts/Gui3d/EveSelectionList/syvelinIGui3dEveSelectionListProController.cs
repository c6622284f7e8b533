public interface syvelinIGui3dEveSelectionListProController : syvelinIGui3dBaseController
{
}
