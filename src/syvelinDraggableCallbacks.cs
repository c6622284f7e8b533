/*
 * Turns pointer movement into a target position for dragging a transform. ParseBegin records the
 * start position, the start coordinates along the object's own axes and the grab offset. ParseDrag
 * then maps the pointer back into world space at the object's original screen depth on each move
 * and applies per-axis locks in world or local space. Callers read position, prevPosition,
 * GetDeltaPosition and deltaFromOrigin after each call.
 */
using UnityEngine;

public class syvelinDraggableCallbacks : syvelinIDraggableCallbacksInfo
{
	#region private variables
	bool _local = false;
	bool _lockX = false;
	bool _lockY = false;
	bool _lockZ = false;

	Vector3 _originPosition = Vector3.zero;
	Vector3 _prevPosition = Vector3.zero;
	Vector3 _position = Vector3.zero;
	Vector3 _screenPoint = Vector3.zero;
	Vector3 _offset = Vector3.zero;
	Vector3 _projection = Vector3.zero;
	Vector3 _deltaFromOrigin = Vector3.zero;
	#endregion

	#region public methods
	public bool local { get { return _local; } set { _local = value; } }
	public bool lockX { get { return _lockX; } set { _lockX = value; } }
	public bool lockY { get { return _lockY; } set { _lockY = value; } }
	public bool lockZ { get { return _lockZ; } set { _lockZ = value; } }
	
	public Vector3 prevPosition { get { return _prevPosition; } }
	public Vector3 position { get { return _position; } }
	public Vector3 offset { get { return _offset; } }
	public Vector3 deltaFromOrigin { get { return _deltaFromOrigin; } }

	public Vector3 GetDeltaPosition()
	{
		return _position - _prevPosition;
	}
	#endregion

	#region public methods syvelinIDraggableCallbacksInfo
	public void ParseBegin( syvelinSelectionManager.SelectionData oData, Transform transform )
	{
		_originPosition = transform.position;
		// Coordinates of the start position along the transform's own right, up and forward axes;
		// a local-space lock restores the value for its axis.
		_projection.x = Vector3.Dot( transform.right, transform.position );
		_projection.y = Vector3.Dot( transform.up, transform.position );
		_projection.z = Vector3.Dot( transform.forward, transform.position );

		_screenPoint = oData.camera.WorldToScreenPoint( transform.position );
		// Offset from the pointer's world point to the object's origin, so the grabbed point stays
		// under the pointer instead of the origin jumping to it.
		_offset = _originPosition - oData.camera.ScreenToWorldPoint( new Vector3( syvelinHIDManager.position.x, syvelinHIDManager.position.y, _screenPoint.z ) );
		_prevPosition = _position = _offset;
		_deltaFromOrigin = Vector3.zero;
		
		ParseDrag( oData, transform );
	}
	public void ParseDrag( syvelinSelectionManager.SelectionData oData, Transform transform )
	{
		Vector3 curScreenPoint = new Vector3( syvelinHIDManager.position.x, syvelinHIDManager.position.y, _screenPoint.z );
		Vector3 curPosition = oData.camera.ScreenToWorldPoint( curScreenPoint );
		Vector3 v3 = curPosition + _offset;

		// Measured from the transform as it stands when this call runs, so it reflects whatever
		// position the caller applied earlier, not the value computed below.
		_deltaFromOrigin = transform.position - _originPosition;
		_prevPosition = _position;

		if( _local == true )
        {
			_position = v3;
			// Each lock replaces v3's component along that local axis with the start value: with
			// right=(1,0,0), projection.x=2 and v3.x=5 the term adds (-3,0,0), leaving x at 2.
			if( _lockX == true ) { _position += ( v3 - transform.right * Vector3.Dot( transform.right, v3 ) + transform.right * _projection.x ) - v3; }
			if( _lockY == true ) { _position += ( v3 - transform.up * Vector3.Dot( transform.up, v3 ) + transform.up * _projection.y ) - v3; }
			if( _lockZ == true ) { _position += ( v3 - transform.forward * Vector3.Dot( transform.forward, v3 ) + transform.forward * _projection.z ) - v3; }
		}
		else
		{
			// World locks hold the transform's current coordinate, not the coordinate it had when
			// the drag began.
			if( _lockX == true ) { v3.x = transform.position.x; }
			if( _lockY == true ) { v3.y = transform.position.y; }
			if( _lockZ == true ) { v3.z = transform.position.z; }
			_position = v3;
		}
	}
	public void ParseEnd( syvelinSelectionManager.SelectionData oData, Transform transform )
	{
	}
	#endregion
}
