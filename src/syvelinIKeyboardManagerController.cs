public interface syvelinIKeyboardManagerController
{
	bool secure { get; set; }
	syvelinKeyboardManagerEvent onKeyboardCallback { get; set; }
	void OpenKeyboard(syvelinIGui3dTextProController textController, bool bForceReopen = false);
	void CloseKeyboard(bool bLostFocus = false);
	void CloseKeyboardWithoutDone(bool bLostFocus = false);
}
