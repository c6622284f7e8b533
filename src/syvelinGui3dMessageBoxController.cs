using UnityEngine;

public class syvelinGui3dMessageBoxController : syvelinIGui3dMessageBoxController
{
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonController[] _buttons = new syvelinIGui3dButtonController[3];

    private int _enableButtonsMask = 0;
    private int _selectedButton = 0;
    private syvelinMessageBoxOnButtonCallback _onButtonCallback;

    private float _zHeight = -0.01f;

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

    public syvelinIGui3dButtonController buttonLeft
    {
        get { return _buttons[0]; }
    }

    public syvelinIGui3dButtonController buttonCenter
    {
        get { return _buttons[1]; }
    }

    public syvelinIGui3dButtonController buttonRight
    {
        get { return _buttons[2]; }
    }

    // bit 0 shows the left button, bit 1 the center one, bit 2 the right one
    public int enableButtonsMask
    {
        get { return _enableButtonsMask; }
        set { _enableButtonsMask = value; }
    }

    // id of the highlighted button: 0 left, 1 center, 2 right
    public int selectedButton
    {
        get { return _selectedButton; }
        set { _selectedButton = value; }
    }

    public syvelinMessageBoxOnButtonCallback onButtonCallback
    {
        get { return _onButtonCallback; }
        set { _onButtonCallback = value; }
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.fontSize = syvelinGui3dSystem.fontSize;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        _buttons[0] = create_button("_buttonLeft");
        _buttons[0].item.selectionCallbacks.onClickedCallback += onLeftClicked;
        _buttons[1] = create_button("_buttonCenter");
        _buttons[1].item.selectionCallbacks.onClickedCallback += onCenterClicked;
        _buttons[2] = create_button("_buttonRight");
        _buttons[2].item.selectionCallbacks.onClickedCallback += onRightClicked;
    }

    public void onDestroy()
    {
        _onButtonCallback = null;
        _textItem.Term();
        _baseItem.Term();
    }

    private syvelinIGui3dButtonController create_button(string name)
    {
        syvelinGui3dButton oButton = syvelinGui3dSystem.Create3dButton();
        oButton.name = name;
        oButton.transform.parent = _baseItem.transform;
        oButton.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        syvelinIGui3dButtonController oController = oButton.syvelinController;
        oController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        oController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        oController.item.mesh.Update();
        return oController;
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        int layer = oObj.layer;

        _textItem.gameObject.layer = layer;
        foreach (syvelinIGui3dButtonController oButton in _buttons)
        {
            oButton.item.layer = layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;
        foreach (syvelinIGui3dButtonController oButton in _buttons)
        {
            oButton.item.transparency = transparency;
        }
    }

    private void onLeftClicked(syvelinSelectionManager.SelectionData oData)
    {
        on_button(0);
    }

    private void onCenterClicked(syvelinSelectionManager.SelectionData oData)
    {
        on_button(1);
    }

    private void onRightClicked(syvelinSelectionManager.SelectionData oData)
    {
        on_button(2);
    }

    private void on_button(int id)
    {
        _selectedButton = id;
        update_presentation();

        if (_onButtonCallback != null)
        {
            _onButtonCallback((byte)id);
        }
    }

    private void update_presentation()
    {
        // the text fills the box above a row of three equal button places, left, center and right
        Vector3 size = _baseItem.size;
        float fPadding = _baseItem.mesh.cornerRadius;
        Vector3 buttonSize = new Vector3((size.x - fPadding * 4f) / 3f, size.y * 0.4f, 0f);

        _textItem.containerSize = new Vector3(size.x, size.y - buttonSize.y - fPadding, 0f);
        _textItem.Update();

        for (int i = 0; i < _buttons.Length; i++)
        {
            syvelinIGui3dButtonController oButton = _buttons[i];
            oButton.item.isActive = (_enableButtonsMask & (1 << i)) != 0;
            oButton.item.size = buttonSize;
            oButton.item.transform.localPosition = new Vector3(fPadding + (buttonSize.x + fPadding) * i, buttonSize.y + fPadding - size.y, -0.01f);
            oButton.item.mesh.color = (i == _selectedButton) ? syvelinGui3dSystem.skin.selectionColor : syvelinGui3dSystem.backgroundColor;
            oButton.text.Update();
        }
    }
}
