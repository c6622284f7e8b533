public interface syvelinIGui3dScrollBarProController : syvelinIGui3dBaseController
{
}
