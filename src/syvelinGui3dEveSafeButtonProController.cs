/*
 * Builds an invisible overlay button that forwards clicks to a logout callback in Normal mode. In
 * Reload mode it instead covers its area with a dark translucent or blurred backing and shows a
 * spinning loader. onAwake wires the base button and creates the loader as a child.
 * update_presentation, run by Update and by screen or size changes, lays out the loader and
 * applies the current mode.
 */
using UnityEngine;

public delegate void syvelinGui3dEveSafeButtonProControllerEvent (syvelinIGui3dEveSafeButtonProController sender);

public interface syvelinIGui3dEveSafeButtonProController : syvelinIGui3dBaseController
{
    bool haveBlur{get ;set ;}
    syvelinGui3dEveSafeButtonProControllerEvent onLogoutCallback {get ;set ;}
    ESafeButtonMode mode{get ;set ;}
}

public class syvelinGui3dEveSafeButtonProController : syvelinIGui3dEveSafeButtonProController
{	
	#region Data	
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	private syvelinIGui3dLoaderProController _loader = null;	
	
    private float _zHeight = 0;

	/// <summary>
	/// Setting mode only stores the value, so Update, or a screen or size change, must run before
	/// the new look appears.
	/// </summary>
	private ESafeButtonMode _mode = ESafeButtonMode.Normal;
    private bool _haveBlur = false;

	private syvelinGui3dEveSafeButtonProControllerEvent _onLogoutCallback;
	#endregion

	#region ISafeButton Methods / Properties		
    public syvelinIGui3dItem item { get { return _base.item; } }	
    public syvelinIGui3dMeshText text { get { return _base.text; } }	
    /// <summary>
    /// For example, if the base zHeight is 0 at awake, _zHeight becomes -0.001 and this returns
    /// -0.001.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }
    public string label { get { return _base.text.text; } set { _base.text.text = value; } }
	public void Update ()	
	{	
		_base.Update();
		update_presentation();
	}	
	
	public bool haveBlur 
	{
		get { return _haveBlur; }
		set { _haveBlur = value; }
	}

	public syvelinGui3dEveSafeButtonProControllerEvent onLogoutCallback
	{
		get { return _onLogoutCallback; }
		set { _onLogoutCallback = value; }
	}

    public ESafeButtonMode mode { get { return _mode; }	set	{ _mode = value; } }                    

	public void onAwake (MonoBehaviour behaviour)	
	{	
		_base.onAwake (behaviour);		
		_base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent (onGfxState);
        // The mesh starts empty, clear and untextured, which matches the Normal-mode look set by
        // update_presentation.
        _base.item.mesh.color = Color.clear;
        _base.item.mesh.texture = null;
        _base.item.mesh.isEmpty = true;
		_base.item.mesh.Update ();		
		item.onScreenChangedCallback += new syvelinOnScreenChangedCallback (onScreenChanged);
		item.onLayerChangedCallback += new syvelinOnLayerChangedCallback (onLayerChanged);
		item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
		item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
		// Clicks reach the logout callback only in Normal mode; in Reload mode they are ignored.
		_base.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if(_mode == ESafeButtonMode.Normal)
			{
				if(_onLogoutCallback != null)
					_onLogoutCallback(this);
			}
		};		
		text.anchor = TextAnchor.MiddleCenter;
		text.text = string.Empty;		
		text.Update ();				
		
        Vector3 buttonTextDisplaySize = Vector3.zero;
		// The base zHeight is read at awake time, and the result is kept in _zHeight at the end of
		// onAwake.
		buttonTextDisplaySize.z = _base.zHeight + (-0.001f);
        
		_loader = syvelin.Unity.Gui.System.CreateLoader ();
		_loader.item.transform.parent = _base.item.transform;
		_loader.color = Color.white;
        _loader.speed = 360;
		_loader.item.transform.localPosition = new Vector3 (0, 0, (-0.004f));		
		_loader.item.isInteractive = false;		
		_loader.Update ();
		// The loader is created hidden and non-interactive; it is shown only while the mode is
		// Reload.
		_loader.item.isActive = false;
        _zHeight = buttonTextDisplaySize.z;
	}	
	
	public void onDestroy ()
	{
		_base.onDestroy ();
	}
	#endregion	
	
	#region Implementation
	void onScreenChanged (float w, float h)
	{
		update_presentation ();
	}
	
	void onLayerChanged (GameObject oObj, int previousLayer)
	{		
	}
	
	void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
    
	void onTransparencyChanged (float transparency)
	{
	}

    void onGfxState (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }		

    void update_presentation()
    {
		// The loader gets half the button size and is centred on it. For example, a 200x100 button
		// gives a 100x50 loader at (50, -25, -0.002).
		_loader.item.size = new Vector3 (_base.item.size.x / 2, _base.item.size.y / 2);
        _loader.item.transform.localPosition = new Vector3(( _base.item.size.x - _loader.item.size.x) / 2, -(_base.item.size.y - _loader.item.size.y) / 2, -0.002f);

		switch (_mode) 
		{
		case ESafeButtonMode.Normal:

                // Normal mode restores the invisible empty mesh and hides the loader.
                _base.item.mesh.isEmpty = true;
                _base.item.mesh.color = Color.clear;
                _base.item.mesh.texture = null;
				_base.item.mesh.Update();

				_loader.item.isActive = false;

				break;
		
		case ESafeButtonMode.Reload:
                _base.item.mesh.isEmpty = false;

                // With blur, the loader is shown and setBlur styles the backing. Without blur, the
                // backing is black at 0.4 transparency.
                if (_haveBlur)
                {
                    _base.item.mesh.texture = null;
                    _base.item.transparency = 0;
                    _base.item.mesh.Update();
                    _loader.item.isActive = true;

                    setBlur();
                }
                else
                {
                    _base.item.mesh.texture = null;
                    _base.item.mesh.color = Color.black;
                    _base.item.transparency = 0.4f;
                    _base.item.mesh.Update();
					_loader.item.isActive = true;
                }
                break;

		}		
    }	

    void setBlur()
    {
        // Without FX enabled, this falls back to the same black backing at 0.4 transparency used
        // when no blur is wanted.
        if (msUtility.useFX)
        {
			int blurLayer = 0;
			RenderTexture blurTexture = null;
			Vector2 blurTextureOffset = Vector2.zero;
			Vector2 blurTextureSize = Vector2.zero;
			// Only when the system supplies blur settings do the button and loader move to the
			// blur layer and the mesh map the blurred render texture; the white mesh and black
			// text below are set either way.
			if(syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out blurLayer, out blurTexture, out blurTextureOffset, out blurTextureSize))
			{
				_base.item.layer = blurLayer;
				_base.item.mesh.textureRender = blurTexture;
				_base.item.mesh.textureOffset = blurTextureOffset;
				_base.item.mesh.textureSize = blurTextureSize;
				_loader.item.layer = blurLayer;
			}

			_base.item.mesh.color = Color.white;

			_base.text.color = Color.black;
			_base.text.Update();
        }
        else
        {
            _base.item.mesh.texture = null;
            _base.item.mesh.color = new Color(0, 0, 0);
            _base.item.transparency = 0.4f;
            _base.item.mesh.Update();
			_base.text.Update();
        }
    }    
	#endregion
}
