using UnityEngine;

public sealed class TouchScreenKeyboard {
  public TouchScreenKeyboard (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) {
  }
  
  public static Rect area {
    get { return default(Rect); }
  }
  
  public static bool hideInput {
    get { return false; }
    set { }
  }
  
  public static bool visible {
    get { return false; }
  }
  
  public bool active {
    get { return false; }
    set { }
  }
  
  public bool done {
    get { return false; }
  }
  
  public string text {
    get { return string.Empty; }
    set { }
  }
  
  public bool wasCanceled {
    get { return false; }
  }
  
  /// <summary>
  /// Returns null, so a caller such as syvelinKeyboardManagerController.OpenKeyboard keeps a null
  /// keyboard. It takes the Open branch again on its next call, and its onUpdate never enters the
  /// keyboard-polling path.
  /// </summary>
  public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType) {
    return null;
  }
  
  public static TouchScreenKeyboard Open (string text) {
    return null;
  }
  
  public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) {
    return null;
  }
  
  public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection) {
    return null;
  }
  
  public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) {
    return null;
  }
  
  public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) {
    return null;
  }
  
  public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) {
    return null;
  }
}
