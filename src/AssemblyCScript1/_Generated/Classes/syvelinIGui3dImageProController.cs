public interface syvelinIGui3dImageProController : syvelinIGui3dBaseController
{
}
