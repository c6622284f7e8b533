/*
 * Builds a list row for an error entry. It sits on a syvelinGui3dItem attached to the behaviour's
 * own game object. Its child meshes are a label, a hidden feedback bar, a hidden submenu arrow, an
 * error icon and a two-point line chart. update_presentation lays them out by the item's visual
 * style. RowStyle shows the text, puts the icon at the right and draws a line at the row's bottom.
 * IconStyle clears the text, fills the row with the icon and hides the line. SummaryStyle changes
 * nothing. Clicks reach onClickedCallback only when the hit lies in the left PercentualAreaRegion
 * percent of the row.
 */
using UnityEngine;

/// Error template class.
public class syvelinGui3dEveErrorRowProController : syvelinIGui3dEveErrorRowProController, syvelinIGui3dBaseController
{
	/// constructor.
	public syvelinGui3dEveErrorRowProController()
	{
	}

	public void Update()
	{
		update_presentation();
	}

	/// called immediately after instantiating the scripted object.
	public void onAwake(MonoBehaviour behaviour)
	{
        _behaviour = behaviour;
        GameObject gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // The item is bound to the game object and its BoxCollider, with this controller passed as
        // its owner.
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		_baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        // Clicks are routed through onClicked, which applies the region filter.
        _baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onClicked); 
		_baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;

		// Shared local position for most children: 0.007 toward the camera.
		Vector3 v3Position = new Vector3(0,0, (-0.007f));

        _textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
        _textItem.gameObject.name = "_textItem";
		// RowStyle layout writes "ERROR LINE" back on each pass, so a value set through label
		// lasts only until the next RowStyle update.
		_textItem.text = "ERROR LINE";
		_textItem.color = syvelinGui3dSystem.skin.textColor;
		_textItem.transform.parent = gameObject.transform;
        _textItem.transform.localPosition = v3Position;
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.overflow = false;
        _textItem.overflowScale = new Vector3(0.5f, 1);
		_textItem.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

        GameObject objFeedbackBar = new GameObject("_feedbackBar");
        objFeedbackBar.transform.parent = item.transform;
        objFeedbackBar.transform.localPosition = v3Position;

        _feedbackBar = new syvelinGui3dMesh(0);
		_feedbackBar.Init(objFeedbackBar);
        _feedbackBar.color = syvelinGui3dSystem.skin.eveFeedbackColor;
		_feedbackBar.size = item.size;
        // Starts hidden; isFeedbackBarVisible toggles it.
        _feedbackBar.gameObject.SetActive(false);
        _feedbackBar.Update();

        GameObject objSubMenu = new GameObject("_arrowSubMenu");
        objSubMenu.transform.parent = item.transform;
        objSubMenu.transform.localPosition = v3Position;

        _arrowSubMenu = new syvelinGui3dMesh(0);
		_arrowSubMenu.Init(objSubMenu);
		_arrowSubMenu.color = Color.white;
        _arrowSubMenu.texture = syvelinGui3dSystem.skin.icons.texture;
        // The atlas entry holds the texture size in x and y and the offset in z and w.
        Vector4 v4 = syvelinGui3dSystem.skin.icons.Get("arrow_right");
        _arrowSubMenu.textureSize = new Vector2(v4.x, v4.y);
        _arrowSubMenu.textureOffset = new Vector2(v4.z, v4.w);
        _arrowSubMenu.size = item.size;
        _arrowSubMenu.gameObject.SetActive(false);
        _arrowSubMenu.Update();

        GameObject objError = new GameObject("_error");
        // No local position is set here; update_presentation places the icon for each style.
        objError.transform.parent = item.transform;
        
        _errorIcon = new syvelinGui3dMesh(0);
		_errorIcon.Init(objError);
		_errorIcon.color = Color.white;
		_errorIcon.texture = syvelinGui3dSystem.skin.eveErrorTexture;
		_errorIcon.Update();

