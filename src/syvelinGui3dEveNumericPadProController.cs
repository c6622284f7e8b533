/*
 * Builds and runs a popup numeric keypad with a value text field, a 3x4 key grid, a minus toggle
 * and a SET button, all parented under a base button that fills the popup. onAwake creates and
 * wires every child. Update and the item's screen and size callbacks then rerun
 * update_presentation, which lays the children out as fractions of the base size. Key presses edit
 * the text field directly, reparsing it as a decimal in the chosen culture and keeping an optional
 * unit suffix. GetValue and SetText convert between that text and a double. Clicking the base
 * raises the close event, and SET raises the save event.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// GUI3D (flat) numeric pad popup menu.
/// </summary> 
public class syvelinGui3dEveNumericPadProController : syvelinIGui3dEveNumericPadProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Button matrix where the numbers will be located.
    /// </summary> 
    private syvelinIGui3dEveButtonMatrixProController _numPad;

    /// <summary>
    /// Text where the selected value will be.
    /// </summary> 
    private syvelinIGui3dTextProController _textValue;

    /// <summary>
    /// Numeric value saver.
    /// </summary> 
    private syvelinIGui3dButtonProController _saveButton;

    /// <summary>
    /// Intialisating minus button (if we want negative values).
    /// </summary> 
    private syvelinIGui3dButtonProController _minusButton;

    /// <summary>
    /// Decimal separator value depends of the language. With this variable we'll be able to fix the correct symbol.
    /// </summary> 
    private CultureInfo _cultureInfo;

    /// <summary>
    /// Container height, used to animate presentations.
    /// </summary> 
    private float _zHeight;

    /// <summary>
    /// Event that will be called when pressing Close button.
    /// </summary> 
    private syvelinGui3dEveNumericPadProEvent _onCloseNumericPad;

    /// <summary>
    /// Event that will be called when pressing Save button.
    /// </summary> 
    private syvelinGui3dEveNumericPadProEvent _onSaveNumericPad;

    /// <summary>
    /// _base supplies the popup's own item, mesh text, click and z-height; the interface members
    /// below forward to it.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    /// <summary>
    /// First interaction with the numeric pad. To setup what to do with previous numeric value.
    /// </summary> 
    private bool firstClick = true;

    /// <summary>
    /// Unit label shown after the number, separated by one space; empty means no suffix. Both the
    /// key handler and GetValue strip it before parsing.
    /// </summary>
    private string _unit = string.Empty;

    public string unit
    {
        get { return _unit; }
        set { _unit = value; }
    }

    #region ãƒ–ãƒ‘ã‚¹â”‚Interface members

    public syvelinIGui3dItem item
    {
        get
        {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _base.text;
        }
    }

    public float zHeight
    {
        get
        {
            // Adds the offset stored at the end of onAwake, which is the base zHeight minus 0.001,
            // so a base zHeight of 0.01 gives 0.01 + 0.009 = 0.019.
            return _base.zHeight + _zHeight;
        }
    }

    public void Update()
    {
        _base.Update();

        // Layout and background are redone every frame, not only when the screen or size changes.
        update_presentation();
    }

    public syvelinGui3dEveNumericPadProEvent onCloseNumericPad
    {
        get { return _onCloseNumericPad; }
        set { _onCloseNumericPad = value; }
    }

    public syvelinGui3dEveNumericPadProEvent onSaveNumericPad
    {
        get { return _onSaveNumericPad; }
        set { _onSaveNumericPad = value; }
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        try
        {
            // The culture decides the decimal separator used for the key label, for parsing and
            // for formatting; if the locale lookup throws, en-US is used and the separator is '.'.
            _cultureInfo = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
        }
        catch
        {
            _cultureInfo = CultureInfo.GetCultureInfo("en-US");
        }

        _base.onAwake(behaviour);

        _base.onGfxStateCallback += game_onGfxState;

        _base.item.mesh.texture = null;
        _base.item.mesh.color = Color.black;
        _base.item.mesh.transparency = 0f;
        _base.item.selectable.parentNotify = false;
        _base.item.mesh.Update();

        // Clicks on the popup background itself raise the close event; the child controls are
        // separate buttons with their own handlers.
        _base.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (_onCloseNumericPad != null)
            {
                _onCloseNumericPad(this);
            }
        };

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        text.text = string.Empty;
        text.Update();

        Vector3 pos = Vector3.zero;
        // Children sit 0.001 below the base zHeight on z so they are not on the same plane as the
        // background; this value is also kept in _zHeight.
        pos.z = _base.zHeight + -0.001f;

        _numPad = msFactory.CreateButtonMatrix();
        _numPad.item.name = "_numPad";
        _numPad.item.transform.parent = _base.item.transform;
        _numPad.item.transform.localPosition = pos;
        // Three columns by four rows gives twelve buttons, matching the twelve cases in the switch
        // below.
        _numPad.CreateMatrix(3, 4);

        _numPad.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _numPad.item.mesh.textureSize = new Vector2(1f, (2f / msUtility.CalculateHeightRow()));
        _numPad.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _numPad.item.mesh.Update();

        _textValue = syvelin.Unity.Gui.System.CreateText();

        _textValue.item.transform.parent = _base.item.transform;

        _textValue.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _textValue.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _textValue.item.mesh.textureSize = new Vector2(1, (2f / msUtility.CalculateHeightRow()));
        _textValue.item.size = new Vector3(1f, 0.25f);
        _textValue.item.AlignToScreen(syvelinAlignUtility.EMode.TopCenter);

        _textValue.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
        _textValue.text.anchor = TextAnchor.MiddleCenter;
        _textValue.text.color = Color.white;
        _textValue.text.overflow = false;
        // Value text uses 0.9 of a row height; keys and minus use 0.4, SET uses 0.3.
        _textValue.text.fontSize = msUtility.CalculateHeightRow() * 0.9f;
        _textValue.text.Update();

        int i = 0;
        foreach (syvelinIGui3dEveButtonPresetProController button in _numPad.buttons)
        {
            // Selected keys show the item background in white with black text; deselected keys go
            // back to a transparent second image and white text.
            button.onGfxStateCallback += delegate(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
            {
                if (eState == syvelinGui3dEveButtonPresetProController.EGfxState.Selected)
                {
                    sender.secondImage.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                    sender.secondImage.color = Color.white;
                    sender.text.color = Color.black;
                    sender.text.Update();
                }
                else if (eState == syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected)
                {
                    sender.secondImage.texture = null;
                    sender.secondImage.color = new Color(0, 0, 0, 0);
                    sender.text.color = Color.white;
                    sender.text.Update();
                }
            };

            // Key bodies are fully transparent, so only the second image shows the selection
            // highlight.
            button.item.mesh.color = new Color(0, 0, 0, 0);
            button.item.mesh.texture = null;

            button.secondImage.texture = null;
            button.secondImage.color = new Color(0, 0, 0, 0);
            button.secondImage.Update();

            button.item.mesh.Update();

            // Read in threes, the indices give 7 8 9, 4 5 6, 1 2 3, then separator, 0 and C; each
            // ID is the string appended to the value, and C deletes.
            switch (i)
            {
                case 0:
                    button.text.text = "7";
                    button.ID = "7";
                    break;
                case 1:
                    button.text.text = "8";
                    button.ID = "8";
                    break;
                case 2:
                    button.text.text = "9";
                    button.ID = "9";
                    break;
                case 3:
                    button.text.text = "4";
                    button.ID = "4";
                    break;
                case 4:
                    button.text.text = "5";
                    button.ID = "5";
                    break;
                case 5:
                    button.text.text = "6";
                    button.ID = "6";
                    break;
                case 6:
                    button.text.text = "1";
                    button.ID = "1";
                    break;
                case 7:
                    button.text.text = "2";
                    button.ID = "2";
                    break;
                case 8:
                    button.text.text = "3";
                    button.ID = "3";
                    break;
                case 9:
                    button.text.text = _cultureInfo.NumberFormat.NumberDecimalSeparator;
                    button.ID = _cultureInfo.NumberFormat.NumberDecimalSeparator;
                    break;
                case 10:
                    button.text.text = "0";
                    button.ID = "0";
                    break;
                case 11:
                    button.text.text = "C";
                    button.ID = "C";
                    break;
            }

            button.text.fontSize = msUtility.CalculateHeightRow() * .4f;
            button.text.Update();

            button.onClickedCallback += delegate(syvelinIGui3dEveButtonPresetProController sender)
            {
                // Strips the unit and its leading space before editing, e.g. "12 kg" with unit
                // "kg" gives 5 - 2 - 1 = 2 > 0, leaving "12"; text whose number part would be
                // empty is left alone.
                if (_unit != string.Empty && _textValue.text.text != string.Empty && _textValue.text.text.Length - _unit.Length - 1 > 0)
                {
                    _textValue.text.text = _textValue.text.text.Substring(0, (_textValue.text.text.Length - _unit.Length - 1));
                }

                // The first key press after creation discards the shown value, such as one put
                // there by SetText, so typing starts from empty.
                if (firstClick)
                {
                    _textValue.text.text = string.Empty;
                    _textValue.Update();
                    firstClick = false;
                }

                if (sender.ID != "C")
                {
                    // When the text starts with zero and the separator, as "0.", a typed 0 is
                    // appended as is and the handler returns at once without parsing.
                    if (_textValue.text.text.Length >= 2 && _textValue.text.text[0] == '0')
                    {
                        if (_textValue.text.text[1].ToString() == _cultureInfo.NumberFormat.NumberDecimalSeparator && sender.ID == "0")
                        {
                            _textValue.text.text += sender.ID;
                            _textValue.text.Update();
                            return;
                        }
                    }

                    if (_textValue.text.text.Contains(_cultureInfo.NumberFormat.NumberDecimalSeparator)) _textValue.text.text.Replace(_cultureInfo.NumberFormat.NumberDecimalSeparator, ".");

                    decimal value;

                    // Appending the key and reparsing normalises the text: "0" then 5 gives "05",
                    // which parses to 5 and is shown as "5"; if the result does not parse, the
                    // text stays as it was.
                    if (decimal.TryParse(_textValue.text.text + sender.ID, NumberStyles.Number, _cultureInfo, out value))
                    {
                        string minusSign = string.Empty;
                        // Parsing "-" plus "0" yields 0, which formats without a sign, so the
                        // minus from the old text is put back to keep "-0" as typed.
                        if (_textValue.text.text.Contains("-")) if (!value.ToString().Contains("-")) minusSign = "-";

                        _textValue.text.text = minusSign + value.ToString(_cultureInfo).Replace(".", _cultureInfo.NumberFormat.NumberDecimalSeparator);
                    }

                    // A formatted decimal never ends in a separator, so a pressed separator is
                    // appended here. It is skipped if one is already present or the text is empty,
                    // so a leading separator does nothing.
                    if (sender.ID == _cultureInfo.NumberFormat.NumberDecimalSeparator && !_textValue.text.text.Contains(_cultureInfo.NumberFormat.NumberDecimalSeparator) && _textValue.text.text != string.Empty) _textValue.text.text += _cultureInfo.NumberFormat.NumberDecimalSeparator;

                    _textValue.text.Update();
                }
                else if (sender.ID == "C" && _textValue.text.text != string.Empty)
                {
                    // C removes the last character; on empty text it does nothing.
                    _textValue.text.text = _textValue.text.text.Substring(0, (_textValue.text.text.Length - 1));
                    _textValue.text.Update();
                }

                // The unit is added back after each edit unless the text ended up empty.
                if (_unit != string.Empty && _textValue.text.text != string.Empty)
                {
                    _textValue.text.text += " " + _unit;
                    _textValue.text.Update();
                }
            };

            i++;
        }

        _saveButton = syvelin.Unity.Gui.System.CreateButton();

        _saveButton.item.transform.parent = _base.item.transform;

        _saveButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };


        _saveButton.item.mesh.texture = null;
        _saveButton.item.mesh.color = (Color)new Color32(0, 158, 193, 255);

        _saveButton.text.color = Color.black;
        _saveButton.text.text = "SET";
        _saveButton.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _saveButton.text.anchor = TextAnchor.MiddleCenter;
        _saveButton.text.Update();

        // SET only raises the save event; the listener reads the number through GetValue.
        _saveButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (_onSaveNumericPad != null)
            {
                _onSaveNumericPad(this);
            }
        };

        _minusButton = syvelin.Unity.Gui.System.CreateButton();

        _minusButton.item.transform.parent = _base.item.transform;

        _minusButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };

        _minusButton.text.color = Color.white;
        _minusButton.text.text = "-";
        _minusButton.text.fontSize = msUtility.CalculateHeightRow() * .4f;
        _minusButton.text.anchor = TextAnchor.MiddleCenter;
        _minusButton.text.Update();

        _minusButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            // Toggles the sign: Trim removes '-' from both ends, so "-12 kg" becomes "12 kg";
            // otherwise "-" is prefixed, so empty text becomes "-".
            if (_textValue.text.text.Contains("-"))
            {
                _textValue.text.text = _textValue.text.text.Trim(new char[] { '-' });
            }
            else
            {
                string textvalue = "-" + _textValue.text.text;
                _textValue.text.text = textvalue;
            }
            _textValue.text.Update();
        };

        _minusButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _minusButton.item.mesh.textureSize = new Vector2(1f, (2f / msUtility.CalculateHeightRow()));
        _minusButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _minusButton.item.mesh.Update();

        // Stored so zHeight reports the children's depth on top of the base's.
        _zHeight = pos.z;

        // Applies the background once before the first Update.
        setBlur();
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }
    #endregion

    #region ãƒ–ãƒ‘ã‚¹â”‚Item events

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // A layer change on the popup is copied to the base and all four children so they render
        // on the same layer.
        _base.item.layer = _numPad.item.layer = _saveButton.item.layer = _minusButton.item.layer = _textValue.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Transparency is passed on to the four children.
        _numPad.item.transparency = _saveButton.item.transparency = _minusButton.item.transparency = _textValue.item.transparency = transparency;
    }
    #endregion

    #region ãƒ–ãƒ‘ã‚¹Widget events

    private void game_onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }
    #endregion

    #region ãƒ–ãƒ‘ã‚¹Presentation

    private static syvelinGui3dButtonPresetProGfxEvent _syvelinGui3dButtonPresetProGfxEvent;

    private static syvelinGui3dButtonProGfxEvent _syvelinGui3dButtonProGfxEvent;

    private static syvelinGui3dButtonProGfxEvent _syvelinGui3dButtonProGfxEvent2;

    /// <summary>
    /// Update the pop-up presentation.
    /// </summary>
    private void update_presentation()
    {
        // Refreshing the background on each layout pass means a change to the effects setting
        // shows on the next Update.
        setBlur();

        _textValue.text.containerSize = _textValue.item.size;

        // Sizes are ninths of the base: width 8/9 for the text and grid, heights 2/9 for the text,
        // 4/9 for the grid and 1/9 for the bottom row, whose width is split one third minus, two
        // thirds SET. For a 9 x 9 base that gives text 8 x 2, grid 8 x 4, minus 2.67 x 1 and SET
        // 5.33 x 1.
        _textValue.item.size = new Vector3(_base.item.size.x - (_base.item.size.x * 0.11111111f), _base.item.size.y * 0.22222222f, 0);
        _numPad.item.size = new Vector3(_base.item.size.x - (_base.item.size.x * 0.11111111f), _base.item.size.y * 0.44444445f, 0);
        _minusButton.item.size = new Vector3(_numPad.item.size.x / 3, _base.item.size.y * 0.11111111f, 0);
        _saveButton.item.size = new Vector3(_numPad.item.size.x - _minusButton.item.size.x, _base.item.size.y * 0.11111111f, 0);

        // Items are stacked downward from a 1/9 top margin and centred horizontally. With the 9 x
        // 9 base the text sits at (0.5, -1), the grid at (0.5, -3), minus at (0.5, -7) and SET at
        // (3.17, -7), leaving a 1/9 strip below.
        _textValue.item.transform.localPosition = new Vector3((_base.item.size.x - _textValue.item.size.x) / 2f, -(_base.item.size.y * 0.11111111f), -0.001f);
        _numPad.item.transform.localPosition = new Vector3(_textValue.item.transform.localPosition.x, _textValue.item.transform.localPosition.y - _textValue.item.size.y, -0.001f);
        _minusButton.item.transform.localPosition = new Vector3(_numPad.item.transform.localPosition.x, _numPad.item.transform.localPosition.y - _numPad.item.size.y, -0.001f);
        _saveButton.item.transform.localPosition = new Vector3(_minusButton.item.transform.localPosition.x + _minusButton.item.size.x, _minusButton.item.transform.localPosition.y, -0.001f);

        _textValue.text.Update();

        // Texture height is set to the item height measured in rows, replacing the 2 / row height
        // set in onAwake.
        _textValue.item.mesh.textureSize = new Vector2(1, (_textValue.item.size.y / msUtility.CalculateHeightRow()));
        _numPad.item.mesh.textureSize = new Vector2(1, (_numPad.item.size.y / msUtility.CalculateHeightRow()));

        _numPad.item.mesh.Update();
        _textValue.item.mesh.Update();
    }

    /// <summary>
    /// Returns stored value.
    /// </summary>
    public double GetValue(out bool correctValue)
    {
        double value;

        string textvalue = _textValue.text.text;

        //If stored value has unit, substract it
        if (_unit != string.Empty && _textValue.text.text != string.Empty && _textValue.text.text.EndsWith(_unit))
        {
            // Only the unit is removed and the space before it remains, but NumberStyles.Number
            // allows trailing white space, so "12 kg" still parses as 12.
            textvalue = _textValue.text.text.Substring(0, (_textValue.text.text.Length - _unit.Length));
        }

        // On failure TryParse leaves value at 0, so callers need correctValue to tell a real 0
        // from text such as "-" or an empty field.
        if (double.TryParse(textvalue, NumberStyles.Number, _cultureInfo, out value))
            correctValue = true;
        else
            correctValue = false;

        return value;
    }

    /// <summary>
    /// Change value text regarding to the regional language configuration.
    /// </summary>
    public void SetText(double value)
    {
        // Writes the same "number unit" format the key handler produces, so the unit can be
        // stripped again. firstClick is only ever cleared, so text set after the first key press
        // is edited rather than replaced.
        if (_unit != string.Empty)
        {
            _textValue.text.text = value.ToString(_cultureInfo) + " " + _unit;
        }
        else
        {
            _textValue.text.text = value.ToString(_cultureInfo);
        }

        _textValue.text.Update();
    }

    #endregion

    #region ãƒ–ãƒ‘ã‚¹â”‚ PRIVATE

    /// <summary>
    /// Set blur effect as a background.
    /// </summary>
    private void setBlur()
    {
        // With effects on, the background shows a blurred render texture when one is available,
        // tinted white with black base text; without effects it is 80% opaque black.
        if (msUtility.useFX)
        {
            int layer;
            RenderTexture texture;
            Vector2 offsetSize, textureSize;
            // If no blur setting comes back, the mesh keeps its current texture but is still
            // tinted white.
            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out layer, out texture, out offsetSize, out textureSize))
            {
                _base.item.layer = layer;
                _base.item.mesh.textureRender = texture;
                _base.item.mesh.textureOffset = offsetSize;
                _base.item.mesh.textureSize = textureSize;
            }

            _base.item.mesh.color = Color.white;
            _base.text.color = Color.black;
            _base.text.Update();
        }
        else
        {
            _base.item.mesh.color = new Color(0f, 0f, 0f, .8f);
            _base.text.Update();
        }
    }
    #endregion
}
