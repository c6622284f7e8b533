public interface syvelinIGui3dResizeProController : syvelinIGui3dBaseController
{
}
