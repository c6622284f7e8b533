/*
 * Drives a row that carries a lock button and a hidden password field. Clicking the lock shows the
 * field, unless timer mode is on. On the keyboard's Done action the MD5 hash of the typed text is
 * compared with the stored password. A match toggles the unlocked state, swaps the lock icon and
 * raises the value-change callback; a mismatch starts a blink-error coroutine. For map-style rows,
 * the click also widens an icon-style row into summary style on the overlay layer, and Done
 * narrows it back. onAwake creates the lock button and the text field, so it must run before any
 * other member. update_presentation lays out both children for the current visual style, then
 * updates the base row.
 */
using UnityEngine;
using System.Collections.Generic;

/// @class syvelinGui3dEveRowLockProController
/// 
/// @brief Main controller of a syvelinGui3dEveRowLockProController.
/// 
public class syvelinGui3dEveRowLockProController : syvelinIGui3dEveRowLockProController, syvelinIGui3dBaseController {
  /// @fn    syvelinIGui3dMesh lockMesh
  /// @brief The lock.
  public syvelinIGui3dMesh lockMesh{ get { return _lock.item.mesh;}}

  /// @fn IconModel GetIcon ()
  ///
  /// @brief Gets an icon.
  ///
  /// @return The icon.
  public IconModel GetIcon () { return _iconLock;}

  /// @fn    string password { get; set; }
  /// @brief Gets or sets the password.
  public string password { get { return _password;} set {_password = value; } }

  /// <summary>
  /// Host behaviour given to onAwake; error-blink coroutines are started on it.
  /// </summary>
  private MonoBehaviour      _behaviour = null;
  /// <summary>
  /// Underlying row; its item and text are shown through the item and text properties, and its
  /// size, layer and transparency events drive this controller.
  /// </summary>
  private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController ();
  /// <summary>
  /// Lock button created in onAwake; null until then.
  /// </summary>
  private syvelinIGui3dButtonProController _lock;
  /// <summary>
  /// Icon set for the lock: Icon and its size, offset and color show the locked state, the
  /// IconSelected values show the unlocked state.
  /// </summary>
  private IconModel  _iconLock= new IconModel();
  /// <summary>
  /// Expected MD5 hash in the format produced by msUtility.CalculateMD5Hash, not plain text; the
  /// empty default never equals a computed hash.
  /// </summary>
  private string _password = string.Empty;
  /// <summary>
  /// Handed to ShowOverlayCamera when edit mode opens; onAwake adds the handler that clears edit
  /// mode.
  /// </summary>
  private OverlayLayerEvent _onCloseEditMode;
  /// <summary>
  /// Password entry field, created inactive in onAwake and shown when the lock is clicked.
  /// </summary>
  private syvelinIGui3dTextProController oText;
    /// @fn    syvelinGui3dEveRowProController baseItemRow { get; }
    /// @brief Gets the base item row.
  public syvelinGui3dEveRowProController  baseItemRow { get { return _baseItem; } }
    
  public syvelinIGui3dItem item { get {return _baseItem.item;} }
  public syvelinIGui3dMeshText text { get{return _baseItem.text;} }
  /// <summary>
  /// z offset of the lock inside the row, set from offsetopt at the end of onAwake.
  /// </summary>
  public float zHeight { get{ return _zHeight;} }
  /// @fn    bool isFeedbackBarVisible { get; set; }
  /// @brief Gets or sets a value indicating if isFeedbackBarVisible.
  public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
  
  /// @fn    bool isArrowSubMenuVisible { get; set; }
  /// @brief Gets or sets a value indicating if isArrowSubMenuVisible.
  public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
    /// <summary>
    /// isUnlock is the value returned by GetValue; _editMode is true while a map-style row is
    /// widened into summary style on the overlay.
    /// </summary>
    bool isUnlock = false, _editMode = false;
  float _zHeight = 0;

