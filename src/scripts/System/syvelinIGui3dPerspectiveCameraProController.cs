public interface syvelinIGui3dPerspectiveCameraProController
{
}
