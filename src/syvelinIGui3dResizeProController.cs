public interface syvelinIGui3dResizeProController : syvelinIGui3dBaseController
{
	void AttachTo(syvelinIGui3dBaseController oItem);
}
