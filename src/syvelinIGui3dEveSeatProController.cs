public delegate void syvelinGui3dEveSeatProEvent(syvelinIGui3dEveSeatProController sender);

public interface syvelinIGui3dEveSeatProController : syvelinIGui3dBaseController
{
	void AddItem(string name);
	void AddItem(string name, UnityEngine.Color color, UnityEngine.Texture2D texture, UnityEngine.Vector4 textureTransform);
	void ClearAllItems();
	bool IsDisable { get; set; }
	bool IsHide { get; set; }
	void SetIcon(IconModel icon);
	syvelinGui3dEveRowProController baseItemRow { get; }
	bool isArrowSubMenuVisible { get; set; }
	bool isTimerMode { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	syvelinGui3dEveSeatProEvent onSelectionChangedCallback { get; set; }
	int selectedItem { get; set; }
}
