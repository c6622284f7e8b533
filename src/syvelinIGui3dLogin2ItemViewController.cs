public interface syvelinIGui3dLogin2ItemViewController : syvelinIGui3dBaseController
{
	void Hide();
	void Show(syvelinIGui3dLogin2ItemController item);
	syvelinIGui3dLogin2ItemController currentItem { get; }
}
