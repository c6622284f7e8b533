#if MODULE_GUI
using UnityEngine;
using System.Collections.Generic;
using syvelin.Eden;

public class syvelinGui3dEveDynamicProController : syvelinIGui3dEveDynamicProController, syvelinIGui3dBaseController
{
	#region Fields
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();	// message base with all custom interfaces
	private MonoBehaviour _behaviour;									// our current behaviour
	private syvelinIGui3dDropDownProController _dropDown;					// our dropdown
	private syvelinIGui3dButtonProController _dropDownOverButton;			// overlay button to do actions over dropdown when in timer mode
	private syvelinGui3dEveDynamicProEvent _onSelectionChangedCallback;		// on selection callback
	private float _zHeight;												// z height displacement local
	private syvelinGui3dEveRowProEvent _onClickedCallback;					// on clicked callback
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;	// on clicked component callback
	
	private bool _isHide;												// is hidden
	private bool _isDisable;											// is disable
	private bool _isReadOnly;											// is read only

	private bool _useTimerUI;											// use timer ui
	private bool _isTimerMode;											// is in timer mode
	#endregion

	#region Properties
	/// <summary>
	/// Gets or sets the index of the selected item.
	/// </summary>
	public int selectedItem
	{
		get { return _dropDown.selectedItem; }
		set { _dropDown.selectedItem = value; }
	}
	
	/// <summary>
	/// Gets the number of children added.
	/// </summary>
	public int countItems
	{
		get { return _dropDown.countItems; }
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// Clears all the children added.
	/// </summary>
	public void ClearAllItems()
	{
		// erase all items
		_dropDown.ClearAllItems();
		
		// update item
		_dropDown.Update();
	}
	
	/// <summary>
	/// Adds a child with the specified name.
	/// </summary>
	/// <param name="name">
	/// Name of the child.
	/// </param>
	public void AddItem(string name)
	{
		// insert new item
		_dropDown.AddItem(name);
	}

	/// <summary>
	/// Adds a child with the specified name and color.
	/// </summary>
	/// <param name="name">
	/// Name of the child.
	/// </param>
	/// <param name="color">
	/// Color of the child.
	/// </param>
	public void AddItem(string name, Color color)
	{
		// insert new item
		_dropDown.AddItem(name, color);
	}

	/// <summary>
	/// Adds a child with the specified name and texture.
	/// </summary>
	/// <param name="name">
	/// Name of the child.
	/// </param>
	/// <param name="texture">
	/// Texture of the child.
	/// </param>
	/// <param name="textureTransform">
	/// Texture's transform.
	/// </param>
	public void AddItem(string name, Texture2D texture, Vector4 textureTransform)
	{
		// insert new item
		_dropDown.AddItem(name, texture, textureTransform);
	}

	/// <summary>
	/// Adds a child with the specified name, color, icon texture and transform.
	/// </summary>
	/// <param name="name">
	/// Name of the child.
	/// </param>
	/// <param name="color">
	/// Color of the child.
	/// </param>
	/// <param name="texture">
	/// Texture of the child.
	/// </param>
	/// <param name="textureTransform">
	/// texture transform.
	/// </param>
	public void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform)
	{
		// insert new item
		_dropDown.AddItem(name, color, texture, textureTransform);
	}
	
	/// <summary>
	/// Disables or enables the dropdown arrow.
	/// </summary>
	/// <param name="disable">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void DisableDropDownArrow(bool disable)
	{
		_dropDown.Arrow.item.isActive = !disable;
		_dropDown.item.mesh.isTrasparent = disable;
	}
	
	/// <summary>
	/// On selection changed callback.
	/// </summary>
	public syvelinGui3dEveDynamicProEvent onSelectionChangedCallback
	{
		get { return _onSelectionChangedCallback; }
		set { _onSelectionChangedCallback = value; }
	}
	
