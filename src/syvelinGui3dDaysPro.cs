/*
 * Builds a seven-button day picker on a 3D GUI item and keeps a seven-bit mask in step with the
 * buttons' selected states. onAwake is called from the MonoBehaviour wrapper's Awake. It creates
 * the base item, a centred text child and one button per day, wires each button's click to a
 * handler that edits one mask bit, and subscribes to the base item's screen, layer, size and
 * transparency notifications. The mask can be written through maskDays or changed by clicks, and
 * both paths honour single or multi selection and report to onChangeCallback. update_presentation
 * lays the buttons out in a row of equal cells whenever the screen or size changes or Update runs.
 */
using System;
using UnityEngine;

// UNITS: unity unit
public class syvelinGui3dDaysProController : syvelinIGui3dDaysProController, syvelinIGui3dBaseController
{
    #region IMPLEMENTATION

    // syvelinIGui3dBaseController
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return 0.0f; } }
    
    // day
    public int maskDays { 
        // Bit k (value 1 << k) stands for _days[k], so the mask runs from 0 to 127.
        get { return _maskDays; } 
        set
        {
            // Only the low seven bits are kept, and nothing happens unless they differ from the
            // stored mask; writing 130 stores 2, and writing it again while the mask is 2 fires no
            // callback.
            if (_maskDays != (value & 127)) {
                _maskDays = value & 127;
                
                // In multi-selection mode each button mirrors its bit, but only while the buttons
                // are in toggle mode (judged by _days[0]); otherwise the mask changes and the
                // buttons are left as they were.
                if (_multiSelection) {
                    if (_days[0].toggle) {
                        _days[0].selected = ((_maskDays & 1) == 1) ? true : false;
                        _days[1].selected = ((_maskDays & 2) == 2) ? true : false;
                        _days[2].selected = ((_maskDays & 4) == 4) ? true : false;
                        _days[3].selected = ((_maskDays & 8) == 8) ? true : false;
                        _days[4].selected = ((_maskDays & 16) == 16) ? true : false;
                        _days[5].selected = ((_maskDays & 32) == 32) ? true : false;
                        _days[6].selected = ((_maskDays & 64) == 64) ? true : false;
                    }
                }
                else {
                    // Single selection clears every button, then keeps only the lowest set bit:
                    // writing 12 (bits 4 and 8) selects _days[2] and stores 4. Writing 0 leaves
                    // every button cleared and the mask at 0.
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;

                    if((_maskDays & 1) == 1) {
                        _days[0].selected = true;
                        _maskDays = 1;
                    }
                    else if((_maskDays & 2) == 2) {
                        _days[1].selected = true;
                        _maskDays = 2;
                    }
                    else if((_maskDays & 4) == 4) {
                        _days[2].selected = true;
                        _maskDays = 4;
                    }
                    else if((_maskDays & 8) == 8) {
                        _days[3].selected = true;
                        _maskDays = 8;
                    }
                    else if((_maskDays & 16) == 16) {
                        _days[4].selected = true;
                        _maskDays = 16;
                    }
                    else if((_maskDays & 32) == 32) {
                        _days[5].selected = true;
                        _maskDays = 32;
                    }
                    else if((_maskDays & 64) == 64) {
                        _days[6].selected = true;
                        _maskDays = 64;
                    }
                }

                // Fires after the buttons are updated, with the possibly reduced mask, and only
                // when the masked value changed.
                if (_onChangeCallback != null) {
                    _onChangeCallback(this);
                }
            }
        }
    }

    // toggle
    public bool toggle {
        // Read from _days[0] alone, while the setter writes the same value to all seven buttons.
        get { return _days[0].toggle; }
        set
        {
            // The write is skipped when _days[0] already holds the value, so buttons changed one
            // by one through days are not realigned then.
            if(_days[0].toggle != value) {   
                _days[0].toggle = _days[1].toggle = _days[2].toggle = _days[3].toggle = _days[4].toggle = _days[5].toggle = _days[6].toggle = value;
            }
        }
    }

    // multi selection
    public bool multiSelection {
        get { return _multiSelection; }
        // Takes effect on the next click or maskDays write; buttons already selected stay selected
        // when switching to single mode.
        set { _multiSelection = value; }
    }
    // always one selected
    public bool alwaysOneSelected {
        get { return _alwaysOneSelected; }
        // Read by the click handlers when a click would clear the last set bit.
        set { _alwaysOneSelected = value; }
    }
    // component
    public syvelinIGui3dButtonProController[] days { get { return _days; } }   
    #endregion

    #region IMPLEMENTATION MonoBehaviour
    /// <summary>
    /// Re-runs the whole layout on every call, not only when the size changes.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region IMPLEMENTATION syvelinIGui3dDaysProController

    public syvelinGui3dDaysProControllerEvent onChangeCallback
    { get { return _onChangeCallback; } set { _onChangeCallback = value; } }
    #endregion

    // day
    private syvelinIGui3dButtonProController[] _days = new syvelinIGui3dButtonProController[7];

    /// <summary>
    /// Multi selection is the default.
    /// </summary>
    private bool _multiSelection = true;

    #region PRIVATE
    private UnityEngine.MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    /// <summary>
    /// Bits 0 to 6 mirror the selected state of _days[0] to _days[6].
    /// </summary>
    private int _maskDays = 0;
    private bool _alwaysOneSelected = false;
    private syvelinGui3dDaysProControllerEvent _onChangeCallback = null;
    #endregion

    #region GENERIC
    /// <summary>
    /// Must run before any other member is used, since the base item, the text child and every day
    /// button are created here.
    /// </summary>
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject go = _behaviour.gameObject;
        // BASE
        _baseItem = new syvelinGui3dItem();
        // GetComponent returns null when the GameObject has no BoxCollider.
        _baseItem.Init(go, go.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
        // LOCAL SPACE
        Vector3 localPosition = new Vector3(0.0f, 0.0f, -0.001f);

        // COMPONENT
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = go.transform;
        // The text child and every day button share this local position, offset by -0.001 on z
        // from the parent.
        _textItem.gameObject.transform.localPosition = localPosition;
        // Names are read from index 1 and wrap to 0, so button k shows name (k + 1) mod 7: k = 0
        // uses name 1, k = 5 uses name 6 and k = 6 uses name 0. The array needs at least seven
        // entries or the indexing throws.
        String[] localShortDaysName = syvelin.Unity.Gui.System.GetShortDays();
        for (int i = 1, k = 0; k < _days.Length; k++)
        {
            String dayTime = localShortDaysName[i].ToUpper();
            
            // ADD DAY
            syvelinIGui3dButtonProController day = syvelin.Unity.Gui.System.CreateButton();
            day.item.gameObject.name = dayTime;
            day.item.gameObject.transform.parent = go.transform;
            day.item.gameObject.transform.localPosition = localPosition;
            // The label is the upper-cased name just stored on the GameObject.
            day.label = day.item.gameObject.name;
            day.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            // Restyles the button from the skin on each graphic state change; LongDown and Disable
            // leave isTrasparent as the previous state set it.
            day.onGfxStateCallback += 
                delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
                {
                    switch (eState) {
                        case syvelinGui3dButtonProController.EGfxState.Selected:
                            sender.item.mesh.isTrasparent = false;
                            sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                            sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
                            sender.text.Update();
                            break;
                        case syvelinGui3dButtonProController.EGfxState.LongDown:
                            // Multiplying a Unity Color by 0.5 halves all four channels, alpha
                            // included, so the pressed look is both darker and more see-through.
                            sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
                            sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                            sender.text.Update();
                            break;
                        case syvelinGui3dButtonProController.EGfxState.NotSelected:
                            sender.item.mesh.isTrasparent = true;
                            sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
                            sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
                            sender.text.Update();
                            break;
                        case syvelinGui3dButtonProController.EGfxState.Disable:
                            sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                            sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
                            sender.text.Update();
                            break;
                    }
                };
            day.Update();
            _days[k] = day;

            // Advance the name index, wrapping from 7 back to 0.
            i++;
            if (i == _days.Length)
                i = 0;
        }
        // Acts on the state the button reports when its click callback runs: selected adds the
        // bit, unselected removes it.
        _days[0].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected) {
                _maskDays |= 1;

                // Single selection clears the other six buttons and makes this bit the whole mask;
                // a mask of 4 becomes 5 and then 1.
                if (_multiSelection == false)
                {
                    _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 1;
                }
            }
            else {
                _maskDays &= ~1;

                // Deselecting the only selected day while alwaysOneSelected is set reselects it
                // and returns before the change callback, so the mask stays as it was.
                if (_alwaysOneSelected && _maskDays == 0) {
                    _maskDays |= 1;
                    sender.selected = true;
                    return;
                }
            }

            // Reached on every accepted select or deselect, even if the bit was already in that
            // state.
            if (_onChangeCallback != null) {
                _onChangeCallback(this);
            }
        };

        // Handlers for _days[1] to _days[6] repeat the _days[0] logic with bits 2, 4, 8, 16, 32
        // and 64.
        _days[1].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected) {
                _maskDays |= 2;

                if (_multiSelection == false)
                {
                    _days[0].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 2;
                }
            }
            else {
                _maskDays &= ~2;

                if (_alwaysOneSelected && _maskDays == 0) {
                    _maskDays |= 2;
                    sender.selected = true;
                    return;
                }
            }

            if (_onChangeCallback != null) {
                _onChangeCallback(this);
            }
        };

        _days[2].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected) {
                _maskDays |= 4;

                if (_multiSelection == false)
                {
                    _days[0].selected = _days[1].selected = _days[3].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 4;
                }
            }
            else {
                _maskDays &= ~4;

                if (_alwaysOneSelected && _maskDays == 0) {
                    _maskDays |= 4;
                    sender.selected = true;
                    return;
                }
            }

            if (_onChangeCallback != null) {
                _onChangeCallback(this);
            }
        };

        _days[3].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected) {
                _maskDays |= 8;

                if (_multiSelection == false)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[4].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 8;
                }
            }
            else {
                _maskDays &= ~8;

                if (_alwaysOneSelected && _maskDays == 0) {
                    _maskDays |= 8;
                    sender.selected = true;
                    return;
                }
            }

            if (_onChangeCallback != null) {
                _onChangeCallback(this);
            }
        };

        _days[4].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected) {
                _maskDays |= 16;

                if (_multiSelection == false)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[5].selected = _days[6].selected = false;
                    _maskDays = 16;
                }
            }
            else {
                _maskDays &= ~16;

                if (_alwaysOneSelected && _maskDays == 0) {
                    _maskDays |= 16;
                    sender.selected = true;
                    return;
                }
            }

            if (_onChangeCallback != null) {
                _onChangeCallback(this);
            }
        };

        _days[5].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected) {
                _maskDays |= 32;

                if (_multiSelection == false)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[6].selected = false;
                    _maskDays = 32;
                }
            }
            else {
                _maskDays &= ~32;

                if (_alwaysOneSelected && _maskDays == 0) {
                    _maskDays |= 32;
                    sender.selected = true;
                    return;
                }
            }

            if (_onChangeCallback != null) {
                _onChangeCallback(this);
            }
        };

        _days[6].onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected) {
                _maskDays |= 64;

                if (_multiSelection == false)
                {
                    _days[0].selected = _days[1].selected = _days[2].selected = _days[3].selected = _days[4].selected = _days[5].selected = false;
                    _maskDays = 64;
                }
            }
            else {
                _maskDays &= ~64;

                if (_alwaysOneSelected && _maskDays == 0) {
                    _maskDays |= 64;
                    sender.selected = true;
                    return;
                }
            }

            if (_onChangeCallback != null) {
                _onChangeCallback(this);
            }
        };
    }

    /// <summary>
    /// Expects onAwake to have run; otherwise both fields are null.
    /// </summary>
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    #region OBSERVER
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Moves every day button to the base object's current layer.
        for (int i = 0; i < _days.Length; i++ ) {
            _days[i].item.layer = oObj.layer;
        }
        _textItem.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        // Passes the base item's transparency down to the buttons and the text.
        for (int i = 0; i < _days.Length; i++) {
            _days[i].item.transparency = transparency; 
        }
        _textItem.transparency = transparency;
    }
    #endregion
    #endregion

    #region PRIVATE METHODS
    /// <summary>
    /// Splits the base size into seven equal cells in a row and scales each button's mesh to the
    /// cell's aspect; called from Update, onScreenChanged and onSizeChanged.
    /// </summary>
    void update_presentation() // updatePresentation()
    {
        Vector3 localScale = Vector3.one;
        // MESH & TEXT
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // DAYS
        Vector3 ds = _baseItem.size;
        // Only the z of the text position survives: x is set per button and y is forced to 0.
        Vector3 dp = _textItem.transform.localPosition;
        // ds becomes one cell: full height, one seventh of the width.
        ds.x /= 7;
        // Cell width over height; a zero height makes it infinite, or NaN if the width is also
        // zero.
        float dTexel = ds.x / ds.y;

        // Wide cells reduce the mesh scale in x and tall cells reduce it in y. For size (7, 0.5)
        // the cell is 1 by 0.5, the ratio is 2 and the scale becomes (0.5, 1, 1); for size (7, 2)
        // the ratio is 0.5 and the scale becomes (1, 0.5, 1).
        if (dTexel >= 1.0f) {
            localScale.x /= dTexel;
        }
        else {
            localScale.y *= dTexel;
        }

        dp.y = 0;
        for (int i = 0; i < _days.Length; i++)
        {
            // Cells start at local x 0 and step right by one cell width, so _days[6] sits at six
            // cell widths.
            dp.x = i * ds.x;

            _days[i].item.mesh.scale = localScale;
            _days[i].item.size = ds;
            _days[i].item.transform.localPosition = dp;
        }
    }
    #endregion
}


/// <summary>
/// MonoBehaviour front end for the day picker: it creates the controller along with the component
/// and forwards Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dDaysPro : MonoBehaviour
{
    private syvelinGui3dDaysProController _controller = new syvelinGui3dDaysProController();

    public syvelinIGui3dDaysProController syvelinController     { get { return(_controller); } }

    void Awake()
    {
        // Tells Unity to skip the GUILayout pass for this component.
        useGUILayout = false;

        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
