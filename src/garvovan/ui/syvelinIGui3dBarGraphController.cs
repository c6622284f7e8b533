public interface syvelinIGui3dBarGraphController : syvelinIGui3dBaseController
{
}
