public interface syvelinIGui3dTextController : syvelinIGui3dBaseController
{
}
