public interface syvelinIGui3dVideoStreamController : syvelinIGui3dBaseController
{
}
