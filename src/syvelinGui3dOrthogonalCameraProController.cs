/*
 * Fits a background image to the view of the Camera on the host GameObject, and caches the
 * world-space corners of that view and the world size of one screen pixel. onAwake gets the camera
 * and creates the image as its child, so it must run before Update or any screen change. After
 * that, the image's screen-changed callback and each Update both run onScreenChanged. It
 * recomputes the extents, places the image one unit inside the far clip plane, aligns it top-left
 * to the screen and sizes it to the view.
 */
using UnityEngine;

//--------------------------------------------------------------
public class syvelinGui3dOrthogonalCameraProController : syvelinIGui3dOrthogonalCameraProController
{
		#region Fields (6) 

		private MonoBehaviour _behaviour = null;
		private Camera _camera = null;
		private syvelinIGui3dImageProController _background = null;
		private Vector3 _worldViewMin = Vector3.zero;
		private Vector3 _worldViewMax = Vector3.zero;
		private Vector3 _worldViewDelta = Vector3.zero;
		/// <summary>
		/// World units per screen pixel. A view 10 units wide on a 1000-pixel screen gives x =
		/// 0.01.
		/// </summary>
		private Vector2 _pixelSize = Vector2.zero;

		#endregion Fields 

		#region Constructors (1) 

        public syvelinGui3dOrthogonalCameraProController()
        {
        }

		#endregion Constructors 

		#region Properties (6) 

		public syvelinIGui3dImageProController background
		{
			get { return _background; }
		}

		public Camera camera
		{
			get { return _camera; }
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

		public Vector2 pixelSize
		{
			get { return _pixelSize; }
		}

		#endregion Properties 

		#region Methods (7) 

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

			// The -1 arguments are placeholders. onScreenChanged ignores w and h and reads the
			// camera and Screen directly.
			onScreenChanged( -1.0f, -1.0f );
		}

        public void onDestroy()
        {
			// Only unhooks the screen callback. The background object itself is left alone here.
			_background.item.onScreenChangedCallback -= this.onScreenChanged;
		}

        public void Update()
        {
			onScreenChanged( -1.0f, -1.0f );
		}

        private void onGfxCallback( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
        {
		}

        private void onScreenChanged( float w, float h )
        {
			// Viewport (0,0) is the bottom-left and (1,1) the top-right, both taken at depth 0
			// from the camera.
			_worldViewMin = _camera.ViewportToWorldPoint( new Vector3( 0.0f, 0.0f, 0.0f ) );
			_worldViewMax = _camera.ViewportToWorldPoint( new Vector3( 1.0f, 1.0f, 0.0f ) );
			_worldViewDelta = _worldViewMax - _worldViewMin;
			_pixelSize.x = _worldViewDelta.x / Screen.width;
			_pixelSize.y = _worldViewDelta.y / Screen.height;

			var oPos = _background.item.transform.localPosition;
			oPos.z = _camera.farClipPlane - 1.0f;
			_background.item.transform.localPosition = oPos;

			// Alignment uses the image's current world position and bounds, so the z set just
			// above is already in place.
			var oAlignedPos = syvelinAlignUtility.ObjectBoundsToScreen( syvelinAlignUtility.EMode.TopLeft, _camera, _background.item.transform.position, _background.item.bounds );
			_background.item.transform.position = oAlignedPos;

			// Z is cleared before use as a size, so the image stays flat. Afterwards the
			// worldViewDelta property also reports z = 0.
			_worldViewDelta.z = 0.0f;
			// The mesh is enlarged by one pixel's width as a fraction. With pixelSize.x = 0.01,
			// the scale is 1.01 on every axis.
			_background.item.mesh.scale = Vector3.one * (1.0f + _pixelSize.x);
			_background.item.size = _worldViewDelta;
		}

		#endregion Methods 
}
