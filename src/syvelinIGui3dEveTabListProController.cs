public delegate void syvelinGui3dEveTabListProEvent(syvelinIGui3dEveTabListProController sender);

public interface syvelinIGui3dEveTabListProController : syvelinIGui3dBaseController
{
	void AddItem(syvelinIGui3dBaseController item);
	void Animate(bool show);
	void Hide();
	void RemoveAllItems(bool destroy = true);
	bool isEditable { get; set; }
	bool isHide { get; }
	bool isOnAnimation { get; }
	syvelinIGui3dListProController list { get; set; }
	syvelinGui3dEveTabListAnimationProEvent onEndAnimation { get; set; }
	syvelinGui3dEveTabListProEvent onOptionClickedCallback { get; set; }
	syvelinGui3dEveTabListAnimationProEvent onStartAnimation { get; set; }
}
