public interface syvelinIGui3dTextProController : syvelinIGui3dBaseController
{
}
