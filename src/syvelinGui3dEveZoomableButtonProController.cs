using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button holding a content (a background image and children) that the pointer moves with one
/// finger and zooms with two (right button on desktop) while the area is gesturable.
/// </summary>
public class syvelinGui3dEveZoomableButtonProController : syvelinIGui3dEveZoomableButtonProController, syvelinIGui3dBaseController
{
	/// <summary>The syvelinComponent base.</summary>
	private syvelinGui3dButtonProController				_base					= new syvelinGui3dButtonProController();
	/// <summary>The content moved and zoomed: background and children.</summary>
	private GameObject									_container;
	/// <summary>The background image mesh.</summary>
	private syvelinGui3dMesh								_background;
	/// <summary>Turns the pointer into moves and zooms of the content.</summary>
	private syvelinImageManipulatorCallbacks				_manipulator			= new syvelinImageManipulatorCallbacks();
	/// <summary>The children.</summary>
	private List<syvelinIGui3dBaseController>				_items					= new List<syvelinIGui3dBaseController>();
	/// <summary>The children positions.</summary>
	private List<Vector3>								_positions				= new List<Vector3>();
	/// <summary>The children sizes.</summary>
	private List<Vector2>								_sizes					= new List<Vector2>();
	/// <summary>The background image.</summary>
	private Texture2D									_backgroundImage		= null;
	/// <summary>Indicates if the content is movable.</summary>
	private bool										_isZoomableAreaGesturable = true;
	/// <summary>Indicates if positions and sizes are fractions of the area.</summary>
	private bool										_isMapComponents		= false;
	/// <summary>Z-Height of the content.</summary>
	private float										_zHeight				= 0f;

