/*
 * Builds an edit-mode chooser overlay. The base button's mesh is blurred when FX is on, otherwise
 * dark and translucent. A non-interactive background strip and a button matrix of icons sit over
 * it. setOptions fills the matrix from a list of IconModel. Clicking an icon passes that icon's
 * editMode to onCloseCallback, and clicking the base passes msUtility.editMode.
 * update_presentation runs on every Update and on screen and size changes. It derives rows,
 * columns and sizes from the matrix's button count. onAwake must run first, because the background
 * and matrix are created there.
 */
using UnityEngine;
using System.Collections.Generic;

/// EditMode template class.
public class syvelinGui3dEveEditModeProController : syvelinIGui3dEveEditModeProController, syvelinIGui3dBaseController
{
	/// constructor.
	public syvelinGui3dEveEditModeProController()
	{
    }

    public syvelinGui3dEveEditModeProEvent onCloseCallback
    {
        get
        {
            return _onCloseCallback;
        }
        set
        {
            _onCloseCallback = value;
        }
    }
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
			// For example, a base zHeight of 0 gives _zHeight = -0.002, so this returns -0.002.
			return _base.zHeight + _zHeight;
		}
	}

	public void Update()
	{
        _base.Update();
        update_presentation();
    }

	/// called immediately after instantiating the scripted object.
	public void onAwake(MonoBehaviour behaviour)
	{
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(onGfxState);
        // Clicking the base itself reports the current msUtility.editMode rather than an icon's
        // mode.
        _base.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (_onCloseCallback != null)
            {
                _onCloseCallback(this, msUtility.editMode);
            }
        };
        
        item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);


        text.anchor = TextAnchor.MiddleLeft;
		text.text = string.Empty;
		text.Update();

		_buttonBackground = syvelin.Unity.Gui.System.CreateButton();
        _buttonBackground.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(onGfxState);
        _buttonBackground.item.name = "_buttonBackground";
		_buttonBackground.item.transform.parent = _base.item.transform;
		_buttonBackground.item.isInteractive = false;
		_buttonBackground.item.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
        _buttonBackground.item.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorA;
        _buttonBackground.text.text = string.Empty;
        _buttonBackground.text.Update();

        _buttonMatrix = msFactory.CreateButtonMatrix();
		_buttonMatrix.item.transform.parent = _base.item.transform;
        _buttonMatrix.item.name = "_buttonMatrix";
		_buttonMatrix.item.mesh.isEmpty = true;

		Vector3 v3Position = Vector3.zero;
		v3Position.z = (_base.zHeight + (-0.001f));
		// Puts the overlay two 0.001 steps in front of the base. This only feeds _zHeight; the
		// children get fixed depths in update_presentation.
		v3Position.z += -0.001f;
        setBlur();
		_zHeight = v3Position.z;
	}

	/// called before the last Update() call, right before the object is destroyed.
	public new void onDestroy()
	{
        _base.onDestroy();
	}

	/// called when the screen resolution is changed.
	private void onScreenChanged(float width, float height)
	{
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
	{
        _buttonBackground.item.layer = _buttonMatrix.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _buttonBackground.item.transparency = _buttonMatrix.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        // Uses the same row rule as setOptions: up to 4 buttons make 1 line, otherwise Count / 4
        // with integer division. For example, 6 buttons give 1 line and 8 give 2.
        byte lines = 1;
        if (_buttonMatrix.buttons.Count> 4)
        {
            lines = (byte) (_buttonMatrix.buttons.Count / 4);
        }
        // If the rows would be taller than the camera's world view, the strip falls back to the
        // base item's height.
        float heightRow = msUtility.CalculateHeightRow(0f) * lines;
        if (heightRow > syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y)
        {
            heightRow = _base.item.size.y;
        }
        // Up to 4 buttons, the column count comes from the matrix's count member; above that it is
        // fixed at 4.
        int colums = _buttonMatrix.count;
        if (_buttonMatrix.buttons.Count > 4)
        {
            colums = 4;
        }
        // The blur settings are reapplied on every layout pass, not just in onAwake.
        setBlur();
        _buttonBackground.item.size = new Vector3(_base.item.size.x, heightRow);
        // The x offset is 0 because the widths match. The y offset is minus half the leftover
        // height; for example, a base 1.0 high and a strip 0.2 high give -0.4. The strip's depth
        // is -0.005.
        _buttonBackground.item.transform.localPosition = new Vector3((_base.item.size.x - _buttonBackground.item.size.x)/2,
															-(_base.item.size.y - _buttonBackground.item.size.y)/2,
															-0.005f);
        // Repeats the background texture once per row height vertically. For example, a strip two
        // rows high gives a texture size of (1, 2).
        _buttonBackground.item.mesh.textureSize = new Vector2(1, _buttonBackground.item.size.y / msUtility.CalculateHeightRow(0f));
        _buttonBackground.item.mesh.Update();

        // Each column gets 1.5 row heights of width. For example, a heightRow of 0.2 with 4
        // columns gives a width of 1.2. At z = -0.01 the matrix sits in front of the strip at
        // -0.005.
        _buttonMatrix.item.size = new Vector3(heightRow * colums + ((heightRow * colums) / 2f), heightRow);
        _buttonMatrix.item.transform.localPosition = new Vector3((_base.item.size.x - _buttonMatrix.item.size.x)/2,
                                                            -(_base.item.size.y - _buttonMatrix.item.size.y)/2,
                                                            -0.01f);
        _buttonMatrix.item.mesh.Update();
    }
    private void setBlur()
    {
        // With FX, the base shows a blurred render texture tinted white with black text. Otherwise
        // it is black at 0.8 alpha.
        if (msUtility.useFX == true)
        {
            int _layer;
            RenderTexture _render;
            Vector2 _offset;
            Vector2 _size;
            // Layer and texture are applied only when blur settings are returned, but the colors
            // below are set either way.
            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out _layer, out _render, out _offset, out _size) == true)
            {
                _base.item.layer = _layer;
                _base.item.mesh.textureRender = _render;
                _base.item.mesh.textureOffset = _offset;
                _base.item.mesh.textureSize = _size;
            }
            _base.item.mesh.color = Color.white;
            _base.text.color = Color.black;
            _base.text.Update();
        }
        else
        {
            _base.item.mesh.color = new Color(0, 0, 0, 0.8f);
            _base.text.Update();
        }
    }
    
    public void setOptions(List<IconModel> icons)
    {
        // For example, 9 icons give 4 columns and 9 / 4 = 2 lines. The loop runs over the matrix's
        // buttons, so the indices follow the matrix, not the icon list.
        byte lines = 1;
        byte colums = (byte)icons.Count;
        if (icons.Count > 4)
        {
            colums = 4;
            lines = (byte)(icons.Count / 4);
        }
        _buttonMatrix.CreateMatrix(colums, lines);
        for (int i = 0; i < _buttonMatrix.buttons.Count; i++)
        {
            // Maps a button back to its icon through its numeric ID and swaps the icon tint
            // between the selected and normal colors. The delegate keeps a reference to the icons
            // list passed in here.
            _buttonMatrix.buttons[i].onGfxStateCallback = delegate(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
            {
                int index = -1;
                if (int.TryParse(sender.ID, out index) == true)
                {
                    if (eState == syvelinGui3dEveButtonPresetProController.EGfxState.Selected)
                    {
                        sender.secondImage.color = icons[index].IconSelectedTextureColor;
                    }
                    else
                    {
                        sender.secondImage.color = icons[index].IconTextureColor;
                    }
				}
            };
            // The ID is the button's index as a string. Both delegates parse it to find the
            // matching icon.
            _buttonMatrix.buttons[i].ID = i.ToString();
            _buttonMatrix.buttons[i].secondImage.texture = icons[i].Icon;
            _buttonMatrix.buttons[i].secondImage.color = icons[i].IconTextureColor;
            _buttonMatrix.buttons[i].secondImage.textureSize = icons[i].IconTextureSize;
            _buttonMatrix.buttons[i].secondImage.textureOffset = icons[i].IconTextureOffset;
            _buttonMatrix.buttons[i].secondImage.Update();
            _buttonMatrix.buttons[i].secondImage.scale = new Vector3(0.5f, 0.5f);
            _buttonMatrix.buttons[i].text.text = string.Empty;
            _buttonMatrix.buttons[i].text.Update();
            _buttonMatrix.buttons[i].item.mesh.texture = null;
            // With no texture and a clear color, only the icon image of each button is visible.
            _buttonMatrix.buttons[i].item.mesh.color = Color.clear;
            // The icon's own editMode is passed, unlike a click on the base.
            _buttonMatrix.buttons[i].onClickedCallback = delegate(syvelinIGui3dEveButtonPresetProController sender)
           {
               if (_onCloseCallback != null)
               {
                   int index = -1;
                   if (int.TryParse(sender.ID, out index) == true)
                   {
                       _onCloseCallback(this, icons[index].editMode);
                   }
               }
           };
        }
        _buttonMatrix.Update();
    }



    syvelinIGui3dEveButtonMatrixProController _buttonMatrix;
    syvelinIGui3dButtonProController _buttonBackground;
	syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    syvelinGui3dEveEditModeProEvent _onCloseCallback;
    float _zHeight = 0;
}
