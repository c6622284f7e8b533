/*
 * Builds and configures the 3D GUI in static state: colours, layer numbers, a modal backdrop, a
 * message box, shared widgets, and one factory method per widget type. Init must run first,
 * because every factory parents its new GameObject under the stored parent. BuildSharedResources
 * must run next, before ShowMessageBox or the modal region calls, since they use the objects it
 * creates. Widgets copy colours and layers from the statics at creation, so later setter calls
 * affect only widgets built afterwards. Viewport widgets take layers from a shrinking pool and
 * hide those layers from the main camera, so that only their own crop camera renders them.
 */
using UnityEngine;
using syvelin.Unity;
using ArabicSupport;
using Gui = syvelin.Unity.Gui;

public class syvelinGui3dSystem : object
{
    /// <summary>
    /// Layer 31 is exposed through layerNoBlurID. None of the factories here assign it.
    /// </summary>
    private static int _layerNoBlurID = 31;
    /// <summary>
    /// Layer 30 is the layer every factory gives its item. It is also the fallback when the
    /// viewport layer pool below is used up.
    /// </summary>
    private static int _layerID = 30;
    /// <summary>
    /// Set only by Init. Every factory and BuildSharedResources read _parent.transform, so calling
    /// them before Init throws a NullReferenceException.
    /// </summary>
    private static GameObject _parent = null;
    #region Specific Singletons
    /// <summary>
    /// Stays null when BuildSharedResources finds no object named "blur_camera". Each blur-related
    /// method checks for null and skips the camera work.
    /// </summary>
    private static syvelinGui3dCameraBlur _mainCameraBlur = null;
    /// <summary>
    /// The full-screen backdrop built by BuildSharedResources. It starts inactive and is toggled by
    /// ShowModalRegionUnder and HideModalRegion.
    /// </summary>
    private static syvelinGui3dBackground _modalRegion = null;
    /// <summary>
    /// Copied from the bHideOnFocus argument on each ShowModalRegionUnder call. It decides whether
    /// a click on the backdrop hides it.
    /// </summary>
    private static bool _modalRegionExitOnFocus = false;
    /// <summary>
    /// A one-shot callback: onFocusModalRegion invokes it at most once and then clears it.
    /// </summary>
    private static syvelinModalRegionFocusCallback _modalRegionCallback = null;
    private static syvelinGui3dMessageBox _messageBox = null;
    /// <summary>
    /// Read at every ShowMessageBox call. SetSkin sets it to BottomCenter for both skins it
    /// handles.
    /// </summary>
    private static syvelinAlignUtility.EMode _messageBoxAlign = syvelinAlignUtility.EMode.Center;
    #endregion

    #region Color Scheme
    /// <summary>
    /// Fully transparent, alpha 0.
    /// </summary>
    private static Color _colorEmpty = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Black at alpha 0.8, applied to the modal backdrop mesh in BuildSharedResources.
    /// </summary>
    private static Color _modalRegionColor = new Color(0.0f, 0.0f, 0.0f, 0.8f);
    private static Color _fontColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    private static Color _selectionFontColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private static Color _cursorColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    /// <summary>
    /// SetSkin rewrites this and several neighbouring colours for known skins. These initial values
    /// apply only when the skin is neither Quadera nor Eve.
    /// </summary>
    private static Color _backgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
    private static Color _backgroundColorWidget = new Color(1.0f, 1.0f, 1.0f, 0.8f);
    /// <summary>
    /// Exposed only through its property; nothing shown here applies it.
    /// </summary>
    private static float _cornerRadiusWidget = 0.02f;
    private static int _cornerResolutionWidget = 6;
    /// <summary>
    /// Read-only from outside; no setter is provided.
    /// </summary>
    private static float _downThresholdTime = 0.5f;
    private static float _fadeTime = 1.0f;
    #endregion

    #region Resources

    /// <summary>
    /// Returns null until Init has run.
    /// </summary>
    public static GameObject parent
    {
        get
        {
            return _parent;
        }
    }

    /// <summary>
    /// Changing this moves the next message box shown, not the one already on screen, because
    /// ShowMessageBox aligns it only when called.
    /// </summary>
    public static syvelinAlignUtility.EMode messageBoxAlign
    {
        get
        {
            return _messageBoxAlign;
        }
        set
        {
            _messageBoxAlign = value;
        }
    }

    /// <summary>
    /// Color is a struct, so widgets that received this value keep their own copy when it is
    /// changed here.
    /// </summary>
    public static Color colorEmpty
    {
        get
        {
            return _colorEmpty;
        }
        set
        {
            _colorEmpty = value;
        }
    }

    public static Color modalRegionColor
    {
        get
        {
            return _modalRegionColor;
        }
        set
        {
            _modalRegionColor = value;
        }
    }

    /// <summary>
    /// The Create3dText and Create3dButton factories copy this into the text mesh colour.
    /// </summary>
    public static Color fontColor
    {
        get
        {
            return _fontColor;
        }
        set
        {
            _fontColor = value;
        }
    }

    public static Color selectionFontColor
    {
        get
        {
            return _selectionFontColor;
        }
        set
        {
            _selectionFontColor = value;
        }
    }

    public static Color cursorColor
    {
        get
        {
            return _cursorColor;
        }
        set
        {
            _cursorColor = value;
        }
    }

    /// <summary>
    /// Create3dTabList, Create3dList, Create3dBackground, Create3dText, Create3dButton and
    /// Create3dSlider copy this into the new mesh colour.
    /// </summary>
    public static Color backgroundColor
    {
        get
        {
            return _backgroundColor;
        }
        set
        {
            _backgroundColor = value;
        }
    }

    public static Color backgroundColorWidget
    {
        get
        {
            return _backgroundColorWidget;
        }
        set
        {
            _backgroundColorWidget = value;
        }
    }
    
    public static float cornerRadiusWidget
    {
        get
        {
            return _cornerRadiusWidget;
        }
        set
        {
            _cornerRadiusWidget = value;
        }
    }
    
