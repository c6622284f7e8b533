public interface syvelinIGui3dWebCameraImageController : syvelinIGui3dBaseController
{
}
