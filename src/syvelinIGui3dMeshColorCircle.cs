public interface syvelinIGui3dMeshColorCircle : syvelinIGui3dBaseMesh
{
}
