using UnityEngine;

//-----------------------------------------------------------------------
//
//  Controller of a clima: under the title a row with the temperature,
//  the humidity and the work status, the set point tuner with the button
//  of its week program, the speed tuner, and the season, fan speed and
//  mode boxes; the week program opens over the rows under the set point
//
//-----------------------------------------------------------------------
public class syvelinGui3dClimaController : syvelinIGui3dClimaController
{
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private MonoBehaviour _behaviour;

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

    private syvelinIGui3dButtonController _temperature;
    private syvelinIGui3dButtonController _humidity;
    private syvelinIGui3dButtonController _workStatus;
    private syvelinIGui3dTunerController _setPoint;
    private syvelinIGui3dButtonController _setPointWeekButton;
    private syvelinIGui3dTunerWeekController _setPointWeek;
    private syvelinIGui3dTunerController _speedPoint;
    private syvelinIGui3dButtonsBoxController _season;
    private syvelinIGui3dButtonsBoxController _fanSpeed;
    private syvelinIGui3dButtonsBoxController _mode;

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

    public syvelinIGui3dButtonController temperature
    {
        get { return _temperature; }
    }

    public syvelinIGui3dButtonController humidity
    {
        get { return _humidity; }
    }

    public syvelinIGui3dTunerController setPoint
    {
        get { return _setPoint; }
    }

    public syvelinIGui3dTunerController speedPoint
    {
        get { return _speedPoint; }
    }

    public syvelinIGui3dButtonController setPointWeekButton
    {
        get { return _setPointWeekButton; }
    }

    public syvelinIGui3dTunerWeekController setPointWeek
    {
        get { return _setPointWeek; }
    }

    public syvelinIGui3dButtonsBoxController season
    {
        get { return _season; }
    }

    public syvelinIGui3dButtonsBoxController fanSpeed
    {
        get { return _fanSpeed; }
    }

    public syvelinIGui3dButtonsBoxController mode
    {
        get { return _mode; }
    }

    public syvelinIGui3dButtonController workStatus
    {
        get { return _workStatus; }
    }

    //-------------------------------------------------------------------
    // public methods
    //-------------------------------------------------------------------
    public void Update()
    {
        update_presentation();
    }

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

        // readings, shown when the plant has them
        _temperature = create_button(oObj, "_temperature", string.Empty);
        _temperature.item.isActive = false;
        _humidity = create_button(oObj, "_humidity", string.Empty);
        _humidity.item.isActive = false;
        _workStatus = create_button(oObj, "_workStatus", string.Empty);

        // set point and its week program
        syvelinGui3dTuner oTuner = syvelinGui3dSystem.Create3dTuner();
        oTuner.name = "_setPoint";
        oTuner.transform.parent = oObj.transform;
        oTuner.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _setPoint = oTuner.syvelinController;

        _setPointWeekButton = create_button(oObj, "_setPointWeekButton", "Week");
        _setPointWeekButton.item.selectionCallbacks.onClickedCallback += onSetPointWeekClicked;

        syvelinGui3dTunerWeek oTunerWeek = syvelinGui3dSystem.Create3dTunerWeek();
        oTunerWeek.name = "_setPointWeek";
        oTunerWeek.transform.parent = oObj.transform;
        oTunerWeek.transform.localPosition = new Vector3(0.0f, 0.0f, -0.02f);
        _setPointWeek = oTunerWeek.syvelinController;
        _setPointWeek.item.isActive = false;

        // speed
        oTuner = syvelinGui3dSystem.Create3dTuner();
        oTuner.name = "_speedPoint";
        oTuner.transform.parent = oObj.transform;
        oTuner.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _speedPoint = oTuner.syvelinController;

