/*
 * Defines a time-line control made of a base button, a draggable container bar and two draggable
 * end handles, all parented to the base item's transform. onAwake builds the children and wires
 * their drag and click callbacks. update_presentation lays them out from the base size and runs on
 * every Update, on screen changes and on size changes. Dragging a handle calls updateTimeLine to
 * stretch the container between the handles and relabel it as a "from: h:mm to: h:mm" range, then
 * updatePosWithStep to clamp the handle and map its x onto _min.._max with _step. onAwake must run
 * before Update or any callback, since both use the children it creates.
 */
using syvelin.Unity.Gui;
using System;
using UnityEngine;



/// <summary>
/// Contract adding the numeric pad depth and the handle step to the base controller contract.
/// </summary>
public interface syvelinIGui3dEveTimeLineProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// Z depth of the numeric pad opened from the time line
    /// </summary>
    /// <value>The height.</value>
    float zHeigthNumericPad
    {
        get;
        set;
    }

    /// <summary>
    /// Setup the step
    /// </summary>
    /// <value>The step.</value>
    float step
    {
        get;
        set;
    }
}




/// <summary>
/// Wraps a plain button controller in _base and delegates item, text, Update and the base part of
/// zHeight to it.
/// </summary>
public class syvelinGui3dEveTimeLineProController : syvelinIGui3dEveTimeLineProController
{
    #region Variables
    //----------------------------------------------------------

    syvelinGui3dButtonProController             _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Bar between the two handles; updateTimeLine resizes and moves it from their x positions, and
    /// it can itself be dragged.
    /// </summary>
    syvelinIGui3dButtonProController            _timeLineContainer;

    /// <summary>
    /// Left and right drag handles; updatePosWithStep clamps their local x to [0, base width minus
    /// handle width] and maps it onto _min.._max.
    /// </summary>
    syvelinIGui3dButtonProController            _minResizer;
    private syvelinIGui3dButtonProController            _maxResizer;

    /// <summary>
    /// Null whenever no pad is open; the click handlers only create a pad when this is null, and
    /// close and save set it back to null after destroying the pad object.
    /// </summary>
    private syvelinIGui3dEveNumericPadProController     _numericPad;
    /// <summary>
    /// Last value computed by updatePosWithStep for whichever handle moved; both handles write this
    /// same field.
    /// </summary>
    private float                                   _value;
    private float                                   _min;
    /// <summary>
    /// Granularity passed to RoundWithStep; 0 skips rounding so the handles move freely.
    /// </summary>
    private float                                   _step = 30;
    /// <summary>
    /// Upper end of the handle value range, 24*60 = 1440; _min is never assigned here, so the range
    /// is 0..1440.
    /// </summary>
    private float                                   _max = 24 * 60;
    private float                                   _zHeight;

    /// <summary>
    /// Local z given to the numeric pad by update_presentation.
    /// </summary>
    private float                                   _zHeigthNumericPad = -0.1f;
    #endregion

    #region syvelinIGui3dButtonProController Properties
    //----------------------------------------------------------

	public syvelinIGui3dItem item
	{
		get { return _base.item; }
	}

    //----------------------------------------------------------

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    //----------------------------------------------------------

    public float zHeight
    {
        // Adds the offset stored at the end of onAwake; while onAwake runs _zHeight is still 0, so
        // a base depth of 0.01 gives _zHeight 0.009 and a total of 0.019.
        get { return _base.zHeight + _zHeight; }
    }
    // Update is called once per frame
    public void Update()
    {
        // Base update first, then a full relayout every frame, which re-places both handles at the
        // edges.
        _base.Update();
        update_presentation();
    }

    #endregion

    #region syvelinIGui3dEveTimeLine Methods / Properties
    //----------------------------------------------------------

    public float zHeigthNumericPad
    {
        get { return _zHeigthNumericPad; }
        set { _zHeigthNumericPad = value; }
    }

    //----------------------------------------------------------

    public float step
    {
        get { return _step; }
        set { _step = value; }
    }
    #endregion








    #region IMonoBehaviourController implementation
    //----------------------------------------------------------

