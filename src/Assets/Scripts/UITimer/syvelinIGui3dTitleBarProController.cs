public interface syvelinIGui3dTitleBarProController : syvelinIGui3dBaseController
{
}