        _lines = new syvelinGui3dMeshChart(0);
		_lines.Init();
        _lines.gameObject.name = "_lines";
		_lines.gameObject.transform.parent = gameObject.transform;
        _lines.gameObject.transform.localPosition = v3Position;
		_lines.gameObject.transform.Rotate(0, 0, 90);
		_lines.eType = EChartType.MixedLine;
		_lines.color = Color.white;
        // Both line endpoints start at the origin with the skin's line color. The x and y values
        // are set in update_presentation.
        for (int i = 0; i < _linesColors.Length; i++)
        {
            _linesColors[i] = syvelinGui3dSystem.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }
        _zHeight = v3Position.z;
	}

	/// called before the last Update() call, right before the object is destroyed.
	public void onDestroy()
	{
		// Term is called on the children, then on the base item last.
		_lines.Term();
		_arrowSubMenu.Term();
		_feedbackBar.Term();
		_textItem.Term();
		_baseItem.Term();
	}

	/// called when the screen resolution is changed.
	private void onScreenChanged(float width, float height)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
        _lines.gameObject.layer = _errorIcon.gameObject.layer = _textItem.gameObject.layer = 
            _arrowSubMenu.gameObject.layer = _feedbackBar.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

    private void onTransparencyChanged(float transparency)
    {
        _lines.transparency = _errorIcon.transparency = _textItem.transparency = 
            _arrowSubMenu.transparency = _feedbackBar.transparency = transparency;
    }

	private void update_presentation()
	{
        switch (_baseItem.eVisualStyle)
        {
			case syvelinGui3dItem.EVisualStyle.RowStyle:
			{
				Vector3 v3Size = _baseItem.size;
				_textItem.containerSize = v3Size;
				// Font size is 30% of the row height and the text indent is 40%. For example, a
				// row height of 0.1 gives a font of 0.03 and an indent of 0.04.
				_textItem.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
                _textItem.offset = new Vector3((msUtility.CalculateHeightRow(0f) * 0.4f), 0, 0);
                _textItem.text = "ERROR LINE";
                _textItem.Update();

                // The bar is 0.005 wide and spans the full row height.
                _feedbackBar.size = new Vector3(0.005f, v3Size.y, 0f);
                _feedbackBar.Update();
                
                // The arrow is a square as wide as the text indent, drawn at half scale. Its x
                // works out to 0 because its size equals the indent. For example, with a row 0.1
                // high and an indent of 0.04 it lands at (0, -0.03).
                _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
                _arrowSubMenu.scale = new Vector3(0.5f, 0.5f);
                _arrowSubMenu.gameObject.transform.localPosition = new Vector3(((_textItem.offset.x / 4) - _arrowSubMenu.size.x / 4),
                                                                    -v3Size.y/2 + _arrowSubMenu.size.y /2,
                                                                    _zHeight);
				_arrowSubMenu.Update();

				v3Size = _baseItem.size;
				// The icon is a square half a row height wide, placed 1.5 icon widths in from the
				// right edge. For example, a row 1.0 wide with a row height of 0.1 gives a 0.05
				// icon at x = 0.925.
				_errorIcon.size = new Vector3(msUtility.CalculateHeightRow(0f) / 2, msUtility.CalculateHeightRow(0f) / 2);
                _errorIcon.gameObject.transform.localPosition = new Vector3((v3Size.x - _errorIcon.size.x) - _errorIcon.size.x * 0.5f,
                                                                    -v3Size.y/2 + _errorIcon.size.y /2,
                                                                    _baseItem.transform.localPosition.z - 0.001f);
				_errorIcon.Update();

				if (_lines.gameObject.activeSelf == false)
				{
					_lines.gameObject.SetActive(true);
				}
                // The two points span from x = 0 to the row's width at y = -height.
                _linesPoints[0].x = 0;
				_linesPoints[1].x = _baseItem.size.x;
                _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
                _lines.SetMixedLine(_linesPoints, _linesColors);
                _lines.Update();
			}
			break;
			case syvelinGui3dItem.EVisualStyle.IconStyle:
			{
				Vector3 v3Size = _baseItem.size;
                _textItem.text = string.Empty;
                _textItem.Update();
				// IconStyle replaces the base mesh texture and color, and the RowStyle branch does
				// not set them back.
				_baseItem.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
                _baseItem.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorB;
                _baseItem.mesh.Update();

				// The icon takes the row's full size, so both offsets are 0.
				_errorIcon.size = new Vector3(v3Size.x, v3Size.y);
				_errorIcon.gameObject.transform.localPosition = new Vector3((v3Size.x - _errorIcon.size.x)/2,
																	-(v3Size.y - _errorIcon.size.y)/2,
																	_baseItem.transform.localPosition.z - 0.001f);
				_errorIcon.Update();

				if (_lines.gameObject.activeSelf == true)
				{
					_lines.gameObject.SetActive(false);
				}
			}
			break;
			case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			{
                
			}
			break;
		}
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
	{
        if (_onClickedCallback != null)
        {
            // Percentages outside (0, 100] suppress every click. The hit point is converted into
            // the hit transform's local space and accepted when 0 <= x < percent / 100 * width.
            // For example, the default of 50 on a row 2 wide accepts x from 0 up to but not
            // including 1.
            if(_percentualAreaRegion > 0 && _percentualAreaRegion <= 100)
            {
                Vector3 p = oData.selectionManager.syvelinHitInfo.transform.InverseTransformPoint(oData.selectionManager.syvelinHitInfo.point);
                if (p.x < (_percentualAreaRegion / 100) * _baseItem.size.x && p.x >= 0)
                {
                    _onClickedCallback(this);
                }
            }
        }
	}

	/// <summary>
	/// The setter refreshes the text immediately.
	/// </summary>
	public Vector3 overflowScale
	{
		set
		{
			_textItem.overflowScale = value;
			_textItem.Update();
		}
		get
		{
			return _textItem.overflowScale;
		}
	}

	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}
	public float zHeight
	{
		get
		{
			return _zHeight;
		}
	}
	public string label
	{
		set
		{
			// Unlike overflowScale, this setter does not call Update on the text.
			_textItem.text = value;
		}
		get
		{
			return _textItem.text;
		}
	}

    public bool isFeedbackBarVisible
    {
        get
        {
            return _feedbackBar.gameObject.activeSelf;
        }
        set
        {
            _feedbackBar.gameObject.SetActive(value);
        }
    }
    public bool isArrowSubMenuVisible
    {
        get
        {
            return _arrowSubMenu.gameObject.activeSelf;
        }
        set
        {
            _arrowSubMenu.gameObject.SetActive(value);
        }
    }
    public float PercentualAreaRegion
    {
        get
        {
            return _percentualAreaRegion;  
        }
        set
        {
            _percentualAreaRegion = value;
        }
    }   
    public syvelinGui3dEveErrorRowProEvent onClickedCallback
    {
        set
        {
            _onClickedCallback = value;
        }
        get
        {
            return _onClickedCallback;
        }
    }
    
    syvelinGui3dEveErrorRowProEvent _onClickedCallback;
    MonoBehaviour _behaviour;
	syvelinGui3dItem _baseItem;
	syvelinGui3dMeshText _textItem;
	syvelinGui3dMesh _feedbackBar;
    syvelinGui3dMesh _arrowSubMenu;
    syvelinGui3dMesh _errorIcon;
    syvelinGui3dMeshChart _lines;
    /// <summary>
    /// The default accepts clicks on the left half of the row.
    /// </summary>
    float _percentualAreaRegion = 50;
	float _zHeight;
    /// <summary>
    /// Start and end points of the line, with one color per point in _linesColors.
    /// </summary>
    Vector3[] _linesPoints = new Vector3[2];
    Color[] _linesColors = new Color[2];
}
