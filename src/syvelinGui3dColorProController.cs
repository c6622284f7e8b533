using UnityEngine;

//======================================================
// Colour picker: a hue ring whose inside picks hue (angle) and saturation
// (distance from the centre), a brightness slider under it and two rows of
// preset buttons (click applies the preset, long down stores the colour)
//======================================================
public class syvelinGui3dColorProController : syvelinIGui3dColorProController, syvelinIGui3dBaseController
{
    //======================================================
    //======================================================
    private const int PRESET_COLUMNS = 6;
    private const int PRESET_ROWS = 2;

    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;

    private syvelinGui3dMeshColorCircle _colorMesh = null; //!< hue ring
    private syvelinGui3dMesh _colorHandler = null; //!< marker of the picked hue and saturation
    private float _colorHandlerZPosition = 0.0f; //!< marker z position
    private syvelinIGui3dSliderProController _brightnessHandler = null; //!< brightness slider
    private syvelinIGui3dButtonProController[] _presetsHandler = new syvelinIGui3dButtonProController[PRESET_COLUMNS * PRESET_ROWS]; //!< preset buttons

    private Color[] _presets = new Color[PRESET_COLUMNS * PRESET_ROWS]; //!< preset colors
    private Color _color = Color.white; //!< color
    private float _hue = 0.0f; //!< current hue
    private float _saturation = 0.0f; //!< current saturation
    private float _brightness = 1.0f; //!< current brightness
    private bool _bPicking = false; //!< a press started inside the ring

    private float _zHeight = 0.0f;

    private syvelinGui3dColorProEvent _onColorChangeCallback = null;
    private syvelinGui3dColorProPresetEvent _onColorPresetChangeCallback = null;

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    public Color color
    {
        get
        {
            return _color;
        }
    }

    public float hue
    {
        get
        {
            return _hue;
        }
    }

    public float saturation
    {
        get
        {
            return _saturation;
        }
    }

    public float brightness
    {
        get
        {
            return _brightness;
        }
    }

    public syvelinGui3dColorProEvent onColorChangeCallback
    {
        get
        {
            return _onColorChangeCallback;
        }
        set
        {
            _onColorChangeCallback = value;
        }
    }

    public syvelinGui3dColorProPresetEvent onColorPresetChangeCallback
    {
        get
        {
            return _onColorPresetChangeCallback;
        }
        set
        {
            _onColorPresetChangeCallback = value;
        }
    }

    //======================================================
    //======================================================
    public void Update()
    {
        update_presentation();
    }

    //======================================================
    //======================================================
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject oObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.selectionCallbacks.onMoveCallback += onMove;
        _baseItem.selectionCallbacks.onUpCallback += onUp;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = null;

        Vector3 oItemPosition = new Vector3(0, 0, -0.001f);

        // title
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.UpperCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = oItemPosition;

        // hue ring
        _colorMesh = new syvelinGui3dMeshColorCircle();
        _colorMesh.Init();
        _colorMesh.gameObject.name = "_colorMesh";
        _colorMesh.gameObject.transform.parent = oObj.transform;
        _colorMesh.gameObject.transform.localPosition = oItemPosition;
        _colorMesh.steps = 512;
        _colorMesh.thickness = 0.2f;
        _colorMesh.Rebuild();
        _colorMesh.color = Color.white;

        oItemPosition.z += -0.001f;

        // marker of the picked color
        GameObject oHandlerObj = new GameObject("_colorHandler");
        oHandlerObj.transform.parent = oObj.transform;
        oHandlerObj.transform.localPosition = oItemPosition;
        _colorHandler = new syvelinGui3dMesh();
        _colorHandler.Init(oHandlerObj);
        _colorHandler.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _colorHandler.color = Color.white;
        _colorHandlerZPosition = oItemPosition.z;

        // brightness
        _brightnessHandler = syvelin.Unity.Gui.System.CreateSlider();
        _brightnessHandler.item.name = "_brightnessHandler";
        _brightnessHandler.item.transform.parent = oObj.transform;
        _brightnessHandler.item.transform.localPosition = oItemPosition;
        _brightnessHandler.text.text = string.Empty;
        _brightnessHandler.text.Update();
        _brightnessHandler.min = 0;
        _brightnessHandler.max = 1;
        _brightnessHandler.step = 0;
        _brightnessHandler.item.mesh.isEmpty = true;
        _brightnessHandler.SetValue(_brightness);
        _brightnessHandler.onChangeCallback += onBrightnessChanged;

        // presets
        for (int i = 0; i < _presetsHandler.Length; ++i)
        {
            syvelinIGui3dButtonProController oBtn = syvelin.Unity.Gui.System.CreateButton();
            oBtn.item.name = "_preset" + i;
            oBtn.item.transform.parent = oObj.transform;
            oBtn.item.transform.localPosition = oItemPosition;
            oBtn.label = string.Empty;
            oBtn.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            oBtn.item.mesh.color = Color.black;
            oBtn.longDown = true;
            oBtn.onGfxStateCallback = onGfxPreset;
            oBtn.onClickedCallback += onPresetClicked;
            oBtn.onLongDownCallback += onPresetSave;

            _presetsHandler[i] = oBtn;
            _presets[i] = Color.black;
        }

