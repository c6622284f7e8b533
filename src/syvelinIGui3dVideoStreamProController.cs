public interface syvelinIGui3dVideoStreamProController : syvelinIGui3dBaseController
{
}
