/*
 * Builds a temperature slider row on top of a button controller. onAwake turns the base item into
 * a non-interactive coloured background and parents three children under it: a slider created by
 * the GUI system, a right-anchored value text, and a two-point line chart. The slider's change
 * callback rewrites the value text with a °C suffix. update_presentation recomputes the layout
 * from the base item's size and label width; it runs on every Update and on screen or size
 * changes, while layer and transparency changes are pushed to the children. onAwake must run
 * before Update or any item event.
 */
using UnityEngine;

public class syvelinGui3dEveChronothermostatSliderProController : syvelinIGui3dEveChronothermostatSliderProController
{
    // Private fields.
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dSliderProController slider;
    private syvelinGui3dMeshChart _lines                 = null;
    private Vector3[] _linesPoints                   = new Vector3[2]{new Vector3(), new Vector3()}; 
    private Color[] _linesColors                     = new Color[2]{new Color(), new Color()};
    // -- string --
    private syvelinGui3dMeshText _textValue;
    private int _sliderID = -1;
    // -- mesh --
    private float _zHeight;

    public syvelinIGui3dSliderProController Slider
    {
        get { return slider; }
    }

    public int sliderID 
    { 
        set {_sliderID = value;}
        get {return _sliderID;} 
    }

    /// <summary>
    /// Get syvelinIGui3dItem
    /// </summary>
    public syvelinIGui3dItem item { get { return _base.item; } }

    public syvelinIGui3dMeshText text { get { return _base.text; } }

    public float zHeight { get { return _base.zHeight + _zHeight; } }

    public string label
    {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    /// <summary>
    /// Initialize all the controller objects
    /// </summary>
    /// <param name="behaviour"> Awake Monobehaviour Context</param>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        item.onScreenChangedCallback  += onScreenChanged;
        item.onLayerChangedCallback   += onLayerChanged;
        item.onSizeChangedCallback    += onSizeChanged;
        item.onTransparencyCallback   += onTransparencyChanged;

        text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        text.Update();

        // Assigned with = rather than +=, so it replaces any previous graphic-state handler with a
        // no-op.
        _base.onGfxStateCallback = (sender, eState) => 
        {
        };

        _base.item.isInteractive = false;
        item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        item.mesh.texture = null;
        item.mesh.Update();

        Vector3 itemOffset = Vector3.zero;
        // Children sit at the base surface height, shifted by -0.001 on z, so they get their own
        // depth instead of sharing the base mesh's plane.
        itemOffset.z = _base.zHeight + -0.001f;

        // Slider
		slider = syvelin.Unity.Gui.System.CreateSlider();
		slider.item.transform.parent = _base.item.transform;
		slider.text.text = string.Empty;

        // string value
        _textValue = new syvelinGui3dMeshText();
        _textValue.Init();
      	_textValue.transform.parent = _base.item.transform;
        _textValue.gameObject.name = "_textValue";
        _textValue.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _textValue.transform.localPosition = itemOffset;
        _textValue.anchor = UnityEngine.TextAnchor.MiddleRight;
        _textValue.overflow = false;
        _textValue.Update();

        // Fires on each slider change and shows sender.value followed by "°C".
        slider.onChangeCallback = (sender) =>
        {
            _textValue.text = sender.value.ToString() + "°C";
            _textValue.Update();
        };
        
        // The initial value text is seeded from slider.value without the suffix; the suffix only
        // appears once the change callback runs.
        slider.SetPosition(0.5f);
        _textValue.text = slider.value.ToString();

        slider.text.Update();

        // Lines vertical
        _lines = new syvelinGui3dMeshChart();
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = _base.item.transform;
        _lines.gameObject.transform.localPosition = itemOffset;
        // The 90° turn about z makes the chart's local x axis run along the parent's y axis, which
        // is why the horizontal segment set in update_presentation shows as a vertical line.
        _lines.gameObject.transform.Rotate(0,0,90);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.black;
        // Both points start at zero, so no visible line exists until update_presentation writes
        // the segment end.
        for (int i=0;i<_linesColors.Length;i++) 
         {
            _linesColors[i] = Color.white;
            _linesPoints[i] = Vector3.zero;
         }   
    }

    public void onDestroy()
    {
        // Terminates the two meshes this controller built itself, around the base teardown.
        _textValue.Term();
        _base.onDestroy();
        _lines.Term();
    }

    private void onScreenChanged(float w,float h)
    {
        update_presentation();
    }

   private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textValue.gameObject.layer = _base.item.layer = oObj.layer;
        slider.item.layer = _base.item.layer = _base.item.layer;
       _lines.gameObject.layer = _base.item.layer = _base.item.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

   private void onTransparencyChanged(float transparency)
   {
       _textValue.transparency  = _base.item.transparency = _base.item.transparency = transparency;
   }

    private void update_presentation()
    {
        _textValue.containerSize = _base.item.size;
        _textValue.anchor = UnityEngine.TextAnchor.MiddleRight;
        _textValue.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        // The value text, anchored right, is pulled left by a quarter of the label width. The
        // label below is pushed right by the same amount.
        _textValue.offset = new Vector3( -_base.text.textBounds.size.x/4 , 0.0f, 0.0f );
        _textValue.Update();

        _base.text.anchor = TextAnchor.MiddleLeft;
        _base.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        _base.text.offset = new Vector3( _base.text.textBounds.size.x/4 , 0.0f, 0.0f );
        _base.text.Update();

        // The slider takes the base width minus four label widths. For example, with a base size x
        // of 10 and a label width of 1, the slider is 6 wide and starts at x = 1.
        slider.item.size = new Vector3( _base.item.size.x - _base.text.textBounds.size.x*4, _base.item.size.y, _base.item.size.z );
        // The slider height was just set equal to the base height, so the y term is -(h - h) = 0.
        // The slider keeps its own z.
        slider.item.transform.localPosition = new Vector3( _base.text.textBounds.size.x, -(_base.item.size.y-slider.item.size.y), slider.item.transform.localPosition.z);

        // The segment runs from (0,0) to (base width, 0) in chart space and is resent whenever the
        // size or screen changes.
        _linesPoints[0].x = 0;
        _linesPoints[0].y = 0;
        _linesPoints[1].x = _base.item.size.x;
        _linesPoints[1].y = 0;
        _lines.SetMixedLine(_linesPoints,_linesColors);
        _lines.Update();
    }   
}