	/// <summary>
	/// Gets the item associated to this index.
	/// </summary>
	/// <param name="index">
	/// Index of the item that we need.
	/// </param>
	/// <returns>
	/// A <see cref="Item"/>
	/// </returns>
	public syvelinGui3dDropDownProController.Item GetItem(int index)
	{
		return _dropDown.GetItem(index);
	}
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }
	public syvelinIGui3dItem item
	{
		get { return _baseItem.item; }
	}
	
	public syvelinIGui3dMeshText text
	{
		get { return _baseItem.text; }
	}
	
	public bool isReadOnly
	{
		get { return !_dropDown.item.isInteractive; }
		set 
		{
			_isReadOnly = value;
			_dropDown.item.isInteractive = !value;
			
			if (!_dropDown.item.isInteractive)
			{
				_dropDown.Arrow.item.isActive = false;
			}
			else
			{
				_dropDown.Arrow.item.isActive = true;
			}
		}
	}
	public bool isFeedbackBarVisible
	{
		get { return _baseItem.isFeedbackBarVisible; }
		set { _baseItem.isFeedbackBarVisible = value; }
	}
	public bool isArrowSubMenuVisible
	{
		get { return _baseItem.isArrowSubMenuVisible; }
		set { _baseItem.isArrowSubMenuVisible = value; }
	}
	
    public float zHeight
    {
        get { return _zHeight; }
    }
	public syvelinGui3dEveRowProEvent onClickedCallback
	{
		set { _onClickedCallback = value; }
		get { return _onClickedCallback; }
	}
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		set { _onClickComponentCallback = value; }
		get { return _onClickComponentCallback; }
	}
    public void Update()
    {
		update_presentation();
				
		// Update the dropdown
		_dropDown.Update();
    }
	
	public bool IsHide
	{
		get { return _isHide; }
		set 
		{ 
			if (_isHide != value)
			{
				_isHide = value;
				_baseItem.IsHide = value;
				update_presentation(); 
			}
		}
	}

    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }

	public bool useTimerUI
	{
		get { return _useTimerUI; }
		set { _useTimerUI = value; }
	}
    
	public bool isTimerMode
	{
		get { return _isTimerMode; }
		set 
		{ 
			_isTimerMode = value;	
			_dropDownOverButton.item.isInteractive = value;
			_dropDown.item.isInteractive = !value;
		}
	}
	#endregion
	
	#region Unity Methods
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
		
		// Initialize base item
		_baseItem.onAwake(behaviour);
		
		// Callbacks
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
		
		_baseItem.overflowScale = new Vector3(0.45f, 1.0f);
				
		// Factory
		Vector3 zHeightOffset = new Vector3(0f, 0f, -0.001f);
		_dropDown = syvelin.Unity.Gui.System.CreateDropDown();
		_dropDown.item.name = "_dropDown";
		_dropDown.item.gameObject.transform.parent = _baseItem.item.transform;
		_dropDown.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, zHeightOffset.z);
		_dropDown.item.mesh.texture = null;
		_dropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic;
		_dropDown.onSelectionChangedCallback += 
			delegate(syvelinIGui3dDropDownProController sender)
			{
				if (_onSelectionChangedCallback != null)
				{
					_onSelectionChangedCallback(this);
				}
			};
		
		// adding some corner roundness to the drop down base
		_dropDown.item.mesh.cornerMask = 15;
		_dropDown.item.mesh.cornerRadius = 0.01f;
		_dropDown.item.mesh.cornerResolution = 10;
		_dropDown.item.mesh.Update();
		
		_dropDownOverButton = syvelin.Unity.Gui.System.CreateButton();
		_dropDownOverButton.item.name = "_dropDownOverButton";
		_dropDownOverButton.item.gameObject.transform.parent = _baseItem.item.transform;
		_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, zHeightOffset.z);
		_dropDownOverButton.item.mesh.isEmpty = true;
		_dropDownOverButton.item.isInteractive = false;
		_dropDownOverButton.text.text = string.Empty;
		_dropDownOverButton.text.Update();
		_dropDownOverButton.onClickedCallback += 
			delegate(syvelinIGui3dButtonProController sender)
			{
				if (_isTimerMode)
				{
                    if (_onClickComponentCallback != null)
                    {
					    _onClickComponentCallback();
                    }
				}

			};

		_zHeight = zHeightOffset.z;
    }
	
    /// <summary>
    /// This function is called when the MonoBehaviour will be destroyed.
    /// </summary>
    public void onDestroy()
	{
		_baseItem.onDestroy();
	}
    #endregion
	
	#region Internal Methods
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_dropDown.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
            _dropDown.item.transparency = transparency;
	}
	
	private void update_presentation()
	{
		// update visuals
        switch (item.eVisualStyle)
        {
            case(syvelinGui3dItem.EVisualStyle.RowStyle):
	            {
					if (!_dropDown.Arrow.item.isActive)
						_dropDown.Arrow.item.isActive = true;
					
	                // Base presentation
	                Vector3 baseSize = _baseItem.item.size;
					_dropDown.item.size = new Vector3(baseSize.x * 0.06f, baseSize.x * 0.06f, 0.0f);
					_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
					
					// Apply changes in text
					_dropDown.text.Update();
					
	                // dropdown stuffs.
	                // For some reason if this is not initialized here the values get messed up.
	                Vector3 tempZOffset = _dropDown.item.gameObject.transform.localPosition;
	                _dropDown.item.size = new Vector3(baseSize.x / 2 - msUtility.CalculateHeightRow() / 4, baseSize.y / 2, 0.0f);
                    _dropDown.item.gameObject.transform.localPosition = new Vector3(baseSize.x - _dropDown.item.size.x - msUtility.CalculateHeightRow() / 4, -(baseSize.y / 2) + (_dropDown.item.size.y / 2), tempZOffset.z);
					
					// Over button feedback
					_dropDownOverButton.item.size = new Vector3(baseSize.x / 2 - msUtility.CalculateHeightRow() / 4, baseSize.y / 2, 0.0f);
                    _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(baseSize.x - _dropDownOverButton.item.size.x - msUtility.CalculateHeightRow() / 4, -(baseSize.y / 2) + (_dropDownOverButton.item.size.y / 2), tempZOffset.z - 0.002f);
					
					// Overflow scale
					List<float> textSizes = new List<float>();
					textSizes.Add(_baseItem.text.offset.x);
					textSizes.Add(_dropDown.item.size.x);
					_baseItem.overflowScale = msUtility.TextOverFlowScale(textSizes, _baseItem.item.size.x);
					
					// Apply changes in text
					_baseItem.text.Update();
	            }
                break;
            case(syvelinGui3dItem.EVisualStyle.IconStyle):
	            {
                    if (!_useTimerUI)
                    {
	                    // Base presentation
	                    Vector3 baseSize = _baseItem.item.size;
						_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
						
						// Apply changes in text
						_dropDown.text.Update();
						
						_dropDown.item.mesh.color = Color.clear;
						_dropDown.item.mesh.Update();
						
						// Dropdown stuffs
						Vector3 tempZOffset = _dropDown.item.gameObject.transform.localPosition;
						_dropDown.item.size = new Vector3(baseSize.y, baseSize.y, 0.0f);
						_dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2, -(baseSize.y / 2) + (_dropDown.item.size.y / 2), tempZOffset.z);
						
						if (_dropDown.Arrow.item.isActive)
							_dropDown.Arrow.item.isActive = false;
						
						// Over button feedback
						_dropDownOverButton.item.size = new Vector3(baseSize.y, baseSize.y, 0.0f);
                        _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2, -(baseSize.y / 2) + (_dropDownOverButton.item.size.y / 2), tempZOffset.z - 0.002f);
                    }
                    else
                    {
	                    // Base presentation
	                    Vector3 baseSize = _baseItem.item.size;
						_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
						
						// Apply changes in text
						_dropDown.text.Update();
						
						// Dropdown stuffs
						Vector3 tempZOffset = _dropDown.item.gameObject.transform.localPosition;
						_dropDown.item.size = new Vector3(baseSize.x - (baseSize.x / 6), baseSize.y / 2, 0.0f);
						_dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2, -(baseSize.y / 2) + (_dropDown.item.size.y / 2), tempZOffset.z);
						
						// Over button feedback
						_dropDownOverButton.item.size = new Vector3(baseSize.x - (baseSize.x / 6), baseSize.y / 2, 0.0f);
                        _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2, -(baseSize.y / 2) + (_dropDownOverButton.item.size.y / 2), tempZOffset.z - 0.002f);
                    }
                }
                break;
            case (syvelinGui3dItem.EVisualStyle.SummaryStyle):
				{
                    Vector3 baseSize = _baseItem.item.size;
					_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
					
					// Apply changes in text
					_dropDown.text.Update();
					
					_dropDown.item.mesh.color = Color.clear;
					_dropDown.item.mesh.Update();
					
					// Dropdown stuffs
					Vector3 tempZOffset = _dropDown.item.gameObject.transform.localPosition;
					_dropDown.item.size = new Vector3(baseSize.y, baseSize.y, 0.0f);
					_dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2, -(baseSize.y / 2) + (_dropDown.item.size.y / 2), tempZOffset.z);

					// Over button feedback
					_dropDownOverButton.item.size = new Vector3(baseSize.y, baseSize.y, 0.0f);
                    _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2, -(baseSize.y / 2) + (_dropDownOverButton.item.size.y / 2), tempZOffset.z - 0.002f);

					// Hide arrow
					if (_dropDown.Arrow.item.isActive)
						_dropDown.Arrow.item.isActive = false;

				}
				break;
        }
	
		if (_isHide)
		{
			_dropDown.item.mesh.isTrasparent = true;
            _dropDown.icon.item.mesh.isTrasparent = true;
		}
		else
		{
			_dropDown.item.mesh.isTrasparent = false;
            _dropDown.icon.item.mesh.isTrasparent = false;
		}
		
		if (_isDisable)
		{
			_dropDown.item.transparency = 0.5f;
			_dropDown.item.isInteractive = false;
		}
		else
		{
			_dropDown.item.transparency = 0.0f;
			_dropDown.item.isInteractive = !_isReadOnly && !_isTimerMode;
		}
		
		// Update
		_dropDown.Update();
		
		// Update base item
		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update();				
	}
    #endregion
    public void DisableAllInteraction(bool value)
    {
        item.isInteractive = !value;
        _dropDown.item.isInteractive = !value;
    }
}
#endif
