public interface syvelinIGui3dListProController : syvelinIGui3dBaseController
{
}