	#region Getter and Setter
	public syvelinIGui3dItem item
	{
		get
		{
			return _base.item;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _base.text;
		}
	}
	public float zHeight
	{
		get
		{
			return _zHeight;
		}
	}
	public bool isZoomableAreaGesturable
	{
		set
		{
			_isZoomableAreaGesturable = value;
			if(!_isZoomableAreaGesturable)
			{
				reset_content();
			}
		}
		get
		{
			return _isZoomableAreaGesturable;
		}
	}
	public Texture2D backgroundImage
	{
		set
		{
			_backgroundImage = value;
			_background.texture = _backgroundImage;
			_background.isTrasparent = _backgroundImage == null;
		}
		get
		{
			return _backgroundImage;
		}
	}
	public bool IsMapComponents
	{
		set
		{
			_isMapComponents = value;
		}
		get
		{
			return _isMapComponents;
		}
	}
	public List<syvelinIGui3dBaseController> allItems
	{
		get
		{
			return _items;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>Tells this instance to update.</summary>
	public void Update()
	{
		_base.Update();

		update_presentation();
	}
	/// <summary>Called when the syvelinComponent is awake.</summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		_base.onAwake(behaviour);

		_base.onGfxStateCallback	= onGfxState;
		_base.onClickedCallback		+= onClicked;
		item.onScreenChangedCallback+= onScreenChanged;
		item.onLayerChangedCallback	+= onLayerChanged;
		item.onSizeChangedCallback	+= onSizeChanged;
		item.onTransparencyCallback	+= onTransparencyChanged;
		item.selectable.onSelectionCallBack	+= onSelection;
		item.selectable.onChildrenNotify	+= onSelection;

		// the content, in front of this mesh
		_container = new GameObject("_container");
		_container.transform.parent			= item.transform;
		_container.transform.localPosition	= new Vector3(0f, 0f, _base.zHeight - 1f/1000f);
		_container.layer					= item.layer;

		// the background, behind the children
		GameObject oBackground = new GameObject("_background");
		oBackground.transform.parent		= _container.transform;
		oBackground.transform.localPosition	= new Vector3(0f, 0f, 1f/1000f);
		oBackground.layer					= item.layer;
		_background = new syvelinGui3dMesh();
		_background.Init(oBackground);
		_background.color			= Color.white;
		_background.isTrasparent	= true;

		_manipulator.Init(_container);
		_manipulator.onMoveCallback			+= onManipulatorMove;
		_manipulator.onTransformCallback	+= onManipulatorTransform;

		_zHeight = _container.transform.localPosition.z;
	}
	/// <summary>Called when the syvelinComponent is destroyed.</summary>
	public void onDestroy()
	{
		_background.Term();
		_base.onDestroy();
	}
	/// <summary>Adds a child to the content.</summary>
	/// <param name="item">The child.</param>
	/// <param name="position">Its position: fractions of the area from the top left with IsMapComponents, else local.</param>
	/// <param name="size">Its size: fractions of the area with IsMapComponents, else local.</param>
	public void addChildren(syvelinIGui3dBaseController item, Vector3 position, Vector2 size)
	{
		item.item.transform.parent						= _container.transform;
		item.item.layer									= _container.layer;
		item.item.transparency							= _base.item.transparency;
		item.item.selectionCallbacks.lostClickIfDragged	= true;

		_items.Add(item);
		_positions.Add(position);
		_sizes.Add(size);

		place_child(_items.Count - 1);
	}
	/// <summary>Destroys all the children and puts the content back.</summary>
	public void removeAllComponents()
	{
		foreach(syvelinIGui3dBaseController child in _items)
		{
			UnityEngine.Object.Destroy(child.item.gameObject);
		}
		_items.Clear();
		_positions.Clear();
		_sizes.Clear();

		reset_content();
	}
	#endregion

	#region Items Callback Event Handler
	private void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	private void onLayerChanged(GameObject oObj,int previousLayer)
	{
		_container.layer = _background.gameObject.layer = oObj.layer;
		foreach(syvelinIGui3dBaseController child in _items)
		{
			child.item.layer = oObj.layer;
		}
	}
	private void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}
	private void onTransparencyChanged(float transparency)
	{
		_background.transparency = transparency;
		foreach(syvelinIGui3dBaseController child in _items)
		{
			child.item.transparency = transparency;
		}
	}
	/// <summary>Keeps the colors set by the owner.</summary>
	private void onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
	{
	}
	private void onClicked(syvelinIGui3dButtonProController sender)
	{
		_manipulator.Reset();
	}
	/// <summary>Pointer on this item or on a child.</summary>
	private void onSelection(syvelinSelectionManager.SelectionData oData)
	{
		if(_isZoomableAreaGesturable)
		{
			_manipulator.Parse(oData);
		}
	}
	private void onManipulatorMove(syvelinImageManipulatorCallbacks sender,Vector3 position)
	{
		position.z = _container.transform.position.z;
		_container.transform.position = position;
	}
	private void onManipulatorTransform(syvelinImageManipulatorCallbacks sender,Vector3 localScale,Quaternion rot,Vector3 position)
	{
		if(localScale.x >= sender.minSize.x && localScale.x <= sender.maxSize.x)
		{
			localScale.z = _container.transform.localScale.z;
			position.z = _container.transform.position.z;
			_container.transform.localScale	= localScale;
			_container.transform.position	= position;
		}
	}
	#endregion

	#region Private Methods
	private void update_presentation()
	{
		_background.size = item.size;
		_background.Update();

		for(int i = 0; i < _items.Count; i++)
		{
			place_child(i);
		}
	}
	/// <summary>Puts a child at its place in the content.</summary>
	private void place_child(int i)
	{
		syvelinIGui3dBaseController child = _items[i];
		Vector3 position = _positions[i];
		Vector2 size = _sizes[i];

		// the position first: a row computes the depth of its parts from it when its size changes
		if(_isMapComponents)
		{
			child.item.transform.localPosition = new Vector3(position.x * item.size.x, -position.y * item.size.y, position.z);
			child.item.size = new Vector3(size.x * item.size.x, size.y * item.size.y);
		}
		else
		{
			child.item.transform.localPosition = position;
			child.item.size = new Vector3(size.x, size.y);
		}
	}
	/// <summary>Puts the content back unmoved and unzoomed.</summary>
	private void reset_content()
	{
		_manipulator.Reset();
		_container.transform.localScale		= Vector3.one;
		_container.transform.localPosition	= new Vector3(0f, 0f, _zHeight);
	}
	#endregion
}
