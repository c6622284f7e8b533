public interface syvelinIGui3dBackgroundController : syvelinIGui3dBaseController
{
}
