/*
 * Routes typed text into one syvelinIGui3dTextProController at a time, using TouchScreenKeyboard
 * on touch devices and Input key polling otherwise. OpenKeyboard binds a controller and remembers
 * its starting text. The MonoBehaviour at the end forwards Unity's Update to onUpdate, which
 * writes typed text into the controller and restores the starting text on cancel. Cancel goes to
 * both the controller's callback and onKeyboardCallback, Done from onUpdate only to
 * onKeyboardCallback, and TextChange only to the controller. The two close methods send Done or
 * Cancel to the controller, then unbind.
 */
using UnityEngine;

using syvelin.Unity;

public delegate void syvelinKeyboardManagerEvent(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController);

public class syvelinKeyboardManagerController : syvelinIKeyboardManagerController {
  public enum EKeybordAction {
    Init,
    Done,
    Cancel,
    Active,
    
    /// <summary>
    /// TextChange is pinned to 5. Init and Active are never raised in this class.
    /// </summary>
    TextChange = 5
  };
  
  private MonoBehaviour _behaviour;
  private TouchScreenKeyboard _keyboard;
  
  private TouchScreenKeyboardType _eType;
  private bool _secure;
  private bool _alert;
  private bool _multiLine;
  private bool _autocorrection;
  
  private syvelinIGui3dTextProController _textController;
  private syvelinKeyboardManagerEvent _onKeyboardCallback;
  
  /// <summary>
  /// _beginText is restored on cancel; _lastText is compared each frame to detect edits.
  /// </summary>
  private string _beginText = string.Empty;
  private string _lastText = string.Empty;
  
  public bool secure {
    get { return _secure; }
    set { _secure = value; }
  }
  
  public bool alert {
    get { return _alert; }
    set { _alert = value; }
  }
  
  public bool multiLine {
    get { return _multiLine; }
    set { _multiLine = value; }
  }
  
  public bool autocorrection {
    get { return _autocorrection; }
    set { _autocorrection = value; }
  }
  
  public TouchScreenKeyboardType eType {
    get { return _eType; }
    set { _eType = value; }
  }
  
  public syvelinKeyboardManagerEvent onKeyboardCallback {
    get { return _onKeyboardCallback; }
    set { _onKeyboardCallback = value; }
  }
  
  public void OpenKeyboard (syvelinIGui3dTextProController textController, bool bForceReopen = false) {
    // Switching to a different controller first sends Done to the previous one's callback.
    if (_textController != null && _textController != textController) {
      if (_textController.onKeyboardCallback != null) {
        _textController.onKeyboardCallback (this, EKeybordAction.Done, _textController);
      }
    }
    
    _textController = textController;
    
    if (_textController != null) {
      _beginText = _lastText = _textController.textValue;
    }
    
    if (syvelinSystem.isTouch) {
      if (_keyboard == null) {
        _keyboard = TouchScreenKeyboard.Open(_textController.textValue, _eType, _autocorrection, _multiLine, _secure, _alert, _textController.placeholderValue);
      }
      else {
        if (bForceReopen) {
          CloseKeyboard (true);
          _keyboard = TouchScreenKeyboard.Open(_textController.textValue, _eType, _autocorrection, _multiLine, _secure, _alert, _textController.placeholderValue);
        }
        else {
          // An existing keyboard is reused and only has its text replaced.
          _keyboard.text = _textController.textValue;
        }
      }
    }
  }
  
  public void CloseKeyboard (bool bLostFocus = false) {
    if (_textController != null && _textController.onKeyboardCallback != null) {
      _textController.onKeyboardCallback (this, EKeybordAction.Done, _textController);
    }
    
    // The native keyboard is deactivated only when focus is lost; otherwise the reference is just
    // dropped.
    if (bLostFocus && _keyboard != null) {
      _keyboard.active = false;
    }
    
    _keyboard = null;
    _textController = null;
  }
  
