using UnityEngine;

//-----------------------------------------------------------------------
//
//  Controller of a color picker: the color map in a hue ring under the
//  title and a White and a Black button under them
//
//-----------------------------------------------------------------------
public class syvelinGui3dColorController : syvelinIGui3dColorController
{
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

    private syvelinGui3dMeshColorCircle _colorCircle;
    private syvelinGui3dMeshCircle _colorMap;
    private syvelinIGui3dButtonController _white;
    private syvelinIGui3dButtonController _black;

    private Color _color = Color.white;
    private bool _bPicking = false;

    private syvelinColorOnChangeCallback _onChangeUpCallback;
    private syvelinColorOnChangeCallback _onChangeDownCallback;
    private syvelinColorOnChangeCallback _onChangeCallback;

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

    public syvelinColorOnChangeCallback onChangeUpCallback
    {
        get { return _onChangeUpCallback; }
        set { _onChangeUpCallback = value; }
    }

    public syvelinColorOnChangeCallback onChangeDownCallback
    {
        get { return _onChangeDownCallback; }
        set { _onChangeDownCallback = value; }
    }

    public syvelinColorOnChangeCallback onChangeCallback
    {
        get { return _onChangeCallback; }
        set { _onChangeCallback = value; }
    }

    public syvelinIGui3dButtonController white
    {
        get { return _white; }
    }

    public syvelinIGui3dButtonController black
    {
        get { return _black; }
    }

    //-------------------------------------------------------------------
    // public methods
    //-------------------------------------------------------------------
    public Color GetColor()
    {
        return _color;
    }

    public void SetColor(Color color)
    {
        _color = color;
    }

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
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.selectionCallbacks.onMoveCallback += onMove;
        _baseItem.selectionCallbacks.onUpCallback += onUp;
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

        // hue ring and, inside it, the color map the colors are picked from
        _colorCircle = new syvelinGui3dMeshColorCircle();
        _colorCircle.Init();
        _colorCircle.gameObject.name = "_colorCircle";
        _colorCircle.transform.parent = oObj.transform;
        _colorCircle.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _colorCircle.color = Color.white;

        _colorMap = new syvelinGui3dMeshCircle();
        _colorMap.Init();
        _colorMap.gameObject.name = "_colorMap";
        _colorMap.transform.parent = oObj.transform;
        _colorMap.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _colorMap.texture = syvelinGui3dSystem.colorMapTexture;
        _colorMap.color = Color.white;

        // white and black
        _white = create_button(oObj, "_white", Color.white);
        _white.item.selectionCallbacks.onClickedCallback += onWhiteClicked;
        _black = create_button(oObj, "_black", Color.black);
        _black.item.selectionCallbacks.onClickedCallback += onBlackClicked;

