/*
 * Builds and runs a login screen made of 3D GUI items: a top bar with add, logo and settings
 * buttons sits above a vertical list of stored accounts. onAwake must run first. It creates the
 * account storage, builds the bar, buttons and list under _baseItem, hooks the base item's screen,
 * layer, size and transparency callbacks, and fills the list. update_presentation recomputes the
 * whole layout on every Update and on screen or size changes, and layer or transparency changes on
 * the base item are copied to the children and to any open pop-up. The add, edit and settings
 * buttons open pop-ups built by createEditLogin and createSettingLogin; these write edits into a
 * LoginDataModel or PlayerPrefs and report back through the public event properties. A long press
 * on the logo opens a debug overlay that chooses where the console is forwarded.
 */
using UnityEngine;
using syvelin;
using syvelin.Unity;
using UnityEngine.UI;
using syvelin.Unity.Gui;
using msSystem = syvelin.Unity.Gui.System;

/// <summary>
/// Wraps a button controller as its root item and hangs every other widget under that root's
/// transform, either directly or through the bar.
/// </summary>
public class syvelinGui3dEveLoginProController : syvelinIGui3dEveLoginProController
{
    /// <summary>
    /// Root container, created when the field is initialised; onAwake gives it a fully transparent
    /// mesh and empty text, so only its children show. Its size drives the layout in
    /// update_presentation.
    /// </summary>
    private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
    /// <summary>
    /// Full-width strip along the top; the edit, logo and settings widgets are parented to it. Its
    /// height is one row from msUtility.CalculateHeightRow.
    /// </summary>
    private syvelinIGui3dButtonProController _bar;
    /// <summary>
    /// Square icon button at the right end of the bar; a click opens the add-account pop-up.
    /// </summary>
    private syvelinIGui3dButtonProController _editButton;
    /// <summary>
    /// Logo image centred in the bar. A long press opens the debug overlay, and a press tints it on
    /// skins other than GalteNex.
    /// </summary>
    private syvelinIGui3dImageProController _logoButton;
    /// <summary>
    /// Square icon button at the left end of the bar; a click opens the settings pop-up.
    /// </summary>
    private syvelinIGui3dButtonProController _settingButton;
    /// <summary>
    /// Vertical list of login rows below the bar. LoadAccountList clears and refills it.
    /// </summary>
    private syvelinIGui3dListProController _list;
    
    /// <summary>
    /// Hold the pop-up opened most recently by createEditLogin or createSettingLogin. Each call
    /// overwrites both, so handlers that read these fields when they fire get the newest pop-up.
    /// </summary>
    private syvelinIGui3dEveEditLoginProController editLogin = null;
    private syvelinIGui3dEvePopUpProController popUpEdit = null;
    
    /// <summary>
    /// Exist only after CreateDebugWindow; setBlur and update_presentation test just _debugButton
    /// before using all three.
    /// </summary>
    private syvelinIGui3dButtonProController _debugButton = null;
    private syvelinIGui3dTextProController _debugIpValue = null;
    private syvelinIGui3dTextProController _debugCustomFilePath = null;

    /// <summary>
    /// Created in onAwake and reloaded from storage before every list rebuild and before each edit
    /// pop-up, so duplicate-name checks see stored names.
    /// </summary>
    private syvelinAccounts accounts = null;

    /// <summary>
    /// Set true by the settings handlers that persist a change; the only other write is this
    /// initial false. It decides whether _onEditSetting fires when the settings pop-up is left with
    /// back.
    /// </summary>
    private bool _callOnEditSettingsCallback = false;
    
    /// <summary>
    /// Event targets stored behind the public properties below; each is called only after a null
    /// check.
    /// </summary>
    private syvelinIGui3dEveLoginProConnectionEvent _onConnectLoginCallback;
    private syvelinIGui3dEveLoginProConnectionEvent _onEnterInEditMode;
    private syvelinIGui3dEveLoginProEvent _onEditSetting;
    private syvelinIGui3dEveLoginProEvent _onSaveAccount;
    private syvelinIGui3dEveLoginProEvent _onRemoveLogin;
    /// <summary>
    /// Set in onAwake to the base item's starting z, which is 0.
    /// </summary>
    private float _zHeight = 0f;

    /// <summary>
    /// Background selector for pop-up rows: true picks eveBackgroundColorA, false picks B. It flips
    /// after each row and is reset to true before every pop-up is built, so the first row is always
    /// colour A.
    /// </summary>
    private bool bkgColorA = true;
    /// <summary>
    /// Height used with the base item's width as the visible area of the camera snapshot widget.
    /// </summary>
    private float loginItemSizeY = 0.4f;
    /// <summary>
    /// Shown read-only in the settings Version row. It is read only while that pop-up is built, so
    /// a later change does not reach a pop-up that is already open.
    /// </summary>
    private string _appVersion = string.Empty;
    
    /// <summary>
    /// Plain accessor; set it before the settings pop-up is opened for the new value to appear.
    /// </summary>
    public string appVersion
    {
        get { return _appVersion; }
        set
        { 
            _appVersion = value;
        }
    }

    /// <summary>
    /// Called from a row's onLogin with this controller and that row's data.
    /// </summary>
    public syvelinIGui3dEveLoginProConnectionEvent onConnectLoginCallback
    {
        get { return _onConnectLoginCallback; }
        set
        { 
            _onConnectLoginCallback = value;
        }
    }

    /// <summary>
    /// Called at the start of createEditLogin with the LoginDataModel about to be edited, and at
    /// the start of createSettingLogin with null.
    /// </summary>
    public syvelinIGui3dEveLoginProConnectionEvent onEnterInEditMode
    {
        get { return _onEnterInEditMode; }
        set
        { 
            _onEnterInEditMode = value;
        }
    }

    /// <summary>
    /// Raised when the settings pop-up goes back, and only if _callOnEditSettingsCallback is true.
    /// </summary>
    public syvelinIGui3dEveLoginProEvent onEditSetting
    {
        get { return _onEditSetting; }
        set
        {
            _onEditSetting = value;
        }
    }

    /// <summary>
    /// Raised when the add or edit pop-up goes back, after storage and the list are updated,
    /// whether or not anything was stored.
    /// </summary>
    public syvelinIGui3dEveLoginProEvent onSaveAccount
    {
        get { return _onSaveAccount; }
        set
        {
            _onSaveAccount = value;
        }
    }

    /// <summary>
    /// Raised after the Delete row removes an account and the list is rebuilt.
    /// </summary>
    public syvelinIGui3dEveLoginProEvent onRemoveLogin
    {
        get { return _onRemoveLogin; }
        set
        {
            _onRemoveLogin = value;
        }
    }

    /// <summary>
    /// Exposes the root item so a host can size, layer and position the whole screen; those changes
    /// reach this class through the callbacks hooked in onAwake.
    /// </summary>
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    /// <summary>
    /// Always the value captured at the end of onAwake; nothing else writes it.
    /// </summary>
    public float zHeight
    {
        get { return _zHeight; }
    }

    /// <summary>
    /// Styles the debug overlay and does nothing while none exists. With effects on, it asks
    /// msSystem for a blurred-texture setting for the debug button and, on success, moves the
    /// button, both debug text fields and the shared cursor onto the returned layer and maps the
    /// render texture onto the button mesh; the button and its text are coloured white either way.
    /// With effects off, the mesh turns black at transparency 0.2.
    /// </summary>
    private void setBlur()
    {
        if (_debugButton == null) return;

        if (msUtility.useFX)
        {
            int layer;
            RenderTexture texture;
            Vector2 textureOffset;
            Vector2 textureSize;
            // The out values are applied only when this returns true; otherwise the layer and
            // texture stay as they were, but the white colours below are still set.
            if (msSystem.GetBluredTextureSetting(_debugButton, out layer, out texture, out textureOffset, out textureSize))
            {
                _debugButton.item.layer = layer;
                _debugIpValue.item.layer = layer;
                _debugCustomFilePath.item.layer = layer;
                // The shared cursor is moved with the text fields so it is drawn on the same layer
                // as the overlay it edits.
                msSystem.sharedCursor.item.layer = layer;
                _debugButton.item.mesh.textureRender = texture;
                _debugButton.item.mesh.textureOffset = textureOffset;
                _debugButton.item.mesh.textureSize = textureSize;
            }

            _debugButton.item.mesh.color = Color.white;
            _debugButton.text.color = Color.white;
            _debugButton.text.Update();
        }
        else
        {
            _debugButton.item.mesh.color = Color.black;
            _debugButton.item.transparency = 0.2f;
            _debugButton.text.Update();
        }
    }
    

