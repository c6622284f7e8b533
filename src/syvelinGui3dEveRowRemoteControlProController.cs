using System.Collections.Generic;
using UnityEngine;
using syvelin;

/*!
@brief This class, implements the \ref syvelinIGui3dEveRowRemoteControlProController and
holds the underlying syvelinGui3dEveRowProController and a remote control button.
@details This class is not aware of the MonoBehavior system. Its a pure 'C#' class which is composed of a
syvelinGui3dEveRowProController.
*/
public class syvelinGui3dEveRowRemoteControlProController : syvelinIGui3dEveRowRemoteControlProController, syvelinIGui3dBaseController
{  
    /*!
       * @brief The remote control \ref syvelinIGui3dButtonProController "syvelinGui3dButtonProController".
       */
    private syvelinIGui3dButtonProController _remoteButton;
    private syvelinGui3dEveRemoteControlRowProEvent _onRemoteControlPopUpClick;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    private bool _isDisable;
    private bool _isHide;
    private bool _isTimerMode;
    private float _zHeight;
    //---

    static syvelinGui3dButtonProGfxEvent gfxStateEvent;

    /// <summary>
    /// This default icon stays in place until SetIcon supplies another.
    /// </summary>
    IconModel iconRemoteControl = new IconModel();

    
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();


    public syvelinGui3dEveRemoteControlRowProEvent onRemoteControlPopUpClick { get { return _onRemoteControlPopUpClick; } set { _onRemoteControlPopUpClick = value; } }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }
    public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
    public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
    public bool isDisable { get { return _isDisable; } set { _isDisable = value; } }
    public bool isHide { get { return _isHide; } set { _isHide = value; } }
    public bool isTimerMode { get { return _isTimerMode; } set { _isTimerMode = value; } }

    /*!
       * @brief This method is used to return the \ref syvelinGui3dEveRowProController "syvelinGui3dEveRowProController".
       * that is providing the underlying functionality for this class.
       */
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }

    /*!
       * @brief This method is used to return the underlying 'Gui' item.
       */
    public syvelinIGui3dItem item { get { return _baseItem.item; } }

    /*!
       * @brief This method is used to return the text of the underlying 'Gui' object.
       */
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }


    
    /*!
        * @brief Holds the 'Gui' object z height.
        */
    public float zHeight { get { return _zHeight; } }

    

    /*!
		 * @brief This method is called from the syvelinGui3dEveRemoteControlRowPro.
		 */
    public void Update()
    {
        update_presentation();
    }


    /*!
      * @brief This method is called from the MonoBehavior AWAKE method.
      * @details Used to perform any initialisation that must be
      * carried out after the program thread has resumed, for example to obtain
      * any required resources.
      */
    public void onAwake(MonoBehaviour behaviour)
	{
		//---		
		_baseItem.onAwake(behaviour);
		//---

		//---
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
		//---

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f);

        // to avoid overlapping of _base.item & text
        Vector3 this_offset = new Vector3(0, 0, -0.001f);


        // Parenting under the row item makes the button move with the row.
        _remoteButton = syvelin.Unity.Gui.System.CreateButton();
        _remoteButton.item.gameObject.transform.parent = _baseItem.item.transform;
        // Keeps the button's x and y and moves it 1mm along negative z so it does not overlap the
        // row.
        _remoteButton.item.gameObject.transform.localPosition = new Vector3(_remoteButton.item.gameObject.transform.localPosition.x, _remoteButton.item.gameObject.transform.localPosition.y, this_offset.z);
        _remoteButton.text.text = string.Empty;
        _remoteButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
        _remoteButton.item.mesh.color = Color.white;
        _remoteButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };

        // _isTimerMode is read at click time. Normally the popup callback gets this row, and in
        // timer mode the component callback fires instead. A missing callback makes the click do
        // nothing.
        _remoteButton.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (!_isTimerMode)
            {
                if (_onRemoteControlPopUpClick != null)
                {
                    _onRemoteControlPopUpClick(this);
                }
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        // The row's z height is the button's 1mm offset.
        _zHeight = this_offset.z;
    }


    /*!
      * @brief This method is called from the MonoBehavior ON DESTROY method.      
      */
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}


    /*!
      * @brief This method is called from the syvelinItem when a screen size change event is detected.
      */
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}


	
	/// <summary>
	/// Keeps the row item and the remote button on the layer of the object that changed.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;

		// notify costituents !. i.e. items or widget associated with this...
		_baseItem.item.layer = layer;
        _remoteButton.item.layer = layer;
	}


    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }


    void onTransparencyChanged(float transparency)
	{
        // The chained assignment gives the row item and the button the same transparency.
        _remoteButton.item.transparency = _baseItem.item.transparency = transparency;      
    }
 

    /*!
	 * @brief This method is called to update the underlying 'Gui' object presentation.
	 */
    void update_presentation()
    {
        Vector3 containerSize;

        // Layout depends on the row item's visual style. Other styles leave the button as it is
        // before the base row updates.
        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    containerSize = _baseItem.item.size;

                    _remoteButton.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    // Right-aligns the button and centres it vertically, so a (10, 4) row with a
                    // (2, 2) button places it at (8, -1, -0.001).
                    _remoteButton.item.gameObject.transform.localPosition = new Vector3(containerSize.x - _remoteButton.item.size.x, -containerSize.y / 2.0f + _remoteButton.item.size.y / 2.0f, -0.001f);
                    // The image fills 75% of the button.
                    _remoteButton.item.mesh.scale = msUtility.CalculateScale(_remoteButton.item.size, 0.75f);
                    _remoteButton.item.mesh.Update();

                    // The text offset and the button width are reserved against the row width when
                    // the text overflow scale is computed.
                    List<float> widths = new List<float>();
                    widths.Add(_baseItem.text.offset.x);
                    widths.Add(_remoteButton.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(widths, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    containerSize = _baseItem.item.size;

                    _remoteButton.item.size = (Vector3)containerSize;
                    // The button fills the whole item, so this position works out to (0, 0,
                    // -0.001).
                    _remoteButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _remoteButton.item.size.x) / 2.0f, -(containerSize.y - _remoteButton.item.size.y) / 2.0f, -0.001f);
                    _remoteButton.item.mesh.scale = msUtility.CalculateScale(_remoteButton.item.size, 0.75f);
                    _remoteButton.item.mesh.Update();
                }
                break;

            default: break;
        }

        // This must be here...
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        // Runs after the button is laid out and, for RowStyle, after overflowScale is set.
        _baseItem.Update();
    }


    public void SetIcon(IconModel icon)
    {
        // A null icon is ignored and the current look is kept. Otherwise the button text is
        // cleared so only the icon shows.
        if (icon != null)
        {
            iconRemoteControl = icon;

            _remoteButton.item.mesh.texture = iconRemoteControl.Icon;
            _remoteButton.item.mesh.textureSize = iconRemoteControl.IconTextureSize;
            _remoteButton.item.mesh.textureOffset = iconRemoteControl.IconTextureOffset;
            _remoteButton.item.mesh.color = iconRemoteControl.IconTextureColor;
            _remoteButton.text.text = string.Empty;
            _remoteButton.text.Update();
        }
    }
}