	public void onAwake(MonoBehaviour behaviour)
	{
		// The base must be awakened first so that item, text and zHeight exist for the rest of
		// this method.
		_base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;


        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        // Relayout on screen and size changes; layer and transparency changes are copied to the
        // child items.
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // The base label is cleared; range text is shown on the container instead.
        text.text = string.Empty;
        text.Update();


        Vector3 vecZ = Vector3.zero;
        // Read before _zHeight is set, so it uses the base depth alone; it is stored into _zHeight
        // as the last step of onAwake.
        vecZ.z = zHeight - 0.001f;


        // Children are parented to the base transform, so every localPosition below is relative to
        // the base item.
        _timeLineContainer = syvelin.Unity.Gui.System.CreateButton();
        _timeLineContainer.item.name = "_timeLineContainer";
        _timeLineContainer.item.transform.parent = _base.item.transform;
        _timeLineContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _timeLineContainer.item.mesh.texture = null;

        _timeLineContainer.onGfxStateCallback += onGfxState;

        _timeLineContainer.text.text = string.Empty;
        _timeLineContainer.text.Update();

        _timeLineContainer.item.isDraggable = true;
        _timeLineContainer.item.SetDragAxes(true, false, false);
        // Dragging the container carries both handles with it: the left handle is centred on the
        // container's left edge and the right handle on its right edge, then the range label is
        // rebuilt with the same arithmetic as updateTimeLine.
        _timeLineContainer.item.selectionCallbacks.onDragCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                _minResizer.item.transform.localPosition = new Vector3(_timeLineContainer.item.transform.localPosition.x - _minResizer.item.size.x / 2, _minResizer.item.transform.localPosition.y, _minResizer.item.transform.localPosition.z);
                _maxResizer.item.transform.localPosition = new Vector3(_timeLineContainer.item.transform.localPosition.x + _timeLineContainer.item.size.x - _maxResizer.item.size.x / 2, _maxResizer.item.transform.localPosition.y, _maxResizer.item.transform.localPosition.z);

                float minFloat = 0f;
                float maxFloat = 24f;
                float xPos = _minResizer.item.transform.localPosition.x;
                float xSize = _base.item.size.x - _minResizer.item.size.x;
                float xratio = xPos / xSize;

                // calculo del valor extraido del ratio
                float lerpValue = Mathf.Lerp(minFloat, maxFloat, xratio);

                // creamos la hora
                String minute = ((int)lerpValue).ToString() + ":";

                // calculamos los minutos
                lerpValue = Mathf.Lerp(0, 59, lerpValue - (int)lerpValue);
                minute += ((int)lerpValue).ToString("D2");

                minFloat = 0f;
                maxFloat = 24f;
                xPos = _maxResizer.item.transform.localPosition.x;
                xSize = _base.item.size.x - _maxResizer.item.size.x;
                xratio = xPos / xSize;

                // calculo del valor extraido del ratio
                lerpValue = Mathf.Lerp(minFloat, maxFloat, xratio);

                // creamos la hora
                String minute2 = ((int)lerpValue).ToString() + ":";

                // calculamos los minutos
                lerpValue = Mathf.Lerp(0, 59, lerpValue - (int)lerpValue);
                minute2 += ((int)lerpValue).ToString("D2");

                _timeLineContainer.text.text = "from: " + minute + " to: " + minute2;
                _timeLineContainer.text.Update();


            };


        _timeLineContainer.item.mesh.cornerMask = 15;
        _timeLineContainer.item.mesh.cornerRadius = 0.01f;
        _timeLineContainer.item.mesh.cornerResolution = 20;


        //----------------------------------------------------
        _minResizer = syvelin.Unity.Gui.System.CreateButton();
        _minResizer.item.name = "_minResizer";
        _minResizer.item.transform.parent = _base.item.transform;
        _minResizer.onGfxStateCallback += onGfxState;
        _minResizer.item.mesh.color = Color.white;
        _minResizer.item.mesh.texture = null;

