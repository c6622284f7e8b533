public interface syvelinIGui3dLineBorderProController : syvelinIGui3dBaseController
{
}
