public interface syvelinIGui3dBarController : syvelinIGui3dBaseController
{
}
