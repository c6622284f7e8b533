using UnityEngine;

/// <summary>
/// slider controller...
/// </summary>
/// <description>
/// A bar filled from its left edge up to the value, with the value written on it. A tap or a drag
/// along the bar (or a ray cast hitting it) sets the value from the point's position along the bar
/// and sends onChangedCallback with the new value.
/// </description>
public class syvelinGui3dSliderController : syvelinIGui3dSliderController {
    // data...
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinGui3dItem _sliderItem = null;

    private float _min = 0.0f;
    private float _max = 1.0f;
    private float _step = 0.0f;
    private float _value = 0.0f;
    private string _suffix = string.Empty;
    private bool _moveInfoWithSlider = false;

    private syvelinSliderFormatInfoCallback _onFormatInfoCallback = null;
    private syvelinSliderOnChangedCallback _onChangedCallback = null;

    // auto properties...
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return 0.0f; } }
    public syvelinIGui3dItem slider { get { return _sliderItem; } }

    public float min {
        get { return _min; }
        set { _min = value; }
    }

    public float max {
        get { return _max; }
        set { _max = value; }
    }

    public float step {
        get { return _step; }
        set { _step = value; }
    }

    public float value {
        get { return _value; }
        set {
            apply_value(value);
            update_presentation();
        }
    }

    public string suffix {
        get { return _suffix; }
        set { _suffix = value; }
    }

    public bool moveInfoWithSlider {
        get { return _moveInfoWithSlider; }
        set { _moveInfoWithSlider = value; }
    }

    public syvelinSliderFormatInfoCallback onFormatInfoCallback {
        get { return _onFormatInfoCallback; }
        set { _onFormatInfoCallback = value; }
    }

    public syvelinSliderOnChangedCallback onChangedCallback {
        get { return _onChangedCallback; }
        set { _onChangedCallback = value; }
    }

    // methods...
    public float GetNormalizedValue() {
        return (_value - _min) / (_max - _min);
    }

    public void SetFromNormalizedValue(float value) {
        this.value = _min + value * (_max - _min);
    }

    public void SetValueFromRayCast(RaycastHit hit) {
        set_value_from_local(_baseItem.transform.InverseTransformPoint(hit.point));
    }

    public void Update() {
        update_presentation();
    }

    // life cycle...
    public void onAwake(GameObject oObj) {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.selectionCallbacks.onMoveCallback += onMove;

        // the filled part, not hit by the pointer so that the bar gets it
        GameObject oSliderObj = new GameObject("_slider");
        oSliderObj.transform.parent = oObj.transform;
        oSliderObj.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _sliderItem = new syvelinGui3dItem();
        _sliderItem.Init(oSliderObj, oSliderObj.AddComponent<BoxCollider>(), this);
        _sliderItem.isInteractive = false;
        _sliderItem.mesh.color = syvelinGui3dSystem.skin.selectionColor;

        // the value
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.editable = false;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.02f);

        update_presentation();
    }

    public void onDestroy() {
        _textItem.Term();
        _sliderItem.Term();
        _baseItem.Term();
    }

    // callbacks...
    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
        _sliderItem.layer = _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency) {
        _sliderItem.transparency = _textItem.transparency = transparency;
    }

    private void onDown(syvelinSelectionManager.SelectionData oData) {
        set_value_from_screen(oData);
    }

    private void onMove(syvelinSelectionManager.SelectionData oData) {
        set_value_from_screen(oData);
    }

    // helpers...
    private void set_value_from_screen(syvelinSelectionManager.SelectionData oData) {
        Vector3 vScreen = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
        vScreen.x = oData.position.x;
        vScreen.y = oData.position.y;
        set_value_from_local(_baseItem.transform.InverseTransformPoint(oData.camera.ScreenToWorldPoint(vScreen)));
    }

    private void set_value_from_local(Vector3 vLocal) {
        float fPrevValue = _value;
        apply_value(_min + Mathf.Clamp01(vLocal.x / _baseItem.size.x) * (_max - _min));
        update_presentation();
        if (_value != fPrevValue && _onChangedCallback != null) {
            _onChangedCallback(_value);
        }
    }

    private void apply_value(float value) {
        if (_step > 0.0f) {
            value = _min + Mathf.Round((value - _min) / _step) * _step;
        }
        _value = Mathf.Clamp(value, _min, _max);
    }

    private void update_presentation() {
        Vector3 vSize = _baseItem.size;
        float fFilled = GetNormalizedValue() * vSize.x;

        _sliderItem.size = new Vector3(fFilled, vSize.y, 0.0f);

        _textItem.text = (_onFormatInfoCallback != null ? _onFormatInfoCallback(_value) : _value.ToString("0.##")) + _suffix;
        _textItem.containerSize = vSize;
        _textItem.offset = _moveInfoWithSlider ? new Vector3(fFilled - vSize.x * 0.5f, 0.0f, 0.0f) : Vector3.zero;
        _textItem.Update();
    }
}
