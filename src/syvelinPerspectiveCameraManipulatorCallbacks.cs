using UnityEngine;

//--------------------------------------------------------------
// Turns the selection events on the perspective camera's background into camera manipulation:
// a drag orbits the camera around its point of interest, the mouse wheel zooms towards it, a tap
// (or a double tap) is reported with its count and a quick swipe as a gesture direction.
public class syvelinPerspectiveCameraManipulatorCallbacks
{
		#region Types

		public enum EDirection
		{
			None,
			Left,
			Right,
			Up,
			Down,
		}

		public enum EAction
		{
			Orbit,
			Zoom,
		}

		public delegate void syvelinPerspectiveCameraManipulatorEvent( syvelinPerspectiveCameraManipulatorCallbacks sender );
		public delegate void syvelinPerspectiveCameraManipulatorTapEvent( syvelinPerspectiveCameraManipulatorCallbacks sender, int count );
		public delegate void syvelinPerspectiveCameraManipulatorActionEvent( syvelinPerspectiveCameraManipulatorCallbacks sender, EAction eAction );
		public delegate void syvelinPerspectiveCameraManipulatorGestureEvent( syvelinPerspectiveCameraManipulatorCallbacks sender, EDirection eDirection, Vector2 direction );

		#endregion Types

		#region Fields

		private GameObject _object = null;
		private Camera _camera = null;
		private syvelinPixelTolerance _pixelTolerance = new syvelinPixelTolerance();
		private Vector3 _interest = Vector3.zero;
		private Vector3 _resetPosePosition = Vector3.zero;
		private Quaternion _resetPoseRotation = Quaternion.identity;
		private Vector3 _resetInterestPosePosition = Vector3.zero;
		private Vector2 _deltaOrbit = Vector2.zero;
		private Vector2 _startPosition = Vector2.zero;
		private Vector2 _lastPosition = Vector2.zero;
		private float _startTime = 0.0f;
		private float _lastTapTime = -1.0f;
		private int _tapCount = 0;
		private bool _manipulating = false;

		private const float _tapTime = 0.3f;
		private const float _gestureTime = 0.3f;

		#endregion Fields

		#region Constructors

		public syvelinPerspectiveCameraManipulatorCallbacks( GameObject oObject, Camera oCamera )
		{
			_object = oObject;
			_camera = oCamera;
			_resetPosePosition = _camera.transform.position;
			_resetPoseRotation = _camera.transform.rotation;
			_resetInterestPosePosition = _interest;
		}

		#endregion Constructors

		#region Properties

		public syvelinPerspectiveCameraManipulatorEvent onStartCallback { get; set; }
		public syvelinPerspectiveCameraManipulatorEvent onEndCallback { get; set; }
		public syvelinPerspectiveCameraManipulatorTapEvent onTapCallback { get; set; }
		public syvelinPerspectiveCameraManipulatorActionEvent onManipulateCallback { get; set; }
		public syvelinPerspectiveCameraManipulatorGestureEvent onGestureCallback { get; set; }

		public Vector3 interest
		{
			get { return _interest; }
			set { _interest = value; }
		}

		public Vector2 deltaOrbit
		{
			get { return _deltaOrbit; }
		}

		public Vector3 resetPosePosition
		{
			get { return _resetPosePosition; }
		}

		public Quaternion resetPoseRotation
		{
			get { return _resetPoseRotation; }
		}

		public Vector3 resetInterestPosePosition
		{
			get { return _resetInterestPosePosition; }
		}

		#endregion Properties

		#region Methods

		public void Parse( syvelinSelectionManager.SelectionData oData )
		{
			Vector2 position = syvelinHIDManager.position;
			switch( oData.eState )
			{
			case syvelinSelectionManager.EState.Down:
				_manipulating = true;
				_startPosition = _lastPosition = position;
				_startTime = Time.time;
				_deltaOrbit = Vector2.zero;
				_pixelTolerance.Init( position );
				if( onStartCallback != null ) onStartCallback( this );
				break;

			case syvelinSelectionManager.EState.Move:
				if( !_manipulating ) break;
				_pixelTolerance.Update( position );
				if( syvelinHIDManager.deltaZoom != 0.0f )
				{
					Vector3 toInterest = _interest - _camera.transform.position;
					_camera.transform.position += toInterest.normalized * Mathf.Min( syvelinHIDManager.deltaZoom * 0.01f, toInterest.magnitude * 0.9f );
					if( onManipulateCallback != null ) onManipulateCallback( this, EAction.Zoom );
				}
				if( _pixelTolerance.toleranceExit != 0 )
				{
					_deltaOrbit = position - _lastPosition;
					_camera.transform.RotateAround( _interest, Vector3.up, _deltaOrbit.x * 0.5f );
					_camera.transform.RotateAround( _interest, _camera.transform.right, _deltaOrbit.y * 0.5f );
					if( onManipulateCallback != null ) onManipulateCallback( this, EAction.Orbit );
				}
				_lastPosition = position;
				break;

			case syvelinSelectionManager.EState.Up:
				if( !_manipulating ) break;
				_manipulating = false;
				if( _pixelTolerance.toleranceExit == 0 )
				{
					_tapCount = ( _lastTapTime >= 0.0f && Time.time - _lastTapTime <= _tapTime ) ? _tapCount + 1 : 1;
					_lastTapTime = Time.time;
					if( onTapCallback != null ) onTapCallback( this, _tapCount );
				}
				else if( Time.time - _startTime <= _gestureTime )
				{
					Vector2 direction = ( position - _startPosition ).normalized;
					EDirection eDirection = Mathf.Abs( direction.x ) >= Mathf.Abs( direction.y )
						? ( direction.x > 0.0f ? EDirection.Right : EDirection.Left )
						: ( direction.y > 0.0f ? EDirection.Up : EDirection.Down );
					if( onGestureCallback != null ) onGestureCallback( this, eDirection, direction );
				}
				if( onEndCallback != null ) onEndCallback( this );
				break;
			}
		}

		#endregion Methods
}
