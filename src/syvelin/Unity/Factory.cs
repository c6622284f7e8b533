/*
 * Static helpers that build scene objects for the syvelin GUI: cameras that draw one layer over
 * the scene, and controls, each made from a new named GameObject with a flat box collider and one
 * controller component. Camera creation goes through CreateCamera, which makes and parents a bare
 * Camera. CreateOrthographicCamera or CreatePerspectiveCamera then set its projection, render
 * order and layer, and the Pro variants add a component to that same object. Most control
 * factories follow one order: create, parent, add the collider, add the controller, then set
 * layerID on the controller's item. The class keeps no state, so its methods can be called in any
 * order.
 */
using UnityEngine;
using syvelin.Unity;

namespace syvelin.Unity
{    
	/// <summary>
	/// Only static members matter here; the empty constructor builds nothing.
	/// </summary>
	public class Factory{	
		//	Cameras
		public Factory(){
		}
		/// <summary>
		/// The Pro component is added to the camera's own GameObject, so it sits next to the Camera
		/// returned by CreateOrthographicCamera. layerID and depth are passed through unchanged.
		/// </summary>
		public static syvelinGui3dOrthogonalCameraPro CreateOrthographicCameraPro( Transform parent, int layerID = -1, float depth = 1f ){
			var obj = syvelin.Unity.Factory.CreateOrthographicCamera( parent, layerID, depth );
			return obj.gameObject.AddComponent<syvelinGui3dOrthogonalCameraPro>();
		}
		/// <summary>
		/// Same as the orthographic Pro helper, but built on CreatePerspectiveCamera.
		/// </summary>
		public static syvelinGui3dPerspectiveCameraPro CreatePerspectiveCameraPro( Transform parent, int layerID = -1, float depth = 1f ){
			var obj = syvelin.Unity.Factory.CreatePerspectiveCamera( parent, layerID, depth );
			return obj.gameObject.AddComponent<syvelinGui3dPerspectiveCameraPro>();
		}

		/// <summary>
		/// The returned Camera clears only depth and renders after cameras with lower depth, so it
		/// overlays what they drew. With the default layerID of -1, no layer or culling mask is
		/// touched; any value of 0 or more limits the camera to that one layer.
		/// </summary>
		public static Camera CreateOrthographicCamera( Transform parent, int layerID = -1, float depth = 1f ){
			Camera cam = syvelin.Unity.Factory.CreateCamera (parent);
			GameObject obj = cam.gameObject;
			
			// This position is set in world space after parenting, so the camera sits at z = -100
			// whatever its parent's position. Its world rotation is still identity, so it looks
			// along +z toward content near z = 0.
			cam.transform.position = new Vector3( 0f, 0f, -100f );
			cam.orthographic = true;
			// orthographicSize is half the vertical view height, so the view spans 2 world units
			// from bottom to top; the width follows the screen aspect.
			cam.orthographicSize = 1f;
			// Clearing only the depth buffer keeps the colour image left by cameras with lower
			// depth.
			cam.clearFlags = CameraClearFlags.Depth;
			cam.backgroundColor = Color.black;
			// Full viewport in normalised coordinates: the origin is at the bottom left, and width
			// and height are both 1.
			cam.rect = new Rect( 0f, 0f, 1f, 1f );
			// Cameras render in rising depth order, so the default of 1 draws after a main camera
			// left at Unity's default depth of -1.
			cam.depth = depth;
			cam.useOcclusionCulling = false;
			if ( layerID > -1 ){
				obj.layer = layerID;
				// Example: layerID 8 gives a mask of 1 << 8 = 256, so this camera draws only
				// objects on layer 8. The GameObject's own layer is set to match on the line
				// above.
				cam.cullingMask = 1 << layerID;
				
				if ( Camera.main != null ){
					// The same bit is cleared from the main camera, so the layer is drawn only by
					// this camera and not also underneath. Camera.main finds a camera tagged
					// MainCamera, and the new camera keeps the default tag, so its own mask is not
					// cleared.
					Camera.main.cullingMask &= ~cam.cullingMask;
				}
			}
			return cam;
		}
		/// <summary>
		/// Same setup as CreateOrthographicCamera, but with a perspective projection at Unity's
		/// default field of view, placed at z = -10.
		/// </summary>
		public static Camera CreatePerspectiveCamera( Transform parent, int layerID = -1, float depth = 1f ){
			Camera cam = syvelin.Unity.Factory.CreateCamera (parent);
			GameObject obj = cam.gameObject;
			
			// With perspective, distance changes how large objects appear, unlike the orthographic
			// camera above.
			cam.transform.position = new Vector3( 0f, 0f, -10f );
			cam.orthographic = false;
			cam.clearFlags = CameraClearFlags.Depth;
			cam.backgroundColor = Color.black;
			cam.rect = new Rect( 0f, 0f, 1f, 1f );
			cam.depth = depth;
			cam.useOcclusionCulling = false;
			if ( layerID > -1 ){
				obj.layer = layerID;
				cam.cullingMask = 1 << layerID;
				
				if ( Camera.main != null ){
					Camera.main.cullingMask &= ~cam.cullingMask;
				}
			}
			return cam;
		}
		/// <summary>
		/// Only creates, names and parents the GameObject and adds a Camera with Unity defaults;
		/// callers set the projection, position and layer. A null parent leaves the object at the
		/// scene root.
		/// </summary>
		public static Camera CreateCamera( Transform parent ){
			GameObject cameraObj = new GameObject ( "syvelin.Unity.Camera" );
			// Assigning Transform.parent keeps the world position, rotation and scale, so the new
			// object stays at the world origin until a caller moves it.
			cameraObj.transform.parent = parent;
			Camera cam = cameraObj.AddComponent<Camera> ();
			return cam;
		}
		