        _zHeight = oItemPosition.z;
    }

    //======================================================
    //======================================================
    public void onDestroy()
    {
        _colorHandler.Term();
        _colorMesh.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    //======================================================
    //======================================================
    public void SetColor(Color color)
    {
        if (_color != color)
        {
            if (color.a == 0)
            {
                color = new Color(color.r, color.g, color.b);
            }

            HSBColor c = HSBColor.FromColor(color);
            _hue = Mathf.Clamp(c.h, 0, 1);
            _saturation = Mathf.Clamp(c.s, 0, 1);
            _brightness = Mathf.Clamp(c.b, 0, 1);
            _color = color;

            update_handlers_from_hsb();

            if (_onColorChangeCallback != null)
            {
                _onColorChangeCallback(this, _color);
            }
        }
    }

    //======================================================
    //======================================================
    public void SetHSB(float h, float s, float b)
    {
        if (h != _hue || s != _saturation || b != _brightness)
        {
            _hue = Mathf.Clamp(h, 0, 1);
            _saturation = Mathf.Clamp(s, 0, 1);
            _brightness = Mathf.Clamp(b, 0, 1);
            _color = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1));

            update_handlers_from_hsb();

            if (_onColorChangeCallback != null)
            {
                _onColorChangeCallback(this, _color);
            }
        }
    }

    //======================================================
    //======================================================
    public void SetPresetColor(int id, Color color)
    {
        if (id > -1 && id < _presets.Length)
        {
            _presets[id] = color;
            _presetsHandler[id].item.mesh.color = color;
        }
    }

    //======================================================
    //======================================================
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = _colorMesh.gameObject.layer = _colorHandler.gameObject.layer = _brightnessHandler.item.layer = oObj.layer;
        for (int i = 0; i < _presetsHandler.Length; ++i)
        {
            _presetsHandler[i].item.layer = oObj.layer;
        }
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = _colorMesh.transparency = _colorHandler.transparency = _brightnessHandler.item.transparency = transparency;
        for (int i = 0; i < _presetsHandler.Length; ++i)
        {
            _presetsHandler[i].item.transparency = transparency;
        }
    }

    //======================================================
    // a press inside the ring starts picking, moving keeps it
    //======================================================
    void onDown(syvelinSelectionManager.SelectionData oData)
    {
        Vector3 vOffset = offset_from_center(oData);
        _bPicking = vOffset.magnitude <= _colorMesh.size.x * 0.5f;
        if (_bPicking)
        {
            pick_color(vOffset);
        }
    }

    void onMove(syvelinSelectionManager.SelectionData oData)
    {
        if (_bPicking)
        {
            pick_color(offset_from_center(oData));
        }
    }

    void onUp(syvelinSelectionManager.SelectionData oData)
    {
        _bPicking = false;
    }

    //======================================================
    //======================================================
    void onBrightnessChanged(syvelinIGui3dSliderProController sender)
    {
        if (sender.value != _brightness)
        {
            _brightness = sender.value;
            apply_color(HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1)));
        }
    }

    //======================================================
    //======================================================
    void onPresetClicked(syvelinIGui3dButtonProController sender)
    {
        int id = preset_id(sender);
        if (id != -1)
        {
            SetColor(_presets[id]);
        }
    }

    void onPresetSave(syvelinIGui3dButtonProController sender)
    {
        int id = preset_id(sender);
        if (id != -1 && _presets[id] != _color)
        {
            _presets[id] = _color;
            sender.item.mesh.color = _color;

            if (_onColorPresetChangeCallback != null)
            {
                _onColorPresetChangeCallback(this, id, _presets[id]);
            }
        }
    }

    void onGfxPreset(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
        int id = preset_id(sender);
        if (id == -1)
        {
            return;
        }

        switch (eState)
        {
            case syvelinGui3dButtonProController.EGfxState.Selected:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
                break;
            default:
                sender.item.mesh.color = _presets[id];
                break;
        }
    }

    //======================================================
    //======================================================
    int preset_id(syvelinIGui3dButtonProController sender)
    {
        for (int i = 0; i < _presetsHandler.Length; ++i)
        {
            if (_presetsHandler[i] == sender)
            {
                return i;
            }
        }
        return -1;
    }

    void apply_color(Color color)
    {
        if (_color != color)
        {
            _color = color;

            if (_onColorChangeCallback != null)
            {
                _onColorChangeCallback(this, _color);
            }
        }
    }

    // the ring's centre in the item's local space
    Vector3 ring_center()
    {
        Vector3 vPosition = _colorMesh.transform.localPosition;
        return new Vector3(vPosition.x + _colorMesh.size.x * 0.5f, vPosition.y - _colorMesh.size.y * 0.5f, 0.0f);
    }

    // how far the marker's centre may go from the ring's centre
    float handler_radius()
    {
        return Mathf.Max(0.0f, _colorMesh.size.x * 0.5f * (1.0f - _colorMesh.thickness) - _colorHandler.size.x * 0.5f);
    }

    // the pointer on the item's plane, from the ring's centre
    Vector3 offset_from_center(syvelinSelectionManager.SelectionData oData)
    {
        Transform oTransform = _baseItem.transform;
        Vector3 vScreen = oData.camera.WorldToScreenPoint(oTransform.position);
        vScreen.x = oData.position.x;
        vScreen.y = oData.position.y;
        Vector3 vLocal = oTransform.InverseTransformPoint(oData.camera.ScreenToWorldPoint(vScreen));
        Vector3 vCenter = ring_center();
        return new Vector3(vLocal.x - vCenter.x, vLocal.y - vCenter.y, 0.0f);
    }

    // hue from the angle, as the ring paints it, saturation from the distance
    void pick_color(Vector3 vOffset)
    {
        float fAngle = Mathf.Atan2(vOffset.y, vOffset.x);
        if (fAngle < 0.0f)
        {
            fAngle += Mathf.PI * 2.0f;
        }
        float h = 1.0f - fAngle / (Mathf.PI * 2.0f);
        if (h >= 1.0f)
        {
            h -= 1.0f;
        }
        float fRadius = handler_radius();

        _hue = h;
        _saturation = fRadius > 0.0f ? Mathf.Clamp01(vOffset.magnitude / fRadius) : 0.0f;

        update_handlers_from_hsb();
        apply_color(HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1)));
    }

    void update_handlers_from_hsb()
    {
        float fAngle = (1.0f - _hue) * Mathf.PI * 2.0f;
        float fRadius = handler_radius() * _saturation;
        float fHalf = _colorHandler.size.x * 0.5f;
        Vector3 vCenter = ring_center();

        _colorHandler.gameObject.transform.localPosition = new Vector3(
            vCenter.x + Mathf.Cos(fAngle) * fRadius - fHalf,
            vCenter.y + Mathf.Sin(fAngle) * fRadius + fHalf,
            _colorHandlerZPosition);

        Color oLightColor = HSBColor.ToColor(new HSBColor(_hue, _saturation, 1, 1));
        _colorHandler.color = oLightColor;
        _brightnessHandler.filledAreaColor = oLightColor;
        _brightnessHandler.SetValue(_brightness);
    }

    void update_presentation()
    {
        Vector3 vSize = _baseItem.size;
        float fSpace = Mathf.Min(vSize.x, vSize.y) * 0.05f;

        // title on top
        _textItem.containerSize = vSize;
        _textItem.offset = new Vector3(0.0f, -fSpace, 0.0f);
        _textItem.Update();

        float fTop = fSpace;
        if (_textItem.text != string.Empty)
        {
            fTop += _textItem.textBounds.size.y + fSpace;
        }
        float fHeight = vSize.y - fTop - fSpace * 3.0f;

        // ring
        float fDiameter = Mathf.Max(0.0f, Mathf.Min(vSize.x - fSpace * 2.0f, fHeight * 0.6f));
        Vector3 vPosition = _colorMesh.transform.localPosition;
        vPosition.x = (vSize.x - fDiameter) * 0.5f;
        vPosition.y = -fTop;
        _colorMesh.transform.localPosition = vPosition;
        _colorMesh.size = new Vector3(fDiameter, fDiameter, 0.0f);
        _colorMesh.Update();

        float fHandler = fDiameter * 0.15f;
        _colorHandler.size = new Vector3(fHandler, fHandler, 0.0f);
        _colorHandler.Update();

        // brightness under the ring
        fTop += fDiameter + fSpace;
        _brightnessHandler.item.size = new Vector3(vSize.x - fSpace * 2.0f, fHeight * 0.15f, 0.0f);
        _brightnessHandler.item.transform.localPosition = new Vector3(fSpace, -fTop, _brightnessHandler.item.transform.localPosition.z);
        _brightnessHandler.Update();

        update_handlers_from_hsb();

        // presets under the brightness
        fTop += _brightnessHandler.item.size.y + fSpace;
        float fCell = Mathf.Min((vSize.x - fSpace * (PRESET_COLUMNS + 1)) / PRESET_COLUMNS, (vSize.y - fTop - fSpace * PRESET_ROWS) / PRESET_ROWS);
        fCell = Mathf.Max(0.0f, fCell);
        float fLeft = (vSize.x - (fCell * PRESET_COLUMNS + fSpace * (PRESET_COLUMNS - 1))) * 0.5f;
        for (int i = 0; i < _presetsHandler.Length; ++i)
        {
            syvelinIGui3dButtonProController oBtn = _presetsHandler[i];
            int column = i % PRESET_COLUMNS;
            int row = i / PRESET_COLUMNS;
            oBtn.item.size = new Vector3(fCell, fCell, 0.0f);
            oBtn.item.transform.localPosition = new Vector3(fLeft + column * (fCell + fSpace), -(fTop + row * (fCell + fSpace)), oBtn.item.transform.localPosition.z);
            oBtn.Update();
        }
    }
}
