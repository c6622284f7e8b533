/*
 * Builds a bar: a dark translucent base item, centred read-only text, and left, center and right
 * buttons parented to it. update_presentation sizes the text and lays out the buttons. It runs
 * every Update and again from the base item's screen-change and size-change callbacks. Layer
 * changes on the base object are copied to all children. onAwake must run before any accessor,
 * because it creates every part.
 */
using UnityEngine;

public class syvelinGui3dBarController : syvelinIGui3dBarController
{
    #region Member

    MonoBehaviour _behaviour;

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

    private syvelinIGui3dButtonController _leftButton;
    private syvelinIGui3dButtonController _centerButton;
    private syvelinIGui3dButtonController _rightButton;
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

    public syvelinIGui3dButtonController left { get { return _leftButton; } }
    public syvelinIGui3dButtonController center { get { return _centerButton; } }
    public syvelinIGui3dButtonController right { get { return _rightButton; } }
    #endregion

    #region Function
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject oObj = _behaviour.gameObject;
        Vector3 vPos = new Vector3(0, 0, -0.01f);

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback   += onScreenChanged;
        _baseItem.onLayerChangedCallback    += onLayerChanged;
        _baseItem.onSizeChangedCallback     += onSizeChanged;
        // The base mesh is black at 0.9 alpha. mesh.Update applies the colour right away.
        _baseItem.mesh.color                = new Color(0f, 0f, 0f, 0.9f);
        _baseItem.mesh.Update();
        
        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.editable          = false;
        _textItem.color             = syvelinGui3dSystem.fontColor;
        _textItem.anchor            = TextAnchor.MiddleCenter;
        _textItem.gameObject.transform.parent           = oObj.transform;
        _textItem.gameObject.transform.localPosition    = vPos;
        // The text sits at z -0.01, and vPos then moves to -0.02 so the buttons lie one step
        // further along local -z than the text.
        vPos.z                                          -= 0.01f;

        _leftButton                             = syvelinGui3dSystem.Create3dButton().syvelinController;
        // The side buttons are scaled to half, and the center button below to 1.5 times, of
        // whatever scale Create3dButton gave them.
        _leftButton.item.mesh.scale             *= 0.5f;
        _leftButton.item.transform.parent       = oObj.transform;
        _leftButton.item.transform.localPosition = vPos;
        
        _centerButton                           = syvelinGui3dSystem.Create3dButton().syvelinController;
        _centerButton.item.mesh.scale           *= 1.5f;
        _centerButton.item.transform.parent     = oObj.transform;
        _centerButton.item.transform.localPosition = vPos;

        _rightButton                            = syvelinGui3dSystem.Create3dButton().syvelinController;
        _rightButton.item.mesh.scale            *= 0.5f;
        _rightButton.item.transform.parent      = oObj.transform;
        _rightButton.item.transform.localPosition = vPos;
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }
    #endregion

    #region Callbacks
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the bar's new layer to all three buttons and the text, so a layer-culled camera draws
    /// the whole bar together.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        int layerId = oObj.layer;
        
        _rightButton.item.layer     = layerId;
        _centerButton.item.layer    = layerId;
        _leftButton.item.layer      = layerId;
        _textItem.gameObject.layer  = layerId;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    #endregion

    #region Update

    /// <summary>
    /// Each button becomes a square as tall as the bar. Left sits at x 0, center at half the width
    /// minus half the size, right at the width minus the size. For example, a 2 by 0.2 bar puts
    /// them at 0, 0.9 and 1.8.
    /// </summary>
    private void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        float size = _baseItem.size.y;
        
        // The z of the left button's local position, -0.02 from onAwake, is reused for all three
        // buttons; only x and y are rewritten.
        Vector3 vPos    = _leftButton.item.transform.localPosition;
        _leftButton.item.size   = new Vector3(size, size, 0f);
        vPos.x                  = 0f;
        vPos.y                  = 0f;
        _leftButton.item.transform.localPosition = vPos;

        _centerButton.item.size = new Vector3(size, size, 0f);
        vPos.x = _baseItem.size.x * 0.5f - size * 0.5f;
        _centerButton.item.transform.localPosition = vPos;

        _rightButton.item.size = new Vector3(size, size, 0f);
        vPos.x = _baseItem.size.x - size;
        _rightButton.item.transform.localPosition = vPos;
    }
    #endregion
}