  /// <summary>
  /// Raised only after a correct password toggles the lock, not by SetValue.
  /// </summary>
  public syvelinGui3dEveRowLockProEvent    onValueChangeCallback { get {return _onValueChangeCallback;} set {_onValueChangeCallback = value;} }
  /// @fn    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
  ///
  /// @brief Gets or sets the on click component callback.
  ///
  /// @return The on click component callback.
  public syvelinGui3dEveRowChildComponentProEvent    onClickComponentCallback { get {return _onClickComponentCallback;} set {_onClickComponentCallback = value;} }
  
  #region main
  /// <summary>
  /// Reapplies the whole layout, the hide and disable state and the base row update on each call.
  /// </summary>
  public void Update(){ 
    update_presentation(); 
  }
  #endregion
  
  private syvelinGui3dEveRowLockProEvent           _onValueChangeCallback = null;
  private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
  private bool    _isHide                   = false;
  private bool    _isDisable                = false;
  /// @var   private bool _isTimerMode = false;
  ///
  /// @brief The is timer mode.
  private bool _isTimerMode = false;
  /// @fn    public bool IsHide
  ///
  /// @brief Gets a value indicating if IsHide.
  public bool IsHide {
    get{ return _isHide; }
    set { 
      // Acts only on a real change, so setting the same value repeatedly does not trigger a layout
      // pass.
      if ( _isHide != value ) {
        _isHide = value;
        _baseItem.IsHide = value;
        
        this.update_presentation();
      }
    }
  }
  /// @fn    bool IsDisable { get; set; }
  ///
  /// @brief Gets a value indicating if IsDisable.
  public bool IsDisable {
    get{ return _isDisable; }
    set { 
      if ( _isDisable != value ) {
        _isDisable = value;
        _baseItem.IsDisable = value;
        this.update_presentation();
      }
    }
  }
  
  /// @fn    bool isTimerMode
  ///
  /// @brief Gets a value indicating if  isTimerMode timer mode.
  public bool isTimerMode{ get{return _isTimerMode;} set{ _isTimerMode = value;}}
  
   
  #region internal events
  /// <summary>
  /// Wires the base row's item events to this controller, then builds the lock button and the
  /// password field as children of the row item.
  /// </summary>
  public void  onAwake      (MonoBehaviour behaviour) {
   _behaviour = behaviour;
   _baseItem.onAwake (behaviour);
   _baseItem.item.onScreenChangedCallback  += new syvelinOnScreenChangedCallback  (onScreenChanged);
   _baseItem.item.onLayerChangedCallback   += new syvelinOnLayerChangedCallback (onLayerChanged );
   _baseItem.item.onSizeChangedCallback    += new syvelinOnSizeChangedCallback   (onSizeChanged);
   _baseItem.item.onTransparencyCallback    += new syvelinOnTransparencyCallback   (onTransparencyChanged);
   
   // Starting label overflow scale; the RowStyle layout replaces it with a value computed from the
   // text offset and lock width.
   _baseItem.overflowScale = new Vector3 (0.45f, 1f);
    
    
    // Small negative z that puts the lock just in front of the row surface; the text field goes
    // one step further, to -0.002.
    Vector3 offsetopt = new Vector3(0, 0, -0.001f);
    _lock = syvelin.Unity.Gui.System.CreateButton();
    _lock.item.gameObject.transform.parent = _baseItem.item.transform;
    _lock.item.gameObject.transform.localPosition = new Vector3(
      _lock.item.gameObject.transform.localPosition.x,
      _lock.item.gameObject.transform.localPosition.y,
      offsetopt.z);
    _lock.text.text = string.Empty;
    _lock.item.mesh.texture = _iconLock.Icon;
    _lock.item.mesh.scale = new Vector3(0.75f, 0.75f);
    _lock.item.mesh.Update();
    // Packs the icon's texture size (x, y) and offset (z, w) into one vector, which the next two
    // lines unpack.
    Vector4 numIconA = new Vector4(_iconLock.IconTextureSize.x,
                                   _iconLock.IconTextureSize.y,
                                   _iconLock.IconTextureOffset.x,
                                   _iconLock.IconTextureOffset.y);
    
    _lock.item.mesh.textureSize   = new Vector2(numIconA.x, numIconA.y);
    _lock.item.mesh.textureOffset = new Vector2(numIconA.z, numIconA.w);
    _lock.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
    };
    _lock.item.mesh.color = _iconLock.IconTextureColor;

