public interface syvelinIGui3dBarGraphController : syvelinIGui3dBaseController
{
	float max { get; set; }
	syvelinIGui3dMeshBarGraph meshBarGraph { get; }
	float min { get; set; }
	float value { get; set; }
}