    public static int cornerResolutionWidget
    {
        get
        {
            return _cornerResolutionWidget;
        }
        set
        {
            _cornerResolutionWidget = value;
        }
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if the skin's cursor texture is not a
    /// Texture2D.
    /// </summary>
    public static Texture2D defaultCursorTexture
    {
        get
        {
            return (Texture2D)Gui.System.skin.listCursorTexture;
        }
    }

    public static Texture2D defaultCircleShadowTexture
    {
        get
        {
            return (Texture2D)Gui.System.skin.shadowCircleTexture;
        }
    }

    /// <summary>
    /// Read through the skin property, so it follows whatever skin Gui.System currently holds.
    /// </summary>
    public static Texture2D colorMapTexture
    {
        get
        {
            return skin.colorMapTexture;
        }
    }

    public static float downThresholdTime
    {
        get
        {
            return _downThresholdTime;
        }
    }

    /// <summary>
    /// Forwarded live from Gui.System, not cached.
    /// </summary>
    public static Vector2 pixelTollerance
    {
        get
        {
            return Gui.System.pixelTollerance;
        }
    }
    
    public static float fadeTime
    {
        get
        {
            return _fadeTime;
        }
        set
        {
            _fadeTime = value;
        }
    }
    #endregion

    /// <summary>
    /// Stores the host object's GameObject as the parent for everything this class creates. Call it
    /// before any factory or BuildSharedResources.
    /// </summary>
    public static void Init(MonoBehaviour monoBehaviour)
    {
        _parent = monoBehaviour.gameObject;
    }

    #region Shared Gui

    /// <summary>
    /// The six shared controllers are created once, inactive, by BuildSharedResources. Their
    /// properties return null until then.
    /// </summary>
    private static syvelinIGui3dTunerWeekController _sharedTunerWeek = null;
    private static syvelinIGui3dEventProController _sharedEventPro = null;
    private static syvelinIGui3dTimerProController _sharedTimerPro = null;
    private static syvelinIGui3dYearCalendarProController _sharedYearCalendarPro = null;
    private static syvelinIGui3dYearTimerCalendarProController _sharedYearTimerCalendarPro = null;
    private static syvelinIGui3dLoaderProController _sharedLoaderPro = null;

    public static syvelinIGui3dTunerWeekController sharedTunerWeek
    {
        get
        {
            return _sharedTunerWeek;
        }
    }
    public static syvelinIGui3dEventProController sharedEventPro
    {
        get
        {
            return _sharedEventPro;
        }
    }
    public static syvelinIGui3dTimerProController sharedTimerPro
    {
        get
        {
            return _sharedTimerPro;
        }
    }
    public static syvelinIGui3dYearCalendarProController sharedYearCalendarPro
    {
        get
        {
            return _sharedYearCalendarPro;
        }
    }
    public static syvelinIGui3dYearTimerCalendarProController sharedYearTimerCalendarPro
    {
        get
        {
            return _sharedYearTimerCalendarPro;
        }
    }
    public static syvelinIGui3dLoaderProController sharedLoaderPro
    {
        get
        {
            return _sharedLoaderPro;
        }
    }

    /// <summary>
    /// Creates the one-per-application objects. In order, it builds the modal backdrop and the
    /// message box, looks up the blur camera, subscribes a screen-change handler, applies the skin,
    /// and then builds the shared controllers. Calling it again creates a second set of objects and
    /// adds a second screen-change handler.
    /// </summary>
    public static void BuildSharedResources()
    {
        // Create3dBackground runs before SetSkin, so it sets a pre-skin background colour. The
        // next lines then replace that colour with _modalRegionColor.
        _modalRegion = Create3dBackground();
        _modalRegion.name = "_modalRegion";
        _modalRegion.syvelinController.item.mesh.color = _modalRegionColor;
        _modalRegion.gameObject.SetActive(false);
        // A click on the backdrop routes to onFocusModalRegion, which may hide it and fires the
        // one-shot callback.
        _modalRegion.syvelinController.item.selectionCallbacks.onClickedCallback = onFocusModalRegion;
        _messageBox = Create3dMessageBox();
        _messageBox.name = "_messageBox";
        // The box is placed one unit further along z than the main camera, at the screen origin in
        // x and y. It is later re-aligned by ShowMessageBox.
        _messageBox.transform.position = new Vector3(0.0f, 0.0f, Gui.System.mainCamera.camera.transform.position.z + 1.0f);
        // Applies the controller's state once while the object is still active, before it is
        // switched off.
        _messageBox.syvelinController.Update();
        _messageBox.gameObject.SetActive(false);

        GameObject obj = null;
        // GameObject.Find returns only an active object with exactly this name.
        obj = GameObject.Find("blur_camera");
        if(obj == null)
        {
            // With no blur camera, an inactive placeholder is created under the parent and
            // _mainCameraBlur stays null. ShowModalRegionUnder, HideModalRegion and
            // SetBlurredBackground then skip their blur steps.
            obj = new GameObject("blur_camera_dummy");
            obj.SetActive(false);
            obj.transform.parent = _parent.transform;
        }
        else if(obj != null)
        {
            // Moves the blur camera onto the main camera's position so its render matches the same
            // view.
            _mainCameraBlur = obj.GetComponent<syvelinGui3dCameraBlur>();
            _mainCameraBlur.transform.position = Gui.System.mainCamera.camera.transform.position;
        }

        // Each time the screen changes, this re-pins the backdrop's top-left corner to the
        // screen's top-left corner, keeping its z. It then resizes the backdrop to the current
        // world view size with a depth of zero, so it keeps covering the whole view.
        syvelinSystem.onScreenChangedCallback += delegate
        {
            Vector3 delta = Gui.System.mainCamera.worldViewDelta;
            Vector3 pos = _modalRegion.gameObject.transform.position;
            Vector3 posAligned = syvelinAlignUtility.ObjectBoundsToScreen(syvelinAlignUtility.EMode.TopLeft, Gui.System.mainCamera.camera, pos, _modalRegion.GetComponent<Collider>().bounds);
            // The alignment returns a full position, but the z chosen by ShowModalRegionUnder must
            // survive, so the old z is put back.
            posAligned.z = pos.z;
            _modalRegion.gameObject.transform.position = posAligned;
            delta.z = 0.0f;
            _modalRegion.syvelinController.item.size = delta;
        };
        
        // The skin is applied before the shared controllers are built, so any of them that read
        // the colour statics at creation see the skin-adjusted values.
        SetSkin(Gui.System.skin.eSkin);
        // Only the controller is kept. The component itself is reached later through
        // controller.item.
        _sharedTunerWeek = Create3dTunerWeek().syvelinController;
        _sharedTunerWeek.item.gameObject.name = "_sharedTunerWeek";
        _sharedTunerWeek.item.isActive = false;
        _sharedEventPro = Create3dEventPro().syvelinController;
        _sharedEventPro.item.name = "_sharedEventPro";
        _sharedEventPro.item.isActive = false;
        _sharedTimerPro = Create3dTimerPro().syvelinController;
        _sharedTimerPro.item.name = "_sharedTimerPro";
        _sharedTimerPro.item.isActive = false;
        // Links the shared timer to the shared event controller created just above, so the event
        // controller must be built first.
        _sharedTimerPro.SetEventController(_sharedEventPro);
        _sharedYearCalendarPro = Create3dYearCalendarPro().syvelinController;
        _sharedYearCalendarPro.item.name = "_sharedYearCalendarPro";
        _sharedYearCalendarPro.item.isActive = false;
        _sharedYearTimerCalendarPro = Create3dYearTimerCalendarPro().syvelinController;
        _sharedYearTimerCalendarPro.item.name = "_sharedYearTimerCalendarPro";
        _sharedYearTimerCalendarPro.item.isActive = false;
        _sharedLoaderPro = Create3dLoaderPro().syvelinController;
        _sharedLoaderPro.item.name = "_sharedLoaderPro";
        _sharedLoaderPro.item.isActive = false;
    }

    /// <summary>
    /// Every font, material and texture property below reads through here, so they all follow the
    /// current Gui.System skin.
    /// </summary>
    public static syvelinIGui3dSkinPro skin
    {
        get
        {
            return Gui.System.skin;
        }
    }
    
    /// <summary>
    /// Adjusts the shared colours and message box alignment for the two known skins. Any other skin
    /// value leaves all statics unchanged.
    /// </summary>
    private static void SetSkin(syvelinEGui3dSkinPro eSkin)
    {
        switch(eSkin)
        {
            case syvelinEGui3dSkinPro.Quadera:
                messageBoxAlign = syvelinAlignUtility.EMode.BottomCenter;
                _backgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                _backgroundColorWidget = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                _fontColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                _selectionFontColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                // A mask weight of 0 means SetBlurredBackground later writes a zero mask weight to
                // items.
                _blurMaskColor = Color.white;
                _blurMaskColorWeight = 0.0f;
                break;

            // Unlike Quadera, this case leaves _fontColor untouched. The mask colour is written
            // twice, and the final values are white with weight 0, the same as Quadera.
            case syvelinEGui3dSkinPro.Eve:
                messageBoxAlign = syvelinAlignUtility.EMode.BottomCenter;
                _backgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                _backgroundColorWidget = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                _selectionFontColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                _blurMaskColor = Color.black;
                _blurMaskColorWeight = 0.0f;
                _blurMaskColor = Color.white;
                _blurMaskColorWeight = 0.0f;
                break;
        }
    }

    /// <summary>
    /// Shows the single shared message box: it sets the text, button labels, enabled-button mask
    /// and callback, resizes and aligns the box, then applies the changes with Update. Optionally
    /// it places the modal backdrop just behind the box. Requires BuildSharedResources to have run,
    /// since it uses _messageBox.
    /// </summary>
    public static void ShowMessageBox(string strBody,
                                      bool bShowModalRegion = false,
                                      int buttonMask = 0,
                                      string left = "", string center = "", string right = "",
                                      syvelinMessageBoxOnButtonCallback buttonCallback = null)
    {
        _messageBox.gameObject.SetActive(true);
        syvelinIGui3dMessageBoxController messageBox = _messageBox.syvelinController;
        // Passed through unchanged. Its default of 0 enables whatever a zero mask means to the
        // message box controller.
        messageBox.enableButtonsMask = buttonMask;
        messageBox.text.text = strBody;
        messageBox.buttonLeft.text.text = left;
        messageBox.buttonCenter.text.text = center;
        messageBox.buttonRight.text.text = right;
        // The size is fixed at 1.5 by 0.3 world units with no depth, whatever the text length.
        messageBox.item.size = new Vector3(1.5f, 0.3f, 0.0f);
        messageBox.item.AlignToScreen(_messageBoxAlign);
        // Resets the selection to button 0 so a previous show's selection does not carry over.
        messageBox.selectedButton = 0;
        // Replaces any earlier callback. A null argument leaves no callback set.
        messageBox.onButtonCallback = buttonCallback;
        messageBox.Update();
        
        if(bShowModalRegion)
        {
            // The backdrop is not hidden by clicking it here (bHideOnFocus false) and has no
            // callback. Only HideMessageBox(true) or HideModalRegion removes it.
            ShowModalRegionUnder(_messageBox.syvelinController.item, false, false, null);
        }
    }

    /// <summary>
    /// Hiding does not touch the backdrop unless asked, so a box shown with a backdrop should be
    /// hidden with bHideModalRegion true.
    /// </summary>
    public static void HideMessageBox(bool bHideModalRegion=false)
    {
        _messageBox.gameObject.SetActive(false);
        // Cleared so a later click path cannot reach the previous caller's callback after the box
        // is hidden.
        _messageBox.syvelinController.onButtonCallback = null;
        if(bHideModalRegion)
        {
            HideModalRegion();
        }
    }

    /// <summary>
    /// Shows the full-screen backdrop just behind oItem and records whether a click should hide it
    /// and what to call on that click. The blur camera is switched off for as long as the backdrop
    /// is up. oItem must be non-null, since its z is read.
    /// </summary>
    public static void ShowModalRegionUnder(syvelinIGui3dItem oItem, bool bHideOnFocus = true, bool bTrasparent = false, syvelinModalRegionFocusCallback callback = null)
    {
        if(_mainCameraBlur != null)
        {
            _mainCameraBlur.gameObject.SetActive(false);
        }
        // Overwrites the setting of any earlier call; only the latest call's choice applies.
        _modalRegionExitOnFocus = bHideOnFocus;
        _modalRegion.gameObject.SetActive(true);
        _modalRegion.syvelinController.item.mesh.isTrasparent = bTrasparent;
        Vector3 delta = Gui.System.mainCamera.worldViewDelta;
        // The backdrop's top-left corner is pinned to the screen's top-left corner, the same
        // alignment the screen-change handler uses.
        Vector3 posAligned = syvelinAlignUtility.ObjectBoundsToScreen(syvelinAlignUtility.EMode.TopLeft, Gui.System.mainCamera.camera, _modalRegion.transform.position, _modalRegion.GetComponent<Collider>().bounds);
        // Putting the backdrop 0.001 further along z than the item places it just past the item,
        // on the side away from a camera at lower z. For example, an item at z 1.0 gives a
        // backdrop at z 1.001.
        posAligned.z = oItem.gameObject.transform.position.z + 0.001f;
        _modalRegion.gameObject.transform.position = posAligned;
        delta.z = 0.0f;
        // Depth is zeroed so only width and height follow the view size.
        _modalRegion.syvelinController.item.size = delta;
        // Stored after the backdrop is active; a null value means a click runs no callback.
        _modalRegionCallback = callback;
    }

    /// <summary>
    /// Turns the blur camera back on and hides the backdrop. The pending callback is kept, so it
    /// can still fire if the backdrop is shown again without a new one.
    /// </summary>
    public static void HideModalRegion()
    {
        if(_mainCameraBlur != null)
        {
            _mainCameraBlur.gameObject.SetActive(true);
        }
        _modalRegion.gameObject.SetActive(false);
    }

    /// <summary>
    /// Click handler wired to the backdrop in BuildSharedResources. It hides the backdrop first,
    /// only if the last ShowModalRegionUnder asked for it, and then runs the stored callback.
    /// </summary>
    private static void onFocusModalRegion(syvelinSelectionManager.SelectionData oData)
    {
        if(_modalRegionExitOnFocus)
        {
            HideModalRegion();
        }
        if(_modalRegionCallback != null)
        {
            _modalRegionCallback();
        }
        // Cleared even when it was null, so each stored callback runs at most once.
        _modalRegionCallback = null;
    }
    #endregion

    #region Resources
    public static Font font
    {
        get
        {
            return skin.font;
        }
    }
    
    public static Material fontMaterial
    {
        get
        {
            return skin.fontMaterial;
        }
    }

    /// <summary>
    /// Exposed read-only; placeholder text style.
    /// </summary>
    private static FontStyle _fontStylePlaceholder = FontStyle.Italic;

    public static FontStyle fontStylePlaceholder
    {
        get
        {
            return _fontStylePlaceholder;
        }
    }
    
    /// <summary>
    /// Color32 channels of 150 out of 255 give a grey of about 0.588 in each RGB channel, fully
    /// opaque.
    /// </summary>
    private static Color _fontColorStatic = new Color32(150, 150, 150, 255);
    
    public static Color fontColorStatic
    {
        get
        {
            return _fontColorStatic;
        }
    }
    
    /// <summary>
    /// Same grey as the static font colour. The text and button factories copy it into
    /// colorPlaceholder.
    /// </summary>
    private static Color _fontColorPlaceholder = new Color32(150, 150, 150, 255);
    
    public static Color fontColorPlaceholder
    {
        get
        {
            return _fontColorPlaceholder;
        }
    }
    
    /// <summary>
    /// The text and button factories copy this into the text mesh's fontSize.
    /// </summary>
    private static float _fontSize = 0.05f;

    public static float fontSize
    {
        get
        {
            return _fontSize;
        }
    }

    /// <summary>
    /// The text and button factories copy this into fontResolution.
    /// </summary>
    private static float _fontResolution = 0.5f;
    
    public static float fontResolution
    {
        get
        {
            return _fontResolution;
        }
    }
    
    /// <summary>
    /// Exposed read-only as the character for password display.
    /// </summary>
    private static char _fontPasswordChar = '●';
    
    public static char fontPasswordChar
    {
        get
        {
            return _fontPasswordChar;
        }
    }
    
    /// <summary>
    /// Used by SetBlurredBackground. Both handled skins reset it to white.
    /// </summary>
    private static Color _blurMaskColor = Color.white;
    
    public static Color blurMaskColor
    {
        get
        {
            return _blurMaskColor;
        }
        set
        {
            _blurMaskColor = value;
        }
    }
    
    /// <summary>
    /// Starts at 0.1, but SetSkin sets it to 0 for both handled skins.
    /// </summary>
    private static float _blurMaskColorWeight = 0.1f;

    public static float blurMaskColorWeight
    {
        get
        {
            return _blurMaskColorWeight;
        }
        set
        {
            _blurMaskColorWeight = value;
        }
    }

    public static int layerID
    {
        get
        {
            return _layerID;
        }
    }

    public static int layerNoBlurID
    {
        get
        {
            return _layerNoBlurID;
        }
    }
    
    public static Material materialRgbaUV
    {
        get
        {
            return skin.rgbaUvMaterial;
        }
    }
    
    /// <summary>
    /// These border and field values are exposed read-only; none is assigned elsewhere in the
    /// class.
    /// </summary>
    private static Color _fieldColor = new Color(0.0f, 0.0f, 0.0f, 0.8f);
    private static Color _innerBorderColor = new Color(0.0f, 0.0f, 1.0f, 1.0f);
    private static Color _borderColor = new Color(0.0f, 0.0f, 1.0f, 0.0f);
    
    private static Color _sliderColor = new Color(1.0f, 1.0f, 0.0f, 0.8f);
    private static float _borderSize = 0.01f;
    private static float _cornerRadius = 0.01f;
    /// <summary>
    /// A corner resolution of 0, in contrast to 6 for the widget corners above.
    /// </summary>
    private static int _cornerResolution = 0;
    
    public static float borderSize
    {
        get
        {
            return _borderSize;
        }
    }
    
    public static Color borderColor
    {
        get
        {
            return _borderColor;
        }
    }
    
    public static float cornerRadius
    {
        get
        {
            return _cornerRadius;
        }
    }
    
    public static int cornerResolution
    {
        get
        {
            return _cornerResolution;
        }
    }
    
    public static Color innerBorderColor
    {
        get
        {
            return _innerBorderColor;
        }
    }

    public static Color fieldColor
    {
        get
        {
            return _fieldColor;
        }
    }

    /// <summary>
    /// The world-space size of the main camera's view. BuildSharedResources and
    /// ShowModalRegionUnder use it to size the backdrop.
    /// </summary>
    public static Vector3 viewDelta
    {
        get
        {
            return Gui.System.mainCamera.worldViewDelta;
        }
    }
    public static Vector3 viewMin
    {
        get
        {
            return Gui.System.mainCamera.worldViewMin;
        }
    }
    public static Vector3 viewMax
    {
        get
        {
            return Gui.System.mainCamera.worldViewMax;
        }
    }

    public static float mainCameraDepth
    {
        get
        {
            return Gui.System.mainCamera.camera.depth;
        }
    }
    
    /// <summary>
    /// Forwarded live from Gui.System.
    /// </summary>
    public static syvelinSelectionManager mainSelectionManager
    {
        get
        {
            return Gui.System.mainCameraSelectionManager;
        }
    }
    
    /// <summary>
    /// Maps an item's world rectangle, from its position to position plus size, to screen space.
    /// The z of each corner is the camera distance that WorldToScreenPoint returns. The result is
    /// only as ordered as the item's size makes it, since SetMinMax takes the two points as given.
    /// </summary>
    public static Bounds ItemToPixel(syvelinIGui3dItem oItem)
    {
        Bounds bounds = new Bounds();
        Camera cam = Gui.System.mainCamera.camera;
        Vector3 a = oItem.transform.position;
        Vector3 b = a + oItem.size;
        bounds.SetMinMax(cam.WorldToScreenPoint(a), cam.WorldToScreenPoint(b));
        return bounds;
    }
    
    /// <summary>
    /// The inverse of ItemToPixel. ScreenToWorldPoint uses each point's z as the distance from the
    /// camera, so pixel bounds with z of 0 map onto the camera plane rather than the item's plane.
    /// </summary>
    public static Bounds PixelToItem(Bounds pixelBounds)
    {
        Bounds bounds = new Bounds();
        Camera cam = Gui.System.mainCamera.camera;
        bounds.SetMinMax(cam.ScreenToWorldPoint(pixelBounds.min), cam.ScreenToWorldPoint(pixelBounds.max));
        return bounds;
    }
    
    /// <summary>
    /// Gives oItem a blurred backdrop from the blur camera's texture, cropped to the region the
    /// blur controller computes for the item, with the shared mask colour and weight. With no blur
    /// camera, only the mask values are set. A null oItem does nothing.
    /// </summary>
    public static void SetBlurredBackground(syvelinIGui3dItem oItem)
    {
        if(oItem != null && _mainCameraBlur != null)
        {
            Vector2 offset, size;
            _mainCameraBlur.syvelinController.ComputeTextureBounds(oItem, out offset, out size);
            oItem.mesh.maskColor = _blurMaskColor;
            oItem.mesh.maskColorWeight = _blurMaskColorWeight;
            // White is set so the item's own tint is replaced before the blur texture is applied.
            oItem.mesh.color = Color.white;
            oItem.mesh.textureRender = _mainCameraBlur.syvelinController.texture;
            oItem.mesh.textureOffset = offset;
            oItem.mesh.textureSize = size;
        }
        else if(oItem != null)
        {
            oItem.mesh.maskColor = _blurMaskColor;
            oItem.mesh.maskColorWeight = _blurMaskColorWeight;
        }
    }

    /// <summary>
    /// Same as the overload above, but the mask colour and weight come from the arguments. When no
    /// blur camera exists, the else branch writes the shared static mask values instead of the
    /// arguments.
    /// </summary>
    public static void SetBlurredBackground(syvelinIGui3dItem oItem, Color maskColor, float maskColorWeight)
    {
        if(oItem != null && _mainCameraBlur != null)
        {
            Vector2 offset, size;
            _mainCameraBlur.syvelinController.ComputeTextureBounds(oItem, out offset, out size);
            oItem.mesh.maskColor = maskColor;
            oItem.mesh.maskColorWeight = maskColorWeight;
            oItem.mesh.color = Color.white;
            oItem.mesh.textureRender = _mainCameraBlur.syvelinController.texture;
            oItem.mesh.textureOffset = offset;
            oItem.mesh.textureSize = size;
        }
        else if(oItem != null)
        {
            oItem.mesh.maskColor = _blurMaskColor;
            oItem.mesh.maskColorWeight = _blurMaskColorWeight;
        }
    }

    #endregion

    #region Gui Factory
    /// <summary>
    /// Creates the blur camera on first call and returns the same instance afterwards. The camera
    /// is orthographic with size 1, placed at z -10, rendered at depth 1, clears to black, and has
    /// no parent.
    /// </summary>
    private static syvelinGui3dCameraBlur CreateMainCameraBlur()
    {
        if(_mainCameraBlur == null)
        {
            // A null parent leaves the camera at the scene root, unlike the other cameras here,
            // which go under _parent.
            Camera oCam = Factory.CreateCamera(null);
            GameObject obj = oCam.gameObject;
            oCam.transform.position = Vector3.forward * -10.0f;
            oCam.orthographic = true;
            oCam.orthographicSize = 1.0f;
            oCam.clearFlags = CameraClearFlags.SolidColor;
            oCam.backgroundColor = Color.black;
            oCam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
            oCam.depth = 1.0f;
            oCam.useOcclusionCulling = false;
            _mainCameraBlur = obj.AddComponent<syvelinGui3dCameraBlur>();
            return _mainCameraBlur;
        }
        else
        {
            return _mainCameraBlur;
        }
    }

    /// <summary>
    /// Pool of viewport layers counted down from 29. A layer is handed out while _viewportID &gt;=
    /// _layerID - _maxViewports, that is while it is at least 10, which gives layers 29 down to 10,
    /// twenty in all.
    /// </summary>
    private static int _viewportID = 29;
    private static int _maxViewports = 20;

    /// <summary>
    /// Create a simple 3dCamera component taking out most of usefull params of Camera and matching them to the main camera
    /// It sets layer and culmask to avoid occlusion of objects to other cameras
    /// </summary>
    /// <returns>Return a camera mounted in a GameObject</returns>
    public static Camera Create3dOrthographicCamera()
    {
        // Worked example: the first call takes layer 29 and leaves 28 for the next. The twentieth
        // takes 10 and leaves 9. From the twenty-first call, 9 >= 10 fails, so the camera falls
        // back to layer 30 and the pool is never refilled.
        int nLayer = _layerID;
        if(_viewportID >= _layerID - _maxViewports)
        {
            nLayer = _viewportID;
            _viewportID--;
        }
        Camera oCam = Factory.CreateCamera(_parent.transform);
        oCam.transform.position = Vector3.zero;
        oCam.orthographic = true;
        oCam.orthographicSize = 1.0f;
        oCam.clearFlags = CameraClearFlags.SolidColor;
        oCam.backgroundColor = Color.black;
        oCam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        // Matches the main camera's depth, so draw order between the two depends on Unity's
        // ordering for equal depths.
        oCam.depth = Gui.System.mainCamera.camera.depth;
        oCam.useOcclusionCulling = false;
        if(nLayer > -1)
        {
            oCam.gameObject.layer = nLayer;
            // The camera renders only its own layer.
            oCam.cullingMask = 1 << nLayer;
            // Removes the viewport layer from Camera.main so that layer is drawn only by this
            // camera. The fallback layer 30 is left alone, since clearing it would stop the main
            // camera drawing every widget on that layer.
            if(Camera.main != null && nLayer != _layerID)
            {
                Camera.main.cullingMask &= ~oCam.cullingMask;
            }
        }
        return oCam;
    }
    
    /// <summary>
    /// Creates a tab list under the parent. With bViewport true it takes a layer from the same pool
    /// as the cameras, but it creates no camera for that layer.
    /// </summary>
    public static syvelinGui3dTabList Create3dTabList(bool bViewport = false)
    {
        int nLayer = _layerID;
        if(bViewport && _viewportID >= _layerID - _maxViewports)
        {
            nLayer = _viewportID;
            _viewportID--;
        }

        // A 1 by 1 by 0 box collider is added before the component. Create3dBackground follows the
        // same order, and its collider bounds are what ShowModalRegionUnder aligns to the screen.
        GameObject obj = new GameObject("syvelinGui3dTabList");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dTabList oTabList = obj.AddComponent<syvelinGui3dTabList>();
        oTabList.syvelinIGui3dItem.mesh.color = _backgroundColor;
        oTabList.syvelinIGui3dItem.layer = nLayer;
        return oTabList;
    }

    /// <summary>
    /// Creates a list. With bViewport true it also takes a pool layer and builds an orthographic
    /// crop camera that renders only that layer, then attaches it to the list controller.
    /// </summary>
    public static syvelinGui3dList Create3dList(bool bViewport = false)
    {
        int nLayer = _layerID;
        if(bViewport && _viewportID >= _layerID - _maxViewports)
        {
            nLayer = _viewportID;
            _viewportID--;
        }

        GameObject obj = new GameObject("syvelinGui3dList");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dList oList = obj.AddComponent<syvelinGui3dList>();
        oList.syvelinIGui3dItem.mesh.color = _backgroundColor;
        oList.syvelinIGui3dItem.layer = nLayer;
        // The crop camera is configured the same way as in Create3dOrthographicCamera, including
        // removing its layer from Camera.main.
        if(bViewport)
        {
            Camera cropCamera = Factory.CreateCamera(_parent.transform);
            cropCamera.name = "syvelinGui3dListCameraCrop";
            cropCamera.transform.position = Vector3.zero;
            cropCamera.orthographic = true;
            cropCamera.orthographicSize = 1.0f;
            cropCamera.clearFlags = CameraClearFlags.SolidColor;
            cropCamera.backgroundColor = Color.black;
            cropCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
            cropCamera.depth = Gui.System.mainCamera.camera.depth;
            cropCamera.useOcclusionCulling = false;
            if(nLayer > -1)
            {
                cropCamera.gameObject.layer = nLayer;
                cropCamera.cullingMask = 1 << nLayer;
                if(Camera.main != null && nLayer != _layerID)
                {
                    Camera.main.cullingMask &= ~cropCamera.cullingMask;
                }
            }
            // Handing the camera to the controller ties the list's visible region to that camera.
            oList.syvelinIGui3dListController.AttachCropCamera(cropCamera);
        }
        return oList;
    }

    /// <summary>
    /// Creates a plain background panel on layer 30, coloured with the current background colour.
    /// BuildSharedResources uses it for the modal backdrop.
    /// </summary>
    public static syvelinGui3dBackground Create3dBackground()
    {
        GameObject obj = new GameObject("syvelinGui3dBackground");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dBackground oItem = obj.AddComponent<syvelinGui3dBackground>();
        oItem.syvelinController.item.mesh.color = _backgroundColor;
        // Uses the layerID property, which returns the same value 30 as _layerID.
        oItem.syvelinController.item.layer = layerID;               
        return oItem;
    }

    /// <summary>
    /// Creates a text widget with the shared font size, resolution and colours, empty text and
    /// empty placeholder. It calls Update so the mesh matches these settings before it is returned.
    /// </summary>
    public static syvelinGui3dText Create3dText()
    {
        GameObject obj = new GameObject("syvelinGui3dText");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dText oText = obj.AddComponent<syvelinGui3dText>();
        oText.syvelinController.item.mesh.color = backgroundColor;
        syvelinIGui3dMeshText textController = oText.syvelinController.text;
        textController.fontSize = fontSize;
        textController.fontResolution = fontResolution;
        textController.color = fontColor;
        textController.colorPlaceholder = fontColorPlaceholder;
        textController.textPlaceholder = string.Empty;
        textController.text = string.Empty;
        // Applies the settings above to the text mesh immediately, so a caller that only positions
        // the widget still gets a correctly built mesh.
        textController.Update();
        oText.syvelinController.item.layer = layerID;
        return oText;
    }

    /// <summary>
    /// Same as Create3dText, but the label is centred and is neither editable nor masked as a
    /// password.
    /// </summary>
    public static syvelinGui3dButton Create3dButton()
    {
        GameObject obj = new GameObject("syvelinGui3dButton");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dButton oButton = obj.AddComponent<syvelinGui3dButton>();
        oButton.syvelinController.item.mesh.color = backgroundColor;
        syvelinIGui3dMeshText textController = oButton.syvelinController.text;
        textController.anchor = TextAnchor.MiddleCenter;
        textController.editable = false;
        textController.password = false;
        textController.fontSize = fontSize;
        textController.fontResolution = fontResolution;
        textController.color = fontColor;
        textController.colorPlaceholder = fontColorPlaceholder;
        textController.textPlaceholder = string.Empty;
        textController.text = string.Empty;
        textController.Update();
        oButton.syvelinController.item.layer = layerID;
        return oButton;
    }

    /// <summary>
    /// Sets the background colour and layer only; every other slider setting is left to the
    /// component's own defaults.
    /// </summary>
    public static syvelinGui3dSlider Create3dSlider()
    {
        GameObject obj = new GameObject("syvelinGui3dSlider");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dSlider oSlider = obj.AddComponent<syvelinGui3dSlider>();
        oSlider.syvelinController.item.mesh.color = _backgroundColor;
        oSlider.syvelinController.item.layer = layerID;
        return oSlider;
    }

    /// <summary>
    /// From here on, each factory repeats one pattern: it creates a named GameObject under the
    /// parent, adds a 1 by 1 by 0 box collider, adds the widget component, and puts its item on
    /// layer 30. Colours and text are left to the component.
    /// </summary>
    public static syvelinGui3dDimmer Create3dDimmer()
    {
        GameObject obj = new GameObject("syvelinGui3dDimmer");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dDimmer oDimmer = obj.AddComponent<syvelinGui3dDimmer>();
        oDimmer.syvelinController.item.layer = layerID;
        return oDimmer;
    }

    /// <summary>
    /// BuildSharedResources builds the shared message box with this. ShowMessageBox then sets its
    /// size and text.
    /// </summary>
    public static syvelinGui3dMessageBox Create3dMessageBox()
    {
        GameObject obj = new GameObject("syvelinGui3dmessageBox");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dMessageBox oMessageBox = obj.AddComponent<syvelinGui3dMessageBox>();
        oMessageBox.syvelinController.item.layer = layerID;
        return oMessageBox;
    }

    public static syvelinGui3dVideoStream Create3dVideoStream()
    {
        GameObject obj = new GameObject("syvelinGui3dVideoStream");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dVideoStream oVideoStream = obj.AddComponent<syvelinGui3dVideoStream>();
        oVideoStream.syvelinController.item.layer = layerID;
        return oVideoStream;
    }
    
    public static syvelinGui3dTuner Create3dTuner()
    {
        GameObject obj = new GameObject("syvelinGui3dTuner");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dTuner oTuner = obj.AddComponent<syvelinGui3dTuner>();
        oTuner.syvelinController.item.layer = layerID;
        return oTuner;
    }
    /// <summary>
    /// BuildSharedResources uses this for the shared week tuner controller.
    /// </summary>
    public static syvelinGui3dTunerWeek Create3dTunerWeek()
    {
        GameObject obj = new GameObject("syvelinGui3dTunerWeek");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dTunerWeek oTunerWeek = obj.AddComponent<syvelinGui3dTunerWeek>();
        oTunerWeek.syvelinController.item.layer = layerID;
        return oTunerWeek;
    }

    public static syvelinGui3dButtonsBox Create3dButtonsBox()
    {
        GameObject obj = new GameObject("syvelinGui3dButtonsBox");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dButtonsBox oBox = obj.AddComponent<syvelinGui3dButtonsBox>();
        oBox.syvelinController.item.layer = layerID;
        return oBox;
    }

    public static syvelinGui3dBarGraph Create3dBarGraph()
    {
        GameObject obj = new GameObject("syvelinGui3dBarGraph");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dBarGraph oBarGraph = obj.AddComponent<syvelinGui3dBarGraph>();
        oBarGraph.syvelinController.item.layer = layerID;
        return oBarGraph;
    }

    public static syvelinGui3dColor Create3dColor()
    {
        GameObject obj = new GameObject("syvelinGui3dColor");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dColor oColor = obj.AddComponent<syvelinGui3dColor>();
        oColor.syvelinController.item.layer = layerID;
        return oColor;
    }   

    public static syvelinGui3dLogin Create3dLogin()
    {
        GameObject obj = new GameObject("syvelinGui3dLogin");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dLogin oLogin = obj.AddComponent<syvelinGui3dLogin>();
        oLogin.syvelinController.item.layer = layerID;
        return oLogin;
    }
    
    public static syvelinGui3dLogin2 Create3dLogin2()
    {
        GameObject obj = new GameObject("syvelinGui3dLogin2");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dLogin2 oLogin = obj.AddComponent<syvelinGui3dLogin2>();
        oLogin.syvelinController.item.layer = layerID;
        return oLogin;
    }
    /// <summary>
    /// Each call creates a separate object; nothing here pools or reuses instances.
    /// </summary>
    public static syvelinGui3dLogin2Item Create3dLogin2Item()
    {
        GameObject obj = new GameObject("syvelinGui3dLogin2Item");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dLogin2Item oLogin = obj.AddComponent<syvelinGui3dLogin2Item>();
        oLogin.syvelinController.item.layer = layerID;
        return oLogin;
    }
    public static syvelinGui3dLogin2ItemView Create3dLogin2ItemView()
    {
        GameObject obj = new GameObject("syvelinGui3dLogin2ItemView");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dLogin2ItemView oLogin = obj.AddComponent<syvelinGui3dLogin2ItemView>();
        oLogin.syvelinController.item.layer = layerID;
        return oLogin;
    }
    
    public static syvelinGui3dChart Create3dChart()
    {
        GameObject obj = new GameObject("syvelinGui3dChartController");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dChart oChart = obj.AddComponent<syvelinGui3dChart>();
        oChart.syvelinController.item.layer = layerID;
        return oChart;
    }

    public static syvelinGui3dBar Create3dBar()
    {
        GameObject obj = new GameObject("syvelinGui3dBar");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dBar oBar = obj.AddComponent<syvelinGui3dBar>();
        oBar.syvelinController.item.layer = layerID;
        return oBar;
    }
    
    public static syvelinGui3dWebCameraImage Create3dWebCameraImage()
    {
        GameObject obj = new GameObject("syvelinGui3dWebCameraImage");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dWebCameraImage oWebCameraImage = obj.AddComponent<syvelinGui3dWebCameraImage>();
        oWebCameraImage.syvelinController.item.layer = layerID;
        return oWebCameraImage;
    }
    public static syvelinGui3dClima Create3dClima()
    {
        GameObject obj = new GameObject("syvelinGui3dClima");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dClima oClima = obj.AddComponent<syvelinGui3dClima>();
        oClima.syvelinController.item.layer = layerID;
        return oClima;
    }

    public static syvelinGui3dLineBorderPro Create3dLineBorderPro()
    {
        GameObject obj = new GameObject("syvelinGui3dLineBorderPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dLineBorderPro oBorder = obj.AddComponent<syvelinGui3dLineBorderPro>();
        oBorder.syvelinController.item.layer = layerID;
        return oBorder;
    }
    
    /// <summary>
    /// Only the layer is set here, so the button's appearance comes from the component and the
    /// current skin.
    /// </summary>
    public static syvelinGui3dButtonPro Create3dButtonPro()
    {
        GameObject obj = new GameObject("syvelinGui3dButtonPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dButtonPro oButton = obj.AddComponent<syvelinGui3dButtonPro>();
        oButton.syvelinController.item.layer = layerID;
        return oButton;
    }
    
    public static syvelinGui3dButtonMatrixPro Create3dButtonMatrixPro()
    {
        GameObject obj = new GameObject("syvelinGui3dButtonMatrixPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dButtonMatrixPro oMatrix = obj.AddComponent<syvelinGui3dButtonMatrixPro>();
        oMatrix.syvelinController.item.layer = layerID;
        return oMatrix;
    }
    
    public static syvelinGui3dTitleBarPro Create3dTitleBarPro()
    {
        GameObject obj = new GameObject("syvelinGui3dTitleBarPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dTitleBarPro oBar = obj.AddComponent<syvelinGui3dTitleBarPro>();
        oBar.syvelinController.item.layer = layerID;
        return oBar;
    }
    
    public static syvelinGui3dWindowPro Create3dWindowPro()
    {
        GameObject obj = new GameObject("syvelinGui3dWindowPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dWindowPro oWindow = obj.AddComponent<syvelinGui3dWindowPro>();
        oWindow.syvelinController.item.layer = layerID;
        return oWindow;
    }

    public static syvelinGui3dNumericPadPro Create3dNumericPadPro()
    {
        GameObject obj = new GameObject("syvelinGui3dNumericPad");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dNumericPadPro oPad = obj.AddComponent<syvelinGui3dNumericPadPro>();
        oPad.syvelinController.item.layer = layerID;
        return oPad;
    }

    public static syvelinGui3dDaysPro Create3dDaysPro()
    {
        GameObject obj = new GameObject("syvelinGui3dDaysPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dDaysPro oDaysPro = obj.AddComponent<syvelinGui3dDaysPro>();
        oDaysPro.syvelinController.item.layer = layerID;
        return oDaysPro;
    }

    /// <summary>
    /// BuildSharedResources uses this for the shared event controller, which the shared timer is
    /// linked to.
    /// </summary>
    public static syvelinGui3dEventPro Create3dEventPro()
    {
        GameObject obj = new GameObject("syvelinGui3dEventPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dEventPro oDaysPro = obj.AddComponent<syvelinGui3dEventPro>();
        oDaysPro.syvelinController.item.layer = layerID;
        return oDaysPro;
    }
    /// <summary>
    /// Creates a different component from Create3dEventPro but gives its GameObject the same name.
    /// </summary>
    public static syvelinGui3dEventSummaryPro Create3dEventSummaryPro()
    {
        GameObject obj = new GameObject("syvelinGui3dEventPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dEventSummaryPro oDaysPro = obj.AddComponent<syvelinGui3dEventSummaryPro>();
        oDaysPro.syvelinController.item.layer = layerID;
        return oDaysPro;
    }

    public static syvelinGui3dTabPro Create3dTabPro()
    {
        GameObject obj = new GameObject("syvelinGui3dTabPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dTabPro oTabPro = obj.AddComponent<syvelinGui3dTabPro>();
        oTabPro.syvelinController.item.layer = layerID;
        return oTabPro;
    }
    public static syvelinGui3dMessageBoxPro Create3dMessageBoxPro()
    {
        GameObject obj = new GameObject("syvelinGui3dMessageBoxPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dMessageBoxPro oTabPro = obj.AddComponent<syvelinGui3dMessageBoxPro>();
        oTabPro.syvelinController.item.layer = layerID;
        return oTabPro;
    }
    /// <summary>
    /// BuildSharedResources uses this for the shared loader controller.
    /// </summary>
    public static syvelinGui3dLoaderPro Create3dLoaderPro()
    {
        GameObject obj = new GameObject("syvelinGui3dLoaderPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dLoaderPro oLoader = obj.AddComponent<syvelinGui3dLoaderPro>();
        oLoader.syvelinController.item.layer = layerID;
        return oLoader;
    }
    /// <summary>
    /// BuildSharedResources uses this for the shared timer and then links it to the shared event
    /// controller.
    /// </summary>
    public static syvelinGui3dTimerPro Create3dTimerPro()
    {
        GameObject obj = new GameObject("syvelinGui3dTimerPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dTimerPro oTimer = obj.AddComponent<syvelinGui3dTimerPro>();
        oTimer.syvelinController.item.layer = layerID;
        return oTimer;
    }
    public static syvelinGui3dYearCalendarPro Create3dYearCalendarPro()
    {
        GameObject obj = new GameObject("syvelinGui3dYearCalendarPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dYearCalendarPro o = obj.AddComponent<syvelinGui3dYearCalendarPro>();
        o.syvelinController.item.layer = layerID;
        return o;
    }
    /// <summary>
    /// BuildSharedResources uses this for the shared year timer calendar controller.
    /// </summary>
    public static syvelinGui3dYearTimerCalendarPro Create3dYearTimerCalendarPro()
    {
        GameObject obj = new GameObject("syvelinGui3dYearTimerCalendarPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dYearTimerCalendarPro o = obj.AddComponent<syvelinGui3dYearTimerCalendarPro>();
        o.syvelinController.item.layer = layerID;
        return o;
    }

    public static syvelinGui3dEveItemPro Create3dEveItemPro()
    {
        GameObject obj = new GameObject("syvelinGui3dEveItemPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dEveItemPro o = obj.AddComponent<syvelinGui3dEveItemPro>();
        o.syvelinController.item.layer = layerID;
        return o;
    }
    public static syvelinGui3dMenuPro Create3dMenuPro()
    {
        GameObject obj = new GameObject("syvelinGui3dMenuPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dMenuPro o = obj.AddComponent<syvelinGui3dMenuPro>();
        o.syvelinController.item.layer = layerID;
        return o;
    }

    public static syvelinGui3dScrollBarPro Create3dScrollBarPro()
    {
        GameObject obj = new GameObject("syvelinGui3dScrollBarPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dScrollBarPro o = obj.AddComponent<syvelinGui3dScrollBarPro>();
        o.syvelinController.item.layer = layerID;
        return o;
    }

    /// <summary>
    /// The last factory, same pattern: parent, zero-depth collider, component, layer 30.
    /// </summary>
    public static syvelinGui3dDeviceInputPro Create3dDeviceInputPro()
    {
        GameObject obj = new GameObject("syvelinGui3dDeviceInputPro");
        obj.transform.parent = _parent.transform;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(1.0f, 1.0f, 0.0f);

        syvelinGui3dDeviceInputPro oWindow = obj.AddComponent<syvelinGui3dDeviceInputPro>();
        oWindow.syvelinController.item.layer = layerID;
        return oWindow;
    }
    #endregion
}