    oText = syvelin.Unity.Gui.System.CreateText();
    oText.item.name = "inputText";
    oText.item.gameObject.transform.parent = _baseItem.item.transform;
    oText.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
    // Masks typed characters; the field starts hidden and is shown only by a lock click.
    oText.text.password = true;
    oText.placeholderValue = string.Empty;
    oText.editable = true;
    oText.text.overflow = false;
    oText.Update();
    oText.item.transform.localPosition = new Vector3(0,0,-0.002f);
    oText.item.gameObject.SetActive(false);

    //callbacks.
    oText.onKeyboardCallback += delegate (syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController) {
      // Only the Done action is handled; other keyboard actions leave the field and the lock
      // unchanged.
      if(eAction == syvelinKeyboardManagerController.EKeybordAction.Done){
        // Reverses the widening done on click. It keeps the right-bottom corner fixed: width 3 at
        // scale 1 from x 0 gives corner x 1.5, the new width is 1 and the new x is 1.5 - 0.5 = 1.
        // It also moves the row 0.1 back in z and returns it to the main layer.
        if(_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle && _baseItem.isMapStyle)
        {
          //close edit visual style
          _baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
          syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
          Vector3 p = _baseItem.item.transform.position;
          p = new Vector3(p.x + _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, 
            p.y - _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y);
          _baseItem.item.size = new Vector3(_baseItem.item.size.x / 3, _baseItem.item.size.y);
          _baseItem.item.transform.position = new Vector3(p.x - _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, 
            p.y + _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y,
            _baseItem.item.transform.position.z + 0.1f);
          _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
          update_presentation();
        }
        
        textController.item.isActive = false;
        // Only the hash of the typed text is compared; a wrong entry leaves isUnlock unchanged.
        if(password == msUtility.CalculateMD5Hash(textController.text.text)) 
        {
          // The icon is chosen from the state before the toggle: a locked row shows the selected
          // (unlocked) icon.
          if(!isUnlock)
          {
            _lock.item.mesh.texture = _iconLock.IconSelected;
            _lock.item.mesh.textureSize   = _iconLock.IconSelectedTextureSize;
            _lock.item.mesh.textureOffset = _iconLock.IconSelectedTextureOffset;
            _lock.item.mesh.color = _iconLock.IconSelectedTextureColor;
            _lock.item.mesh.Update();
          }
          else
          {
            _lock.item.mesh.texture = _iconLock.Icon;
            _lock.item.mesh.textureSize = _iconLock.IconTextureSize;
            _lock.item.mesh.textureOffset = _iconLock.IconTextureOffset;
            _lock.item.mesh.color = _iconLock.IconTextureColor;
            _lock.item.mesh.Update();
          }
          
          isUnlock = !isUnlock;
          // Called after isUnlock flips, so a handler reading GetValue sees the new state.
          if (_onValueChangeCallback != null) {
            _onValueChangeCallback(this);
          }
        }
        else
        {
          if(_behaviour != null)
          {
            // String form of StartCoroutine: it needs a co_BlinkError coroutine method on the host
            // behaviour.
            _behaviour.StartCoroutine("co_BlinkError");
          }  
        }
        
        // Clears the typed text after every Done, whether it matched or not.
        textController.textValue = string.Empty;
        textController.text.Update();
       }
    };
    // Rounded corners on all sides; an IconStyle layout pass later sets the mask to None and the
    // radius to 0.
    oText.item.mesh.cornerMask       = (int) syvelinAlignUtility.ECorners.All;
    oText.item.mesh.cornerRadius     = 0.01f;
    oText.item.mesh.cornerResolution = 10;
    oText.item.mesh.Update();

