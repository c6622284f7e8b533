/*
 * Tracks the screen's size and orientation every frame and calls one shared callback when either
 * changes. It also runs a single text-input session, either through the platform touch keyboard or
 * by collecting desktop key presses, and reports progress to the caller through an EKeybordAction
 * callback. While a touch keyboard session is open, two coroutines pan the main camera toward the
 * current cursor text object and later back to the origin. All state is static and shared, and
 * `singleton` is only set in Awake, so the component must have woken before
 * OpenTouchScreenKeyboard or CloseTouchScreenKeyboard take the touch path. When the application
 * loses focus, the target frame rate is lowered.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections;
using System.Collections.Generic;
using ArabicSupport;

namespace syvelin.Unity
{
	public class syvelinSystem : MonoBehaviour
	{
		/// <summary>
		/// Actions passed to the keyboard callback: Active when the text changes, Done when it is
		/// committed, and Cancel when the session ends without a commit.
		/// </summary>
		public enum EKeybordAction
		{
			Init,
			Done,
			Cancel,
			Active,
			DoneWithoutConfirm
		};
		/// <summary>
		/// Invoked from Update, at most once per frame, after the screen size or orientation
		/// changes.
		/// </summary>
		public delegate void PtrOnScreenChanged();
		/// <summary>
		/// Receives the action and the text as it stands at that moment.
		/// </summary>
		public delegate void PtrOnTouchScreenKeyboard(EKeybordAction eAction, string strText);

		/// <summary>
		/// Static, so only one screen listener and one keyboard session exist at a time; opening a
		/// new session replaces the stored keyboard callback.
		/// </summary>
		private static PtrOnScreenChanged _onScreenChangedCallback = null;
		private static PtrOnTouchScreenKeyboard _onTouchScreenKeyboardCallback = null;
		/// <summary>
		/// In desktop mode this is the text being typed; in touch mode it holds the keyboard text
		/// seen on the previous frame, used to detect changes.
		/// </summary>
		private static string _strKeyboardInput = string.Empty;
		private static int _frameRate = 60;

		public static PtrOnScreenChanged onScreenChangedCallback { get { return _onScreenChangedCallback; } set { _onScreenChangedCallback = value; } }
		private static syvelinSystem _this;
		public static syvelinSystem singleton { get { return _this; } }
		public static DeviceOrientation orientation { get { return Input.deviceOrientation; } }
		public static DeviceType type { get { return SystemInfo.deviceType; } }
		private static bool _isScreenChanged = false;
		private static bool _isTouch = false;
		public static bool isTouch { get { return _isTouch; } }
		/// <summary>
		/// Both start at 0, so the first Update normally sees a change and fires the screen-changed
		/// callback.
		/// </summary>
		private static float _lastH = 0;
		private static float _lastW = 0;
		public static int height { get { return Screen.height; } }
		public static int width { get { return Screen.width; } }
		private static ScreenOrientation _screenOrientation = ScreenOrientation.Unknown;
		public static ScreenOrientation screenOrientation { get { return _screenOrientation; } }
		/// <summary>
		/// For example, 1920 x 1080 gives about 1.78.
		/// </summary>
		public static float aspect { get { return (float)Screen.width / (float)Screen.height; } }
		/// <summary>
		/// The setter applies the value to Application.targetFrameRate at once; OnApplicationFocus
		/// also reads it to restore or reduce the rate.
		/// </summary>
		public static int frameRate { get { return _frameRate; } set { _frameRate = value; Application.targetFrameRate = _frameRate; } }
		/// <summary>
		/// Instantaneous rate from the last frame only, truncated; a deltaTime of 0.02 s gives 50.
		/// </summary>
		public static int currentFrameRate { get { return (int)(1.0f / Time.deltaTime); } }
		public static float dpi { get { return Screen.dpi; } }
		private static bool _forceDesktopInput = false;
		/// <summary>
		/// Setting it to true clears isTouch; setting it back to false does not restore touch mode.
		/// </summary>
		public static bool forceDesktopInput { get { return _forceDesktopInput; } set { _forceDesktopInput = value; if (_forceDesktopInput) { _isTouch = false; } } }

		/// <summary>
		/// The open platform keyboard; null whenever no touch session is running.
		/// </summary>
		private static TouchScreenKeyboard _keyboard;
		/// <summary>
		/// Stores the callback, then takes one of two paths. In touch mode it opens the platform
		/// keyboard and, after stopping any reset pan, starts the camera align pan, because both
		/// coroutines write the camera position. In desktop mode it seeds the buffer with strText,
		/// which Update then edits from key input. No action is reported on open.
		/// </summary>
		public static void OpenTouchScreenKeyboard(PtrOnTouchScreenKeyboard callback, string strText, string strTextPlaceholder = "", TouchScreenKeyboardType eType = TouchScreenKeyboardType.Default, bool bSecure = false, bool bAlert = false, bool bMultiLine = false, bool bAutocorrection = true)
		{
			_onTouchScreenKeyboardCallback = callback;
			if (syvelinSystem.isTouch)
			{
				_keyboard = TouchScreenKeyboard.Open(strText, eType, bAutocorrection, bMultiLine, bSecure, bAlert, strTextPlaceholder);
				syvelinSystem.singleton.StopCoroutine("co_reset_camera");
				syvelinSystem.singleton.StartCoroutine("co_align_camera");
				return;
			}
			_strKeyboardInput = strText;
		}
		/// <summary>
		/// Ends the session as a Cancel, passing the buffered text. When bLostFocus is set, the
		/// platform keyboard is also deactivated; otherwise only the reference is dropped. In touch
		/// mode the camera is panned back.
		/// </summary>
		public static void CloseTouchScreenKeyboard(bool bLostFocus = false)
		{
			if (_onTouchScreenKeyboardCallback != null)
			{
				_onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _strKeyboardInput);
				_onTouchScreenKeyboardCallback = null;
				_strKeyboardInput = string.Empty;
			}
			if (bLostFocus && (_keyboard != null)) { _keyboard.active = false; }
			_keyboard = null;
			if (syvelinSystem.isTouch) { syvelinSystem.singleton.StopCoroutine("co_align_camera"); syvelinSystem.singleton.StartCoroutine("co_reset_camera"); }
		}

		/// <summary>
		/// When focus is lost, the rate drops to a quarter of frameRate, with a floor of 15: 60
		/// gives 15, 100 gives 25, and 40 gives 10, which is raised to 15.
		/// </summary>
		void OnApplicationFocus(bool focus)
		{
			if (focus)
			{
				Application.targetFrameRate = _frameRate;
			}
			else
			{
				int frame = _frameRate / 4;
				if (frame < 15) { frame = 15; }
				Application.targetFrameRate = frame;
			}
		}
		void OnApplicationPause(bool pause)
		{
		}
		void OnApplicationQuit()
		{
		}
		void Awake()
		{
			// Disables the GUILayout pass for this component's OnGUI.
			base.useGUILayout = false;
			// The last instance to wake becomes the singleton that the static methods use to run
			// coroutines.
			_this = this;
			_isTouch = false;
			if (_forceDesktopInput) { _isTouch = false; }
		}
		// Use this for initialization
		void Start ()
		{
		}

        // Update is called once per frame
        void Update()
        {
            // Cleared every frame, so the flag reflects only this frame's changes.
            _isScreenChanged = false;
            // Width and height are stored together, so a change in either counts once and is not
            // seen again on the next check.
            if (_lastW != Screen.width)
            {
                _lastW = Screen.width;
                _lastH = Screen.height;
                _isScreenChanged = true;
            }
            if (_lastH != Screen.height)
            {
                _lastH = Screen.height;
                _lastW = Screen.width;
                _isScreenChanged = true;
            }
            if (_screenOrientation != Screen.orientation)
            {
                _screenOrientation = Screen.orientation;
                _isScreenChanged = true;
            }
            if (_isScreenChanged && (_onScreenChangedCallback != null))
            {
                _onScreenChangedCallback();
            }

            // Keyboard
            if (_onTouchScreenKeyboardCallback != null)
            {
                if (syvelinSystem.isTouch)
                {
                    // Checked in order: canceled, done, still active. A keyboard that is none of
                    // these, for example one dismissed by the system, is treated as a Cancel.
                    if (_keyboard.wasCanceled)
                    {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _keyboard.text);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = string.Empty;
                        if (syvelinSystem.isTouch) { syvelinSystem.singleton.StopCoroutine("co_align_camera"); syvelinSystem.singleton.StartCoroutine("co_reset_camera"); }
                        _keyboard = null;
                    }
                    else
                    if (_keyboard.done)
                    {
                        // The callback and text are copied and all state is cleared before the
                        // call, so the callback can open a new session without it being wiped
                        // afterwards.
                        PtrOnTouchScreenKeyboard callback = _onTouchScreenKeyboardCallback;
                        string strText = _keyboard.text;
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = string.Empty;
                        if (syvelinSystem.isTouch) { syvelinSystem.singleton.StopCoroutine("co_align_camera"); syvelinSystem.singleton.StartCoroutine("co_reset_camera"); }
                        _keyboard = null;
                        callback(EKeybordAction.Done, strText);
                    }
                    else
                    if (_keyboard.active)
                    {
                        // Active is reported only when the text differs from the previous frame.
                        if (_strKeyboardInput != _keyboard.text)
                        {
                            _onTouchScreenKeyboardCallback(EKeybordAction.Active, _keyboard.text);
                        }
                        _strKeyboardInput = _keyboard.text;
                    }
                    else
                    {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _keyboard.text);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = string.Empty;
                        if (syvelinSystem.isTouch) { syvelinSystem.singleton.StopCoroutine("co_align_camera"); syvelinSystem.singleton.StartCoroutine("co_reset_camera"); }
                        _keyboard = null;
                    }
                }
                else
                {
                    // GetKey reads the held state, but the callback is cleared on the first frame,
                    // so holding Escape or Enter ends the session only once.
                    if (Input.GetKey(KeyCode.Escape))
                    {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _strKeyboardInput);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = string.Empty;
                    }
                    else if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
                    {
                        PtrOnTouchScreenKeyboard callback = _onTouchScreenKeyboardCallback;
                        string strText = _strKeyboardInput;
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = string.Empty;
                        callback(EKeybordAction.Done, strText);
                    }
                    else if (Input.inputString != string.Empty)
                    {
                        // Frames in which an arrow key or Tab is held drop their typed characters
                        // entirely.
                        if (
                            Input.GetKey(KeyCode.UpArrow) ||
                            Input.GetKey(KeyCode.DownArrow) ||
                            Input.GetKey(KeyCode.RightArrow) ||
                            Input.GetKey(KeyCode.LeftArrow) ||
                            Input.GetKey(KeyCode.Tab)
                        )
                        {
                        }
                        else
                        {
                            // Either key removes one trailing character per frame that has input:
                            // "abc" becomes "ab". With an empty buffer nothing happens and no
                            // callback fires.
                            if (Input.GetKey(KeyCode.Delete) || Input.GetKey(KeyCode.Backspace))
                            {
                                if (_strKeyboardInput.Length > 0)
                                {
                                    _strKeyboardInput = _strKeyboardInput.Substring(0, _strKeyboardInput.Length - 1);
                                    _onTouchScreenKeyboardCallback(EKeybordAction.Active, _strKeyboardInput);
                                }
                            }
                            else
                            {
                                // Appends every character typed this frame, for example "ab" plus
                                // "c" gives "abc".
                                _strKeyboardInput += Input.inputString;
                                _onTouchScreenKeyboardCallback(EKeybordAction.Active, _strKeyboardInput);
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Pans only the camera's y so that it equals the cursor object's top bound minus 0.8 times
		/// worldViewMax.y, eased with OutExpo over one second; x and z keep their current values.
		/// </summary>
		IEnumerator co_align_camera()
		{
			Vector3 posCamera = Gui.System.mainCamera.camera.transform.position;
			Bounds bndObject = global::syvelinGui3dTextController.currentCursorTextObject.item.bounds;

			// For example, a bounds max.y of 2 and a worldViewMax.y of 5 give a target y of 2 - 4
			// = -2.
			posCamera.y = bndObject.max.y - (Gui.System.mainCamera.worldViewMax.y * 0.8f);

            Vector3 start = Gui.System.mainCamera.camera.transform.position;
            Vector3 end = posCamera;
            float duration = 1f;
            float delta = 0;
            // delta grows by the frame time each frame (about 0.0167 at 60 fps, so roughly 60
            // steps). The loop exits once delta passes 1, so the last step can ease with a value
            // slightly above 1.
            while (delta <= 1f)
            {
                delta += Time.deltaTime / duration;
                Gui.System.mainCamera.camera.transform.position = Vector3.Lerp(start, end, syvelinAnimatorEase.OutExpo(0f, 1f, delta));
                yield return null;
            }
		}
		/// <summary>
		/// Moves the camera's x and y back to 0 with the same one-second OutExpo ease; z is kept.
		/// </summary>
		IEnumerator co_reset_camera()
		{
			Vector3 pos = Gui.System.mainCamera.camera.transform.position;

			pos.x = 0;
			pos.y = 0;

			Vector3 start = Gui.System.mainCamera.camera.transform.position;
            Vector3 end = pos;
            float duration = 1f;
            float delta = 0;
            while (delta <= 1f)
            {
                delta += Time.deltaTime / duration;
                Gui.System.mainCamera.camera.transform.position = Vector3.Lerp(start, end, syvelinAnimatorEase.OutExpo(0f, 1f, delta));
                yield return null;
            }
		}


	}
}
