/*
 * Builds and lays out an edit panel for one login entry in a 3D GUI. onAwake creates every widget
 * under the behaviour's GameObject: six captions, four editable fields, two colour swatch buttons,
 * an image button, a colour picker and a webcam snapshot view. Show loads an item's properties
 * into the widgets, sizes the panel to the item and places it under the login list's title bar.
 * Hide writes the widget values back to the item and closes everything. update_presentation stacks
 * the rows from the top and is re-run on Update, on screen changes and on panel size changes.
 * onAwake must run before any other member, because every widget field starts null.
 */
using System.Security.Cryptography;
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dLogin2ItemViewController : syvelinIGui3dLogin2ItemViewController
{
    
    
    /// <summary>
    /// Behaviour handed to onAwake; its GameObject becomes the parent of every widget this class
    /// creates.
    /// </summary>
    private MonoBehaviour _behaviour = null;
    
    /// <summary>
    /// Panel background. Its size drives the whole layout in update_presentation, and its isActive
    /// flag shows or hides the panel.
    /// </summary>
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    
    /// <summary>
    /// Item being edited. It is non-null only between Show and the next Hide, and Hide uses it to
    /// decide whether edits are written back.
    /// </summary>
    private syvelinIGui3dLogin2ItemController _refItem = null;
    
    /// <summary>
    /// Caption widgets whose fixed text is set in onAwake and which are not interactive.
    /// </summary>
    private syvelinIGui3dTextController _txtName = null;
    private syvelinIGui3dTextController _txtHost = null;
    private syvelinIGui3dTextController _txtUser = null;
    private syvelinIGui3dTextController _txtPassword = null;
    private syvelinIGui3dTextController _txtColor = null;
    private syvelinIGui3dTextController _txtImage = null;
    /// <summary>
    /// Editable fields. Show fills them from the item, and Hide copies whatever they hold back into
    /// the item's properties.
    /// </summary>
    private syvelinIGui3dTextController _txtNameValue = null;
    private syvelinIGui3dTextController _txtHostValue = null;
    private syvelinIGui3dTextController _txtUserValue = null;
    private syvelinIGui3dTextController _txtPasswordValue = null;
    
    /// <summary>
    /// Swatch buttons. The mesh colour or texture of each button is the stored value itself; no
    /// separate field keeps the picked colour or image.
    /// </summary>
    private syvelinIGui3dButtonController _bgColor = null;
    private syvelinIGui3dButtonController _bgColorText = null;
    private syvelinIGui3dButtonController _bgImage = null;
    
    /// <summary>
    /// Overlays that start hidden. Each click handler closes the other overlay before opening its
    /// own, so only one is open at a time.
    /// </summary>
    private syvelinIGui3dColorController _colorPiker = null;
    private syvelinIGui3dWebCameraImageController _imageSnap = null;
    
    public syvelinIGui3dItem item {
        get {
            return _baseItem;
        }
    }
    public syvelinIGui3dMeshText text {
        get {
            return _textItem;
        }
    }
    
    /// <summary>
    /// Always 0 for this panel.
    /// </summary>
    public float zHeight {
        get {
            return 0.0f;
        }
    }
    
    public void Update ()
    {
        update_presentation();
    }
    
    /// <summary>
    /// Each caption setter writes into the text widget and then calls its Update so the new string
    /// is applied. The getter reads the widget back.
    /// </summary>
    public string title {
        set {
            _txtName.text.text = value;
            _txtName.Update ();
        }
        get {
            return _txtName.text.text;
        }
    }
    
    public string ipAddress {
        set {
            _txtHost.text.text = value;
            _txtHost.Update ();
        }
        get {
            return _txtHost.text.text;
        }
    }
    
    public string userName {
        set {
            _txtUser.text.text = value;
            _txtUser.Update ();
        }
        get {
            return _txtUser.text.text;
        }
    }

    public string password {
        set {
            _txtPassword.text.text = value;
            _txtPassword.Update ();
        }
        get {
            return _txtPassword.text.text;
        }
    }

    /// <summary>
    /// Show uses these value setters to load an item. The getters return whatever the user has
    /// typed since then.
    /// </summary>
    public string titleValue {
        set {
            _txtNameValue.text.text = value;
            _txtNameValue.Update ();
        }
        get {
            return _txtNameValue.text.text;
        }
    }
    
    public string ipAddressValue {
        set {
            _txtHostValue.text.text = value;
            _txtHostValue.Update ();
        }
        get {
            return _txtHostValue.text.text;
        }
    }
    
    public string userNameValue {
        set {
            _txtUserValue.text.text = value;
            _txtUserValue.Update ();
        }
        get {
            return _txtUserValue.text.text;
        }
    }
    
    public string passwordValue {
        set {
            _txtPasswordValue.text.text = value;
            _txtPasswordValue.Update ();
        }
        get {
            return _txtPasswordValue.text.text;
        }
    }
    
    /// <summary>
    /// Reads and writes go straight to the swatch mesh, so the getter also returns any colour
    /// chosen in the picker after Show.
    /// </summary>
    public Color color {
        set {
            _bgColor.item.mesh.color = value;
        }
        get {
            return _bgColor.item.mesh.color;
        }
    }
    
    public Color nameColor {
        set {
            _bgColorText.item.mesh.color = value;
        }
        get {
            return _bgColorText.item.mesh.color;
        }
    }
    
    /// <summary>
    /// Holds either the item's texture or a frame captured from the webcam view.
    /// </summary>
    public Texture2D image {
        set {
            _bgImage.item.mesh.texture = value;
        }
        get {
            return _bgImage.item.mesh.texture;
        }
    }

    /// <summary>
    /// Null while no item is being edited.
    /// </summary>
    public syvelinIGui3dLogin2ItemController currentItem {
        get {
            return _refItem;
        }
    }

    public void Show (syvelinIGui3dLogin2ItemController item)
    {
        // Hide runs first so that a previously shown item gets its edits saved and the overlays
        // are closed before the panel switches items.
        Hide();

        _refItem = item;

        titleValue = _refItem.properties.name;
        ipAddressValue = _refItem.properties.host;
        userNameValue = _refItem.properties.user;
        passwordValue = _refItem.properties.password;
        color = _refItem.properties.color;
        nameColor = _refItem.properties.nameColor;
        image = _refItem.properties.texture;

        // The width follows the edited item, and the height is 2.0 minus the title bar height. For
        // example, a 0.25-tall title bar gives a 1.75-tall panel.
        Vector3 nSize = _baseItem.size;
        nSize.x = _refItem.item.size.x;
        nSize.y = 2.0f - _refItem.loginItem.titleBar.item.size.y;

        _baseItem.isActive = true;
        _baseItem.size = nSize;

        // Moves the panel down from the title bar's position by one title-bar height, so it sits
        // directly under the bar.
        _baseItem.transform.position = _refItem.loginItem.titleBar.item.transform.position + new Vector3 (0.0f, -_refItem.loginItem.titleBar.item.size.y, 0.0f);

        _refItem.loginItem.SetTitleBarMode (ELogin2TitelBarMode.Edit);
    }
    /// <summary>
    /// Ends the item's edit mode first. It then gathers all seven edited values into nProperties
    /// and assigns them back through the properties setter in one step before dropping the
    /// reference.
    /// </summary>
    public void Hide ()
    {
        if (_refItem != null) {
            _refItem.ExitFromEditMode ();
            syvelinLogin2ItemProperties nProperties = _refItem.properties;
            nProperties.color = _bgColor.item.mesh.color;
            nProperties.texture = _bgImage.item.mesh.texture;
            nProperties.nameColor = _bgColorText.item.mesh.color;
            nProperties.name = _txtNameValue.text.text;
            nProperties.host = _txtHostValue.text.text;
            nProperties.user = _txtUserValue.text.text;
            nProperties.password = _txtPasswordValue.text.text;
            _refItem.properties = nProperties;
            _refItem = null;
        }

        // The overlays and the panel are hidden even when no item was set, so Hide also works as a
        // plain reset. The webcam is stopped before its view is deactivated.
        _imageSnap.Stop ();
        _imageSnap.item.isActive = false;
        _colorPiker.item.isActive = false;
        _baseItem.isActive = false;
    }
    
    
    /// <summary>
    /// Creates and configures every child widget once. All of them are parented to the behaviour's
    /// GameObject and start at the same local position until update_presentation places them.
    /// </summary>
    public void onAwake (MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        
        GameObject oGameObject = _behaviour.gameObject;
        
        
        // A z of -0.01 puts the children just in front of the background. The webcam view is
        // pushed a further 0.01 forward below.
        Vector3 iv3 = new Vector3 (0.0f, 0.0f, -0.01f);
        
        
        // White scaled by 0.1 is (0.1, 0.1, 0.1, 0.1). Resetting alpha to 1 gives an opaque
        // near-black background.
        Color c = Color.white * 0.1f;
        c.a = 1.0f;
        
        Color ctext = Color.white;
        
        // Captions use 80% of the system font size. For example, a font size of 10 gives 8.
        float fTextSize = syvelinGui3dSystem.fontSize * 0.8f;
        
        

        
        _baseItem = new syvelinGui3dItem ();
        // Init uses the GameObject's own BoxCollider. The three callbacks keep layout and layers
        // in step with the background.
        _baseItem.Init (oGameObject, oGameObject.GetComponent<BoxCollider> (), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.mesh.color = c;
        _baseItem.mesh.Update ();
        
        
        
        _textItem = new syvelinGui3dMeshText (0);
        _textItem.Init ();
        _textItem.editable = false;
        _textItem.gameObject.transform.parent = oGameObject.transform;
        _textItem.gameObject.transform.localPosition = iv3;

        
        
        
        syvelinIGui3dMeshText itm = null;

        // Shifts the text of each editable field 0.01 to the right within its box.
        Vector3 ivOffset = new Vector3 (0.01f, 0.0f, 0.0f);
        

        // Each caption is non-interactive and has a transparent mesh, so only its text shows over
        // the background.
        _txtName = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtName.item.gameObject.name = "_txtName";
        _txtName.item.isInteractive = false;
        _txtName.item.mesh.isTrasparent = true;
        _txtName.item.transform.parent = oGameObject.transform;
        _txtName.item.transform.localPosition = iv3;
        itm = _txtName.text;
        itm.text = "TITLE";
        itm.color = ctext;
        itm.fontSize = fTextSize; 
        
        

        _txtHost = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtHost.item.gameObject.name = "_txtHost";
        _txtHost.item.isInteractive = false;
        _txtHost.item.mesh.isTrasparent = true;
        _txtHost.item.transform.parent = oGameObject.transform;
        _txtHost.item.transform.localPosition = iv3;
        itm = _txtHost.text;
        itm.text = "IP ADDRESS";
        itm.color = ctext;
        itm.fontSize = fTextSize; 
        
        
        _txtUser = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtUser.item.gameObject.name = "_txtUser";
        _txtUser.item.isInteractive = false;
        _txtUser.item.mesh.isTrasparent = true;
        _txtUser.item.transform.parent = oGameObject.transform;
        _txtUser.item.transform.localPosition = iv3;
        itm = _txtUser.text;
        itm.text = "USERNAME";
        itm.color = ctext;
        itm.fontSize = fTextSize;



        _txtPassword = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtPassword.item.gameObject.name = "_txtPassword";
        _txtPassword.item.isInteractive = false;
        _txtPassword.item.mesh.isTrasparent = true;
        _txtPassword.item.transform.parent = oGameObject.transform;
        _txtPassword.item.transform.localPosition = iv3;
        itm = _txtPassword.text;
        itm.text = "PASSWORD";
        itm.color = ctext;
        itm.fontSize = fTextSize;

        
        _txtColor = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtColor.item.gameObject.name = "_txtColor";
        _txtColor.item.isInteractive = false;
        _txtColor.item.mesh.isTrasparent = true;
        _txtColor.item.transform.parent = oGameObject.transform;
        _txtColor.item.transform.localPosition = iv3;
        itm = _txtColor.text;
        itm.text = "COLOR IMAGE";
        itm.color = ctext;
        itm.fontSize = fTextSize; 
        
        
        _txtImage = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtImage.item.gameObject.name = "_txtImage";
        _txtImage.item.isInteractive = false;
        _txtImage.item.mesh.isTrasparent = true;
        _txtImage.item.transform.parent = oGameObject.transform;
        _txtImage.item.transform.localPosition = iv3;
        itm = _txtImage.text;
        itm.text = "COLOR TEXT";
        itm.color = ctext;
        itm.fontSize = fTextSize; 
        
        
        // The name field allows autocorrection. The host field below uses the URL keyboard without
        // autocorrection.
        _txtNameValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtNameValue.item.gameObject.name = "_txtNameValue";
        _txtNameValue.text.text = string.Empty;
        _txtNameValue.text.offset = ivOffset;
        _txtNameValue.text.textPlaceholder = "Account name";
        _txtNameValue.text.editable = true;
        _txtNameValue.keyboadAlert = false;
        _txtNameValue.keyboadSecure = false;
        _txtNameValue.keyboadAutoCorrection = true;
        _txtNameValue.keyboadType = TouchScreenKeyboardType.Default;
        _txtNameValue.item.transform.parent = oGameObject.transform;
        _txtNameValue.item.transform.localPosition = iv3;


        _txtHostValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtHostValue.item.gameObject.name = "_txtHostValue";
        _txtHostValue.text.text = string.Empty;
        _txtHostValue.text.offset = ivOffset;
        _txtHostValue.text.textPlaceholder = "Host name or IP address";
        _txtHostValue.text.editable = true;
        _txtHostValue.keyboadAlert = false;
        _txtHostValue.keyboadSecure = false;
        _txtHostValue.keyboadAutoCorrection = false;
        _txtHostValue.keyboadType = TouchScreenKeyboardType.URL;
        _txtHostValue.item.transform.parent = oGameObject.transform;
        _txtHostValue.item.transform.localPosition = iv3;


        _txtUserValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtUserValue.item.gameObject.name = "_txtUserValue";
        _txtUserValue.text.text = string.Empty;
        _txtUserValue.text.offset = ivOffset;
        _txtUserValue.text.textPlaceholder = "User's account";
        _txtUserValue.text.editable = true;
        _txtUserValue.keyboadAlert = false;
        _txtUserValue.keyboadSecure = false;
        _txtUserValue.keyboadAutoCorrection = false;
        _txtUserValue.keyboadType = TouchScreenKeyboardType.Default;
        _txtUserValue.item.transform.parent = oGameObject.transform;
        _txtUserValue.item.transform.localPosition = iv3;


        _txtPasswordValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtPasswordValue.item.gameObject.name = "_txtPasswordValue";
        _txtPasswordValue.text.text = string.Empty;
        _txtPasswordValue.text.offset = ivOffset;
        _txtPasswordValue.text.textPlaceholder = "User's password";
        _txtPasswordValue.text.editable = true;
        // The password field masks its text and asks for a secure, alert-style keyboard with no
        // autocorrection.
        _txtPasswordValue.text.password = true;
        _txtPasswordValue.keyboadAlert = true;
        _txtPasswordValue.keyboadSecure = true;
        _txtPasswordValue.keyboadAutoCorrection = false;
        _txtPasswordValue.keyboadType = TouchScreenKeyboardType.Default;
        _txtPasswordValue.item.transform.parent = oGameObject.transform;
        _txtPasswordValue.item.transform.localPosition = iv3;

        
        _bgColor = syvelinGui3dSystem.Create3dButton().syvelinController;
        _bgColor.item.gameObject.name = "_bgColor";
        _bgColor.item.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
        _bgColor.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _bgColor.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _bgColor.item.mesh.Update ();
        _bgColor.item.selectionCallbacks.lostClickIfDragged = true;
        // Both colour swatches share onColorPiker, which tells them apart by the sender.
        _bgColor.onClickedCallback += onColorPiker;
        _bgColor.item.transform.parent = oGameObject.transform;
        _bgColor.item.transform.localPosition = iv3;

        _bgColorText = syvelinGui3dSystem.Create3dButton().syvelinController;
        _bgColorText.item.gameObject.name = "_bgColorText";
        _bgColorText.item.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
        _bgColorText.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _bgColorText.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _bgColorText.item.mesh.Update ();
        _bgColorText.item.selectionCallbacks.lostClickIfDragged = true;
        _bgColorText.onClickedCallback += onColorPiker;
        _bgColorText.item.transform.parent = oGameObject.transform;
        _bgColorText.item.transform.localPosition = iv3;
        
        
        _bgImage = syvelinGui3dSystem.Create3dButton().syvelinController;
        _bgImage.item.gameObject.name = "_bgImage";
        _bgImage.item.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
        _bgImage.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _bgImage.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _bgImage.item.mesh.Update ();
        _bgImage.item.transform.parent = oGameObject.transform;
        _bgImage.item.transform.localPosition = iv3;
        _bgImage.item.selectionCallbacks.lostClickIfDragged = true;
        // The image button is wired through selectionCallbacks, so its handler receives
        // SelectionData rather than the button.
        _bgImage.item.selectionCallbacks.onClickedCallback += onImagePiker;
        
        
        
        _colorPiker = syvelinGui3dSystem.Create3dColor().syvelinController;
        _colorPiker.item.gameObject.name = "_colorPiker";
        _colorPiker.item.isActive = false;
        _colorPiker.item.transform.parent = oGameObject.transform;
        _colorPiker.item.transform.localPosition = iv3;


        // Moves the webcam view to z = -0.02 so it sits in front of the other children.
        iv3.z -= 0.01f;
        _imageSnap = syvelinGui3dSystem.Create3dWebCameraImage().syvelinController;
        _imageSnap.item.gameObject.name = "_imageSnap";
        _imageSnap.Resize (320, 240, 30);
        _imageSnap.colorBars = Color.black * 0.9f;
        _imageSnap.item.isActive = false;
        _imageSnap.item.transform.parent = oGameObject.transform;
        _imageSnap.item.transform.localPosition = iv3;
        
    }
    
    public void onDestroy ()
    {
        // Only the background item is terminated here.
        _baseItem.Term ();
    }

    private void onScreenChanged (float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the root object's new layer onto every widget and onto the text object, so the whole
    /// panel stays on the same layer as its root.
    /// </summary>
    private void onLayerChanged (GameObject oObj, int previousLayer)
    {
        GameObject oTextObj = _textItem.gameObject;
        
        int nLayer = oObj.layer;
        
        
        _colorPiker.item.layer = nLayer;
        _imageSnap.item.layer = nLayer;
        
        _bgImage.item.layer = nLayer;
        _bgColorText.item.layer = nLayer;
        _bgColor.item.layer = nLayer;
                
        _txtPasswordValue.item.layer = nLayer;
        _txtUserValue.item.layer = nLayer;
        _txtHostValue.item.layer = nLayer;
        _txtNameValue.item.layer = nLayer;
        _txtImage.item.layer = nLayer;
        _txtColor.item.layer = nLayer;
        _txtPassword.item.layer = nLayer;
        _txtUser.item.layer = nLayer;
        _txtHost.item.layer = nLayer;
        _txtName.item.layer = nLayer;
        
        oTextObj.layer = nLayer;
    }
    
    private void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }




    /// <summary>
    /// If the webcam view is open, the current frame is captured into the image button's texture
    /// first, so switching to colours keeps the snapshot. The handler then toggles the picker.
    /// </summary>
    private void onColorPiker (syvelinIGui3dButtonController oBtn)
    {
        if (_imageSnap.item.isActive) {
            _bgImage.item.mesh.texture = _imageSnap.CreateTexture2D(true);
            _imageSnap.Stop ();
            _imageSnap.item.isActive = false;
        }
        
        // Clears any handler left from an earlier opening, so only the swatch that opened the
        // picker receives its changes.
        _colorPiker.onChangeCallback = null;
        if (_colorPiker.item.isActive) {
            _colorPiker.item.isActive = false;
        }
        else {
            _colorPiker.item.isActive = true;
            // The picker is a square 80% of the panel width. For example, a width of 2.0 gives 1.6
            // by 1.6.
            _colorPiker.item.size = new Vector3 (_baseItem.size.x * 0.8f, _baseItem.size.x * 0.8f, 0.0f);
            _colorPiker.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            Vector3 nv3 = _colorPiker.item.transform.position;
            // After centring, the picker's y is set to the clicked button's y plus the picker
            // height plus 0.01. This keeps it clear of the button.
            nv3.y = oBtn.item.transform.position.y + _colorPiker.item.size.y + 0.01f;
            _colorPiker.item.transform.position = nv3;
            
            // The sender chooses which swatch the picker edits. Any other sender opens the picker
            // with no handler attached.
            if (oBtn == _bgColor) {
                _colorPiker.onChangeCallback += onChangeColorImage;
            }
            else if (oBtn == _bgColorText) {
                _colorPiker.onChangeCallback += onChangeColorText;
            }

            // The picker starts at the swatch's current colour.
            _colorPiker.SetColor (oBtn.item.mesh.color);
            _colorPiker.Update ();
        }
    }
    
    private void onChangeColorImage (Color color)
    {
        _bgColor.item.mesh.color = color;
    }
    private void onChangeColorText (Color color)
    {
        _bgColorText.item.mesh.color = color;
    }
    
    /// <summary>
    /// Closes the colour picker, then toggles the webcam view. The first click starts it. The
    /// second click captures a frame into the image button and stops the camera.
    /// </summary>
    private void onImagePiker (syvelinSelectionManager.SelectionData oData)
    {
        if (_colorPiker.item.isActive)
            _colorPiker.item.isActive = false;
        
        if (_imageSnap.item.isActive) {
            _bgImage.item.mesh.texture = _imageSnap.CreateTexture2D(true);
            _imageSnap.Stop ();
            _imageSnap.item.isActive = false;
        }
        else {
            _imageSnap.item.isActive = true;
            // The size and visible area come from _refItem, so this handler relies on Show having
            // set an item.
            _imageSnap.item.size = new Vector3 (_refItem.item.size.x, 1.0f, 0.0f);
            _imageSnap.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            _imageSnap.visibleArea = new Vector2 (0.0f, _refItem.item.size.y);
            _imageSnap.Update ();
            _imageSnap.Play ();
        }
    }
    
    /// <summary>
    /// Stacks the rows downward from (padding, -padding), using the corner radius as padding. Each
    /// row is fh = height / 16 tall, with half-row gaps. For example, with height 1.6 and padding
    /// 0.05: fh = 0.1 and fhp = 0.05. After four caption/value pairs and three gaps, y is -1.0.
    /// </summary>
    private void update_presentation ()
    {
        _baseItem.mesh.Update ();
        _textItem.containerSize = _baseItem.size;
        _textItem.Update ();
        
        float fPadding = _baseItem.mesh.cornerRadius;
        float fh = _baseItem.size.y / 8.0f * 0.5f;
        float fhp = fh * 0.5f;
        // Rows span the full width minus one corner radius on each side.
        Vector3 oTextItemSize = new Vector3 (_baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f, fh, 0.0f);


        Vector3 iSetPosition = new Vector3 (fPadding, -fPadding, -0.01f);
        
        _txtName.item.size = oTextItemSize;
        _txtName.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtName.item.size.y;

        _txtNameValue.item.size = oTextItemSize;
        _txtNameValue.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtNameValue.item.size.y;
        

        iSetPosition.y -= fhp;
        

        _txtHost.item.size = oTextItemSize;
        _txtHost.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtHost.item.size.y;

        _txtHostValue.item.size = oTextItemSize;
        _txtHostValue.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtHostValue.item.size.y;




        iSetPosition.y -= fhp;
        



        _txtUser.item.size = oTextItemSize;
        _txtUser.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtUser.item.size.y;


        _txtUserValue.item.size = oTextItemSize;
        _txtUserValue.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtUserValue.item.size.y;


        iSetPosition.y -= fhp;


        _txtPassword.item.size = oTextItemSize;
        _txtPassword.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtPassword.item.size.y;

        _txtPasswordValue.item.size = oTextItemSize;
        _txtPasswordValue.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtPasswordValue.item.size.y;




        // The two captions of the colour row each take half the inner width. The buttons below
        // them are narrowed by a further half padding, so two buttons plus one padding gap fit the
        // row.
        oTextItemSize.x *= 0.5f;

        _txtImage.item.size = oTextItemSize;
        _txtColor.item.size = oTextItemSize;

        oTextItemSize.x -= fPadding * 0.5f;

        iSetPosition.y -= fhp;
        
        
        // Continuing the example, the caption is placed at y = -1.05 and the colour button one row
        // lower, at -1.15.
        _txtColor.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtColor.item.size.y;
        
        _bgColor.item.transform.localPosition = iSetPosition;
        _bgColor.item.size = oTextItemSize;
        


        // Steps back up to the caption row and right by one button width plus padding to start the
        // second column.
        iSetPosition.y += _txtColor.item.size.y;
        iSetPosition.x += oTextItemSize.x + fPadding;

        _txtImage.item.transform.localPosition = iSetPosition;
        iSetPosition.y -= _txtImage.item.size.y;
        
        _bgColorText.item.transform.localPosition = iSetPosition;
        _bgColorText.item.size = oTextItemSize;
        
        
        // Returns to the left column and drops below the buttons by one row plus a gap. In the
        // example this gives y = -1.3.
        iSetPosition.x -= oTextItemSize.x + fPadding;
        iSetPosition.y -= oTextItemSize.y + fhp;

        
        _bgImage.item.transform.localPosition = iSetPosition;
        oTextItemSize.x = _baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f;
        // The image button fills the remaining height. In the example that is 1.6 - 1.3 - 0.05 =
        // 0.25.
        oTextItemSize.y = _baseItem.size.y + iSetPosition.y - fPadding;
        _bgImage.item.size = oTextItemSize;
        
        _colorPiker.item.size = _baseItem.size;
    }
    
}