    _lock.item.selectionCallbacks.onClickedCallback = delegate(syvelinSelectionManager.SelectionData oData) {
      if(!_isTimerMode)
      {
        oText.item.isActive = true;
        // Forwards the click to the field's own click handler so the field takes the input, as if
        // it had been clicked itself.
        oText.item.selectionCallbacks.onClickedCallback(oData);
        oText.Update();
      
        //edit mode visual style
        if(_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle && _baseItem.isMapStyle)
        {
          Vector3 p = _baseItem.item.transform.position;
          p = new Vector3(p.x + _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, 
              p.y - _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y);
          _baseItem.item.size = new Vector3(_baseItem.item.size.x * 3, _baseItem.item.size.y);
          _baseItem.item.transform.position = new Vector3(p.x - _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, 
            p.y + _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y,
            _baseItem.item.transform.position.z - 0.1f);
          _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
          // Runs while _editMode is still false, so this pass lays out summary style without the
          // edit-mode reset further down.
          update_presentation();
          // _onCloseEditMode is read at click time, so it already holds the handler added near the
          // end of onAwake.
          syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onCloseEditMode);
          _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
          _editMode = true;
        }
      }
      else
      {
        if(_onClickComponentCallback != null)
        {
          _onClickComponentCallback.Invoke();
        }
      }
    };

    // Runs when the overlay closes: hides the keyboard and clears the edit flag, but does not
    // restore the row's size or style.
    _onCloseEditMode += delegate() {
      syvelin.Unity.Gui.System.HideKeyboard();
      _editMode = false;
    };
    // Stores the lock's z offset so zHeight can report it.
    _zHeight = offsetopt.z;
  }
  
  /// @fn    public void onDestroy ()
  /// 
  /// @brief onDestroy
  /// 
  /// @return    void
  public void onDestroy  () {
    // Hides the keyboard before the base row is torn down; the call's name marks it as the variant
    // that skips the Done action.
    syvelin.Unity.Gui.System.HideKeyboardWithoutDone();
    _baseItem.onDestroy ();
  }
  
  /// @fn    void onScreenChanged (float w, float h)
  /// 
  /// @brief onScreenChanged
  private void onScreenChanged (float w, float h) {
    update_presentation ();
  }
  
  /// @fn    void onLayerChanged (GameObject oObj, int previousLayer)
  /// 
  /// @brief onLayerChanged
  /// 
  /// @param    oObj                        The object
  /// @param    previousLayer    The previous layer
  private void onLayerChanged (GameObject oObj, int previousLayer) {
    // Keeps the lock and the text field on the same layer as the row, so moving the row to the
    // overlay layer moves them too.
    int layerId = oObj.layer;
    _lock.item.layer = layerId;
    oText.item.layer = layerId;
  }
  
  /// @fn    void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  /// 
  /// @brief onSizeChanged
  /// 
  /// @param    oObj                        The object
  /// @param    newSize                The new size
  /// @param    previousSize    The previous size
  private void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
    update_presentation ();
  }
  
  /// @fn    void onTransparencyChanged(float transparency)
  /// 
  /// @brief onTransparencyChanged
  /// 
  /// @param    transparency   Data describing the transparency.
  private void onTransparencyChanged(float transparency){
    // The same transparency is written to both children.
    oText.item.transparency = _lock.item.transparency = transparency;
  }
  
  /// @fn    void update_presentation ()
  /// 
  /// @brief presentation.
  private void update_presentation () {
        
    // item is the base row's item, so the base row's current style picks the layout.
    switch (item.eVisualStyle) {
        case syvelinGui3dItem.EVisualStyle.RowStyle : 
            Vector3 rowSize = _baseItem.item.size;
            Vector3 localPos = _lock.item.gameObject.transform.localPosition;
            // Lock sized as one component of the row width, placed at the right edge and aligned
            // to the row's bottom.
            _lock.item.size = msUtility.CalculateComponentSize (_baseItem.item.size.x, 1);
            _lock.item.mesh.scale = msUtility.CalculateScale (_lock.item.size, 0.75f);
                    _lock.item.mesh.Update();
            _lock.item.gameObject.transform.localPosition =  new Vector3(rowSize.x - _lock.item.size.x, - rowSize.y / 2 + _lock.item.size.y / 2, localPos.z);
            _lock.Update();
            
            
            //text input
            oText.item.size = new  Vector3(_baseItem.item.size.x / 2 - _lock.item.size.x, msUtility.CalculateHeightRow (0) / 2);
            
            //place text on the center
            oText.item.transform.localPosition =  new Vector3(_baseItem.item.size.x / 2, -(_baseItem.item.size.y / 2 - oText.item.size.y / 2), - 0.01f);
            
            // The label offset and the lock width are the space taken from the row, and they give
            // the label's overflow scale.
            List<float> offsets = new List<float>();
            offsets.Add(_baseItem.text.offset.x);           
            offsets.Add(_lock.item.size.x);
            _baseItem.overflowScale = msUtility.TextOverFlowScale(offsets, _baseItem.item.size.x);
            _baseItem.text.Update();
            break;
        
        case syvelinGui3dItem.EVisualStyle.IconStyle :
            Vector3 iconSize = _baseItem.item.size;
            Vector3 localPosIcon = _lock.item.gameObject.transform.localPosition;
            // Square lock with the side equal to the row height. For a 4 x 1 row: lock 1 x 1 at x
            // 3, field width 4 - 1.25 = 2.75, field x 4 - 1 - 2.75 = 0.25, so the field ends where
            // the lock starts.
            _lock.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
            _lock.item.mesh.scale = msUtility.CalculateScale (_lock.item.size, 0.75f);
                    _lock.item.mesh.Update();
            _lock.item.gameObject.transform.localPosition =  new Vector3(iconSize.x - _lock.item.size.x, - iconSize.y / 2 + _lock.item.size.y / 2, localPosIcon.z);
            _lock.Update();
      
            oText.item.size = new  Vector3(_baseItem.item.size.x - 1.25f*_lock.item.size.x, _baseItem.item.size.y / 2);
            oText.item.transform.localPosition =  new Vector3(_baseItem.item.size.x - _lock.item.size.x - oText.item.size.x, - (_baseItem.item.size.y / 2 - oText.item.size.y / 2), oText.item.transform.localPosition.z);
            oText.item.mesh.cornerMask = (int) syvelinAlignUtility.ECorners.None;
            oText.item.mesh.cornerRadius = 0;
            oText.item.mesh.Update();
      
            break;
      
        case syvelinGui3dItem.EVisualStyle.SummaryStyle : 
      
            rowSize = _baseItem.item.size;
            localPosIcon = _lock.item.gameObject.transform.localPosition;
            // Outside map style, summary shows the lock centred and hides the field.
            if(!_baseItem.isMapStyle)
            {
                _lock.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                _lock.item.mesh.scale = msUtility.CalculateScale (_lock.item.size, 0.75f);
                        _lock.item.mesh.Update();
                _lock.item.gameObject.transform.localPosition =  new Vector3((rowSize.x - _lock.item.size.x)/2, - rowSize.y / 2 + _lock.item.size.y / 2, localPosIcon.z);
                _lock.Update();
  
                if(oText.item.isActive)
                {
                  oText.item.isActive = false;  
                }
            }
            else
            {
               rowSize = _baseItem.item.size;
               localPosIcon = _lock.item.gameObject.transform.localPosition;
               _lock.item.size = msUtility.CalculateComponentSize (rowSize.x, 1);
               _lock.item.mesh.scale = msUtility.CalculateScale (_lock.item.size, 0.75f);
                   _lock.item.mesh.Update();
               _lock.item.gameObject.transform.localPosition =  new Vector3(rowSize.x - _lock.item.size.x, - rowSize.y / 2 + _lock.item.size.y / 2, localPosIcon.z);
               _lock.Update();
               
               // Field width is the row minus two lock widths and its height is 0.8 of the row; it
               // is centred in the space left of the lock.
               oText.item.size = new  Vector3(_baseItem.item.size.x - _lock.item.size.x*2, _baseItem.item.size.y * 0.8f );
               oText.item.transform.localPosition =  new Vector3((_baseItem.item.size.x - _lock.item.size.x - oText.item.size.x)/2, - (_baseItem.item.size.y / 2 - oText.item.size.y / 2), - 0.01f);
             
                //reset to desktop side
                if(_editMode)
                {
                // desktop style
                _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                update_presentation();
                  _editMode = false;
                  _baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
      
                syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
                syvelin.Unity.Gui.System.HideKeyboardWithoutDone();
                } 
            }
      
          break;
    }
    // Hiding only switches the child meshes' transparency flag; their transparency values are set
    // below.
    if(_isHide){_lock.item.mesh.isTrasparent = true; oText.item.mesh.isTrasparent = true;}else{_lock.item.mesh.isTrasparent = false; oText.item.mesh.isTrasparent = false;}
    // Disabled: both children are half transparent and ignore input. Enabled: both are fully
    // opaque and interactive. Either way this overwrites what DisableAllInteraction set on the
    // children.
    if(_isDisable){
      _lock.item.transparency = 0.5f;
      _lock.item.isInteractive = false;
      oText.item.transparency = 0.5f;
      oText.item.isInteractive = false;
    }else{
      _lock.item.transparency = 0;
      _lock.item.isInteractive = true;
      oText.item.transparency = 0;
      oText.item.isInteractive = true;
    }
        _baseItem.item.eVisualStyle = item.eVisualStyle;
    // Base row updates last, after the children are laid out.
    _baseItem.Update ();
    }
  
  #endregion
  
  #region value
  /// @fn    bool GetValue ()
  /// 
  /// @brief Gets the value
  /// 
  /// @return    true if it succeeds, false if it fails.
  public bool GetValue ()
  {
    // true means unlocked by a correct password or by SetValue(true).
    return isUnlock;
  }
  
  /// @fn    void SetValue (bool value)
  /// 
  /// @brief Sets a value
  /// 
  /// @param    value    true to value.
  public void SetValue (bool value)
  {
    // Sets the state and icon directly, without a password check and without raising
    // onValueChangeCallback.
    isUnlock = value;
    if (isUnlock) {
            _lock.item.mesh.texture = _iconLock.IconSelected;
            _lock.item.mesh.textureSize   = _iconLock.IconSelectedTextureSize;
      _lock.item.mesh.textureOffset = _iconLock.IconSelectedTextureOffset;
      _lock.item.mesh.color = _iconLock.IconSelectedTextureColor;
            _lock.item.mesh.Update ();          
        }else {
            _lock.item.mesh.texture = _iconLock.Icon;
            _lock.item.mesh.textureSize = _iconLock.IconTextureSize;
      _lock.item.mesh.textureOffset = _iconLock.IconTextureOffset;
      _lock.item.mesh.color = _iconLock.IconTextureColor;
            _lock.item.mesh.Update ();
        }
  }
  
  /// @fn    void SetIcon (IconModel icon)
  /// 
  /// @brief Sets an icon
  /// 
  /// @param    icon    The icon.
  public void SetIcon (IconModel icon)
  {
    // A null icon is still stored, but the mesh keeps its current texture.
    _iconLock = icon;
    if (icon != null) {
            _lock.item.mesh.texture = _iconLock.Icon;
            _lock.item.mesh.textureSize = _iconLock.IconTextureSize;
      _lock.item.mesh.textureOffset = _iconLock.IconTextureOffset;
      _lock.item.mesh.color = _iconLock.IconTextureColor;
            _lock.item.mesh.Update ();
        }
  }
  
  /// @fn    void DisableAllInteraction (bool value)
  /// 
  /// @brief Disables all interaction
  /// 
  /// @param    value    true to value.
  public void DisableAllInteraction(bool value)
  {
      // Leaves _isDisable unchanged, so the next update_presentation sets the children's
      // interactivity from _isDisable again; the row item keeps this value.
      item.isInteractive = !value;
      _lock.item.isInteractive = !value;
      oText.item.isInteractive = !value;
  }
  
    /// @fn    string GetValueAsString ()
    ///
    /// @brief Gets the value as a string.
    ///
    /// @return The value as a string.
  public string GetValueAsString(){
    // "1" for unlocked, "0" for locked.
    return isUnlock ? "1" : "0";
  }
  
  #endregion
}
