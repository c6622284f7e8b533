public interface syvelinIGui3dEveLoaderProController : syvelinIGui3dBaseController
{
}
