using UnityEngine;

public delegate void syvelinDimmerSwitchOnChangedCallback(byte value);
public delegate void syvelinDimmerOnIntensityChangedCallback(float value);
public delegate void syvelinDimmerOnIntensityChangedEndCallback(float value);

//-----------------------------------------------------------------------
//
//  Controller of a dimmer: an Off and an On switch side by side under
//  the title and the intensity slider under them
//
//-----------------------------------------------------------------------
public class syvelinGui3dDimmerController : syvelinIGui3dDimmerController
{
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

    private syvelinIGui3dButtonController _switchOn;
    private syvelinIGui3dButtonController _switchOff;
    private syvelinIGui3dSliderController _intensity;

    private byte _selectedSwitch = 0;

    private syvelinDimmerSwitchOnChangedCallback _onSwitchChanged;
    private syvelinDimmerOnIntensityChangedCallback _onIntensityChanged;
    private syvelinDimmerOnIntensityChangedEndCallback _onIntensityChangedEnd;

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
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
        get { return 0.0f; }
    }

    public syvelinIGui3dButtonController switchOn
    {
        get { return _switchOn; }
    }

    public syvelinIGui3dButtonController switchOff
    {
        get { return _switchOff; }
    }

    public syvelinIGui3dSliderController intensity
    {
        get { return _intensity; }
    }

    public syvelinDimmerSwitchOnChangedCallback onSwitchChanged
    {
        get { return _onSwitchChanged; }
        set { _onSwitchChanged = value; }
    }

    public syvelinDimmerOnIntensityChangedCallback onIntensityChanged
    {
        get { return _onIntensityChanged; }
        set { _onIntensityChanged = value; }
    }

    public syvelinDimmerOnIntensityChangedEndCallback onIntensityChangedEnd
    {
        get { return _onIntensityChangedEnd; }
        set { _onIntensityChangedEnd = value; }
    }

    // 0 the Off switch, 1 the On switch
    public byte selectedSwitch
    {
        get { return _selectedSwitch; }
        set { _selectedSwitch = value; }
    }

    //-------------------------------------------------------------------
    // public methods
    //-------------------------------------------------------------------
    public void Update()
    {
        update_presentation();
    }

    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onInteractiveCallback += onInteractiveChanged;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        // title
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.editable = false;
        _textItem.anchor = TextAnchor.UpperCenter;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);

        // switches
        _switchOff = create_switch(oObj, "_switchOff");
        _switchOff.item.selectionCallbacks.onClickedCallback += onSwitchOffClicked;
        _switchOn = create_switch(oObj, "_switchOn");
        _switchOn.item.selectionCallbacks.onClickedCallback += onSwitchOnClicked;

        // intensity, from 0 to 1 shown in percent
        syvelinGui3dSlider oSlider = syvelinGui3dSystem.Create3dSlider();
        oSlider.name = "_intensity";
        oSlider.transform.parent = oObj.transform;
        oSlider.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _intensity = oSlider.syvelinController;
        _intensity.step = 0.01f;
        _intensity.min = 0.0f;
        _intensity.max = 1.0f;
        _intensity.suffix = " %";
        _intensity.onFormatInfoCallback = delegate(float value) { return (value * 100.0f).ToString("F0"); };
        _intensity.onChangedCallback += onIntensity;
        _intensity.item.selectionCallbacks.onUpCallback += onIntensityUp;

        update_presentation();
    }

    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    //-------------------------------------------------------------------
    // callbacks
    //-------------------------------------------------------------------
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _switchOff.item.layer = _switchOn.item.layer = _intensity.item.layer = _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _switchOff.item.transparency = _switchOn.item.transparency = _intensity.item.transparency = _textItem.transparency = transparency;
    }

    private void onInteractiveChanged(bool isInteractive)
    {
        _switchOff.item.isInteractive = _switchOn.item.isInteractive = _intensity.item.isInteractive = isInteractive;
    }

    private void onSwitchOffClicked(syvelinSelectionManager.SelectionData oData)
    {
        select_switch(0);
    }

    private void onSwitchOnClicked(syvelinSelectionManager.SelectionData oData)
    {
        select_switch(1);
    }

    private void onIntensity(float value)
    {
        if (_onIntensityChanged != null)
        {
            _onIntensityChanged(value);
        }
    }

    private void onIntensityUp(syvelinSelectionManager.SelectionData oData)
    {
        if (_onIntensityChangedEnd != null)
        {
            _onIntensityChangedEnd(_intensity.value);
        }
    }

    //-------------------------------------------------------------------
    // helpers
    //-------------------------------------------------------------------
    private void select_switch(byte id)
    {
        _selectedSwitch = id;
        if (_onSwitchChanged != null)
        {
            _onSwitchChanged(id);
        }
    }

    private syvelinIGui3dButtonController create_switch(GameObject oParent, string name)
    {
        syvelinGui3dButton oButton = syvelinGui3dSystem.Create3dButton();
        oButton.name = name;
        oButton.transform.parent = oParent.transform;
        oButton.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        syvelinIGui3dButtonController oController = oButton.syvelinController;
        oController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        oController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        return oController;
    }

    private void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.offset = new Vector3(0.0f, -_baseItem.mesh.cornerRadius, 0.0f);
        _textItem.Update();

        float fSpace = _baseItem.mesh.cornerRadius;
        float fTop = fSpace;
        if (_textItem.text != string.Empty)
        {
            fTop += _textItem.textBounds.size.y * 2.0f;
        }
        Vector3 vSwitchSize = new Vector3((_baseItem.size.x - fSpace * 3.0f) * 0.5f, (_baseItem.size.y - fTop - fSpace * 2.0f) * 0.5f, 0.0f);

        _switchOff.item.size = vSwitchSize;
        _switchOff.item.transform.localPosition = new Vector3(fSpace, -fTop, -0.01f);
        _switchOn.item.size = vSwitchSize;
        _switchOn.item.transform.localPosition = new Vector3(fSpace * 2.0f + vSwitchSize.x, -fTop, -0.01f);

        _intensity.item.size = new Vector3(_baseItem.size.x - fSpace * 2.0f, vSwitchSize.y, 0.0f);
        _intensity.item.transform.localPosition = new Vector3(fSpace, -(fTop + vSwitchSize.y + fSpace), -0.01f);
        _intensity.Update();
    }
}
