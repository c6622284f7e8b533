/*
 * Builds and runs a four-digit PIN keypad: a dark background button holding a row of four
 * indicator circles and a twelve-key matrix with digit, delete and save keys. onAwake must run
 * first, because it creates every child and wires the handlers that share the entered digit string
 * and the digit count. A digit click appends its ID and fills the next indicator, and delete
 * resets both. Save with four digits raises onSavePressed, then compares the MD5 hash of the entry
 * with the hash given to setPin. Update and the screen and size callbacks rerun the layout, and
 * layer and transparency changes are copied to every child.
 */
using UnityEngine;

public class syvelinGui3dEvePinButtonMatrixProController : syvelinIGui3dEvePinButtonMatrixProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Twelve-button matrix created in onAwake. Its keys are configured by enumeration index, so
    /// the digit and action layout depends on the buttons being yielded in matrix order.
    /// </summary>
    private syvelinIGui3dEveButtonMatrixProController numPad;
    /// <summary>
    /// Background button whose item is the parent of every child; its item size drives the whole
    /// layout in update_presentation.
    /// </summary>
    private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();

    /// <summary>
    /// The four indicator circles, one per PIN digit: the click handler fills _button0 for the
    /// first digit, _button1 for the second, and so on.
    /// </summary>
    private syvelinGui3dMesh _button0;
    private syvelinGui3dMesh _button1;
    private syvelinGui3dMesh _button2;
    private syvelinGui3dMesh _button3;

    private syvelinGui3dEvePinButtonMatrixProEvent _onSavePressed;
    private syvelinGui3dEvePinButtonMatrixProEvent _onDeletePressed;
    private syvelinGui3dEvePinButtonMatrixProEvent _onCorrectInsertPin;

    /// <summary>
    /// Digits typed so far. It holds at most four characters, because digits are only appended
    /// while _numberOfButtonPressed is below 4.
    /// </summary>
    private string _insertPin = string.Empty;
    /// <summary>
    /// Expected PIN in hash form, set through setPin. It is compared, ignoring case, with the hash
    /// of _insertPin when save is clicked.
    /// </summary>
    private string _userPin = string.Empty;
    /// <summary>
    /// Count of accepted digits, from 0 to 4. It gates digit input, enables save at exactly 4, and
    /// picks which indicator to fill.
    /// </summary>
    private int _numberOfButtonPressed = 0;
    private float _zHeight;

    #region syvelinIGui3dEvePinButtonMatrixProController Members

    public syvelinGui3dEvePinButtonMatrixProEvent onSavePressed { get { return _onSavePressed; } set { _onSavePressed = value; } }

    public syvelinGui3dEvePinButtonMatrixProEvent onDeletePressed { get { return _onDeletePressed; } set { _onDeletePressed = value; } }

    public syvelinGui3dEvePinButtonMatrixProEvent onCorrectInsertPin { get { return _onCorrectInsertPin; } set { _onCorrectInsertPin = value; } }
    #endregion

    #region syvelinIGui3dBaseController Members

    public syvelinIGui3dItem item { get { return _baseItem.item; } }

    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }

    /// <summary>
    /// Always 0, since onAwake copies the z of a local position that stays at the origin.
    /// </summary>
    public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// Reruns the layout on each call, which also refreshes the indicator meshes whose textures the
    /// click handler changes without calling Update on them.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Must be called once before Update or onDestroy, because both use the objects created here.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        Vector3 localPosition = new Vector3(0, 0, 0);
       
        _baseItem.onAwake(behaviour);
        // register onScreenChange
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        _baseItem.item.transform.localPosition = localPosition;
        // Shifts the label by -0.001 in local z, the same small step each child layer here gets
        // relative to its parent.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 1e-3f);
        _baseItem.text.text = string.Empty;

        

        _baseItem.text.Update();

        // Empty handler, so the background shows no visual change for its own graphic states.
        _baseItem.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { });
        _baseItem.item.mesh.color = new Color32(23, 23, 23, 255);
        _baseItem.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        // Texture repeats once across and 2/rowHeight times down. For example, a row height of 40
        // gives 0.05.
        _baseItem.item.mesh.textureSize = new Vector2(1f, 2f/msUtility.CalculateHeightRow(0f));
        _baseItem.item.mesh.Update();

        numPad = msFactory.CreateButtonMatrix();
        numPad.item.name = "_numPad";
        // Gives the twelve buttons that the loop below configures by index 0 to 11.
        numPad.CreateMatrix(3, 4);
        numPad.item.transform.parent = _baseItem.item.transform;
        // Transparent and untextured, so only the individual keys show over the dark background.
        numPad.item.mesh.color = new Color(0, 0, 0, 0);
        numPad.item.mesh.texture = null;

        // The four indicators are built the same way: a white empty circle sized to the background
        // until update_presentation shrinks it to one row.
        GameObject tButton0 = new GameObject("_button0");
        tButton0.transform.parent = _baseItem.item.transform;
        _button0 = new syvelinGui3dMesh(0);
        _button0.Init(tButton0);
        _button0.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
        _button0.color = Color.white;
        _button0.size = _baseItem.item.size;
        _button0.Update();

        GameObject tButton1 = new GameObject("_button1");
        tButton1.transform.parent = _baseItem.item.transform;
        _button1 = new syvelinGui3dMesh(0);
        _button1.Init(tButton1);
        _button1.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
        _button1.color = Color.white;
        _button1.size = _baseItem.item.size;
        _button1.Update();
        
        GameObject tButton2= new GameObject("_button2");
        tButton2.transform.parent = _baseItem.item.transform;
        _button2 = new syvelinGui3dMesh(0);
        _button2.Init(tButton2);
        _button2.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
        _button2.color = Color.white;
        _button2.size = _baseItem.item.size;
        _button2.Update();
        
        GameObject tButton3 = new GameObject("_button3");
        tButton3.transform.parent = _baseItem.item.transform;
        _button3 = new syvelinGui3dMesh(0);
        _button3.Init(tButton3);
        _button3.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
        _button3.color = Color.white;
        _button3.size = _baseItem.item.size;
        _button3.Update();

        // Inizializzazione Numpad con settaggi di default per circleButton
        int i = 0;
        // Index mapping in enumeration order: 0-8 become digits 1-9 (label and ID i+1), 9 is
        // delete, 10 is digit 0, and 11 is save. For example, i=4 gets label and ID "5".
        foreach (syvelinIGui3dEveButtonPresetProController b in numPad.buttons)
        {
            // Digit keys get an empty white circle scaled to 0.1 and a label half a row height
            // tall.
            if ((i != 9) && (i != 11))
            {
                // Setting Circle images
                b.secondImage.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                b.secondImage.color = Color.white;
                b.secondImage.scale = new Vector3(0.1f, 0.1f);

                if (i == 10)
                {
                    b.text.text = "0";
                    b.text.fontSize = msUtility.CalculateHeightRow(0f)*0.5f;
                    b.text.Update();
                    b.ID = "0";
                }
                else
                {
                    b.text.text = (i + 1).ToString();
                    b.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.5f;
                    b.text.Update();
                    b.ID = (i + 1).ToString();
                }
            }
            else if (i == 9)
            {
                // Setting Delete Image
                b.secondImage.texture = syvelin.Unity.Gui.System.skin.trashTexture;
                b.secondImage.Update();
                // Icon scaled to half the key size; update_presentation repeats this for keys 9
                // and 11 after each resize.
                b.secondImage.scale = msUtility.CalculateScale(b.item.size, 0.5f);
                
                b.secondImage.Update();
                b.text.text = string.Empty;
                b.text.Update();
                b.ID = "delete";
            }
            else if (i == 11)
            {
                // Setting Save Image
                b.secondImage.texture = syvelin.Unity.Gui.System.skin.eveCheckmarkTexture;
                b.secondImage.color = Color.white;
                b.secondImage.Update();
                b.secondImage.scale = msUtility.CalculateScale(b.item.size, 0.5f);

                b.secondImage.Update();
                b.text.text = string.Empty;
                b.text.Update();
                b.ID = "save";
            }

            // Visual feedback only; the PIN state changes in the onClickedCallback handler below.
            b.onGfxStateCallback += new syvelinGui3dButtonPresetProGfxEvent(delegate(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
            {
                switch (eState)
                {
                    case syvelinGui3dEveButtonPresetProController.EGfxState.Selected:
                        {
                            // Digit keys fill in only while fewer than four digits are entered, so
                            // they show no press feedback once the PIN is full. Save highlights
                            // only at exactly four digits, and delete always turns red.
                            if ((sender.ID != "save") && (sender.ID != "delete") && (_numberOfButtonPressed < 4))
                            {
                                sender.secondImage.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                                sender.secondImage.Update();
                                sender.text.color = Color.black;
                                sender.text.Update();
                            }
                            else if (sender.ID == "save")
                            {
                                if (_numberOfButtonPressed == 4)
                                {
                                    sender.secondImage.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                                }
                            }
                            else if (sender.ID == "delete")
                            {
                                sender.secondImage.color = Color.red;
                            }

                        }
                        break;
                    case syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected:
                        {
                            // Restores the idle look: digits return to an empty circle with white
                            // text, and save and delete return to a white icon.
                            if ((sender.ID != "save") && (sender.ID != "delete"))
                            {
                                sender.secondImage.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                                sender.text.color = Color.white;
                                sender.secondImage.Update();
                                sender.text.Update();
                            }
                            else
                            {
                                sender.secondImage.color = Color.white;
                                sender.secondImage.Update();
                            }
                        }
                        break;
                }
            });

            // Setting of numpad settings
            b.item.mesh.texture = null;
            b.item.mesh.color = new Color32(0, 0, 0, 0);
            b.item.mesh.Update();
            b.secondImage.Update();
            // Incremented before the click handler is registered. The handler reads sender.ID, not
            // i, so the shared counter does not affect it.
            i++;

            // Register callback onClicked
            b.onClickedCallback += new syvelinGui3dButtonPresetProEvent(delegate(syvelinIGui3dEveButtonPresetProController sender)
            {
                // A digit pressed while fewer than four are entered fills indicator number
                // _numberOfButtonPressed and then appends its ID. Example: after "1" and "7",
                // pressing "3" fills _button2, makes _insertPin "173" and sets the count to 3.
                // Digits pressed at count 4 are ignored.
                if ((sender.ID != "save") && (sender.ID != "delete") && (_numberOfButtonPressed < 4))
                {
                    if (_numberOfButtonPressed == 0)
                    {
                        _button0.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                    }
                    if (_numberOfButtonPressed == 1)
                    {
                        _button1.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                    }
                    if (_numberOfButtonPressed == 2)
                    {
                        _button2.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                    }
                    if (_numberOfButtonPressed == 3)
                    {
                        _button3.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                    }

                    _insertPin += sender.ID;
                    _numberOfButtonPressed += 1;
                }
                else if (sender.ID == "delete")
                {
                    _insertPin = string.Empty;
                    _numberOfButtonPressed = 0;
                    _button0.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                    _button1.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                    _button2.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                    _button3.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;

                    if (_onDeletePressed != null)
                    {
                        _onDeletePressed(this);
                    }
                }
                else if ((sender.ID == "save") && (_numberOfButtonPressed == 4))
                {
                    if (_onSavePressed != null)
                    {
                        _onSavePressed(this);
                    }

                    // ToUpper on both sides makes the comparison ignore letter case in the hex
                    // strings.
                    if ((_userPin.ToUpper() == msUtility.CalculateMD5Hash(_insertPin).ToUpper()) && (_onCorrectInsertPin != null))
                    {
                        _onCorrectInsertPin(this);
                    }
                }
            });
        }

        _zHeight = localPosition.z;     
    }

    /// <summary>
    /// Releases the four indicator meshes before the background item that parents them.
    /// </summary>
    public void onDestroy()
    {
        _button0.Term();
        _button1.Term();
        _button2.Term();
        _button3.Term();

        _baseItem.onDestroy();
    }
    
    #region private methods

    private void onScreenChanged(float w, float h) { update_presentation(); }

    /// <summary>
    /// Copies the new layer to the background, keypad and every indicator, so the whole control
    /// renders on one layer.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _baseItem.item.layer = numPad.item.layer = _button3.gameObject.layer = _button2.gameObject.layer = _button1.gameObject.layer = _button0.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }

    /// <summary>
    /// Applies one transparency value to the background, keypad and all four indicators.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _baseItem.item.transparency = numPad.item.transparency = _button3.transparency = _button2.transparency = _button1.transparency = _button0.transparency =  transparency;
    }

    /// <summary>
    /// Lays out children from the background size, with r as the row height. The keypad is (width -
    /// r) by (height - 2r) at (r/2, -2r). Indicators are r-sized squares at x = width/2 - 2r, -r, 0
    /// and +r, half a row down. Example: 400x600 with r=40 gives a 360x520 keypad at (20,-80) and
    /// indicators at x 120, 160, 200, 240.
    /// </summary>
    private void update_presentation()
    {
        numPad.item.size = new Vector3(_baseItem.item.size.x - msUtility.CalculateHeightRow(0f), _baseItem.item.size.y - msUtility.CalculateHeightRow(0f)*2f);
        numPad.item.transform.localPosition = new Vector3(msUtility.CalculateHeightRow(0f) / 2f, -(_baseItem.item.size.y - numPad.item.size.y), _baseItem.item.transform.localPosition.z - 1 * 1e-3f);

        _button0.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f));
        _button0.scale = msUtility.CalculateScale(_button0.size, 0.5f);
        _button0.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x/2f) - (_button0.size.x * 2f), -(_button0.size.y/2f), _baseItem.item.transform.localPosition.z - 1 * 1e-3f);
        _button0.Update();

        _button1.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f));
        _button1.scale = msUtility.CalculateScale(_button1.size, 0.5f);
        _button1.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x/2f) - (_button0.size.x), -(_button1.size.y/2f), _baseItem.item.transform.localPosition.z - 1 * 1e-3f);
        _button1.Update();

        _button2.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f));
        _button2.scale = msUtility.CalculateScale(_button2.size, 0.5f);
        _button2.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x/2f), -(_button2.size.y/2f), _baseItem.item.transform.localPosition.z - 1 * 1e-3f);
        _button2.Update();

        _button3.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f));
        _button3.scale = msUtility.CalculateScale(_button3.size, 0.5f);
        _button3.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x/2f) + (_button0.size.x), -(_button3.size.y/2f), _baseItem.item.transform.localPosition.z - 1 * 1e-3f);

        // Only the delete (9) and save (11) icons are rescaled to the new key size; the digit
        // circles keep their fixed 0.1 scale.
        int i = 0;
        foreach (syvelinIGui3dEveButtonPresetProController b in numPad.buttons)
        {
            if (i == 9)
            {
                b.secondImage.scale = msUtility.CalculateScale(b.item.size, 0.5f);
                b.secondImage.Update();
            }
            else if (i == 11)
            {
                b.secondImage.scale = msUtility.CalculateScale(b.item.size, 0.5f);
                b.secondImage.Update();
            }

            i++;
        }

        // _button3 is refreshed here, after the loop, rather than next to its positioning above.
        _button3.Update();
    }

    #endregion
    #endregion

    #region helper method
    /// <summary>
    /// Hash of whatever has been entered so far, which may be fewer than four digits.
    /// </summary>
    public string getPin()
    {
        return msUtility.CalculateMD5Hash(_insertPin);
    }

    /// <summary>
    /// Expects the hashed PIN, not the plain digits, because the save check compares it with
    /// CalculateMD5Hash of the entry.
    /// </summary>
    public void setPin(string md5Pin)
    {
        _userPin = md5Pin;
    }
    #endregion
}
