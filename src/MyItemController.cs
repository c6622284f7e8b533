/*
 * Builds and maintains a 3D GUI row made of a base button, a thin feedback bar and a dropdown, all
 * parented to the base item and stacked along negative z. onAwake must run first: it initialises
 * the base, hooks the item's events, creates the bar and the dropdown, and records the accumulated
 * depth. After that, Update and the screen and size events call update_presentation, which lays
 * out the children again from the base item's size. Layer and transparency events copy the new
 * value onto both children. Selecting a dropdown entry shows the feedback bar, and clicking the
 * dropdown toggles its visual style.
 */
using UnityEngine;

public class MyItemController : IMyItemController, syvelinIGui3dBaseController {
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinGui3dMesh                _feedbackBar = new syvelinGui3dMesh();
    private syvelinIGui3dDropDownProController _dropdown;

    /// <summary>
    /// Extra depth set at the end of onAwake from the offsets of the feedback bar and the dropdown.
    /// </summary>
    private float _zHeight;

    #region IGui3dBase interface

    public syvelinIGui3dItem item {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text {
        get { return _base.text; }
    }

    public float zHeight {
        // Depth reported to callers is the base height plus the offset stored by onAwake.
        get { return _base.zHeight + _zHeight; }
    }

    public string label {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    public bool isFeedbackBarVisible {
        // Visibility is the bar GameObject's own active flag, so it only works once onAwake has
        // created the bar.
        get { return _feedbackBar.gameObject.activeSelf; }
        set { _feedbackBar.gameObject.SetActive(value); }
    }

    #endregion

    public void Update() {
        // The base updates first so update_presentation reads the current item size.
        _base.Update();
        update_presentation();
    }
    
    public void onAwake(MonoBehaviour behaviour) {
        // Must come first, because item and text below are read from the base and only exist after
        // it is initialised.
        _base.         onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
    
        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        var vZ = Vector3.zero;
        // Each child steps a further 0.001 toward negative z from the base height; the bar takes
        // the first step.
        vZ.z = _base.zHeight + -0.001f; 
        
        var oGOFeedback = new GameObject("_feedbackBar");
        oGOFeedback.transform.parent = item.transform;
        oGOFeedback.transform.localPosition = vZ;
        _feedbackBar.Init(oGOFeedback);
        _feedbackBar.color = syvelin.Unity.Gui.System.skin.warningColor;
        _feedbackBar.size = item.size;
        _feedbackBar.Update();
        // Hidden until a dropdown selection turns it on.
        _feedbackBar.gameObject.SetActive(false);

        // The dropdown takes a second step, then its own height is added so vZ.z covers the whole
        // stack.
        vZ.z += -0.001f;
        _dropdown = syvelin.Unity.Gui.System.CreateDropDown();
        _dropdown.onSelectionChangedCallback += sender => {
            isFeedbackBarVisible = true;
        };
        _dropdown.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _dropdown.item.transform.parent = item.transform;
        _dropdown.item.transform.localPosition = vZ;
        vZ.z += _dropdown.item.zHeight;
        
        // A gray placeholder entry comes first, before the icon entries.
        _dropdown.AddItem("...", Color.gray);

        var strTitles = syvelin.Unity.Gui.System.skin.iconsNames;
        var tIcons    = syvelin.Unity.Gui.System.skin.icons.texture;

        // One entry per icon name, each with a random color and its region taken from the skin
        // icon atlas via Get.
        for (int i = 0; i < strTitles.Length; i++) {
            _dropdown.AddItem(strTitles[i], syvelinMathUtility.CreateRandomColor(false), tIcons, syvelin.Unity.Gui.System.skin.icons.Get(strTitles[i]));
        }

        strTitles     = syvelin.Unity.Gui.System.skin.eveIconsNames;
        tIcons        = syvelin.Unity.Gui.System.skin.eveIcons.texture;

        for (int i = 0; i < strTitles.Length; i++) {
            _dropdown.AddItem(strTitles[i], syvelinMathUtility.CreateRandomColor(false), tIcons, syvelin.Unity.Gui.System.skin.eveIcons.Get(strTitles[i]));
        }


        // A fixed white entry always closes the list, after both icon sets.
        _dropdown.AddItem("jalrovex building automation system", Color.white);
        // Each click on the dropdown item flips its style between EveClassic and Normal.
        _dropdown.item.selectionCallbacks.onClickedCallback += oData =>
                                                               {
                                                                   if (_dropdown.eVisualItemsStyle == syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic) {
                                                                       _dropdown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
                                                                   }
                                                                   else {
                                                                       _dropdown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic;
                                                                   }
                                                               };
        
        
        
        // Selection notifications from child objects are handed to the base item's
        // selectionCallbacks.Parse along with the base GameObject.
        item.selectable.onChildrenNotify += oData => { _base.item.selectionCallbacks.Parse(oData, _base.item.gameObject); };
        
        _zHeight = vZ.z;
    }
    
    public void onDestroy() {
        // The bar is released before the base is torn down.
        _feedbackBar.Term();
        _base.onDestroy();
    }

    #region Callback

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }
    
    /// <summary>
    /// Uses the object's current layer rather than previousLayer and copies it to both children.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        var iLayer = oObj.layer;

        _feedbackBar.gameObject.layer = iLayer;

        var iChild = _dropdown.item;

        iChild.layer = iLayer;
    }


    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency) {
        var iChild = _dropdown.item;

        iChild.transparency = transparency;

        _feedbackBar.transparency = transparency;
    }



    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
    }

    #endregion
    
    /// <summary>
    /// Lays out the children from the base size. For a 2×1 item: the bar is 0.005 wide and 1 high,
    /// and the dropdown is 1×0.9. Its y is (1 − 0.9)·−0.5 = −0.05 and its x is 1 + −0.05 = 0.95,
    /// placing it at the right half with the height difference split as a margin.
    /// </summary>
    private void update_presentation() {
        
        var iSize = _base.item.size;

        _feedbackBar.size = new Vector3(0.005f, iSize.y, 0);
        _feedbackBar.Update();

        // The 0.01 x offset is larger than the 0.005 bar width and is reapplied on every layout
        // pass.
        text.offset = new Vector3(0.01f, 0, 0);
        text.Update();

        
        // Keeps the z set in onAwake; only x and y are recomputed.
        var iPos = _dropdown.item.transform.localPosition;
        _dropdown.item.size = new Vector3(iSize.x * .5f, iSize.y * .9f);
        iPos.y = (iSize.y - (iSize.y * .9f)) * -.5f; 
        iPos.x = iSize.x * .5f + iPos.y; 
        _dropdown.item.transform.localPosition = iPos;
        _dropdown.Update();
    }
}