		/// <summary>
		/// Unlike the controller factories, this adds only the collider, with no component, and
		/// returns the GameObject itself.
		/// </summary>
		public static GameObject CreateObject( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Object" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			// A size of (1, 1, 0) makes a flat unit square in the object's local XY plane, centred
			// on its pivot; it scales with the transform's localScale.
			collider.size = new Vector3( 1f, 1f, 0f );
			return obj;
		}
		/// <summary>
		/// This is the pattern the control factories below repeat: a GameObject named after the
		/// control, parented, given the flat collider, then the controller, then the layer on the
		/// controller's item. Only the component type and the object name change from one factory
		/// to the next.
		/// </summary>
		public static syvelinGui3dButtonPro CreateButton( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Button" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			// The collider is attached first. Unity runs Awake inside AddComponent on an active
			// object, so the controller's startup already finds the collider.
			syvelinGui3dButtonPro controller = obj.AddComponent<syvelinGui3dButtonPro>();
			// syvelinController must be non-null as soon as AddComponent returns, or this line
			// throws NullReferenceException. layerID is used as given; no -1 check is done here,
			// unlike the camera factories.
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		/// <summary>
		/// Same build order as CreateButton, with the button matrix controller.
		/// </summary>
		public static syvelinGui3dButtonMatrixPro CreateButtonMatrix( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.ButtonMatrix" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dButtonMatrixPro controller = obj.AddComponent<syvelinGui3dButtonMatrixPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dLoaderPro CreateLoader( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Loader" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dLoaderPro controller = obj.AddComponent<syvelinGui3dLoaderPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}		
		/// <summary>
		/// Same build order as CreateButton; the title bar controller's item gets the layer.
		/// </summary>
		public static syvelinGui3dTitleBarPro CreateTitleBar( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.TitleBar" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dTitleBarPro controller = obj.AddComponent<syvelinGui3dTitleBarPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}			
		public static syvelinGui3dWindowPro CreateWindow( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Window" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dWindowPro controller = obj.AddComponent<syvelinGui3dWindowPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}			
		public static syvelinGui3dYearCalendarPro CreateYearCalendar( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.YearCalendar" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dYearCalendarPro controller = obj.AddComponent<syvelinGui3dYearCalendarPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dNumericPadPro CreateNumbericPad( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.NumericPad" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dNumericPadPro controller = obj.AddComponent<syvelinGui3dNumericPadPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dDaysPro CreateDays( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Days" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dDaysPro controller = obj.AddComponent<syvelinGui3dDaysPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dLineBorderPro CreateLineBorder( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.LineBorder" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dLineBorderPro controller = obj.AddComponent<syvelinGui3dLineBorderPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		/// <summary>
		/// Same build order as CreateButton, for the event controller.
		/// </summary>
		public static syvelinGui3dEventPro CreateEvent( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Event" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dEventPro controller = obj.AddComponent<syvelinGui3dEventPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dEventSummaryPro CreateEventSummary( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.EventSummary" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dEventSummaryPro controller = obj.AddComponent<syvelinGui3dEventSummaryPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dTabPro CreateTab( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Tab" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dTabPro controller = obj.AddComponent<syvelinGui3dTabPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dYearTimerCalendarPro CreateYearTimerCalendar( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.YearTimerCalendar" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dYearTimerCalendarPro controller = obj.AddComponent<syvelinGui3dYearTimerCalendarPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dTimerPro CreateTimer( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Timer" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dTimerPro controller = obj.AddComponent<syvelinGui3dTimerPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		/// <summary>
		/// Returns syvelinGui3dList, the only control type here without the Pro suffix, built the
		/// same way as the others.
		/// </summary>
		public static syvelinGui3dList CreateList( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.List" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dList controller = obj.AddComponent<syvelinGui3dList>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dLoginPro CreateLogin( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Login" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dLoginPro controller = obj.AddComponent<syvelinGui3dLoginPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dScrollBarPro CreateScrollBar( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.ScrollBar" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dScrollBarPro controller = obj.AddComponent<syvelinGui3dScrollBarPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dDropDownPro CreateDropDown( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.DropDown" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dDropDownPro controller = obj.AddComponent<syvelinGui3dDropDownPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dDropDownItemPro CreateDropDownItem( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.DropDownItem" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dDropDownItemPro controller = obj.AddComponent<syvelinGui3dDropDownItemPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		} 
		/// <summary>
		/// Same build order as CreateButton, for the message box controller.
		/// </summary>
		public static syvelinGui3dMessageBoxPro CreateMessageBox( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.MessageBox" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dMessageBoxPro controller = obj.AddComponent<syvelinGui3dMessageBoxPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dResizePro CreateResize( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Resize" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dResizePro controller = obj.AddComponent<syvelinGui3dResizePro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dImagePro CreateImage( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Image" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dImagePro controller = obj.AddComponent<syvelinGui3dImagePro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dSliderPro CreateSlider( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Slider" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dSliderPro controller = obj.AddComponent<syvelinGui3dSliderPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dColorPro CreateColor( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Color" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dColorPro controller = obj.AddComponent<syvelinGui3dColorPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dTextPro CreateText( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Text" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dTextPro controller = obj.AddComponent<syvelinGui3dTextPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dCameraSnapshotPro CreateCameraSnapshot( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.CameraSnapshot" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dCameraSnapshotPro controller = obj.AddComponent<syvelinGui3dCameraSnapshotPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dBarGraphPro CreateBarGraph( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.BarGraph" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dBarGraphPro controller = obj.AddComponent<syvelinGui3dBarGraphPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dChartPro CreateChart( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.Chart" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dChartPro controller = obj.AddComponent<syvelinGui3dChartPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dCharStencilPro CreateStencilChart( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.StencilChart" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dCharStencilPro controller = obj.AddComponent<syvelinGui3dCharStencilPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		public static syvelinGui3dVideoStreamPro CreateVideoStream( Transform parent, int layerID ){
			GameObject obj = new GameObject( "syvelin.Unity.VideoSteram" );
			obj.transform.parent = parent;
			BoxCollider collider = obj.AddComponent<BoxCollider>();
			collider.size = new Vector3( 1f, 1f, 0f );
			syvelinGui3dVideoStreamPro controller = obj.AddComponent<syvelinGui3dVideoStreamPro>();
			controller.syvelinController.item.layer = layerID;
			return controller;
		}
		/// <summary>
		/// The scene object gets no collider and no layer. It is marked static and stays at the
		/// scene root when no parent is given.
		/// </summary>
		public static EveScene CreateEveScene( Transform parent = null ){
			GameObject obj = new GameObject( "syvelin.Unity.EveScene" );
			obj.isStatic = true;
			obj.transform.parent = parent;
			return obj.AddComponent<EveScene>();
		}
		/// <summary>
		/// Same construction as CreateEveScene, with an EveClient component.
		/// </summary>
		public static EveClient CreateEveClient( Transform parent = null ){
			GameObject obj = new GameObject( "syvelin.Unity.EveClient" );
			obj.isStatic = true;
			obj.transform.parent = parent;
			return obj.AddComponent<EveClient>();
		}
		/// <summary>
		/// Unlike the other factories, the object comes from syvelinGui3dSystem.Create3dMenuPro,
		/// and this method only reparents and renames it. It returns the controller interface
		/// rather than a component.
		/// </summary>
		public static syvelinIGui3dMenuProController CreateMenu( Transform parent = null, bool isViewPort = false ){
			syvelinIGui3dMenuProController menu = syvelinGui3dSystem.Create3dMenuPro().syvelinController;
			// Reparenting keeps the menu item's world transform, because Transform.parent
			// assignment preserves it.
			menu.item.transform.parent = parent;
			// The rename gives the menu the same syvelin.Unity prefix as the objects built above.
			menu.item.name = "syvelin.Unity.Menu";
			return menu;
		}		
	}
}
