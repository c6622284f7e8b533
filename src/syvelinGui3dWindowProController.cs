/*
 * Builds a 3D GUI window from the GameObject's box-collider item, a centred text label and a title
 * bar, stacked at decreasing local z. Child items added to it are parented below the title bar.
 * The base item's change events keep them in step with the window's layer and transparency. Size
 * and screen changes resize the label and title bar. The child list then goes to an optional
 * resize callback, so the owner can lay the children out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dWindowProController : syvelinIGui3dWindowProController, syvelinIGui3dBaseController {
    MonoBehaviour _behaviour;
    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
    syvelinIGui3dTitleBarProController _titleBar;
    float _zHeight;

    /// <summary>
    /// Optional; update_presentation invokes it only when it is set.
    /// </summary>
    syvelinGui3dWindowProResizeEvent _onResizeCallback = null;
    List<syvelinIGui3dItem> _children = new List<syvelinIGui3dItem>();
    
    //
    //
    // syvelinIGui3dWindowProController
    //
    //
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    public syvelinIGui3dTitleBarProController titleBar { get { return _titleBar; } }

    public void AddChild(syvelinIGui3dItem child) {
        
        // Duplicates are ignored. The child sits just under the title bar, offset down by the
        // bar's height at the time of adding, at _zHeight beyond the title bar's depth.
        if(!_children.Contains(child)) {
            
            child.transform.parent = _baseItem.transform;
            child.transform.localPosition = new Vector3(0.0f, -_titleBar.item.size.y, _zHeight);
            child.layer = _baseItem.layer;
            child.transparency = _baseItem.transparency;

            _children.Add(child);
        }
    }
    public void RemoveChild(syvelinIGui3dItem child) {

        if(_children.Contains(child)) {
    
            // Removal hands the child back to the GUI system root and main layer, with
            // transparency reset to zero.
            child.transform.parent = syvelin.Unity.Gui.System.transform;
            child.layer = syvelin.Unity.Gui.System.mainLayerID;
            child.transparency = 0.0f;

            _children.Remove(child);
        }
    }

    public void Update() { update_presentation(); }

    public syvelinGui3dWindowProResizeEvent onResizeCallback {
        
        get {
            return _onResizeCallback;
        }
        set {
            _onResizeCallback = value;
        }
    }

    //
    //
    // syvelinIGui3dBaseController
    //
    //
    public void onAwake(MonoBehaviour behaviour) {
       
        _behaviour = behaviour;

        GameObject oObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // Each part steps 0.001 further along negative z: the text is at -0.001 and the title bar
        // at -0.002, and _zHeight ends at -0.003 for children.
        Vector3 lPos = new Vector3(0.0f, 0.0f, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = lPos;

        lPos.z += -0.001f;

        _titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
        _titleBar.label = "Window";
        _titleBar.item.gameObject.name = "_titleBar";
        _titleBar.item.gameObject.transform.parent = oObj.transform;
        _titleBar.item.gameObject.transform.localPosition = lPos;

        lPos.z += -0.001f;

        _zHeight = lPos.z;
    }
    public void onDestroy() {

        _textItem.Term();
        _baseItem.Term();
    }

    //
    //
    // Implementation
    //
    //
    void onScreenChanged(float w, float h) { 
        update_presentation();
    }
    void onLayerChanged(GameObject oObj, int previousLayer) {

        syvelinIGui3dItem item = _titleBar.item;
        int layer = oObj.layer;

        _textItem.gameObject.layer = layer;
        item.layer = layer;

        for(int i = 0; i < _children.Count; ++i) {
            // Children are moved to the window's new layer along with the label and title bar.
            _children[i].layer = oObj.layer;
        }
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { 
        update_presentation();
    }
    void onTransparencyChanged(float transparency) {
        
        _titleBar.item.transparency = _textItem.transparency = transparency;

        for(int i = 0; i < _children.Count; ++i) {
            _children[i].transparency = transparency;
        }
    }
    void update_presentation() {

        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        Vector3 size = _baseItem.size;
        // The title bar matches the window's width but takes its height from the skin.
        size.y = syvelinGui3dSystem.skin.titelBarHeight;
        _titleBar.item.size = size;

        Vector3 lPos = _titleBar.item.transform.localPosition;
        _titleBar.item.transform.localPosition = lPos;


        // The internal child list itself is passed, letting the callback reposition or resize
        // children after the window's own parts have been updated.
        if(_onResizeCallback != null) {
            _onResizeCallback(this, _children);
        }
    }
}
