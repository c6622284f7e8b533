/*
 * Builds a password prompt on a button-backed panel: a message strip, an editable masked input
 * field and a white border of matching size, all parented to the panel. onConfirmPassword is
 * raised from two paths: a click on the panel, and the keyboard finishing with Done or Cancel.
 * GetValue reads the typed text. Update and screen or size changes rerun the layout, which first
 * picks a blurred or dark background, while layer and transparency changes are copied to the three
 * children. onAwake must run before Update.
 */
using UnityEngine;

public class syvelinGui3dPasswordMessageBoxProController : syvelinIGui3dPasswordMessageBoxProController, syvelinIGui3dBaseController
{
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dButtonProController _message;
    private syvelinIGui3dTextProController _input;
    private syvelinIGui3dLineBorderProController _border;
    /// <summary>
    /// Set in onAwake to the base z height minus 0.001. zHeight adds the base z height again, so a
    /// base of 0 gives -0.001.
    /// </summary>
    private float _zHeight;
    private syvelinGui3dPasswordMessageBoxProEvent _onConfirmPassword;
    #region syvelinIGui3dPasswordMessageBoxProController Members

    public syvelinIGui3dItem item { get { return _base.item; } }

    public syvelinIGui3dMeshText text { get { return _base.text; } }

    /// <summary>
    /// return the base z heigt + the z height of this item
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    /// <summary>
    /// Raised when someone confirm the password inserted in the input field
    /// </summary>
    public syvelinGui3dPasswordMessageBoxProEvent onConfirmPassword { get { return _onConfirmPassword; } set { _onConfirmPassword = value; } }

    #endregion

    #region Monobehaviour methods
    public void Update()
    {
        _base.Update();

        update_presentation();
    }
    #endregion

    #region syvelinIGui3dBaseController Members

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(delegate(syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { });
        // A click on the panel itself raises onConfirmPassword without looking at the input.
        _base.onClickedCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController a)
        {
            if (_onConfirmPassword != null)
            {
                _onConfirmPassword(this);
            }
        });
        item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);


        text.text = string.Empty;
        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        _message = syvelin.Unity.Gui.System.CreateButton();
        _message.item.name = "_message";
        _message.item.transform.parent = _base.item.transform;
        _message.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(delegate(syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { });
        // Background Color attribute
        _message.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _message.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _message.text.text = string.Empty;
        _message.text.Update();

        _input = syvelin.Unity.Gui.System.CreateText();
        _input.item.name = "_input";
        _input.item.transform.parent = _base.item.transform;
        _input.item.mesh.texture = null;
        _input.editable = true;
        // Editable, masked field with a "Password" placeholder; its text is what GetValue returns.
        _input.text.password = true;
        _input.item.mesh.color = Color.clear;
        _input.text.text = string.Empty;
        _input.placeholderValue = "Password";
        _input.text.Update();
        _input.onKeyboardCallback += new syvelinKeyboardManagerEvent(delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {
            // Both Done and Cancel raise onConfirmPassword; other keyboard actions are ignored.
            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done || eAction == syvelinKeyboardManagerController.EKeybordAction.Cancel)
            {
                if (_onConfirmPassword != null)
                {
                    _onConfirmPassword(this);
                }
            }
        });

        _border = syvelin.Unity.Gui.System.CreateLineBorder();
        _border.item.transform.parent = _base.item.transform;
        _border.item.name = "_border";
        _border.lineColor = Color.white;
        _border.radius = 0;
        // Only z is used; the vector's x and y are discarded.
        Vector3 tmpPosition = Vector3.zero;
        tmpPosition.z = _base.zHeight - 1 * 1e-3f;
        _zHeight = tmpPosition.z;
    }


    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h) { update_presentation(); }

    /// <summary>
    /// Copies the panel's new layer to the message, input and border.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _message.item.layer = _input.item.layer= _border.item.layer= oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }

    /// <summary>
    /// Applies one transparency value to the message, input and border, leaving the panel itself
    /// unchanged.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _message.item.transparency = _input.item.transparency = _border.item.transparency = transparency;
    }

    /// <summary>
    /// Centres a message strip that is 1/1.1 of the panel wide and two rows high, and gives the
    /// input and border the same box. Example: a 440x300 panel with row 40 gives 400x80 at (20,
    /// -110). The input sits at z -0.005, ahead of the message at -0.001.
    /// </summary>
    private void update_presentation()
    {
        SetBlur();

        // set eva text dimension
        _message.item.mesh.textureSize = new Vector2(1f, _message.item.size.y / msUtility.CalculateHeightRow(0f));
        _message.item.size = new Vector3(_base.item.size.x/1.1f, msUtility.CalculateHeightRow(0f) * 2);
        _message.item.transform.localPosition = new Vector3((_base.item.size.x - _message.item.size.x) / 2f, -(_base.item.size.y - _message.item.size.y) / 2f, -1 * 1e-3f);

        _input.item.size = _message.item.size;
        _input.item.transform.localPosition = new Vector3((_base.item.size.x - _input.item.size.x) / 2, -(_base.item.size.y - _input.item.size.y)/2, -5 * 1e-3f);
        // Font size is derived from the field's box, so it follows the layout on every call.
        _input.text.fontSize = msUtility.CalculateFontSize((Vector2)_input.item.size, msUtility.EFontSize.medium, 1);
        _input.text.Update();

        _border.item.size = _message.item.size;
        _border.item.transform.localPosition = _message.item.transform.localPosition;
    }

    /// <summary>
    /// Runs at the start of every layout pass, so the background choice follows msUtility.useFX
    /// each time.
    /// </summary>
    private void SetBlur()
    {
        if (msUtility.useFX)
        {
            int layer;
            RenderTexture backgroundTexture;
            Vector2 effectWidth, mainTexelSize;
            // On success, the panel moves to the returned layer and shows the blurred render
            // texture; the white tint below is applied either way.
            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base,
                out layer,
                out backgroundTexture,
                out effectWidth,
                out mainTexelSize))
            {
                _base.item.layer = layer;
                _base.item.mesh.textureRender = backgroundTexture;
            }
            _base.item.mesh.color = Color.white;
        }
        else
        {
            // background black color for the whole rectangle area
            _base.item.mesh.color = new Color32(0, 0, 0, 210);
            // Alpha 210 of 255 keeps the dark overlay slightly see-through.
            _base.item.mesh.texture = null;
        }
    }

    /// <summary>
    /// Returns the raw typed text, unlike the keypad's getPin, which returns a hash.
    /// </summary>
    public string GetValue() { return _input.text.text; }
    #endregion
}
