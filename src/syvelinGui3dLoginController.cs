using UnityEngine;

public class syvelinGui3dLoginController : syvelinIGui3dLoginController
{
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

    private syvelinIGui3dTextController _textName;
    private syvelinIGui3dTextController _textHost;
    private syvelinIGui3dTextController _textUser;
    private syvelinIGui3dTextController _textPassword;
    private syvelinIGui3dButtonController _btnCancel;
    private syvelinIGui3dButtonController _btnOk;
    private syvelinIGui3dButtonController _btnPrev;
    private syvelinIGui3dButtonController _btnNext;

    private syvelinLoginOnCreateLoginCallback _onCreateLoginCallback;
    private syvelinLoginOnDeleteLoginCallback _onDeleteLoginCallback;
    private syvelinLoginOnLostFocus _onLostFocusCallback;
    private syvelinLoginOnNextCallback _onNextCallback;
    private syvelinLoginOnOkCallback _onOkCallback;
    private syvelinLoginOnPrevCallback _onPrevCallback;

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

    public syvelinIGui3dTextController textName
    {
        get { return _textName; }
    }

    public syvelinIGui3dTextController textHost
    {
        get { return _textHost; }
    }

    public syvelinIGui3dTextController textUser
    {
        get { return _textUser; }
    }

    public syvelinIGui3dTextController textPassword
    {
        get { return _textPassword; }
    }

    public syvelinIGui3dButtonController btnCancel
    {
        get { return _btnCancel; }
    }

    public syvelinIGui3dButtonController btnOk
    {
        get { return _btnOk; }
    }

    public syvelinIGui3dButtonController btnPrev
    {
        get { return _btnPrev; }
    }

    public syvelinIGui3dButtonController btnNext
    {
        get { return _btnNext; }
    }

    public syvelinLoginOnCreateLoginCallback onCreateLoginCallback
    {
        get { return _onCreateLoginCallback; }
        set { _onCreateLoginCallback = value; }
    }

    public syvelinLoginOnDeleteLoginCallback onDeleteLoginCallback
    {
        get { return _onDeleteLoginCallback; }
        set { _onDeleteLoginCallback = value; }
    }

    public syvelinLoginOnLostFocus onLostFocusCallback
    {
        get { return _onLostFocusCallback; }
        set { _onLostFocusCallback = value; }
    }

    public syvelinLoginOnNextCallback onNextCallback
    {
        get { return _onNextCallback; }
        set { _onNextCallback = value; }
    }

    public syvelinLoginOnOkCallback onOkCallback
    {
        get { return _onOkCallback; }
        set { _onOkCallback = value; }
    }

    public syvelinLoginOnPrevCallback onPrevCallback
    {
        get { return _onPrevCallback; }
        set { _onPrevCallback = value; }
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
        _baseItem.selectionCallbacks.onLostFocusCallback += onLostFocus;
        _baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        _textName = create_text("_textName", "Name");
        _textHost = create_text("_textHost", "Host");
        _textUser = create_text("_textUser", "User");
        _textPassword = create_text("_textPassword", "Password");
        _textPassword.text.password = true;

        _btnPrev = create_button("_btnPrev", "<");
        _btnPrev.item.selectionCallbacks.onClickedCallback += onPrevClicked;
        _btnCancel = create_button("_btnCancel", "Cancel");
        _btnCancel.item.selectionCallbacks.onClickedCallback += onCancelClicked;
        _btnOk = create_button("_btnOk", "Ok");
        _btnOk.item.selectionCallbacks.onClickedCallback += onOkClicked;
        _btnNext = create_button("_btnNext", ">");
        _btnNext.item.selectionCallbacks.onClickedCallback += onNextClicked;

        update_presentation();
    }

    public void onDestroy()
    {
        _onCreateLoginCallback = null;
        _onDeleteLoginCallback = null;
        _onLostFocusCallback = null;
        _onNextCallback = null;
        _onOkCallback = null;
        _onPrevCallback = null;
        _textItem.Term();
        _baseItem.Term();
    }

