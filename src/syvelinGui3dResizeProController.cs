/*
 * Turns a button controller into a draggable handle, skinned in the warning color with no text,
 * that resizes another controller's item. AttachTo stores the target and moves the handle to the
 * target's right edge. Each drag then sets the target's size from the offset between the handle
 * and the target and calls the target's Update. Screen and size changes, and Update, snap the
 * handle back to the target. Until AttachTo is called, dragging and re-aligning do nothing.
 * onAwake must run before anything else, since it initializes the underlying button.
 */
using UnityEngine;

//--------------------------------------------------------------
public class syvelinGui3dResizeProController : syvelinIGui3dResizeProController
{
		#region Fields (2) 

		private syvelinIGui3dBaseController _itemToResize = null;
		private float _zHeight = 0.0f;
		private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

		#endregion Fields 

		#region Constructors (1) 

        public syvelinGui3dResizeProController()
        {
        }

		#endregion Constructors 

		#region Properties (3) 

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
			// Adds the base button's own depth to the offset stored in onAwake.
			get { return _base.zHeight + _zHeight; }
		}

		#endregion Properties 

		#region Methods (12) 

        public void AttachTo( syvelinIGui3dBaseController oItem )
        {
			_itemToResize = oItem;
			align_resize_to_item();
        }

        public void Update()
        {
			update_presentation();
        }

        public void onAwake(MonoBehaviour behaviour)
        {
			// init the base
			_base.onAwake(behaviour);
			_base.onGfxStateCallback += this.onGfxState;

			// change the base element to our look & feel.
			_base.item.mesh.color = syvelin.Unity.Gui.System.skin.warningColor;

			// enable dragging
			_base.item.isDraggable = true;
			_base.item.selectionCallbacks.onDragCallback += this.onDrag;

			// register item callbacks.
			_base.item.onScreenChangedCallback += this.onScreenChanged;
			_base.item.onLayerChangedCallback += this.onLayerChanged;
			_base.item.onSizeChangedCallback += this.onSizeChanged;
			_base.item.onTransparencyCallback += this.onTransparencyChanged;

			// no text
			_base.text.text = string.Empty;
			_base.text.Update();
			
			// store the base offset
			var oZ = Vector3.zero;
			oZ.z = _base.zHeight + -0.001f;
			// Stores the base depth minus 0.001 as this handle's extra depth offset.
			_zHeight = oZ.z;
		}

		public void onDestroy()
        {
			_base.onDestroy();
        }

		private void onScreenChanged(float w, float h)
        {
			update_presentation();
        }

		private void onLayerChanged(GameObject oObj, int previousLayer)
        {
		}

		private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			update_presentation();
		}

		private void onTransparencyChanged(float transparency)
		{
		}

		private void onGfxState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
		{
		}

		private void onDrag( syvelinSelectionManager.SelectionData oData )
        {
			change_size_from_resize();
		}

		private void change_size_from_resize()
		{
			if( _itemToResize != null ) 
			{
				// X is the handle's distance right of the target. Y undoes the offset applied in
				// align_resize_to_item. With the target at (0,0), the handle at (5,-3) and a
				// handle height of 1, the new size is (5,4). Placing that 5x4 size back puts the
				// handle at (5,-3) again.
				var newSize = _base.item.transform.position - _itemToResize.item.transform.position;
				newSize.y = -(newSize.y - _base.item.size.y);
				newSize.z = 0.0f;
				_itemToResize.item.size = newSize;
				_itemToResize.Update();
			}
		}

		private void align_resize_to_item()
		{
			if( _itemToResize != null ) 
			{
				var oRoot = _itemToResize.item.transform.position;
				var oSize = _itemToResize.item.size;
				
				oRoot.x += oSize.x;
				// For a 5x4 target at (0,0) and a handle height of 1, the handle goes to (5,-3).
				oRoot.y -= oSize.y - _base.item.size.y;

				_base.item.transform.position = oRoot;
			}
		}

		private void update_presentation()
		{
			align_resize_to_item();
		}

		#endregion Methods 
}