        update_presentation();
    }

    public void onDestroy()
    {
        _colorMap.Term();
        _colorCircle.Term();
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
        _white.item.layer = _black.item.layer = _colorMap.gameObject.layer = _colorCircle.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _white.item.transparency = _black.item.transparency = _colorMap.transparency = _colorCircle.transparency = _textItem.transparency = transparency;
    }

    private void onInteractiveChanged(bool isInteractive)
    {
        _white.item.isInteractive = _black.item.isInteractive = isInteractive;
    }

    // a press inside the ring starts picking
    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        Vector3 vOffset = offset_from_center(oData);
        _bPicking = vOffset.magnitude <= _colorCircle.size.x * 0.5f;
        if (_bPicking)
        {
            _color = pick_color(vOffset);
            if (_onChangeDownCallback != null)
            {
                _onChangeDownCallback(_color);
            }
            if (_onChangeCallback != null)
            {
                _onChangeCallback(_color);
            }
        }
    }

    private void onMove(syvelinSelectionManager.SelectionData oData)
    {
        if (_bPicking)
        {
            Color color = pick_color(offset_from_center(oData));
            if (color != _color)
            {
                _color = color;
                if (_onChangeCallback != null)
                {
                    _onChangeCallback(_color);
                }
            }
        }
    }

    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        if (_bPicking)
        {
            _bPicking = false;
            if (_onChangeUpCallback != null)
            {
                _onChangeUpCallback(_color);
            }
        }
    }

    private void onWhiteClicked(syvelinSelectionManager.SelectionData oData)
    {
        _color = Color.white;
        if (_onChangeCallback != null)
        {
            _onChangeCallback(_color);
        }
    }

    private void onBlackClicked(syvelinSelectionManager.SelectionData oData)
    {
        _color = Color.black;
        if (_onChangeCallback != null)
        {
            _onChangeCallback(_color);
        }
    }

    //-------------------------------------------------------------------
    // helpers
    //-------------------------------------------------------------------
    private syvelinIGui3dButtonController create_button(GameObject oParent, string name, Color color)
    {
        syvelinGui3dButton oButton = syvelinGui3dSystem.Create3dButton();
        oButton.name = name;
        oButton.transform.parent = oParent.transform;
        oButton.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        syvelinIGui3dButtonController oController = oButton.syvelinController;
        oController.item.mesh.color = color;
        oController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        oController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        return oController;
    }

    // the pointer on the plane of the color map, from the center of the map
    private Vector3 offset_from_center(syvelinSelectionManager.SelectionData oData)
    {
        Vector3 vScreen = oData.camera.WorldToScreenPoint(_colorMap.transform.position);
        vScreen.x = oData.position.x;
        vScreen.y = oData.position.y;
        Vector3 vLocal = _colorMap.transform.InverseTransformPoint(oData.camera.ScreenToWorldPoint(vScreen));
        return new Vector3(vLocal.x - _colorMap.size.x * 0.5f, vLocal.y + _colorMap.size.y * 0.5f, 0.0f);
    }

    // the texel of the color map under the offset, kept inside the map's circle
    private Color pick_color(Vector3 vOffset)
    {
        float fRadius = _colorMap.size.x * 0.5f;
        if (vOffset.magnitude > fRadius)
        {
            vOffset = vOffset.normalized * fRadius;
        }
        Texture2D oMap = syvelinGui3dSystem.colorMapTexture;
        float u = 0.5f + vOffset.x / _colorMap.size.x;
        float v = 0.5f + vOffset.y / _colorMap.size.y;
        Color color = oMap.GetPixel((int)(u * (oMap.width - 1)), (int)(v * (oMap.height - 1)));
        color.a = 1.0f;
        return color;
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
        Vector3 vButtonSize = new Vector3((_baseItem.size.x - fSpace * 3.0f) * 0.5f, _baseItem.size.y * 0.15f, 0.0f);
        float fDiameter = Mathf.Min(_baseItem.size.x - fSpace * 2.0f, _baseItem.size.y - fTop - vButtonSize.y - fSpace * 2.0f);
        Vector3 vPosition = new Vector3((_baseItem.size.x - fDiameter) * 0.5f, -fTop, -0.01f);

        _colorCircle.transform.localPosition = vPosition;
        _colorCircle.size = new Vector3(fDiameter, fDiameter, 0.0f);
        _colorCircle.Update();

        float fMap = fDiameter * (1.0f - _colorCircle.thickness);
        _colorMap.transform.localPosition = new Vector3(vPosition.x + (fDiameter - fMap) * 0.5f, vPosition.y - (fDiameter - fMap) * 0.5f, -0.01f);
        _colorMap.size = new Vector3(fMap, fMap, 0.0f);
        _colorMap.Update();

        vPosition = new Vector3(fSpace, -(fTop + fDiameter + fSpace), -0.01f);
        _white.item.size = vButtonSize;
        _white.item.transform.localPosition = vPosition;
        vPosition.x += vButtonSize.x + fSpace;
        _black.item.size = vButtonSize;
        _black.item.transform.localPosition = vPosition;
    }
}
