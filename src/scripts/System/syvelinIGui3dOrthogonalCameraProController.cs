public interface syvelinIGui3dOrthogonalCameraProController
{
}