        // season, fan speed and mode
        _season = create_box(oObj, "_season", "Season");
        _fanSpeed = create_box(oObj, "_fanSpeed", "Fan speed");
        _mode = create_box(oObj, "_mode", "Mode");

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
        _temperature.item.layer = _humidity.item.layer = _workStatus.item.layer = oObj.layer;
        _setPoint.item.layer = _setPointWeekButton.item.layer = _setPointWeek.item.layer = _speedPoint.item.layer = oObj.layer;
        _season.item.layer = _fanSpeed.item.layer = _mode.item.layer = _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _temperature.item.transparency = _humidity.item.transparency = _workStatus.item.transparency = transparency;
        _setPoint.item.transparency = _setPointWeekButton.item.transparency = _setPointWeek.item.transparency = _speedPoint.item.transparency = transparency;
        _season.item.transparency = _fanSpeed.item.transparency = _mode.item.transparency = _textItem.transparency = transparency;
    }

    private void onInteractiveChanged(bool isInteractive)
    {
        _setPoint.item.isInteractive = _setPointWeekButton.item.isInteractive = _setPointWeek.item.isInteractive = _speedPoint.item.isInteractive = isInteractive;
        _season.item.isInteractive = _fanSpeed.item.isInteractive = _mode.item.isInteractive = isInteractive;
    }

    // the week button opens and closes the week program
    private void onSetPointWeekClicked(syvelinSelectionManager.SelectionData oData)
    {
        _setPointWeek.item.isActive = !_setPointWeek.item.isActive;
    }

    //-------------------------------------------------------------------
    // helpers
    //-------------------------------------------------------------------
    private syvelinIGui3dButtonController create_button(GameObject oParent, string name, string text)
    {
        syvelinGui3dButton oButton = syvelinGui3dSystem.Create3dButton();
        oButton.name = name;
        oButton.transform.parent = oParent.transform;
        oButton.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        syvelinIGui3dButtonController oController = oButton.syvelinController;
        oController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        oController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        oController.text.text = text;
        oController.text.Update();
        return oController;
    }

    private syvelinIGui3dButtonsBoxController create_box(GameObject oParent, string name, string text)
    {
        syvelinGui3dButtonsBox oBox = syvelinGui3dSystem.Create3dButtonsBox();
        oBox.name = name;
        oBox.transform.parent = oParent.transform;
        oBox.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        syvelinIGui3dButtonsBoxController oController = oBox.syvelinController;
        oController.text.text = text;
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
        float fWidth = _baseItem.size.x - fSpace * 2.0f;
        float fRow = (_baseItem.size.y - fTop - fSpace * 5.0f) / 5.0f;

        // readings
        Vector3 vSize = new Vector3((fWidth - fSpace * 2.0f) / 3.0f, fRow, 0.0f);
        Vector3 vPosition = new Vector3(fSpace, -fTop, -0.01f);
        _temperature.item.size = _humidity.item.size = _workStatus.item.size = vSize;
        _temperature.item.transform.localPosition = vPosition;
        vPosition.x += vSize.x + fSpace;
        _humidity.item.transform.localPosition = vPosition;
        vPosition.x += vSize.x + fSpace;
        _workStatus.item.transform.localPosition = vPosition;

        // set point and week button
        vPosition = new Vector3(fSpace, vPosition.y - fRow - fSpace, -0.01f);
        _setPoint.item.size = new Vector3(fWidth - fRow - fSpace, fRow, 0.0f);
        _setPoint.item.transform.localPosition = vPosition;
        _setPoint.Update();
        _setPointWeekButton.item.size = new Vector3(fRow, fRow, 0.0f);
        _setPointWeekButton.item.transform.localPosition = new Vector3(fSpace * 2.0f + _setPoint.item.size.x, vPosition.y, -0.01f);

        // week program over the rows under the set point
        vPosition.y -= fRow + fSpace;
        _setPointWeek.item.size = new Vector3(fWidth, fRow * 3.0f + fSpace * 2.0f, 0.0f);
        _setPointWeek.item.transform.localPosition = new Vector3(fSpace, vPosition.y, -0.02f);
        _setPointWeek.Update();

        // speed
        _speedPoint.item.size = new Vector3(fWidth, fRow, 0.0f);
        _speedPoint.item.transform.localPosition = vPosition;
        _speedPoint.Update();

        // boxes
        vPosition.y -= fRow + fSpace;
        vSize.y = fRow * 2.0f + fSpace;
        _season.item.size = _fanSpeed.item.size = _mode.item.size = vSize;
        _season.item.transform.localPosition = vPosition;
        vPosition.x += vSize.x + fSpace;
        _fanSpeed.item.transform.localPosition = vPosition;
        vPosition.x += vSize.x + fSpace;
        _mode.item.transform.localPosition = vPosition;
        _season.Update();
        _fanSpeed.Update();
        _mode.Update();
    }
}
