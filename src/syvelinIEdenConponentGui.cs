using System.Collections.Generic;

public enum syvelinEEdenConponentGuiViewMode
{
	Classic,
	Modal,
	Hidden,
	TextOnly,
	ClassicWithText,
	KeepOpened,
	Widget,
}

public enum syvelinEEdenComponentGuiHideMode
{
	Never,
	Always,
	Logic,
}

public enum syvelinEEdenComponentGuiInteractiveMode
{
	Always,
	Never,
	Logic,
}

public delegate void syvelinEdenConponentGuiViewCallback(uint prmID, object value);

public interface syvelinIEdenConponentGui
{
	bool readOnly { get; set; }
	syvelinEEdenConponentGuiViewMode viewMode { get; set; }
	bool enableCircle { get; set; }
	List<syvelinEdenConponentGui.TextFormat> textFormats { get; }
	syvelinEEdenComponentGuiHideMode hideMode { get; }
	syvelinEEdenComponentGuiInteractiveMode interactiveMode { get; }
	void SetHideMode(syvelinEEdenComponentGuiHideMode eMode, uint prmID = 0, object prmValue = null);
	void SetInteractiveMode(syvelinEEdenComponentGuiInteractiveMode eMode, uint prmID = 0, object prmValue = null);
	void AddState(int id, object oState);
	void AddCurrentStateAs(int id);
	syvelinEdenConponentGuiViewCallback onViewCallback { get; set; }
}
