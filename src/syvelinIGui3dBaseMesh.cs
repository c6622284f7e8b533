public interface syvelinIGui3dBaseMesh
{
}
