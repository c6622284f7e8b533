public interface syvelinIGui3dTunerController : syvelinIGui3dBaseController
{
}
