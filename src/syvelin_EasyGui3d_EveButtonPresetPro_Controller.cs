/*
 * Drives a 3D GUI button. onAwake builds a base item with a background mesh, a child shade mesh
 * and a text mesh, then subscribes to the item's screen, layer, size, transparency and pointer
 * events. Pointer events and the selected and disable setters each pick a visual state from the
 * toggle flag, the selected flag and interactivity. They pass that state to set_state and then
 * invoke the matching user callback. set_state stores the state and either forwards it to the
 * graphics callback or recolours background and text from the skin. Most members read objects that
 * onAwake creates, so it must run first.
 */
using UnityEngine;

public class syvelinGui3dEveButtonPresetProController : syvelinIGui3dEveButtonPresetProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Visual states that set_state maps to skin colours; LongDown uses the normal colours at half
    /// strength.
    /// </summary>
    public enum EGfxState
    {
        Selected,
        NotSelected,
        LongDown,
        Disable
    }

    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMesh _shade;
    private syvelinGui3dMeshText _textItem;
	private float _zHeight;
	private string _id = string.Empty;

    /// <summary>
    /// When true, each click flips the selected flag and the look follows it; when false, the
    /// button shows Selected only while it is pressed.
    /// </summary>
    private bool _toggle;
    private bool _selected;
    /// <summary>
    /// Last state passed to set_state; Draw re-applies it.
    /// </summary>
    private EGfxState _eGfxState = EGfxState.NotSelected;

    private syvelinGui3dButtonPresetProEvent _onDownCallback;
    private syvelinGui3dButtonPresetProEvent _onLongDownCallback;
    private syvelinGui3dButtonPresetProEvent _onClickedCallback;
    private syvelinGui3dButtonPresetProEvent _onLostClickCallback;
    private syvelinGui3dButtonPresetProEvent _onUpCallback;
    private syvelinGui3dButtonPresetProEvent _onSelectCallback;
    private syvelinGui3dButtonPresetProEvent _onDisableCallback;
    /// <summary>
    /// When set, this replaces the built-in recolouring in set_state, so the handler alone decides
    /// how each state looks.
    /// </summary>
    private syvelinGui3dButtonPresetProGfxEvent _onGfxStateCallback;

    public syvelinGui3dMesh secondImage
    {
        get { return _shade; }
        set { _shade = value; }
    }
	
    public string ID
    {
        get { return _id; }
        set { _id = value; }
    }

    public float shadeAlpha
    {
        get { return _shade.color.a; }
        // Setting the alpha also resets the shade tint's RGB to white; the getter reads only the
        // alpha.
        set
        {
            _shade.color = new Color(1.0f, 1.0f, 1.0f, value);
            _shade.Update();
        }
    }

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

    public string label
    {
        get { return _textItem.text; }
        set
        {
            // Skips the text rebuild when the label is unchanged.
            if (_textItem.text != value)
            {
                _textItem.text = value;
                _textItem.Update();
            }
        }
    }

    public bool toggle
    {
        get { return _toggle; }
        set { _toggle = value; }
    }

    public bool selected
    {
        get { return _selected; }
        set
        {
            // Only a real change fires onSelect, so assigning the current value raises no
            // onSelectCallback.
            if (_selected != value)
            {
                _selected = value;

                onSelect();
            }
        }
    }

    public bool disable
    {
        // Disabled has no field of its own; it is the inverse of the base item's isInteractive
        // flag.
        get { return !_baseItem.isInteractive; }
        set
        {
            // Compares against the inverted value so that onDisable runs only on an actual change.
            if (_baseItem.isInteractive != !value)
            {
                _baseItem.isInteractive = !value;

                onDisable();
            }
        }
    }

    public bool longDown
    {
        get { return _baseItem.selectionCallbacks.enableLongDown; }
        set
        {
            _baseItem.selectionCallbacks.enableLongDown = value;

            // Clearing the handler before subscribing keeps repeated true assignments from adding
            // onLongDown more than once; false leaves no handler at all.
            _baseItem.selectionCallbacks.onLongDownCallback = null;

            if (value)
                _baseItem.selectionCallbacks.onLongDownCallback += onLongDown;
        }
    }

    public void Draw()
    {
        // Re-applies the stored state without recomputing it from toggle, selected or
        // interactivity, unlike Update.
        update_gfx();
    }

    public syvelinGui3dButtonPresetProEvent onDownCallback
    {
        get { return _onDownCallback; }
        set { _onDownCallback = value; }
    }

    public syvelinGui3dButtonPresetProEvent onLongDownCallback
    {
        get { return _onLongDownCallback; }
        set { _onLongDownCallback = value; }
    }

    public syvelinGui3dButtonPresetProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }

    public syvelinGui3dButtonPresetProEvent onLostClickCallback
    {
        get { return _onLostClickCallback; }
        set { _onLostClickCallback = value; }
    }

    public syvelinGui3dButtonPresetProEvent onUpCallback
    {
        get { return _onUpCallback; }
        set { _onUpCallback = value; }
    }

    public syvelinGui3dButtonPresetProEvent onSelectCallback
    {
        get { return _onSelectCallback; }
        set { _onSelectCallback = value; }
    }

    public syvelinGui3dButtonPresetProEvent onDisableCallback
    {
        get { return _onDisableCallback; }
        set { _onDisableCallback = value; }
    }

    public syvelinGui3dButtonPresetProGfxEvent onGfxStateCallback
    {
        get { return _onGfxStateCallback; }
        set { _onGfxStateCallback = value; }
    }

    // syvelinIGui3dBaseController

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        // Long-down is not wired here; the longDown setter subscribes it on demand.
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        _baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
        _baseItem.selectionCallbacks.onUpCallback += onUp;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // The shade gets its own child object under the item's transform and is sized to the item,
        // so it overlays the background.
        GameObject gameObject2 = new GameObject("_shade");

        gameObject2.transform.parent = item.transform;

        _shade = new syvelinGui3dMesh();
        _shade.Init(gameObject2);

        _shade.texture = syvelin.Unity.Gui.System.skin.evePresetShadeTexture;
        _shade.color = Color.white;
        _shade.size = item.size;

        _shade.Update();

        // The text starts 0.001 units along negative local z from the button; update_presentation
        // later moves it to the item's z minus 0.002.
        Vector3 localPos = new Vector3(0.0f, 0.0f, -1.0f * 0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "Button";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = localPos;

		// zHeight keeps this initial -0.001 offset and is not changed when update_presentation
		// repositions the text.
		_zHeight = localPos.z;
    }

    public void onDestroy()
    {
        _shade.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    // syvelinGui3dEveButtonPresetPro events

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        GameObject layerObj = _shade.gameObject;
        int layer = oObj.layer;

        _textItem.gameObject.layer = layer;
        layerObj.layer = layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Chained assignment gives the shade and text the same transparency; the base item's own
        // mesh is not changed here.
        _shade.transparency = _textItem.transparency = transparency;
    }

    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            if (!selected)
                set_state(EGfxState.Selected);
            else
                set_state(EGfxState.NotSelected);
        }
        else
        {
            set_state(EGfxState.Selected);
        }

        if (_onDownCallback != null)
            _onDownCallback(this);
    }

    private void onLongDown(syvelinSelectionManager.SelectionData oData)
    {
        // Restores the normal look first and then overrides it with LongDown; if
        // onGfxStateCallback is set, that handler sees both states in turn.
        if (_toggle)
        {
            if (selected)
                set_state(EGfxState.Selected);
            else
                set_state(EGfxState.NotSelected);
        }
        else
        {
            set_state(EGfxState.NotSelected);
        }

        set_state(EGfxState.LongDown);

        if (_onLongDownCallback != null)
            _onLongDownCallback(this);
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Toggling goes through the selected setter, which already calls onSelect and set_state,
        // so both onSelectCallback and onClickedCallback fire. Plain buttons keep the look from
        // onDown until onUp or onLostClick.
        if (_toggle)
        {
            selected = !selected;

            if (selected)
                set_state(EGfxState.Selected);
            else
                set_state(EGfxState.NotSelected);
        }

        if (_onClickedCallback != null)
            _onClickedCallback(this);
    }

    /// <summary>
    /// The press ended without a click, so this undoes the onDown preview: it restores the look
    /// that matches selected, or NotSelected for a plain button.
    /// </summary>
    private void onLostClick(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            if (selected)
                set_state(EGfxState.Selected);
            else
                set_state(EGfxState.NotSelected);
        }
        else
        {
            set_state(EGfxState.NotSelected);
        }

        if (_onLostClickCallback != null)
            _onLostClickCallback(this);
    }

    /// <summary>
    /// Runs on release and, like onLostClick, drops any press preview.
    /// </summary>
    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            if (selected)
                set_state(EGfxState.Selected);
            else
                set_state(EGfxState.NotSelected);
        }
        else
        {
            set_state(EGfxState.NotSelected);
        }

        if (_onUpCallback != null)
            _onUpCallback(this);
    }

    private void onSelect()
    {
        // For plain buttons the selected flag changes no visuals; it only raises onSelectCallback.
        if (_toggle)
        {
            if (selected)
                set_state(EGfxState.Selected);
            else
                set_state(EGfxState.NotSelected);
        }

        if (_onSelectCallback != null)
            _onSelectCallback(this);
    }

    private void onDisable()
    {
        // Runs after isInteractive has already changed, so it reads the new value: a disabled
        // button shows Disable, and a re-enabled one returns to its normal or selected look.
        if (_baseItem.isInteractive)
        {
            if (_toggle)
            {
                if (selected)
                    set_state(EGfxState.Selected);
                else
                    set_state(EGfxState.NotSelected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(EGfxState.Disable);
        }

        if (_onDisableCallback != null)
            _onDisableCallback(this);
    }

    private void set_state(EGfxState eState)
    {
        _eGfxState = eState;

        if (_onGfxStateCallback != null)
        {
            _onGfxStateCallback(this, eState);
        }
        else
        {
            // Only the base mesh and the text are recoloured here; the shade keeps its own colour.
            // The text is rebuilt after each change.
            switch (eState)
            {
                case EGfxState.Selected:
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;

                    _textItem.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
                    _textItem.Update();
                    break;
                case EGfxState.NotSelected:
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

                    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
                    _textItem.Update();
                    break;
                case EGfxState.LongDown:
                    // Unity multiplies every channel, alpha included, so a skin colour of (0.8,
                    // 0.6, 0.4, 1) becomes (0.4, 0.3, 0.2, 0.5).
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;

                    _textItem.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                    _textItem.Update();
                    break;
                case EGfxState.Disable:
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;

                    _textItem.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
                    _textItem.Update();
                    break;
            }
        }
    }

    private void update_gfx()
    {
        set_state(_eGfxState);
    }

    private void update_presentation()
    {
        // Fits the text to the item size and places it 0.002 below the item's local z. For
        // example, an item at z 0 puts the text at -0.002 and the shade at -0.001.
        _textItem.containerSize = _baseItem.size;
        _textItem.transform.localPosition = new Vector3(_textItem.transform.localPosition.x, _textItem.transform.localPosition.y, _baseItem.transform.localPosition.z - 0.002f);
        _textItem.Update();

        // Same state rule as onDisable: a disabled button shows Disable whatever its toggle and
        // selected flags.
        if (_baseItem.isInteractive)
        {
            if (_toggle)
            {
                if (selected)
                    set_state(EGfxState.Selected);
                else
                    set_state(EGfxState.NotSelected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(EGfxState.Disable);
        }

        // The shade copies both the size and the mesh scale from the base item, then is placed
        // 0.001 below the item's z.
        _shade.size = _baseItem.size;
        _shade.scale = _baseItem.mesh.scale;
        _shade.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, _baseItem.transform.localPosition.z - (1.0f * 0.001f));
        _shade.Update();
    }
}
