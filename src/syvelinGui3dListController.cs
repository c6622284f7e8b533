using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dListController : syvelinIGui3dListController
{
	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem;
		}
	}
	public syvelinGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}
	syvelinIGui3dMeshText syvelinIGui3dBaseController.text
	{
		get
		{
			return _textItem;
		}
	}
	public float zHeight
	{
		get
		{
			return _driverZ;
		}
	}
	public List<syvelinIGui3dBaseController> children
	{
		get
		{
			return _children;
		}
	}
	public GameObject driver
	{
		get
		{
			return _driver;
		}
	}
	public Vector3 driverSize
	{
		get
		{
			return _driverSize;
		}
	}
	public Vector3 driverOffset
	{
		get
		{
			return _driverOffset;
		}
		set
		{
			_driverOffset = value;
		}
	}
	public Vector3 size
	{
		get
		{
			return _baseItem.size;
		}
		set
		{
			_baseItem.size = value;
		}
	}
	public bool cursorEnabled
	{
		get
		{
			return _bCursorEnabled;
		}
		set
		{
			_bCursorEnabled = value;
			update_cursor();
		}
	}
	public bool scrollHorizontal
	{
		get
		{
			return _bScrollHorizontal;
		}
		set
		{
			_bScrollHorizontal = value;
			_draggable.lockX = !value;
		}
	}
	public bool scrollVertical
	{
		get
		{
			return _bScrollVertical;
		}
		set
		{
			_bScrollVertical = value;
			_draggable.lockY = !value;
		}
	}
	public int selectedIndex
	{
		get
		{
			return _selectedIndex;
		}
	}
	public int lastIndex
	{
		get
		{
			return _lastIndex;
		}
	}
	public syvelinIGui3dBaseController selectedItem
	{
		get
		{
			if (_selectedIndex < 0)
			{
				return null;
			}
			return _children[_selectedIndex];
		}
	}
	public syvelinDraggableCallbacks draggable
	{
		get
		{
			return _draggable;
		}
	}
	public syvelinListOnSelectionChangeCallback onSelectionChangeCallback
	{
		get
		{
			return _onSelectionChangeCallback;
		}
		set
		{
			_onSelectionChangeCallback = value;
		}
	}
	public syvelinListOnContentUpdateCallback onContentUpdateStartCallback
	{
		get
		{
			return _onContentUpdateStartCallback;
		}
		set
		{
			_onContentUpdateStartCallback = value;
		}
	}
	public syvelinListOnContentUpdateCallback onContentUpdateCallback
	{
		get
		{
			return _onContentUpdateCallback;
		}
		set
		{
			_onContentUpdateCallback = value;
		}
	}
	public syvelinListOnContentUpdateCallback onContentUpdateStopCallback
	{
		get
		{
			return _onContentUpdateStopCallback;
		}
		set
		{
			_onContentUpdateStopCallback = value;
		}
	}
	public void Init(syvelinGui3dItem oItem, GameObject oDriver, syvelinIGui3dItem oCursor)
	{
		_baseItem						= oItem;
		_driver							= oDriver;
		_driver.transform.localPosition	= new Vector3(0.0F, 0.0F, _driverZ);
		_cursor							= oCursor;
		_cursor.isInteractive			= false;
		_cursor.isActive				= false;
		_textItem						= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name		= "_textItem";
		_textItem.text					= string.Empty;
		_textItem.color					= syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent			= _baseItem.transform;
		_textItem.gameObject.transform.localPosition	= new Vector3(0.0F, 0.0F, -0.01F);
		_draggable.lockX				= !_bScrollHorizontal;
		_draggable.lockY				= !_bScrollVertical;
		_draggable.lockZ				= true;
		_momentum.time					= new Vector3(0.15F, 0.15F, 0.0F);
	}
	public void Term()
	{
		DetachCropCamera();
		_momentum.Stop(0);
		foreach (syvelinIGui3dBaseController oChild in _children)
		{
			oChild.item.selectionCallbacks.onClickedCallback -= on_item_clicked;
		}
		_onSelectionChangeCallback		= null;
		_onContentUpdateStartCallback	= null;
		_onContentUpdateCallback		= null;
		_onContentUpdateStopCallback	= null;
		_textItem.Term();
	}
	public void Update()
	{
		if (_momentum.Update())
		{
			_driver.transform.position += _momentum.deltaPosition;
			int iClamped = clamp_driver();
			if ((iClamped & 0x1) == 0x1)
			{
				_momentum.Stop(1);
			}
			if ((iClamped & 0x2) == 0x2)
			{
				_momentum.Stop(2);
			}
			Vector3 vNormalized = normalized_position();
			if (_onContentUpdateCallback != null)
			{
				_onContentUpdateCallback(this, vNormalized);
			}
			if (!_momentum.isActive && _onContentUpdateStopCallback != null)
			{
				_onContentUpdateStopCallback(this, vNormalized);
			}
		}
	}
	public void LateUpdate()
	{
		update_crop_camera();
	}
	public void ForceUpdate()
	{
		update_presentation();
	}
	public void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	public void onDown()
	{
		if (_momentum.isActive)
		{
			_momentum.Stop(0);
			if (_onContentUpdateStopCallback != null)
			{
				_onContentUpdateStopCallback(this, normalized_position());
			}
		}
	}
	public void onUp()
	{
		// a click on an item selects it through the item's own onClickedCallback
	}
	public void onDragStart()
	{
		if (_onContentUpdateStartCallback != null)
		{
			_onContentUpdateStartCallback(this, normalized_position());
		}
	}
	public void onDrag()
	{
		clamp_driver();
		if (_onContentUpdateCallback != null)
		{
			_onContentUpdateCallback(this, normalized_position());
		}
	}
	public void onDragEnd()
	{
		_momentum.Start(_draggable.GetDeltaPosition());
		if (!_momentum.isActive && _onContentUpdateStopCallback != null)
		{
			_onContentUpdateStopCallback(this, normalized_position());
		}
	}
	public void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 translation, Vector3 size)
	{
		_children.Add(oItem);
		_positions.Add(translation);
		_sizes.Add(size);
		oItem.item.transform.parent	= _driver.transform;
		oItem.item.layer			= _baseItem.layer;
		oItem.item.selectionCallbacks.lostClickIfDragged	= true;
		oItem.item.selectionCallbacks.onClickedCallback		+= on_item_clicked;
		place_child(_children.Count - 1);
		update_driver_size();
	}
	public void RemoveGui3dItem(syvelinIGui3dBaseController oItem)
	{
		int iIndex = _children.IndexOf(oItem);
		if (iIndex < 0)
		{
			return;
		}
		oItem.item.selectionCallbacks.onClickedCallback -= on_item_clicked;
		if (iIndex + 1 < _children.Count)
		{
			// the following items take the place of the removed one
			Vector3 vStep = _positions[iIndex + 1] - _positions[iIndex];
			for (int i = iIndex + 1; i < _children.Count; i++)
			{
				_positions[i] -= vStep;
				place_child(i);
			}
		}
		_children.RemoveAt(iIndex);
		_positions.RemoveAt(iIndex);
		_sizes.RemoveAt(iIndex);
		if (_selectedIndex == iIndex)
		{
			_selectedIndex = -1;
		}
		else if (_selectedIndex > iIndex)
		{
			_selectedIndex--;
		}
		update_driver_size();
		update_cursor();
	}
	public void RemoveAllItems(bool bDestroy)
	{
		foreach (syvelinIGui3dBaseController oChild in _children)
		{
			oChild.item.selectionCallbacks.onClickedCallback -= on_item_clicked;
			if (bDestroy)
			{
				UnityEngine.Object.Destroy(oChild.item.gameObject);
			}
		}
		_children.Clear();
		_positions.Clear();
		_sizes.Clear();
		_selectedIndex	= -1;
		_lastIndex		= -1;
		_momentum.Stop(0);
		update_presentation();
	}
	public void SelectItemByIndex(int index)
	{
		syvelinIGui3dBaseController oItem = null;
		if (index >= 0 && index < _children.Count)
		{
			oItem = _children[index];
		}
		select_item(oItem);
	}
	public void ReorderHorizontally(Dictionary<syvelinIGui3dBaseController, float> sizes)
	{
		float x = 0.0F;
		for (int i = 0; i < _children.Count; i++)
		{
			syvelinIGui3dBaseController oChild = _children[i];
			if (!oChild.item.isActive)
			{
				continue;
			}
			Vector3 vPosition	= _positions[i];
			Vector3 vSize		= _sizes[i];
			float fSize;
			if (sizes.TryGetValue(oChild, out fSize))
			{
				vSize.x = fSize;
			}
			vPosition.x		= x;
			_positions[i]	= vPosition;
			_sizes[i]		= vSize;
			place_child(i);
			x += vSize.x;
		}
		update_driver_size();
	}
	public void ReorderVertically(Dictionary<syvelinIGui3dBaseController, float> sizes)
	{
		float y = 0.0F;
		for (int i = 0; i < _children.Count; i++)
		{
			syvelinIGui3dBaseController oChild = _children[i];
			if (!oChild.item.isActive)
			{
				continue;
			}
			Vector3 vPosition	= _positions[i];
			Vector3 vSize		= _sizes[i];
			float fSize;
			if (sizes.TryGetValue(oChild, out fSize))
			{
				vSize.y = fSize;
			}
			vPosition.y		= y;
			_positions[i]	= vPosition;
			_sizes[i]		= vSize;
			place_child(i);
			y -= vSize.y;
		}
		update_driver_size();
	}
	public void ReorderFromContentSize()
	{
		// the items keep the places and sizes they have now
		for (int i = 0; i < _children.Count; i++)
		{
			_positions[i]	= _children[i].item.transform.localPosition;
			_sizes[i]		= _children[i].item.size;
		}
		update_driver_size();
	}
	public void AttachCropCamera(Camera oCamera)
	{
		_cropCamera = oCamera;
		syvelin.Unity.Gui.System.mainCameraSelectionManager.syvelinRegisterViewport(_cropCamera);
		update_crop_camera();
	}
	public Camera DetachCropCamera()
	{
		Camera oCamera = _cropCamera;
		syvelin.Unity.Gui.System.mainCameraSelectionManager.syvelinUnRegisterViewport(oCamera);
		_cropCamera = null;
		return oCamera;
	}
	void on_item_clicked(syvelinSelectionManager.SelectionData oData)
	{
		Transform oDriver = _driver.transform;
		for (Transform t = oData.objectSelected.transform; t != null; t = t.parent)
		{
			if (t.parent == oDriver)
			{
				foreach (syvelinIGui3dBaseController oChild in _children)
				{
					if (oChild.item.transform == t)
					{
						select_item(oChild);
						return;
					}
				}
			}
		}
	}
	void select_item(syvelinIGui3dBaseController oItem)
	{
		syvelinIGui3dBaseController oLost = selectedItem;
		_lastIndex		= _selectedIndex;
		_selectedIndex	= _children.IndexOf(oItem);
		update_cursor();
		if (_onSelectionChangeCallback != null)
		{
			_onSelectionChangeCallback(this, oItem, oLost != oItem ? oLost : null);
		}
	}
	void place_child(int index)
	{
		_children[index].item.transform.localPosition = _positions[index];
	}
	void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		update_driver_size();
		clamp_driver();
		update_cursor();
		update_crop_camera();
	}
	void update_driver_size()
	{
		// right and bottom border of the active items: the items grow along +x and -y
		Vector3 vSize = Vector3.zero;
		for (int i = 0; i < _children.Count; i++)
		{
			if (!_children[i].item.isActive)
			{
				continue;
			}
			vSize.x = Mathf.Max(vSize.x, _positions[i].x + _sizes[i].x);
			vSize.y = Mathf.Min(vSize.y, _positions[i].y - _sizes[i].y);
		}
		_driverSize = vSize;
	}
	int clamp_driver()
	{
		// keeps the content inside the list: it cannot move on an axis that does not scroll
		// and, when smaller than the list, it stays at driverOffset
		Vector3 vArea		= _baseItem.size;
		Vector3 vPosition	= _driver.transform.localPosition;
		float fOffsetX		= _driverSize.x < vArea.x ? _driverOffset.x : 0.0F;
		float fOffsetY		= -_driverSize.y < vArea.y ? _driverOffset.y : 0.0F;
		float fMaxX			= fOffsetX;
		float fMinX			= _bScrollHorizontal ? Mathf.Min(0.0F, vArea.x - _driverSize.x) + fOffsetX : fMaxX;
		float fMinY			= -fOffsetY;
		float fMaxY			= _bScrollVertical ? Mathf.Max(0.0F, -_driverSize.y - vArea.y) - fOffsetY : fMinY;
		Vector3 vClamped	= new Vector3(Mathf.Clamp(vPosition.x, fMinX, fMaxX), Mathf.Clamp(vPosition.y, fMinY, fMaxY), vPosition.z);
		int iClamped		= 0;
		if (vClamped.x != vPosition.x)
		{
			iClamped |= 0x1;
		}
		if (vClamped.y != vPosition.y)
		{
			iClamped |= 0x2;
		}
		_driver.transform.localPosition = vClamped;
		return iClamped;
	}
	Vector3 normalized_position()
	{
		Vector3 vArea		= _baseItem.size;
		Vector3 vPosition	= _driver.transform.localPosition;
		Vector3 vNormalized	= Vector3.zero;
		float fRangeX		= _driverSize.x - vArea.x;
		float fRangeY		= -_driverSize.y - vArea.y;
		if (fRangeX > 0.0F)
		{
			vNormalized.x = -vPosition.x / fRangeX;
		}
		if (fRangeY > 0.0F)
		{
			vNormalized.y = vPosition.y / fRangeY;
		}
		return vNormalized;
	}
	void update_cursor()
	{
		bool bVisible = _bCursorEnabled && _selectedIndex >= 0;
		_cursor.isActive = bVisible;
		if (bVisible)
		{
			Vector3 vPosition				= _positions[_selectedIndex];
			vPosition.z						+= _cursorZ;
			_cursor.size					= new Vector3(_sizes[_selectedIndex].x, _sizes[_selectedIndex].y, 0.0F);
			_cursor.transform.localPosition	= vPosition;
		}
	}
	void update_crop_camera()
	{
		// the crop camera shows only the area of the list, so the items scrolled out are cut
		if (_cropCamera == null)
		{
			return;
		}
		Camera oCamera	= syvelin.Unity.Gui.System.mainCamera.camera;
		Bounds oBounds	= _baseItem.bounds;
		Vector3 vMin	= oCamera.WorldToViewportPoint(oBounds.min);
		Vector3 vMax	= oCamera.WorldToViewportPoint(oBounds.max);
		Vector3 vCenter	= oBounds.center;
		vCenter.z		= oCamera.transform.position.z;
		_cropCamera.rect				= new Rect(vMin.x, vMin.y, vMax.x - vMin.x, vMax.y - vMin.y);
		_cropCamera.orthographicSize	= oBounds.size.y * 0.5F;
		_cropCamera.transform.position	= vCenter;
		_cropCamera.transform.rotation	= oCamera.transform.rotation;
	}
	syvelinGui3dItem							_baseItem;
	syvelinGui3dMeshText						_textItem;
	GameObject									_driver;
	syvelinIGui3dItem							_cursor;
	Camera										_cropCamera;
	List<syvelinIGui3dBaseController>			_children		= new List<syvelinIGui3dBaseController>();
	List<Vector3>								_positions		= new List<Vector3>();
	List<Vector3>								_sizes			= new List<Vector3>();
	Vector3										_driverSize		= Vector3.zero;
	Vector3										_driverOffset	= Vector3.zero;
	float										_driverZ		= -0.01F;
	float										_cursorZ		= 0.005F;
	bool										_bCursorEnabled		= true;
	bool										_bScrollHorizontal	= false;
	bool										_bScrollVertical	= true;
	int											_selectedIndex	= -1;
	int											_lastIndex		= -1;
	syvelinDraggableCallbacks					_draggable		= new syvelinDraggableCallbacks();
	syvelinMomentumScrolling					_momentum		= new syvelinMomentumScrolling();
	syvelinListOnSelectionChangeCallback		_onSelectionChangeCallback;
	syvelinListOnContentUpdateCallback			_onContentUpdateStartCallback;
	syvelinListOnContentUpdateCallback			_onContentUpdateCallback;
	syvelinListOnContentUpdateCallback			_onContentUpdateStopCallback;
}
