public interface syvelinIGui3dTunerWeekController : syvelinIGui3dBaseController
{
}
