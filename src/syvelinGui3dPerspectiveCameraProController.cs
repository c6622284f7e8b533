/*
 * Sizes and places a background image across the camera frustum at the far clip plane, and caches
 * the world extent of the view at that depth. onAwake must run first: it gets the camera, creates
 * the image, and routes selection data on the image into a manipulator-callbacks object. When
 * animateGesture is false, every manipulator handler returns at once. When it is true, a drag
 * start stops the host's coroutines, a drag end starts co_release_orbit with the last orbit delta,
 * and a double tap starts co_reset_pose. Update and the image's screen callback both re-run
 * onScreenChanged.
 */
using UnityEngine;

//--------------------------------------------------------------
public class syvelinGui3dPerspectiveCameraProController : syvelinIGui3dPerspectiveCameraProController
{
		#region Fields (9) 

		private MonoBehaviour _behaviour = null;
		private Camera _camera = null;
		private syvelinIGui3dImageProController _background = null;
		private syvelinPerspectiveCameraManipulatorCallbacks _manipulatorCallbacks = null;
		private bool _animateGesture = false;

		private Vector3 _worldViewMin = Vector3.zero;
		private Vector3 _worldViewMax = Vector3.zero;
		private Vector3 _worldViewDelta = Vector3.zero;

		#endregion Fields 

		#region Constructors (1) 

        public syvelinGui3dPerspectiveCameraProController()
        {
        }

		#endregion Constructors 

		#region Properties (8) 

		public syvelinIGui3dImageProController background
		{
			get { return _background; }
		}

		public syvelinPerspectiveCameraManipulatorCallbacks manipulatorCallbacks
		{
			get { return _manipulatorCallbacks; }
		}

		public Camera camera
		{
			get { return _camera; }
		}

		public float aspectRatio
		{
			get { return _camera.aspect; }
		}

		public Vector3 worldViewMin
		{
			get { return _worldViewMin; }
		}

		public Vector3 worldViewMax
		{
			get { return _worldViewMax; }
		}

		public Vector3 worldViewDelta
		{
			get { return _worldViewDelta; }
		}

		public bool animateGesture
		{
			get { return _animateGesture; }
			set { _animateGesture = value; }
		}

		#endregion Properties 

		#region Methods (7) 

        public void Update()
        {
			onScreenChanged( -1.0f, -1.0f );
		}

		public void onAwake( MonoBehaviour behaviour )
		{
			_behaviour = behaviour;

			// arm it
			_camera = _behaviour.GetComponent<Camera>();

			_background = syvelin.Unity.Gui.System.CreateImage();
			_background.item.layer = _behaviour.gameObject.layer;
			_background.item.name = "_background";
			_background.item.transform.parent = _behaviour.transform;
			var oPosition = _background.item.transform.localPosition;
			oPosition.z = _camera.farClipPlane - 1.0f;
			_background.item.transform.localPosition = oPosition;
			_background.text.text = string.Empty;
			_background.item.onScreenChangedCallback += this.onScreenChanged;
			_background.Update();

			// The manipulator is bound to the background's GameObject and the camera, and it is
			// fed every selection event raised on that background.
			_manipulatorCallbacks = new syvelinPerspectiveCameraManipulatorCallbacks( _background.item.gameObject, _camera );
			_background.item.selectable.onSelectionCallBack += delegate( syvelinSelectionManager.SelectionData oData ) 
			{
				_manipulatorCallbacks.Parse(oData);
			};

			_manipulatorCallbacks.onStartCallback += this.onManipulatorStart;
			_manipulatorCallbacks.onEndCallback += this.onManipulatorEnd;
			_manipulatorCallbacks.onTapCallback += this.onManipulatorTap;
			_manipulatorCallbacks.onManipulateCallback += this.onManipulatorManipulate;
			_manipulatorCallbacks.onGestureCallback += this.onMainupulatorGesture;

			// The first layout runs here, because the screen callback is only raised on later
			// changes.
			onScreenChanged( -1.0f, -1.0f );
		}
		
        public void onDestroy()
        {
			_background.item.onScreenChangedCallback -= this.onScreenChanged;
		}

		private void onScreenChanged( float w, float h )
		{
			// this is how much is covered by the frustum (in world coords).
			_worldViewMin = _camera.ViewportToWorldPoint( new Vector3( 0.0f, 0.0f, _camera.farClipPlane ) );
			_worldViewMax = _camera.ViewportToWorldPoint( new Vector3( 1.0f, 1.0f, _camera.farClipPlane ) );
			_worldViewDelta = _worldViewMax - _worldViewMin;

			// update the background.
			float fTan = Mathf.Tan( _camera.fieldOfView * 0.5f * Mathf.Deg2Rad ) * 2.0f * _camera.farClipPlane;
			var oSize = new Vector3(  fTan * _camera.aspect, fTan, 0.0f );
			// Starting from the center of the far plane, moving left by half the width and up by
			// half the height lands on its top-left corner.
			var oPosition = _camera.transform.position + _camera.transform.forward * _camera.farClipPlane;
			oPosition -= _camera.transform.right * ( oSize.x * 0.5f);
			oPosition += _camera.transform.up * ( oSize.y * 0.5f );

			_background.item.size = oSize;
			_background.item.transform.position = oPosition;
		}
		
        private void onGfxCallback( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
        {
		}

        private void onMainupulatorGesture( syvelinPerspectiveCameraManipulatorCallbacks sender, syvelinPerspectiveCameraManipulatorCallbacks.EDirection eDirection, Vector2 direction )
        {
			if( !_animateGesture )
			{
				return;
			}
		}

        private void onManipulatorStart( syvelinPerspectiveCameraManipulatorCallbacks sender )
        {
			if( !_animateGesture )
			{
				return;
			}

			// Stops every coroutine on the host, which ends a running release orbit or reset pose,
			// so a new drag takes over the camera.
			_behaviour.StopAllCoroutines();
		}

        private void onManipulatorEnd( syvelinPerspectiveCameraManipulatorCallbacks sender )
        {
			if( !_animateGesture )
			{
				return;
			}

			// The coroutine is started by name on the MonoBehaviour passed to onAwake, so that
			// object must define co_release_orbit. The orbit starts from the sender's last
			// deltaOrbit.
			_behaviour.StartCoroutine( "co_release_orbit", sender.deltaOrbit );
		}

        private void onManipulatorTap( syvelinPerspectiveCameraManipulatorCallbacks sender, int count )
        {
			if( !_animateGesture )
			{
				return;
			}

			// Only a double tap acts. Other tap counts are ignored.
			if( count == 2 ) 
			{
				_behaviour.StartCoroutine( "co_reset_pose" );
			}
		}

        private void onManipulatorManipulate( syvelinPerspectiveCameraManipulatorCallbacks sender, syvelinPerspectiveCameraManipulatorCallbacks.EAction eAction )
        {
			if( !_animateGesture )
			{
				return;
			}
		}		

		#endregion Methods 
}
