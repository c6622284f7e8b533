using UnityEngine;

public interface syvelinIGui3dTextProController : syvelinIGui3dBaseController
{
	bool editable { get; set; }
	syvelinKeyboardManagerEvent onKeyboardCallback { get; set; }
	Color placeholderColor { get; set; }
	string placeholderValue { get; set; }
	string textValue { get; set; }
}
