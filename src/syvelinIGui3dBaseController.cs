public interface syvelinIGui3dBaseController : syvelinIUpdatable
{
	syvelinIGui3dItem item { get; }
	syvelinIGui3dMeshText text { get; }
	float zHeight { get; }
}
