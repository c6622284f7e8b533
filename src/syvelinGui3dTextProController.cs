/*
 * Runs a 3D text field built from three parts: a base item that carries the collider and the
 * background mesh, a mesh text child offset along local z, and a cursor shared across the GUI
 * system. onAwake must run before any other member is used, because it creates both items and
 * connects the base item's screen, layer, size, transparency, deactivation and selection events to
 * the handlers here. Clicking an editable field opens the keyboard, takes cursor ownership and
 * starts the cursor. After that, each presentation refresh or keyboard event moves the cursor, but
 * only for the instance that owns it. onDestroy drops the keyboard callback, stops the cursor and
 * terminates both items.
 */
using System;
using UnityEngine;
using syvelin.Unity;
using syvelinGuiSystem = syvelin.Unity.Gui.System;

public class syvelinGui3dTextProController: syvelinIGui3dTextProController, syvelinIGui3dBaseController
{
  private MonoBehaviour _behaviour;
  private syvelinGui3dItem _baseItem;
  private syvelinGui3dMeshText _textItem;
  private float _zHeight;
  private syvelinKeyboardManagerEvent _onKeyboardCallback;
  private syvelinIGui3dEveCursorProController _cursor;
  /// <summary>
  /// Static, so only one controller owns the shared cursor at a time, and update_cursor returns
  /// early in every other instance.
  /// </summary>
  private static syvelinGui3dTextProController _cursorOwner;

  public syvelinIGui3dItem item
  {
    get { return _baseItem; }
  }

  public syvelinIGui3dMeshText text
  {
    get { return _textItem; }
  }

  public float zHeight
  {
    get { return _zHeight; }
  }


  public void Update()
  {
    update_presentation();
  }

  public Color backgroundColor
  {
    get { return _baseItem.mesh.color; }
    set { _baseItem.mesh.color = value; }
  }

  public Color textColor
  {
    get { return _textItem.color; }
    set { _textItem.color = value; }
  }

  public string textValue
  {
    get { return _textItem.text; }
    set { _textItem.text = value; }
  }

  public Color placeholderColor
  {
    get { return _textItem.colorPlaceholder; }
    set { _textItem.colorPlaceholder = value; }
  }

  public string placeholderValue
  {
    get { return _textItem.textPlaceholder; }
    set { _textItem.textPlaceholder = value; }
  }

  public bool editable
  {
    get { return _textItem.editable; }
    set { _textItem.editable = value; }
  }


  public syvelinKeyboardManagerEvent onKeyboardCallback
  {
    set { _onKeyboardCallback = value; }
    get { return _onKeyboardCallback; }
  }


  public void onAwake(MonoBehaviour behaviour)
  {
    _behaviour = behaviour;
    GameObject oBase = _behaviour.gameObject;

    _baseItem = new syvelinGui3dItem();
    _baseItem.Init(oBase, oBase.GetComponent<BoxCollider>(), this, 0);
    _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(this.onScreenChanged);
    _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(this.onLayerChanged);
    _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(this.onSizeChanged);
    _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(this.onTransparencyChanged);

    _baseItem.mesh.color = syvelinGuiSystem.skin.backgroundColor;

    // The cursor is shared, so whichever field is being deactivated stops it, even if another
    // field owns it.
    _baseItem.onWillbeDeactivatedCallback += delegate(syvelinIGui3dItem i)
    {
      _cursor.Stop();
    };

    _baseItem.selectionCallbacks.enableLongDown = true;
    _baseItem.selectionCallbacks.onLongDownCallback = delegate(syvelinSelectionManager.SelectionData a)
    {
      // A long press replaces the whole text with the clipboard contents instead of inserting
      // them. It does nothing on mobile platforms or when the field is not editable.
      if (editable && !(Application.isMobilePlatform))
      {
        _textItem.text = msUtility.Paste();
        _textItem.Update();
      }
    };
    _baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(this.onClicked);

    // The text sits 0.001 along negative local z from the base. zHeight reports this same value.
    Vector3 cTextGuiRelativePositionZ = new Vector3(0, 0, -0.001f);

    _textItem = new syvelinGui3dMeshText(0);
    _textItem.Init();
    _textItem.gameObject.name = "_textItem";
    _textItem.text = string.Empty;
    _textItem.overflow = false;
    _textItem.editable = false;
    _textItem.anchor = TextAnchor.MiddleCenter;
    _textItem.color = syvelinGuiSystem.skin.textColor;
    // The placeholder uses the skin text color with every channel, alpha included, halved.
    _textItem.colorPlaceholder = syvelinGuiSystem.skin.textColor * 0.5f;
    _textItem.gameObject.transform.parent = oBase.transform;
    _textItem.gameObject.transform.localPosition = cTextGuiRelativePositionZ;

    _cursor = syvelinGuiSystem.sharedCursor;
    _cursor.item.isActive = false;
    // Done and Cancel hide the cursor. Every keyboard action, including those two, then
    // repositions it.
    _onKeyboardCallback += delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
    {
      if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done ||
          eAction == syvelinKeyboardManagerController.EKeybordAction.Cancel) 
      {
        _cursor.Hide();
      }
      update_cursor();
    };

