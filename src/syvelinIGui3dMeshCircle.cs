public interface syvelinIGui3dMeshCircle : syvelinIGui3dBaseMesh
{
}
