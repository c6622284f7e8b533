public delegate void syvelinGui3dSliderProEvent(syvelinIGui3dSliderProController sender);

public interface syvelinIGui3dSliderProController : syvelinIGui3dBaseController
{
}
