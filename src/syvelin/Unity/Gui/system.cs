/*
 * Sets up and runs a Unity GUI made of several stacked cameras, and keeps all of its state in
 * static fields shared by every caller. Init must run before any other member. It adds the system,
 * input and keyboard components to the given behaviour's object and loads the skin. It then
 * creates the main orthographic camera, a hidden perspective camera, the popup, dropdown,
 * message-box and overlay cameras, and an optional blur camera. The Show and Hide pairs reuse
 * those objects: they switch a camera on or off, register or unregister its viewport with the main
 * camera's selection manager, and move items onto that camera's layer. Invisible full-width
 * buttons catch clicks outside the keyboard, overlay or dropdown and close them.
 */
using System;
using UnityEngine;

/// <summary>
/// Parameterless callback that ShowOverlayCamera calls after its click-to-close region has been
/// clicked and the overlay viewport unregistered.
/// </summary>
public delegate void OverlayLayerEvent();

namespace syvelin.Unity.Gui
{
	/// <summary>
	/// Static facade over the GUI setup; every member reads the static fields filled by Init, so
	/// calling anything else first reaches null references.
	/// </summary>
	public class System
	{
		#region PUBLIC

		/// <summary>
		/// Bit values for the fx mask passed to Init; each member is tested with a bitwise AND, and
		/// Blur is the only bit defined.
		/// </summary>
		public enum EFx
		{
			Blur = 0x00000001
		}
		/// <summary>
		/// Picks how the main orthographic camera and the perspective camera combine; applied by
		/// SetLayout.
		/// </summary>
		public enum ELayout
		{
			View2D,
			View3D,
			View3DOver2D
		}

		//
		// Properties
		//
		public static syvelinIGui3dSkinPro skin { get { return _skin; } }
		/// <summary>
		/// Reads _behaviour, which stays null until Init assigns it, so this throws if used before
		/// Init.
		/// </summary>
		public static Transform transform { get { return _behaviour.transform; } }
		/// <summary>
		/// The layer IDs come from fixed private fields (26 to 31), not from project settings, so
		/// callers can build culling masks with them before Init.
		/// </summary>
		public static int dropdownLayerID { get { return _dropdownLayerID; } }
		public static int mainLayerID { get { return _mainLayerID; } }
		public static int overlayLayerID { get { return _overlayLayerID; } }
		public static int mainGuiNoBlurLayerID { get { return _mainGuiNoBlurLayerID; } }
		public static int perspectiveLayerID { get { return _perspectiveLayerID; } }
		/// <summary>
		/// Click tolerance in pixels: 25 by 25 by default, replaced in Init when the system reports
		/// a positive dpi.
		/// </summary>
		public static Vector2 pixelTollerance { get { return _pixelTollerance; } }
		public static syvelinIGui3dOrthogonalCameraProController mainCamera { get { return _mainCamera; } }
		public static syvelinIGui3dPerspectiveCameraProController perspectiveCamera { get { return _perspectiveCamera; } }
		public static syvelinSelectionManager mainCameraSelectionManager { get { return _mainCameraSelectionManager; } }
		public static syvelinIGui3dEveCursorProController sharedCursor { get { return _sharedCursor; } }
		public static syvelinIGui3dEveLogBarProController logBar { get { return _logBar; } }