        _minResizer.text.text = string.Empty;
        _minResizer.text.Update();
        _minResizer.item.isDraggable = true;
        _minResizer.item.SetDragAxes(true, false, false);
        // The container and label are recomputed from the dragged position first, and only then is
        // the handle clamped and stepped, so the label shows the position before stepping until
        // the next update.
        _minResizer.item.selectionCallbacks.onDragCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                updateTimeLine();
                updateMinResizer();
            };

        // Clicking the left handle opens the numeric pad unless one is already open.
        _minResizer.onClickedCallback += (syvelinIGui3dButtonProController sender) => {
            
            // comprobamos que no existe el teclado
            if (_numericPad == null) {

                
                _numericPad = msFactory.CreateEveNumericPad("_numPad");
                _numericPad.unit = string.Empty;
                // The pad starts at 0 and takes the base item's layer; update_presentation then
                // sizes it, centres it and sets its depth.
                _numericPad.SetText(0);
                _numericPad.item.layer = _base.item.layer;
                update_presentation();

                // guardamos el evento para cuando se cierre el numeric pad
                _numericPad.onCloseNumericPad = (syvelinIGui3dEveNumericPadProController senderNP) => {
                    // Closing destroys the pad's GameObject and clears the field, so a later click
                    // builds a new pad.
                    GameObject.Destroy(senderNP.item.gameObject);
                    _numericPad = null;
                };
                // evento para cuando pulsemos intro
                _numericPad.onSaveNumericPad = (syvelinIGui3dEveNumericPadProController senderNP) => {
                    Boolean success = true;
                    // Reads the entered value through the out flag; the pad is then torn down the
                    // same way as on close.
                    double value = senderNP.GetValue(out success);

                    if (success) {
                    }

                    GameObject.Destroy(senderNP.item.gameObject);
                    _numericPad = null;
                };

                _numericPad.Update();
            }
        };

        _minResizer.item.mesh.cornerMask = 9;
        _minResizer.item.mesh.cornerRadius = 0.01f;
        _minResizer.item.mesh.cornerResolution = 20;
        

        //----------------------------------------------------
        _maxResizer = syvelin.Unity.Gui.System.CreateButton();
        _maxResizer.item.name = "_maxResizer";
        _maxResizer.item.transform.parent = _base.item.transform;

        _maxResizer.onGfxStateCallback += onGfxState;
        _maxResizer.item.mesh.color = Color.white;
        _maxResizer.item.mesh.texture = null;

        _maxResizer.text.text = string.Empty;
        _maxResizer.text.Update();
        _maxResizer.item.isDraggable = true;
        _maxResizer.item.SetDragAxes(true, false, false);
        // The right handle mirrors the left one: the same drag order and the same pad flow on
        // click.
        _maxResizer.item.selectionCallbacks.onDragCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                updateTimeLine();
                updateMaxResizer();
            };

        _maxResizer.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {

            // comprobamos que no existe el teclado
            if (_numericPad == null)
            {


                _numericPad = msFactory.CreateEveNumericPad("_numPad");
                _numericPad.unit = string.Empty;
                _numericPad.SetText(0);
                _numericPad.item.layer = _base.item.layer;
                update_presentation();

                // guardamos el evento para cuando se cierre el numeric pad
                _numericPad.onCloseNumericPad = (syvelinIGui3dEveNumericPadProController senderNP) =>
                {
                    GameObject.Destroy(senderNP.item.gameObject);
                    _numericPad = null;
                };
                // evento para cuando pulsemos intro
                _numericPad.onSaveNumericPad = (syvelinIGui3dEveNumericPadProController senderNP) =>
                {
                    Boolean success = true;
                    double value = senderNP.GetValue(out success);

                    if (success)
                    {
                    }

                    GameObject.Destroy(senderNP.item.gameObject);
                    _numericPad = null;
                };

                _numericPad.Update();
            }
        };

        _maxResizer.item.mesh.cornerMask = 6;
        _maxResizer.item.mesh.cornerRadius = 0.01f;
        _maxResizer.item.mesh.cornerResolution = 20;

        // From here on zHeight includes this offset.
        _zHeight = vecZ.z;
	}
    //----------------------------------------------------------

	public void onDestroy()
	{
		// Forwards destruction to the base controller only.
		_base.onDestroy();
	}
    #endregion
    #region Properties Events
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // An open pad follows the new layer too, then all three children take it.
        if (_numericPad != null)
        {
            _numericPad.item.layer = oObj.layer;
        }

        _minResizer.item.layer = _timeLineContainer.item.layer = _maxResizer.item.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        // Copies the base transparency to all three children; an open pad is not included.
        _minResizer.item.transparency = _timeLineContainer.item.transparency = _maxResizer.item.transparency = transparency;
    }
    //-----------------------------------

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Lays out every child from the base size: the pad when one is open, the base texture size,
    /// the container over the full base, a label refresh, then both handles at the ends.
    /// </summary>
    private void update_presentation()
    {
        
        if(_numericPad != null)
        {
            // The pad is as wide as the main camera's world view and as tall as
            // msScreen.AppHeight, centred, then moved to _zHeigthNumericPad on z.
            _numericPad.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
            _numericPad.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, _zHeigthNumericPad);
        }
        // Vertical texture size is the base height over one row height, e.g. 0.3 / 0.1 gives 3.
        _base.item.mesh.textureSize = new Vector2(1f, _base.item.size.y / msUtility.CalculateHeightRow(0f));

        // contenedor tiempo
        _timeLineContainer.item.size = _base.item.size;
        // The container height equals the base height here, so the y offset works out to 0; z
        // -0.001 sets it just off the base.
        _timeLineContainer.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _timeLineContainer.item.size.y), -0.001f);

        // actualizamos el texto del timeline
        updateTimeLine();

        // updateTimeLine has already run at this point with the handle sizes and positions from
        // the previous layout; handles are a quarter row height wide and as tall as the base.
        Vector3 vecSize = new Vector3(msUtility.CalculateHeightRow(0f) / 4, _base.item.size.y);
        // resizer min
        _minResizer.item.size = vecSize;
        _minResizer.item.transform.localPosition = new Vector3(0, 0, -0.005f);

        // resizer max
        _maxResizer.item.size = vecSize;
        // The left handle sits at x 0 and the right at base width minus its own width, e.g. 1.0 -
        // 0.025 = 0.975; both use z -0.005, further along -z than the container.
        _maxResizer.item.transform.localPosition = new Vector3(_base.item.size.x - _maxResizer.item.size.x, 0, -0.005f);
    }

    /// <summary>
    /// All three branches compute the same thing: width is the base width minus the left handle x
    /// minus the gap from the right handle x to the base end, and the left edge is at the left
    /// handle's centre.
    /// </summary>
    private void updateTimeLine()
    {
        //calculo centro timeline
        if (_maxResizer.item.transform.localPosition.x - _maxResizer.item.size.x > _minResizer.item.transform.localPosition.x)
        {
            if (_minResizer.item.transform.localPosition.x + _minResizer.item.size.x < _maxResizer.item.transform.localPosition.x)
            {
                // With base 1.0, left x 0.2 and right x 0.7, the bar is 1.0 - (0.2 + 0.3) = 0.5
                // wide and starts at 0.2 plus half a handle width.
                float iMin = _minResizer.item.transform.localPosition.x;
                float iMax = _base.item.size.x - _maxResizer.item.transform.localPosition.x;

                _timeLineContainer.item.size = new Vector3(_base.item.size.x - (iMin + iMax), _timeLineContainer.item.size.y);
                _timeLineContainer.item.transform.localPosition = new Vector3(_minResizer.item.transform.localPosition.x + _minResizer.item.size.x / 2, _timeLineContainer.item.transform.localPosition.y, _timeLineContainer.item.transform.localPosition.z);

            }
            else
            {
                float iMin = _minResizer.item.transform.localPosition.x;
                float iMax = _base.item.size.x - _maxResizer.item.transform.localPosition.x;

                _timeLineContainer.item.size = new Vector3(_base.item.size.x - (iMin + iMax), _timeLineContainer.item.size.y);
                _timeLineContainer.item.transform.localPosition = new Vector3(_minResizer.item.transform.localPosition.x + _minResizer.item.size.x / 2, _timeLineContainer.item.transform.localPosition.y, _timeLineContainer.item.transform.localPosition.z);

            }
        }
        else
        {
            float iMin = _minResizer.item.transform.localPosition.x;
            float iMax = _base.item.size.x - _maxResizer.item.transform.localPosition.x;

            _timeLineContainer.item.size = new Vector3(_base.item.size.x - (iMin + iMax), _timeLineContainer.item.size.y);
            _timeLineContainer.item.transform.localPosition = new Vector3(_minResizer.item.transform.localPosition.x + _minResizer.item.size.x / 2, _timeLineContainer.item.transform.localPosition.y, _timeLineContainer.item.transform.localPosition.z);
        }



        // valor minimo y maximo a lerpear
        float minFloat = 0f;
        float maxFloat = 24f;
        float xPos = _minResizer.item.transform.localPosition.x;
        float xSize = _base.item.size.x - _minResizer.item.size.x;
        // Handle x over its travel range gives a ratio that is mapped onto 0..24 hours, and
        // Mathf.Lerp clamps the ratio to 0..1. With base 1.0, handle 0.1 and x 0.27: ratio 0.3,
        // 7.2 hours, hour 7, minutes Lerp(0, 59, 0.2) = 11.8 truncated to 11, label 7:11.
        float xratio = xPos / xSize;

        // calculo del valor extraido del ratio
        float lerpValue = Mathf.Lerp(minFloat, maxFloat, xratio);

        // creamos la hora
        String minute = ((int)lerpValue).ToString() + ":";

        // calculamos los minutos
        lerpValue = Mathf.Lerp(0, 59, lerpValue - (int)lerpValue);
        // D2 pads the minutes to two digits; the hour is not padded.
        minute += ((int)lerpValue).ToString("D2");





        // valor minimo y maximo a lerpear
        minFloat = 0f;
        maxFloat = 24f;
        // Same mapping for the right handle; at the right end x equals the travel range, so ratio
        // 1 gives 24 and the label 24:00.
        xPos = _maxResizer.item.transform.localPosition.x;
        xSize = _base.item.size.x - _maxResizer.item.size.x;
        xratio = xPos / xSize;

        // calculo del valor extraido del ratio
        lerpValue = Mathf.Lerp(minFloat, maxFloat, xratio);

        // creamos la hora
        String minute2 = ((int)lerpValue).ToString() + ":";

        // calculamos los minutos
        lerpValue = Mathf.Lerp(0, 59, lerpValue - (int)lerpValue);
        minute2 += ((int)lerpValue).ToString("D2");


        // The label is on the container, so it moves and resizes with the bar.
        _timeLineContainer.text.text = "from: " + minute + " to: " + minute2;
        _timeLineContainer.text.Update();
    }






    /// <summary>
    /// Both handles share updatePosWithStep; updateMaxResizer passes the right handle.
    /// </summary>
    private void updateMinResizer()
    {
        updatePosWithStep(_minResizer);
    }




    private void updateMaxResizer()
    {
        updatePosWithStep(_maxResizer);
    }




    /// <summary>
    /// Clamps a handle into its travel range and maps it onto _min.._max. When _step is non-zero it
    /// passes the value through RoundWithStep, clamps it again, and moves the handle to the x that
    /// matches the resulting value.
    /// </summary>
    private void updatePosWithStep(syvelinIGui3dBaseController item)
    {
        Vector3 vecPos = item.item.transform.localPosition;
        // Travel range, e.g. base 1.0 and handle 0.025 give 0.975.
        float baseX = _base.item.size.x - item.item.size.x;



        // Keeps the handle inside the base: no left of 0 and no further right than the travel
        // range.
        if (vecPos.x < 0)
        {
            vecPos.x = 0;
        }
        else if (vecPos.x > baseX)
        {
            vecPos.x = baseX;
        }


        // x 0.4875 over 0.975 gives ratio 0.5, and with _min 0 and _max 1440 _value becomes 720.
        float ratio = vecPos.x / baseX;
        _value = Mathf.Lerp(_min, _max, ratio);

        if (_step != 0)
        {
            // The third argument 6 is forwarded as given; the double result is narrowed to float.
            double remainder = syvelinMathUtility.RoundWithStep(_value, _step, 6);

            _value = (float)remainder;

            // Clamps the returned value back into [_min, _max] before it is turned into a
            // position.
            if (_value < _min)
            {
                _value = _min;
            }
            if (_value > _max)
            {
                _value = _max;
            }


            /// Calculo ratio "x" posición dependiendo del valor
            ratio = (_value - _min) / (_max - _min);

            // recalculo posición en x del resizer dependiendo del ratio
            vecPos.x = ratio * baseX;
        }

        // Writes back the clamped x, derived from the value when a step is set, and keeps y and z.
        // If RoundWithStep turns 320 into 330, the ratio is 330/1440 ≈ 0.229 and x becomes ≈ 0.223
        // with a travel range of 0.975.
        item.item.transform.localPosition = vecPos;
    }



    #endregion
}