  public void CloseKeyboardWithoutDone (bool bLostFocus = false) {
    if (_textController != null && _textController.onKeyboardCallback != null) {
      _textController.onKeyboardCallback (this, EKeybordAction.Cancel, _textController);
    }
    
    if (bLostFocus && _keyboard != null) {
      _keyboard.active = false;
    }
      
    _keyboard = null;
    _textController = null;
  }
  
  public void onAwake (MonoBehaviour behaviour) {
    _behaviour = behaviour;
  }
  
  public void onDestroy () {
  }
  
  public void onUpdate () {
    if (_textController != null) {
      if (syvelinSystem.isTouch) {
        if (_keyboard != null) {
          if (_keyboard.wasCanceled) {
            // The keyboard text is written and then replaced by the starting text, so a cancel
            // leaves the controller as it was when opened.
            _textController.textValue = _keyboard.text;
            _keyboard = null;
            _textController.textValue = _beginText;
            _textController.Update();
            _textController.onKeyboardCallback(this, EKeybordAction.Cancel, _textController);
            
            if (_onKeyboardCallback != null) {
              _onKeyboardCallback (this, EKeybordAction.Cancel, _textController);
            }
          }
          else if (_keyboard.done) {
            // Keeps the typed text and drops the keyboard. The controller stays bound, so later
            // frames skip polling but still check for text changes.
            _textController.textValue = _keyboard.text;
            _keyboard = null;
            
            if (_onKeyboardCallback != null) {
              _onKeyboardCallback (this, EKeybordAction.Done, _textController);
            }
          }
          else if (_keyboard.active) {
            _textController.textValue = _keyboard.text;
          }
          else {
            // A keyboard that went inactive without done or cancel keeps its text and is dropped.
            _textController.textValue = _keyboard.text;
            _keyboard = null;
          }
        }
      }
      else {
        // GetKey is true on every held frame, so holding Escape repeats the cancel each frame, and
        // holding Return repeats Done.
        if (Input.GetKey(KeyCode.Escape)) {
          _textController.textValue = _beginText;
          _textController.Update();
          _textController.onKeyboardCallback(this, EKeybordAction.Cancel, _textController);
          
          if (_onKeyboardCallback != null) {
            _onKeyboardCallback (this, EKeybordAction.Cancel, _textController);
          }
        }
        else if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) {
          if (_onKeyboardCallback != null) {
            _onKeyboardCallback (this, EKeybordAction.Done, _textController);
          }
        }
        else if (Input.inputString != string.Empty) {
          if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Tab)) {
          }
          else if (Input.GetKey(KeyCode.Delete) || Input.GetKey(KeyCode.Backspace)) {
            // Removes one character per frame while the key is held and input arrives. For
            // example, "abc" becomes "ab", and "a" becomes empty.
            if (_textController.textValue.Length > 0) {
              int nLength = _textController.textValue.Length - 1;
              if(nLength > 0) {
                _textController.textValue = _textController.textValue.Substring(0, nLength);
              }
              else {
                _textController.textValue = string.Empty;
              }
            }
          }
          else {
            // Trim strips backspace characters from both ends only before appending.
            string str = Input.inputString.Trim(new char[]{'\b'});
            _textController.textValue = _textController.textValue + str;
          }
        }
      }
      
      // Fires once per frame in which the text differs from the last seen value. For example, "ab"
      // becoming "aba" refreshes the controller and sends TextChange.
      if (_textController != null && _lastText != _textController.textValue) {
        _textController.Update();
        _textController.onKeyboardCallback(this, EKeybordAction.TextChange, _textController);
        _lastText = _textController.textValue;
      }
    }
  }
}

public class syvelinKeyboardManager : MonoBehaviour {
  private syvelinKeyboardManagerController _controller = new syvelinKeyboardManagerController();

  public syvelinIKeyboardManagerController syvelinController {
    get { return _controller; }
  }
  
  void Awake () {
    // Turning off GUI layout skips Unity's layout pass; Awake then hands this behaviour to the
    // controller.
    useGUILayout = false;
    
    _controller.onAwake(this);
  }
  
  void Update () {
    _controller.onUpdate();
  }
}
