/*
 * Builds and drives a remote-control panel. A horizontal strip holds one source button per device
 * of a RemoteControllerModel. Below it, a shared area shows a navigator, a 3x4 key matrix or a
 * list view, and a bottom strip holds left and right toggle buttons. onAwake must run first, since
 * it creates the root item, strip, navigator, bottom button and feedback bar that every later call
 * uses. Init fills the strip and sets up the area from the first device; clicking another source
 * runs switchSource, which rebuilds the area for that device, and every Update re-lays out all
 * children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRemoteControlProController : syvelinIGui3dEveRemoteControlProController, syvelinIGui3dBaseController
{
    #region Members
    /// <summary>
    /// One button per device, added in device order with ID equal to its index. A child's position
    /// in this list, the device index in remoteData and selectedButton therefore all name the same
    /// source. switchSource relies on this when it recolours children[selectedButton].
    /// </summary>
    private syvelinIGui3dListProController _sourcesList;
    /// <summary>
    /// Root control. Its item is the parent transform of every child created here, and it supplies
    /// the size, layer and transparency that the layout copies each frame. Update and onAwake are
    /// forwarded to it before this class does its own work.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Navigator shown in the shared area. It is deactivated, not destroyed, whenever a key matrix
    /// or list view takes that area. Its three command callbacks are wired once in onAwake.
    /// </summary>
    private syvelinIGui3dEveRemoteNavigatorProController _remoteController;

    /// <summary>
    /// Toggle buttons in the bottom-left and bottom-right corners. They are created per device and
    /// destroyed on each source switch. They stay null when the selected device has no KeyPad with
    /// keys or no More model, which is why most code that touches them checks for null first.
    /// </summary>
    private syvelinIGui3dEveImageProController keyPadLeftButton;
    private syvelinIGui3dEveImageProController keyPadRightButton;
    /// <summary>
    /// Key matrices that replace the navigator in the shared area. Building either one destroys
    /// both first, so at most one exists at a time. Each dictionary maps a matrix button back to
    /// its position in the Keys list, and that position is the index reported to the number
    /// callbacks; entries are added every time a matrix is built.
    /// </summary>
    private syvelinIGui3dEveRemoteControlButtonMatrixProController _numericPadLeft;
    private Dictionary<syvelinIGui3dEveImageProController, int> numericPadDctLeft = new Dictionary<syvelinIGui3dEveImageProController, int>();
    private syvelinIGui3dEveRemoteControlButtonMatrixProController _numericPadRight;
    private Dictionary<syvelinIGui3dEveImageProController, int> numericPadDctRight = new Dictionary<syvelinIGui3dEveImageProController, int>();

    /// <summary>
    /// List view placed over the navigator area for a device whose More is a ListViewModel. It is
    /// null while not shown, and it is destroyed when a left key matrix opens or the source
    /// changes.
    /// </summary>
    private syvelinIGui3dListProController _list;
    /// <summary>
    /// Full-width bottom strip that sits behind the toggle buttons. Init and switchSource keep it
    /// active only when the selected device has a KeyPad or a More model.
    /// </summary>
    private syvelinIGui3dButtonProController _downButton;

    /// <summary>
    /// Model passed to Init. Later steps find the selected device by indexing its multimediaDevices
    /// with selectedButton, and both setValue overloads write switch states back into it.
    /// </summary>
    private RemoteControllerModel remoteData;
    private syvelinIGui3dEvePopUpProController popup;
    /// <summary>
    /// Index of the selected source. It starts at the int default of zero, which matches Init: Init
    /// sets up and highlights the first device. Event handlers read this field when the event
    /// fires, not when they are wired, so each event carries whichever source is selected at that
    /// moment.
    /// </summary>
    private int selectedButton;

    /// <summary>
    /// List-view hooks. The destroy hook runs at the start of each list-view call. The build hook
    /// runs once per entry so outside code can create the rows; the controller itself only creates
    /// the empty list.
    /// </summary>
    private syvelinGui3dEveRemoteControlBuilListViewProEvent _buildListViewElement;
    private syvelinGui3dEveRemoteControlDestroyListViewProEvent _destroyListView;

    /// <summary>
    /// Thin bar drawn at the top-left of the source strip. It is created hidden and is only shown
    /// through isFeedbackBarVisible.
    /// </summary>
    private syvelinGui3dMesh _feedbackBar;

    /// <summary>
    /// Event holders behind the public properties. Each is null-checked before it is invoked, so an
    /// unset handler simply drops the event.
    /// </summary>
    private syvelinGui3dEveRemoteControlProEvent _onDownElementClick;
    private syvelinGui3dEveRemoteControlProEvent _onDownElementPointerDown;
    private syvelinGui3dEveRemoteControlProEvent _onDownElementPointerUp;

    /// <summary>
    /// Number events carry the controller, selectedButton, the key position and which pad raised
    /// it. They fire only when the pressed button is found in that pad's dictionary.
    /// </summary>
    private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberCallback;
    private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberUpCallback;
    private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberDownCallback;

    /// <summary>
    /// Navigator events carry the controller, selectedButton and the command received from the
    /// navigator's click, press or release callback.
    /// </summary>
    private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorEvent;
    private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorDownEvent;
    private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorUpEvent;

    /// <summary>
    /// Depth offset, set in onAwake to the base zHeight minus 0.001. The zHeight property adds it
    /// to the base value again. With a base height of 0.01, this field stores 0.009 and zHeight
    /// reports 0.019.
    /// </summary>
    private float _zHeight;
    #endregion

    #region Properites
    /// <summary>
    /// Current list view, or null while the shared area shows the navigator or a key matrix.
    /// </summary>
    public syvelinIGui3dListProController listView { get { return _list; } }

    /// <summary>
    /// The hooks below are only stored here; the list-view code reads the fields each time it runs,
    /// so a hook can be replaced between calls.
    /// </summary>
    public syvelinGui3dEveRemoteControlBuilListViewProEvent buildListViewElement
    {
        get { return _buildListViewElement; }
        set { _buildListViewElement = value; }
    }
    public syvelinGui3dEveRemoteControlDestroyListViewProEvent destroyListView
    {
        get { return _destroyListView; }
        set { _destroyListView = value; }
    }

    /// <summary>
    /// Reads or sets the active state of the feedback bar's GameObject. It throws a
    /// NullReferenceException if used before onAwake has created the bar.
    /// </summary>
    public bool isFeedbackBarVisible { get { return _feedbackBar.gameObject.activeSelf; } set { _feedbackBar.gameObject.SetActive(value); } }

    public syvelinGui3dEveRemoteControlProEvent onDownElementClick
    {
        get { return _onDownElementClick; }
        set { _onDownElementClick = value; }
    }
    public syvelinGui3dEveRemoteControlProEvent onDownElementPointerDown
    {
        get { return _onDownElementPointerDown; }
        set { _onDownElementPointerDown = value; }
    }
    public syvelinGui3dEveRemoteControlProEvent onDownElementPointerUp
    {
        get { return _onDownElementPointerUp; }
        set { _onDownElementPointerUp = value; }
    }

    public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberCallback
    {
        get { return _onNumberCallback; }
        set { _onNumberCallback = value; }
    }
    public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberUpCallback
    {
        get { return _onNumberUpCallback; }
        set { _onNumberUpCallback = value; }
    }
    public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberDownCallback
    {
        get { return _onNumberDownCallback; }
        set { _onNumberDownCallback = value; }
    }

    public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorEvent
    {
        get { return _onNavigatorEvent; }
        set { _onNavigatorEvent = value; }
    }
    public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorDownEvent
    {
        get { return _onNavigatorDownEvent; }
        set { _onNavigatorDownEvent = value; }
    }
    public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorUpEvent
    {
        get { return _onNavigatorUpEvent; }
        set { _onNavigatorUpEvent = value; }
    }
    #endregion

    #region Update
    /// <summary>
    /// Runs the base update, then recomputes the whole layout. Sizes, positions, layers and
    /// transparency of all children therefore follow the base every frame, even without the change
    /// callbacks.
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }
    #endregion

    #region syvelinIGui3dBaseController Implementation
    /// <summary>
    /// item and text are the base control's own; this controller adds no separate root object.
    /// </summary>
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// Adds _zHeight to the base height. _zHeight already contains the base height once; see that
    /// field for a worked value.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    /// <summary>
    /// Sets up the root and every permanent child. _base.onAwake must come first, because item and
    /// text only exist after it. The change callbacks are wired before the children are created, so
    /// none of them may fire during this method without hitting null children.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        // Set Callback Events
        _base.onGfxStateCallback += onGfxState;
        // Screen and size changes both trigger a full layout; layer and transparency changes are
        // pushed to the children directly.
        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        // Set Base
        _base.text.text = string.Empty;
        // Base look: the skin's background texture with a near-black tint. update_presentation
        // tiles the texture vertically so it repeats once per row height.
        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _base.item.mesh.color = new Color32(28, 28, 28, 255);

        _base.text.Update();

        // Depth just in front of the base. It positions the feedback bar and becomes _zHeight.
        Vector3 zOffset = Vector3.zero;
        zOffset.z = _base.zHeight + -0.001f;

        //SourcesList
        _sourcesList = syvelin.Unity.Gui.System.CreateList();
        _sourcesList.item.name = "_upList";
        _sourcesList.item.transform.parent = _base.item.transform;
        _sourcesList.item.mesh.texture = null;
        _sourcesList.item.mesh.color = Color.black;

        // Horizontal, without outline, with its scroll bar enabled; update_presentation sizes the
        // buttons so that five fill the strip's width.
        _sourcesList.horizontal = true;
        _sourcesList.outline = false;
        _sourcesList.scrollBar.item.isActive = true;

        // Navigator
        _remoteController = msFactory.CreateRemoteNavigator();
        _remoteController.item.transform.parent = _base.item.transform;
        _remoteController.item.name = "_remoteController";
        // The three navigator handlers tag each command with selectedButton as it stands when the
        // command arrives.
        _remoteController.onCommandCallback += delegate (syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand command)
         {
             if (_onNavigatorEvent != null)
                 _onNavigatorEvent.Invoke(this, selectedButton, command);
         };

        _remoteController.onCommandDownCallback += delegate (syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand command)
        {
            if (_onNavigatorDownEvent != null)
                _onNavigatorDownEvent.Invoke(this, selectedButton, command);
        };

        _remoteController.onCommandUpCallback += delegate (syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand command)
        {
            if (_onNavigatorUpEvent != null)
                _onNavigatorUpEvent.Invoke(this, selectedButton, command);
        };



        // Down Button
        _downButton = syvelin.Unity.Gui.System.CreateButton();
        _downButton.item.name = "_downButton";
        _downButton.item.transform.parent = _base.item.transform;
        _downButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _downButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _downButton.text.text = string.Empty;
        _downButton.Update();
        _downButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {

        };

        // FeedbackBar
        GameObject obj = new GameObject("_feedbackBar");
        obj.transform.parent = _base.item.transform;
        obj.transform.localPosition = zOffset;

        // Its initial size comes from the base item; update_presentation overwrites it with the
        // bar size on the first layout.
        _feedbackBar = new syvelinGui3dMesh(0);
        _feedbackBar.Init(obj);
        _feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
        _feedbackBar.size = item.size;
        _feedbackBar.gameObject.SetActive(false);
        _feedbackBar.Update();

        // Stored so that zHeight reports this depth on top of the base height.
        _zHeight = zOffset.z;
    }

    /// <summary>
    /// Releases the feedback bar mesh, then lets the base tear itself down.
    /// </summary>
    public void onDestroy()
    {
        _feedbackBar.Term();
        _base.onDestroy();
    }
    #endregion

    #region Implementation

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    /// <summary>
    /// Copies the new layer to the permanent children and to whichever optional children exist; the
    /// optional ones are null-checked because only some devices create them.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _feedbackBar.gameObject.layer = oObj.layer;
        _downButton.item.layer = _sourcesList.item.layer = _remoteController.item.layer = _base.item.layer = oObj.layer;
        if (_numericPadLeft != null)
            _numericPadLeft.item.layer = oObj.layer;

        if (keyPadLeftButton != null)
            keyPadLeftButton.item.layer = oObj.layer;

        if (keyPadRightButton != null)
            keyPadRightButton.item.layer = oObj.layer;

        if (_list != null)
            _list.item.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    /// <summary>
    /// Same propagation as the layer handler, but for transparency, including the feedback bar and
    /// the base itself.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _feedbackBar.transparency = _base.item.transparency = _remoteController.item.transparency = _sourcesList.item.transparency = transparency;

        if (_numericPadLeft != null)
            _numericPadLeft.item.transparency = transparency;

        if (keyPadLeftButton != null)
            keyPadLeftButton.item.transparency = transparency;

        if (keyPadRightButton != null)
            keyPadRightButton.item.transparency = transparency;

        if (_list != null)
            _list.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Lays out every child inside the base item. Its origin is the top-left corner and rows go
    /// downward as negative y. With row height r from CalculateHeightRow, the strip takes the top
    /// row, the toggles the bottom row, and the navigator area what lies between. Example: a base 4
    /// wide and 6 tall with r = 1 gives the navigator 4 by 4 when a toggle exists, and 4 by 5 when
    /// none does.
    /// </summary>
    private void update_presentation()
    {
        // Size
        _base.item.mesh.textureSize = new Vector2(1f, _base.item.size.y / msUtility.CalculateHeightRow(0f));

        // The base text container follows the base size so its text stays within the panel.
        _base.text.containerSize = _base.item.size;
        _base.text.Update();

        _sourcesList.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0f));
        // The strip spans the full width, so its x offset works out to zero. It sits 0.01 nearer
        // than the base on the z axis.
        _sourcesList.item.transform.localPosition = new Vector3((_base.item.size.x - _sourcesList.item.size.x) / 2f, 0f, _base.item.transform.localPosition.z - 0.01f);


        // Square toggles, one row high, in the bottom corners at z -0.021. That is slightly more
        // negative than the bottom strip at -0.02. They also take the base layer and transparency
        // here.
        if (keyPadLeftButton != null)
        {
            keyPadLeftButton.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f));
            keyPadLeftButton.item.transform.localPosition = new Vector3(0f, -(_base.item.size.y - msUtility.CalculateHeightRow(0f)), -0.021f);
            keyPadLeftButton.item.layer = _base.item.layer;
            keyPadLeftButton.item.transparency = _base.item.transparency;
        }

        if (keyPadRightButton != null)
        {
            keyPadRightButton.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f));
            // The right toggle's x is the width minus its own size, so it touches the right edge;
            // a width of 4 and a row of 1 puts it at x 3.
            keyPadRightButton.item.transform.localPosition = new Vector3(_base.item.size.x - keyPadRightButton.item.size.x, -(_base.item.size.y - msUtility.CalculateHeightRow(0f)), -0.021f);
            keyPadRightButton.item.layer = _base.item.layer;
            keyPadRightButton.item.transparency = _base.item.transparency;
        }

        // The navigator area gives up the bottom row only when at least one toggle exists.
        // Otherwise it reaches the bottom edge, over the row the bottom strip occupies.
        if (keyPadLeftButton != null || keyPadRightButton != null)
        {
            _remoteController.item.size = new Vector3(_base.item.size.x, (_base.item.size.y - _sourcesList.item.size.y) - msUtility.CalculateHeightRow(0f));
            _remoteController.item.transform.localPosition = new Vector3((_base.item.size.x - _remoteController.item.size.x) / 2f, _sourcesList.item.transform.localPosition.y - _sourcesList.item.size.y, _base.item.transform.localPosition.z - 0.001f);
        }
        else
        {
            _remoteController.item.size = new Vector3(_base.item.size.x, (_base.item.size.y - _sourcesList.item.size.y));
            _remoteController.item.transform.localPosition = new Vector3((_base.item.size.x - _remoteController.item.size.x) / 2f, _sourcesList.item.transform.localPosition.y - _sourcesList.item.size.y, _base.item.transform.localPosition.z - 0.001f);
        }
        // The bottom strip is full width, so its x offset is zero; it always occupies the last
        // row.
        _downButton.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0f));
        _downButton.item.transform.localPosition = new Vector3(_base.item.size.x - _downButton.item.size.x, -(_base.item.size.y - msUtility.CalculateHeightRow(0f)), -0.02f);

        // Source button widths. With more than five sources each gets a fifth of the strip width;
        // otherwise the sources share the width equally. A width of 10 gives 2.5 each for 4
        // sources and 2 each for 8. An empty strip skips the loop, so the division by the child
        // count never sees zero.
        foreach (syvelinIGui3dBaseController el in _sourcesList.children)
        {
            if (_sourcesList.children.Count > 5)
                (el as syvelinIGui3dEveRemoteControlButtonProController).minWidth = _sourcesList.item.size.x / 5;
            else
                (el as syvelinIGui3dEveRemoteControlButtonProController).minWidth = _sourcesList.item.size.x / _sourcesList.children.Count;
            el.Update();
        }

        // The strip is reordered and updated after the minimum widths change, so the buttons are
        // placed with their new widths.
        _sourcesList.Reorder(true);
        _sourcesList.Update();

        // Key matrices and the list view take exactly the navigator's rectangle, so switching
        // between them keeps the area fixed; the list sits 0.001 further forward.
        if (_numericPadLeft != null)
        {
            _numericPadLeft.item.size = _remoteController.item.size;
            _numericPadLeft.item.transform.localPosition = _remoteController.item.transform.localPosition;
            _numericPadLeft.item.layer = _base.item.layer;
            _numericPadLeft.item.transparency = _base.item.transparency;
        }

        if (_numericPadRight != null)
        {
            _numericPadRight.item.size = _remoteController.item.size;
            _numericPadRight.item.transform.localPosition = _remoteController.item.transform.localPosition;
            _numericPadRight.item.layer = _base.item.layer;
            _numericPadRight.item.transparency = _base.item.transparency;
        }

        if (_list != null)
        {
            _list.item.size = _remoteController.item.size;
            _list.item.transform.localPosition = new Vector3(_remoteController.item.transform.localPosition.x, _remoteController.item.transform.localPosition.y, _remoteController.item.transform.localPosition.z - 0.001f);
            _list.item.layer = _base.item.layer;
            _list.item.transparency = _base.item.transparency;
            // Rows are stretched to the list width and one row high, except RGB rows, which get
            // two rows of height.
            foreach (syvelinIGui3dBaseController child in _list.children)
            {
                if (child is syvelinIGui3dEveRowRGBProController)
                    child.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0f) * 2f);
                else
                    child.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0f));
            }

            // The list is reordered only after its rows are resized, so its positions use the new
            // heights.
            _list.Reorder(true);
            _list.Update();
        }

        // FeedbackBar
        _feedbackBar.size = new Vector3(0.005f, msUtility.CalculateHeightRow(0f), 0f);
        _feedbackBar.gameObject.transform.localPosition = new Vector3(0f, 0f, _sourcesList.item.transform.localPosition.z - 0.001f);
        _feedbackBar.Update();

    }

    /// <summary>
    /// Builds one source button. It has the title text centred at 0.3 of the row height, the normal
    /// icon with its own colour, size and offset, and a second icon from the selected-icon fields.
    /// The background starts in the unselected colour; Init recolours the first button as selected.
    /// </summary>
    private syvelinIGui3dEveRemoteControlButtonProController createListComponent(Texture2D icon, Color32 iconColor, Vector3 iconSize, Vector3 iconOffset, string name, int id, string text, Texture2D icon2, Color32 iconColor2, Vector3 iconSize2, Vector3 iconOffset2)
    {
        syvelinIGui3dEveRemoteControlButtonProController lButton = msFactory.CreateRemoteControlButton();
        lButton.item.name = name;
        lButton.ID = id;
        lButton.text.text = text;
        lButton.text.anchor = TextAnchor.MiddleCenter;
        lButton.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        lButton.text.Update();
        lButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        lButton.icon.image = icon;
        lButton.icon.imageColor = iconColor;
        lButton.icon.letterBox = false;
        lButton.icon.imageTextureOffset = iconOffset;
        lButton.icon.imageTextureSize = iconSize;

        // The second icon set is assigned as plain properties; only the first icon is refreshed
        // with an Update call here.
        lButton.icon2 = icon2;
        lButton.iconColor2 = iconColor2;
        lButton.iconTextureOffset2 = iconOffset2;
        lButton.iconTextureSize2 = iconSize2;

        lButton.icon.Update();

        return lButton;
    }

    /// <summary>
    /// Pass-through to the navigator; the null check only matters for calls made before onAwake.
    /// </summary>
    public void setCommandTime(float value, ENavigatorCommand command)
    {
        if (_remoteController != null)
            _remoteController.setCommandTime(value, command);
    }

    /// <summary>
    /// Returns the navigator's stored value for the command, or -2 when no navigator exists yet.
    /// </summary>
    public float getCommandTime(ENavigatorCommand command)
    {
        if (_remoteController != null)
        {
            return _remoteController.getCommandTime(command);
        }
        return -2;
    }

    /// <summary>
    /// Unlike the two methods above, this one calls the navigator without a null check, so it must
    /// run after onAwake.
    /// </summary>
    public void setAxis(EGesture gesture , bool value)
    {
        _remoteController.setAxis(gesture, value);
    }

    /// <summary>
    /// Fills the strip with one button per device and sets up the shared area from the first device
    /// only (counter 0), which is selected by default. keyPadExist means the first device has a
    /// KeyPad but no navigator, so its key matrix opens at once. showListView means it has only a
    /// More model, so its list view may open at once. Layout runs once at the end.
    /// </summary>
    public void Init(RemoteControllerModel remote)
    {
        bool keyPadExist = false;
        bool showListView = false;
        int counter = 0;
        remoteData = remote;
        if (!_downButton.item.isActive)
        {
            _downButton.item.isActive = false;
        }

        // counter is the device index. It names the button and becomes its ID, which the click
        // handler uses to index remote.multimediaDevices.
        foreach (MultimediaDeviceModel device in remote.multimediaDevices)
        {
            // A first device with neither KeyPad nor More gives the bottom strip nothing to offer,
            // so the strip is hidden.
            if(counter == 0)
            {
                if(device.KeyPad == null && device.More == null)
                {
                    _downButton.item.isActive = false;
                }
            }

            // Each device's Icon model supplies both the normal and the selected icon for its
            // source button.
            syvelinIGui3dEveRemoteControlButtonProController sourceButton = createListComponent(device.Icon.Icon, device.Icon.IconTextureColor, device.Icon.IconTextureSize, device.Icon.IconTextureOffset, counter.ToString(), counter, device.Title, device.Icon.IconSelected, device.Icon.IconSelectedTextureColor, device.Icon.IconSelectedTextureSize, device.Icon.IconSelectedTextureOffset);
            sourceButton.ID = counter;
            if (counter == 0)
            {
                // Only the first button gets the selected colour, matching selectedButton's
                // starting value of zero.
                sourceButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            _sourcesList.AddItem(sourceButton, null);
            // Clicking the source that is already selected does nothing. Any other click updates
            // selectedButton before calling switchSource, which reads it to recolour the strip and
            // to pick icons.
            sourceButton.onClickedCallback += delegate (syvelinIGui3dEveRemoteControlButtonProController sender)
            {
                if(sender.ID != selectedButton)
                {
                selectedButton = sender.ID;
                switchSource(remote.multimediaDevices[sender.ID]);
                }
            };
            if (counter == 0)
            {
                // Navigator setup. Each direction that is present gets its repeat time and enables
                // the matching gesture; each absent one disables its gesture. Ok only sets the
                // click repeat time.
                if (device.Navigator != null)
                {
                    if(device.Navigator.Up != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Up.repeattime, ENavigatorCommand.up);
                        setAxis(EGesture.up, true);
                    }
                    else
                    {
                        setAxis(EGesture.up, false);
                    }

                    if(device.Navigator.Down != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Down.repeattime, ENavigatorCommand.down);
                        setAxis(EGesture.down, true);
                    }
                    else
                    {
                        setAxis(EGesture.down, false);
                    }

                    if(device.Navigator.Left != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Left.repeattime, ENavigatorCommand.left);
                        setAxis(EGesture.left, true);
                    }
                    else
                    {
                        setAxis(EGesture.left, false);
                    }

                    if(device.Navigator.Right != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Right.repeattime, ENavigatorCommand.rigth);
                        setAxis(EGesture.right, true);
                    }
                    else
                    {
                        setAxis(EGesture.right, false);
                    }
                    if (device.Navigator.Ok != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Ok.repeattime, ENavigatorCommand.click);
                    }

                    // F1 to F4 map to function0 to function3, and Preset1 to Preset6 to preset0 to
                    // preset5. Each gets its normal and selected icon, its switch flag, its
                    // current switch value and its repeat time.
                    if (device.Navigator.F1 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.F1.Icon, device.Navigator.F1.IconTextureColor, device.Navigator.F1.IconTextureOffset, device.Navigator.F1.IconTextureSize, device.Navigator.F1.IconSelected, device.Navigator.F1.IconSelectedTextureColor, device.Navigator.F1.IconSelectedTextureOffset, device.Navigator.F1.IconSelectedTextureSize, ENavigatorCommand.function0, device.Navigator.F1.isSwitch, device.Navigator.F1.switchValue);
                        _remoteController.setCommandTime(device.Navigator.F1.repeattime, ENavigatorCommand.function0);
                    }

                    if (device.Navigator.F2 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.F2.Icon, device.Navigator.F2.IconTextureColor, device.Navigator.F2.IconTextureOffset, device.Navigator.F2.IconTextureSize, device.Navigator.F2.IconSelected, device.Navigator.F2.IconSelectedTextureColor, device.Navigator.F2.IconSelectedTextureOffset, device.Navigator.F2.IconSelectedTextureSize, ENavigatorCommand.function1, device.Navigator.F2.isSwitch, device.Navigator.F2.switchValue);
                        _remoteController.setCommandTime(device.Navigator.F2.repeattime, ENavigatorCommand.function1);
                    }

                    if (device.Navigator.F3 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.F3.Icon, device.Navigator.F3.IconTextureColor, device.Navigator.F3.IconTextureOffset, device.Navigator.F3.IconTextureSize, device.Navigator.F3.IconSelected, device.Navigator.F3.IconSelectedTextureColor, device.Navigator.F3.IconSelectedTextureOffset, device.Navigator.F3.IconSelectedTextureSize, ENavigatorCommand.function2, device.Navigator.F3.isSwitch, device.Navigator.F3.switchValue);
                        _remoteController.setCommandTime(device.Navigator.F3.repeattime, ENavigatorCommand.function2);
                    }

                    if (device.Navigator.F4 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.F4.Icon, device.Navigator.F4.IconTextureColor, device.Navigator.F4.IconTextureOffset, device.Navigator.F4.IconTextureSize, device.Navigator.F4.IconSelected, device.Navigator.F4.IconSelectedTextureColor, device.Navigator.F4.IconSelectedTextureOffset, device.Navigator.F4.IconSelectedTextureSize, ENavigatorCommand.function3, device.Navigator.F4.isSwitch, device.Navigator.F4.switchValue);
                        _remoteController.setCommandTime(device.Navigator.F4.repeattime, ENavigatorCommand.function3);
                    }

                    if (device.Navigator.Preset1 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.Preset1.Icon, device.Navigator.Preset1.IconTextureColor, device.Navigator.Preset1.IconTextureOffset, device.Navigator.Preset1.IconTextureSize, device.Navigator.Preset1.IconSelected, device.Navigator.Preset1.IconSelectedTextureColor, device.Navigator.Preset1.IconSelectedTextureOffset, device.Navigator.Preset1.IconSelectedTextureSize, ENavigatorCommand.preset0, device.Navigator.Preset1.isSwitch, device.Navigator.Preset1.switchValue);
                        _remoteController.setCommandTime(device.Navigator.Preset1.repeattime, ENavigatorCommand.preset0);
                    }
                    if (device.Navigator.Preset2 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.Preset2.Icon, device.Navigator.Preset2.IconTextureColor, device.Navigator.Preset2.IconTextureOffset, device.Navigator.Preset2.IconTextureSize, device.Navigator.Preset2.IconSelected, device.Navigator.Preset2.IconSelectedTextureColor, device.Navigator.Preset2.IconSelectedTextureOffset, device.Navigator.Preset2.IconSelectedTextureSize, ENavigatorCommand.preset1, device.Navigator.Preset2.isSwitch, device.Navigator.Preset2.switchValue);
                        _remoteController.setCommandTime(device.Navigator.Preset2.repeattime, ENavigatorCommand.preset1);
                    }
                    if (device.Navigator.Preset3 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.Preset3.Icon, device.Navigator.Preset3.IconTextureColor, device.Navigator.Preset3.IconTextureOffset, device.Navigator.Preset3.IconTextureSize, device.Navigator.Preset3.IconSelected, device.Navigator.Preset3.IconSelectedTextureColor, device.Navigator.Preset3.IconSelectedTextureOffset, device.Navigator.Preset3.IconSelectedTextureSize, ENavigatorCommand.preset2, device.Navigator.Preset3.isSwitch, device.Navigator.Preset3.switchValue);
                        _remoteController.setCommandTime(device.Navigator.Preset3.repeattime, ENavigatorCommand.preset2);
                    }
                    if (device.Navigator.Preset4 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.Preset4.Icon, device.Navigator.Preset4.IconTextureColor, device.Navigator.Preset4.IconTextureOffset, device.Navigator.Preset4.IconTextureSize, device.Navigator.Preset4.IconSelected, device.Navigator.Preset4.IconSelectedTextureColor, device.Navigator.Preset4.IconSelectedTextureOffset, device.Navigator.Preset4.IconSelectedTextureSize, ENavigatorCommand.preset3, device.Navigator.Preset4.isSwitch, device.Navigator.Preset4.switchValue);
                        _remoteController.setCommandTime(device.Navigator.Preset4.repeattime, ENavigatorCommand.preset3);
                    }
                    if (device.Navigator.Preset5 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.Preset5.Icon, device.Navigator.Preset5.IconTextureColor, device.Navigator.Preset5.IconTextureOffset, device.Navigator.Preset5.IconTextureSize, device.Navigator.Preset5.IconSelected, device.Navigator.Preset5.IconSelectedTextureColor, device.Navigator.Preset5.IconSelectedTextureOffset, device.Navigator.Preset5.IconSelectedTextureSize, ENavigatorCommand.preset4, device.Navigator.Preset5.isSwitch, device.Navigator.Preset5.switchValue);
                        _remoteController.setCommandTime(device.Navigator.Preset5.repeattime, ENavigatorCommand.preset4);
                    }
                    if (device.Navigator.Preset6 != null)
                    {
                        _remoteController.setFunctionButton(device.Navigator.Preset6.Icon, device.Navigator.Preset6.IconTextureColor, device.Navigator.Preset6.IconTextureOffset, device.Navigator.Preset6.IconTextureSize, device.Navigator.Preset6.IconSelected, device.Navigator.Preset6.IconSelectedTextureColor, device.Navigator.Preset6.IconSelectedTextureOffset, device.Navigator.Preset6.IconSelectedTextureSize, ENavigatorCommand.preset5, device.Navigator.Preset6.isSwitch, device.Navigator.Preset6.switchValue);
                        _remoteController.setCommandTime(device.Navigator.Preset6.repeattime, ENavigatorCommand.preset5);
                    }
                }
                else
                {
                    // No navigator: it is hidden and the flags decide what fills the area below.
                    // With neither KeyPad nor More, the bottom strip is hidden as well.
                    _remoteController.item.isActive = false;
                    if (device.KeyPad != null)
                    {
                        keyPadExist = true;
                    }
                    else if (device.More != null)
                    {
                        showListView = true;
                    }
                    else
                    {
                        _downButton.item.isActive = false;
                    }
                }
            }

            if (counter == 0)
            {
                if (device.KeyPad != null)
                {
                    // The left toggle exists only when the keypad has keys. Its click handler
                    // always reads device 0 from the captured model; switchSource destroys and
                    // replaces this button whenever the source changes.
                    if(device.KeyPad.Keys.Count > 0)
                    {
                   keyPadLeftButton = createDownButton("keyPadLeft", device.KeyPad.Icon.Icon, device.KeyPad.Icon.IconTextureSize, device.KeyPad.Icon.IconTextureOffset, device.KeyPad.Icon.IconTextureColor);
                    keyPadLeftButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                    {
                        if (remote.multimediaDevices[0].KeyPad.Keys.Count > 0)
                        {
                            List<Texture2D> tempIcons = new List<Texture2D>();
                            List<Vector3> tempIconOffsets = new List<Vector3>();
                            List<Vector3> tempIconSizes = new List<Vector3>();
                            List<Color32> tempIconColors = new List<Color32>();
                            List<Texture2D> tempIcons2 = new List<Texture2D>();
                            List<Vector3> tempIconOffsets2 = new List<Vector3>();
                            List<Vector3> tempIconSizes2 = new List<Vector3>();
                            List<Color32> tempIconColors2 = new List<Color32>();

                            List<bool> isSwitch = new List<bool>();
                            List<bool> switchValue = new List<bool>();

                            // The Keys are split into parallel arrays in list order, so array
                            // position, matrix button position and reported key index all match.
                            foreach (IconModel icon in remote.multimediaDevices[0].KeyPad.Keys)
                            {
                                tempIcons.Add(icon.Icon);
                                tempIconSizes.Add(icon.IconTextureSize);
                                tempIconOffsets.Add(icon.IconTextureOffset);
                                tempIconColors.Add(icon.IconTextureColor);
                                tempIcons2.Add(icon.IconSelected);
                                tempIconSizes2.Add(icon.IconSelectedTextureSize);
                                tempIconOffsets2.Add(icon.IconSelectedTextureOffset);
                                tempIconColors2.Add(icon.IconSelectedTextureColor);
                              
                                isSwitch.Add(icon.isSwitch);
                                switchValue.Add(icon.switchValue);
                            }
                            // showNavigator tells the matrix code whether a navigator exists to
                            // toggle back to.
                            if (remote.multimediaDevices[0].Navigator != null)
                            {
                                createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), true, isSwitch.ToArray(), switchValue.ToArray());
                            }
                            else
                            {
                                createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), false, isSwitch.ToArray(), switchValue.ToArray());
                            }
                        }
                    };
                    }

                    // Without a navigator, the key matrix opens immediately instead of waiting for
                    // a click.
                    if(keyPadExist && remote.multimediaDevices[0].KeyPad.Keys.Count > 0)
                    {
                        List<Texture2D> tempIcons = new List<Texture2D>();
                        List<Vector3> tempIconOffsets = new List<Vector3>();
                        List<Vector3> tempIconSizes = new List<Vector3>();
                        List<Color32> tempIconColors = new List<Color32>();
                        List<Texture2D> tempIcons2 = new List<Texture2D>();

                        List<Vector3> tempIconOffsets2 = new List<Vector3>();
                        List<Vector3> tempIconSizes2 = new List<Vector3>();
                        List<Color32> tempIconColors2 = new List<Color32>();

                        List<bool> isSwitch = new List<bool>();
                        List<bool> switchValue = new List<bool>();

                        foreach (IconModel icon in remote.multimediaDevices[0].KeyPad.Keys)
                        {
                            tempIcons.Add(icon.Icon);
                            tempIconSizes.Add(icon.IconTextureSize);
                            tempIconOffsets.Add(icon.IconTextureOffset);
                            tempIconColors.Add(icon.IconTextureColor);
                            tempIcons2.Add(icon.IconSelected);
                            tempIconSizes2.Add(icon.IconSelectedTextureSize);
                            tempIconOffsets2.Add(icon.IconSelectedTextureOffset);
                            tempIconColors2.Add(icon.IconSelectedTextureColor);

                            isSwitch.Add(icon.isSwitch);
                            switchValue.Add(icon.switchValue);
                        }
                        if (remote.multimediaDevices[0].Navigator != null)
                        {
                            createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), true, isSwitch.ToArray(), switchValue.ToArray());
                        }
                        else
                        {
                            createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), false, isSwitch.ToArray(), switchValue.ToArray());
                        }
                    }
                }
                if (counter == 0)
                {
                    if (device.More != null)
                    {
                        // The right toggle depends on More's runtime type. A KeyPadModel opens the
                        // right key matrix and a ListViewModel opens a list view; any other type
                        // leaves no right toggle. The toggle's name comes from the icon's text.
                        if (device.More is KeyPadModel)
                        {
                            KeyPadModel device2 = device.More as KeyPadModel;
                            keyPadRightButton = createDownButton(device2.Icon.text, device2.Icon.Icon, device2.Icon.IconTextureSize, device2.Icon.IconTextureOffset, device2.Icon.IconTextureColor);
                            keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                            {
                                // The handler casts More again; if More is not a KeyPadModel or
                                // has no keys, it does nothing.
                                KeyPadModel model = device.More as KeyPadModel;
                                if (model != null)
                                {
                                    if (model.Keys.Count > 0)
                                    {
                                        List<Texture2D> tempIcons = new List<Texture2D>();
                                        List<Vector3> tempIconOffsets = new List<Vector3>();
                                        List<Vector3> tempIconSizes = new List<Vector3>();
                                        List<Color32> tempIconColors = new List<Color32>();
                                        List<Texture2D> tempIcons2 = new List<Texture2D>();
                                        List<Vector3> tempIconOffsets2 = new List<Vector3>();
                                        List<Vector3> tempIconSizes2 = new List<Vector3>();
                                        List<Color32> tempIconColors2 = new List<Color32>();

                                        List<bool> isSwitch = new List<bool>();
                                        List<bool> switchValue = new List<bool>();

                                        foreach (IconModel icon in model.Keys)
                                        {
                                            tempIcons.Add(icon.Icon);
                                            tempIconSizes.Add(icon.IconTextureSize);
                                            tempIconOffsets.Add(icon.IconTextureOffset);
                                            tempIconColors.Add(icon.IconTextureColor);
                                            tempIcons2.Add(icon.IconSelected);
                                            tempIconSizes2.Add(icon.IconSelectedTextureSize);
                                            tempIconOffsets2.Add(icon.IconSelectedTextureOffset);
                                            tempIconColors2.Add(icon.IconSelectedTextureColor);
                                            isSwitch.Add(icon.isSwitch);
                                            switchValue.Add(icon.switchValue);

                                        }
                                        if (device.Navigator != null)
                                        {
                                            createNumericPadRight(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), true, isSwitch.ToArray(), switchValue.ToArray());
                                        }
                                        else
                                        {
                                            createNumericPadRight(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), false, isSwitch.ToArray(), switchValue.ToArray());
                                        }
                                    }
                                }
                            };
                        }
                        else if (device.More is ListViewModel)
                        {
                            ListViewModel listView = device.More as ListViewModel;
                            keyPadRightButton = createDownButton(listView.Icon.text, listView.Icon.Icon, listView.Icon.IconTextureSize, listView.Icon.IconTextureOffset, listView.Icon.IconTextureColor);
                            keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                            {
                                // Passes the showListView value from Init time. It is true only
                                // for a device with a More model but neither navigator nor KeyPad.
                                createListView(listView, showListView);
                            };

                            // With only a list-view model, the list opens at once.
                            if (showListView)
                            {
                                createListView(listView, showListView);
                            }
                        }
                    }
                }
            }
            // The index advances for every device, even though only index 0 gets the area setup
            // above.
            counter++;
        }

        // One layout pass places the new strip buttons and whichever toggles, matrix or list were
        // created.
        update_presentation();
    }

    /// <summary>
    /// Rebuilds the panel for the newly selected device; selectedButton must already hold its
    /// index. The strip is recoloured and the existing matrices and list view are destroyed, with
    /// the navigator shown again after each removal. Then the bottom strip and navigator are set up
    /// again. Both toggles are destroyed and recreated for the device before a final layout.
    /// </summary>
    private void switchSource(MultimediaDeviceModel device)
    {
        if (!_downButton.item.isActive)
        {
            _downButton.item.isActive = true;
        }
        // The navigator is shown here and hidden again further down if the device has none.
        if (device.Navigator != null)
        {
            _remoteController.item.isActive = true;
        }
        // Every source gets the unselected colour first, then the one at selectedButton gets the
        // selected colour.
        foreach(syvelinIGui3dEveRemoteControlButtonProController button in _sourcesList.children)
        {
            button.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        }
        _sourcesList.children[selectedButton].item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        bool keyPadExist = false;
        bool showListView = false;

        if (_numericPadLeft != null)
        {
            // Destroy removes the matrix's GameObject and the field is cleared, so later null
            // checks treat the matrix as closed.
            UnityEngine.Object.Destroy(_numericPadLeft.item.gameObject);
            _numericPadLeft = null;
            if (_remoteController != null)
            {
                if (!_remoteController.item.isActive)
                {
                    _remoteController.item.isActive = true;
                }
            }
        }
        if (_numericPadRight != null)
        {
            UnityEngine.Object.Destroy(_numericPadRight.item.gameObject);
            _numericPadRight = null;
            if (_remoteController != null)
            {
                if (!_remoteController.item.isActive)
                {
                    _remoteController.item.isActive = true;
                }
            }
        }

        // The list's items are removed before its object is destroyed, the same order used
        // wherever the list is closed.
        if (_list != null)
        {
            _list.RemoveAllItems(true);
            UnityEngine.Object.Destroy(_list.item.gameObject);
            _list = null;
            if (_remoteController != null)
            {
                if (!_remoteController.item.isActive)
                {
                    _remoteController.item.isActive = true;
                }
            }     
        }


        // Bottom strip visibility follows the device alone: on when it has a KeyPad or a More
        // model.
        if (device.KeyPad == null && device.More == null)
        {
            _downButton.item.isActive = false;
        }
        else
        {
            _downButton.item.isActive = true;
        }

        // Same navigator setup as in Init, now read from the switched-to device.
        if (device.Navigator != null)
        {
            if (device.Navigator.Up != null)
            {
                _remoteController.setCommandTime(device.Navigator.Up.repeattime, ENavigatorCommand.up);
                setAxis(EGesture.up, true);
            }
            else
            {
                setAxis(EGesture.up, false);
            }

            if (device.Navigator.Down != null)
            {
                _remoteController.setCommandTime(device.Navigator.Down.repeattime, ENavigatorCommand.down);
                setAxis(EGesture.down, true);
            }
            else
            {
                setAxis(EGesture.down, false);
            }

            if (device.Navigator.Left != null)
            {
                _remoteController.setCommandTime(device.Navigator.Left.repeattime, ENavigatorCommand.left);
                setAxis(EGesture.left, true);
            }
            else
            {
                setAxis(EGesture.left, false);
            }

            if (device.Navigator.Right != null)
            {
                _remoteController.setCommandTime(device.Navigator.Right.repeattime, ENavigatorCommand.rigth);
                setAxis(EGesture.right, true);
            }
            else
            {
                setAxis(EGesture.right, false);
            }
            if (device.Navigator.Ok != null)
            {
                _remoteController.setCommandTime(device.Navigator.Ok.repeattime, ENavigatorCommand.click);
            }

            if (device.Navigator.F1 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.F1.Icon, device.Navigator.F1.IconTextureColor, device.Navigator.F1.IconTextureOffset, device.Navigator.F1.IconTextureSize, device.Navigator.F1.IconSelected, device.Navigator.F1.IconSelectedTextureColor, device.Navigator.F1.IconSelectedTextureOffset, device.Navigator.F1.IconSelectedTextureSize, ENavigatorCommand.function0, device.Navigator.F1.isSwitch, device.Navigator.F1.switchValue);
                _remoteController.setCommandTime(device.Navigator.F1.repeattime, ENavigatorCommand.function0);
            }

            if (device.Navigator.F2 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.F2.Icon, device.Navigator.F2.IconTextureColor, device.Navigator.F2.IconTextureOffset, device.Navigator.F2.IconTextureSize, device.Navigator.F2.IconSelected, device.Navigator.F2.IconSelectedTextureColor, device.Navigator.F2.IconSelectedTextureOffset, device.Navigator.F2.IconSelectedTextureSize, ENavigatorCommand.function1, device.Navigator.F2.isSwitch, device.Navigator.F2.switchValue);
                _remoteController.setCommandTime(device.Navigator.F2.repeattime, ENavigatorCommand.function1);
            }

            if (device.Navigator.F3 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.F3.Icon, device.Navigator.F3.IconTextureColor, device.Navigator.F3.IconTextureOffset, device.Navigator.F3.IconTextureSize, device.Navigator.F3.IconSelected, device.Navigator.F3.IconSelectedTextureColor, device.Navigator.F3.IconSelectedTextureOffset, device.Navigator.F3.IconSelectedTextureSize, ENavigatorCommand.function2, device.Navigator.F3.isSwitch, device.Navigator.F3.switchValue);
                _remoteController.setCommandTime(device.Navigator.F3.repeattime, ENavigatorCommand.function2);
            }

            if (device.Navigator.F4 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.F4.Icon, device.Navigator.F4.IconTextureColor, device.Navigator.F4.IconTextureOffset, device.Navigator.F4.IconTextureSize, device.Navigator.F4.IconSelected, device.Navigator.F4.IconSelectedTextureColor, device.Navigator.F4.IconSelectedTextureOffset, device.Navigator.F4.IconSelectedTextureSize, ENavigatorCommand.function3, device.Navigator.F4.isSwitch, device.Navigator.F4.switchValue);
                _remoteController.setCommandTime(device.Navigator.F4.repeattime, ENavigatorCommand.function3);
            }

            if (device.Navigator.Preset1 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.Preset1.Icon, device.Navigator.Preset1.IconTextureColor, device.Navigator.Preset1.IconTextureOffset, device.Navigator.Preset1.IconTextureSize, device.Navigator.Preset1.IconSelected, device.Navigator.Preset1.IconSelectedTextureColor, device.Navigator.Preset1.IconSelectedTextureOffset, device.Navigator.Preset1.IconSelectedTextureSize, ENavigatorCommand.preset0, device.Navigator.Preset1.isSwitch, device.Navigator.Preset1.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset1.repeattime, ENavigatorCommand.preset0);
            }
            if (device.Navigator.Preset2 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.Preset2.Icon, device.Navigator.Preset2.IconTextureColor, device.Navigator.Preset2.IconTextureOffset, device.Navigator.Preset2.IconTextureSize, device.Navigator.Preset2.IconSelected, device.Navigator.Preset2.IconSelectedTextureColor, device.Navigator.Preset2.IconSelectedTextureOffset, device.Navigator.Preset2.IconSelectedTextureSize, ENavigatorCommand.preset1, device.Navigator.Preset2.isSwitch, device.Navigator.Preset2.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset2.repeattime, ENavigatorCommand.preset1);
            }
            if (device.Navigator.Preset3 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.Preset3.Icon, device.Navigator.Preset3.IconTextureColor, device.Navigator.Preset3.IconTextureOffset, device.Navigator.Preset3.IconTextureSize, device.Navigator.Preset3.IconSelected, device.Navigator.Preset3.IconSelectedTextureColor, device.Navigator.Preset3.IconSelectedTextureOffset, device.Navigator.Preset3.IconSelectedTextureSize, ENavigatorCommand.preset2, device.Navigator.Preset3.isSwitch, device.Navigator.Preset3.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset3.repeattime, ENavigatorCommand.preset2);
            }
            if (device.Navigator.Preset4 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.Preset4.Icon, device.Navigator.Preset4.IconTextureColor, device.Navigator.Preset4.IconTextureOffset, device.Navigator.Preset4.IconTextureSize, device.Navigator.Preset4.IconSelected, device.Navigator.Preset4.IconSelectedTextureColor, device.Navigator.Preset4.IconSelectedTextureOffset, device.Navigator.Preset4.IconSelectedTextureSize, ENavigatorCommand.preset3, device.Navigator.Preset4.isSwitch, device.Navigator.Preset4.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset4.repeattime, ENavigatorCommand.preset3);
            }
            if (device.Navigator.Preset5 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.Preset5.Icon, device.Navigator.Preset5.IconTextureColor, device.Navigator.Preset5.IconTextureOffset, device.Navigator.Preset5.IconTextureSize, device.Navigator.Preset5.IconSelected, device.Navigator.Preset5.IconSelectedTextureColor, device.Navigator.Preset5.IconSelectedTextureOffset, device.Navigator.Preset5.IconSelectedTextureSize, ENavigatorCommand.preset4, device.Navigator.Preset5.isSwitch, device.Navigator.Preset5.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset5.repeattime, ENavigatorCommand.preset4);
            }
            if (device.Navigator.Preset6 != null)
            {
                _remoteController.setFunctionButton(device.Navigator.Preset6.Icon, device.Navigator.Preset6.IconTextureColor, device.Navigator.Preset6.IconTextureOffset, device.Navigator.Preset6.IconTextureSize, device.Navigator.Preset6.IconSelected, device.Navigator.Preset6.IconSelectedTextureColor, device.Navigator.Preset6.IconSelectedTextureOffset, device.Navigator.Preset6.IconSelectedTextureSize, ENavigatorCommand.preset5, device.Navigator.Preset6.isSwitch, device.Navigator.Preset6.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset6.repeattime, ENavigatorCommand.preset5);
            }
        }
        else
        {
            // Without a navigator the flags work as in Init: open the matrix at once, possibly
            // open the list at once, or hide the bottom strip.
            _remoteController.item.isActive = false;
            if (device.KeyPad != null)
            {
                keyPadExist = true;
            }
            else if (device.More != null)
            {
                showListView = true;
            }
            else
            {
                _downButton.item.isActive = false;
            }
        }

        // The left toggle is always recreated, so its click handler captures this device. It again
        // appears only when the keypad has keys.
        if (keyPadLeftButton != null)
        {
            UnityEngine.Object.Destroy(keyPadLeftButton.item.gameObject);
            keyPadLeftButton = null;
        }

        if (device.KeyPad != null)
        {
            if(device.KeyPad.Keys.Count > 0)
            {
            keyPadLeftButton = createDownButton("keyPadLeft", device.KeyPad.Icon.Icon, device.KeyPad.Icon.IconTextureSize, device.KeyPad.Icon.IconTextureOffset, device.KeyPad.Icon.IconTextureColor);
            keyPadLeftButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController sender, int id)
            {
                if (device.KeyPad.Keys.Count > 0)
                {
                    List<Texture2D> tempIcons = new List<Texture2D>();
                    List<Vector3> tempIconOffsets = new List<Vector3>();
                    List<Vector3> tempIconSizes = new List<Vector3>();
                    List<Color32> tempIconColors = new List<Color32>();
                    List<Texture2D> tempIcons2 = new List<Texture2D>();
                    List<Vector3> tempIconOffsets2 = new List<Vector3>();
                    List<Vector3> tempIconSizes2 = new List<Vector3>();
                    List<Color32> tempIconColors2 = new List<Color32>();

                    List<bool> isSwitch = new List<bool>();
                    List<bool> switchValue = new List<bool>();

                    foreach (IconModel icon in device.KeyPad.Keys)
                    {
                        tempIcons.Add(icon.Icon);
                        tempIconSizes.Add(icon.IconTextureSize);
                        tempIconOffsets.Add(icon.IconTextureOffset);
                        tempIconColors.Add(icon.IconTextureColor);
                        tempIcons2.Add(icon.IconSelected);
                        tempIconSizes2.Add(icon.IconSelectedTextureSize);
                        tempIconOffsets2.Add(icon.IconSelectedTextureOffset);
                        tempIconColors2.Add(icon.IconSelectedTextureColor);
                        isSwitch.Add(icon.isSwitch);
                        switchValue.Add(icon.switchValue);

                    }
                    if (device.Navigator != null)
                    {
                        createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), true, isSwitch.ToArray(), switchValue.ToArray());
                    }
                    else
                    {
                        createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), false, isSwitch.ToArray(), switchValue.ToArray());
                    }
                }
            };
            }

            // For a device without a navigator, the key matrix opens straight away and is updated
            // once.
            if (keyPadExist && device.KeyPad.Keys.Count > 0)
            {
                List<Texture2D> tempIcons = new List<Texture2D>();
                List<Vector3> tempIconOffsets = new List<Vector3>();
                List<Vector3> tempIconSizes = new List<Vector3>();
                List<Color32> tempIconColors = new List<Color32>();
                List<Texture2D> tempIcons2 = new List<Texture2D>();
                List<Vector3> tempIconOffsets2 = new List<Vector3>();
                List<Vector3> tempIconSizes2 = new List<Vector3>();
                List<Color32> tempIconColors2 = new List<Color32>();

                List<bool> isSwitch = new List<bool>();
                List<bool> switchValue = new List<bool>();

                foreach (IconModel icon in device.KeyPad.Keys)
                {
                    tempIcons.Add(icon.Icon);
                    tempIconSizes.Add(icon.IconTextureSize);
                    tempIconOffsets.Add(icon.IconTextureOffset);
                    tempIconColors.Add(icon.IconTextureColor);
                    tempIcons2.Add(icon.IconSelected);
                    tempIconSizes2.Add(icon.IconSelectedTextureSize);
                    tempIconOffsets2.Add(icon.IconSelectedTextureOffset);
                    tempIconColors2.Add(icon.IconSelectedTextureColor);
                    isSwitch.Add(icon.isSwitch);
                    switchValue.Add(icon.switchValue);

                }
                if (device.Navigator != null)
                {
                    createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), true, isSwitch.ToArray(), switchValue.ToArray());
                    _numericPadLeft.Update();
                }
                else
                {
                    createNumericPadLeft(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), false, isSwitch.ToArray(), switchValue.ToArray());
                    _numericPadLeft.Update();
                }
            }
        }
        // The right toggle is recreated for this device, following the same More-type rules as in
        // Init.
        if (keyPadRightButton != null)
        {
            UnityEngine.Object.Destroy(keyPadRightButton.item.gameObject);
            keyPadRightButton = null;
        }
        if (device.More != null)
        {
            if (device.More is KeyPadModel)
            {
                KeyPadModel device2 = device.More as KeyPadModel;
                keyPadRightButton = createDownButton(device2.Icon.text, device2.Icon.Icon, device2.Icon.IconTextureSize, device2.Icon.IconTextureOffset, device2.Icon.IconTextureColor);
                keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                {
                    KeyPadModel model = device.More as KeyPadModel;
                    if (model != null)
                    {
                        if (model.Keys.Count > 0)
                        {
                            List<Texture2D> tempIcons = new List<Texture2D>();
                            List<Vector3> tempIconOffsets = new List<Vector3>();
                            List<Vector3> tempIconSizes = new List<Vector3>();
                            List<Color32> tempIconColors = new List<Color32>();
                            List<Texture2D> tempIcons2 = new List<Texture2D>();
                            List<Vector3> tempIconOffsets2 = new List<Vector3>();
                            List<Vector3> tempIconSizes2 = new List<Vector3>();
                            List<Color32> tempIconColors2 = new List<Color32>();

                            List<bool> isSwitch = new List<bool>();
                            List<bool> switchValue = new List<bool>();

                            foreach (IconModel icon in model.Keys)
                            {
                                tempIcons.Add(icon.Icon);
                                tempIconSizes.Add(icon.IconTextureSize);
                                tempIconOffsets.Add(icon.IconTextureOffset);
                                tempIconColors.Add(icon.IconTextureColor);
                                tempIcons2.Add(icon.IconSelected);
                                tempIconSizes2.Add(icon.IconSelectedTextureSize);
                                tempIconOffsets2.Add(icon.IconSelectedTextureOffset);
                                tempIconColors2.Add(icon.IconSelectedTextureColor);
                                isSwitch.Add(icon.isSwitch);
                                switchValue.Add(icon.switchValue);

                            }
                            if (device.Navigator != null)
                            {
                                createNumericPadRight(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), true, isSwitch.ToArray(), switchValue.ToArray());
                            }
                            else
                            {
                                createNumericPadRight(tempIcons.ToArray(), tempIconOffsets.ToArray(), tempIconSizes.ToArray(), tempIconColors.ToArray(), tempIcons2.ToArray(), tempIconOffsets2.ToArray(), tempIconSizes2.ToArray(), tempIconColors2.ToArray(), false, isSwitch.ToArray(), switchValue.ToArray());
                            }
                        }
                    }
                };
            }
            else if (device.More is ListViewModel)
            {
                ListViewModel listView = device.More as ListViewModel;
                keyPadRightButton = createDownButton(listView.Icon.text, listView.Icon.Icon, listView.Icon.IconTextureSize, listView.Icon.IconTextureOffset, listView.Icon.IconTextureColor);
                // Here the click passes true only for a device with neither navigator nor KeyPad.
                // For such a device createListView rebuilds the list on every click instead of
                // toggling back.
                keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                {
                    if(device.Navigator == null && device.KeyPad == null)
                    {
                        createListView(listView, true);
                    }
                    else
                    {
                        createListView(listView, false);
                    }
                    
                };

                if (showListView)
                {
                    createListView(listView, showListView);
                }
            }
        }
        update_presentation();
    }

    /// <summary>
    /// Creates a toggle as an image control parented to the base. The icon is set without
    /// letterboxing, the text is empty and centred, and the background is fully transparent so only
    /// the icon shows.
    /// </summary>
    private syvelinIGui3dEveImageProController createDownButton(string name, Texture2D icon, Vector3 iconSize, Vector3 iconOffest, Color32 iconColor)
    {
        syvelinIGui3dEveImageProController lButton = msFactory.CreateImage();
        lButton.letterBox = false;
        lButton.image = icon;
        lButton.imageTextureSize = iconSize;
        lButton.imageTextureOffset = iconOffest;
        lButton.imageColor = iconColor;

        lButton.item.transform.parent = _base.item.transform;
        lButton.item.name = name;
        lButton.text.text = string.Empty;
        lButton.text.anchor = TextAnchor.MiddleCenter;
        lButton.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        lButton.text.Update();
        lButton.item.mesh.texture = null;
        lButton.item.mesh.color = new Color32(0, 0, 0, 0);

        return lButton;
    }

    /// <summary>
    /// Opens or closes the left key matrix. It opens when the navigator is visible, when there is
    /// no navigator to return to, or when the right matrix or a list view holds the area. Otherwise
    /// the left matrix is the one showing, so it closes. Example: with navigator and KeyPad, the
    /// first click opens the matrix and the second closes it; without a navigator, every click
    /// rebuilds the matrix.
    /// </summary>
    private void createNumericPadLeft(Texture2D[] icons, Vector3[] iconsOffset, Vector3[] iconsSize, Color32[] iconsColor, Texture2D[] iconsSelected, Vector3[] iconsSelectedOffset, Vector3[] iconsSelectedSize, Color32[] iconsSelectedColor, bool showNavigator, bool[] isSwitch, bool[] switchValue)
    {
        if (_remoteController.item.isActive || !showNavigator || _numericPadRight != null || _list != null)
        {
            // An open list view is emptied and destroyed first, because the matrix takes the same
            // area.
            if (_list != null)
            {
                _list.RemoveAllItems(true);
                UnityEngine.Object.Destroy(_list.item.gameObject);
                _list = null;
            }
            _remoteController.item.isActive = false;

            // While the matrix is open, the left toggle shows the navigator icon. The right toggle
            // gets back its own More icon in case it was showing the navigator icon.
            if (showNavigator)
            {
                MultimediaDeviceModel currentDevice = remoteData.multimediaDevices[selectedButton];
                keyPadLeftButton.imageItem.item.mesh.texture = currentDevice.Navigator.Icon.Icon;
                keyPadLeftButton.imageItem.item.mesh.textureSize = currentDevice.Navigator.Icon.IconTextureSize;
                keyPadLeftButton.imageItem.item.mesh.textureOffset = currentDevice.Navigator.Icon.IconTextureOffset;
                keyPadLeftButton.imageItem.item.mesh.color = currentDevice.Navigator.Icon.IconTextureColor;
                keyPadLeftButton.imageItem.item.mesh.Update();

                if (keyPadRightButton != null && currentDevice.More is KeyPadModel)
                {
                    KeyPadModel rightKeyPad = currentDevice.More as KeyPadModel;
                    keyPadRightButton.imageItem.item.mesh.texture = rightKeyPad.Icon.Icon;
                    keyPadRightButton.imageItem.item.mesh.textureSize = rightKeyPad.Icon.IconTextureSize;
                    keyPadRightButton.imageItem.item.mesh.textureOffset = rightKeyPad.Icon.IconTextureOffset;
                    keyPadRightButton.imageItem.item.mesh.color = rightKeyPad.Icon.IconTextureColor;
                    keyPadRightButton.imageItem.item.mesh.Update();
                }
                else if (keyPadRightButton != null && currentDevice.More is ListViewModel)
                {
                    ListViewModel rightListView = currentDevice.More as ListViewModel;
                    keyPadRightButton.imageItem.item.mesh.texture = rightListView.Icon.Icon;
                    keyPadRightButton.imageItem.item.mesh.textureSize = rightListView.Icon.IconTextureSize;
                    keyPadRightButton.imageItem.item.mesh.textureOffset = rightListView.Icon.IconTextureOffset;
                    keyPadRightButton.imageItem.item.mesh.color = rightListView.Icon.IconTextureColor;
                    keyPadRightButton.imageItem.item.mesh.Update();
                }
            }

            // Both matrices are destroyed before the new one is built, keeping at most one alive.
            if (_numericPadLeft != null)
            {
                UnityEngine.Object.Destroy(_numericPadLeft.item.gameObject);
                _numericPadLeft = null;
            }
            if (_numericPadRight != null)
            {
                UnityEngine.Object.Destroy(_numericPadRight.item.gameObject);
                _numericPadRight = null;
            }

            // Builds the matrix with 3 and 4 as its dimensions over the navigator's rectangle. It
            // is transparent and takes the base layer and transparency.
            _numericPadLeft = msFactory.CreateButtonMatrixRemoteControl(_base.item.transform, _base.item.layer);
            _numericPadLeft.item.name = "_numPad";
            _numericPadLeft.CreateMatrix(3, 4);
            _numericPadLeft.item.transform.parent = _base.item.transform;
            _numericPadLeft.item.size = _remoteController.item.size;
            _numericPadLeft.item.transform.localPosition = _remoteController.item.transform.localPosition;
            _numericPadLeft.item.mesh.color = new Color(0f, 0f, 0f, 0f);
            _numericPadLeft.item.mesh.texture = null;
            _numericPadLeft.item.layer = _base.item.layer;
            _numericPadLeft.item.transparency = _base.item.transparency;

            foreach (syvelinIGui3dEveImageProController bttn in _numericPadLeft.buttons)
            {
                bttn.item.mesh.texture = null;
                bttn.item.mesh.color = new Color(0f, 0f, 0f, 0f);
            }

            // Each button takes the key at the same position, so every icon and switch array must
            // have at least as many entries as the matrix has buttons. The dictionary entry lets
            // the handlers turn the sender back into that position.
            for (int counter = 0; counter < _numericPadLeft.buttons.Count; counter++)
            {
                numericPadDctLeft.Add(_numericPadLeft.buttons[counter], counter);
                _numericPadLeft.buttons[counter].image = icons[counter];
                _numericPadLeft.buttons[counter].imageTextureOffset = iconsOffset[counter];
                _numericPadLeft.buttons[counter].imageTextureSize = iconsSize[counter];
                _numericPadLeft.buttons[counter].imageColor = iconsColor[counter];
                _numericPadLeft.buttons[counter].imageSelected = iconsSelected[counter];
                _numericPadLeft.buttons[counter].imageSelectedTextureOffset = iconsSelectedOffset[counter];
                _numericPadLeft.buttons[counter].imageSelectedTextureSize = iconsSelectedSize[counter];
                _numericPadLeft.buttons[counter].imageSelectedColor = iconsSelectedColor[counter];
                _numericPadLeft.buttons[counter].text.text = string.Empty;
                _numericPadLeft.buttons[counter].text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
                _numericPadLeft.buttons[counter].text.Update();
                _numericPadLeft.buttons[counter].letterBox = false;
                // The icon scale is taken from the button's own mesh scale, and the switch state
                // is applied only after the button's Update.
                _numericPadLeft.buttons[counter].imageScale = _numericPadLeft.buttons[counter].item.mesh.scale;
                _numericPadLeft.buttons[counter].Update();
                _numericPadLeft.buttons[counter].isSwitch = isSwitch[counter];
                _numericPadLeft.buttons[counter].SetSwitchState(switchValue[counter]);

                // The callbacks are assigned, not added, so they replace any handler already on
                // the button. They report selectedButton, the key position and KeyPadLeft.
                _numericPadLeft.buttons[counter].onClickedCallback = delegate (syvelinIGui3dEveImageProController sender, int id)
                {
                    if (_onNumberCallback != null)
                    {
                        int index = -1;
                        if (numericPadDctLeft.TryGetValue(sender, out index))
                        {
                            _onNumberCallback.Invoke(this, selectedButton, index, EKeyPadType.KeyPadLeft);
                        }
                    }
                }; _numericPadLeft.buttons[counter].onDownCallback = delegate (syvelinIGui3dEveImageProController sender, int id)
                {
                    if (_onNumberDownCallback != null)
                    {
                        int index = -1;
                        if (numericPadDctLeft.TryGetValue(sender, out index))
                        {
                            _onNumberDownCallback.Invoke(this, selectedButton, index, EKeyPadType.KeyPadLeft);
                        }
                    }
                    // On press, a button with an image gets the skin's circle background in the
                    // selection colour; on release it returns to transparent. Buttons without an
                    // image show no press feedback.
                    if (sender.image != null)
                    {
                        sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor ;
                    }
                }; _numericPadLeft.buttons[counter].onUpCallback = delegate (syvelinIGui3dEveImageProController sender, int id)
                {
                    if (_onNumberUpCallback != null)
                    {
                        int index = -1;
                        if (numericPadDctLeft.TryGetValue(sender, out index))
                        {
                            _onNumberUpCallback.Invoke(this, selectedButton, index, EKeyPadType.KeyPadLeft);
                        }
                    }
                    if (sender.image != null)
                    {
                        sender.item.mesh.texture = null;
                        sender.item.mesh.color = new Color(0f, 0f, 0f, 0f);
                    }

                };
            }
            _numericPadLeft.Update();
        }
        else
        {
            // Closing: both matrices go, the navigator returns when one exists, and the left
            // toggle gets back the selected device's KeyPad icon.
            if (_numericPadLeft != null)
            {
                UnityEngine.Object.Destroy(_numericPadLeft.item.gameObject);
            }
            _numericPadLeft = null;
            if (_numericPadRight != null)
            {
                UnityEngine.Object.Destroy(_numericPadRight.item.gameObject);
            }
            _numericPadRight = null;

            if (showNavigator)
            {
                _remoteController.item.isActive = true;
            }

            keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.Icon;
            keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureSize;
            keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureOffset;
            keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureColor;
            keyPadLeftButton.imageItem.item.mesh.Update();
           
        }
    }

    /// <summary>
    /// Right-hand counterpart of createNumericPadLeft with the same toggle logic, except that an
    /// open list view is not one of the opening conditions. While the matrix is open, the right
    /// toggle shows the navigator icon and the left toggle shows its KeyPad icon.
    /// </summary>
    private void createNumericPadRight(Texture2D[] icons, Vector3[] iconsOffset, Vector3[] iconsSize, Color32[] iconsColor, Texture2D[] iconsSelected, Vector3[] iconsSelectedOffset, Vector3[] iconsSelectedSize, Color32[] iconsSelectedColor, bool showNavigator, bool[] isSwitch, bool[] switchValue)
    {
        if (_remoteController.item.isActive || !showNavigator || _numericPadLeft != null)
        {
            _remoteController.item.isActive = false;

            if (showNavigator)
            {
                MultimediaDeviceModel currentDevice = remoteData.multimediaDevices[selectedButton];
                keyPadRightButton.imageItem.item.mesh.texture = currentDevice.Navigator.Icon.Icon;
                keyPadRightButton.imageItem.item.mesh.textureSize = currentDevice.Navigator.Icon.IconTextureSize;
                keyPadRightButton.imageItem.item.mesh.textureOffset = currentDevice.Navigator.Icon.IconTextureOffset;
                keyPadRightButton.imageItem.item.mesh.color = currentDevice.Navigator.Icon.IconTextureColor;
                keyPadRightButton.imageItem.item.mesh.Update();

                if (keyPadLeftButton != null && currentDevice.KeyPad != null)
                {
                    keyPadLeftButton.imageItem.item.mesh.texture = currentDevice.KeyPad.Icon.Icon;
                    keyPadLeftButton.imageItem.item.mesh.textureSize = currentDevice.KeyPad.Icon.IconTextureSize;
                    keyPadLeftButton.imageItem.item.mesh.textureOffset = currentDevice.KeyPad.Icon.IconTextureOffset;
                    keyPadLeftButton.imageItem.item.mesh.color = currentDevice.KeyPad.Icon.IconTextureColor;
                    keyPadLeftButton.imageItem.item.mesh.Update();
                }
            }

            if (_numericPadLeft != null)
            {
                UnityEngine.Object.Destroy(_numericPadLeft.item.gameObject);
                _numericPadLeft = null;
            }
            if (_numericPadRight != null)
            {
                UnityEngine.Object.Destroy(_numericPadRight.item.gameObject);
                _numericPadRight = null;
            }

            // The matrix is built exactly as the left one is, including the 3 and 4 dimensions and
            // the transparent backgrounds.
            _numericPadRight = msFactory.CreateButtonMatrixRemoteControl(_base.item.transform, _base.item.layer);
            _numericPadRight.item.name = "_numPad";
            _numericPadRight.CreateMatrix(3, 4);
            _numericPadRight.item.transform.parent = _base.item.transform;
            _numericPadRight.item.size = _remoteController.item.size;
            _numericPadRight.item.transform.localPosition = _remoteController.item.transform.localPosition;
            _numericPadRight.item.mesh.color = new Color(0f, 0f, 0f, 0f);
            _numericPadRight.item.mesh.texture = null;
            _numericPadRight.item.layer = _base.item.layer;
            _numericPadRight.item.transparency = _base.item.transparency;

            foreach (syvelinIGui3dEveImageProController bttn in _numericPadRight.buttons)
            {
                bttn.item.mesh.texture = null;
                bttn.item.mesh.color = new Color(0f, 0f, 0f, 0f);
            }

            for (int counter = 0; counter < _numericPadRight.buttons.Count; counter++)
            {
                numericPadDctRight.Add(_numericPadRight.buttons[counter], counter);
                _numericPadRight.buttons[counter].image = icons[counter];
                _numericPadRight.buttons[counter].imageTextureOffset = iconsOffset[counter];
                _numericPadRight.buttons[counter].imageTextureSize = iconsSize[counter];
                _numericPadRight.buttons[counter].imageColor = iconsColor[counter];
                _numericPadRight.buttons[counter].imageSelected = iconsSelected[counter];
                _numericPadRight.buttons[counter].imageSelectedTextureOffset = iconsSelectedOffset[counter];
                _numericPadRight.buttons[counter].imageSelectedTextureSize = iconsSelectedSize[counter];
                _numericPadRight.buttons[counter].imageSelectedColor = iconsSelectedColor[counter];
                _numericPadRight.buttons[counter].text.text = string.Empty;
                _numericPadRight.buttons[counter].text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
                _numericPadRight.buttons[counter].text.Update();
                _numericPadRight.buttons[counter].letterBox = false;
                _numericPadRight.buttons[counter].imageScale = _numericPadRight.buttons[counter].item.mesh.scale;
                _numericPadRight.buttons[counter].Update();
                _numericPadRight.buttons[counter].isSwitch = isSwitch[counter];
                _numericPadRight.buttons[counter].SetSwitchState(switchValue[counter]);
                // Same handlers as the left matrix, but looked up in the right dictionary and
                // reported as KeyPadRight.
                _numericPadRight.buttons[counter].onClickedCallback = delegate (syvelinIGui3dEveImageProController sender, int id)
                {
                    if (_onNumberCallback != null)
                    {
                        int index = -1;
                        if (numericPadDctRight.TryGetValue(sender, out index))
                        {
                            _onNumberCallback.Invoke(this, selectedButton, index, EKeyPadType.KeyPadRight);
                        }
                    }

                }; _numericPadRight.buttons[counter].onDownCallback = delegate (syvelinIGui3dEveImageProController sender, int id)
                {
                    if (_onNumberDownCallback != null)
                    {
                        int index = -1;
                        if (numericPadDctRight.TryGetValue(sender, out index))
                        {
                            _onNumberDownCallback.Invoke(this, selectedButton, index, EKeyPadType.KeyPadRight);
                        }
                    }
                    if (sender.image != null)
                    {
                        sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                }; _numericPadRight.buttons[counter].onUpCallback = delegate (syvelinIGui3dEveImageProController sender, int id)
                {
                    if (_onNumberUpCallback != null)
                    {
                        int index = -1;
                        if (numericPadDctRight.TryGetValue(sender, out index))
                        {
                            _onNumberUpCallback.Invoke(this, selectedButton, index, EKeyPadType.KeyPadRight);
                        }
                    }
                    if (sender.image != null)
                    {
                        sender.item.mesh.texture = null;
                        sender.item.mesh.color = new Color(0f, 0f, 0f, 0f);
                    }
                };
            }
            _numericPadRight.Update();
        }
        else
        {
            // Closing restores the right toggle's icon from the selected device's More, read as a
            // KeyPadModel.
            if (_numericPadLeft != null)
            {
                UnityEngine.Object.Destroy(_numericPadLeft.item.gameObject);
            }
            _numericPadLeft = null;
            if (_numericPadRight != null)
            {
                UnityEngine.Object.Destroy(_numericPadRight.item.gameObject);
            }
            _numericPadRight = null;

            if (showNavigator)
            {
                _remoteController.item.isActive = true;
            }
            keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.Icon;
            keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureSize;
            keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureOffset;
            keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureColor;
            keyPadRightButton.imageItem.item.mesh.Update();
        }
    }

    /// <summary>
    /// Stores a switch state for a navigator command of any source; a source of -1 is ignored.
    /// Directions and click only update the model. Function and preset commands also update the
    /// visible navigator button, but only when the source is the selected device. The model entry
    /// for the command must exist.
    /// </summary>
    public void setValue(bool value, int source, ENavigatorCommand command)
    {
        if (source > -1)
        {
            switch (command)
            {
                case ENavigatorCommand.up:
                    remoteData.multimediaDevices[source].Navigator.Up.switchValue = value;
                    break;
                case ENavigatorCommand.down:
                    remoteData.multimediaDevices[source].Navigator.Down.switchValue = value;
                    break;
                case ENavigatorCommand.left:
                    remoteData.multimediaDevices[source].Navigator.Left.switchValue = value;
                    break;
                case ENavigatorCommand.rigth:
                    remoteData.multimediaDevices[source].Navigator.Right.switchValue = value;
                    break;
                case ENavigatorCommand.click:
                    remoteData.multimediaDevices[source].Navigator.Ok.switchValue = value;
                    break;
                case ENavigatorCommand.function0:
                    remoteData.multimediaDevices[source].Navigator.F1.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.function0);
                    }
                    break;
                case ENavigatorCommand.function1:
                    remoteData.multimediaDevices[source].Navigator.F2.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.function1);
                    }
                    break;
                case ENavigatorCommand.function2:
                    remoteData.multimediaDevices[source].Navigator.F3.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.function2);
                    }
                    break;
                case ENavigatorCommand.function3:
                    remoteData.multimediaDevices[source].Navigator.F4.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.function3);
                    }
                    break;
                case ENavigatorCommand.preset0:
                    remoteData.multimediaDevices[source].Navigator.Preset1.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset0);
                    }
                    break;
                case ENavigatorCommand.preset1:
                    remoteData.multimediaDevices[source].Navigator.Preset2.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset1);
                    }
                    break;
                case ENavigatorCommand.preset2:
                    remoteData.multimediaDevices[source].Navigator.Preset3.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset2);
                    }
                    break;
                case ENavigatorCommand.preset3:
                    remoteData.multimediaDevices[source].Navigator.Preset4.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset3);
                    }
                    break;
                case ENavigatorCommand.preset4:
                    remoteData.multimediaDevices[source].Navigator.Preset5.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset4);
                    }
                    break;
                case ENavigatorCommand.preset5:
                    remoteData.multimediaDevices[source].Navigator.Preset6.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset5);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Stores a switch state for one key; a negative source or number is ignored. The left pad
    /// writes KeyPad.Keys[number], and the right pad writes only when More is a KeyPadModel. An
    /// open matrix is updated only for the selected source; other sources show the value when their
    /// matrix is next built from the model.
    /// </summary>
    public void setValue(bool value, int source, int number, EKeyPadType keyPad)
    {
        if (keyPad == EKeyPadType.KeyPadLeft)
        {
            if (source > -1 && number > -1)
            {
                remoteData.multimediaDevices[source].KeyPad.Keys[number].switchValue = value;
                if (source == selectedButton)
                {
                    if (_numericPadLeft != null)
                    {
                        _numericPadLeft.buttons[number].SetSwitchState(value);
                    }
                }
            }
        }
        else if (keyPad == EKeyPadType.KeyPadRight)
        {
            if (source > -1 && number > -1)
            {
                KeyPadModel model = remoteData.multimediaDevices[source].More as KeyPadModel;
                if (model != null)
                {
                    model.Keys[number].switchValue = value;
                    if (_numericPadRight != null)
                    {
                        if (source == selectedButton)
                        {
                            _numericPadRight.buttons[number].SetSwitchState(value);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Opens, rebuilds or closes the list view for the selected device; a list with no Components
    /// does nothing. On every other call the destroy hook fires first, and any open left matrix is
    /// closed with its toggle icon restored.
    /// </summary>
    private void createListView(ListViewModel list, bool showNavigator)
    {
        if (list.Components.Count > 0)
        {
            if (_destroyListView != null)
            {
                _destroyListView.Invoke(this);
            }

            if (_numericPadLeft != null)
            {
                UnityEngine.Object.Destroy(_numericPadLeft.item.gameObject);
                _numericPadLeft = null;
                if (keyPadLeftButton != null)
                {
                    if (remoteData.multimediaDevices[selectedButton].KeyPad != null)
                    {
                        keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.Icon;
                        keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureSize;
                        keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureOffset;
                        keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureColor;
                        keyPadLeftButton.imageItem.item.mesh.Update();
                    }
                }
            }


            // A new list is built when none is open or when showNavigator is true. Otherwise the
            // open list is closed, but only when the device has a navigator to return to.
            if (_list == null || showNavigator)
            {
                if (_list != null)
                {
                    _list.RemoveAllItems(true);
                    UnityEngine.Object.Destroy(_list.item.gameObject);
                    _list = null;
                }

                // The navigator is hidden and the new list takes its rectangle, 0.001 nearer, with
                // the base layer and transparency.
                _remoteController.item.isActive = false;
                _list = syvelin.Unity.Gui.System.CreateList();
                _list.item.name = "_listView";
                _list.item.transform.parent = _base.item.transform;
                _list.item.size = _remoteController.item.size;
                _list.item.transform.localPosition = new Vector3(_remoteController.item.transform.localPosition.x, _remoteController.item.transform.localPosition.y, _remoteController.item.transform.localPosition.z - 0.001f);
                _list.item.layer = _base.item.layer;
                _list.item.transparency = _base.item.transparency;
                // The list is told not to notify its parent of selection and drawn without
                // outline.
                _list.item.selectable.parentNotify = false;
                _list.outline = false;

                // While the list is open, the right toggle shows the navigator icon.
                if (remoteData.multimediaDevices[selectedButton].Navigator != null)
                {
                    keyPadRightButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].Navigator.Icon.Icon;
                    keyPadRightButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureSize;
                    keyPadRightButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureOffset;
                    keyPadRightButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureColor;
                    keyPadRightButton.imageItem.item.mesh.Update();
                }


                // One build call per entry of the given list's componentsSceneGraph. Each call
                // gets the selected device's list model, the entry index and the navigator width.
                // Nothing is built when no hook is set or the device's More is not a
                // ListViewModel.
                for (int creationCounter = 0; creationCounter < list.componentsSceneGraph.Count; creationCounter++)
                {
                    if (_buildListViewElement != null)
                    {
                        ListViewModel tempList = remoteData.multimediaDevices[selectedButton].More as ListViewModel;
                        if (tempList != null)
                        {
                            _buildListViewElement.Invoke(this, tempList, creationCounter, _remoteController.item.size.x);
                        }
                    }
                }
            }
            else
            {
                // Closing: the list is destroyed, the navigator is shown and the right toggle gets
                // back the list-view icon.
                if (remoteData.multimediaDevices[selectedButton].Navigator != null)
                {
                    _list.RemoveAllItems(true);
                    UnityEngine.Object.Destroy(_list.item.gameObject);
                    _list = null;
                    _remoteController.item.isActive = true;


                    keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.Icon;
                    keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureSize;
                    keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureOffset;
                    keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureColor;
                    keyPadRightButton.imageItem.item.mesh.Update();
                }
            }

            // Layout runs only on this path, after the list was built, rebuilt or closed.
            update_presentation();
        }
    }
    #endregion

}
