using UnityEngine;
using System.Collections.Generic;
using syvelin.Unity.Gui;
using syvelin.Unity;
		
public class syvelinGui3dEveMapNavigatorProController : syvelinIGui3dEveMapNavigatorProController, syvelinIGui3dBaseController
{
	/// <summary>The syvelinComponent base.</summary>
	private	syvelinGui3dButtonProController						_base					= new syvelinGui3dButtonProController();
	/// <summary>The vertical list controller.</summary>
	private syvelinIGui3dListProController						_verticalList;
	/// <summary>The horizontal list controller.</summary>
	private syvelinIGui3dListProController						_horizontalList;
	/// <summary>The home button icon controller.</summary>
	private syvelinIGui3dImageProController 					_homeButton;
	/// <summary>The zoomable container controller.</summary>
	private syvelinIGui3dEveZoomableButtonProController  		_zoomableContainer;
	/// <summary>Indicates if is active the main view.</summary>
	private	bool											_isInMainView			= false;
	/// <summary>Indicates if is active the hide animation.</summary>
	private bool 											_isHide					= false;
	/// <summary>Indicates if is active the show animation.</summary>
	private bool 											isOnAnimation			= false;
	/// <summary>Indicates if is active the show/hide animation on the vertical list.</summary>
	private bool 											isOnVerticalListAnimation			= false;
	/// <summary>Indicates if is hide vertical list.</summary>
	private bool 											_isHideVerticalList		= true;
	/// <summary>Z-Height of this item.</summary>
	private float 											_zHeight				= 0f;

	/// <summary>The last main icon clicked.</summary>
	private int												_lastMainIconClicked	= -1;
	/// <summary>The last tab icon clicked.</summary>
	private int												_lastTabIconClicked		= -1;
	/// <summary>The main bar width.</summary>
	private float											_mainBarWidth			= 0.27f;
	/// <summary>The tab bar height.</summary>
	private float											_tabBarHeight			= 0.27f;
	/// <summary>The main bar font size.</summary>
	private float											_mainBarFontSize		= -1f;
	/// <summary>The Tab Image Background.</summary>
	private Texture2D   									_tabImage 				= null;
	
	/// <summary>Indicates if the zoomable area is movable.</summary>
	private bool 											_isZoomableAreaGesturable= true;

	/// <summary>The zoomable area size.</summary>
	private Vector2											_zoomableAreaSize= Vector2.zero;
	/// <summary>The bars color.</summary>
	private Color32											_barsColor		=(Color32)Color.clear;
	/// <summary>The background color.</summary>
	private Color32											_backgroundColor=(Color32)Color.clear;

	/// <summary>Callback when Exit-Event is launched.</summary>
	private syvelinIGui3dEveMapNavigatorProEvent				_onExitIconClicked;
	/// <summary>Callback when End-Animation is proceded.</summary>
	private syvelinIGui3dEveMapNavigatorAnimationProEvent		_onEndAnimation;
	/// <summary>Callback when Start-Animation is proceded.</summary>
	private syvelinIGui3dEveMapNavigatorAnimationProEvent		_onStartAnimation;
	/// <summary>Callback when Long-Down-Home-Event is launched.</summary>
	private syvelinIGui3dEveMapNavigatorProEvent				_onLongDownHome;
	/// <summary>Callback when Click-Home-Event is launched.</summary>
	private syvelinIGui3dEveMapNavigatorProEvent 				_onClickHome;
	/// <summary>Callback when Hide-LogoutIcon-Event is launched.</summary>
	private syvelinIGui3dEveMapNavigatorAnimationProEvent		_onHideLogoutIcon;
	/// <summary>Callback when Clean-Event is launched.</summary>
	private syvelinIGui3dEveMapNavigatorCleanProEvent			_onClean;
	
	/// <summary> The main bar position.</summary>
	private EMainBarPosition 								_mainBarPosition;
	
	/// <summary> The tab bar position.</summary>
	private ETabBarPosition 								_tabBarPosition = ETabBarPosition.Down;

