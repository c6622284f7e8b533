/*
 * Builds a 3D bar graph on a GameObject: the MonoBehaviour creates its controller when constructed
 * and forwards Awake and OnDestroy to it. On awake the controller wraps the object's BoxCollider
 * in a base item and adds two child meshes, a text and a bar graph, placed just in front of it on
 * z. Size changes and each Update call lay the text and bar out again to the base item's size.
 * Setting value moves the bar to the position computed from value, min and max. onDestroy terms
 * the children before the base item.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public interface syvelinIGui3dBarGraphProController : syvelinIGui3dBaseController, syvelinIUpdatable
{
    syvelinIGui3dItem       item { get; }
    syvelinIGui3dMeshText   text { get; }
    float zHeight { get; }
    syvelinIGui3dMeshBarGraph   meshBarGraph { get; }
    float               min { get; set;}                    // Default : 0.0
    float               max { get; set;}                    // Default : 1.0
    float               value { get; set;}                  // Default : 0.0
}

public class syvelinGui3dBarGraphPro : MonoBehaviour {

    syvelinGui3dBarGraphProController   _controller = new syvelinGui3dBarGraphProController();
	
		//-----------------------------------------------------------------------------
    /// Manager    
	void Awake ()
	{
        // Turns off Unity's GUILayout pass for this behaviour before the controller is set up.
        useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy () 
	{
        _controller.onDestroy();
    }

    #region Interfaces
    public syvelinIGui3dBarGraphProController   syvelinController
    {
        get { 
            return _controller; 
        }
    }
    #endregion
}

/// <summary>
/// Holds the base item and the two child meshes and keeps them in step. onAwake must run before any
/// other member is used, because all three items are created there.
/// </summary>
public class syvelinGui3dBarGraphProController : syvelinIGui3dBarGraphProController {

    MonoBehaviour               _behaviour;
    syvelinGui3dItem                _baseItem;
    syvelinGui3dMeshText            _textItem;
    syvelinGui3dMeshBarGraph        _barGraphItem;
    float                       _zHeight;
    float                       _min     = 0.0f;
    float                       _value   = 0.0f;
    float                       _max     = 1.0f;

    #region syvelinIGui3dBarGraphController Interface
    public syvelinIGui3dItem    item
    {
        get { 
            return _baseItem;
        }
    }
    public syvelinIGui3dMeshText    text
    {
        get { 
            return _textItem;
        }
    }
    public float zHeight
    {
        get { 
            return _zHeight;  
        }
    }
	public void     Update ()
    {
        update_presentation ();
    }

    public syvelinIGui3dMeshBarGraph    meshBarGraph
    {
        get { return _barGraphItem; }
    }
    public float                    min
    {
        get
        {
            return _min;   
        }
        set
        {
            // Only stores the bound. The bar is not moved until value changes, the base item's
            // size changes or Update runs, since each of these reaches update_value.
            if (_min != value)
            {
                _min    = value;
            }
        }
    }
    public float                    max
    {
        get
        {
            return _max;   
        }
        set
        {
            if (_max != value)
            {
                _max    = value;
            }
        }
    }
    public float                    value
    {
        get
        {
            return _value;   
        }
        set
        {
            // Repositions the bar only when the value really changes; assigning the same value
            // does nothing.
            if (value!=_value)
            {
                _value  = value;
                update_value ();
            }
        }
    }
    #endregion
    
    #region Manager
    /// <summary>
    /// Requires a BoxCollider on the behaviour's GameObject, because the base item's Init uses it
    /// directly. The callbacks registered below are the only route by which screen, layer and size
    /// changes of the base item reach the child meshes.
    /// </summary>
    public void     onAwake (MonoBehaviour behaviour)
    {        
        _behaviour  = behaviour;
        
        GameObject oObj     = behaviour.gameObject;
        _baseItem           = new syvelinGui3dItem();
        _baseItem.Init (oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.mesh.isEmpty  = true;
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback  += onLayerChanged;        
        _baseItem.onSizeChangedCallback   += onSizeChanged;

        // Text Item
        _textItem                   = new syvelinGui3dMeshText (0);        
        _textItem.Init();
        _textItem.gameObject.name   = "_textItem";
        _textItem.color             = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent           = oObj.transform;
        // The text sits at z -0.01 and the bar at z -0.02, so both are offset toward negative z
        // from the base item and from each other.
        _textItem.gameObject.transform.localPosition    = new Vector3 (0f, 0f, -0.01f);

        _barGraphItem               = new syvelinGui3dMeshBarGraph (0);
        _barGraphItem.Init();
        _barGraphItem.gameObject.name   = "_barGraphItem";
        _barGraphItem.color             = Color.white;
        _barGraphItem.gameObject.transform.parent           = oObj.transform;
        _barGraphItem.gameObject.transform.localPosition    = new Vector3 (0f, 0f, -0.02f);

        /// Ease up
        update_presentation ();
    }
	/// <summary>
	/// Terms the child meshes first and the base item last, the reverse of the creation order.
	/// </summary>
	public void onDestroy ()
	{
        _barGraphItem.Term ();        
        _textItem.Term();
        _baseItem.Term ();
    }
    
    /// <summary>
    /// Only the text is refreshed on a screen change; its container is read again from the base
    /// item's size.
    /// </summary>
    void    onScreenChanged (float w, float h)
    {
        _textItem.containerSize         = _baseItem.size;
        _textItem.Update ();
    }
    void    onLayerChanged (GameObject oObj, int previousLayer)
    {
        // Both children follow the base object's new layer; the previous-layer argument is not
        // used.
        _barGraphItem.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
    }    
    void    onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation ();
    }
    #endregion

    #region Private
    void    update_value ()
    {
        _barGraphItem.SetPosition ( syvelinMathUtility.NormalizedValueInRange(_value, _min, _max) ); 
    }
    /// <summary>
    /// Lays the text and bar out again to the base item's size, then applies the value again. The
    /// order matters: the bar's mesh bounds used for centering are read only after the bar has been
    /// resized and updated.
    /// </summary>
    void    update_presentation ()
    {
        _textItem.containerSize                 = _baseItem.size;        
        switch (_barGraphItem.eMode)
        {
            case EBarGraphVisual.Circle :
                {
                    _textItem.anchor            = TextAnchor.LowerCenter;
                    // In Circle mode the font scales with the item width: a width of 0.5 gives the
                    // system font size times 1, and a width of 2 gives it times 4.
                    _textItem.fontSize          = syvelinGui3dSystem.fontSize * (_baseItem.size.x * 2);
                }
                break;
            default :
                {
                    _textItem.anchor            = TextAnchor.MiddleLeft;
                }
                break;
        }
        _textItem.Update ();
        
        _barGraphItem.size                      = _baseItem.size;
        _barGraphItem.Update ();
        Vector3 oBarGraphObjPos                 = _barGraphItem.gameObject.transform.localPosition;
        Bounds  oBarBounds                      = _barGraphItem.mesh.bounds;
        Vector3 oBarPos                         = _baseItem.size * 0.5f - oBarBounds.center;        
        // Centers the bar's mesh bounds on the base box, which spans 0..size.x in x and 0..-size.y
        // in y. With size (2, 1) and bounds center (1, -0.5) the offset is (0, 0); with bounds
        // center (0, 0) it is (1, -0.5).
        oBarGraphObjPos.x                       = _baseItem.size.x * 0.5f - oBarBounds.center.x;
        oBarGraphObjPos.y                       = _baseItem.size.y * -0.5f - oBarBounds.center.y;
        _barGraphItem.gameObject.transform.localPosition    = oBarGraphObjPos;

        // Applies the current value again so the bar's position matches the new layout.
        update_value ();
    }
    #endregion
}