		/// <summary>
		/// Sets the layout.
		/// </summary>
		/// <param name="eLayout">EL ayout.</param>
		public static void SetLayout(ELayout eLayout)
		{
			// The layout is stored before the switch so _eLayout holds it even when either camera
			// is still null.
			_eLayout = eLayout;
			// Unity renders cameras with lower depth first, so a perspective depth of -3 draws the
			// 3D scene earlier than at -2; the background toggles decide which view shows through
			// the other.
			switch(_eLayout)
			{
			case ELayout.View2D:
				if(_mainCamera != null)
				{ _mainCamera.background.item.isActive = true; }
				if(_perspectiveCamera != null)
				{ _perspectiveCamera.camera.gameObject.SetActive(false); }
				break;
			// Pure 3D: hiding the main background lets the perspective camera's image show through
			// the orthographic GUI.
			case ELayout.View3D:
				if(_mainCamera != null)
				{ _mainCamera.background.item.isActive = false; }
				if(_perspectiveCamera != null)
				{
					_perspectiveCamera.camera.depth = -3;
					_perspectiveCamera.camera.gameObject.SetActive(true);
				}
				break;
			// 3D over 2D: the main background stays visible and the perspective camera drops its
			// own background, so only its 3D content is drawn over the 2D scene.
			case ELayout.View3DOver2D:
				if(_mainCamera != null)
				{ _mainCamera.background.item.isActive = true; }
				if(_perspectiveCamera != null)
				{
					_perspectiveCamera.background.item.isActive = false;
					_perspectiveCamera.camera.depth = -2;
					_perspectiveCamera.camera.gameObject.SetActive(true);
				}
				break;
			}
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public static void Init(MonoBehaviour istance,
			int frameRate = 60,
			bool forceDesktopInput = false,
			syvelinEGui3dSkinPro eSkin = syvelinEGui3dSkinPro.Eve,
			int fx = 0x00000000)
		{
			// Any exception stops the rest of the setup and is only written to the console; fields
			// assigned before the failure keep their new values, and later ones keep their old
			// ones.
			try
			{
				// checks if reinit without Term
				Term();

				// init main behaviour
				_behaviour = istance;
				// Turns off Unity's GUILayout pass for this behaviour's OnGUI, since the GUI is
				// drawn with meshes and cameras instead.
				_behaviour.useGUILayout = false;

				// init main holder
				GameObject mainHolder = _behaviour.gameObject;
				// Marks the root holder static.
				mainHolder.isStatic = true;

				// init system
				syvelinSystem.frameRate = frameRate;
				// Both static settings are assigned before AddComponent, so they are already in
				// place when the component receives its first callbacks.
				syvelinSystem.forceDesktopInput = forceDesktopInput;
				_system = mainHolder.AddComponent<syvelinSystem>();
				_hidManager = mainHolder.AddComponent<syvelinHIDManager>();
				// Only the keyboard controller is kept; ShowKeyboard and the Hide methods go
				// through it.
				_keboardManager = mainHolder.AddComponent<syvelinKeyboardManager>().syvelinController;

				// init Gui
				_pixelTollerance = new Vector2(25, 25);
				if(syvelinSystem.dpi > 0)
				{
					// Tolerance scales with screen density, for example a dpi of 200 gives (200 /
					// 100) * 10 = 20 on both axes.
					_pixelTollerance.x = _pixelTollerance.y = (syvelinSystem.dpi / 100) * 10;
				}

				// init skin
				_skin = new syvelinGui3dSkinPro();
				// The skin must load before the cameras, because their background colours and
				// textures are read from it just below.
				_skin.Init(eSkin);

				// init main camera
				_mainCamera = Factory.CreateOrthographicCameraPro(_behaviour.transform, _mainLayerID, -2).syvelinController as syvelinIGui3dOrthogonalCameraProController;
				// The MainCamera tag lets Unity's Camera.main return this camera.
				_mainCamera.camera.tag = "MainCamera";
				// Every GUI camera adds the no-blur layer to its culling mask, so items moved onto
				// that layer by GetBluredTextureSetting are still drawn by them while the blur
				// camera skips them.
				_mainCamera.camera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_mainCamera.camera.name = "_mainCamera";
				// The one audio listener for the scene is put on the main camera.
				_mainCameraAudioListener = _mainCamera.camera.gameObject.AddComponent<AudioListener>();
				_mainCamera.background.backgroundColor = _skin.backgroundColor;
				_mainCamera.background.imageColor = _skin.backgroundSceneColor;
				_mainCamera.background.image = _skin.backgroundSceneTexture;

				// init selection manager
				_mainCameraSelectionManager = _mainCamera.camera.gameObject.AddComponent<syvelinSelectionManager>() as syvelinSelectionManager;

				// init perspective hidden camera
				_perspectiveCamera = Factory.CreatePerspectiveCameraPro(_behaviour.transform, _perspectiveLayerID, -3).syvelinController as syvelinIGui3dPerspectiveCameraProController;
				_perspectiveCamera.camera.name = "_perspectiveCamera";
				_perspectiveCamera.camera.gameObject.layer = _perspectiveLayerID;
				_perspectiveCamera.camera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_perspectiveCamera.background.backgroundColor = _skin.backgroundColor;
				_perspectiveCamera.background.imageColor = _skin.backgroundSceneColor;
				_perspectiveCamera.background.image = _skin.backgroundSceneTexture;
				// Created hidden; SetLayout turns it on for the two 3D layouts.
				_perspectiveCamera.camera.gameObject.SetActive(false);
				// The perspective viewport is registered once here and stays registered even while
				// its camera is inactive.
				_mainCameraSelectionManager.syvelinRegisterViewport(_perspectiveCamera.camera);

				// init popup camera
				_popupCamera = Factory.CreateOrthographicCamera(_behaviour.transform, _popupLayerID, 2);
				_popupCamera.name = "_popupCamera";
				_popupCamera.gameObject.layer = _popupLayerID;
				_popupCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_popupCamera.gameObject.SetActive(false);

				// init dropdown camera
				_dropdownCamera = Factory.CreateOrthographicCamera(_behaviour.transform, _dropdownLayerID, 3);
				_dropdownCamera.name = "_dropdownCamera";
				_dropdownCamera.gameObject.layer = _dropdownLayerID;
				_dropdownCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_dropdownCamera.gameObject.SetActive(false);

				// init dropdown list
				_dropdownList = CreateList();
				_dropdownList.item.name = "_dropdownList";
				_dropdownList.item.layer = _dropdownLayerID;
				_dropdownList.item.transform.parent = mainHolder.transform;
				_dropdownList.horizontal = false;
				_dropdownList.item.mesh.color = _skin.backgroundColor;
				_dropdownList.scrollBar.item.isActive = true;
				// The dropdown camera crops the list to its bounds.
				_dropdownList.AttachCropCamera(_dropdownCamera);
				_dropdownList.item.isActive = false;

				// setup event region for dropdown
				_dropdownEventRegion = Factory.CreateButton(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dButtonProController;
				_dropdownEventRegion.item.name = "_dropdownEventRegion";
				_dropdownEventRegion.text.text = string.Empty;
				_dropdownEventRegion.item.isActive = false;
				_dropdownEventRegion.item.transparency = 1;
				// An empty state handler, so pressing or hovering the invisible region runs no
				// state reaction.
				_dropdownEventRegion.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
				};
				// On each screen change the region is resized to the full world width of the main
				// camera by 2 units tall and realigned, so it keeps covering the screen.
				_dropdownEventRegion.item.onScreenChangedCallback += delegate(float w, float h) {
					_dropdownEventRegion.item.size = new Vector3(mainCamera.worldViewDelta.x, 2, 0);
					_dropdownEventRegion.item.AlignToScreen();
				};

				// setup event region for selections
				_selectionEventRegion = Factory.CreateButton(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dButtonProController;
				_selectionEventRegion.item.name = "_selectionEventRegion";
				_selectionEventRegion.text.text = string.Empty;
				_selectionEventRegion.item.isActive = false;
				_selectionEventRegion.item.transparency = 1;
				_selectionEventRegion.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
				};
				_selectionEventRegion.item.onScreenChangedCallback += delegate(float w, float h) {
					_selectionEventRegion.item.size = new Vector3(mainCamera.worldViewDelta.x, 2, 0);
					_selectionEventRegion.item.AlignToScreen();
				};
				
				// unRegister dropdown camera viewport
				_mainCameraSelectionManager.syvelinUnRegisterViewport(_dropdownCamera);

				// init message box camera
				_messageBoxCamera = Factory.CreateOrthographicCamera(_behaviour.transform, _messageBoxLayerID, 5);
				_messageBoxCamera.name = "_messageBoxCamera";
				_messageBoxCamera.gameObject.layer = _messageBoxLayerID;
				_messageBoxCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_messageBoxCamera.gameObject.SetActive(false);

				// init message box
				_messageBox = CreateMessageBox();
				_messageBox.item.name = "_messageBox";
				_messageBox.item.layer = _messageBoxLayerID;
				_messageBox.item.transform.parent = mainHolder.transform;
				_messageBox.item.isActive = false;

				// init cursor
				_sharedCursor = msFactory.CreateCursor();
				_sharedCursor.item.name = "_sharedCursor";
				_sharedCursor.item.layer = _mainLayerID;
				_sharedCursor.item.transform.parent = mainHolder.transform;
				_sharedCursor.item.isActive = false;
				
				// init log bar
				_logBar = msFactory.CreateLogBar();
				_logBar.item.name = "_logBar";
				_logBar.item.layer = _mainLayerID;
				_logBar.item.transform.parent = mainHolder.transform;
				_logBar.item.isActive = false;

				// init overlayCamera
				_overlayCamera = Factory.CreateOrthographicCamera(_behaviour.transform, _messageBoxLayerID, 5);
				_overlayCamera.name = "_overlayCamera";
				_overlayCamera.gameObject.layer = _overlayLayerID;
				_overlayCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_overlayCamera.gameObject.SetActive(false);

				// setup fx cameras
				_fxMask = fx;
				// A parent for fx cameras is made only when some fx bit is set, and the blur block
				// below relies on it.
				if(_fxMask != 0)
				{
					_fxParent = new GameObject("_fxParent");
					_fxParent.transform.parent = mainHolder.transform;
				}

				// init blur
				if((_fxMask & (int) EFx.Blur) == (int) EFx.Blur)
				{
					Camera blurCamera = Factory.CreateOrthographicCamera(_fxParent.transform, -1, 1);
					blurCamera.name = "_fxBlurCamera";
					// The blur camera sees only the main and popup layers and leaves out the
					// no-blur layer, which is what lets GetBluredTextureSetting exclude items from
					// the blurred image.
					blurCamera.cullingMask = (1 << _mainLayerID) | (1 << _popupLayerID);
					_fxCamera = blurCamera.gameObject.AddComponent<syvelinGui3dCameraBlurPro>().syvelinController as syvelinIGui3dCameraBlurProController;
				}

				// init 3dSystem
				syvelinGui3dSystem.Init(_behaviour);
			}
			catch (Exception e)
			{ Console.WriteLine(e); }
		}

		/// <summary>
		/// Releases resources
		/// </summary>
		public static void Term()
		{
			// Releases only the skin and clears the system and input manager references; the
			// cameras and other created objects stay in the static fields until the next Init
			// replaces them.
			try
			{
				// skin & others
				if(_skin != null)
				{
					_skin.Term();
					_skin = null;
				}
				_hidManager = null;
				_system = null;
			}
			catch (Exception e)
			{ Console.WriteLine(e); }
		}

		/// <summary>
		/// Shows the keyboard.
		/// </summary>
		/// <param name="text">Text.</param>
		public static void ShowKeyboard(syvelinIGui3dTextProController text, bool closeOnClick = true)
		{
			bool multiLine = false;
			// The keyboard's secure mode follows the text field's password flag, so a password
			// field opens a masked keyboard.
			if(_keboardManager.secure != text.text.password)
			{ _keboardManager.secure = text.text.password; }

			// A keyboard action closes the keyboard, clears this callback so it fires once, and
			// hides the click-outside region.
			_keboardManager.onKeyboardCallback = delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController) {
				_keboardManager.CloseKeyboard();
				sender.onKeyboardCallback = null;
				_selectionEventRegion.item.isActive = false;
			};
			_keboardManager.OpenKeyboard(text, multiLine);
			// With closeOnClick, the shared full-screen region is moved to depth -9.5 on the
			// text's layer, so a click anywhere outside the keyboard on that layer closes it.
			if(closeOnClick)
			{
				Vector3 position = _selectionEventRegion.item.transform.position;
				position.z = _selectionAreaDepth;
				_selectionEventRegion.item.isActive = true;
				_selectionEventRegion.item.layer = text.item.layer;
				_selectionEventRegion.item.transform.position = position;
				_selectionEventRegion.onClickedCallback = delegate(syvelinIGui3dButtonProController sender) {
					_selectionEventRegion.item.isActive = false;
					// The region goes back to the main layer so it is in its default state for the
					// next user.
					_selectionEventRegion.item.layer = _mainLayerID;
					_keboardManager.CloseKeyboard();
				};
			}
		}

