/*
 * Builds and lays out a full-screen pop-up. A root button item holds a title bar and a list that
 * fills the space below the bar. The bar holds a back arrow, an icon, the title text, a hidden
 * option button and a two-point line chart. onAwake must run before any member that reads _bar,
 * _icon, _list or _optionButton, because those stay null until then. Screen and size callbacks on
 * the root item re-run update_presentation, and the layer and transparency callbacks copy the new
 * value to every part. Clicking the bar can raise onClickBack and destroy the root. onDestroy
 * raises onClosePopUp and then tears everything down.
 */
using System.Collections.Generic;

using UnityEngine;

public class syvelinGui3dPopUpProController : syvelinIGui3dEvePopUpProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Supplies the root item and its text, and receives the forwarded onAwake and onDestroy calls.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    private syvelinIGui3dButtonProController _bar;
    private syvelinIGui3dListProController _list;
    private syvelinGui3dEvePopUpProEvent _onClosePopUp;

    private syvelinGui3dMeshChart _lines;
    /// <summary>
    /// Endpoints and per-point colours for the two-point chart; update_presentation fills in the
    /// points on each pass.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];

    private IconModel _optionIcon;
    private syvelinGui3dEvePopUpProEvent _onClickBack;
    private syvelinGui3dEvePopUpProEvent _onClickOptionButton;
    private syvelinGui3dMesh _back;
    private syvelinGui3dMesh _icon;
    private syvelinIGui3dButtonProController _optionButton;

    private bool _oneItem = true;
    /// <summary>
    /// Root local z captured in onAwake and added to the base zHeight in the zHeight getter.
    /// </summary>
    private float _zHeight;

    // By default when popUp is clicked close is invoked
    private bool _closeOnClick = true;

    // By default when bar its clicked closePopUp is dispatched
    private bool _dispatchOnCloseEvent = true;

	public syvelinGui3dPopUpProController()
    {
    }

    public bool oneItem
    {
        get {
            return _oneItem;
        }

        // Before onAwake creates _list, only the flag is stored. onAwake then sets up the list as
        // in the true case whatever the flag says, while update_presentation picks its layout
        // branch from the flag.
        set {
            _oneItem = value;

            if(_list != null)
            {
                if(value)
                {
                    _list.scrollBar.item.isActive = false;
                    _list.centerItems = true;
                    _list.scrollable = false;
                }
                else
                {
                    _list.scrollBar.item.isActive = true;
                    _list.centerItems = false;
                    _list.scrollable = true;
                }
            }
        }
    }

    public bool closeOnClick
    {
        get { return _closeOnClick; }

        set { _closeOnClick = value; }
    }

    public syvelinGui3dEvePopUpProEvent onClosePopUp
    {
        get { return _onClosePopUp; }

        set { _onClosePopUp = value; }
    }

    public syvelinGui3dEvePopUpProEvent onClickBack
    {
        get { return _onClickBack; }

        set { _onClickBack = value; }
    }

    public syvelinGui3dEvePopUpProEvent onClickOptionButton
    {
        get { return _onClickOptionButton; }

        set { _onClickOptionButton = value; }
    }

    #region syvelinIGui3dEveitemListController implementation

    public syvelinIGui3dListProController list
    {
        get { return _list; }
    }

    public Texture2D iconTexture
    {
        get { return _icon.texture; }

        set
        {
            // Each icon setter except iconColor calls Update so the mesh is rebuilt with the new
            // value.
            _icon.texture = value;
            _icon.Update();
        }
    }

    public Color32 iconColor
    {
        get { return _icon.color; }

        set
        {
            _icon.color = value;
        }
    }

    public Vector2 iconTextureSize
    {
        get { return _icon.textureSize; }

        set
        {
            _icon.textureSize = value;
            _icon.Update();
        }
    }

    public Vector2 iconTextureOffset
    {
        get { return _icon.textureOffset; }

        set
        {
            _icon.textureOffset = value;
            _icon.Update();
        }
    }

    public Vector2 iconTextureScale
    {
        get { return _icon.scale; }

        set
        {
            _icon.scale = value;
            _icon.Update();
        }
    }


    /// <summary>
    /// The title is the bar button's text, not the root's; label holds the root text.
    /// </summary>
    public string title
    {
        get { return _bar.text.text; }

        set
        {
            _bar.text.text = value;
            _bar.text.Update();
        }
    }

    public bool showOptionButton
    {
        get { return _optionButton.item.isActive; }

        set { _optionButton.item.isActive = value; }
    }
    #endregion

    #region syvelinIGui3dItemController implementation
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    public float zHeight
    {
        // For example, a base zHeight of 0.1 and a captured local z of -0.02 give 0.08.
        get { return _base.zHeight + _zHeight; }
    }

    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region syvelinIGui3dBaseController implementation

    public string label
    {
        get { return _base.text.text; }

        set
        {
            _base.text.text = value;
        }
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base must be awake first, since every later step reads _base.item.
        _base.onAwake(behaviour);

        _base.item.name = "popUp";

        // `item` is _base.item, so these four subscriptions make root screen, size, layer and
        // transparency changes drive the whole layout.
        item.onScreenChangedCallback    += onScreenChanged;
        item.onLayerChangedCallback     += onLayerChanged;
        item.onSizeChangedCallback      += onSizeChanged;
        item.onTransparencyCallback     += onTransparencyChanged;

        item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        // The vertical texture size is the app height divided by one row height. For example, an
        // app height of 1000 and a row height of 100 give (1, 10).
        item.mesh.textureSize = new Vector2( 1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow(0f));

        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        _bar = syvelin.Unity.Gui.System.CreateButton();
        // Parenting to the root lets the bar and its children inherit the root's transform and be
        // destroyed with it.
        _bar.item.transform.parent = _base.item.transform;
        _bar.item.name = "bar";
        _bar.onGfxStateCallback += onGfxState;
        _bar.text.anchor = TextAnchor.MiddleLeft;
        // The font size is 30% of one row height, which update_presentation recomputes on each
        // layout.
        _bar.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
        _bar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
        _bar.item.mesh.color = Color.white;
        _bar.text.overflow = false;
        _bar.text.Update();

        GameObject lObj = new GameObject("arrowBack");
        lObj.transform.parent = _bar.item.transform;

        _back = new syvelinGui3dMesh();
        _back.Init(lObj);
        _back.gameObject.name = "backArrow";
        _back.color = Color.white;
        _back.texture = syvelin.Unity.Gui.System.skin.icons.texture;

        // The arrow reuses the "arrow_right" atlas entry. xy give the texture size and zw the
        // offset, and a 180-degree UV rotation turns it into a back arrow.
        Vector4 lRight = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
        _back.textureSize = new Vector2(lRight.x, lRight.y);
        _back.textureOffset = new Vector2(lRight.z, lRight.w);
        _back.RotateUV(180);
        _back.Update();

        // Assigning with = rather than += replaces any click handler the created button already
        // had.
        _bar.onClickedCallback = (sender) => 
        {
            // onClickBack fires only when a handler is set and _dispatchOnCloseEvent is true.
            // Destroying the root is controlled separately by _closeOnClick, so it can happen with
            // or without the event.
            if(_onClickBack != null && _dispatchOnCloseEvent)
            {
                _onClickBack(this);
            }
                
            if(_closeOnClick)
            {
                MonoBehaviour.Destroy(_base.item.gameObject);    
            }
        };

        // Read after the bar has been attached, from the root's local z.
        _zHeight = _base.item.transform.localPosition.z;

        GameObject lIconObj = new GameObject("icon");
        lIconObj.transform.parent = _bar.item.transform;

        _icon = new syvelinGui3dMesh();
        _icon.Init(lIconObj);
        _icon.gameObject.name = "icon";
        _icon.Update();

		_list = syvelin.Unity.Gui.System.CreateList();
        _list.item.transform.parent = _base.item.transform;
        // A null texture and a fully transparent colour leave the root's background visible behind
        // the list.
        _list.item.mesh.texture = null;
        _list.item.mesh.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        _list.item.name = "List";
        _list.horizontal = false;

        // The list starts in the one-item setup: no scroll bar, items centred, no scrolling.
        _list.scrollBar.item.isActive = false;
        _list.outline = false;
        _list.centerItems = true;
        _list.scrollable = false;
        
        _lines = new syvelinGui3dMeshChart();
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = _bar.item.transform;
        // The chart object is turned 90 degrees about z, so its points are read in that rotated
        // frame and not in the bar's own axes.
        _lines.gameObject.transform.Rotate(0, 0, 90);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.grey;
        // Both arrays have length 2, so this loop fills both colour slots with white and both
        // points with the origin.
        for(int i = 0; i < _linesColors.Length; ++i)
        {
            _linesColors[i] = Color.white;
            _linesPoints[i] = Vector3.zero;
        }

        _optionButton = syvelin.Unity.Gui.System.CreateButton();
        _optionButton.item.name = "_optionButton";
        _optionButton.item.transform.parent = _bar.item.transform;
        _optionButton.item.isActive = false;
        // The option button swaps between the selected and normal variants of _optionIcon on each
        // state change. When no icon is set, the mesh keeps whatever it had.
        _optionButton.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) => 
        {
            if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                if(_optionIcon != null)
                {
                    _optionButton.item.mesh.texture = _optionIcon.IconSelected;
                    _optionButton.item.mesh.textureOffset = _optionIcon.IconSelectedTextureOffset;
                    _optionButton.item.mesh.textureSize = _optionIcon.IconSelectedTextureSize;
                    _optionButton.item.mesh.color = _optionIcon.IconSelectedTextureColor;
                }
            }
            else
            {
                if(_optionIcon != null)
                {
                    _optionButton.item.mesh.texture = _optionIcon.Icon; 
                    _optionButton.item.mesh.textureOffset = _optionIcon.IconTextureOffset; 
                    _optionButton.item.mesh.textureSize = _optionIcon.IconTextureSize; 
                    _optionButton.item.mesh.color = _optionIcon.IconTextureColor; 
                }
            }
            
        };
        _optionButton.onClickedCallback += (sender) => {
            
            if(_onClickOptionButton != null)
            {
                _onClickOptionButton(this);
            }
        };
        
        // Until setOptionIcon supplies an icon, the button is invisible and has no texture, and it
        // also starts inactive.
        _optionButton.item.mesh.color = Color.clear;
        _optionButton.item.mesh.texture = null;
        _optionButton.item.mesh.scale = new Vector3( 0.75f, 0.75f);
        _optionButton.text.text = string.Empty;
        _optionButton.text.Update();
        
    }

    public void onDestroy()
    {
        // The event is raised first, while the list and bar still exist, so handlers can still
        // read them.
        if(_onClosePopUp != null)
        {
            _onClosePopUp(this);
        }

        // The chart is terminated explicitly, because it was created with Init and not through the
        // GUI system.
        _list.RemoveAllItems(true);
        _lines.Term();

        _base.onDestroy();
        GameObject.Destroy( _base.item.gameObject);
    }

    #endregion

    #region Private methods

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Reads the layer from the object that changed and copies it to every part, including the
        // root item itself.
        int lLayer = oObj.layer;
        _icon.gameObject.layer = lLayer;
        _lines.gameObject.layer = lLayer;
        _base.item.layer = lLayer;
        _bar.item.layer = lLayer;
        _back.gameObject.layer = lLayer;
        _list.item.layer = lLayer;
        _optionButton.item.layer = lLayer;
        
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    
    private void onTransparencyChanged(float transparency)
    {
        // Pushes one transparency value to all seven parts so they fade together.
        _icon.transparency = transparency;
        _lines.transparency = transparency;
        _base.item.transparency = transparency;
        _bar.item.transparency = transparency;
        _back.transparency = transparency;
        _list.item.transparency = transparency;
        _optionButton.item.transparency = transparency;
    }

    /// <summary>
    /// Subscribed to the bar's state changes but does nothing, so state changes have no visual
    /// effect on the bar here.
    /// </summary>
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        // The root is sized to the camera's world view and pinned top-left. Every other size below
        // is derived from it and from one row height.
        _base.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
        _base.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);

        _bar.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(), _bar.item.size.z);

        // A fixed local z of -0.04 places the bar in front of the root; the bar's children use
        // -0.001 relative to the bar.
        _bar.item.transform.localPosition = new Vector3(_bar.item.transform.localPosition.x, _bar.item.transform.localPosition.y, -0.04f);

        // The arrow is a quarter row wide and as tall as the title text. Its y is negative because
        // local y runs downward from the bar's top edge.
        _back.size = new Vector3(msUtility.CalculateHeightRow()/4f, _bar.text.textBounds.size.y, 0);
        _back.gameObject.transform.localPosition = new Vector3(0f, -(_bar.item.size.y-_back.size.y)/2f, -0.001f);

        _icon.size = new Vector3(_bar.item.size.y * 0.75f, _bar.item.size.y * 0.75f, 0.0f);
        // The icon is a square 75% of the bar height, right-aligned with a margin of one eighth of
        // a row. With a bar 10 wide and 1 high, its size is 0.75 and its position is x = 10 - 0.75
        // - 0.125 = 9.125, y = -(1 - 0.75) / 2 = -0.125.
        _icon.gameObject.transform.localPosition = new Vector3(_bar.item.size.x - _icon.size.x - msUtility.CalculateHeightRow()/8f, -(_bar.item.size.y-_icon.size.y)/2f, -0.001f);

        // The title starts 1.2 arrow widths in, clear of the back arrow.
        _bar.text.offset = new Vector3(_back.size.x * 1.2f, 0f, 0f);
        _bar.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;

        // This first layout leaves 1.5 icon widths free on the right. The method ends by re-laying
        // the text with one icon width instead.
        _bar.text.containerSize = new Vector3(_bar.item.size.x - _icon.size.x - (_icon.size.x/2), _bar.item.size.y);
        
        _bar.text.Update();
        _back.Update();
        _icon.Update();
        
        // The list takes the full width and the height left under the bar, and it is placed
        // directly below the bar.
        _list.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _bar.item.size.y);
        _list.item.transform.localPosition = new Vector3(0f, -_bar.item.size.y, -0.001f);


        _optionButton.item.size = new Vector3(_bar.item.size.y * 0.75f, _bar.item.size.y * 0.75f, 0.0f);
        // Same size as the icon and placed just to its left. With the sample numbers above, x = 10
        // - 0.75 - 0.75 - 0.125 = 8.375.
        _optionButton.item.gameObject.transform.localPosition = new Vector3(_bar.item.size.x - _optionButton.item.size.x - _icon.size.x - msUtility.CalculateHeightRow()/8f, -(_bar.item.size.y-_optionButton.item.size.y)/2f, -0.001f);

        if(_oneItem)
        {
            // In one-item mode, each child fills the whole list area at the list origin and keeps
            // its own z.
            foreach(syvelinIGui3dBaseController lChild in _list.children)
            {
                lChild.item.size = _list.item.size;
                lChild.item.transform.localPosition = new Vector3(0f, 0f, lChild.item.transform.localPosition.z);
                lChild.Update();
            }
        }
        else
        {
            // Ajustamos la posición y tamaño de los childs
            foreach(syvelinIGui3dBaseController lChild in _list.children)
            {
                // Children take the root's width but keep their own height, and Reorder then
                // stacks them before the list refreshes.
                lChild.item.size = new Vector3(_base.item.size.x, lChild.item.size.y);
                lChild.Update();
            }
            
            _list.Reorder(false);
            _list.Update();
            
        }

        _list.Update();
        
        // Both points lie at y = minus the bar height, running from x = 0 to the bar width.
        _linesPoints[0].x = 0f;
        _linesPoints[0].y = -_bar.item.size.y;
        

        _linesPoints[1].x = _bar.item.size.x;
        _linesPoints[1].y = -_bar.item.size.y;
        
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();

        _bar.text.containerSize = new Vector3(_bar.item.size.x - _icon.size.x, _bar.item.size.y);
        _bar.text.Update();
    }

    #endregion

    public void ClosePopUp()
    {
        // Takes the same path as a bar click with closeOnClick set, but raises no onClickBack.
        GameObject.Destroy(_base.item.gameObject);
    }

    public void setOptionIcon(IconModel icon)
    {
        // A null icon leaves the current mesh as it is, and the state handler stops swapping
        // textures.
        _optionIcon = icon;
        
        if(_optionIcon != null)
        {
            _optionButton.item.mesh.texture = _optionIcon.Icon; 
            _optionButton.item.mesh.textureOffset = _optionIcon.IconTextureOffset; 
            _optionButton.item.mesh.textureSize = _optionIcon.IconTextureSize; 
            _optionButton.item.mesh.color = _optionIcon.IconTextureColor; 
        }
    }

    
}