    private syvelinIGui3dTextController create_text(string name, string placeholder)
    {
        syvelinGui3dText oText = syvelinGui3dSystem.Create3dText();
        oText.name = name;
        oText.transform.parent = _baseItem.transform;
        oText.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        syvelinIGui3dTextController oController = oText.syvelinController;
        oController.text.editable = true;
        oController.text.anchor = TextAnchor.MiddleLeft;
        oController.text.textPlaceholder = placeholder;
        oController.item.selectionCallbacks.onLostFocusCallback += onLostFocus;
        return oController;
    }

    private syvelinIGui3dButtonController create_button(string name, string label)
    {
        syvelinGui3dButton oButton = syvelinGui3dSystem.Create3dButton();
        oButton.name = name;
        oButton.transform.parent = _baseItem.transform;
        oButton.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        syvelinIGui3dButtonController oController = oButton.syvelinController;
        oController.text.text = label;
        oController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        oController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        oController.item.mesh.Update();
        oController.item.selectionCallbacks.onLostFocusCallback += onLostFocus;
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
        foreach (syvelinIGui3dBaseController oWidget in widgets())
        {
            oWidget.item.layer = layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;
        foreach (syvelinIGui3dBaseController oWidget in widgets())
        {
            oWidget.item.transparency = transparency;
        }
    }

    private void onPrevClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_onPrevCallback != null)
        {
            _onPrevCallback(this);
        }
    }

    private void onNextClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_onNextCallback != null)
        {
            _onNextCallback(this);
        }
    }

    private void onOkClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_onCreateLoginCallback != null)
        {
            _onCreateLoginCallback(this, _textName.text.text, _textHost.text.text, _textUser.text.text, _textPassword.text.text);
        }
        if (_onOkCallback != null)
        {
            _onOkCallback(this);
        }
    }

    private void onCancelClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_onDeleteLoginCallback != null)
        {
            _onDeleteLoginCallback(this, _textName.text.text, _textHost.text.text, _textUser.text.text, _textPassword.text.text);
        }
    }

    private void onLostFocus(syvelinSelectionManager.SelectionData oData)
    {
        // moving the focus from one part of the login to another is not a lost focus
        for (Transform t = oData.objectOver == null ? null : oData.objectOver.transform; t != null; t = t.parent)
        {
            if (t == _baseItem.transform)
            {
                return;
            }
        }
        if (_onLostFocusCallback != null)
        {
            _onLostFocusCallback(this);
        }
    }

    private syvelinIGui3dBaseController[] widgets()
    {
        return new syvelinIGui3dBaseController[] { _textName, _textHost, _textUser, _textPassword, _btnPrev, _btnCancel, _btnOk, _btnNext };
    }

    private void update_presentation()
    {
        // four text rows (name, host, user, password) over a row of buttons: prev, cancel, ok, next
        Vector3 size = _baseItem.size;
        float fPadding = _baseItem.mesh.cornerRadius;
        float fRowHeight = (size.y - fPadding * 6f) / 5f;
        Vector3 position = new Vector3(fPadding, -fPadding, -0.01f);

        _textItem.containerSize = size;
        _textItem.Update();

        syvelinIGui3dTextController[] aTexts = { _textName, _textHost, _textUser, _textPassword };
        foreach (syvelinIGui3dTextController oText in aTexts)
        {
            oText.item.size = new Vector3(size.x - fPadding * 2f, fRowHeight, 0f);
            oText.item.transform.localPosition = position;
            oText.Update();
            position.y -= fRowHeight + fPadding;
        }

        syvelinIGui3dButtonController[] aButtons = { _btnPrev, _btnCancel, _btnOk, _btnNext };
        Vector3 buttonSize = new Vector3((size.x - fPadding * 5f) / 4f, fRowHeight, 0f);
        foreach (syvelinIGui3dButtonController oButton in aButtons)
        {
            oButton.item.size = buttonSize;
            oButton.item.transform.localPosition = position;
            oButton.text.Update();
            position.x += buttonSize.x + fPadding;
        }
    }
}
