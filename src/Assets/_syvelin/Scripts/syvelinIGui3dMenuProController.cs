public interface syvelinIGui3dMenuProController : syvelinIGui3dBaseController
{
}
