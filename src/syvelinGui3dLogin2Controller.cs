/*
 * Builds and runs a login-list panel made of a rounded background, a text label, a three-button
 * title bar, a vertically scrolling list of login entries and one item view shared by all entries
 * for editing. onAwake creates these children under the host GameObject and wires their callbacks,
 * so it must run before any other member is used. Entries enter through AddLogin or the title
 * bar's right button and leave through RemoveLogin or the right button in Edit mode. The title bar
 * mode, set by SetTitleBarMode, decides what the right button does and which icon it shows.
 * Owner-supplied callbacks report additions, edits, removals, favorites and switches between the
 * current and previous login.
 */
using System;
using UnityEngine;
using syvelin.Unity.Gui;


public class  syvelinGui3dLogin2Controller : syvelinIGui3dLogin2Controller, syvelinIGui3dBaseController
  {
    public syvelinGui3dLogin2Controller()
      {
      }

    public syvelinIGui3dItem       item        { get { return _baseItem; } }
    public syvelinIGui3dMeshText   text        { get { return _textItem; } }
    
    public float               zHeight     { get { return _zHeight; } }
    
    /// <summary>
    /// The one item view shared by every entry; it is shown with whichever entry is being created
    /// or edited.
    /// </summary>
    public syvelinIGui3dLogin2ItemViewController sharedItemView { get { return _loginItemView.syvelinController; } }
    public syvelinIGui3dLogin2ItemController     currentLogin   { get { return _currentLogin; } }
    public syvelinIGui3dLogin2ItemController     previousLogin  { get { return _previousLogin; } }
    
    public syvelinIGui3dBarController titleBar  { get { return _titleBar.syvelinController; } }
  
    /// <summary>
    /// Stores the mode, which is later read by the right button's click handler and press tint. The
    /// left button is active only in Back and Edit. The right icon is swapped by pointing the mesh
    /// at another region of the shared icon atlas: x,y of the bounds give the texture size and z,w
    /// the offset. A mode not listed leaves both buttons as they were.
    /// </summary>
    public void  SetTitleBarMode(ELogin2TitelBarMode eMode)
      {
      _eTitleBarMode = eMode;
      
      switch (_eTitleBarMode)
        {
        case ELogin2TitelBarMode.Normal:
          {
          _titleBar.syvelinController.left.item.isActive = false;
          
          var oIconBounds = syvelinGui3dSystem.skin.icons.Get("add");
          _titleBar.syvelinController.right.item.mesh.textureSize = new Vector3(oIconBounds.x,oIconBounds.y);
          _titleBar.syvelinController.right.item.mesh.textureOffset = new Vector3(oIconBounds.z,oIconBounds.w);
          }
          break;
        
        case ELogin2TitelBarMode.Back:
          {
          _titleBar.syvelinController.left.item.isActive = true;
          
          var oIconBounds = syvelinGui3dSystem.skin.icons.Get("arrow_up");
          _titleBar.syvelinController.right.item.mesh.textureSize = new Vector3(oIconBounds.x,oIconBounds.y);
          _titleBar.syvelinController.right.item.mesh.textureOffset = new Vector3(oIconBounds.z,oIconBounds.w);
          }
          break;
          
        case ELogin2TitelBarMode.Edit:
          {
          _titleBar.syvelinController.left.item.isActive = true;
          
          var oIconBounds = syvelinGui3dSystem.skin.icons.Get("delete");
          _titleBar.syvelinController.right.item.mesh.textureSize = new Vector3(oIconBounds.x,oIconBounds.y);
          _titleBar.syvelinController.right.item.mesh.textureOffset = new Vector3(oIconBounds.z,oIconBounds.w);
          }
          break;
        }
      }

    /// <summary>
    /// Only forwards to the favorite callback; nothing in this controller records the favorite
    /// itself.
    /// </summary>
    public void  SetLoginFavorite(syvelinIGui3dLogin2ItemController oItem)
      {
      if (_onFavoriteCallback!=null)
        _onFavoriteCallback(this,oItem);
      }

    /// <summary>
    /// An empty name is replaced with a default on a copy made through the copy constructor. The
    /// name is then made unique against the current entries, and the entry is built and appended as
    /// the last row.
    /// </summary>
    public syvelinIGui3dLogin2ItemController  AddLogin(syvelinLogin2ItemProperties itemProperties)
      {
      var newProperties = itemProperties;
      if (string.IsNullOrEmpty(itemProperties.name))
        {
        newProperties = new syvelinLogin2ItemProperties(itemProperties);
        newProperties.name = "New Account";
        }

      // Passing null means every existing entry counts as a clash, so a second "New Account"
      // becomes "New Account*".
      newProperties.name = ensure_no_duplicate_name(null,newProperties.name);
      
      var oItem = syvelinGui3dSystem.Create3dLogin2Item().syvelinController;
      // Rows are a fixed 0.4 high and start at the panel's width; update_presentation later
      // re-widths them to the list width.
      oItem.item.size = new Vector3(_baseItem.size.x,0.4f,0);
      // All three meshes are scaled to 95% of the row height, so a 0.4 row draws 0.38 high.
      oItem.slideItem.item.mesh.scale = 
      oItem.editItem.item.mesh.scale = 
      oItem.item.mesh.scale = 
        new Vector3(1.0f,0.95f,0);
      
      // The meshes are rebuilt so the new scale takes effect.
      oItem.slideItem.item.mesh.Update();
      oItem.editItem.item.mesh.Update();
      oItem.item.mesh.Update();
      oItem.properties =  newProperties;
      oItem.loginItem  = this;
      // Routes this entry's login start through onStartLoginItem, which keeps track of the current
      // and previous logins.
      oItem.onLoginCallback += onStartLoginItem;

      // The index equals the child count before insertion. With two rows present, the new row is
      // index 2 and is placed at y = -0.4*2 = -0.8. This stacking assumes every row has the same
      // height.
      var nIndex = _loginList.syvelinIGui3dListController.children.Count-1;
      nIndex++;
      _loginList.syvelinIGui3dListController.AddGui3dItem(oItem,new Vector3(0,-oItem.item.size.y*nIndex,0),new Vector3(oItem.item.size.x,oItem.item.size.y,oItem.item.size.z));
      _loginList.syvelinIGui3dListController.ForceUpdate();
      
      return oItem;
      }
      
    /// <summary>
    /// Linear search for the first login entry whose name matches exactly, using ordinal
    /// String.Equals. Children that are not login entries are skipped. Resetting oFoundItem after
    /// each miss leaves it null when nothing matched, so the method returns false without firing
    /// the remove callback.
    /// </summary>
    public bool       RemoveLogin(string name)
      {
      var oLogins = _loginList.syvelinIGui3dListController.children;
      syvelinIGui3dLogin2ItemController oFoundItem = null;
      for (int a=0;a<oLogins.Count;a++)
        {
        oFoundItem = oLogins[a] as syvelinIGui3dLogin2ItemController;
        if (oFoundItem!=null && String.Equals(oFoundItem.properties.name,name))
          break;
        oFoundItem = null; 
        }
      
      if (oFoundItem!=null)
        {
        _loginList.syvelinIGui3dListController.RemoveGui3dItem(oFoundItem);
        _loginList.syvelinIGui3dListController.ForceUpdate();
        
        if (_onRemoveCallback!=null)
          _onRemoveCallback(this,oFoundItem);
        
        return true;
        }
      return false;
      }

    /// <summary>
    /// Each setter replaces the single stored delegate. Each firing site skips a null delegate.
    /// </summary>
    public syvelinLogin2OnCallback  onAddCallback
      {
      get { return _onAddCallback; }
      set { _onAddCallback = value; }
      }
 
    public syvelinLogin2OnCallback  onRemoveCallback
      {
      get { return _onRemoveCallback; }
      set { _onRemoveCallback = value; }
      }
 
    public syvelinLogin2OnChangedCallback  onChangedCallback
      {
      get { return _onChangedCallback; }
      set { _onChangedCallback = value; }
      }
     
    public syvelinLogin2OnCallback  onFavoriteCallback
      {
      get { return _onFavoriteCallback; }
      set { _onFavoriteCallback = value; }
      }
 
    public syvelinLogin2OnCallback  onStartLoginCallback
      {
      get { return _onStartLoginCallback; }
      set { _onStartLoginCallback = value; }
      }
      
    public syvelinLogin2OnCallback  onStopLoginCallback
      {
      get { return _onStopLoginCallback; }
      set { _onStopLoginCallback = value; }
      }
#region syvelinIGui3dBaseController      
    /// <summary>
    /// Per-frame work is limited to forcing the list to relayout.
    /// </summary>
    public void Update()
      {
      _loginList.syvelinIGui3dListController.ForceUpdate();
      }
#endregion
    
#region internals
    /// <summary>
    /// Depth used for the popups from show_app_info and show_app_debug; onAwake sets it to -2.
    /// </summary>
    private float             _zHeight;

    private syvelinGui3dItem      _baseItem;
    private syvelinGui3dMeshText  _textItem;
    private syvelinGui3dList      _loginList;
    
    private syvelinGui3dLogin2ItemView _loginItemView;
    /// <summary>
    /// Updated only by onStartLoginItem, which first moves the old value into _previousLogin.
    /// </summary>
    private syvelinIGui3dLogin2ItemController _currentLogin; 
    private syvelinIGui3dLogin2ItemController _previousLogin; 
    private syvelinIGui3dLogin2ItemController _autoConncetLogin; 
    
    private syvelinGui3dBar              _titleBar;
    /// <summary>
    /// Last value passed to SetTitleBarMode; it is read by the right button's click and press
    /// handlers.
    /// </summary>
    private ELogin2TitelBarMode       _eTitleBarMode;
    
    private syvelinLogin2OnCallback _onAddCallback;
    private syvelinLogin2OnCallback _onRemoveCallback;
    private syvelinLogin2OnChangedCallback _onChangedCallback;
    private syvelinLogin2OnCallback _onFavoriteCallback;
    private syvelinLogin2OnCallback _onStartLoginCallback;
    private syvelinLogin2OnCallback _onStopLoginCallback;
      
      void onScreenChanged(float w,float h)
      {
      update_presentation();
      }  
        
      /// <summary>
      /// Copies the host's new layer onto the item view, the list, the title bar and the text
      /// label, so every child stays on the host's layer. previousLayer is not used.
      /// </summary>
      void onLayerChanged(GameObject oObj,int previousLayer)
      {
      var oWidgets = new []{ _textItem.gameObject};

      var nLayer = oObj.layer;
      _loginItemView.syvelinController.item.layer = nLayer;
      _loginList.syvelinIGui3dItem.layer = nLayer;
      _titleBar.syvelinController.item.layer = nLayer;
      foreach (var itemID in oWidgets)
        itemID.layer = nLayer;
      }
      
      void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
      { 
      update_presentation();
      }

      void onActive(syvelinIGui3dItem oObj)
      {
      }
      /// <summary>
      /// Before the panel is deactivated, the current entry's slide label is reset to its stored
      /// name and redrawn.
      /// </summary>
      void onWillbeDeactived(syvelinIGui3dItem oObj)
      {
      if (_currentLogin!=null)
        {
        _currentLogin.slideItem.text.text = _currentLogin.properties.name;
        _currentLogin.slideItem.text.Update();
        } 
      }
      /// <summary>
      /// The left button commits the entry shown in the shared view and returns the title bar to
      /// Normal. It does nothing if the view holds no entry.
      /// </summary>
      void onTitleBarLeftClicked(syvelinIGui3dButtonController oBtn)
      { 
      var data = _loginItemView.syvelinController.currentItem;
      if (data==null)
        return;

      // Snapshot of the entry's properties, taken before hiding, that is used both as the
      // "previous" value and to tell a new entry from an edited one.
      var previous = new syvelinLogin2ItemProperties(data.properties);
      _loginItemView.syvelinController.Hide();
      SetTitleBarMode(ELogin2TitelBarMode.Normal);
      // An empty name in the snapshot reports the entry as added. Otherwise the entry is reported
      // as changed along with its old values.
      if (string.IsNullOrEmpty(previous.name))
        {
        if (_onAddCallback!=null)
          _onAddCallback(this,data);
        }
      else
        {
        var oProperties = data.properties;
        
        // A name cleared during editing falls back to the snapshot name.
        if (string.IsNullOrEmpty(oProperties.name))
          oProperties.name = previous.name;

        // Passing the entry itself excludes it from the clash check, so keeping its own name adds
        // no '*'.
        oProperties.name = ensure_no_duplicate_name(data,oProperties.name);
        data.properties = oProperties;
        
        if (_onChangedCallback!=null)
          _onChangedCallback(this,data,previous);
        }
        
      }
      
      /// <summary>
      /// In Normal mode the right button creates a default entry and opens the shared view on it.
      /// In Edit mode it deletes the entry shown in the view. In Back mode it does nothing.
      /// </summary>
      void onTitleBarRightClicked(syvelinIGui3dButtonController oBtn)
      { 
      switch (_eTitleBarMode)
        {
        case ELogin2TitelBarMode.Normal:
              {
                var properties = new syvelinLogin2ItemProperties();
                // New entries get the skin's login button background as their texture.
                properties.texture = syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin;
                var oItem = AddLogin(properties);
                _loginItemView.syvelinController.Show(oItem);
              }
              break;
              
        case ELogin2TitelBarMode.Edit:
              {
                  {
                  var data = _loginItemView.syvelinController.currentItem;
                  
                  // The view is hidden and the mode reset before removal, so the bar no longer
                  // offers delete for an entry that is gone.
                  _loginItemView.syvelinController.Hide();
                  SetTitleBarMode(ELogin2TitelBarMode.Normal);
                  
                  _loginList.syvelinIGui3dListController.RemoveGui3dItem(data);
                  _loginList.syvelinIGui3dListController.ForceUpdate();
                  
                  // The remove callback fires before Destroy, so handlers still receive a live
                  // GameObject.
                  if (_onRemoveCallback!=null)
                   _onRemoveCallback(this,data);
                   
                  UnityEngine.Object.Destroy(data.item.gameObject);
                  }
              }
              break;
        }
      }
      
      /// <summary>
      /// The previous login is recorded and the stop callback fires even when no login was current,
      /// in which case it receives null. The start callback is skipped for a null item.
      /// </summary>
      void onStartLoginItem(syvelinIGui3dLogin2ItemController oItem)
      {
      _previousLogin = _currentLogin;
      if (_onStopLoginCallback!=null)
        _onStopLoginCallback(this,_previousLogin);
      
      _currentLogin = oItem;
      if (_currentLogin!=null && _onStartLoginCallback!=null)
        _onStartLoginCallback(this,_currentLogin);
      }
      
      /// <summary>
      /// Appends '*' for each clash and rescans from the start. For example, "A" with "A" and "A*"
      /// already present gives "A*" and then "A**". Each call lengthens the name, and the list is
      /// finite. The item argument is excluded by reference; null excludes nothing.
      /// </summary>
      String ensure_no_duplicate_name(syvelinIGui3dLogin2ItemController item,string name)
        {
        var oLogins = _loginList.syvelinIGui3dListController.children;
        for (int a=0;a<oLogins.Count;a++)
          {
          var oFoundItem = oLogins[a] as syvelinIGui3dLogin2ItemController;
          if (oFoundItem!=null && String.Equals(oFoundItem.properties.name,name) && !ReferenceEquals(item,oFoundItem))
            return ensure_no_duplicate_name(item,name+"*");
          }

        return name;
        }
      
      /// <summary>
      /// Shows a non-interactive, transparent button carrying the version label, centered on
      /// screen. It is moved to _zHeight and placed under a modal region whose dismissal destroys
      /// it.
      /// </summary>
      void show_app_info()
        {
        var oInfo = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
        oInfo.item.name = "info_view";
        oInfo.item.isInteractive = false;
        oInfo.item.mesh.isTrasparent = true;
        // Built from the version constant plus fixed text lines.
        oInfo.label = "EVE Remote v."+eden_main.VERSION+"\n\nby jalrovex\n\nwww.jalrovex.example\n";
        oInfo.onGfxStateCallback += (sender,eState)=> { sender.text.color = syvelinGui3dSystem.skin.textColor; };
        
        oInfo.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        oInfo.Update();
        oInfo.item.Show(true,true,0,true);
        var oPosition = oInfo.item.transform.position;
            oPosition.z = _zHeight;
            oInfo.item.transform.position = oPosition;
        syvelinGui3dSystem.ShowModalRegionUnder(oInfo.item,true,false,()=>{ UnityEngine.Object.Destroy(oInfo.item.gameObject); });
        }
      
      /// <summary>
      /// Opens an editable, full-width text field prefilled with the console's current UDP
      /// "host:port". Finishing the edit redirects console forwarding to the typed target.
      /// </summary>
      void show_app_debug()
        {
        var oText = syvelinGui3dSystem.Create3dText().syvelinController;
        oText.text.editable = true;
        oText.text.anchor = TextAnchor.MiddleCenter;
        oText.text.text = syvelin.Console.udpHost + ":" + syvelin.Console.udpPort;
        // Doubles the font size.
        oText.text.fontSize*=2;
        // The first Update measures the text, so the width can be set to the camera's full world
        // width and the height to the text height plus 0.01. The second Update applies that size.
        oText.Update();
        oText.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,oText.text.textBounds.size.y+0.01f,0); 
        oText.Update();
        
        oText.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        oText.item.Show(true,true,0,true);
        
        // Cancelling applies the typed text exactly like finishing an edit: the modal is hidden,
        // the field destroyed and the forwarding target parsed.
        oText.onEditCancelCallback = (oEditText) => {
           syvelinGui3dSystem.HideModalRegion();
           UnityEngine.Object.Destroy(oEditText.item.gameObject);
           
           var text = oEditText.text.text;
           
           // Splits on ':'. "host:9000" gives host and port 9000. A bare "host" uses 10000.
           // Segments after the second are ignored.
           var linkInfo = text.Split(new char[] { ':' });
           
           UInt16 port = 10000;
           switch (linkInfo.Length)
            {
            case 0:   
                   syvelin.Console.ForwardTo("127.0.0.1",10000); 
                   break;
            case 1:   
                    syvelin.Console.ForwardTo(linkInfo[0],10000); 
                    break;
            default:  
                                 // TryParse leaves port at 0 on failure, so it is reset.
                                 // "host:abc" and "host:70000", which is above the UInt16 range,
                                 // both fall back to 10000.
                                 if (!UInt16.TryParse(linkInfo[1],out port))   
                                   port = 10000;
                                 
                                  syvelin.Console.ForwardTo(linkInfo[0],port); 
                                break;
            }
          };
        oText.onEditEndCallback = (oEditText) => { 
           syvelinGui3dSystem.HideModalRegion();
           UnityEngine.Object.Destroy(oEditText.item.gameObject);
           
           var text = oEditText.text.text;
           
           var linkInfo = text.Split(new char[] { ':' });
           
           UInt16 port = 10000;
           switch (linkInfo.Length)
            {
            case 0:   
                   syvelin.Console.ForwardTo("127.0.0.1",10000); 
                   break;
            case 1:   
                     syvelin.Console.ForwardTo(linkInfo[0],10000); 
                    break;
            default:  
                                 if (!UInt16.TryParse(linkInfo[1],out port))   
                                   port = 10000;
                                 
                                  syvelin.Console.ForwardTo(linkInfo[0],port); 
                                break;
            }
          };

        var oPosition = oText.item.transform.position;
            oPosition.z = _zHeight;
            oText.item.transform.position = oPosition;
        // Dismissing the modal destroys the text field.
        syvelinGui3dSystem.ShowModalRegionUnder(oText.item,true,false,()=> { UnityEngine.Object.Destroy(oText.item.gameObject); });
        }      
        
      /// <summary>
      /// Relayouts after a size or screen change. The text fills the panel inset by the corner
      /// radius. The title bar takes the full width and 0.20 height. The list sits below the bar
      /// with the remaining height, and each row is widened to the list width while keeping its
      /// height. For example, a 3×2 panel gives a 3×0.2 bar and a 3×1.8 list at y = -0.2.
      /// </summary>
      void update_presentation()
        {
        // The background mesh is rebuilt first, so the corner radius used for the text offset is
        // current.
        _baseItem.mesh.Update();

        _textItem.containerSize = _baseItem.size;
        _textItem.offset = new Vector3(_baseItem.mesh.cornerRadius,-_baseItem.mesh.cornerRadius,0);
        _textItem.Update();
        
        var oSize = _baseItem.size;
        oSize.y = 0.20f;
        _titleBar.syvelinController.item.size = oSize;
        oSize.y = _baseItem.size.y - _titleBar.syvelinController.item.size.y;
        
        var oPosition = _loginList.syvelinIGui3dItem.transform.localPosition;
        oPosition.y = -_titleBar.syvelinController.item.size.y;
        _loginList.syvelinIGui3dItem.transform.localPosition = oPosition;
        
        _loginList.syvelinIGui3dItem.size = oSize;
        
        var oChildren = _loginList.syvelinIGui3dListController.children;
        for (int a=0;a<oChildren.Count;a++)
          {
          var oItem = oChildren[a];
          oItem.item.size = new Vector3(oSize.x,oItem.item.size.y,0);
          }
          
        _loginList.syvelinIGui3dListController.ForceUpdate();
        }
    #endregion 
    #region syvelinIGui3dBaseController
    
    /// <summary>
    /// Builds the child hierarchy and wires every callback. Children are ordered in depth:
    /// background at 0, text and list at -0.01, title bar at -0.20, item view at -1, and popups at
    /// -2.
    /// </summary>
    public void          onAwake(GameObject oObj)
      {
      var oHitpoint = new Vector3(0,0,-0.01f);
      
      _baseItem = new syvelinGui3dItem();
      _baseItem.Init(oObj,oObj.GetComponent<BoxCollider>(),this);
      _baseItem.onScreenChangedCallback += onScreenChanged;
      _baseItem.onLayerChangedCallback += onLayerChanged;
      _baseItem.onSizeChangedCallback += onSizeChanged;
      _baseItem.onActiveCallback +=  onActive;
      _baseItem.onWillbeDeactivatedCallback +=  onWillbeDeactived;
      _baseItem.mesh.isTrasparent = true;
      _baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
      _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
      _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
      _baseItem.mesh.Update();
      
      _textItem = new syvelinGui3dMeshText();
      _textItem.Init();
      _textItem.gameObject.name = "_txtItem";
      _textItem.text = String.Empty;
      _textItem.fontSize = syvelinGui3dSystem.fontSize;
      _textItem.anchor = TextAnchor.UpperCenter;
      _textItem.color = syvelinGui3dSystem.fontColor;
      _textItem.gameObject.transform.parent = oObj.transform;
      _textItem.gameObject.transform.localPosition = oHitpoint;
      
      _titleBar = syvelinGui3dSystem.Create3dBar();
      _titleBar.name = "_titleBar";
      _titleBar.syvelinController.text.Update();
      _titleBar.gameObject.transform.parent = oObj.transform;
      _titleBar.gameObject.transform.localPosition = new Vector3(0,0,-0.20f);
      
      {
      // Configures the title bar buttons. Left is a back arrow that starts inactive. Center is the
      // logo: a click shows the app info and a long press shows the debug field. Right starts with
      // the add icon, matching Normal mode.
      var oRef = _titleBar.syvelinController;
       
      var oIconBounds = UnityEngine.Vector4.zero;
       
      oRef.left.item.mesh.color = Color.white;

      oRef.left.texture = syvelinGui3dSystem.skin.icons.texture;
      oRef.left.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;

      oRef.left.item.isActive=false;
      oRef.left.selected= false;
      oRef.left.Update();
      
      oIconBounds = syvelinGui3dSystem.skin.icons.Get("arrow_left");
      oRef.left.item.mesh.textureSize = new Vector3(oIconBounds.x,oIconBounds.y);
      oRef.left.item.mesh.textureOffset = new Vector3(oIconBounds.z,oIconBounds.w);
       
      oRef.left.onClickedCallback += onTitleBarLeftClicked;
      // Pressed buttons tint with the selection color and revert to white on release.
      oRef.left.onDownCallback    += (oBtn) => { oBtn.item.mesh.color=syvelinGui3dSystem.skin.selectionColor; oBtn.selected=true; oBtn.Update(); };
      oRef.left.onUpCallback      += (oBtn) => { oBtn.item.mesh.color=Color.white; oBtn.selected=false; oBtn.Update(); };
       
      oRef.center.item.mesh.color = Color.white;

      
      oRef.center.texture = syvelinGui3dSystem.skin.icons.texture;
      oRef.center.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
      
      oIconBounds = syvelinGui3dSystem.skin.icons.Get("logo");
      oRef.center.item.mesh.textureSize = new Vector3(oIconBounds.x,oIconBounds.y);
      oRef.center.item.mesh.textureOffset = new Vector3(oIconBounds.z,oIconBounds.w);
      
      oRef.center.selected = true;
      // Long-press handling is turned on here for the center button's onLongDownCallback below.
      oRef.center.item.selectionCallbacks.enableLongDown = true;
      oRef.center.item.selectionCallbacks.lostClickIfDragged = true;
      
      oRef.center.onClickedCallback +=  (oBtn)=>{ 
                                               show_app_info();
                                               };
      oRef.center.item.selectionCallbacks.onLongDownCallback += 
                                               (oData)=>{ 
                                                          show_app_debug();
                                                        };
      oRef.center.onDownCallback += (oBtn)=>{ oBtn.item.mesh.color=syvelinGui3dSystem.skin.selectionColor; };
      oRef.center.onUpCallback   += (oBtn)=>{ oBtn.item.mesh.color=Color.white; };

      oRef.center.Update();
       
      oRef.right.item.mesh.color = Color.white;

      oRef.right.texture = syvelinGui3dSystem.skin.icons.texture;
      oRef.right.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;

      oIconBounds = syvelinGui3dSystem.skin.icons.Get("add");
      oRef.right.item.mesh.textureSize = new Vector3(oIconBounds.x,oIconBounds.y);
      oRef.right.item.mesh.textureOffset = new Vector3(oIconBounds.z,oIconBounds.w);

      oRef.right.selected= false;
      oRef.right.Update();
      
      oRef.right.onClickedCallback += onTitleBarRightClicked;
      // The right button tints red while pressed in Edit mode, where a click deletes.
      oRef.right.onDownCallback    += (oBtn) => { oBtn.item.mesh.color=_eTitleBarMode==ELogin2TitelBarMode.Edit?Color.red:syvelinGui3dSystem.skin.selectionColor; oBtn.selected=true; oBtn.Update(); };
      oRef.right.onUpCallback      += (oBtn) => { oBtn.item.mesh.color=Color.white; oBtn.selected=false; oBtn.Update(); };
      }
      
      _loginList = syvelinGui3dSystem.Create3dList(false);
      _loginList.syvelinController.outline = false;
      _loginList.name = "_loginList";
      _loginList.syvelinIGui3dListController.scrollVertical = true;
      _loginList.syvelinIGui3dListController.cursorEnabled = false;
      
      _loginList.syvelinIGui3dItem.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
      _loginList.syvelinIGui3dItem.mesh.Update();
      _loginList.transform.parent = oObj.transform;
      _loginList.transform.localPosition = oHitpoint;
      // The item view is placed at depth -1, in front of the list.
      oHitpoint.z = -1;
      
      _loginItemView = syvelinGui3dSystem.Create3dLogin2ItemView();
      _loginItemView.name = "_sharedLoginItemView";
      _loginItemView.syvelinController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
      _loginItemView.syvelinController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
      _loginItemView.syvelinController.item.mesh.Update();
      _loginItemView.transform.parent = oObj.transform;
      _loginItemView.transform.localPosition = oHitpoint;
      // The view stays inactive until it is shown with an entry.
      _loginItemView.syvelinController.item.isActive = false;
      
      _zHeight = -2f;
      }
      
    /// <summary>
    /// Only the base item is terminated here.
    /// </summary>
    public void          onDestroy()
      {
      _baseItem.Term();
      }
    
  #endregion
  }