    /// <summary>
    /// Lays out everything again on every call, so sizes or positions set on child items from
    /// outside are overwritten by the next Update.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Must run once before Update, the callbacks or any pop-up, because the layout and layer code
    /// use _bar, _list and the buttons without null checks. The account list is filled here from
    /// storage.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        accounts = new syvelinAccounts();

        Vector3 baseItemPosition = new Vector3(0f, 0f, 0f);

        // _baseItem.item and _baseItem.text come from this call, so it has to run before they are
        // touched below.
        _baseItem.onAwake(behaviour);
        // Screen and size changes both lead to a full relayout; layer and transparency changes are
        // copied down to the children.
        _baseItem.item.onScreenChangedCallback += onScreenChanged;

        _baseItem.item.onLayerChangedCallback += onLayerChanged;

        _baseItem.item.onSizeChangedCallback += onSizeChanged;

        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };


        _baseItem.item.transform.localPosition = baseItemPosition;
        // Moves the text 0.001 to a smaller z, the same small negative step this class uses to
        // stack each child in front of its parent.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);

        _baseItem.text.text = string.Empty;
        _baseItem.item.mesh.texture = null;
        // Alpha 0 makes the root invisible; it serves only as a parent and size source.
        _baseItem.item.mesh.color = new Color(0f, 0f, 0f, 0f);
        _baseItem.item.mesh.Update();
        _baseItem.text.Update();

        // init bar
        _bar = msSystem.CreateButton();

        _bar.item.transform.parent = _baseItem.item.transform;
        _bar.item.mesh.texture = null;

        // Skin switch: GalteNex uses the skin's scene background colour and transparency 0.05,
        // other skins a black bar at 0.2.
        if (msSystem.skin.eSkin != syvelinEGui3dSkinPro.GalteNex)
            _bar.item.mesh.color = Color.black;
        else
            _bar.item.mesh.color = msSystem.skin.backgroundSceneColor;

        _bar.item.name = "_bar";

        _bar.text.text = string.Empty;
        _bar.text.Update();

        // The bar only draws a background; clicks go to the buttons on it.
        _bar.item.isInteractive = false;

        _bar.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        
        if (msSystem.skin.eSkin == syvelinEGui3dSkinPro.GalteNex)
            _bar.item.transparency = 0.05f;
        else
            _bar.item.transparency = 0.2f;

        //  init edit button
        _editButton = msSystem.CreateButton();

        // Parented to the bar so it moves with it; update_presentation places it at the bar's
        // right end.
        _editButton.item.transform.parent = _bar.item.transform;
        _editButton.item.mesh.texture = msSystem.skin.icons.texture;

        // icons.Get returns a Vector4 whose x and y are the texture size and whose z and w are the
        // offset, which is how the next two lines unpack it.
        Vector4 editButtonTextureProperties = msSystem.skin.icons.Get("add");
        _editButton.item.mesh.textureSize = new Vector2(editButtonTextureProperties.x, editButtonTextureProperties.y);
        _editButton.item.mesh.textureOffset = new Vector2(editButtonTextureProperties.z, editButtonTextureProperties.w);

        // The icon colour is the opposite of the bar's: black on GalteNex, white on other skins.
        if (msSystem.skin.eSkin == syvelinEGui3dSkinPro.GalteNex)
            _editButton.item.mesh.color = Color.black;
        else 
            _editButton.item.mesh.color = Color.white;

        _editButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _editButton.item.mesh.Update();

        _editButton.item.name = "_editButton";
        _editButton.text.text = string.Empty;
        _editButton.text.Update();

        _editButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        
        // Opens the add pop-up with a new record. Because isEditMode is false, going back stores
        // it only if host, password and username are all non-empty.
        _editButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            // The arguments follow the same order as the rebuild in createEditLogin: name, host,
            // password, username, image colour, text colour, image, favourite.
            LoginDataModel loginData = new LoginDataModel("New account", string.Empty, string.Empty, string.Empty, (Color32)Color.white, (Color32)Color.white, null, false);
            createEditLogin("New account", loginData, false);
        };

        //  init logo
        _logoButton = msSystem.CreateImage();

        // Mesh colour Color.clear leaves only the logo image visible.
        _logoButton.item.mesh.color = Color.clear;
        _logoButton.item.transform.parent = _bar.item.transform;
        _logoButton.image = msSystem.skin.logoTexture;
        _logoButton.imageColor = Color.white;
        _logoButton.item.name = "_logoButton";
        _logoButton.text.text = string.Empty;
        _logoButton.text.Update();

        _logoButton.letterBox = true;

        // change button color when clicking down
        _logoButton.item.selectionCallbacks.enableLongDown = true;
        // A press tints the logo with the selection colour except on GalteNex; releasing restores
        // white on every skin.
        _logoButton.item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData)
        {
            if (msSystem.skin.eSkin != syvelinEGui3dSkinPro.GalteNex)
                _logoButton.imageColor = msSystem.skin.eveSelectionColor;
        };

        _logoButton.item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData)
        {
            _logoButton.imageColor = Color.white;
        };

        // debug
        _logoButton.item.selectionCallbacks.onLongDownCallback += delegate(syvelinSelectionManager.SelectionData oData)
        {
            CreateDebugWindow();
        };

        _logoButton.Update();

        // init accounts
        _list = msSystem.CreateList();
        // The list gets a half-transparent black background on most skins and a clear one on
        // GalteNex.
        _list.item.mesh.isEmpty = false;

        if (msSystem.skin.eSkin != syvelinEGui3dSkinPro.GalteNex)
            _list.item.mesh.color = new Color32(0, 0, 0, 100);
        else
            _list.item.mesh.color = Color.clear;

        _list.horizontal = false;
        _list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        _list.scrollBar.item.isActive = true;
        _list.outline = false;
        _list.item.name = "_list";
        _list.item.transform.parent = _baseItem.item.transform;
        // The list starts 0.001 in front of the base item; update_presentation later moves it
        // below the bar.
        _list.item.transform.localPosition = new Vector3(baseItemPosition.x, baseItemPosition.y, -0.001f);
        _list.item.mesh.Update();
        _list.centerItems = true;

        _list.scrollBar.item.isActive = false;

        // The first load is the only one that can show default accounts when storage is empty. It
        // must come after _list is created and accounts is constructed.
        LoadAccountList(true);

        //  init button
        _settingButton = msSystem.CreateButton();

        _settingButton.item.transform.parent = _bar.item.transform;
        _settingButton.item.mesh.texture = msSystem.skin.icons.texture;

        // Reuses the Vector4 from the add icon; the same x, y size and z, w offset layout applies
        // to the setting icon.
        editButtonTextureProperties = msSystem.skin.icons.Get("setting");
        _settingButton.item.mesh.textureSize = new Vector2(editButtonTextureProperties.x, editButtonTextureProperties.y);
        _settingButton.item.mesh.textureOffset = new Vector2(editButtonTextureProperties.z, editButtonTextureProperties.w);

        // Skin colours match the edit button: white icon on most skins, black on GalteNex.
        if (msSystem.skin.eSkin != syvelinEGui3dSkinPro.GalteNex)
            _settingButton.item.mesh.color = Color.white;
        else
            _settingButton.item.mesh.color = Color.black;

        _settingButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

        _settingButton.item.mesh.Update();

        _settingButton.item.name = "_settingButton";
        _settingButton.text.text = string.Empty;
        _settingButton.text.Update();

        _settingButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };

        // Opens the settings pop-up; changes there are reported through onEditSetting when it goes
        // back.
        _settingButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            createSettingLogin();
        };
        // baseItemPosition is the zero vector, so zHeight ends up 0.
        _zHeight = baseItemPosition.z;
    }

    /// <summary>
    /// Only _baseItem receives the destroy call; the bar, buttons and list hang under its
    /// transform.
    /// </summary>
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the base item's new layer to every child and to any open pop-up. The optional widgets
    /// are null-checked; the fixed ones assume onAwake has run.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        if (_debugIpValue != null)
            _debugIpValue.item.layer = oObj.layer;

        if (_debugCustomFilePath != null)
            _debugCustomFilePath.item.layer = oObj.layer;

        if (_debugButton != null)
            _debugButton.item.layer = oObj.layer;

        if (popUpEdit != null)
            popUpEdit.item.layer = oObj.layer;

        if (editLogin != null)
            editLogin.item.layer = oObj.layer;

        // Chained assignment gives all fixed children the same layer in one statement.
        _baseItem.item.layer =
        _bar.item.layer =
        _list.item.layer =
        _settingButton.item.layer =
        _editButton.item.layer =
        _logoButton.item.layer =
        _settingButton.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Same fan-out as onLayerChanged, for transparency: the optional debug fields and pop-ups are
    /// guarded, and the fixed widgets are set in one chain.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_debugIpValue != null)
            _debugIpValue.item.transparency = transparency;

        if (_debugCustomFilePath != null)
            _debugCustomFilePath.item.transparency = transparency;

        if (popUpEdit != null)
            popUpEdit.item.transparency = transparency;

        if (editLogin != null)
            editLogin.item.transparency = transparency;

        _baseItem.item.transparency =
        _bar.item.transparency =
        _list.item.transparency =
        _settingButton.item.transparency =
        _editButton.item.transparency =
        _logoButton.item.transparency =
        _settingButton.item.transparency = transparency;
    }

     /// <summary>
     /// Derives all sizes and positions from the base item's size W by H and one row height h. For
     /// example, with W 6, H 10 and h 0.5: the bar is 6 by 0.5, the settings button is 0.5 square
     /// at x 0, the edit button is 0.5 square at x 5.5, the logo is 2 by 0.5 at x 2, and the list
     /// is 6 by 9.5 at y -0.5, directly under the bar. Each list row becomes 6 by 1.
     /// </summary>
     private void update_presentation()
    {
        bkgColorA = true;

        // UPDATE BAR
        _bar.item.size = new Vector3(_baseItem.item.size.x, msUtility.CalculateHeightRow(0f));
        // The bar sits 0.05 in front of the base item in z, so it draws over the list, which is
        // only 0.001 in front.
        _bar.item.transform.localPosition = new Vector3(0f, 0f, _baseItem.item.transform.localPosition.z - 0.05f);

        // UPDATE EDIT BUTTON
        _editButton.item.size = new Vector3(_bar.item.size.y, _bar.item.size.y);
        // Right-aligns the edit button: its x is the bar width minus its own width, and its z is
        // 0.001 in front of the bar.
        _editButton.item.transform.localPosition = new Vector3(_bar.item.size.x - _editButton.item.size.x, 
                                                                _bar.item.transform.localPosition.y,
                                                                -0.001f);
        _editButton.item.mesh.scale = msUtility.CalculateScale(_editButton.item.size, 0.5f);
        _editButton.item.mesh.Update();

        // UPDATE LOGO
        _logoButton.item.size = new Vector3(_bar.item.size.x / 3.0f, _bar.item.size.y);
        // The logo is one third of the bar wide and centred: x is (W - W/3) / 2. Its height equals
        // the bar's, so the y term adds zero.
        _logoButton.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _logoButton.item.size.x) / 2.0f, 
                                                               _bar.item.transform.localPosition.y + ((_logoButton.item.size.y - _bar.item.size.y) / 2.0f),
                                                               -0.001f);
        _logoButton.item.mesh.scale = msUtility.CalculateScale(_logoButton.item.size, 1.0f);
        _logoButton.item.mesh.Update();

        // UPDATE LIST
        _list.item.size = new Vector3(_baseItem.item.size.x,
                                      _baseItem.item.size.y - _bar.item.size.y);
        // The list's y is minus the bar height, so a positive y here moves an item upward; the
        // list fills the height left below the bar.
        _list.item.transform.localPosition = new Vector3(0f,
                                                         -_bar.item.size.y,
                                                         _baseItem.item.transform.localPosition.z - 0.001f);

        // Every row is set to the list width and two row heights before Reorder stacks them.
        foreach (syvelinIGui3dBaseController item in _list.children)
        {
            item.item.size = new Vector3(_list.item.size.x, 
                                         msUtility.CalculateHeightRow(0f) * 2.0f);
            item.Update();
        }

        // Reorder runs after the resize so rows are stacked with their new heights.
        _list.Reorder(true);

        // UPDATE BUTTON
        _settingButton.item.size = new Vector3(_bar.item.size.y, _bar.item.size.y);
        _settingButton.item.transform.localPosition = new Vector3(0f,
                                                               _bar.item.transform.localPosition.y,
                                                               -0.001f);

        _settingButton.item.mesh.scale = msUtility.CalculateScale(_settingButton.item.size, 0.5f);
        _settingButton.item.mesh.Update();

        // The debug overlay covers the whole base item at z -0.1, in front of the bar at -0.05,
        // and the two text fields sit 0.002 in front of the bar's z. With H 10 and h 0.5, the IP
        // field's y is -(10 - 0.5) / 2 = -4.75 and the file-path field sits one row lower at
        // -5.25.
        if (_debugButton != null)
        {
            _debugButton.item.size = _baseItem.item.size;
            _debugButton.item.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            _debugButton.item.layer = _baseItem.item.layer;

            _debugIpValue.item.size = new Vector3(_debugButton.item.size.x, msUtility.CalculateHeightRow(0f));
            _debugIpValue.item.transform.localPosition = new Vector3((_debugButton.item.size.x - _debugIpValue.item.size.x) / 2.0f,
                                                                     -(_debugButton.item.size.y - _debugIpValue.item.size.y) / 2.0f,
                                                                     _bar.item.transform.localPosition.z - 0.002f);
            _debugIpValue.item.layer = _debugIpValue.item.layer;

            _debugCustomFilePath.item.size = new Vector3(_debugButton.item.size.x, msUtility.CalculateHeightRow(0f));
            _debugCustomFilePath.item.transform.localPosition = new Vector3(_debugIpValue.item.transform.localPosition.x,
                                                                            _debugIpValue.item.transform.localPosition.y - _debugCustomFilePath.item.size.y,
                                                                            _debugIpValue.item.transform.localPosition.z);
            _debugCustomFilePath.item.layer = _debugIpValue.item.layer;

            // Shifts the overlay's label by one row height on the y axis, clear of the IP field's
            // row.
            _debugButton.text.offset = new Vector3(0f, _debugIpValue.item.size.y);
            _debugButton.text.Update();
        }

        _list.Update();

        // Runs last so the blur mapping sees the final overlay size and layer.
        setBlur();
    }

    /// <summary>
    /// Builds an add or edit pop-up whose rows write straight into loginData through closures.
    /// Going back commits to storage: in edit mode the record built from the values captured at
    /// open time is replaced with the edited one; in add mode a complete record is appended under a
    /// unique name. The list is then rebuilt.
    /// </summary>
    private void createEditLogin(string title, LoginDataModel loginData, bool isEditMode)
    {
        // Reloaded first so the duplicate-name checks made by the Title row are run against stored
        // names.
        accounts.LoadStorage();

        if (_onEnterInEditMode != null)
            _onEnterInEditMode(this, loginData);

        // Captures the values before any row handler changes loginData. ChangeStorage uses them to
        // identify the stored record, and the Delete row removes by the captured name.
        string oldName = loginData.name;
        string oldHost = loginData.host;
        string oldPassword = loginData.password;
        string oldUsername = loginData.username;
        Color32 oldImageColor = loginData.imageColor;
        Color32 oldTextColor = loginData.textColor;
        Texture2D oldImage = loginData.image;
        bool oldIsFavourite = loginData.isFavorite;
        
        bkgColorA = true;

        // Overwrites the fields of any pop-up that is already open; from now on onLayerChanged and
        // onTransparencyChanged only update this one.
        editLogin = msFactory.CreateEditLogin();
        popUpEdit = msFactory.CreatePopUp();

        popUpEdit.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
        popUpEdit.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        // Sits 0.032 in front of the bar in z, so it covers the bar and the list.
        popUpEdit.item.transform.localPosition = new Vector3(popUpEdit.item.transform.localPosition.x,
                                                             popUpEdit.item.transform.localPosition.y,
                                                             _bar.item.transform.localPosition.z - 0.032f);

        popUpEdit.iconTexture = msSystem.skin.icons.texture;
        
        Vector4 iconTextureProperties = msSystem.skin.icons.Get("edit");
        popUpEdit.iconTextureSize = new Vector2(iconTextureProperties.x, iconTextureProperties.y);
        popUpEdit.iconTextureOffset = new Vector2(iconTextureProperties.z, iconTextureProperties.w);

        popUpEdit.iconTextureScale = new Vector2(0.6f, 0.6f);
        popUpEdit.iconColor = (Color32)Color.white;
        popUpEdit.title = msUtility.Translate(title);

        // Storage is reloaded first, so the add branch's duplicate check includes records saved
        // since the pop-up opened.
        popUpEdit.onClickBack += delegate(syvelinIGui3dEvePopUpProController sender)
        {
           
            accounts.LoadStorage();
            if(isEditMode)
            {
                // The old record is rebuilt with the same argument order as the new-account
                // constructor, so ChangeStorage can match the stored entry.
                LoginDataModel oldLoginData = new LoginDataModel(oldName, oldHost, oldPassword, oldUsername, oldImageColor, oldTextColor, oldImage, oldIsFavourite);
                accounts.ChangeStorage(oldLoginData.ConvertTo_syvelinAccount(), loginData.ConvertTo_syvelinAccount());
                LoadAccountList(false);
            } else {
                // The name is not tested; host, password and username must all be non-empty,
                // otherwise nothing is stored but the list is still rebuilt.
                if(loginData.host != string.Empty && loginData.password != string.Empty && loginData.username != string.Empty)
                {
                    loginData.name = accounts.EnsureNoDuplicateName(loginData.name);
                    accounts.AddStorage(loginData.ConvertTo_syvelinAccount());
                }

                LoadAccountList(false);
            }
            // Hides the keyboard in both branches before onSaveAccount is raised.
            msSystem.HideKeyboard();
            if (_onSaveAccount != null)
                _onSaveAccount(this);
        };

        // Display order of the rows. Edit mode adds DeleteLogin as a ninth row; add mode has
        // eight.
        EEditLoginRow[] rows;
        if (isEditMode)
        {
            rows = new EEditLoginRow[] { EEditLoginRow.Title, 
                                         EEditLoginRow.AutoSearch, 
                                         EEditLoginRow.IpAddress, 
                                         EEditLoginRow.Username, 
                                         EEditLoginRow.Password, 
                                         EEditLoginRow.ColorText,
                                         EEditLoginRow.Photo, 
                                         EEditLoginRow.ColorImage, 
                                         EEditLoginRow.DeleteLogin };
        } else rows = new EEditLoginRow[] { EEditLoginRow.Title, 
										    EEditLoginRow.AutoSearch, 
										    EEditLoginRow.IpAddress, 
										    EEditLoginRow.Username, 
										    EEditLoginRow.Password, 
										    EEditLoginRow.ColorText,
										    EEditLoginRow.Photo, 
										    EEditLoginRow.ColorImage };

        // Each row is one table-row height and the width of the base item. Backgrounds alternate
        // A, B, A, starting with Title on A.
        foreach (EEditLoginRow oRow in rows)
        {
            // Each row's name comes from its enum value's ToString.
            syvelinIGui3dEveCustomRowProController custom = msFactory.CreateCustomRow(oRow.ToString());
        
            custom.rowType = oRow;

            custom.item.size = new Vector3(_baseItem.item.size.x, msUtility.CalculateHeightRow(0f));
            
            if (bkgColorA)
                custom.item.mesh.color = msSystem.skin.eveBackgroundColorA;
            else
                custom.item.mesh.color = msSystem.skin.eveBackgroundColorB;

            bkgColorA = !bkgColorA;

            switch (oRow)
            {
                // The dropdown starts with no items and a "No server found" label. Choosing an
                // entry puts its name in the IP row and loginData.host, and fills the password and
                // username rows with "password" and "admin" only where they are empty. For
                // example, with username "bob" typed and the password empty, bob is kept and the
                // password becomes "password".
                case EEditLoginRow.AutoSearch:
                    custom.text.text = msUtility.Translate("Auto search");
                    custom.isDropDown = true;
                    custom.isAutoSearchRow = true;
                    custom.dropDown.text.text = msUtility.Translate("No server found");
                    custom.dropDown.text.Update();
                    custom.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
                    {
                        // editLogin is read when the selection changes, so the loop walks
                        // whichever edit pop-up was created last.
                        foreach (syvelinIGui3dBaseController child in editLogin.list.children)
                        {
                            syvelinIGui3dEveCustomRowProController childCustomRow = child as syvelinIGui3dEveCustomRowProController;
                            switch (childCustomRow.rowType)
                            {
                                case EEditLoginRow.Password: if (childCustomRow.getText() == string.Empty) {; childCustomRow.setText("password", msUtility.Translate("Password"), TextAnchor.MiddleCenter); loginData.password = "password" ; } break;
                                case EEditLoginRow.IpAddress: string ip = sender.GetItem(sender.selectedItem).name; childCustomRow.setText(ip, msUtility.Translate("Ip address"), TextAnchor.MiddleCenter); loginData.host = ip; break;
                                case EEditLoginRow.Username: if (childCustomRow.getText() == string.Empty) {; childCustomRow.setText("admin", msUtility.Translate("Username"), TextAnchor.MiddleCenter); loginData.username = "admin"; } break;
                            }
                        }

                    };
                    break;
                // Tapping the icon opens a colour pop-up in front of popUpEdit, seeded with the
                // current image colour. Both the change and the mouse-up handlers write
                // loginData.imageColor, so the last colour reported by either is kept.
                case EEditLoginRow.ColorImage:
                    custom.text.text = msUtility.Translate("Picture color");
                    custom.isTextEditable = false;
                    custom.isPassword = false;

                    IconModel im = new IconModel();
                    im.Init(msSystem.skin.eveColorChangeTexture, Vector3.one, Vector3.one, (Color32)Color.white, null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false, -1, EEditMode.Normal);
                    custom.setComponentIcon(im, 0.65f);


                    custom.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController _color = msFactory.CreatePopUp();
                        // The colour pop-up is as wide as the camera view and 2 units high; the
                        // picker fills it except for one row height.
                        _color.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, 2.0f);
                        _color.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        _color.item.transform.localPosition = new Vector3(_color.item.transform.localPosition.x, _color.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.03f);
                        
                        _color.iconTexture = msSystem.skin.eveColorChangeTexture;
                        _color.iconColor = (Color32)Color.white;
                        _color.iconTextureSize = Vector2.one;
                        _color.iconTextureOffset = Vector2.one;
                        _color.title = msUtility.Translate("Picture color");


                        syvelinIGui3dEveRGBProController imageColor = msFactory.CreateColor("_colorPicker");
                        imageColor.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, _color.item.size.y - msUtility.CalculateHeightRow(0f));
                        imageColor.SetColor(loginData.imageColor);
                        _color.list.AddItem(imageColor, null);


                        imageColor.onColorChangeCallback = delegate(syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.imageColor = new_color;
                        };
                        imageColor.onMouseUpCallback = delegate(syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.imageColor = new_color;
                        };

                    };
                    break;
                // Same flow as the picture-colour row, but bound to loginData.textColor.
                case EEditLoginRow.ColorText:
                    custom.text.text = msUtility.Translate("Title color");
                    custom.isTextEditable = false;
                    custom.isPassword = false;

                    IconModel im2 = new IconModel();
                    im2.Init(msSystem.skin.eveColorChangeTexture, Vector3.one, Vector3.one, (Color32)Color.white, null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false, -1, EEditMode.Normal);
                    custom.setComponentIcon(im2, 0.65f);


                    custom.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController _color = msFactory.CreatePopUp();
                        _color.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, 2.0f);
                        _color.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        _color.item.transform.localPosition = new Vector3(_color.item.transform.localPosition.x, _color.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.03f);
                        
                        _color.iconTexture = msSystem.skin.eveColorChangeTexture;
                        _color.iconColor = (Color32)Color.white;
                        _color.iconTextureSize = Vector2.one;
                        _color.iconTextureOffset = Vector2.one;
                        _color.title = msUtility.Translate("Title color");


                        syvelinIGui3dEveRGBProController imageColor = msFactory.CreateColor("_colorPicker");
                        imageColor.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, _color.item.size.y - msUtility.CalculateHeightRow(0f));
                        imageColor.SetColor(loginData.textColor);
                        _color.list.AddItem(imageColor, null);


                        imageColor.onColorChangeCallback = delegate(syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.textColor = new_color;
                        };
                        imageColor.onMouseUpCallback = delegate(syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.textColor = new_color;
                        };

                    };                    
                    break;
                // Editable text row bound to loginData.host; each change is written back at once.
                case EEditLoginRow.IpAddress:
                    custom.text.text = msUtility.Translate("IP address");
                    custom.isTextEditable = true;
                    custom.isPassword = false;
                    custom.setText(loginData.host, msUtility.Translate("IP address"), TextAnchor.MiddleCenter);
                    custom.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
                        loginData.host = value;
                    };
                    break;
                // Masked text row bound to loginData.password.
                case EEditLoginRow.Password:
                    custom.text.text = msUtility.Translate("Password");
                    custom.isTextEditable = true;
                    custom.isPassword = true;
                    custom.setText(loginData.password, msUtility.Translate("Password"), TextAnchor.MiddleCenter);
                    custom.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
                        loginData.password = value;
                    };
                    break;
                // Tapping the icon opens a camera snapshot pop-up. The snapshot button toggles:
                // while the camera plays, a press stores the snapshot in loginData.image and
                // pauses; while paused, a press resumes play. Deleting clears the image, and
                // closing the pop-up stops the camera, drops both callbacks and destroys the
                // widget.
                case EEditLoginRow.Photo:
                    custom.text.text = msUtility.Translate("Picture");
                    custom.isTextEditable = false;
                    custom.isPassword = false;

                    IconModel im1 = new IconModel();
                    im1.Init(msSystem.skin.eveCameraTexture, Vector3.one, Vector3.one, (Color32)Color.white, null, new Vector3(0f,0f,0f), new Vector3(0f,0f,0f), new Color32(0, 0, 0, 0), string.Empty, false, false, -1, EEditMode.Normal);

                    custom.setComponentIcon(im1, 1.0f);
                    
                    custom.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController _image = msFactory.CreatePopUp();
                        _image.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, 2.0f);
                        _image.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        _image.item.transform.localPosition = new Vector3(_image.item.transform.localPosition.x, _image.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.03f);
                        _image.iconTexture = msSystem.skin.eveCameraTexture;
                        _image.iconColor = (Color32)Color.white;
                        _image.iconTextureSize = Vector2.one;
                        _image.iconTextureOffset = Vector2.one;
                        _image.title = msUtility.Translate("Login picture");

                        syvelinIGui3dCameraSnapshotProController cameraWidget = msFactory.CreateCamerasnapshot();
                        cameraWidget.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, _image.item.size.y - msUtility.CalculateHeightRow(0f));
                        // Visible area is the login width by loginItemSizeY, for example 6 by 0.4
                        // with a base width of 6.
                        cameraWidget.setVisibleArea(new Vector2(_baseItem.item.size.x, loginItemSizeY)); 
                        
                        cameraWidget.onSnapshotCallback += delegate(syvelinIGui3dCameraSnapshotProController senders)
                        {
                            if(cameraWidget.isInPlay)
                            {
                                loginData.image = senders.GetSnapshot(true);
                                cameraWidget.Pause();
                            } else {
                                cameraWidget.Play();
                            }
                        };

                        cameraWidget.onDeleteSnapshotCallback += delegate(syvelinIGui3dCameraSnapshotProController senders)
                        {
                            loginData.image = null;
                        };

                        _image.onClosePopUp += delegate(syvelinIGui3dEvePopUpProController senders)
                        {
                            cameraWidget.Stop();
                            cameraWidget.onSnapshotCallback = null;
                            cameraWidget.onDeleteSnapshotCallback = null;
                            UnityEngine.Object.Destroy(cameraWidget.item.gameObject);
                            cameraWidget = null;
                        };
                        _image.list.AddItem(cameraWidget, null);
                    };
                    break;
                // Renaming goes through EnsureNoDuplicateName, except that in edit mode typing
                // back the original name keeps it as is, so a record is not treated as a duplicate
                // of itself.
                case EEditLoginRow.Title:
                    custom.text.text = msUtility.Translate("Title");
                    custom.isTextEditable = true;
                    custom.isPassword = false;
                    custom.setText(loginData.name, msUtility.Translate("Account title"), TextAnchor.MiddleCenter);
                    custom.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
                        if (oldName == value && isEditMode) {
                            loginData.name = value;
                        } else {
                            loginData.name = accounts.EnsureNoDuplicateName(value);
                        }
                    };
                    break;
                case EEditLoginRow.Username:
                    custom.text.text = msUtility.Translate("Username");
                    custom.isTextEditable = true;
                    custom.isPassword = false;
                    custom.setText(loginData.username, msUtility.Translate("Username"), TextAnchor.MiddleCenter);
                    custom.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
                        loginData.username = value;
                    };
                    break;
                // Present only in edit mode. It removes the record under the name it had when the
                // pop-up opened, even if the Title row was changed since, then destroys the pop-up
                // held in popUpEdit, rebuilds the list and raises onRemoveLogin.
                case EEditLoginRow.DeleteLogin:

                    custom.text.text = msUtility.Translate("Delete");
                    custom.isTextEditable = false;
                    custom.isPassword = false;
                    
                    // The icon is configured through properties rather than Init: trash texture
                    // tinted red, full texture size, zero offset.
                    IconModel im3 = new IconModel();
                    im3.Icon = msSystem.skin.trashTexture;
                    im3.IconTextureColor = Color.red;
                    im3.IconTextureSize = Vector2.one;
                    im3.IconTextureOffset = Vector2.zero;
                    
                    custom.setComponentIcon(im3, 1.0f);

                    custom.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        accounts.RemoveStorage(oldName);
                        UnityEngine.Object.Destroy(popUpEdit.item.gameObject);
                        LoadAccountList(false);
                        if (_onRemoveLogin != null)
                            _onRemoveLogin(this);
                    };
                    break;

            }
            // Each row is refreshed before it is added, so its text and flags are applied when it
            // enters the list.
            custom.text.Update();
            custom.Update();
            editLogin.AddEditRow(custom);        
        }
        // editLogin goes into the pop-up only after all rows are added.
        popUpEdit.list.AddItem(editLogin, null);
        popUpEdit.Update();
      
    }


    
    /// <summary>
    /// Builds the settings pop-up. Each row reads its value from PlayerPrefs when built and writes
    /// it back when changed. Every handler that persists a change, except Power consumption, also
    /// sets _callOnEditSettingsCallback, so going back raises onEditSetting.
    /// </summary>
    private void createSettingLogin()
    {
        if (_onEnterInEditMode != null)
            _onEnterInEditMode(this, null);
        
        
        bkgColorA = true;

        editLogin = msFactory.CreateEditLogin();
        popUpEdit = msFactory.CreatePopUp();

        popUpEdit.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
        popUpEdit.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        // Sits 0.04 in front of the bar in z, a little further forward than the edit pop-up's
        // 0.032.
        popUpEdit.item.transform.localPosition = new Vector3(popUpEdit.item.transform.localPosition.x, 
                                                             popUpEdit.item.transform.localPosition.y,                                  
                                                             _bar.item.transform.localPosition.z - 0.04f);

        popUpEdit.iconTexture = msSystem.skin.icons.texture;

        Vector4 editIconTextureProperties = msSystem.skin.icons.Get("setting");
        popUpEdit.iconTextureOffset = new Vector2(editIconTextureProperties.z, editIconTextureProperties.w);
        popUpEdit.iconTextureSize = new Vector2(editIconTextureProperties.x, editIconTextureProperties.y);

        popUpEdit.iconTextureScale = new Vector2(0.6f, 0.6f);
        popUpEdit.iconColor = (Color32)Color.white;
        popUpEdit.title = msUtility.Translate("Settings");

        // Plain assignment, so this replaces any close handler already on the new pop-up.
        popUpEdit.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController sender)
        {
            msSystem.HideKeyboard();
        };

        // Going back hides every login row, then raises onEditSetting only if some setting was
        // changed while this controller existed.
        popUpEdit.onClickBack = delegate(syvelinIGui3dEvePopUpProController sender)
        {
            foreach (syvelinIGui3dEveLoginRowProController child in _list.children)
                child.Hide();

            if (_onEditSetting != null && _callOnEditSettingsCallback)
                _onEditSetting(this);
        };

        // Ten rows, shown in this order.
        EEditLoginRow[] rows = { EEditLoginRow.AppVersion,
                                 EEditLoginRow.Pin, 
                                 EEditLoginRow.ScreenOrientation,
                                 EEditLoginRow.AlwaysOnScreen, 
                                 EEditLoginRow.AutoLogoutOnUpToBackground, 
                                 EEditLoginRow.UseFX, 
                                 EEditLoginRow.PowerConsumption, 
                                 EEditLoginRow.ScaleSize,
                                 EEditLoginRow.IsArabic,
                                 EEditLoginRow.AutoResolveIP};
        foreach (EEditLoginRow oRow in rows)
        {
            
            syvelinIGui3dEveCustomRowProController custom = msFactory.CreateCustomRow(oRow.ToString());

            if (bkgColorA)
                custom.item.mesh.color = msSystem.skin.eveBackgroundColorA;
            else
                custom.item.mesh.color = msSystem.skin.eveBackgroundColorB;

            bkgColorA = !bkgColorA;

            switch (oRow)
            {
                // Pin row. The toggle comes from the int "pinActive": missing (-1) or 0 shows off,
                // 1 shows on, and any other value leaves the toggle's default. Tapping the icon
                // opens a pin pad; saving stores the pin under "pin" and destroys only that pad
                // pop-up.
                case EEditLoginRow.Pin:
                    custom.text.text = msUtility.Translate("Pin");
                    custom.isTextEditable = false;
                    custom.isPassword = false;

                    IconModel im3 = new IconModel();
                    im3.Init(msSystem.skin.evePinTexture, Vector3.one, Vector3.one, (Color32)Color.white, null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false, -1, EEditMode.Normal);
       
                    custom.setComponentIcon(im3, 0.75f);
                    

                    custom.flag = true;
                    int isPinActive = PlayerPrefs.GetInt("pinActive", -1);
                    if (isPinActive == -1 || isPinActive == 0)
                    {
                        custom.setFlagValue(false);
                    }
                    else if (isPinActive == 1)
                    {
                        custom.setFlagValue(true);
                    }

                    custom.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;
                        if (value)
                            PlayerPrefs.SetInt("pinActive", 1);
                        else
                            PlayerPrefs.SetInt("pinActive", 0);
                    };

                    custom.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController _pinButtonViewport = msFactory.CreatePopUp();
                        _pinButtonViewport.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, 2.0f);
                        _pinButtonViewport.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        // The nested pop-up sits 0.08 in front of popUpEdit so it draws over the
                        // settings rows.
                        _pinButtonViewport.item.transform.localPosition = new Vector3(_pinButtonViewport.item.transform.localPosition.x, _pinButtonViewport.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.08f);
                        _pinButtonViewport.iconTexture = msSystem.skin.evePinTexture;
                        _pinButtonViewport.iconColor = (Color32)Color.white;
                        _pinButtonViewport.iconTextureSize = Vector2.one;
                        _pinButtonViewport.iconTextureOffset = Vector2.one;
                        _pinButtonViewport.title = msUtility.Translate("Set pin");

                        syvelinIGui3dEvePinButtonMatrixProController pinButtonMatrix = msFactory.CreatePin("_pin");
                        pinButtonMatrix.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, _pinButtonViewport.item.size.y - msUtility.CalculateHeightRow(0f));

                        _pinButtonViewport.list.AddItem(pinButtonMatrix, null);

                        pinButtonMatrix.onSavePressed += delegate(syvelinIGui3dEvePinButtonMatrixProController senders)
                        {
                            _callOnEditSettingsCallback = true;
                            PlayerPrefs.SetString("pin", senders.getPin());
                            UnityEngine.Object.Destroy(_pinButtonViewport.item.gameObject);                        
                        };                    
                    };
                    break;
                // In the Windows editor the toggle is turned off, the stored "screenOverride" is
                // deleted and no change handler is attached. On other platforms the stored value
                // maps missing or 0 to off and 1 to on. The icon pop-up opens on every platform.
                case EEditLoginRow.ScreenOrientation:
                    custom.text.text = msUtility.Translate("Force orientation");
                    custom.isTextEditable = false;
                    custom.isPassword = false;

                    if(Application.platform != RuntimePlatform.WindowsEditor)
                    {
                        custom.flag = true;
                    } else {
                        custom.flag = false;
                        PlayerPrefs.DeleteKey("screenOverride");
                    }

                    IconModel im2 = new IconModel();
                    im2.Init(msSystem.skin.eveScreenOrientationTexture, Vector3.one, Vector3.one, (Color32)Color.white, null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false, -1, EEditMode.Normal);

                    custom.setComponentIcon(im2, 0.75f);

                    if(Application.platform != RuntimePlatform.WindowsEditor)
                    {
                        int screenOverride = PlayerPrefs.GetInt("screenOverride", -1);
                        if (screenOverride == -1 || screenOverride == 0)
                        {
                            custom.setFlagValue(false);
                        }
                        else if (screenOverride == 1)
                        {
                            custom.setFlagValue(true);
                        }
                    }

                    if (Application.platform != RuntimePlatform.WindowsEditor)
                    {
                        custom.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value)
                        {
                            _callOnEditSettingsCallback = true;
                            if (value)
                                PlayerPrefs.SetInt("screenOverride", 1);
                            else
                                PlayerPrefs.SetInt("screenOverride", 0);
                        };
                    }

                    custom.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController _screenOrientationViewport = msFactory.CreatePopUp();
                        _screenOrientationViewport.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, 2.0f);
                        _screenOrientationViewport.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        _screenOrientationViewport.item.transform.localPosition = new Vector3(_screenOrientationViewport.item.transform.localPosition.x, _screenOrientationViewport.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.08f);
                        _screenOrientationViewport.iconTexture = msSystem.skin.eveScreenOrientationTexture;
                        _screenOrientationViewport.iconColor = (Color32)Color.white;
                        _screenOrientationViewport.iconTextureSize = Vector2.one;
                        _screenOrientationViewport.iconTextureOffset = Vector2.one;
                        _screenOrientationViewport.title = msUtility.Translate("Force orientation");

                        syvelinIGui3dEveScreenOrientationSelectorProController screenSelectorWidget = msFactory.CreateScreenOrientationSelector();
                        screenSelectorWidget.item.size = new Vector3(msSystem.mainCamera.worldViewDelta.x, _screenOrientationViewport.item.size.y - msUtility.CalculateHeightRow(0f));
                        screenSelectorWidget.item.transform.localPosition = new Vector3(0f, 0f, -0.001f);
                        
                        // Choosing an orientation applies it at once and stores its enum name
                        // under "defaultOrientation".
                        screenSelectorWidget.onChangeRotation += delegate(syvelinIGui3dEveScreenOrientationSelectorProController senders, EMsScreenOrientation eOrientation)
                        {
                            _callOnEditSettingsCallback = true;
                            msScreen.SetOrientation(eOrientation);
                            PlayerPrefs.SetString("defaultOrientation", eOrientation.ToString());
                        };   

                        _screenOrientationViewport.list.AddItem(screenSelectorWidget, null);                     
                    };
                    break;
                // Toggle stored as the int "alwaysOnScreen"; off unless the stored value is 1.
                case EEditLoginRow.AlwaysOnScreen:
                    custom.text.text = msUtility.Translate("Force screen always on");
                    custom.isTextEditable = false;
                    custom.isPassword = false;
                    custom.flag = true;
                    custom.withoutIcon = true;
                    int alwaysOn = PlayerPrefs.GetInt("alwaysOnScreen", -1);
                    if (alwaysOn == -1 || alwaysOn == 0)
                    {
                        custom.setFlagValue(false);
                    }
                    else if (alwaysOn == 1)
                    {
                        custom.setFlagValue(true);
                    }

                    custom.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;
                        if (value)
                            PlayerPrefs.SetInt("alwaysOnScreen", 1);
                        else
                            PlayerPrefs.SetInt("alwaysOnScreen", 0);
                    };
                    break;
                // Toggle stored as the int "autoLogout"; off unless the stored value is 1.
                case EEditLoginRow.AutoLogoutOnUpToBackground:                                
                    custom.text.text = msUtility.Translate("Logout when in background");
                    custom.isTextEditable = false;
                    custom.isPassword = false;
                    custom.flag = true;
                    custom.withoutIcon = true;

                    int alwaysAutoLogout = PlayerPrefs.GetInt("autoLogout", -1);
                    if (alwaysAutoLogout == -1 || alwaysAutoLogout == 0)
                    {
                        custom.setFlagValue(false);
                    }
                    else if (alwaysAutoLogout == 1)
                    {
                        custom.setFlagValue(true);
                    }

                    custom.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;
                        if (value)
                            PlayerPrefs.SetInt("autoLogout", 1);
                        else
                            PlayerPrefs.SetInt("autoLogout", 0);
                    };
                    break;
                // Read-only row showing _appVersion right-aligned; no handler is attached.
                case EEditLoginRow.AppVersion:
                    custom.text.text = msUtility.Translate("Version");
                    custom.isTextEditable = false;
                    custom.isOnlyText = true;
                    custom.isPassword = false;                    
                    custom.setText(_appVersion, string.Empty, TextAnchor.MiddleRight);
                    break;
                // Unlike the toggles above, this one defaults to on: missing or 1 shows on, and 0
                // shows off.
                case EEditLoginRow.UseFX:
                    custom.text.text = msUtility.Translate("Use effects");
                    custom.isTextEditable = false;
                    custom.isPassword = false;
                    custom.flag = true;
                    custom.withoutIcon = true;
                    int useFX = PlayerPrefs.GetInt("useFX", -1);
                    if (useFX == -1 || useFX == 1)
                    {
                        custom.setFlagValue(true);
                    }
                    else if (useFX == 0)
                    {
                        custom.setFlagValue(false);
                    }

                    custom.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;
                        if (value)
                            PlayerPrefs.SetInt("useFX", 1);
                        else
                            PlayerPrefs.SetInt("useFX", 0);
                    };
                    break;
                // Dropdown index stored under "powerconsumption", defaulting to 0. Choosing an
                // entry stores the index and sets the frame rate: 0 (High) gives 60, 1 (Medium)
                // 30, 2 (Low) 15. This handler does not set _callOnEditSettingsCallback, and
                // opening the pop-up does not change the frame rate.
                case EEditLoginRow.PowerConsumption:
                    custom.text.text = msUtility.Translate("Power consumption");
                    custom.isDropDown = true;
                    custom.dropDown.text.Update();

                    custom.dropDown.AddItem("High");
                    custom.dropDown.AddItem("Medium");
                    custom.dropDown.AddItem("Low");
                    int selectedPowerConsumption = PlayerPrefs.GetInt("powerconsumption", 0);
                    custom.dropDown.selectedItem = selectedPowerConsumption;
                    custom.dropDown.Update();

                    custom.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
                    {
                        PlayerPrefs.SetInt("powerconsumption", sender.selectedItem);
                        if(sender.selectedItem == 0)
                        {
                            syvelinSystem.frameRate = 60;
                        } else if (sender.selectedItem == 1)
                        {
                            syvelinSystem.frameRate = 30;
                        } else if (sender.selectedItem == 2)
                        {
                            syvelinSystem.frameRate = 15;
                        }

                    };
                    break;
                // Index stored under "displayscale": 0 Large, 1 Medium, 2 Small, defaulting to 1.
                // The value is only stored and flagged here.
                case EEditLoginRow.ScaleSize:
                    custom.text.text = msUtility.Translate("Display size");
                    custom.isDropDown = true;
                    custom.dropDown.text.Update();

                    custom.dropDown.AddItem("Large");
                    custom.dropDown.AddItem("Medium");
                    custom.dropDown.AddItem("Small");
                    int selectedScaleSize = PlayerPrefs.GetInt("displayscale", 1);
                    custom.dropDown.selectedItem = selectedScaleSize;
                    custom.dropDown.Update();
                    
                    custom.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
                    {
                        PlayerPrefs.SetInt("displayscale", sender.selectedItem);
                        _callOnEditSettingsCallback = true;
                    };

                    break;
                // Index stored under "isarabic": 0 for left to right (the default), 1 for right to
                // left.
                case EEditLoginRow.IsArabic:
                    custom.text.text = msUtility.Translate("Writing system");
                    custom.isDropDown = true;
                    custom.dropDown.text.Update();
                    custom.dropDown.AddItem("Left to right");
                    custom.dropDown.AddItem("Right to left");
                    int selectedisarabic = PlayerPrefs.GetInt("isarabic", 0);
                    custom.dropDown.selectedItem = selectedisarabic;
                    custom.dropDown.Update();

                    custom.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
                    {
                        PlayerPrefs.SetInt("isarabic", sender.selectedItem);
                        _callOnEditSettingsCallback = true;
                    };
                    break;
                // Toggle stored as the int "autoresolveip"; like Use effects, it defaults to on
                // when missing.
                case EEditLoginRow.AutoResolveIP:
                    custom.text.text = msUtility.Translate("Auto Resolve IP");
                    custom.isTextEditable = false;
                    custom.isPassword = false;
                    custom.flag = true;
                    custom.withoutIcon = true;
                    int selectedautoresolveip = PlayerPrefs.GetInt("autoresolveip", -1);
                    if (selectedautoresolveip == -1 || selectedautoresolveip == 1)
                    {
                        custom.setFlagValue(true);
                    }
                    else if (selectedautoresolveip == 0)
                    {
                        custom.setFlagValue(false);
                    }
                    
                    custom.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;
                        if (value)
                            PlayerPrefs.SetInt("autoresolveip", 1);
                        else
                            PlayerPrefs.SetInt("autoresolveip", 0);
                    };

                    break;
            }
            custom.text.Update();
            custom.Update();

            // Reorder and update run after every row is added, so the list is laid out again on
            // each pass of the loop.
            editLogin.AddEditRow(custom);
            editLogin.list.Reorder(false);
            editLogin.list.Update();   
            editLogin.Update();
        }

        // The filled edit list goes into the pop-up, which is then laid out once more as a whole.
        popUpEdit.list.AddItem(editLogin, null);
        popUpEdit.list.Reorder(false);
        popUpEdit.list.Update();                                
        popUpEdit.Update();
    }

    /// <summary>
    /// Creates one login row, adds it to _list and wires its events to storage and this
    /// controller's callbacks. Rows are added in call order; LoadAccountList controls that order.
    /// </summary>
    public syvelinIGui3dEveLoginRowProController addLogin(string name, string ip, string username, string password, Texture2D image, Color32 nameColor, Color32 imageColor, bool isFavourite)
    {
        syvelinIGui3dEveLoginRowProController item = msFactory.CreateLoginItem(name);
        item.setData(name, ip, username, password, image, nameColor, imageColor, isFavourite);

       
        _list.AddItem(item, null);
        // The list is refreshed after each added row.
        _list.Update();
        

        // When a row starts its show animation, every other row is hidden, matched by ID. For
        // example, opening row 2 of three hides rows 1 and 3.
        item.onShowAnimation += delegate(syvelinIGui3dEveLoginRowProController sender)
        {
             foreach (syvelinIGui3dEveLoginRowProController child_item in _list.children)
             {
                 if (item.ID != child_item.ID)
                 {
                     child_item.Hide();
                 }
             }         
        };

        // The favourite flag is written straight to storage under the row's ID; the list is not
        // rebuilt, so the row keeps its place until the next reload.
        item.onFavoriteClick += delegate(syvelinIGui3dEveLoginRowProController sender, bool value)
        {
            accounts.SetFavoriteStorage(sender.ID, value);                   
        };

        // Opens the edit pop-up on the row's own data object, which the pop-up's rows then change
        // directly.
        item.onEditClicked += delegate(syvelinIGui3dEveLoginRowProController sender)
        {
            createEditLogin("Edit ", sender.data, true);
        };

        // Passes the row's data to the host through onConnectLoginCallback; nothing happens here
        // if no handler is set.
        item.onLogin += delegate(syvelinIGui3dEveLoginRowProController sender)
        { 
            if (_onConnectLoginCallback != null)
                _onConnectLoginCallback(this, sender.data);
        };

        return item;
    }

    /// <summary>
    /// Builds a full-screen overlay with an editable "host:port" field and a read-only file-path
    /// field. Clicking the overlay hides the keyboard and destroys it together with both fields.
    /// Pressing Done in the IP field forwards the console, saves the address and destroys the
    /// overlay.
    /// </summary>
    private void CreateDebugWindow()
    {
        _debugButton = msSystem.CreateButton();
        _debugButton.item.transform.parent = _baseItem.item.transform;

        _debugButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };

        _debugButton.item.mesh.texture = null;
        // 80% opaque black; setBlur later restyles it once update_presentation runs.
        _debugButton.item.mesh.color = new Color(0f,0f,0f,0.8f);
        _debugButton.item.mesh.Update();

        _debugButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            msSystem.HideKeyboard();

            // Destroying the button's GameObject also removes both text fields, which are parented
            // under it. Only _debugButton is cleared, and setBlur and update_presentation test
            // only that field.
            UnityEngine.Object.Destroy(_debugButton.item.gameObject);
            _debugButton = null;
        };

        _debugButton.item.name = "_debugButton";
        _debugButton.text.text = msUtility.Translate("Debug ip address");
        _debugButton.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        _debugButton.text.color = Color.white;

        _debugButton.text.Update();

        _debugIpValue = msSystem.CreateText();
        _debugIpValue.item.name = "_debugIpValue";
        _debugIpValue.item.gameObject.transform.parent = _debugButton.item.transform;
        _debugIpValue.text.password = false;
        _debugIpValue.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        _debugIpValue.placeholderValue = string.Empty;

        _debugIpValue.editable = true;
        _debugIpValue.text.overflow = false;
        _debugIpValue.Update();
        _debugIpValue.item.transform.localPosition = new Vector3(0f, 0f, -0.002f);
        _debugIpValue.item.mesh.color = (Color)(Color32)new Color32(255, 255, 255, 127);
        _debugIpValue.text.color = Color.black;
        _debugIpValue.placeholderColor = (Color)(Color32)new Color32(0, 0, 0, 127);

        _debugIpValue.text.Update();

        // The placeholder shows the saved address, followed by ":port" only when a port was saved.
        // With no saved port (-1), only the address or the default prompt text appears.
        string uip = PlayerPrefs.GetString("debugIP", "insert ip for debug");
        int uport = PlayerPrefs.GetInt("debugPort", -1);
        string ip = string.Empty;
        if (uport == -1)
        {
            ip = uip;
        }
        else
        {
            ip = uip + ":" + uport;
        }

        _debugIpValue.placeholderValue = ip;
        // Only the Done action is handled; other keyboard actions are ignored.
        _debugIpValue.onKeyboardCallback += delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {
            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
            {
                msSystem.sharedCursor.colorA = (Color32)Color.white;
                // Defaults used when parsing fails: the address is replaced only if
                // IPAddress.TryParse accepts the part before the colon.
                string _ip = "192.168.1.1";
                ushort _port = 10000;

                try
                {
                    // Input with no colon makes _fields[1] throw. The catch swallows that and the
                    // finally block still runs, using any parsed address with the default port. A
                    // non-numeric or out-of-range port makes ushort.TryParse set _port to 0, which
                    // is then used and stored.
                    string[] _fields = textController.text.text.Split(':');
                    System.Net.IPAddress address;

                    if (System.Net.IPAddress.TryParse(_fields[0], out address))
                        _ip = address.ToString();

                    ushort.TryParse(_fields[1], out _port);
                } catch (System.Exception) { }
                finally
                {
                    // Always runs, so the console is forwarded, the settings are saved and the
                    // overlay is destroyed even when the text did not parse.
                    syvelin.Console.ForwardTo(_ip, _port);
                    PlayerPrefs.SetString("debugIP", _ip);
                    PlayerPrefs.SetInt("debugPort", _port);
                    UnityEngine.Object.Destroy(_debugButton.item.gameObject);
                    _debugButton = null;
                }

                msSystem.sharedCursor.colorA = (Color32)Color.white;
            }
        };

        // The shared cursor turns black while the overlay is open, so it shows on the light text
        // field, and goes back to white once Done is handled.
        msSystem.sharedCursor.colorA = (Color32)Color.black;
        _debugIpValue.text.Update();

        _debugCustomFilePath = msSystem.CreateText();
        _debugCustomFilePath.item.name = "_debugCustomFilePath";
        _debugCustomFilePath.item.gameObject.transform.parent = _debugButton.item.transform;
        _debugCustomFilePath.text.password = false;
        _debugCustomFilePath.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        _debugCustomFilePath.placeholderValue = string.Empty;

        // Not editable; it only displays the path built below.
        _debugCustomFilePath.editable = false;
        _debugCustomFilePath.text.overflow = false;
        _debugCustomFilePath.Update();
        _debugCustomFilePath.item.mesh.color = (Color)(Color32)new Color32(255, 255, 255, 127);
        _debugCustomFilePath.text.color = Color.black;
        _debugCustomFilePath.placeholderColor = (Color)(Color32)new Color32(0, 0, 0, 127);

        // Path built from the platform's directory separator on each side of the folder name.
        string filepath = syvelin.Globals.DirectorySeparatorChar + "jalrovex" + syvelin.Globals.DirectorySeparatorChar + "autologin.json";
        _debugCustomFilePath.placeholderValue = filepath;

        _debugCustomFilePath.text.Update();
        _debugCustomFilePath.Update();

        // Runs a full layout so the new overlay is sized and positioned and setBlur applies its
        // style straight away.
        update_presentation();
    }

    /// <summary>
    /// Clears the list and rebuilds it from freshly loaded storage: favourite accounts first, then
    /// the others, each through addLogin. Image bytes are turned into a texture only when present
    /// and non-empty. colorName becomes the name colour and color becomes the image colour, both
    /// parsed from hex.
    /// </summary>
    private void LoadAccountList(bool firstLoad)
    {
        // Every existing row is removed first, so rows are never duplicated across reloads.
        _list.RemoveAllItems(true);

        accounts.LoadStorage();

        foreach (syvelinIAccount acc in accounts.favoriteAccounts)
        {
            if (acc.image != null && acc.image.Length > 0)
            {
                addLogin(acc.name, acc.host, acc.user, acc.password, syvelinResourcesBuilder.BuildTexture2D(acc.image), (Color32)syvelinMathUtility.ColorFromHex(acc.colorName), (Color32)syvelinMathUtility.ColorFromHex(acc.color), acc.isFavorite);
            }
            else
            {
                addLogin(acc.name, acc.host, acc.user, acc.password, null, (Color32)syvelinMathUtility.ColorFromHex(acc.colorName), (Color32)syvelinMathUtility.ColorFromHex(acc.color), acc.isFavorite);
            }
        }

        foreach (syvelinIAccount acc in accounts.accounts)
        {
            if (acc.image != null && acc.image.Length > 0)
            {
                addLogin(acc.name, acc.host, acc.user, acc.password, syvelinResourcesBuilder.BuildTexture2D(acc.image), (Color32)syvelinMathUtility.ColorFromHex(acc.colorName), (Color32)syvelinMathUtility.ColorFromHex(acc.color), acc.isFavorite);
            }
            else
            {
                addLogin(acc.name, acc.host, acc.user, acc.password, null, (Color32)syvelinMathUtility.ColorFromHex(acc.colorName), (Color32)syvelinMathUtility.ColorFromHex(acc.color), acc.isFavorite);
            }
        }

        // Default accounts appear only on the first load and only when both stored lists are
        // empty; later reloads never add them, even if storage has become empty.
        if (accounts.accounts.Count == 0 && accounts.favoriteAccounts.Count == 0 && firstLoad)
        {
            foreach (syvelinIAccount acc in accounts.defaultAccount)
            {
                if (acc.image != null && acc.image.Length > 0)
                {
                    addLogin(acc.name, acc.host, acc.user, acc.password, syvelinResourcesBuilder.BuildTexture2D(acc.image), (Color32)syvelinMathUtility.ColorFromHex(acc.colorName), (Color32)syvelinMathUtility.ColorFromHex(acc.color), acc.isFavorite);
                }
                else
                {
                    addLogin(acc.name, acc.host, acc.user, acc.password, null, (Color32)syvelinMathUtility.ColorFromHex(acc.colorName), (Color32)syvelinMathUtility.ColorFromHex(acc.color), acc.isFavorite);
                }
            }
        }
    }
}