		/// <summary>
		/// Hides the keyboard.
		/// </summary>
		public static void HideKeyboard()
		{
			_keboardManager.CloseKeyboard();
			// Puts the click-outside region back on the main layer but leaves it active, unlike
			// HideKeyboardWithoutDone.
			_selectionEventRegion.item.layer = _mainLayerID;
		}

		/// <summary>
		/// Hides the keyboard without done.
		/// </summary>
		public static void HideKeyboardWithoutDone()
		{
			_selectionEventRegion.item.isActive = false;
			_selectionEventRegion.item.layer = _mainLayerID;
			// The region is reset before the keyboard closes.
			_keboardManager.CloseKeyboardWithoutDone();
		}

		/// <summary>
		/// Shows the message box.
		/// </summary>
		/// <param name="strMessage">String message.</param>
		public static void ShowMessageBox(string strMessage, EPriorityLevel eLevel = EPriorityLevel.Level_Info)
		{
			_messageBoxCamera.gameObject.SetActive(true);
			// Registering the viewport lets the selection manager handle clicks on the message box
			// camera while it is shown.
			_mainCameraSelectionManager.syvelinRegisterViewport(_messageBoxCamera);
			_messageBox.item.isActive = true;
			// Alert and warning pick their skin colours; any other level, including the default
			// Level_Info, uses the skin background colour.
			switch(eLevel)
			{
			case EPriorityLevel.Level_Alert:
				_messageBox.selectionAreaColor = _skin.alertColor;
				break;
			case EPriorityLevel.Level_Warning:
				_messageBox.selectionAreaColor = _skin.warningColor;
				break;
			default:
				_messageBox.selectionAreaColor = _skin.backgroundColor;
				break;
			}
			_messageBox.message = strMessage;
			// Size is fitted to the text before aligning, so the alignment uses the new size.
			_messageBox.FitToText();
			_messageBox.item.AlignToScreen();
			
			// Update runs before the position is read, and the depth is then forced to -90 so the
			// box sits in front of the other GUI depths used here.
			_messageBox.Update();
			Vector3 pos = _messageBox.item.transform.position;
			pos.z = _messageBoxDepth;
			_messageBox.item.transform.position = pos;
			// Declared null first so the anonymous method can refer to itself and remove itself
			// from the event after one call.
			syvelinGui3dMessageBoxProControllerEvent messageBoxSelectionArea = null;
			// Selecting the box's area undoes everything this method switched on: the viewport,
			// the camera and the box.
			messageBoxSelectionArea = delegate(syvelinIGui3dMessageBoxProController sender) {
				_mainCameraSelectionManager.syvelinUnRegisterViewport(_messageBoxCamera);
				_messageBoxCamera.gameObject.SetActive(false);
				_messageBox.item.isActive = false;
				_messageBox.onSelectionAreaCallback -= messageBoxSelectionArea;
			};
			_messageBox.onSelectionAreaCallback += messageBoxSelectionArea;
		}

