public interface syvelinIGui3dMeshBorder
{
}
