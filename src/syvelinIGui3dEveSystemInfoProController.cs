public interface syvelinIGui3dEveSystemInfoProController : syvelinIGui3dBaseController
{
}
