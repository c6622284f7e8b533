public delegate void syvelinGui3dEveTabListProEvent(syvelinIGui3dEveTabListProController sender);

public interface syvelinIGui3dEveTabListProController : syvelinIGui3dBaseController
{
}
