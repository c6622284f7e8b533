public delegate void syvelinGui3dLoaderProControllerEvent(syvelinIGui3dLoaderProController sender);

public interface syvelinIGui3dLoaderProController : syvelinIGui3dBaseController
{
}
