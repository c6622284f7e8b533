using UnityEngine;
using syvelin;

/*!
@brief This class, implements the \ref syvelinIGui3dEveRemoteControlButtonProController and
holds the underlying syvelinGui3dButtonProController and syvelinIGui3dImageProController.
@details This class is not aware of the MonoBehavior system. Its a pure 'C#' class which is composed of a
syvelinGui3dButtonProController.
*/
public class syvelinGui3dEveRemoteControlButtonProController : syvelinIGui3dEveRemoteControlButtonProController, syvelinIGui3dBaseController
{
    /*!
       * @brief Icon controller.
       * @details holds the image controller.
       */
    private syvelinIGui3dImageProController _icon;

	/*!
		 * @brief Min width property value.
		 */
	private float _minWidth;

	/*!
	 * @brief On clicked callback property value.
	 */
	private syvelinGui3dEveRemoteControlButtonProEvent _onClickedCallback;

	/*!
		 * @brief On up callback property value.
		 */
	private syvelinGui3dEveRemoteControlButtonProEvent _onUpCallback;

	/*!
	 * @brief On down callback property value.
	 */
	private syvelinGui3dEveRemoteControlButtonProEvent _onDownCallback;

    private Texture2D _icon2;

    private Texture2D _iconTexture;

    private bool _isPulse;

    private bool _switchState;

    private float _zHeight;

    /*!
     * @brief The uderlying \ref syvelinIGui3dButtonProController "syvelinGui3dButtonProController"
     * that is providing the underlying functionality for this class.
     */
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();


	int id = -1;
    Vector3 _iconTextureSize2 = Vector3.zero;
    Vector3 _iconTextureOffset2 = Vector3.zero;
    Vector3 _iconTextureSize = Vector3.zero;
    Vector3 _iconTextureOffset = Vector3.zero;
    Color32 _iconColor2 = new Color32(0, 0, 0, 0);
    Color32 _iconColor = new Color32(0, 0, 0, 0);

    /*!
       * @brief This method is used to return the \ref syvelinIGui3dButtonProController "syvelinGui3dButtonProController"
       * that is providing the underlying functionality for this class.
       */
    public syvelinIGui3dButtonProController button { get { return _base; } }


    /*!
		 * @brief This method is used to return the \ref syvelinIGui3dImageProController.
		 */
	public syvelinIGui3dImageProController icon { get { return _icon; } }


    /*!
		 * @brief This method is a property that returns and sets the min width value of the underlying 'Gui' object.
		 */
	public float minWidth { get { return _minWidth; } set { _minWidth = value; } }


    /*!
       * @brief This method is used to return the id of the underlying 'Gui' object.
       */
    public int ID { get { return id; } set { id = value; } }