    _zHeight = cTextGuiRelativePositionZ.z;
  }


  public void onDestroy()
  {
    _onKeyboardCallback = null;

    _cursor.item.isActive = false;
    _cursor.Stop();

    _textItem.Term();
    _baseItem.Term();
  }

  void onScreenChanged(float w, float h)
  {
    update_presentation();
  }

  void onLayerChanged(GameObject oObj, int previousLayer)
  {
    syvelinIGui3dItem cCursorItem = _cursor.item;

    int iLayer = oObj.layer;
    _textItem.gameObject.layer = iLayer;
    cCursorItem.layer = iLayer;
  }

  void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }

  void onTransparencyChanged(float transparency)
  {
    // Only the text receives transparency changes here. The background mesh is left untouched.
    _textItem.transparency = transparency;
  }

  void onClicked(syvelinSelectionManager.SelectionData oData)
  {
    if (_textItem.editable)
    {
      syvelinGuiSystem.ShowKeyboard(this, true);

      // Clicking makes this instance the cursor owner, which takes the cursor from any other
      // field.
      _cursorOwner = this;
      _cursor.Start();
      update_cursor();
    }
  }

  void update_presentation()
  {
    _textItem.containerSize = _baseItem.size;
    _textItem.Update();

    update_cursor();
  }
  
  void update_cursor()
  {
    if (_cursorOwner != this) return;

    Vector3 cMaxPos = Vector3.zero;  
    Vector3 cTextSize = Vector3.zero;
    
    float iFontHeight = 0;

    // Empty text has no bounds to measure, so the field briefly holds "I" to take its bounds and
    // then goes back to empty. This gives the cursor a one-line height.
    if (_textItem.text == string.Empty)
    {
      _textItem.text = "I";
      _textItem.Update();
      cMaxPos = _textItem.textBounds.max;
      cTextSize = _textItem.textBounds.size;
      // Cursor height is the height of "I" plus twice mainCamera.pixelSize.x.
      iFontHeight = _textItem.MeasureText("I").y + syvelin.Unity.Gui.System.mainCamera.pixelSize.x *2;

      _textItem.text = string.Empty;
      _textItem.Update();
    }
    else
    {
      cMaxPos = _textItem.textBounds.max;
      cTextSize = _textItem.textBounds.size;

      cMaxPos = _textItem.textBounds.max;
      iFontHeight = _textItem.MeasureText("I").y + syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 2;
    }

    int iSpaceCount = 0;
    if (_textItem.text.EndsWith(" "))
    {
      // Counts trailing spaces. For "ab  ", Length 4 minus trimmed length 2 gives 2, so the cursor
      // shifts right by 2 * MeasureSpace().
      iSpaceCount = _textItem.text.Length - _textItem.text.TrimEnd(' ').Length;
    }

    cMaxPos.x += iSpaceCount * _textItem.MeasureSpace();
    // Shifts the cursor up by half the difference between the cursor height and the text bounds
    // height.
    cMaxPos.y += (iFontHeight - cTextSize.y) /  2;

    // With empty text the cursor's x is taken from the text's world position. Its z is overwritten
    // below.
    if (_textItem.text.Length == 0)
    {
      Vector3 cPosition = _textItem.transform.position;
      cMaxPos.x = cPosition.x;
      cMaxPos.z = cPosition.z;
    }

    // The cursor is twice mainCamera.pixelSize.x wide and one font height tall.
    _cursor.item.size = new Vector3(syvelinGuiSystem.mainCamera.pixelSize.x*2, iFontHeight, 0);
    // z is always forced to -99, whatever the text bounds gave.
    cMaxPos.z = -99f;
    _cursor.item.transform.position = cMaxPos;

  }
}
