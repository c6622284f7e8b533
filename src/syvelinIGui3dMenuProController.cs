public interface syvelinIGui3dMenuProController : syvelinIGui3dBaseController
{
	void AddItem(syvelinIGui3dBaseController oItem);
	void CreateViewPort();
	void DestroyViewPort();
	bool horizontal { get; set; }
	int itemPixelHeight { get; set; }
	string label { get; set; }
	syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback { get; set; }
	syvelinIGui3dScrollBarProController scrollBar { get; }
	syvelinIGui3dTitleBarProController titleBar { get; }
}
