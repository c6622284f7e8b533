/*
 * Static helpers for the app's Unity interface: screen-dependent sizing for rows, components,
 * fonts, the log bar and message boxes, plus number, color, hash and text conversions and a single
 * shared message box. Most sizes start from CalculateHeightRow, which reads the screen's DPI,
 * pixel size and orientation and multiplies by the shared scaleFactor, so changing scaleFactor
 * rescales everything built from it. Static fields hold app-wide state: the edit mode, whose
 * setter fires onChangeEditMode; the eve controller and model read by Translate, GetIcons and
 * SetHomeState; and the one open message box. showGfxMessage creates that box, and CloseMessageBox
 * or a tap on its selection area destroys it. The hex, color and hash helpers depend only on their
 * arguments.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using syvelin;
using static syvelin.Eden.SceneGraph;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using syvelin.Unity;
using UnityEngine;
using Gui = syvelin.Unity.Gui;

/// <summary>
/// Signature of the callback that the editMode setter invokes with the newly assigned mode.
/// </summary>
public delegate void msUtilityEvent (EEditMode mode);

/// <summary>
/// Used only through static members, so every caller shares the same state no matter which instance
/// of the component exists.
/// </summary>
public class msUtility : MonoBehaviour {
    /*members*/
    //MessageBox
    private static syvelinIGui3dMessageBoxProController oMessageBox = null;
    //timed info
    private static bool _isTimed = false;
    /// <summary>
    /// The flags and the copy buffer below are only stored and returned here; nothing in this class
    /// reads them.
    /// </summary>
    private static bool _isZWave = false;
    private static bool _isUPnP = false;
    private static bool _isUIEditable = false;

    //Interface display scale factor
    private static float _scaleFactor = 1;

    //reference for eve client controller
    private static IEveClientController m_eve = null;

    /// <summary>
    /// Read and written through editMode, whose setter also notifies subscribers, so assign through
    /// the property rather than this field.
    /// </summary>
    private static EEditMode _editMode = EEditMode.Normal;

    /// <summary>
    /// Read by showGfxMessage to choose between a blurred render-texture backdrop and a flat
    /// semi-transparent one.
    /// </summary>
    private static bool _useFX = true;
    /// <summary>
    /// Starts as an empty array rather than null, so readers can check Length without a null test.
    /// </summary>
    private static float[] _chronotermostatCopy = new float[0];
    private static eve_model _eve_model = null;
    /// <summary>
    /// Starts as an empty list; the timers setter replaces the list reference rather than copying
    /// its items.
    /// </summary>
    private static List<string> _timers = new List<string>();
    private static msUtilityEvent _onChangeEditMode = null;

    /// <summary>
    /// The setter stores the caller's array reference, so later changes the caller makes to that
    /// array are visible here too.
    /// </summary>
    public static float[] chronotermostatCopy {
        get { return _chronotermostatCopy; }
        set { _chronotermostatCopy = value; }
    }

    /// <summary>
    /// Returns the base row height in world units: a screen dimension divided by a DPI-dependent
    /// divisor, then multiplied by _scaleFactor. The argument only acts as a flag: with 0 the
    /// dimension follows orientation, and with any other value it stays msScreen.Delta.x. Worked
    /// example: landscape desktop, 1920 px high, DPI 96 gives ScreenDim 2.5, the first DPI bucket,
    /// so 2.5 / 11 ≈ 0.227 × scaleFactor.
    /// </summary>
    public static float CalculateHeightRow(float screenDim = 0) {
        // Unity reports 0 when it cannot determine the DPI; that value lands in the first bucket,
        // which divides by 11.
        float screenDPI = Screen.dpi;
        float ScreenPixelX = msScreen.Width;

        float ScreenDim = msScreen.Delta.x;

        if (screenDim == 0) {
            // In landscape the vertical extent and pixel height become the basis, so rows scale
            // with the shorter side in both orientations.
            if (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.LandscapeLeft) {
                ScreenDim = msScreen.Delta.y;
                ScreenPixelX = msScreen.Height;
            }
            else {
                ScreenDim = msScreen.Delta.x;
            }
        }

        // These fixed dimensions override the orientation-based choice: below 640 px the dimension
        // becomes 2, and wide non-mobile screens get 2.5.
        if (ScreenPixelX < 640) {
            ScreenDim = 2;
        }
        if (ScreenPixelX >= 1000 && Application.isMobilePlatform == false) { //su desktop è troppo piccolo non si vede nulla
            ScreenDim = 2.5f;
        }

        // iPads always use dimension 1, and their DPI is raised to at least 241 so they land in
        // the divide-by-7 bucket or a later one.
        if (SystemInfo.deviceModel.Contains("iPad")) {
            ScreenDim = 1;
            if (screenDPI < 240) {
                screenDPI = 241;
            }
        }

        // Each bucket checks against inclusive integer bounds, so the first matching branch
        // decides; a DPI of exactly 480 takes the divide-by-6 branch before the next one is
        // reached.
        if (screenDPI <= 120) {
            return (ScreenDim / 11) * _scaleFactor;
        }
        else if (screenDPI >= 121 && screenDPI <= 160) {
            return (ScreenDim / 10) * _scaleFactor;
        }
        else if (screenDPI >= 161 && screenDPI <= 213) {
            return (ScreenDim / 9) * _scaleFactor;
        }
        else if (screenDPI >= 214 && screenDPI <= 240) {
            return (ScreenDim / 8) * _scaleFactor;
        }
        else if (screenDPI >= 241 && screenDPI <= 320) {
            return (ScreenDim / 7) * _scaleFactor;
        }
        else if (screenDPI >= 321 && screenDPI <= 480) {
            return (ScreenDim / 6) * _scaleFactor;
        }
        else if (screenDPI >= 480 && screenDPI <= 640) {
            return (ScreenDim / 7) * _scaleFactor;
        }
        else {
            return (ScreenDim / 4) * _scaleFactor;
        }
    }
    /// <summary>
    /// Sends console output to a remote listener and logs the raw inputs CalculateHeightRow starts
    /// from, before its orientation and device overrides are applied.
    /// </summary>
    public static void LogHeightRow() {

        syvelin.Console.ForwardTo("10.0.0.211",10000);

        float screenDPI = Screen.dpi;
        float ScreenPixelX = msScreen.Width;
        
        float ScreenDim = msScreen.Delta.x;
        bool isIpad = SystemInfo.deviceModel.Contains("iPad");

        syvelin.Console.WriteLine("screenDPI " + screenDPI + "ScreenPixelX " + ScreenPixelX + "ScreenDim " + ScreenDim + "SystemInfo.deviceModel.Contains(\"iPad\") " + SystemInfo.deviceModel.Contains("iPad"));
    }

    /// <summary>
    /// Returns a square of one row height when a sixth of baseItemXsize is larger than a row;
    /// otherwise returns that sixth as the width with a row-height height. Example: base 1.2 with a
    /// row of 0.3 gives padding 0.6, then 0.2 &lt; 0.3, so the result is (0.2, 0.3).
    /// </summary>
    public static Vector2 CalculateComponentSize(float baseItemXsize, int numberOfComponent) {
        float padding = baseItemXsize / 2;
        // CalculateHeightRow reads live screen state on each call, so the comparison and the
        // returned values come from separate calls.
        if ((padding / 3) > CalculateHeightRow()) {
            return new Vector2(CalculateHeightRow(), CalculateHeightRow());
        }
        else {
            return new Vector2((padding / 3), CalculateHeightRow());
        }
    }

    /// <summary>
    /// Rounds val to the nearest multiple of step, with halves going away from zero; negative
    /// digits are clamped to 0. Example: val 7.3, step 0.5 gives 7.3 / 0.5 = 14.6, truncated to 14,
    /// so 7.0; the remainder 0.3 ≥ 0.25 lifts the result to 7.5. For −7.3 the result mirrors to
    /// −7.5.
    /// </summary>
    public static double RoundWithStep(double val, double step, int digits = 6) {
        if (digits < 0) digits = 0;
        // Mathematical equivalent of val - (val % step)
        double sval = System.Math.Round(step, digits);
        double rval = System.Math.Round(val, digits);
        // The cast to long truncates toward zero, so for negative values returnVal sits above val
        // and m is negative, which the else branch handles.
        double returnVal = System.Math.Round((long)(rval / sval) * sval, digits);
        var vr = returnVal;
        var m = rval - returnVal;
        if (m >= 0) {
            if (m >= sval * 0.5) {
                vr += sval;
            }
        }
        else if ((System.Math.Abs(m) >= sval * 0.5)) {
            vr += -sval;
        }
        return vr;
    }

    /// <summary>
    /// Packs scale into x and y and offset into z and w, the layout Unity uses for texture
    /// scale-offset vectors; both arrays need at least two elements.
    /// </summary>
    public static Vector4 textureTransform(float[] size, float[] offset) {
        return new Vector4(size[0], size[1], offset[0], offset[1]);
    }


    /// <summary>
    /// Writes the low len nibbles of n, most significant first, as uppercase hex. len-- sizes the
    /// array with the original len and then makes len the index of the top nibble. Example: n =
    /// 255, len = 4 gives nibbles 3 to 0, so "00FF". Negative n yields two's-complement digits: -1
    /// with len 8 gives "FFFFFFFF". len 0 returns an empty string.
    /// </summary>
    public static string IntToHexString(int n, int len) {
        char[] HEX = new char[len--];
        for (int nib = len; nib >= 0; nib--) {
            HEX[len - nib] = ByteToHexChar((byte)((n >> (4 * nib)) & 0x0F));
        }
        return new string(HEX);
    }

    /// <summary>
    /// Maps 0–9 to '0'–'9' and 10–15 to 'A'–'F' by offsetting from the character codes.
    /// </summary>
    private static char ByteToHexChar(byte b) {
        if (b < 0 || b > 15)
            throw new Exception("IntToHexChar: input out of range for Hex value");
        // convert
        return (char)((b < 10) ? b + '0' : b + ('A' - 0xA));
    }
    /// <summary>
    /// Example: 25 °C gives 1.8 × 25 + 32 = 77 °F; the inverse below maps 212 °F to 100 °C. Results
    /// narrow to float.
    /// </summary>
    public static float ConvertCelsiusToFahrenheit(double c) {
        return (float)(1.8 * c + 32);
    }

    public static float ConvertFahrenheitToCelsius(double f) {
        return (float)((5.0 / 9.0) * (f - 32));
    }

    /// <summary>
    /// Returns the 16-byte MD5 digest of the ASCII-encoded input as 32 uppercase hex characters;
    /// SHA1HashStringForUTF8String below uses lowercase instead.
    /// </summary>
    public static string CalculateMD5Hash(string input) {
        // step 1, calculate MD5 hash from input
        var md5 = MD5.Create();
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // step 2, convert byte array to hex string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++) {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Decodes a packed color whose low byte is red, next byte green and third byte blue; the top
    /// byte is ignored and alpha is forced to 255. The local names follow hex-string order, so
    /// color_b (the low byte) goes into the red slot. Example: 0x00112233 gives Color32(0x33, 0x22,
    /// 0x11, 255).
    /// </summary>
    public static Color32 uintToColorEve(uint value) {
        string a = IntToHexString((int)value, 8);
        byte color_a = 255;
        byte color_r = Convert.ToByte(a.Substring(2, 2), 16);
        byte color_g = Convert.ToByte(a.Substring(4, 2), 16);
        byte color_b = Convert.ToByte(a.Substring(6, 2), 16);

        return new Color32(color_b, color_g, color_r, color_a);
    }

    /// <summary>
    /// Inverse of uintToColorEve: the top byte is set to 0xFF, then blue goes in bits 16–23, green
    /// in bits 8–15 and red in bits 0–7. Example: Color32(0x33, 0x22, 0x11) becomes 0xFF112233.
    /// </summary>
    public static uint Color32ToUintEve(Color32 color) {
        uint a = 4278190080;
        a += Convert.ToUInt32(color.b) << 16;
        a += Convert.ToUInt32(color.g) << 8;
        a += Convert.ToUInt32(color.r);
        return a;
    }

    /// <summary>
    /// Converts the pointer position from screen pixels to a world point on the main camera's near
    /// clip plane.
    /// </summary>
    public static Vector3 MousePosition() {
        float mouseX = syvelinHIDManager.position.x;
        float mouseY = syvelinHIDManager.position.y;
        float mouseZ = Gui.System.mainCamera.camera.nearClipPlane;

        Vector3 position = Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(mouseX, mouseY, mouseZ));
        return position;
    }

    /// <summary>
    /// Shrinks the longer axis relative to the shorter one, so the shorter axis keeps factor 1, and
    /// then multiplies by otherScale; z is always 0. Example: size (2, 1) gives (0.5, 1, 0) × 0.75
    /// = (0.375, 0.75, 0).
    /// </summary>
    public static Vector3 CalculateScale(Vector3 componentSize, float otherScale = 0.75f) {
        Vector3 scaleFactor = Vector3.one;
        if (componentSize.x >= componentSize.y) {
            scaleFactor = new Vector3(componentSize.y / componentSize.x, componentSize.y / componentSize.y);
        }
        else {
            scaleFactor = new Vector3(componentSize.x / componentSize.x, componentSize.x / componentSize.y);
        }
        return scaleFactor * otherScale;
    }

    /// <summary>
    /// Returns the fraction of baseItemSizex left after the children's widths are subtracted, as
    /// the x scale. Example: widths 0.2 and 0.3 against a base of 1 give (0.5, 1). An empty list or
    /// a zero total gives (1, 1).
    /// </summary>
    public static Vector3 TextOverFlowScale(List<float> componentSizeX, float baseItemSizex) {
        float totalChildrenSizex = 0;
        foreach (float xsize in componentSizeX)
            totalChildrenSizex += xsize;

        if (totalChildrenSizex == 0)
            return new Vector3(1, 1);

        return new Vector3(1 - (totalChildrenSizex / baseItemSizex), 1);
    }

    /// <summary>
    /// Formats a numeric string with the entry of textFormats that matches its count of integer
    /// digits, dividing by the entry's divisor and appending its suffix after a space. Entries must
    /// be sorted by ascending digits: an entry matches when digits reach its threshold but stay
    /// below the next entry's, and the last entry takes everything at or above its threshold. Input
    /// that is not a number, or that no entry matches, is returned unchanged.
    /// </summary>
    public static string AsTextFormatString(string value, List<TextFormat> textFormats) {
        string val = value;
        string ret = val;
        double value2 = 0;

        if (syvelin.Utility.StringToDouble(val, out value2)) {
            double sign = (value2 < 0) ? -1 : 1;
            // Counts the digits of the truncated absolute value, so 0.5 counts as 1 digit and
            // -1234.9 as 4.
            byte digits = (byte)(((long)(value2 * sign)).ToString().Length);
            TextFormat selectedFormat = null;
            for (int i = 0; i < textFormats.Count; i++) {
                TextFormat tay = textFormats[i];
                TextFormat tby = null;
                if (i < (textFormats.Count - 1))
                    tby = textFormats[i + 1];
                if (tby == null) {
                    if (digits >= tay.digits) {
                        selectedFormat = tay;
                        break;
                    }
                }
                else {
                    if (digits >= tay.digits && digits < tby.digits) {
                        selectedFormat = tay;
                        break;
                    }
                }
            }
            if (selectedFormat != null) {
                value2 = value2 / selectedFormat.divisor;
                // GetCultureInfo throws for an unknown culture name, and in that case the en-us
                // culture is used instead. Example: "1234567" with an entry {digits 7, divisor
                // 1e6, decimals 2, suffix "M"} gives "1.23 M" in en-us.
                try {
                    ret = value2.ToString("N" + selectedFormat.decimals, CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale)) + " " + selectedFormat.suffix;
                }
                catch (Exception) {
                    ret = value2.ToString("N" + selectedFormat.decimals, CultureInfo.GetCultureInfo("en-us")) + " " + selectedFormat.suffix;
                }
            }
        }
        return ret;
    }

    //set/get method for ZWave
    public static bool isTimed {
        get { return _isTimed; }
        set { _isTimed = value; }
    }
    public static bool isZWave {
        get { return _isZWave; }
        set { _isZWave = value; }
    }
    public static bool isUPnP {
        get { return _isUPnP; }
        set { _isUPnP = value; }
    }

    public static bool isUIEditable {
        get { return _isUIEditable; }
        set { _isUIEditable = value; }
    }

    public static List<string> timers {
        get { return _timers; }
        set { _timers = value; }
    }

    /// <summary>
    /// Unknown, and any value not listed, map to -2; the remaining modes map to -1 through 5 in the
    /// order shown.
    /// </summary>
    public static int EComponentGuiViewModeToInt(EComponentGuiViewMode value) {
        int result = -2;
        switch (value) {
            case EComponentGuiViewMode.Unknown:
                result = -2;
                break;
            case EComponentGuiViewMode.Widget:
                result = -1;
                break;
            case EComponentGuiViewMode.Classic:
                result = 0;
                break;
            case EComponentGuiViewMode.Modal:
                result = 1;
                break;
            case EComponentGuiViewMode.TextOnly:
                result = 2;
                break;
            case EComponentGuiViewMode.Hidden:
                result = 3;
                break;
            case EComponentGuiViewMode.KeepOpened:
                result = 4;
                break;
            case EComponentGuiViewMode.ClassicWithText:
                result = 5;
                break;
            default:
                break;
        }
        return result;
    }

    /// <summary>
    /// The setter notifies subscribers on every assignment, even when the mode is unchanged.
    /// </summary>
    public static EEditMode editMode {
        get { return _editMode; }
        set {
            _editMode = value;
            if (_onChangeEditMode != null) {
                _onChangeEditMode.Invoke(value);
            }
        }
    }
    public static bool useFX {
        get { return _useFX; }
        set { _useFX = value; }
    }

    /// <summary>
    /// Hides the log bar, sizes it to the full camera width and a fifth of a row, pins it to the
    /// bottom-left at z -9, and shrinks the app height by the bar's height. In Recording and Timer
    /// modes it then applies the mode's color and animation and a font of 30% of the bar height.
    /// Info and Normal leave any colors set by an earlier call. The bar becomes visible only at the
    /// end, and only if isActive is true.
    /// </summary>
    public static void SetLogBars(EEditMode mode = EEditMode.Normal, bool isActive = false) {
        Gui.System.logBar.item.isActive = false;

        Gui.System.logBar.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, CalculateHeightRow() * 0.2f);
        Gui.System.logBar.item.transform.position = new Vector3(Gui.System.mainCamera.worldViewMin.x, (Gui.System.mainCamera.worldViewMin.y + Gui.System.logBar.item.size.y), -9);
        // Replaces any earlier resize callback, so after a screen change the bar's size and
        // position follow the same formulas as above.
        Gui.System.logBar.item.onScreenChangedCallback = delegate(float w, float h) {
            Gui.System.logBar.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, CalculateHeightRow() * 0.2f);
            Gui.System.logBar.item.transform.position = new Vector3(Gui.System.mainCamera.worldViewMin.x, (Gui.System.mainCamera.worldViewMin.y + Gui.System.logBar.item.size.y), -9);
        };
        // This runs before the mode switch, so the app height shrinks by the bar's height even
        // when isActive is false.
        msScreen.SetAppHeight(Gui.System.mainCamera.worldViewDelta.y - Gui.System.logBar.item.size.y, true);

        switch (mode) {
            case EEditMode.Info:
                break;
            case EEditMode.Normal:
                break;
            case EEditMode.Recording:
                Gui.System.logBar.colorA = Gui.System.skin.eveRecordingModeColor;
                Gui.System.logBar.colorB = Color.clear;
                Gui.System.logBar.isAnimated = true;
                Gui.System.logBar.text.text = string.Empty;
                Gui.System.logBar.text.fontSize = (Gui.System.logBar.item.size.y * 0.3f);
                Gui.System.logBar.text.Update();
                break;
            case EEditMode.Timer:
                Gui.System.logBar.colorA = Gui.System.skin.eveTimerModeColor;
                Gui.System.logBar.colorB = Color.clear;
                Gui.System.logBar.isAnimated = true;
                Gui.System.logBar.text.text = string.Empty;
                Gui.System.logBar.text.fontSize = (Gui.System.logBar.item.size.y * 0.3f);
                Gui.System.logBar.text.Update();
                break;
            default:
                break;
        }
        Gui.System.logBar.item.isActive = isActive;
    }

    /// <summary>
    /// Does nothing until eve_model has been assigned. Info and Normal turn the home-button effect
    /// off; Recording, Timer and EditUI first set its two colors and then turn it on, and EditUI
    /// passes 2 where the others pass 1.2.
    /// </summary>
    public static void SetHomeState(EEditMode mode = EEditMode.Normal) {
        if (_eve_model != null) {
            switch (mode) {
                case EEditMode.Info:
                    _eve_model.coManagerHomeButton(false, 1.2f);
                    break;
                case EEditMode.Normal:
                    _eve_model.coManagerHomeButton(false, 1.2f);
                    break;
                case EEditMode.Recording:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Gui.System.skin.eveRecordingModeColor;
                    _eve_model.coManagerHomeButton(true, 1.2f);
                    break;
                case EEditMode.Timer:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Gui.System.skin.eveTimerModeColor;
                    _eve_model.coManagerHomeButton(true, 1.2f);
                    break;
                case EEditMode.EditUI:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Gui.System.skin.eveSelectionColor;
                    _eve_model.coManagerHomeButton(true, 2f);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Picks the fraction CalculateFontSize applies to an item's shorter side: small 0.15, medium
    /// 0.2, large 0.3.
    /// </summary>
    public enum EFontSize {
        small,
        medium,
        large
    }

    /// <summary>
    /// Returns the item's shorter side times the size fraction times addScaleFactor; when both
    /// sides are equal, x is used. Example: item (2, 0.5) with large gives 0.5 × 0.3 = 0.15.
    /// </summary>
    public static float CalculateFontSize(Vector2 baseItemSize, EFontSize fontScale, float addScaleFactor = 1) {
        float returnFontSize = (CalculateHeightRow() * 0.2f);
        float fontScaleFactor = 0.2f;

        switch (fontScale) {
            case EFontSize.large:
                fontScaleFactor = 0.3f;
                break;
            case EFontSize.medium:
                fontScaleFactor = 0.2f;
                break;
            case EFontSize.small:
                fontScaleFactor = 0.15f;
                break;
            default:
                break;
        }

        returnFontSize = ((baseItemSize.x * fontScaleFactor));

        if (baseItemSize.x > baseItemSize.y)
            returnFontSize = (baseItemSize.y * fontScaleFactor);


        return (returnFontSize * addScaleFactor);
    }

    /// <summary>
    /// Holds a single delegate; assigning replaces the existing subscribers, while += through the
    /// property adds to them.
    /// </summary>
    public static msUtilityEvent onChangeEditMode {
        get { return _onChangeEditMode; }
        set { _onChangeEditMode = value; }
    }

    public static eve_model eve_model {
        get { return _eve_model; }
        set { _eve_model = value; }
    }

    /// <summary>
    /// Gets or sets the eve controller.
    /// </summary>
    /// <value>The eve controller.</value>
    public static IEveClientController eveController {
        get { return m_eve; }
        set { m_eve = value; }
    }

    /// <summary>
    /// Gets or sets the interface display scale factor.
    /// </summary>
    /// <value>The scale factor.</value>
    public static float scaleFactor {
        get { return _scaleFactor; }
        set { _scaleFactor = value; }
    }

    /// <summary>
    /// Opens the single shared message box and returns its buttons keyed by role, so callers can
    /// attach their own handlers; it returns null if a box is already open. Error adds one button
    /// (buttonsText[0] or "Ok"). Alert adds Ok and Cancel, using buttonsText only when it has at
    /// least two entries. Normal and NotLicensed add no buttons and return an empty dictionary.
    /// </summary>
    public static Dictionary<EMessaggeBoxButtonType, syvelinIGui3dButtonProController> showGfxMessage(string message, EMessaggeBoxLogType logType = EMessaggeBoxLogType.Normal, string[] buttonsText = null) {
        Dictionary<EMessaggeBoxButtonType, syvelinIGui3dButtonProController> result = new Dictionary<EMessaggeBoxButtonType, syvelinIGui3dButtonProController>();

        if (oMessageBox == null) {
            Color textColor = Color.white;

            oMessageBox = Gui.System.CreateMessageBox();
            oMessageBox.text.text = message;
            // This font size is a first estimate, based on the box's minimum size; it is
            // recalculated from the box's real size further down.
            oMessageBox.text.fontSize = CalculateFontSize(new Vector3(Gui.System.mainCamera.worldViewDelta.x * 0.8f, CalculateHeightRow() * 2), EFontSize.medium, 1f);
            oMessageBox.text.anchor = TextAnchor.MiddleCenter;
            if (logType == EMessaggeBoxLogType.Alert) {
                // Alert boxes shift the text by one line height, measured with the letter "I".
                oMessageBox.text.offset = new Vector3(0, oMessageBox.text.MeasureText("I").y);
            }
            oMessageBox.text.alignment = TextAlignment.Center;
            oMessageBox.text.overflow = false;
            oMessageBox.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
            oMessageBox.text.color = textColor;
            oMessageBox.text.Update();

            // The textColor chosen in this switch is not applied to the text, which was already
            // set to white above; only the resize callback reads it, to tint the selection-area
            // mesh.
            switch (logType) {
                case EMessaggeBoxLogType.Normal:
                    textColor = Color.white;
                    break;
                case EMessaggeBoxLogType.NotLicensed:
                    textColor = Color.white;
                    break;
                case EMessaggeBoxLogType.Error:
                    {
                        textColor = Color.red;

                        // With no usable label the button reads "Ok". The later slots are passed
                        // as disabled, so only the first button shows.
                        if (buttonsText != null && buttonsText.Length > 0) {
                            oMessageBox.SetButtons(true, buttonsText[0], false, "1", false, "2", false, "3");
                        }
                        else {
                            oMessageBox.SetButtons(true, "Ok", false, "1", false, "2", false, "3");
                        }

                        syvelinIGui3dButtonProController bt_ok = oMessageBox.GetButton(0);
                        // Switches between the selection color and the background color when the
                        // button becomes selected or leaves that state.
                        bt_ok.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
                            if (eState == syvelinGui3dButtonProController.EGfxState.Selected) {
                                bt_ok.item.mesh.color = Gui.System.skin.eveSelectionColor;
                            }
                            else {
                                bt_ok.item.mesh.color = Gui.System.skin.eveBackgroundColorC;
                            }
                        };
                        // Half the small font size, taken from the button's own size.
                        bt_ok.text.fontSize = CalculateFontSize(bt_ok.item.size, EFontSize.small, 1f) / 2;
                        bt_ok.text.Update ();
                        bt_ok.item.mesh.texture = null;
                        result.Add(EMessaggeBoxButtonType.Ok, bt_ok);
                    }
                    break;
                case EMessaggeBoxLogType.Alert:

                    textColor = Gui.System.skin.eveFeedbackColor;

                    if (buttonsText != null && buttonsText.Length >= 2) {
                        oMessageBox.SetButtons(true, buttonsText[0], true, buttonsText[1], false, "2", false, "3");
                    }
                    else {
                        oMessageBox.SetButtons(true, "Ok", true, "Cancel", false, "2", false, "3");
                    }

                    {
                        // Both Alert buttons get the same highlight callback, which also flips the
                        // label between black and white so it stays readable on the selection
                        // color.
                        syvelinIGui3dButtonProController btn1 = oMessageBox.GetButton(0);
                        btn1.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
                            if (eState == syvelinGui3dButtonProController.EGfxState.Selected) {
                                btn1.item.mesh.color = Gui.System.skin.eveSelectionColor;
                                btn1.text.color = Color.black;
                                btn1.text.Update();
                            }
                            else {
                                btn1.item.mesh.color = Gui.System.skin.eveBackgroundColorC;
                                btn1.text.color = Color.white;
                                btn1.text.Update();
                            }
                        };
                        btn1.text.fontSize = CalculateFontSize(btn1.item.size, EFontSize.small, 1f) / 2;
                        btn1.text.Update ();
                        btn1.item.mesh.texture = null;
                        result.Add(EMessaggeBoxButtonType.Ok, btn1);
                    }
                    {
                        syvelinIGui3dButtonProController btn2 = oMessageBox.GetButton(1);
                        btn2.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
                            if (eState == syvelinGui3dButtonProController.EGfxState.Selected) {
                                btn2.item.mesh.color = Gui.System.skin.eveSelectionColor;
                                btn2.text.color = Color.black;
                                btn2.text.Update();
                            }
                            else {
                                btn2.item.mesh.color = Gui.System.skin.eveBackgroundColorC;
                                btn2.text.color = Color.white;
                                btn2.text.Update();
                            }
                        };
                        btn2.text.fontSize = CalculateFontSize(btn2.item.size, EFontSize.small, 1f) / 2;
                        btn2.text.Update ();
                        btn2.item.mesh.texture = null;
                        result.Add(EMessaggeBoxButtonType.Cancel, btn2);
                    }

                    break;
            }
            oMessageBox.selectionAreaColor = Color.white;
            oMessageBox.item.mesh.texture = Gui.System.skin.eveBackgroundTexture;
            oMessageBox.item.mesh.textureSize = new Vector2(1f, oMessageBox.item.size.y / CalculateHeightRow());
            oMessageBox.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
            oMessageBox.enableBorder = true;
            // The box width is always 80% of the view; the height grows with the text (see
            // calculateMessageBoxSize). The negative z places the box slightly toward the camera.
            oMessageBox.item.size = calculateMessageBoxSize(oMessageBox.text);
            oMessageBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            oMessageBox.item.transform.localPosition = new Vector3(oMessageBox.item.transform.localPosition.x, oMessageBox.item.transform.localPosition.y, -0.001f);

            oMessageBox.text.fontSize = CalculateFontSize(oMessageBox.item.size, EFontSize.medium, 1f);

            // Tapping the area outside the box closes it the same way CloseMessageBox does, and
            // clearing oMessageBox lets the next showGfxMessage call open a new box.
            oMessageBox.onSelectionAreaCallback = delegate(syvelinIGui3dMessageBoxProController sender) {
                oMessageBox.item.Show(false, true, 0f, true);
                UnityEngine.Object.Destroy(oMessageBox.item.gameObject);
                oMessageBox = null;
            };

            // On a screen change this recomputes the size and center, and refreshes the blurred
            // backdrop or falls back to a flat tint at 0.2 transparency.
            oMessageBox.item.onScreenChangedCallback = delegate(float w, float h) {
                oMessageBox.item.size = calculateMessageBoxSize(oMessageBox.text);
                oMessageBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                oMessageBox.item.transform.localPosition = new Vector3(oMessageBox.item.transform.localPosition.x, oMessageBox.item.transform.localPosition.y, -0.001f);
                if (useFX) {
                    int texLayer;
                    RenderTexture rt;
                    Vector2 ofs;
                    Vector2 areaSize;
                    if (Gui.System.GetBluredTextureSetting(oMessageBox, out texLayer, out rt, out ofs, out areaSize)) {
                        oMessageBox.item.layer = texLayer;
                        oMessageBox.selectionAreaMesh.textureRender = rt;
                    }
                    oMessageBox.selectionAreaMesh.color = textColor;
                }
                else {
                    oMessageBox.selectionAreaMesh.color = textColor;
                    oMessageBox.selectionAreaMesh.transparency = 0.2f;
                }
            };

            // Size and alignment are recomputed after Show with the font size set from the box's
            // real size, and Update runs again so the layout reflects the final size.
            oMessageBox.Update();
            oMessageBox.item.Show(true, true, 0f, true);
            oMessageBox.item.size = calculateMessageBoxSize(oMessageBox.text);
            oMessageBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            oMessageBox.Update();

            Gui.System.ShowLayerMessageBox(oMessageBox);

            if (useFX) {
                int texLayer;
                RenderTexture rt;
                Vector2 ofs;
                Vector2 areaSize;
                // When blur settings are available, the box moves to the blur layer and the
                // blurred render texture becomes the selection-area backdrop.
                if (Gui.System.GetBluredTextureSetting(oMessageBox, out texLayer, out rt, out ofs, out areaSize)) {
                    oMessageBox.item.layer = texLayer;
                    oMessageBox.selectionAreaMesh.textureRender = rt;
                }
                oMessageBox.selectionAreaColor = Color.white;
                // An unlicensed notice always tints the selection area red, with or without
                // effects.
                if (logType == EMessaggeBoxLogType.NotLicensed) {
                    oMessageBox.selectionAreaColor = Color.red;
                }
            }
            else {
                oMessageBox.selectionAreaColor = Color.black;
                if (logType == EMessaggeBoxLogType.NotLicensed) {
                    oMessageBox.selectionAreaColor = Color.red;
                }
                oMessageBox.selectionAreaMesh.texture = null;
                oMessageBox.selectionAreaMesh.transparency = 0.2f;
            }
            oMessageBox.Update();
            return result;
        }
        else
            return null;
    }

    /// <summary>
    /// Looks the text up in the scene's name dictionary. Without a controller or scene, the text
    /// comes back unchanged.
    /// </summary>
    public static string Translate(string text) {
        if (m_eve != null && m_eve.scene != null) {
            return m_eve.scene.GetNameByDictionary(text);
        }
        return text;
    }
    
    /// <summary>
    /// Cuts an icon sheet into a grid of IconModels in row-major order, each using the sheet
    /// texture and its "_selected" counterpart. Integer division drops partial cells. Example: a
    /// 256×128 sheet with 64×64 icons gives 2 rows × 4 columns = 8 icons. An empty list is returned
    /// if the controller, scene, model or resources are missing, if the id is unknown, or if the
    /// image is not an icon sheet.
    /// </summary>
    public static List<IconModel> GetIcons(string id)
    {
        List<IconModel> icons = new List<IconModel>();
        if (m_eve != null && m_eve.scene != null && eve_model != null && eve_model.Resources != null) {
            SourceImage sourceImage = null;
            if(m_eve.scene.images.TryGetValue(id, out sourceImage))
            {
                if (sourceImage.isIcons)
                {
                    int maxRow = sourceImage.imageSize.h / sourceImage.iconsSize.h;
                    int maxCol = sourceImage.imageSize.w / sourceImage.iconsSize.w;
                    for (int row = 0; row < maxRow; row++)
                    {
                        for (int col = 0; col < maxCol; col++)
                        {
                            Icon icon = new Icon();
                            icon.canvasSize.h = sourceImage.imageSize.h;
                            icon.canvasSize.w = sourceImage.imageSize.w;
                            icon.size.h = sourceImage.iconsSize.h;
                            icon.size.w = sourceImage.iconsSize.w;
                            // Offsets are negative multiples of the icon size, so cell (row 1, col
                            // 2) of 64×64 icons sits at (-128, -64).
                            icon.position.x = col * -sourceImage.iconsSize.w;
                            icon.position.y = row * -sourceImage.iconsSize.h;
                            
                            // Must run before icon.textureTransform is read: its size and offset
                            // arrays feed both textures passed to Init.
                            Icon.ComputeTextureTransform(icon);
                            
                            IconModel icon3d = new IconModel();
                            icon3d.Init(eve_model.Resources.GetTexture2D(id),
                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]), 
                                        new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                                        Color.white,
                                        eve_model.Resources.GetTexture2D(id+"_selected"),
                                        new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]), 
                                        new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                                        Color.white,
                                        string.Empty,
                                        false,
                                        false,
                                        -1,
                                        EEditMode.Normal);
                            icon3d.srcID = sourceImage.id;
                            icon3d.size = new Vector2(sourceImage.iconsSize.w,sourceImage.iconsSize.h);
                            icon3d.mapSize = new Vector3(sourceImage.imageSize.w, sourceImage.imageSize.h);
                            icon3d.position = new Vector3(col * -sourceImage.iconsSize.w, row * -sourceImage.iconsSize.h);
                            icons.Add (icon3d);
                        }
                    }
                }
            }
        }
        return icons;
    }

    /// <summary>
    /// Collects the keys of every image flagged as an icon sheet, in dictionary enumeration order.
    /// Each match resizes the array by one, which copies it. Without a scene the result is an empty
    /// array.
    /// </summary>
    public static string[] GetIconsIDs()
    {
        string[] icons = new string[0];
        if(m_eve != null && m_eve.scene != null)
        {
            foreach(KeyValuePair<string,SourceImage> kvp in m_eve.scene.images)
            {
                if(kvp.Value.isIcons)
                {
                    Array.Resize<string>(ref icons, icons.Length + 1);
                    icons[icons.Length - 1] = kvp.Key;
                }
            }
        }
        return icons;
    }

    //Define which type of component is drawable
    public enum EInterfaceType {
        Map,
        List
    }
    /// <summary>
    /// With None, IsDrawable accepts every type.
    /// </summary>
    public enum EInterfaceLayer {
        MainBar,
        TabBar,
        Row,
        None
    }

    /// <summary>
    /// Groups, and the None layer, are always drawable. In list views, the main bar and tab bar
    /// take their own type plus Scenario, and rows take everything except GoTo and Image. In map
    /// views, each bar takes only its own type and rows take everything. Any other interface type
    /// gives false.
    /// </summary>
    public static bool IsDrawable(EType type, EInterfaceType interfaceType, EInterfaceLayer interfaceLayer) {
        bool result = false;

        if (type == EType.Group || interfaceLayer == EInterfaceLayer.None)
            return true;

        switch (interfaceType) {
            case EInterfaceType.List:
                switch (interfaceLayer) {
                    case EInterfaceLayer.MainBar:
                        if (type == EType.MainBar || type == EType.Scenario)
                            result = true;
                        break;
                    case EInterfaceLayer.TabBar:
                        if (type == EType.TabBar || type == EType.Scenario)
                            result = true;
                        break;
                    case EInterfaceLayer.Row:
                        if (type != EType.GoTo && type != EType.Image)
                            result = true;
                        break;
                    default:
                        break;
                }
                break;
            case EInterfaceType.Map:
                switch (interfaceLayer) {
                    case EInterfaceLayer.MainBar:
                        if (type == EType.MainBar)
                            result = true;
                        break;
                    case EInterfaceLayer.TabBar:
                        if (type == EType.TabBar)
                            result = true;
                        break;
                    case EInterfaceLayer.Row:
                        result = true;
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Checks every character without stopping early and returns false if any is not 0–9, a–f or
    /// A–F; an empty string returns true because the loop never runs.
    /// </summary>
    public static bool IsHex(string chars) {
        bool result = true;

        foreach (char c in chars) {
            bool isHex = ((c >= '0' && c <= '9') ||
                           (c >= 'a' && c <= 'f') ||
                           (c >= 'A' && c <= 'F'));

            if (!isHex) {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Selects the buttons and colors in showGfxMessage: Error has one button, Alert has two, and
    /// Normal and NotLicensed have none.
    /// </summary>
    public enum EMessaggeBoxLogType {
        Normal,
        Error,
        Alert,
        NotLicensed
    }

    /// <summary>
    /// Keys of the dictionary showGfxMessage returns.
    /// </summary>
    public enum EMessaggeBoxButtonType {
        Ok,
        Cancel
    }

    /// <summary>
    /// Width is fixed at 80% of the view. The height starts at two rows and grows to the text
    /// height plus one line, capped at the full view height. Update runs first so textBounds
    /// reflects the current text. Example: with a row of 0.3 the minimum height is 0.6; text 0.9
    /// high plus a 0.1 line gives 1.0 if the view is at least that tall.
    /// </summary>
    private static Vector2 calculateMessageBoxSize(syvelinIGui3dMeshText meshText) {
        meshText.Update();
        Vector2 size = new Vector3(Gui.System.mainCamera.worldViewDelta.x * 0.8f, CalculateHeightRow() * 2);
        Vector2 newSize = new Vector3(meshText.textBounds.size.x, meshText.textBounds.size.y + meshText.MeasureText("I").y);
        if (size.y < newSize.y) {
            if (newSize.y > Gui.System.mainCamera.worldViewDelta.y) {
                size.y = Gui.System.mainCamera.worldViewDelta.y;
            }
            else {
                size.y = newSize.y;
            }
        }
        return size;
    }

    /// <summary>
    /// Decodes HTML character references, for example "&amp;amp;" to "&amp;".
    /// </summary>
    public static string ConvertHTMLStringToNormalString(string text) {
        return HttpUtility.HtmlDecode(text);
    }

    /// <summary>
    /// Does nothing when no box is open; otherwise it hides and destroys the box and clears the
    /// field so showGfxMessage can open another.
    /// </summary>
    public static void CloseMessageBox() {
        if (oMessageBox != null) {
            oMessageBox.item.Show(false, true, 0f, true);
            UnityEngine.Object.Destroy(oMessageBox.item.gameObject);
            oMessageBox = null;
        }
    }

    /// <summary>
    /// Copy and Paste go through Unity's system clipboard buffer.
    /// </summary>
    public static void Copy(string value) {
        GUIUtility.systemCopyBuffer = value;
    }

    public static string Paste() {
        return GUIUtility.systemCopyBuffer;
    }

    public static void ShowCopyPasteMenu() {

    }

    /// <summary>
    /// Hashes the UTF-8 bytes and returns 40 lowercase hex characters.
    /// </summary>
    public static string SHA1HashStringForUTF8String(string s) {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);

        var sha1 = System.Security.Cryptography.SHA1.Create();
        byte[] hashBytes = sha1.ComputeHash(bytes);

        return HexStringFromBytes(hashBytes);
    }

    /// <summary>
    /// Two lowercase hex digits per byte, for example 0x0A becomes "0a".
    /// </summary>
    private static string HexStringFromBytes(byte[] bytes) {
        var sb = new StringBuilder();
        foreach (byte b in bytes) {
            var hex = b.ToString("x2");
            sb.Append(hex);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns an empty string when the file is missing or any exception occurs, so a failed read
    /// looks the same as an empty file.
    /// </summary>
    public static string ReadFile(string path) {
        string returnValue = string.Empty;
        try {
            if (syvelin.Utility.FileExists(path)) {
                returnValue = File.ReadAllText(path);
            }
        }
        catch { }
        return returnValue;
    }
}
