public delegate void syvelinGui3dEveSeatProEvent(syvelinIGui3dEveSeatProController sender);

public interface syvelinIGui3dEveSeatProController : syvelinIGui3dBaseController
{
}
