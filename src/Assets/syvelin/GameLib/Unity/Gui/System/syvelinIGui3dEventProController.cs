public delegate void syvelinGui3dEventProControllerEvent(syvelinIGui3dEventProController sender);

public interface syvelinIGui3dEventProController : syvelinIGui3dBaseController
{
}