	/*!
		 * @brief This method is a property that returns and sets a callback function that will be called when the 'Gui' object processing click event.
		 */
	public syvelinGui3dEveRemoteControlButtonProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }


    /*!
		 * @brief This method is a property that returns and sets a callback function that will be called when the 'Gui' object processing up event.
		 */
	public syvelinGui3dEveRemoteControlButtonProEvent onUpCallback { get { return _onUpCallback; } set { _onUpCallback = value; } }

	/*!
		 * @brief This method is a property that returns and sets a callback function that will be called when the 'Gui' object processing down event.
		 */
	public syvelinGui3dEveRemoteControlButtonProEvent onDownCallback { get { return _onDownCallback; } set { _onDownCallback = value; } }

    public Texture2D icon2
    {
        get { return _icon2; }
        set { _icon2 = value; }
    }

    public Vector3 iconTextureSize2
    {
        get { return _iconTextureSize2; }
        set { _iconTextureSize2 = value; }
    }

    public Vector3 iconTextureOffset2
    {
        get { return _iconTextureOffset2; }
        set { _iconTextureOffset2 = value; }
    }

    public Vector3 iconTextureSize
    {
        get { return icon.imageTextureSize; }
        set { icon.imageTextureSize = value; _iconTextureSize = value;}
    }

    public Vector3 iconTextureOffset
    {
        get { return icon.imageTextureOffset; }
        set { icon.imageTextureOffset = value; _iconTextureOffset = value; }
    }

    public Color32 iconColor2
    {
        get { return _iconColor2; }
        set { _iconColor2 = value; }
    }

    public bool isPulse
    {
        get { return _isPulse; }
        set { _isPulse = value; }
    }



    public syvelinIGui3dItem item { get { return _base.item; } }


    public syvelinIGui3dMeshText text { get { return _base.text; } }


    /*!
     * @brief Holds the 'Gui' object z height.
     */
    public float zHeight { get { return _base.zHeight + _zHeight; } }


    /*!
		 * @brief This method is called from the syvelinGui3dEveRemoteControlButtonPro.
		 */
    public void Update()
    {
        _base.Update();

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
		_base.onAwake(behaviour);

		//---
		_base.onGfxStateCallback += onGfxState;
		//---

		_base.text.text = "text";
		_base.text.Update();
		_base.item.mesh.texture = null;
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_base.item.mesh.Update();

		_base.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
		{
            if (!_isPulse)
		    {
                if (_switchState)
                {
                    if (icon2 != null)
                    {
                        icon.image = _iconTexture;
                        icon.imageColor = _iconColor;
                        icon.imageTextureOffset = _iconTextureOffset;
                        icon.imageTextureSize = _iconTextureSize;
                    }
                }
                else
                {
                    if (icon2 != null)
                    {
                        _iconTexture = _icon.image as Texture2D;
                        _iconColor = _icon.imageColor;
                        _iconTextureOffset = _icon.imageTextureOffset;
                        _iconTextureSize = _icon.imageTextureSize;
                        _icon.image = _icon2;
                        _icon.imageColor = _iconColor2;
                        _icon.imageTextureOffset = _iconTextureOffset2;
                        _icon.imageTextureSize = _iconTextureSize2;
                    }
                }
                _switchState = !_switchState;
		    }

            //---
			if (_onClickedCallback != null)
			{
				_onClickedCallback(this);
			}
			//---             
        };

		_base.onDownCallback += (syvelinIGui3dButtonProController sender) =>
		{
            if (_isPulse)
            {
                if (icon2 != null)
                {
                    _iconTexture = _icon.image as Texture2D;
                    _iconColor = _icon.imageColor;
                    _iconTextureOffset = _icon.imageTextureOffset;
                    _iconTextureSize = _icon.imageTextureSize;
                    _icon.image = _icon2;
                    _icon.imageColor = _iconColor2;
                    _icon.imageTextureOffset = _iconTextureOffset2;
                    _icon.imageTextureSize = _iconTextureSize2;
                }
            }
			//---
			if (_onDownCallback != null)
			{
				_onDownCallback(this);
			}
			//---            
        };

        _base.onUpCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (_isPulse)
            {
                if (icon2 != null)
                {
                    icon.image = _iconTexture;
                    icon.imageColor = _iconColor;
                    icon.imageTextureOffset = _iconTextureOffset;
                    icon.imageTextureSize = _iconTextureSize;
                }
            }
            //---
			if (_onUpCallback != null)
			{
				_onUpCallback(this);
			}
			//---            
        };



		//---
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;
		//---

        // to avoid overlapping of _base.item & text & icon
        Vector3 this_offset = Vector3.zero;
        this_offset.z = _base.zHeight + (-0.001f);

        _icon = syvelin.Unity.Gui.System.CreateImage();
        _icon.item.transform.parent = _base.item.transform;
        _icon.item.name = "_icon";
        _icon.text.text = string.Empty;
        _icon.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _icon.text.Update();
        _icon.item.mesh.texture = null;
        _icon.item.mesh.color = new Color(0, 0, 0, 0);
        _icon.image = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _icon.letterBox = true;
        _icon.item.isInteractive = false;
        _icon.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
		{
            if (_onClickedCallback != null)
            {
                _onClickedCallback(this);
            }
        };

        _zHeight = this_offset.z;
    }


    /*!
		 * @brief This method is called from the MonoBehavior ON DESTROY method.
		 */
    public void onDestroy()
	{
		_base.onDestroy();
	}


    /*!
		 * @brief This method is called from the syvelinItem when a screen size change event is detected.
		 */
    void onScreenChanged(float w, float h)
	{
		update_presentation();
	}


	
    void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;

		// notify costituents !. i.e. items or widget associated with this...
		_base.item.layer = layer;
        _icon.item.layer = layer;
	}

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }


    void onTransparencyChanged(float transparency)
	{
        _icon.item.transparency = _base.item.transparency = transparency;
    }


    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }


    /*!
	 * @brief This method is called to update the underlying 'Gui' object presentation.
	 */
    void update_presentation()
    {
		//---
        // Custom Code !!
        //---
        float dim = _base.item.size.y;
        _icon.item.size = new Vector3(dim, dim);
        _icon.item.transform.localPosition = new Vector3(0, 0, _base.item.transform.localPosition.z - 0.001f);
        if (_icon.image == null)
        {
            _icon.imageColor = new Color(0, 0, 0, 0);
            _base.text.offset = new Vector3(0, 0);
            _base.text.anchor = TextAnchor.MiddleCenter;
            dim = 0;
        }
        else
        {
            _base.text.offset = new Vector3(_icon.item.size.x, 0);
            _base.text.anchor = TextAnchor.MiddleLeft;
        }
        _base.text.Update();

        float threeColumns;

        if (_base.text.text == string.Empty)
        {
            dim = _base.item.size.y;
            threeColumns = dim + _base.text.textBounds.size.x;
            if (threeColumns < _minWidth)
            {
                _base.item.size = new Vector3(_minWidth, _base.item.size.y);
            }
            else
            {
                _base.item.size = new Vector3(threeColumns, _base.item.size.y);
            }
            // center icon
            _icon.item.transform.localPosition = new Vector3((_base.item.size.x - _icon.item.size.x) / 2.0f,
                                                             _icon.item.transform.localPosition.y,
                                                             _icon.item.transform.localPosition.z);
        }
        else
        {
            dim = _base.item.size.y;
            threeColumns = dim + _base.text.textBounds.size.x +0.05f;
            if (threeColumns < _minWidth)
            {
                _base.item.size = new Vector3(_minWidth, _base.item.size.y);
            }
            else
            {
                _base.item.size = new Vector3(threeColumns, _base.item.size.y);
            }
        }

        float pixelOffsetX = (1.0f * syvelin.Unity.Gui.System.mainCamera.pixelSize.x);
        float pixelOffsetY = (2.0f * syvelin.Unity.Gui.System.mainCamera.pixelSize.x);

        float x = 1.0f - (pixelOffsetX / _base.item.size.x);
        float y = 1.0f - (pixelOffsetY / _base.item.size.y);

        _base.item.mesh.scale = new Vector3(x, y);
        
        //---
        _base.item.mesh.Update();
        //---
    }
}