		/// <summary>
		/// Sets the layer for messagebox rendering and get the item to stay on top
		/// </summary>
		/// <param name="item">Item.</param>
		public static void ShowLayerMessageBox(syvelinIGui3dBaseController item)
		{
			// Hiding first means a repeated call unregisters the viewport before registering it
			// again.
			HideLayerMessageBox();
			_messageBoxCamera.gameObject.SetActive(true);
			_mainCameraSelectionManager.syvelinRegisterViewport(_messageBoxCamera);
			// Only the item's own layer is changed; its children and its previous layer are not
			// touched or saved.
			item.item.layer = _messageBoxLayerID;
		}

		/// <summary>
		/// Hides the layer message box.
		/// </summary>
		public static void HideLayerMessageBox()
		{
			_mainCameraSelectionManager.syvelinUnRegisterViewport(_messageBoxCamera);
			_messageBoxCamera.gameObject.SetActive(false);
		}

		/// <summary>
		/// Sets the layer for popup rendering and get the item to stay on top
		/// </summary>
		/// <param name="item">Item.</param>
		public static void ShowLayerPopUp(syvelinIGui3dBaseController item)
		{
			// Same pattern as ShowLayerMessageBox, for the popup camera and layer 28.
			HideLayerPopUp();
			_popupCamera.gameObject.SetActive(true);
			_mainCameraSelectionManager.syvelinRegisterViewport(_popupCamera);
			item.item.layer = _popupLayerID;
		}

