public interface syvelinIGui3dMeshBarGraph
{
}
