#if MODULE_GUI
using UnityEngine;
using System.Collections.Generic;
using syvelin.Eden;

/// <summary>
/// Controller/View(MVC) for syvelinGui3dEveEditUIPro
/// </summary>
public class syvelinGui3dEveEditUIProController : syvelinIGui3dEveEditUIProController, syvelinIGui3dBaseController
{
	#region Fields
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	private syvelinIGui3dTextProController _componentName;
	private syvelinIGui3dListProController _listIcons;
	private syvelinIGui3dEvePopUpProController _iconsViewerPopUp;
	private syvelinIGui3dImageProController _removeButton;
	private float _zHeight;
    private syvelinGui3dEveEditUIIconProEvent _onChangeIcon;
    private syvelinGui3dEveEditUITextProEvent _onTextChange;
	private syvelinGui3dEveEditUIActionProEvent _onDeleteClicked;
	#endregion
	
	#region Properties
		#region Public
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
		get { return _base.zHeight + _zHeight; }
	}
		#endregion
	#endregion
	
	#region Methods
		#region Public
	public void Update()
	{
		_base.Update();	
		update_presentation();
	}

	public syvelinGui3dEveEditUIIconProEvent onChangeIcon
	{
		set { _onChangeIcon = value; }
		get { return _onChangeIcon; }
	}
	
    public syvelinGui3dEveEditUITextProEvent onTextChange
    {
        get { return _onTextChange; }
        set { _onTextChange = value; }
    }
	
	public syvelinGui3dEveEditUIActionProEvent onDeleteClicked
	{
		set { _onDeleteClicked = value;}
		get { return _onDeleteClicked; }
	}
	
	public bool disableRemoveButton
	{
		get { return !_removeButton.item.isActive; }
		set { _removeButton.item.isActive = !value; }
	}
		#endregion
		
		#region Unity Methods
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
		_base.onAwake(behaviour);
		
		_base.onGfxStateCallback += onGfxState;
		_base.item.mesh.texture = null;
		_base.item.mesh.color = Color.black;
		_base.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			GameObject.Destroy(this.item.gameObject);
		};
		
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;
		
		text.anchor = TextAnchor.MiddleLeft;
		text.text = string.Empty;
		text.Update();
		
		// Factory
		_componentName = syvelin.Unity.Gui.System.CreateText();
		_componentName.item.name = "_componentName";
        _componentName.editable = true;
		_componentName.item.transform.parent = _base.item.transform;
		_componentName.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _componentName.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_componentName.text.text = "Component name";
		_componentName.text.anchor = TextAnchor.MiddleCenter;
        _componentName.onKeyboardCallback += delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {
            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
            {
                if (_onTextChange != null)
                {
                    _onTextChange(this, _componentName.text.text);
                }
            }            
        };
		
		_listIcons = syvelin.Unity.Gui.System.CreateList();
		_listIcons.item.name = "_listIcons";
		_listIcons.item.transform.parent = _base.item.transform;
		_listIcons.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_listIcons.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_listIcons.horizontal = true;
		_listIcons.scrollBar.item.isActive = false;
		_listIcons.outline = false;
		_listIcons.centerItems = true;
		
		_removeButton = syvelin.Unity.Gui.System.CreateImage();
		_removeButton.item.name = "_removeButton";
		_removeButton.item.transform.parent = _base.item.transform;
		_removeButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_removeButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_removeButton.image = syvelin.Unity.Gui.System.skin.trashTexture;
		_removeButton.imageColor = Color.red;
		_removeButton.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
			if (_onDeleteClicked != null)
				_onDeleteClicked.Invoke(this);
			};
		
		// Remove stupid text
		_removeButton.text.text = string.Empty;
		_removeButton.text.Update();
		
		Vector3 zHeightOffset = Vector3.zero;
		zHeightOffset.z = _base.zHeight + -0.001f;
		_zHeight = zHeightOffset.z;
    }

	/// <summary>
	/// This function is called when the MonoBehaviour will be destroyed.
	/// </summary>
	public void onDestroy()
	{
		// close icon viewer if it's opened
		if (_iconsViewerPopUp != null)
		{
			_iconsViewerPopUp.ClosePopUp();
			_iconsViewerPopUp = null;
		}
		
		// clear children
		_base.onDestroy();
	}
		#endregion
	
		#region Internal Methods	
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int _newLayer = oObj.layer;
		_componentName.item.layer = _newLayer;
		_listIcons.item.layer = _newLayer;
		_componentName.item.layer = _newLayer;
		_removeButton.item.layer = _newLayer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		float _newTransparency = transparency;
		_componentName.item.transparency = _newTransparency;
		_listIcons.item.transparency = _newTransparency;				
		_componentName.item.transparency = _newTransparency;
		_removeButton.item.transparency = _newTransparency;
	}
	
	private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
			
	}
	
	/// <summary>
	/// Updates the presentation.
	/// </summary>
	private void update_presentation()
	{
		setBlur();
		
		float baseHeight = msUtility.CalculateHeightRow();
		if (_listIcons.children.Count > 0)
		{
			// Set up components text item
			_componentName.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow());
			
			// Adjust remove button size
			if (_removeButton.item.isActive)
			{
				// Adjust text to give space for the remove button
				_componentName.item.size = new Vector3(_componentName.item.size.x - _componentName.item.size.y, _componentName.item.size.y);
			}
			_componentName.item.transform.localPosition = new Vector3(0, -(_base.item.size.y / 2 - _componentName.item.size.y), -0.001f);
			_componentName.text.fontSize = msUtility.CalculateFontSize(_componentName.item.size, msUtility.EFontSize.large, 1.5f);
			
			if (_removeButton.item.isActive)
				_componentName.text.offset = new Vector2(_componentName.item.size.y / 2, 0);
			else
				_componentName.text.offset = Vector2.zero;
			_componentName.text.Update();
			
			_componentName.item.mesh.textureSize = new Vector2(1, (float)_componentName.item.size.y / msUtility.CalculateHeightRow());
			
			// Set up remove button
			_removeButton.item.size = new Vector3(_componentName.item.size.y, _componentName.item.size.y);
			_removeButton.item.transform.localPosition = new Vector3(_base.item.size.x - _removeButton.item.size.x, _componentName.item.transform.localPosition.y, - 0.001f);
			_removeButton.item.mesh.textureSize = new Vector2(1, (float)_removeButton.item.size.y / msUtility.CalculateHeightRow());
			_removeButton.item.mesh.Update();
		
			// Set up icons
			_listIcons.item.isActive = true;
			_listIcons.item.size = new Vector3(_base.item.size.x, _componentName.item.size.y);
			_listIcons.item.transform.localPosition = new Vector3((_base.item.size.x - _listIcons.item.size.x) / 2, -_base.item.size.y / 2, -0.001f);
			_listIcons.item.mesh.textureSize = new Vector2(1, (float)_listIcons.item.size.y / msUtility.CalculateHeightRow());
		}
		else
		{
			// Set up components text item
			_componentName.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow() * 2);
			
			// Adjust remove button size
			if (_removeButton.item.isActive)
			{
				// Adjust text to give space for the remove button
				_componentName.item.size = new Vector3(_componentName.item.size.x - _componentName.item.size.y, _componentName.item.size.y);
			}
			_componentName.item.transform.localPosition = new Vector3(0, -(_base.item.size.y / 2 - _componentName.item.size.y), -0.001f);
			_componentName.text.fontSize = msUtility.CalculateFontSize(_componentName.item.size, msUtility.EFontSize.large, 1.5f);
			if (_removeButton.item.isActive)
				_componentName.text.offset = new Vector2(_componentName.item.size.y / 2, 0);
			else
				_componentName.text.offset = Vector2.zero;
			_componentName.text.Update();
			
			_componentName.item.mesh.textureSize = new Vector2(1, (float)_componentName.item.size.y / msUtility.CalculateHeightRow());
			
			// Set up remove button
			_removeButton.item.size = new Vector3(_componentName.item.size.y, _componentName.item.size.y);
			_removeButton.item.transform.localPosition = new Vector3(_base.item.size.x - _removeButton.item.size.x, _componentName.item.transform.localPosition.y, - 0.001f);
			_removeButton.item.mesh.textureSize = new Vector2(1, (float)_removeButton.item.size.y / msUtility.CalculateHeightRow());
			_removeButton.item.mesh.Update();
			
			// Hide icons
			_listIcons.item.isActive = false;
		}
		_listIcons.Update();
		
					// update popup's visual to handle resolution issues
		if (_iconsViewerPopUp != null)
		{
			_iconsViewerPopUp.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
			_iconsViewerPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			_iconsViewerPopUp.item.transform.localPosition = new Vector3(	_iconsViewerPopUp.item.transform.localPosition.x,
																			_iconsViewerPopUp.item.transform.localPosition.y,
																			_base.item.transform.localPosition.z - 0.01f);
		}
	}
	#endregion
	#endregion
	#region Public methods
	public void SetIcons(List<syvelin.Eden.SceneGraph.Icon> icons)
	{
		// Clean list
		if (_listIcons.children.Count > 0)
			_listIcons.RemoveAllItems(true);
		
		// Create icon buttons
		if (icons != null && icons.Count > 0)
		{
			// Load icons
			for (int i = 0; i < icons.Count; ++i)
			{
				syvelinIGui3dEveIconProController _iconBtn = msFactory.CreateIcon(icons[i].name,
																			msUtility.eve_model.Resources.GetTexture2D(icons[i].srcId),
																			new Vector2(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
																			new Vector2(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
																			new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a),
																			null,
																			Vector2.one,
																			Vector2.zero,
																			Color.clear,
																			i);
				// setting spcial params to customize icons in this view
				_iconBtn.text.text = string.Empty;
				_iconBtn.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
				_iconBtn.withoutBackgroud = true;
				_iconBtn.text.Update();
				_iconBtn.isTimerMode = true;
				_iconBtn.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
				// over going action, it will change the icon of the button
				_iconBtn.item.selectionCallbacks.onClickedCallback += delegate
				{
					_iconsViewerPopUp = msFactory.CreatePopUp();
					_iconsViewerPopUp.item.name = "_iconsViewerPopUp";
					_iconsViewerPopUp.Update();
					_iconsViewerPopUp.title = _componentName.text.text;
					_iconsViewerPopUp.oneItem = true;
					_iconsViewerPopUp.iconColor = _iconBtn.icon.IconTextureColor;
					_iconsViewerPopUp.iconTexture = _iconBtn.icon.Icon;
					_iconsViewerPopUp.iconTextureSize = _iconBtn.icon.IconTextureSize;
					_iconsViewerPopUp.iconTextureOffset = _iconBtn.icon.IconTextureOffset;
					_iconsViewerPopUp.closeOnClick = false;
					
					// creating icon's viewer
					syvelinIGui3dEveIconsViewerProController _iconsViewer = msFactory.CreateIconsViewer();
					_iconsViewer.item.name = "_iconsViewer";
					_iconsViewer.Update();
					_iconsViewerPopUp.list.AddItem(_iconsViewer);
					_iconsViewer.showId();
					_iconsViewerPopUp.Update();
					//registering callbacks
					_iconsViewer.onIconSelected += delegate(syvelinIGui3dEveIconsViewerProController sender, string newSrcID, Vector3 size, Vector3 position, Vector3 mapSize, int id)
					{
						syvelin.Eden.SceneGraph.Icon _icon = new syvelin.Eden.SceneGraph.Icon();
						
						_icon.srcId = newSrcID;
						_icon.size = new syvelin.Eden.SceneGraph.SizePx();
							_icon.size.w = (int)size.x;
							_icon.size.h = (int)size.y;
						_icon.position = new syvelin.Eden.SceneGraph.PositionPx();
							_icon.position.x = (int)position.x;
							_icon.position.y = (int)position.y;
						_icon.canvasSize = new syvelin.Eden.SceneGraph.SizePx();
							_icon.canvasSize.w = (int)mapSize.x;
							_icon.canvasSize.h = (int)mapSize.y;
						
						syvelin.Eden.SceneGraph.Icon.ComputeTextureTransform(_icon);
						// Creating new icon for the button
						IconModel _newIcon = new IconModel();
						_newIcon.Icon = msUtility.eve_model.Resources.GetTexture2D(newSrcID);
						_newIcon.IconTextureSize = new Vector3(_icon.textureTransform.size[0], _icon.textureTransform.size[1]);
						_newIcon.IconTextureOffset = new Vector3(_icon.textureTransform.offset[0], _icon.textureTransform.offset[1]);
						_newIcon.IconTextureColor = _iconBtn.icon.IconTextureColor;
						_newIcon.IconSelected = _iconBtn.icon.IconSelected;
						_newIcon.IconSelectedTextureSize = _iconBtn.icon.IconSelectedTextureSize;
						_newIcon.IconSelectedTextureOffset = _iconBtn.icon.IconSelectedTextureOffset;
						_newIcon.IconSelectedTextureColor = _iconBtn.icon.IconSelectedTextureColor;
						
						_iconBtn.icon = _newIcon;
						// hiding this popup
						_iconsViewerPopUp.ClosePopUp();
						// updating icon button
						_iconBtn.Update();
						
						if (_onChangeIcon != null)
						{
							_onChangeIcon.Invoke(this, _icon, _iconBtn.iconID);
						}
					};
					// stacking action on unit layer.
					syvelin.Unity.Gui.System.ShowLayerPopUp(_iconsViewerPopUp);
					// assigning handlers to handle icon's viewer mode.
					_iconsViewerPopUp.onClickBack = delegate(syvelinIGui3dEvePopUpProController sender)
					{
						if (_iconsViewer.isInIdView == false)
						{
							_iconsViewer.showId();
						}
						else
						{
							sender.ClosePopUp();
						}
					};
					// closing origin after closed icon's viewer or after selected icon.
					_iconsViewerPopUp.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController sender)
					{
						syvelin.Unity.Gui.System.HideLayerPopUp();
						_iconsViewerPopUp = null;
					};
					update_presentation();
				};
				_listIcons.AddItem(_iconBtn);
				_iconBtn.Update();
			}
		}
		update_presentation();
	}
	public void SetText(string text)
	{
		_componentName.text.text = text;
		_componentName.text.Update();
	}
	#endregion
	#region Private Methods
	private void setBlur()
	{
		if (msUtility.useFX)
		{
			// test a blur texture
			int _layer = 0;
			RenderTexture _texture = null;
			Vector2 _offset = Vector2.zero;
			Vector2 _bluredTextureSize = Vector2.zero;
			if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out _layer, out _texture, out _offset, out _bluredTextureSize))
			{
				_base.item.layer = _layer;
				
				_base.item.mesh.textureRender = _texture;
				_base.item.mesh.textureOffset = _offset;
				_base.item.mesh.textureSize = _bluredTextureSize;
			}
			_base.item.mesh.color = Color.white;
			_base.text.color = Color.black;
			_base.text.Update();
		}
		else
		{
			_base.item.mesh.color = new Color(0, 0, 0, (float)0.8);
			_base.text.Update();
		}
	}
	#endregion
}
#endif