	#region Getter and Setter
	/// <summary>Gets a value indicating whether this is hide.</summary>
	/// <value>True if this is hide, false if not.</value>
	public bool isHide
	{
		get
		{
			return _isHide;
		}
	}
	/// <summary>Gets the item..</summary>
	/// <value>The item.</value>
	public syvelinIGui3dItem item
	{
		get
		{
			return _base.item;
		}
	}
	/// <summary>Gets the text.</summary>
	/// <value>The text.</value>
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _base.text;
		}
	}
	/// <summary>Gets the z height.</summary>
	/// <value>The z height.</value>
	public float	zHeight
	{
		get
		{
			return _base.zHeight + _zHeight;
		}
	}
	/// <summary>Gets or sets the label and update the gui item.</summary>
	/// <value>The label.</value>
	public string label
	{
		set
		{
			_base.text.text = value;
		}
		get
		{
			return _base.text.text;
		}
	}
	/// <summary>Tells this instance to update.</summary>
	public void Update()
	{
		_base.Update();
		
		update_presentation();
	}
	/// <summary>Gets or sets the last main icon clicked.</summary>
	public int lastMainIconClicked
	{
		set
		{
			_lastMainIconClicked = value;
			
			if(_verticalList!=null && _verticalList.children.Count>0)
			{
				foreach(syvelinIGui3dEveIconProController item in _verticalList.children)
				{
					item.setIconState(false);
				}
				
				foreach(syvelinIGui3dEveIconProController item in _verticalList.children)
				{
					if(item.iconID == _lastMainIconClicked)
					{
						item.setIconState(true);
					}
					
				}
			}
		}
		get
		{
			return _lastMainIconClicked;
		}
	}
	/// <summary>Gets or sets the last tab icon clicked.</summary>
	public int lastTabIconClicked
	{
		set
		{
			_lastTabIconClicked = value;
			
			if(_horizontalList!=null && _horizontalList.children.Count>0)
			{
				foreach(syvelinIGui3dEveIconProController item in _horizontalList.children)
				{
					item.setIconState(false);
				}
				
				foreach(syvelinIGui3dEveIconProController item in _horizontalList.children)
				{
					if(item.iconID == _lastTabIconClicked)
					{
						item.setIconState(true);
					}
					
				}
			}
		}
		get
		{
			return _lastTabIconClicked;
		}
	}
	/// <summary>Gets or sets the main bar width.</summary>
	/// <value>The main bar width.</value>
	public float mainBarWidth
	{
		set
		{
			_mainBarWidth = value;
		}
		get
		{
			return _mainBarWidth;
		}
	}
	/// <summary>Gets or sets the tab bar height.</summary>
	/// <value>The tab bar height.</value>
	public float tabBarHeight
	{
		set
		{
			_tabBarHeight = value;
		}
		get
		{
			return _tabBarHeight;
		}
	}
	/// <summary>Gets or sets the size of the main bar font.</summary>
	/// <value>The size of the main bar font.</value>
	public float mainBarFontSize
	{
		set
		{
			_mainBarFontSize = value;
		}
		get
		{
			return _mainBarFontSize;
		}
	}
	/// <summary>Gets or sets if the zoomable area is movable.</summary>
	/// <value>Indicates if the zoomable area is movable.</value>
	public bool	 isZoomableAreaGesturable
	{
		set
		{
			_zoomableContainer.isZoomableAreaGesturable = value;
		}
		get
		{
			return _zoomableContainer.isZoomableAreaGesturable;
		}
	}
	/// <summary>Gets a value indicating whether this is in main view.</summary>
	/// <value>True if this is in main view, false if not.</value>
	public bool isInMainView
	{
		get
		{
			return _isInMainView;
		}
	}
	/// <summary>Gets or sets the size of the zoomable area.</summary>
	/// <value>The width and heigth of the zoomable area.</value>
	public Vector2 zoomableAreaSize
	{
		set
		{
			_zoomableAreaSize = value;
		}
		get
		{
			return _zoomableAreaSize;
		}
	}
	/// <summary>Gets or sets the bars color.</summary>
	/// <value>The background of the bars color.</value>
	public Color32	 barsColor
	{
		set
		{
			_barsColor = value;
		}
		get
		{
			return _barsColor;
		}
	}
	/// <summary>Gets or sets the background color.</summary>
	/// <value>The background color.</value>
	public Color32	 backgroundColor
	{
		set
		{
			_backgroundColor = value;
		}
		get
		{
			return _backgroundColor;
		}
	}
	
	/// <summary>Gets or sets the background image.</summary>
	/// <value>The background image.</value>
	public Texture2D tabImage
	{
		set
		{
			_tabImage = value;
			_zoomableContainer.backgroundImage = _tabImage;
		}
		get
		{
			return _tabImage;
		}
	}

	/// <summary>Gets or sets the on exit icon clicked.</summary>
	public syvelinIGui3dEveMapNavigatorProEvent onExitIconClicked
	{
		set
		{
			_onExitIconClicked = value;
		}
		get
		{
			return _onExitIconClicked;
		}
	}
	/// <summary>Gets or sets the on end animation.</summary>
	public syvelinIGui3dEveMapNavigatorAnimationProEvent onEndAnimation
	{
		set
		{
			_onEndAnimation = value;
		}
		get
		{
			return _onEndAnimation;
		}
	}
	/// <summary>Gets or sets the on start animation.</summary>
	public syvelinIGui3dEveMapNavigatorAnimationProEvent onStartAnimation
	{
		set
		{
			_onStartAnimation = value;
		}
		get
		{
			return _onStartAnimation;
		}
	}
	/// <summary>Gets or sets the on long down home.</summary>
	public syvelinIGui3dEveMapNavigatorProEvent onLongDownHome
	{
		set
		{
			_onLongDownHome = value;
		}
		get
		{
			return _onLongDownHome;
		}
	}
	/// <summary>Gets or sets the on click home.</summary>
	public syvelinIGui3dEveMapNavigatorProEvent onClickHome
	{
		set
		{
			_onClickHome = value;
		}
		get
		{
			return _onClickHome;
		}
	}
	/// <summary>Gets or sets the on hide icon logout.</summary>
	public syvelinIGui3dEveMapNavigatorAnimationProEvent onHideLogoutIcon
	{
		set
		{
			_onHideLogoutIcon = value;
		}
		get
		{
			return _onHideLogoutIcon;
		}
	}
	/// <summary>Gets or sets the on clean.</summary>
	public syvelinIGui3dEveMapNavigatorCleanProEvent onClean
	{
		set
		{
			_onClean = value;
		}
		get
		{
			return _onClean;
		}
	}

	/// <summary>Gets or sets the position of the main bar.</summary>
	public EMainBarPosition mainBarPosition
	{
		set
		{
			_mainBarPosition = value;
		}
		get
		{
			return _mainBarPosition;
		}
	}
	/// <summary>Gets or sets the position of the tab bar.</summary>
	public ETabBarPosition tabBarPosition
	{
		set
		{
			_tabBarPosition = value;
		}
		get
		{
			return _tabBarPosition;
		}
	}
	/// <summary>Gets the home button.</summary>
	/// <value>The  button of the home.</value>
	public syvelinIGui3dImageProController homeButton 
	{
		get
		{
			return _homeButton; 
		}
	}
	#endregion
					
	#region Public Methods
	/// <summary>Called when the syvelinComponent is awake.</summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		_base.onAwake(behaviour);
		
		_base.onGfxStateCallback	+= new syvelinGui3dButtonProGfxEvent(onGfxState);
		item.onScreenChangedCallback+= new syvelinOnScreenChangedCallback(onScreenChanged);
		item.onLayerChangedCallback	+= new syvelinOnLayerChangedCallback(onLayerChanged);
		item.onSizeChangedCallback	+= new syvelinOnSizeChangedCallback(onSizeChanged);
		item.onTransparencyCallback	+= new syvelinOnTransparencyCallback(onTransparencyChanged);
		
		// initialize this text.
		text.text = string.Empty;
		text.Update();

		// initialize this mesh.
		item.mesh.color		= Color.white;
		item.mesh.texture	= null;
		item.mesh.Update();
		
		Vector3	zPosition = Vector3.zero;
		zPosition.z	= _base.zHeight + (0f - 1f/1000f); // -1/1000 is the distance to 0.
		
		
		// Create the VERTICAL LIST
		_verticalList = syvelin.Unity.Gui.System.CreateList();
		_verticalList.item.transform.parent		= _base.item.transform;
		_verticalList.item.name					= "_verticalList";
		_verticalList.horizontal				= false;
		_verticalList.scrollBar.item.isActive	= false;
		_verticalList.outline					= false;
		_verticalList.centerItems				= true;
		_verticalList.item.mesh.color			= new Color32(0,0,0,255);
		_verticalList.item.mesh.texture			= null;

		// Create the HORIZONTAL LIST
		_horizontalList = syvelin.Unity.Gui.System.CreateList();
		_horizontalList.item.transform.parent	= _base.item.transform;
		_horizontalList.item.name				= "_horizontalList";
		_horizontalList.horizontal				= true;
		_horizontalList.scrollBar.item.isActive	= false;
		_horizontalList.outline					= false;
		_horizontalList.centerItems				= true;
		_horizontalList.item.mesh.color			= new Color32(0,0,0,255);
		_horizontalList.item.mesh.texture			= null;

		// Create the HOME BUTTON
		_homeButton = syvelin.Unity.Gui.System.CreateImage();
		_homeButton.item.transform.parent	= _base.item.transform;
		_homeButton.item.transparency		= 0.05f;
		_homeButton.item.mesh.color			= new Color32(0,0,0,255);
		_homeButton.item.mesh.texture		= null;
		_homeButton.item.name				= "_homeButton";
		_homeButton.text.text				= string.Empty;
		_homeButton.letterBox				= true;
		_homeButton.image					= syvelin.Unity.Gui.System.skin.eveHomeBackground;
		_homeButton.imageColor				= Color.white;
		_homeButton.Update();
		_homeButton.item.selectionCallbacks.enableLongDown = true;
		_homeButton.item.selectionCallbacks.onClickedCallback  += delegate(syvelinSelectionManager.SelectionData oData){ if(!_isInMainView 
		                                                                                                                && _onClickHome != null) 
		   																																	{ 
		   																																	_onClickHome(this);
		   																																	} 
		   								                                                                                };

		_homeButton.item.selectionCallbacks.onLongDownCallback += delegate(syvelinSelectionManager.SelectionData oData) { if(_onLongDownHome != null) 
		                                                                                                                { 
		                                                                                                                _onLongDownHome(this);
		                                                                                                                } 
		                                                                                                            };
		
		// Create the ZOOMABLE CONTAINER
		_zoomableContainer = msFactory.CreateZoomableButton();
		_zoomableContainer.item.transform.parent	= _base.item.transform;
		_zoomableContainer.item.mesh.color			= Color.clear;
		_zoomableContainer.item.mesh.texture		= null;
		_zoomableContainer.item.name				= "_zoomableContainer";
		_zoomableContainer.text.text				= string.Empty;
		_zoomableContainer.text.Update();
		_zoomableContainer.item.mesh.Update();
		_zoomableContainer.IsMapComponents = true;
		_zHeight = zPosition.z;
	}
	/// <summary>Called when the syvelinComponent is destroyed.</summary>
	public void onDestroy()
	{
		_base.onDestroy();
	}
	#endregion

	#region Items Callback Event Handler
	/// <summary>Called when the item screen changes.</summary>
	private void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	/// <summary>Called when the item layer changes.</summary>
	private void onLayerChanged(GameObject oObj,int previousLayer)
	{
		_verticalList.item.layer	=
		_horizontalList.item.layer	=
		_homeButton.item.layer		=
		_zoomableContainer.item.layer		=oObj.layer;	
	}
	/// <summary>Called when the item size changes.</summary>
	private void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}
	/// <summary>Called when the item transparency changes.</summary>
	private void onTransparencyChanged(float transparency)
	{

		_verticalList.item.transparency	=
		_horizontalList.item.transparency =
		_homeButton.item.transparency =
		_zoomableContainer.item.transparency = transparency;	
	}
	/// <summary>Called when the gfx state of the child changes.</summary>
	private	void	onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
	{

	}
	#endregion

	#region Public Children Controller Methods
	// -----------------------------------------------------------
	// update_presentation
	// -----------------------------------------------------------
	private void update_presentation()
	{
		//update the pos and the size of zoomable rect
		if(!_isHide && !isOnAnimation)
		{
			UpdateZoomAreaTransform();	
		}

		//hide horizontalList
		if(_tabBarHeight <= 0f)
		{
			_horizontalList.item.isActive = false;
		}

		//update the size of the bars rect
		_horizontalList.item.size	= new Vector3(_base.item.size.x - mainBarWidth,_tabBarHeight);

		if(!_isInMainView)
		{
			_verticalList.item.size	= new Vector3(_mainBarWidth,_base.item.size.y - _homeButton.item.size.y);
		}
		else
		{
			_verticalList.item.size	= new Vector3(_mainBarWidth,_base.item.size.y);
		}

		if(_tabBarHeight <= 0f)
		{
			_homeButton.item.size		= new Vector3(_mainBarWidth,_mainBarWidth);	
		}
		else
		{
			_homeButton.item.size		= new Vector3(_mainBarWidth,_tabBarHeight);
		}

		//for each position on map navigator update the position of the bars rect and the Icon
		switch(barPosition())
		{
			//bar icons on vertical up/right and horizontal down/right
			case 0:
				_horizontalList.item.transform.localPosition = new Vector3(_mainBarWidth,-(_base.item.size.y - _horizontalList.item.size.y),-0.1f);
				
				if(!isOnVerticalListAnimation && !_isInMainView)
				{
					_verticalList.item.transform.localPosition	= new Vector3(0f,0f,-0.1f);							
					_homeButton.item.transform.localPosition	= new Vector3(0f,-_verticalList.item.size.y,-0.2f);
				}
				else
				{
					_verticalList.item.transform.localPosition	= new Vector3(0f,0f,-0.1f);
				}
				
				break;
			//bar icons in vertical up/left and horizontal down/left
			case 1:
				_horizontalList.item.transform.localPosition = new Vector3(0f,-_verticalList.item.size.y,-0.1f);	
				
				if(!isOnVerticalListAnimation && !_isInMainView)
				{
					_verticalList.item.transform.localPosition	= new Vector3(_base.item.size.x - _verticalList.item.size.x,0f,-0.1f);;	
					_homeButton.item.transform.localPosition	= new Vector3(_base.item.size.x - _homeButton.item.size.x,-(_base.item.size.y - _homeButton.item.size.y),-0.2f);
				}
				else
				{
					_verticalList.item.transform.localPosition	= new Vector3(_base.item.size.x - _verticalList.item.size.x,0f,-0.1f);
				}
				
				break;
			//bar icons in vertical down/right and horizontal up/right
			case 2:
				_horizontalList.item.transform.localPosition = new Vector3(_mainBarWidth,0f,-0.1f);
				
				if(!isOnVerticalListAnimation && !_isInMainView)
				{
					_verticalList.item.transform.localPosition	= new Vector3(0f,-_homeButton.item.size.y,-0.1f);
					_homeButton.item.transform.localPosition	= new Vector3(0f,0f,-0.2f);
				}
				else
				{
					_verticalList.item.transform.localPosition	= new Vector3(0f,-(_base.item.size.y - _verticalList.item.size.y),-0.1f);
				}
				
				break;
			//bar icons in vertical down/left and horizontal up/left		
			case 3:
				_horizontalList.item.transform.localPosition = new Vector3(0f,0f,-0.1f);
				
				if(!isOnVerticalListAnimation && !_isInMainView)
				{
					_verticalList.item.transform.localPosition	= new Vector3(_base.item.size.x - _verticalList.item.size.x,-(_base.item.size.y - _verticalList.item.size.y),-0.1f);;	
					_homeButton.item.transform.localPosition	= new Vector3(_base.item.size.x - _homeButton.item.size.x,0f,-0.2f);
				}
				else
				{
					_verticalList.item.transform.localPosition	= new Vector3(_base.item.size.x - _verticalList.item.size.x,-(_base.item.size.y - _verticalList.item.size.y),-0.1f);
				}
				
				break;
			default:
				break;
		}
		
		foreach(syvelinIGui3dBaseController item in _horizontalList.children)
		{
			item.item.size	= new Vector3(_horizontalList.item.size.y,_horizontalList.item.size.y);
		}
		_horizontalList.Reorder(true);

		foreach(syvelinIGui3dBaseController item in _verticalList.children)
		{
			item.item.size	= new Vector3(_verticalList.item.size.x,_verticalList.item.size.x);
		}
		_verticalList.Reorder(true);
		for(int i = 0; i<_horizontalList.children.Count; i++)
		{
			syvelinIGui3dEveIconProController icon = _horizontalList.children[i] as syvelinIGui3dEveIconProController;
			if(icon != null)
			{
				icon.fontSize = _tabBarHeight * 0.2f;
				icon.Update();
			}

		}

		//if is in main, put the logout at the center of the screen
		if(_isInMainView && !isOnVerticalListAnimation)
		{
			_verticalList.item.transform.localPosition = new Vector3((_base.item.size.x - _verticalList.item.size.x) / 2f ,
			                                                         _verticalList.item.transform.localPosition.y,
	  		                                                         _verticalList.item.transform.localPosition.z);
		}
		
		//set custom map nav color
		_horizontalList.item.mesh.color			= _barsColor;
		_verticalList.item.mesh.color			= _barsColor;
		_horizontalList.Update();
		_verticalList.Update();
		_homeButton.Update();
		//for updating transparency
		if (_isHideVerticalList == true)
		{
			_homeButton.item.mesh.color				= new Color32(_barsColor.r,_barsColor.g,_barsColor.b,255);
			
		}
		else
		{
			_homeButton.item.mesh.color				= new Color32(_barsColor.r,_barsColor.g,_barsColor.b,0);
		}
		_base.item.mesh.color					= _backgroundColor;

	}
	/// <summary>Add followed by and object to the specified list.</summary>
	/// <param name="item">Item to be inserted.</param>
	/// <param name="eType">The item has a defined type.</param>
	public void	addItem(syvelinIGui3dBaseController item,EComponentType eType)
	{
		if(item != null)
		{
			switch(eType)
			{
				//Main List Bar
				case EComponentType.MainList:
				{
					_verticalList.AddItem(item);
					syvelinIGui3dEveIconProController icon = item as syvelinIGui3dEveIconProController;
					if(icon != null)
					{
                        icon.fontSize = _mainBarFontSize;
						icon.Update();
					}
					break;
				}
				//Tab Bar
				case EComponentType.TabList:
				{
					syvelinIGui3dEveIconProController icon = item as syvelinIGui3dEveIconProController;
					if(icon != null)
					{
						icon.fontSize = (msUtility.CalculateHeightRow(0)) * 0.3f;
						icon.Update();
					}
					_horizontalList.AddItem(item);
					break;
				}
				//Drag Area
				case EComponentType.DragArea:
				{
					item.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					item.item.size = new Vector3(0.18f, 0.18f);
					_zoomableContainer.addChildren(item,Vector3.zero,new Vector2(msUtility.CalculateHeightRow(0),msUtility.CalculateHeightRow(0)));
					item.text.fontSize = (msUtility.CalculateHeightRow(0)) * 0.2f;
					item.text.Update();
					item.Update();
					break;
				}			
			}
		}

		update_presentation();
	}
	/// <summary>Add followed by and object to the specified list.</summary>
	/// <param name="item">Item to be inserted.</param>
	/// <param name="eType">The item has a defined type.</param>
	/// <param name="position">The position of item.</param>
	/// <param name="size">The size of item.</param>
	public void	addItem(syvelinIGui3dBaseController item,EComponentType eType, Vector3 position,Vector2 size)
	{
		if(item != null)
		{
			switch(eType)
			{
				//Main List Bar
				case EComponentType.MainList:
				{
					_verticalList.AddItem(item);
					syvelinIGui3dEveIconProController icon = item as syvelinIGui3dEveIconProController;
					if(icon != null)
					{
						icon.fontSize = _mainBarFontSize;
						icon.Update();
					}
					break;
				}
				//Tab Bar
				case EComponentType.TabList:
				{
					syvelinIGui3dEveIconProController icon = item as syvelinIGui3dEveIconProController;
					if(icon != null)
					{
						icon.fontSize = (msUtility.CalculateHeightRow(0)) * 0.3f;
						icon.Update();
					}
					_horizontalList.AddItem(item);
					break;
				}
				//Drag Area
				case EComponentType.DragArea:
				{
					item.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					item.Update();
					_zoomableContainer.addChildren(item,position,size);
					syvelinIGui3dEveRowTunerProController row = item as syvelinIGui3dEveRowTunerProController;
					if(row != null)
					{
						row.zHeigthNumericPad = -2;
					}
					break;
				}			
			}
		}
		update_presentation();
	}
	/// <summary>Removes all item. </summary>
	public void removeAllItem(EComponentType eType)
	{
		//callback for remove items
		if(_onClean != null) { _onClean(this,eType); }

		switch(eType)
		{
			//Drag Area
			case EComponentType.DragArea:
				{
					_zoomableContainer.removeAllComponents();	
					_zoomableContainer.Update();
					break;
				}
			//Main List Bar
			case EComponentType.MainList:
			{
				if (_mainBarFontSize > 0)
				{
					foreach (syvelinIGui3dBaseController item in _verticalList.children)
					{
						item.text.fontSize = _mainBarFontSize;
						item.text.Update();			
					}
				}
				_verticalList.RemoveAllItems(true);
				_verticalList.Update();
				break;
			}
			//Tab Bar
			case EComponentType.TabList:
				{
					_horizontalList.RemoveAllItems(true);
					_horizontalList.Update();
					break;
				}			
		}
	}
	/// <summary>Make this visible.</summary>
	public void	Show(bool dispatchEvent=true)
	{
		//get empty animator
		syvelinAnimationClipEmpty empty = _zoomableContainer.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();
		
		//If was previously used, stop it
		if(empty != null)
		{
			empty.syvelinAnimationClip.Stop();
			empty.syvelinAnimationClip.Destroy();
		}

		//flag is starting an animation
		isOnAnimation = true;

		//create a new animator
		empty = _zoomableContainer.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
		
		//get animator
		syvelinIAnimationClip clip = empty.syvelinAnimationClip;
		clip.duration = syvelin.Unity.Gui.System.skin.showFadeTime;
		clip.easeType = syvelinAnimatorEase.EType.OutLinear;
		clip.start = _zoomableContainer.item.transparency;
		clip.end = (int)0;
		
		//set callback
		clip.onStartCallback += delegate (syvelinIAnimationClip sender,float easeDelta)
		{
			if(dispatchEvent == true && _onStartAnimation != null) 
			{	
				_onStartAnimation(this,true);
			}
			_zoomableContainer.item.transparency = 1f - easeDelta;
		};

		clip.onUpdateCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
		{
			_zoomableContainer.item.transparency = 1f - easeDelta;
		};
		
		clip.onEndCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
		{
			_zoomableContainer.item.transparency = 1f - easeDelta;
			isOnAnimation = false;
			_isHide = false;
							
			if(dispatchEvent == true && _onEndAnimation != null)
			{
		        _onEndAnimation(this,true);
		    }
		};
		
		update_presentation();

		//make visible this item
		_zoomableContainer.item.isActive = true;
		
		//start animator
		clip.Start(0f);
	}
	/// <summary>Make this invisible.</summary>
	public void	Hide(bool dispatchEvent=true)
	{
		//get empty animator
		syvelinAnimationClipEmpty empty = _zoomableContainer.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();
		
		//If was previously used, stop it
		if(empty != null)
		{
			empty.syvelinAnimationClip.Stop();
			empty.syvelinAnimationClip.Destroy();
		}

		//flag is starting an animation
		isOnAnimation = true;

		//create a new animator
		empty = _zoomableContainer.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
		
		//get animator
		syvelinIAnimationClip clip = empty.syvelinAnimationClip;
		clip.duration = syvelin.Unity.Gui.System.skin.showFadeTime;
		clip.easeType = syvelinAnimatorEase.EType.OutLinear;
		clip.start = _zoomableContainer.item.transparency;
		clip.end = (int)1;
		
		//set callback
		clip.onStartCallback += delegate (syvelinIAnimationClip sender,float easeDelta)
		{
			if(dispatchEvent == true) 
			{	
				if(_onStartAnimation != null)
				{
					_onStartAnimation(this,false);
				}
				
				_zoomableContainer.item.transparency = easeDelta;
			}
		};
		
		clip.onUpdateCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
		{
			_zoomableContainer.item.transparency = easeDelta;
		};
		
		clip.onEndCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
		{
			_zoomableContainer.item.transparency = easeDelta;
			isOnAnimation = false;
			_zoomableContainer.item.isActive = false;
			_isHide = true;
			
			if(dispatchEvent == true && _onEndAnimation != null)
			{
				_onEndAnimation(this,false);
			}
			update_presentation();

		};
		
		//make visible this item
		_zoomableContainer.item.isActive = true;
		
		//start animator
		clip.Start(0f);
	}

	/// <summary>Update the position and the size of the zoomable container.</summary>
	private void UpdateZoomAreaTransform()
	{
		Vector3 zoomableContainerPosition = _zoomableContainer.item.transform.localPosition;

		//Adapatte zoomableArea at map container if zoomableArea height > map contrainer height  
		Vector3 sizeContainer = syvelinMathUtility.LetterBox(new Vector3(_base.item.size.x - 
		                                                             _verticalList.item.size.x,
		                                                             _base.item.size.y - 
		                                                             _horizontalList.item.size.y),
		                                                             _zoomableAreaSize);
		
		bool check = sizeContainer.x < _zoomableAreaSize.x * syvelin.Unity.Gui.System.mainCamera.pixelSize.x; 
		
		if(check)
		{
			float ratio = _zoomableAreaSize.x / _zoomableAreaSize.y;
			
			sizeContainer.x = (_base.item.size.y - 
			                   _horizontalList.item.size.y) * ratio;
			sizeContainer.y = _base.item.size.y - 
			                  _horizontalList.item.size.y;
			                                                             }
		
		_zoomableContainer.item.transform.localScale = Vector3.one;
		_zoomableContainer.item.size = sizeContainer;

		float widthBar = 0;
		float heightBar = 0;

		//update the position of the container
		if(_isHide == false)
		{
			//after update position is necessary to set the pos having account the pos and the size of the bar 
			switch(barPosition())
			{
				//bar icons on vertical up/right and horizontal down/right
				case 0:
					//SizeContainer the same of _zoomableAreaSize
					if(!check)
					{
						widthBar = _verticalList.item.size.x / 2f;
						heightBar = _horizontalList.item.size.y / 2f;
						
					}
					//SizeContainer Different from  _zoomableAreaSize
					else
					{
						_zoomableContainer.item.transform.localPosition	= new Vector3( (_base.item.size.x - _verticalList.item.size.x - _zoomableContainer.item.size.x) / 2f + _verticalList.item.size.x,
     	                                                                                                                                                                 0,
     	                                                                                                                                                                 -1/1000f);
					}
					break;
					//bar icons in vertical up/left and horizontal down/left
				case 1:
					//SizeContainer the same of _zoomableAreaSize
					if(!check)
					{
						widthBar = -_verticalList.item.size.x / 2f;
						heightBar = _horizontalList.item.size.y / 2f;
						
					}
					//SizeContainer Different from  _zoomableAreaSize
					else
					{
						_zoomableContainer.item.transform.localPosition	= new Vector3( (_base.item.size.x - _verticalList.item.size.x - _zoomableContainer.item.size.x) / 2f ,
						                                                              0,
						                                                              -1/1000f);
					}
					break;
					//bar icons in vertical down/right and horizontal up/right
				case 2:
					//SizeContainer the same of _zoomableAreaSize
					if(!check)
					{
						widthBar = _verticalList.item.size.x / 2f;
						heightBar = -_horizontalList.item.size.y / 2f;
						
					}
					//SizeContainer Different from  _zoomableAreaSize
					else
					{
						_zoomableContainer.item.transform.localPosition	= new Vector3( (_base.item.size.x - _verticalList.item.size.x - _zoomableContainer.item.size.x) / 2f  + _verticalList.item.size.x,
						                                                              - _horizontalList.item.size.y ,
						                                                              -1/1000f);
					}
					break;
					//bar icons in vertical down/left and horizontal up/left		
				case 3:
					//SizeContainer the same of _zoomableAreaSize
					if(!check)
					{
						widthBar = -_verticalList.item.size.x / 2f;
						heightBar = -_horizontalList.item.size.y / 2f;
						
					}
					//SizeContainer Different from  _zoomableAreaSize
					else
					{
						_zoomableContainer.item.transform.localPosition	= new Vector3( (_base.item.size.x - _verticalList.item.size.x - _zoomableContainer.item.size.x) / 2f ,
						                                                              - _horizontalList.item.size.y ,
						                                                              -1/1000f);
					}
					break;
				default:
					break;
			}
				
			//SizeContainer the same of _zoomableAreaSize
			if(!check)
			{
				_zoomableContainer.item.transform.localPosition	= new Vector3( (_base.item.size.x - _zoomableContainer.item.size.x) / 2f + widthBar ,
					                                                              - (_base.item.size.y - _zoomableContainer.item.size.y) / 2f + heightBar,
					                                                              -1/1000f);
			}

		}
		//when hide position is on the right
		else
		{
			_zoomableContainer.item.transform.localPosition	= new Vector3(_zoomableContainer.item.transform.position.x + _base.item.size.x ,
				                                                              _zoomableContainer.item.transform.position.y ,
				                                                              _zoomableContainer.item.transform.position.z );
		}
		
		_zoomableContainer.Update();
	}
	
	/// <summary>Get the current position of map navigator </summary>
	private int barPosition()
	{
		//bar on the vertical light / horizontal down right
		if(_mainBarPosition == EMainBarPosition.Left && _tabBarPosition == ETabBarPosition.Down)
		{
			return 0;
		}
		//bar on the vertical left / horizontal down left
		else if(_mainBarPosition == EMainBarPosition.Right && _tabBarPosition == ETabBarPosition.Down)
		{
			return 1;
		}
		//bar on the vertical left / horizontal up left
		else if(_mainBarPosition == EMainBarPosition.Left && _tabBarPosition == ETabBarPosition.Up)
		{
			return 2;
		}
		//bar on the vertical light / horizontal up right
		else if(_mainBarPosition == EMainBarPosition.Right && _tabBarPosition == ETabBarPosition.Up)
		{
			return 3;
		}
		//default return vertical down right
		else
		return 1;

	}
	/// <summary>Shows or hides the zoomable container.</summary>
	/// <param name="show">True to show, false to hide.</param>
	public void Animate(bool show)
	{
		if(!show)
		{
			if(!_isHide)
			{
				Hide();
			}
		}
		else
		{
			Show();
		}
		
	}

	/// <summary>Tell is in mainView or in chatView(call from manager).</summary>
	public void SetMainView(bool show)
	{
		if(show == true)
		{
			//show vertical bar
			ShowVerticalList();

			//hide
			Hide(false);
			
			//callback
			if(_onHideLogoutIcon != null)
			{
				_onHideLogoutIcon(this,true);
			}
			
		}
		else
		{
			//Hide vertical bar
			HideVerticalList();
			
			//hide logout icon callback
			if(_onHideLogoutIcon != null)
			{
				_onHideLogoutIcon(this,false);
			}
		}
	}
	
	/// <summary>Show vertical bar and hide logout icon(call from manager).</summary>
	public void ShowVerticalList()
	{
		//get empty animator
		if(_isHideVerticalList)
		{
			syvelinAnimationClipEmpty empty = _verticalList.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();
			
			//If was previously used, stop it
			if(empty != null)
			{
				empty.syvelinAnimationClip.Stop();
				empty.syvelinAnimationClip.Destroy();
			}

			//stop all lastClickLink
			lastMainIconClicked = -1;

			//flag is starting an animation
			isOnVerticalListAnimation = true;
			
			//create a new animator
			empty = _verticalList.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
			
			//get animator
			syvelinIAnimationClip clip = empty.syvelinAnimationClip;
			clip.duration = 0.15f;
			clip.easeType = syvelinAnimatorEase.EType.OutLinear;
			clip.start = _verticalList.item.transform.localPosition;
			clip.end = new Vector3((_base.item.size.x - _verticalList.item.size.x) / 2f ,
			                       _verticalList.item.transform.localPosition.y,
			                       _verticalList.item.transform.localPosition.z);
			
			//the initial and final position the same of vertical bar
			clip.userData = new Vector3[] { _homeButton.item.transform.localPosition ,
											new Vector3((_base.item.size.x - _homeButton.item.size.x) / 2f,
						    									            _homeButton.item.transform.localPosition.y,
						   												    _homeButton.item.transform.localPosition.z)};
			
			//set callback
			clip.onStartCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
			{
				_horizontalList.item.isActive = false;
				Vector3[] userData = (Vector3[])sender.userData;
				_verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start,(Vector3)sender.end,easeDelta);
				_verticalList.item.transparency = easeDelta;
                _base.item.mesh.transparency = easeDelta;
			};
			
			clip.onUpdateCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
			{
				Vector3[] userData = (Vector3[])sender.userData;
				_verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start,(Vector3)sender.end,easeDelta);
				_verticalList.item.transparency = easeDelta;
                _base.item.mesh.transparency = easeDelta;
			};
			
			clip.onEndCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
			{
				Vector3[] userData = (Vector3[])sender.userData;
				_verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start,(Vector3)sender.end,easeDelta);
				_verticalList.item.transparency = easeDelta;
				isOnVerticalListAnimation = false;
				_isHideVerticalList = false;
				_isInMainView = true;
                _base.item.mesh.transparency = easeDelta;
				update_presentation();
			};
			
			//start animator
			clip.Start(0f);
		}
	}
	
	/// <summary>Hide vertical bar and show logout icon(call from manager).</summary>
	public void HideVerticalList()
	{
		//get empty animator
		if(!_isHideVerticalList)
		{
			syvelinAnimationClipEmpty empty = _verticalList.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();
			
			//If was previously used, stop it
			if(empty != null)
			{
				empty.syvelinAnimationClip.Stop();
				empty.syvelinAnimationClip.Destroy();
			}

			//flag is starting an animation
			isOnVerticalListAnimation = true;
			
			//create a new animator
			empty = _verticalList.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
			
			//get animator
			syvelinIAnimationClip clip = empty.syvelinAnimationClip;
			clip.duration = 0.15f;
			clip.easeType = syvelinAnimatorEase.EType.OutLinear;
			clip.start = _verticalList.item.transform.localPosition;

			//new pos depend on MapNavigator Pos
			clip.end = VerticalListPos();
			
			clip.userData = _homeButton.item.transform.localPosition;

			//set callback
			clip.onStartCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
			{
				Vector3 homePos = (Vector3)sender.userData;
				
				_verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start,(Vector3)sender.end,easeDelta);
				_verticalList.item.transparency = 1f-easeDelta;
				_base.item.mesh.transparency = 1f-easeDelta;
			};
			
			clip.onUpdateCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
			{
				
				Vector3 homePos = (Vector3)sender.userData;
				
				_verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start,(Vector3)sender.end,easeDelta);
				_verticalList.item.transparency = 1f-easeDelta;
				_base.item.mesh.transparency = 1f-easeDelta;
			};
			
			clip.onEndCallback += delegate(syvelinIAnimationClip sender,float easeDelta)
			{
	
				Vector3 homePos = (Vector3)sender.userData;
				
				_verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start,(Vector3)sender.end,easeDelta);
				_verticalList.item.transparency = 1f-easeDelta;
                _base.item.mesh.transparency = 1f-easeDelta;
				_isHideVerticalList = true;
				if(_tabBarHeight > 0)
				{
					_horizontalList.item.isActive = true;
				}
				isOnVerticalListAnimation = false;
				_isInMainView = false;
				update_presentation();
			};
			
			//start animator
			clip.Start(0f);
		}
	}
	
	/// <summary>Get the current position of verticalList</summary>
	private Vector3 VerticalListPos()
	{
		//bar on the vertical light / horizontal down right
		switch(barPosition())
		{
			case 0:
				return new Vector3(0f,0f,-0.1f);
			case 1:
				return new Vector3(_base.item.size.x - _verticalList.item.size.x, 0f, -0.1f);
			case 2:
				return new Vector3(0f,-(_base.item.size.y - _verticalList.item.size.y),-0.1f);
			case 3:
				return new Vector3(_base.item.size.x - _verticalList.item.size.x, -(_base.item.size.y - _verticalList.item.size.y), -0.1f);
			default:
				return new Vector3(0f,0f,-0.1f);
		}
		
	}
	
	/// <summary>Get the current position of homebutton</summary>
	private Vector3 HomeButtonPos()
	{
		//bar on the vertical light / horizontal down right
		switch(barPosition())
		{
			case 0:
				return new Vector3(0f,-(_base.item.size.y - _homeButton.item.size.y),-0.2f);
			case 1:
				return new Vector3(_base.item.size.x - _homeButton.item.size.x,-(_base.item.size.y - _homeButton.item.size.y), -0.2f);
			case 2:
				return new Vector3(0f,0f,-0.2f);
			case 3:
				return new Vector3(_base.item.size.x - _homeButton.item.size.x,0f,-0.2f);
			default:
				return new Vector3(0f,-(_base.item.size.y - _homeButton.item.size.y),-0.2f);
		}
		
	}
	#endregion
	
	#region Public Get Methods
	/// <summary>Get the  list depending the component type.</summary>
	/// <param name="eType">The component type.</param>
	public List<syvelinIGui3dBaseController> getComponents(EComponentType eType)
	{
		switch(eType)
		{
			case EComponentType.DragArea:
			{
				return _zoomableContainer.allItems;
			}	
			case EComponentType.MainList:
			{
				return _verticalList.children;
			}
			case EComponentType.TabList:
			{
				return _horizontalList.children;
			}
		}
		return new List<syvelinIGui3dBaseController>();
	}
        
	#endregion
	
}
