public interface IBaseMVController
{
	syvelinIGui3dBaseController baseGfx { get; }
	string referenceID { get; }
	void Destroy();
	void UpdatePresentation();
}
