/*
 * Shows a value as a bar-graph mesh with a text label over an invisible, collider-backed base
 * item. The value setter normalises the value into min..max through syvelinMathUtility and passes
 * the result to the graph as its position. update_presentation resizes the text and graph to the
 * base and reapplies the value. It runs in onAwake, on every Update and on size changes. Setting
 * min or max alone moves nothing until update_value next runs.
 */
using UnityEngine;

public class syvelinGui3dBarGraphController : syvelinIGui3dBarGraphController
{
    #region Member

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinGui3dMeshBarGraph _barGraphItem;

    private float   _min;
    private float   _value;
    private float   _max        = 1f;
    #endregion

    #region Blur Accessor
    public float zHeight
    {
        get { return 0f; }
    }

    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region Accessor
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text { get { return _textItem; } }

    public syvelinIGui3dMeshBarGraph meshBarGraph { get { return _barGraphItem; } }

	public float min { get { return _min; } set { _min = value; } }
	public float max { get { return _max; } set { _max = value; } }
    public float value {
        get { return _value; }
        set {
            // Setting the same value again does nothing here. Update still reapplies the value
            // every frame through update_presentation.
            if( value != _value ) {
                _value = value;
                update_value();
            }
        }
    }

    #endregion

    #region Function
    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        // The base mesh is not drawn; the base item only supplies the collider, size and
        // callbacks.
        _baseItem.mesh.isEmpty              = true;
        _baseItem.onScreenChangedCallback   += onScreenChanged;
        _baseItem.onLayerChangedCallback    += onLayerChanged;
        _baseItem.onSizeChangedCallback     += onSizeChanged;
        
        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent        = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0,0,-0.01f);
        
        _barGraphItem = new syvelinGui3dMeshBarGraph(0);
        _barGraphItem.Init();
        _barGraphItem.color = syvelinGui3dSystem.backgroundColor;
        _barGraphItem.gameObject.transform.parent           = oObj.transform;
        // The graph sits at z -0.02, one step further along local -z than the text at -0.01.
        _barGraphItem.gameObject.transform.localPosition    = new Vector3(0,0,-0.02f);
        update_presentation();
    }

    public void onDestroy()
    {
        // The graph is terminated before the base item it is parented under.
        _barGraphItem.Term();
        _baseItem.Term();
    }

    #endregion

    #region Callbacks
    private void onScreenChanged(float w, float h)
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        int layerId = oObj.layer;
        
        _barGraphItem.gameObject.layer  = layerId;
        _textItem.gameObject.layer      = layerId;

    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    #endregion

    #region Update
    private void update_value()
    {
        _barGraphItem.SetPosition(syvelinMathUtility.NormalizedValueInRange(_value, _min, _max));
    }

    private void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;

        // In Circle mode the label sits at lower centre and the font scales with twice the width.
        // For example, a width of 0.5 keeps fontSize unchanged. Other modes use middle-left and
        // leave the font size alone.
        switch (_barGraphItem.eMode)
        {
            case EBarGraphVisual.Circle:
                _textItem.anchor    = TextAnchor.LowerCenter;
                _textItem.fontSize  = syvelinGui3dSystem.fontSize * (_baseItem.size.x * 2f);
                break;

            default:
                _textItem.anchor = TextAnchor.MiddleLeft;
                break;
        }

        
        _textItem.Update();

        // The graph takes the base size first; the value is then reapplied so the bar position
        // matches the new size.
        _barGraphItem.size = _baseItem.size;
        _barGraphItem.Update();
        update_value();
    }
    #endregion
}