		/// <summary>
		/// Hides the layer pop up.
		/// </summary>
		public static void HideLayerPopUp()
		{
			_mainCameraSelectionManager.syvelinUnRegisterViewport(_popupCamera);
			_popupCamera.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows an overlayCamera above everything but the messageBox camera
		/// </summary>
		public static void ShowOverlayCamera(bool bShow = true, bool closeOnClick = false, OverlayLayerEvent onClickedCallback = null)
		{
			// bShow only switches the overlay camera; closeOnClick can arm the click region in
			// either case, but with bShow false the region is switched off again at the end.
			_overlayCamera.gameObject.SetActive(bShow);
			if(closeOnClick)
			{
				Vector3 position = _selectionEventRegion.item.transform.position;
				position.z = _selectionAreaDepth;
				_selectionEventRegion.item.isActive = true;
				_selectionEventRegion.item.transform.position = position;
				// A click outside unregisters the overlay viewport and runs the caller's callback,
				// but leaves the overlay camera active.
				_selectionEventRegion.onClickedCallback = delegate(syvelinIGui3dButtonProController sender) {
					_selectionEventRegion.item.isActive = false;
					_mainCameraSelectionManager.syvelinUnRegisterViewport(_overlayCamera);
					if(onClickedCallback != null)
					{ onClickedCallback(); }
				};
			}
			if(bShow)
			{ _mainCameraSelectionManager.syvelinRegisterViewport(_overlayCamera); }
			else
			{
				_mainCameraSelectionManager.syvelinUnRegisterViewport(_overlayCamera);
				_selectionEventRegion.item.isActive = false;
			}
		}

		/// <summary>
		/// Shows the drop down.
		/// </summary>
		/// <param name="dropdown">Dropdown.</param>
		public static void ShowDropDown(syvelinIGui3dDropDownProController dropdown,
			Action onCloseDropDownCallBack = null)
		{
			// Only one dropdown can be open at a time; a call while the list is showing does
			// nothing.
			if(_dropdownList.item.isActive)
			{
				return;
			}

			// Callback
			_onCloseDropDownCallBack = onCloseDropDownCallBack;

			// setup dropdown camera
			_mainCameraSelectionManager.syvelinRegisterViewport(_dropdownCamera);

			// compute bounds to show
			Vector3 scale = dropdown.item.transform.lossyScale;
			Vector3 eventPosition = _dropdownEventRegion.item.transform.position;

			Vector3 size = dropdown.item.size;
			// The item's local size times its world scale gives the row size in world units.
			size.x *= scale.x;
			size.y *= scale.y;

			Vector3 inputPosition = dropdown.item.transform.position;
			// Full list height is one row per item, for example 5 rows of 0.1 give 0.5; zero items
			// give 0, and the method returns without showing anything.
			float dropdownHeight = size.y * dropdown.countItems;
			float refHeight = dropdownHeight;
			float finalHeight = refHeight;
			if(refHeight <= 0)
			{
				return;
			}
			// The list starts one row below the dropdown at depth -10.
			Vector3 finalPosition = new Vector3(inputPosition.x, inputPosition.y - size.y, _dropdownDepth);
			// The space available below runs from the list's top edge down to y = -1, for example
			// a top at 0.3 gives 1.3, and the height is capped at the full list height.
			finalHeight = 1 + finalPosition.y;
			if(dropdownHeight < finalHeight)
			{
				finalHeight = dropdownHeight;
			}
			Vector3 finalSize = new Vector3(size.x, finalHeight, 0);

			// When the longest text plus the icon width plus a 0.01 margin is wider than the
			// scaled row, the list widens to that length times the x scale.
			float textLength = dropdown.maxTextLength + dropdown.icon.item.size.x + 0.01f;
			if(textLength > size.x)
			{
				finalSize.x = textLength * scale.x;
			}
			
			// The click region sits 0.001 past the list's depth, so the list and region never
			// share a depth.
			eventPosition.z = finalPosition.z + 0.001f;
			_dropdownEventRegion.item.isActive = true;
			_dropdownEventRegion.item.layer = dropdown.item.layer;
			_dropdownEventRegion.item.transform.position = eventPosition;
			// A click outside closes the list, empties it, frees the viewport and runs the
			// caller's close callback; unlike HideDropDown it does not clear that callback.
			_dropdownEventRegion.onClickedCallback = delegate(syvelinIGui3dButtonProController sender) {
				_mainCameraSelectionManager.syvelinUnRegisterViewport(_dropdownCamera);
				_dropdownEventRegion.item.layer = _mainLayerID;
				_dropdownEventRegion.item.isActive = false;
				_dropdownList.item.isActive = false;
				_dropdownList.RemoveAllItems(true);
				_dropdownCamera.gameObject.SetActive(false);
				if(_onCloseDropDownCallBack != null)
				{
					_onCloseDropDownCallBack();
				}
			};

			// align to bottom if needed
			bool alignToBottom = false;
			// When the list would start below y = -0.3 it opens upward: the height becomes half
			// the view height minus the dropdown's y (capped at the list height) and the list is
			// placed above the dropdown.
			if(finalPosition.y < -0.3f)
			{
				// For example, a view 2 units tall with the dropdown at y = -0.5 gives 2 - (1 -
				// 0.5) = 1.5 before the cap.
				finalHeight = _mainCamera.worldViewDelta.y - (_mainCamera.worldViewDelta.y * 0.5f + inputPosition.y);
				if(dropdownHeight < finalHeight)
				{
					finalHeight = dropdownHeight;
				}
				alignToBottom = true;
				finalPosition.y = inputPosition.y + finalHeight;
				finalSize.y = finalHeight;
			}

			_dropdownCamera.gameObject.SetActive(true);
			_dropdownList.item.size = finalSize;
			_dropdownList.item.transform.position = finalPosition;
			_dropdownList.item.isActive = true;
			// Picking a row writes its index in the list's children back to the dropdown and then
			// closes by calling the outside-click handler directly with a null sender.
			_dropdownList.onSelectionChangedCallback = delegate(syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) {
				if(selected != null)
				{
					int selectedIndex = _dropdownList.children.IndexOf(selected);
					dropdown.selectedItem = selectedIndex;
					dropdown.Update();
				}
				_dropdownEventRegion.onClickedCallback(null);
			};

			// setup items
			float textFontSize = dropdown.text.fontSize;
			switch(dropdown.eVisualItemsStyle)
			{
			// EveClassic: rows alternate between the two skin colours; even flips before it is
			// used, so the first row gets colour B, the second A, and so on.
			case syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic:
				{
					_dropdownList.item.transparency = dropdown.item.transparency;

					bool even = true;
					for (int i = 0; i < dropdown.countItems; i++)
					{
						syvelinGui3dDropDownProController.Item item = dropdown.GetItem(i);
						syvelinIGui3dDropDownItemProController drop = CreateDropDownItem();
						drop.item.transparency = dropdown.item.transparency;
						even = !even;
						if(even)
						{ drop.item.mesh.color = _skin.eveBackgroundColorA; }
						else
						{ drop.item.mesh.color = _skin.eveBackgroundColorB; }
						drop.text.fontSize = textFontSize;
						drop.item.size = new Vector3(finalSize.x, size.y, 0);
						drop.text.text = item.name;
						drop.icon.item.mesh.color = drop.text.color = item.color;
						drop.icon.item.mesh.texture = item.texture;
						drop.icon.item.mesh.textureSize = new Vector2(item.textureTransform.x, item.textureTransform.y);
						drop.icon.item.mesh.textureOffset = new Vector2(item.textureTransform.z, item.textureTransform.w);
						drop.Update();
						_dropdownList.AddItem(drop, null);
					}
				}
				break;
			// Normal: the list gets a fixed transparency of 0.08 and each row's background colour
			// is scaled to 30 percent with no texture.
			case syvelinGui3dDropDownProController.EVisualItemsStyle.Normal:
				{
					_dropdownList.item.transparency = 0.08f;
					_dropdownList.item.size = finalSize;
					for(int i = 0; i < dropdown.countItems; ++i)
					{
						syvelinGui3dDropDownProController.Item item = dropdown.GetItem(i);
						syvelinIGui3dDropDownItemProController drop = CreateDropDownItem();
						drop.item.transparency = dropdown.item.transparency;
						drop.line = false;
						
						drop.item.mesh.texture = null;
						drop.item.mesh.color *= 0.3f;
						drop.text.fontSize = textFontSize;
						drop.item.size = new Vector3(finalSize.x, size.y, 0);
						drop.text.overflow = false;
						drop.text.text = item.name;
						drop.icon.item.mesh.color = drop.text.color = item.color;
						drop.icon.item.mesh.texture = item.texture;
						drop.icon.item.mesh.textureSize = new Vector2(item.textureTransform.x, item.textureTransform.y);
						drop.icon.item.mesh.textureOffset = new Vector2(item.textureTransform.z, item.textureTransform.w);
						drop.Update();
						_dropdownList.AddItem(drop, null);
					}
				}
				break;
			// Auto: the row backgrounds almost disappear (colour times 0.01) and the list
			// background is chosen against the average grayscale of the item colours.
			case syvelinGui3dDropDownProController.EVisualItemsStyle.Auto:
				{
					float avgGrayColor = 0;
					_dropdownList.item.size = finalSize;
					for(int i = 0; i < dropdown.countItems; ++i)
					{
						syvelinGui3dDropDownProController.Item item = dropdown.GetItem(i);
						syvelinIGui3dDropDownItemProController drop = CreateDropDownItem();
						Color itemColor = item.color;
						drop.line = false;
						
						drop.item.mesh.texture = null;
						drop.item.mesh.color *= 0.01f;
						drop.text.fontSize = textFontSize;
						drop.item.size = new Vector3(finalSize.x, size.y, 0);
						drop.text.overflow = false;
						drop.text.text = item.name;
						drop.icon.item.mesh.color = drop.text.color = itemColor;
						drop.icon.item.mesh.texture = item.texture;
						drop.icon.item.mesh.textureSize = new Vector2(item.textureTransform.x, item.textureTransform.y);
						drop.icon.item.mesh.textureOffset = new Vector2(item.textureTransform.z, item.textureTransform.w);
						drop.Update();
						_dropdownList.AddItem(drop, null);
						avgGrayColor += itemColor.grayscale;
					}
					// Dividing by at least 1 avoids a division by zero, though zero items already
					// returned earlier.
					avgGrayColor /= dropdown.countItems > 0 ? dropdown.countItems : 1;
					// A bright average gives a black background and a dark one white, for example
					// grayscales 0.8 and 0.4 average to 0.6, which picks black.
					_dropdownList.item.mesh.color = avgGrayColor >= 0.5f ? Color.black : Color.white;
					_dropdownList.item.mesh.transparency = 0.08f;
				}
				break;
			}
			// An upward list aligns its content to the bottom, so the rows nearest the dropdown
			// stay in view.
			if(alignToBottom)
			{ _dropdownList.AlignContent(true); }
			// After the final size and position are set, the list is pushed back inside the screen
			// and refreshed.
			_dropdownList.item.MoveInsideScreen();
			_dropdownList.Update();
		}

		/// <summary>
		/// Hides the drop down.
		/// </summary>
		public static void HideDropDown()
		{
			// Same teardown as the outside-click handler in ShowDropDown, but it also clears the
			// stored close callback so it cannot run twice.
			_mainCameraSelectionManager.syvelinUnRegisterViewport(_dropdownCamera);
			_dropdownEventRegion.item.layer = _mainLayerID;
			_dropdownEventRegion.item.isActive = false;
			_dropdownList.item.isActive = false;
			_dropdownList.RemoveAllItems(true);
			_dropdownCamera.gameObject.SetActive(false);
			if(_onCloseDropDownCallBack != null)
			{
				_onCloseDropDownCallBack();
			}
			_onCloseDropDownCallBack = null;
		}

		/// <summary>
		/// Gets the bluredTexture's setting.
		/// </summary>
		/// <returns><c>true</c>, if bluredTexture settings was gotten, <c>false</c> otherwise.</returns>
		/// <param name="item">Item.</param>
		/// <param name="newLayer">New layer.</param>
		/// <param name="texture">Texture.</param>
		/// <param name="textureOffset">Texture offset.</param>
		/// <param name="textureSize">Texture size.</param>
		public static bool GetBluredTextureSetting(syvelinIGui3dBaseController item,
			out int newLayer,
			out RenderTexture texture,
			out Vector2 textureOffset,
			out Vector2 textureSize)
		{
			// The outputs are set first, so callers get the no-blur layer and empty texture values
			// even when no blur camera exists and false is returned.
			newLayer = _mainGuiNoBlurLayerID;
			texture = null;
			textureOffset = Vector2.zero;
			textureSize = Vector2.zero;
			if(_fxCamera != null)
			{
				// The blur camera works out which part of its texture lies behind the item; the
				// caller can map that onto the item and move it to newLayer so it is not blurred
				// itself.
				_fxCamera.ComputeTextureBounds(item.item, out textureOffset, out textureSize);
				texture = _fxCamera.texture;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the short days.
		/// </summary>
		/// <returns>The short days.</returns>
		public static string[] GetShortDays()
		{
			string[] result = new string[7];
			// The he-IL locale gets a fixed table of seven one-character names.
			switch(syvelinGui3dMeshText.locale)
			{
			case "he-IL":
				result[0] = "\u05d0";
				result[1] = "\u05d1";
				result[2] = "\u05d2";
				result[3] = "\u05d3";
				result[4] = "\u05d4";
				result[5] = "\u05d5";
				result[6] = "\u05e9";
				break;
			default:
				global::System.Globalization.DateTimeFormatInfo dateFormat = null;
				// An unknown or invalid locale name throws from GetCultureInfo, and the catch
				// falls back to en-US.
				try
				{ dateFormat = global::System.Globalization.CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale).DateTimeFormat; }
				catch
				{ dateFormat = global::System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat; }
				// DayNames starts with Sunday, and each name is cut to its first character, for
				// example Sunday becomes S.
				result = dateFormat.DayNames;
				for(int i = 0; i < result.Length; ++i)
				{ result[i] = result[i].Substring(0, 1); }
				break;
			}
			return result;
		}

		/// <summary>
		/// Creates the object.
		/// </summary>
		/// <returns>The object.</returns>
		public static GameObject CreateObject()
		{ return Factory.CreateObject(_behaviour.transform, _mainLayerID); }

		/// <summary>
		/// Creates the button.
		/// </summary>
		/// <returns>The button.</returns>
		public static syvelinIGui3dButtonProController CreateButton()
		{ return Factory.CreateButton(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dButtonProController; }

		/// <summary>
		/// Creates the button matrix.
		/// </summary>
		/// <returns>The button matrix.</returns>
		public static syvelinIGui3dButtonMatrixProController CreateButtonMatrix()
		{ return Factory.CreateButtonMatrix(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dButtonMatrixProController; }

		/// <summary>
		/// Creates the loader.
		/// </summary>
		/// <returns>The loader.</returns>
		public static syvelinIGui3dLoaderProController CreateLoader()
		{ return Factory.CreateLoader(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dLoaderProController; }

		/// <summary>
		/// Creates the title bar.
		/// </summary>
		/// <returns>The title bar.</returns>
		public static syvelinIGui3dTitleBarProController CreateTitleBar()
		{ return Factory.CreateTitleBar(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dTitleBarProController; }

		/// <summary>
		/// Creates the window.
		/// </summary>
		/// <returns>The window.</returns>
		public static syvelinIGui3dWindowProController CreateWindow()
		{ return Factory.CreateWindow(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dWindowProController; }

		/// <summary>
		/// Creates the year calendar.
		/// </summary>
		/// <returns>The year calendar.</returns>
		public static syvelinIGui3dYearCalendarProController CreateYearCalendar()
		{ return Factory.CreateYearCalendar(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dYearCalendarProController; }

		/// <summary>
		/// Creates the numberic pad.
		/// </summary>
		/// <returns>The numberic pad.</returns>
		public static syvelinIGui3dNumericPadProController CreateNumbericPad()
		{ return Factory.CreateNumbericPad(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dNumericPadProController; }

		/// <summary>
		/// Creates the days.
		/// </summary>
		/// <returns>The days.</returns>
		public static syvelinIGui3dDaysProController CreateDays()
		{ return Factory.CreateDays(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dDaysProController; }

		/// <summary>
		/// Creates the line border.
		/// </summary>
		/// <returns>The line border.</returns>
		public static syvelinIGui3dLineBorderProController CreateLineBorder()
		{ return Factory.CreateLineBorder(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dLineBorderProController; }

		/// <summary>
		/// Creates the event.
		/// </summary>
		/// <returns>The event.</returns>
		public static syvelinIGui3dEventProController CreateEvent()
		{ return Factory.CreateEvent(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dEventProController; }

		/// <summary>
		/// Creates the event summary.
		/// </summary>
		/// <returns>The event summary.</returns>
		public static syvelinIGui3dEventSummaryProController CreateEventSummary()
		{ return Factory.CreateEventSummary(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dEventSummaryProController; }

		/// <summary>
		/// Creates the tab.
		/// </summary>
		/// <returns>The tab.</returns>
		public static syvelinIGui3dTabProController CreateTab()
		{ return Factory.CreateTab(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dTabProController; }

		/// <summary>
		/// Creates the year timer calendar.
		/// </summary>
		/// <returns>The year timer calendar.</returns>
		public static syvelinIGui3dYearTimerCalendarProController CreateYearTimerCalendar()
		{ return Factory.CreateYearTimerCalendar(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dYearTimerCalendarProController; }

		/// <summary>
		/// Creates the timer.
		/// </summary>
		/// <returns>The timer.</returns>
		public static syvelinIGui3dTimerProController CreateTimer()
		{ return Factory.CreateTimer(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dTimerProController; }

		/// <summary>
		/// Creates the list.
		/// </summary>
		/// <returns>The list.</returns>
		public static syvelinIGui3dListProController CreateList()
		{ return Factory.CreateList(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dListProController; }

		/// <summary>
		/// Creates the scroll bar.
		/// </summary>
		/// <returns>The scroll bar.</returns>
		public static syvelinIGui3dScrollBarProController CreateScrollBar()
		{ return Factory.CreateScrollBar(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dScrollBarProController; }

		/// <summary>
		/// Creates the drop down.
		/// </summary>
		/// <returns>The drop down.</returns>
		public static syvelinIGui3dDropDownProController CreateDropDown()
		{ return Factory.CreateDropDown(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dDropDownProController; }

		/// <summary>
		/// Creates the drop down item.
		/// </summary>
		/// <returns>The drop down item.</returns>
		public static syvelinIGui3dDropDownItemProController CreateDropDownItem()
		{ return Factory.CreateDropDownItem(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dDropDownItemProController; }

		/// <summary>
		/// Creates the message box.
		/// </summary>
		/// <returns>The message box.</returns>
		public static syvelinIGui3dMessageBoxProController CreateMessageBox()
		{ return Factory.CreateMessageBox(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dMessageBoxProController; }

		/// <summary>
		/// Creates the resize.
		/// </summary>
		/// <returns>The resize.</returns>
		public static syvelinIGui3dResizeProController CreateResize()
		{ return Factory.CreateResize(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dResizeProController; }

		/// <summary>
		/// Creates the image.
		/// </summary>
		/// <returns>The image.</returns>
		public static syvelinIGui3dImageProController CreateImage()
		{ return Factory.CreateImage(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dImageProController; }

		/// <summary>
		/// Creates the slider.
		/// </summary>
		/// <returns>The slider.</returns>
		public static syvelinIGui3dSliderProController CreateSlider()
		{ return Factory.CreateSlider(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dSliderProController; }

		/// <summary>
		/// Creates the color.
		/// </summary>
		/// <returns>The color.</returns>
		public static syvelinIGui3dColorProController CreateColor()
		{ return Factory.CreateColor(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dColorProController; }

		/// <summary>
		/// Creates the text.
		/// </summary>
		/// <returns>The text.</returns>
		public static syvelinIGui3dTextProController CreateText()
		{ return Factory.CreateText(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dTextProController; }

		/// <summary>
		/// Creates the login.
		/// </summary>
		/// <returns>The login.</returns>
		public static syvelinIGui3dLoginProController CreateLogin()
		{ return Factory.CreateLogin(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dLoginProController; }

		/// <summary>
		/// Creates the camera snapshot.
		/// </summary>
		/// <returns>The camera snapshot.</returns>
		public static syvelinIGui3dCameraSnapshotProController CreateCameraSnapshot()
		{ return Factory.CreateCameraSnapshot(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dCameraSnapshotProController; }

		/// <summary>
		/// Creates the bar graph.
		/// </summary>
		/// <returns>The bar graph.</returns>
		public static syvelinIGui3dBarGraphProController CreateBarGraph()
		{ return Factory.CreateBarGraph(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dBarGraphProController; }

		/// <summary>
		/// Creates the chart.
		/// </summary>
		/// <returns>The chart.</returns>
		public static syvelinIGui3dChartProController CreateChart()
		{ return Factory.CreateChart(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dChartProController; }

		/// <summary>
		/// Creates the stencil chart.
		/// </summary>
		/// <returns>The stencil chart.</returns>
		public static syvelinIGui3dChartProController CreateStencilChart()
		{ return Factory.CreateStencilChart(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dChartProController; }

		/// <summary>
		/// Creates the video stream pro.
		/// </summary>
		/// <returns>The video stream pro.</returns>
		public static syvelinIGui3dVideoStreamProController CreateVideoStream()
		{ return Factory.CreateVideoStream(_behaviour.transform, _mainLayerID).syvelinController as syvelinIGui3dVideoStreamProController; }

		#endregion
		#region PRIVATE
		/// <summary>
		/// Root behaviour passed to Init; every created object is parented under its transform.
		/// </summary>
		private static MonoBehaviour _behaviour = null;
		private static syvelinSystem _system = null;
		private static syvelinHIDManager _hidManager = null;
		private static syvelinIKeyboardManagerController _keboardManager = null;
		private static syvelinGui3dSkinPro _skin = null;
		private static syvelinIGui3dOrthogonalCameraProController _mainCamera = null;
		private static AudioListener _mainCameraAudioListener = null;
		private static syvelinSelectionManager _mainCameraSelectionManager = null;
		/// <summary>
		/// Replaced in Init, so this default applies only when the system reports no positive dpi
		/// or Init never runs.
		/// </summary>
		private static Vector2 _pixelTollerance = new Vector2(25, 25);
		private static ELayout _eLayout = ELayout.View2D;
		/// <summary>
		/// Depth given to the shared click-outside region, -9.5.
		/// </summary>
		private static float _selectionAreaDepth = -9.5f;
		private static syvelinIGui3dButtonProController _selectionEventRegion = null;
		private static syvelinIGui3dPerspectiveCameraProController _perspectiveCamera = null;
		/// <summary>
		/// Layer IDs 26 to 31 each select one Unity layer bit in the culling masks built with 1
		/// &lt;&lt; id.
		/// </summary>
		private static int _perspectiveLayerID = 26;
		private static syvelinIGui3dMessageBoxProController _messageBox = null;
		/// <summary>
		/// Message boxes sit at depth -90.
		/// </summary>
		private static float _messageBoxDepth = -90;
		private static Camera _messageBoxCamera = null;
		private static int _messageBoxLayerID = 27;
		private static float _overlayDepth = 0;
		private static Camera _overlayCamera = null;
		/// <summary>
		/// Holds the same value as _messageBoxLayerID.
		/// </summary>
		private static int _overlayLayerID = 27;
		private static float _popupDepth = -20;
		private static Camera _popupCamera = null;
		private static int _popupLayerID = 28;
		private static syvelinIGui3dButtonProController _dropdownEventRegion = null;
		private static syvelinIGui3dListProController _dropdownList = null;
		private static Camera _dropdownCamera = null;
		private static int _dropdownLayerID = 29;
		/// <summary>
		/// Dropdown lists sit at depth -10, and the dropdown click region 0.001 past that.
		/// </summary>
		private static float _dropdownDepth = -10;
		/// <summary>
		/// Close callback of the open dropdown, stored by ShowDropDown and cleared only by
		/// HideDropDown.
		/// </summary>
		private static Action _onCloseDropDownCallBack = null;
		private static int _mainLayerID = 30;
		/// <summary>
		/// Layer included in every GUI camera's culling mask but not in the blur camera's.
		/// </summary>
		private static int _mainGuiNoBlurLayerID = 31;
		private static syvelinIGui3dEveCursorProController _sharedCursor = null;
		private static syvelinIGui3dEveLogBarProController _logBar = null;
		/// <summary>
		/// Bitmask of EFx values passed to Init; 0 means no fx objects are created.
		/// </summary>
		private static int _fxMask = 0;
		private static GameObject _fxParent = null;
		/// <summary>
		/// Stays null unless the Blur bit was set, and GetBluredTextureSetting returns false while
		/// it is null.
		/// </summary>
		private static syvelinIGui3dCameraBlurProController _fxCamera = null;
		#endregion
	}
}
