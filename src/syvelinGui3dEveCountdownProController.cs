/*
 * Builds a countdown widget from a base button and five child buttons: three two-digit fields for
 * hours, minutes and seconds, and a Start/Stop pair below them. onAwake must run first because it
 * creates every child, and both the viewMode and time setters use those children. viewMode
 * switches digit fields on or off, and update_presentation lays the active ones across the top
 * half of the base item. setTime writes the active fields and can start a coroutine named co_Tick
 * on the MonoBehaviour passed to onAwake. The isStarted flag is shared by setTime and the button
 * handlers, and it decides which button reacts to clicks and state changes.
 */
using System;

using UnityEngine;

public class syvelinGui3dEveCountdownProController: syvelinIGui3dEveCountdownProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Kept from onAwake so that setTime and the Stop and Start handlers can start and stop co_Tick
    /// on it.
    /// </summary>
    private MonoBehaviour _behaviour;
    
    /// <summary>
    /// The item, text and zHeight members forward to this inner button, so it supplies the widget's
    /// own background and label.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    
    /// <summary>
    /// Holds the last value set through the time property. Start counts from it, and Stop leaves it
    /// unchanged, so the next Start begins again from the same value.
    /// </summary>
    private TimeSpan _time = new TimeSpan();
    /// <summary>
    /// True from a Start until Stop or a setTime call with a zero time. It guards both click
    /// handlers, so repeated clicks on the same button do nothing.
    /// </summary>
    private bool isStarted;
    private syvelinIGui3dButtonProController _hh;
    private syvelinIGui3dButtonProController _mm;
    private syvelinIGui3dButtonProController _ss;
    private syvelinIGui3dButtonProController _stopButton;
    private syvelinIGui3dButtonProController _startButton;
    /// <summary>
    /// Set at the end of onAwake to the base depth minus 0.001.
    /// </summary>
    private float _zHeight;
    private ECountdownType _viewMode;
    private syvelinGui3dEveRowCountdownProEvent _onEndTime;
    
    public syvelinIGui3dItem item { get { return(_base.item); } }
    public syvelinIGui3dMeshText text { get { return(_base.text); } }
    /// <summary>
    /// Once onAwake has run, this equals twice the base depth minus 0.001; for example, a base
    /// depth of 0.01 gives 0.019.
    /// </summary>
    public float zHeight { get { return(_base.zHeight + _zHeight); } }
    
    /// <summary>
    /// Lays out every child again on each call, after the base button has updated.
    /// </summary>
    public void Update() { _base.Update(); update_presentation(); }
    
    public ECountdownType viewMode
    {
        get { return(_viewMode); }
        // Only switches digit fields on or off; their sizes and positions change on the next
        // update_presentation. A field switched back on still shows the text it held when last
        // active. This throws before onAwake, because the fields are null until then.
        set
        {
            _viewMode = value;
            switch (value)
            {
                case ECountdownType.hh_mm_ss:
                    _hh.item.isActive = true;
                    _mm.item.isActive = true;
                    _ss.item.isActive = true;
                    break;
                    
                case ECountdownType.mm_ss:
                    _hh.item.isActive = false;
                    _mm.item.isActive = true;
                    _ss.item.isActive = true;
                    break;
                    
                case ECountdownType.ss:
                    _hh.item.isActive = false;
                    _mm.item.isActive = false;
                    _ss.item.isActive = true;
                    break;
            }
        }
    }
    public syvelinGui3dEveRowCountdownProEvent onEndTime
    {
        get { return(_onEndTime); }
        set { _onEndTime = value; }
    }
    public TimeSpan time
    {
        get { return(_time); }
        // Refreshes the digits without starting the countdown, so it also needs onAwake to have
        // run.
        set
        {
            _time = value;
            setTime(_time, false);
        }
    }
    
    public void onAwake(MonoBehaviour behaviour)
    {
        Vector3 vPos = Vector3.zero;
        
        // _base is woken right after this, before any callback is attached through item, because
        // item and text read from _base.
        _behaviour = behaviour;
        
        // base..
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        
        // evento de on_screen_changed..
        item.onScreenChangedCallback    += onScreenChanged;
        item.onLayerChangedCallback     += onLayerChanged;
        item.onSizeChangedCallback      += onSizeChanged;
        item.onTransparencyCallback     += onTransparencyChanged;
        
        // aspecto..
        item.mesh.texture   = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        item.mesh.color     = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        
        text.anchor = TextAnchor.MiddleLeft;
        text.text   = string.Empty;
        text.Update();
        
        // Children sit 0.001 in front of the base along z, and this depth is saved into _zHeight
        // at the end.
        vPos.z = _base.zHeight + -0.001f;
        
        // hh..
        _hh                 = syvelin.Unity.Gui.System.CreateButton();
        _hh.item.name       = "_hh";
        _hh.item.transform.parent   = _base.item.transform;
        
        _hh.onGfxStateCallback += onGfxState;
        
        _hh.item.mesh.texture           = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _hh.item.mesh.color             = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _hh.item.mesh.cornerMask        = 15;
        _hh.item.mesh.cornerRadius      = 0.02f;
        _hh.item.mesh.cornerResolution  = 20;
        
        _hh.text.text = "00";
        _hh.text.Update();
        // mm..
        _mm                 = syvelin.Unity.Gui.System.CreateButton();
        _mm.item.name       = "_mm";
        _mm.item.transform.parent   = _base.item.transform;
        
        _mm.onGfxStateCallback += onGfxState;
        
        _mm.item.mesh.texture           = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _mm.item.mesh.color             = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _mm.item.mesh.cornerMask        = 15;
        _mm.item.mesh.cornerRadius      = 0.02f;
        _mm.item.mesh.cornerResolution  = 20;
        
        _mm.text.text = "00";
        _mm.text.Update();
        // ss..
        _ss                 = syvelin.Unity.Gui.System.CreateButton();
        _ss.item.name       = "_ss";
        _ss.item.transform.parent   = _base.item.transform;
        
        _ss.onGfxStateCallback += onGfxState;
        
        _ss.item.mesh.texture           = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _ss.item.mesh.color             = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _ss.item.mesh.cornerMask        = 15;
        _ss.item.mesh.cornerRadius      = 0.02f;
        _ss.item.mesh.cornerResolution  = 20;
        
        _ss.text.text = "00";
        _ss.text.Update();
        
        // stop..
        _stopButton                 = syvelin.Unity.Gui.System.CreateButton();
        _stopButton.item.name       = "_stopButton";
        _stopButton.item.transform.parent   = _base.item.transform;
        
        _stopButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // The Stop button changes its look only while the countdown runs. NotSelected clears
            // its texture and paints the selection colour, and any other state restores the
            // background; while stopped, it keeps whatever look it last had.
            if (isStarted)
            {
                if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
                {
                    _stopButton.item.mesh.texture   = null;
                    _stopButton.item.mesh.color     = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _stopButton.item.mesh.texture   = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
                    _stopButton.item.mesh.color     = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
            }
        };
        
        _stopButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            // Stopping shows zeros on the active fields but leaves _time as it was.
            if (isStarted)
            {
                isStarted = false;
                
                // Stopping by name matches coroutines started with the string overload, which is
                // how setTime starts co_Tick.
                _behaviour.StopCoroutine("co_Tick");
                setTime(TimeSpan.Zero, false);
            }
        };
        
        _stopButton.item.mesh.texture           = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _stopButton.item.mesh.color             = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        
        _stopButton.text.text   = msUtility.Translate("Stop");
        _stopButton.text.anchor = TextAnchor.MiddleCenter;
        
        _stopButton.item.mesh.cornerMask        = 15;
        _stopButton.item.mesh.cornerRadius      = 0.02f;
        _stopButton.item.mesh.cornerResolution  = 20;
        
        // start..
        _startButton                = syvelin.Unity.Gui.System.CreateButton();
        _startButton.item.name      = "_startButton";
        _startButton.item.transform.parent  = _base.item.transform;
        
        _startButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // Mirrors the Stop handler: the Start button changes its look only while the countdown
            // is stopped.
            if (!isStarted)
            {
                if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
                {
                    _startButton.item.mesh.texture  = null;
                    _startButton.item.mesh.color    = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _startButton.item.mesh.texture  = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
                    _startButton.item.mesh.color    = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
            }
        };
        
        _startButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (!isStarted)
            {
                isStarted = true;
                
                // Clears any co_Tick left over, so that it does not tick alongside the one setTime
                // is about to start.
                _behaviour.StopCoroutine("co_Tick");
                // If _time is zero, setTime still starts co_Tick but then clears isStarted, so
                // Start can be clicked again.
                setTime(_time, true);
            }
        };
        
        _startButton.item.mesh.texture  = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _startButton.item.mesh.color    = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        
        _startButton.text.text          = msUtility.Translate("Start");
        _startButton.text.anchor        = TextAnchor.MiddleCenter;
        
        _startButton.item.mesh.cornerMask           = 15;
        _startButton.item.mesh.cornerRadius         = 0.02f;
        _startButton.item.mesh.cornerResolution     = 20;
        
        _zHeight = vPos.z;
    }
    public void onDestroy()
    {
        // base..
        _base.onDestroy();
    }
    
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The chained assignment copies the base object's new layer to all five children.
        _hh.item.layer      =
        _mm.item.layer      =
        _ss.item.layer      =
        
        _startButton.item.layer =
        _stopButton.item.layer  = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        // The same chained assignment pushes the new transparency to all five children.
        _hh.item.transparency       =
        _mm.item.transparency       =
        _ss.item.transparency       =
        
        _startButton.item.transparency  =
        _stopButton.item.transparency   = transparency;
    }
    
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }
    
    private void update_presentation()
    {
        // Texture tiling height grows with the item's height, measured in units of
        // msUtility.CalculateHeightRow(0.0f).
        _base.item.mesh.textureSize     = new Vector2(1.0f, _base.item.size.y / msUtility.CalculateHeightRow(0.0f));
        
        // Each active digit field takes half the base height and an equal share of the width,
        // placed left to right. For example, a base width of 0.9 in hh_mm_ss gives three 0.3-wide
        // fields at x 0, 0.3 and 0.6. Fields that are switched off are not resized.
        switch (_viewMode)
        {
            case ECountdownType.hh_mm_ss:
                {
                    _hh.item.size = new Vector3(_base.item.size.x / 3.0f, _base.item.size.y / 2.0f);
                    _hh.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
                    _hh.item.mesh.scale = msUtility.CalculateScale(_hh.item.size, 0.75f);
                    _hh.item.mesh.textureSize = new Vector2(1.0f, _hh.item.size.y / msUtility.CalculateHeightRow(0.0f));
                    _hh.item.mesh.Update();
                    _hh.text.fontSize   = msUtility.CalculateFontSize(_hh.item.size, msUtility.EFontSize.medium);
                    _hh.text.Update();
                    
                    _mm.item.size = new Vector3(_base.item.size.x / 3.0f, _base.item.size.y / 2.0f);
                    _mm.item.transform.localPosition = new Vector3(_hh.item.size.x, 0.0f, -0.001f);
                    _mm.item.mesh.scale = msUtility.CalculateScale(_mm.item.size, 0.75f);
                    _mm.item.mesh.textureSize = new Vector2(1.0f, _mm.item.size.y / msUtility.CalculateHeightRow(0.0f));
                    _mm.item.mesh.Update();
                    _mm.text.fontSize   = msUtility.CalculateFontSize(_mm.item.size, msUtility.EFontSize.medium);
                    _mm.text.Update();
                    
                    _ss.item.size = new Vector3(_base.item.size.x / 3.0f, _base.item.size.y / 2.0f);
                    _ss.item.transform.localPosition = new Vector3(_mm.item.transform.localPosition.x + _mm.item.size.x, 0.0f, -0.001f);
                    _ss.item.mesh.scale = msUtility.CalculateScale(_ss.item.size, 0.75f);
                    _ss.item.mesh.textureSize = new Vector2(1.0f, _ss.item.size.y / msUtility.CalculateHeightRow(0.0f));
                    _ss.item.mesh.Update();
                    _ss.text.fontSize   = msUtility.CalculateFontSize(_ss.item.size, msUtility.EFontSize.medium);
                    _ss.text.Update();
                }
                break;
                
            case ECountdownType.mm_ss:
                {
                    _mm.item.size = new Vector3(_base.item.size.x / 2.0f, _base.item.size.y / 2.0f);
                    _mm.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
                    _mm.item.mesh.scale = msUtility.CalculateScale(_mm.item.size, 0.75f);
                    _mm.item.mesh.textureSize = new Vector2(1.0f, _mm.item.size.y / msUtility.CalculateHeightRow(0.0f));
                    _mm.item.mesh.Update();
                    _mm.text.fontSize   = msUtility.CalculateFontSize(_mm.item.size, msUtility.EFontSize.medium);
                    _mm.text.Update();
                    
                    _ss.item.size = new Vector3(_base.item.size.x / 2.0f, _base.item.size.y / 2.0f);
                    _ss.item.transform.localPosition = new Vector3(_mm.item.transform.localPosition.x + _mm.item.size.x, 0.0f, -0.001f);
                    _ss.item.mesh.scale = msUtility.CalculateScale(_ss.item.size, 0.75f);
                    _ss.item.mesh.textureSize = new Vector2(1.0f, _ss.item.size.y / msUtility.CalculateHeightRow(0.0f));
                    _ss.item.mesh.Update();
                    _ss.text.fontSize   = msUtility.CalculateFontSize(_ss.item.size, msUtility.EFontSize.medium);
                    _ss.text.Update();
                }
                break;
                
            case ECountdownType.ss:
                {
                    _ss.item.size = new Vector3(_base.item.size.x, _base.item.size.y / 2.0f);
                    _ss.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
                    _ss.item.mesh.scale = msUtility.CalculateScale(_ss.item.size, 0.75f);
                    _ss.item.mesh.textureSize = new Vector2(1.0f, _ss.item.size.y / msUtility.CalculateHeightRow(0.0f));
                    _ss.item.mesh.Update();
                    _ss.text.fontSize   = msUtility.CalculateFontSize(_ss.item.size, msUtility.EFontSize.medium);
                    _ss.text.Update();
                }
                break;
        }
        
        // start..
        {
            // Start is the base width divided by 2.3 wide and the base height divided by 8 tall,
            // centred in the left half; its y is minus half the base height minus its own height.
            // For a 2.3 by 0.8 base, that gives a 1.0 by 0.1 button at x 0.075, y -0.5.
            _startButton.item.size = new Vector3(_base.item.size.x / 2.3f, _base.item.size.y / 8.0f);
            _startButton.item.transform.localPosition = new Vector3((_base.item.size.x / 2.0f - _startButton.item.size.x) / 2.0f, -_base.item.size.y / 2.0f - _startButton.item.size.y, -0.001f);
            _startButton.text.fontSize  = msUtility.CalculateFontSize(_startButton.item.size, msUtility.EFontSize.large);
            _startButton.text.Update();
        }
        // stop..
        {
            _stopButton.item.size = _startButton.item.size;
            // Stop has the same size, shifted right by half the base width so it is centred in the
            // right half; with the numbers above, its x is 1.225.
            _stopButton.item.transform.localPosition = new Vector3(_startButton.item.transform.localPosition.x + _base.item.size.x / 2.0f, -_base.item.size.y / 2.0f - _stopButton.item.size.y, -0.001f);
            _stopButton.text.fontSize  = msUtility.CalculateFontSize(_stopButton.item.size, msUtility.EFontSize.large);
            _stopButton.text.Update();
        }
    }
    
    public void setTime(TimeSpan time, bool start)
    {
        // Hours, Minutes and Seconds are TimeSpan components, not totals, so days are dropped: 1
        // day 2 h 5 min 9 s shows 02, 05, 09. D2 pads to two digits, and fields that are switched
        // off are skipped.
        if (_hh.item.isActive)
            { _hh.text.text = time.Hours.ToString("D2"); _hh.text.Update(); }
         
        if (_mm.item.isActive)
            { _mm.text.text = time.Minutes.ToString("D2"); _mm.text.Update(); }
         
        if (_ss.item.isActive)
            { _ss.text.text = time.Seconds.ToString("D2"); _ss.text.Update(); }

        // StartCoroutine by name runs the coroutine method co_Tick on the behaviour given to
        // onAwake and passes it the time shown.
        if (start) { _behaviour.StartCoroutine("co_Tick", time); isStarted = true; }
        // A zero time ends the running state, even when start was just requested.
        if (time == TimeSpan.Zero) { isStarted = false; }
    }
}
