/*
 * Builds a vertical side menu that fills the camera view when shown and collapses into a narrow
 * strip, one row wide, at the left edge when hidden. Its own button item is the backdrop, with a
 * centred list and a line chart parented under it. update_presentation recomputes that layout and
 * runs on every Update and on screen or size changes, but leaves positions alone while a Show or
 * Hide clip is running. Show and Hide each add an animation clip component whose callbacks move
 * the item between the two layouts. Those callbacks clear isOnAnimation, flip _isHide and raise
 * the start and end events. SetEditMode inserts or removes an extra "Add" icon in the list
 * according to isEditable and the hidden state.
 */
using System;
using UnityEngine;

/// <summary>
/// Wraps a button controller rather than deriving from it, so item, text and zHeight are forwarded
/// to _base. onAwake must run before any other member, since it creates _list and _lines.
/// </summary>
public class syvelinGui3dEveMainListProController: syvelinIGui3dEveMainListProController, syvelinIGui3dBaseController {
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dListProController _list = null;
    private syvelinIGui3dEveIconProController _addButton = null;

    /// <summary>
    /// Both animation events are raised by Show and by Hide, with this controller as the argument.
    /// </summary>
    private syvelinGui3dEveMainListAnimationProEvent _onEndAnimation = null;
    private syvelinGui3dEveMainListAnimationProEvent _onStartAnimation = null;
    /// <summary>
    /// Raised when the "Add" icon created in SetEditMode is clicked.
    /// </summary>
    private syvelinGui3dEveMainListProEvent _onOptionClickedCallback = null;

    private bool _isEditable = false;
    private int _lastIconClicked = -1;
    
    private syvelinGui3dMeshChart _lines = null;
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];

    /// <summary>
    /// Is 0 and is never changed in this class, so zHeight equals the base height.
    /// </summary>
    private float _zHeight = 0.0f;
    private bool _isHide = false;
    /// <summary>
    /// While true, update_presentation skips its position and size block so that it does not
    /// overwrite the values the running clip is interpolating.
    /// </summary>
    private bool isOnAnimation = false;
        
    public syvelinGui3dEveMainListAnimationProEvent onEndAnimation { get { return _onEndAnimation; } set {_onEndAnimation = value; } }
    public syvelinGui3dEveMainListAnimationProEvent onStartAnimation { get { return _onStartAnimation; } set {_onStartAnimation = value; } }
    public syvelinGui3dEveMainListProEvent onOptionClickedCallback { get { return _onOptionClickedCallback; } set {_onOptionClickedCallback = value; } }

    /// <summary>
    /// Setting the flag rebuilds the add button at once rather than waiting for the next Update.
    /// </summary>
    public bool isEditable { get { return _isEditable; } set { _isEditable = value;  SetEditMode(); } }
    
    public syvelinIGui3dListProController list { get { return _list; } }
    public syvelinIGui3dItem item {get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight + _zHeight; } }
    public bool isHide { get { return _isHide; } }

    /// <summary>
    /// The setter is the single place that syncs icon highlight with the selection. It first turns
    /// every child's icon state off, then turns on each child whose iconID equals the new value;
    /// with no match, all children stay off. Every child must be an icon controller, or the foreach
    /// cast throws.
    /// </summary>
    public int lastIconClicked { get { return _lastIconClicked; } 
        set { 
            _lastIconClicked = value;
            if( _list != null && _list.children.Count > 0 ) {
                foreach( syvelinIGui3dEveIconProController item in _list.children ) {
                    item.setIconState(false);
                }
                foreach( syvelinIGui3dEveIconProController item in _list.children ) {
                    if( item.iconID == _lastIconClicked ) {
                        item.setIconState(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads _list directly, so calling it before onAwake throws.
    /// </summary>
    public int ChildCount { get { return (_list.children.Count); } }

    public string label { get { return( _base.text.text ); } set { _base.text.text = value; }}
        
    /// <summary>
    /// update_presentation runs every frame, so the layout and the add button are refreshed
    /// continuously and not only on events.
    /// </summary>
    public void Update () { 
        _base.Update();

        update_presentation();
    }
    
    public void onAwake (MonoBehaviour behaviour) {    
        _base.onAwake(behaviour);
  
        // Screen and size changes trigger a relayout, a layer change spreads to the child objects,
        // and transparency is shared with the lines.
        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        _base.item.name = "mainList";
        _base.text.text = string.Empty;
        
        _base.item.mesh.texture = null;

        _base.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
        
        };        
        
        // The backdrop starts fully transparent; Show fades the alpha from 0.5 downwards, and Hide
        // sets it to black when it ends.
        _base.item.mesh.color = new Color(0,0,0,0);
        
        _base.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        // The backdrop does not take input itself; clicks go to the list children.
        _base.item.isInteractive = false;
      
        // The list is parented to the base item so it moves and scales with it during the
        // animations.
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.transform.parent = _base.item.transform;
        _list.item.mesh.texture = null;
        _list.item.mesh.color = new Color(0,0,0,0);
        
        _list.item.name = "List";
        _list.horizontal = false;
        _list.scrollBar.item.isActive = false;
        _list.outline = false;
        _list.centerItems = true;
            
        // The chart is parented to the list item. It sits 0.01 lower in z than the list's own
        // local z and is rotated 90° about z, so the points set in update_presentation are read in
        // that rotated frame.
        _lines = new syvelinGui3dMeshChart(0);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent  = _list.item.transform;
        _lines.gameObject.transform.localPosition = new Vector3(0, 0, _list.item.transform.localPosition.z - 0.01f);
        _lines.gameObject.transform.Rotate(0,0,90);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.grey;
        
        // Both arrays have length 2, one entry per end point of the single segment drawn by
        // update_presentation.
        for( int i = 0 ; i < _linesColors.Length ; ++i ) {
            _linesColors[i] = Color.white;
            _linesPoints[i] = Vector3.zero;
        }
    }

    public void onDestroy () {
        _base.onDestroy();
    }

    private void onScreenChanged (float fW, float fH) {
        update_presentation();
    }
    
    private void onLayerChanged (GameObject oObj, int iPreviousLayer) {
        // Chained assignment gives the base item, the list and the line object all the new layer
        // of the object that raised the event.
        _base.item.layer = _list.item.layer = _lines.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }
    
    private void onTransparencyChanged (float fTransparency) {
        // The list item is not included here; only the lines and the base item take the new
        // transparency.
        _lines.transparency = _base.item.transparency = fTransparency;
    }
     
    private void update_presentation () {
        // Runs even during animations, so the add button is kept in step with _isHide on every
        // frame.
        SetEditMode();

        if(!isOnAnimation) {
               
            // Hidden layout, also the end state of Hide's clip. With row height r =
            // CalculateHeightRow(0), the width is kept and y is set so that, after scaling by r /
            // width, the strip is r wide and AppHeight − r tall. Example: r = 0.1, width 2,
            // AppHeight 1 gives size.y = 0.9 / 0.05 = 18 and scale 0.05, so the drawn size is 0.1
            // by 0.9, topped at 1 − r.
            if (_isHide) {
                _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x, 1.0f - msUtility.CalculateHeightRow(0.0f),
                                                             _base.item.transform.localPosition.z);
                Vector3 previousSize = _base.item.size;
                _base.item.size    = new Vector3(_base.item.size.x, (msScreen.AppHeight-msUtility.CalculateHeightRow(0.0f)) / ( msUtility.CalculateHeightRow(0.0f) / previousSize.x), _base.item.size.z);
                _base.item.transform.localScale = new Vector3(msUtility.CalculateHeightRow(0.0f) / _base.item.size.x, msUtility.CalculateHeightRow(0.0f) / _base.item.size.x, 1);
                _list.item.size   = _base.item.size;
                // The list lies at the base origin, 0.001 lower in z than the base's local z.
                _list.item.transform.localPosition = new Vector3(0,0, _base.item.transform.localPosition.z - 0.001f);
                
            } else {
                // Shown layout covers the full camera view width and AppHeight, anchored at the
                // view's top-left corner.
                _base.item.size    = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight, 0);
                _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x, syvelin.Unity.Gui.System.mainCamera.worldViewMax.y, _base.item.transform.localPosition.z);

                _list.item.size    = _base.item.size;
                _list.item.transform.localPosition = new Vector3(0,0, _base.item.transform.localPosition.z - 0.001f);
            }
        }
        
        // Every child takes the base width and a height of two rows; the list is then reordered to
        // stack them.
        Vector3 tmp = _base.item.size;
        for(int i = 0; i < _list.children.Count; i++) {
            syvelinIGui3dBaseController item = _list.children[i] as syvelinIGui3dBaseController;
            tmp.y = msUtility.CalculateHeightRow(0.0f)*2.0f;
            item.item.size = tmp;
        }
        
        _base.Update();
        _list.Reorder(true);
        _list.Update();

        // The segment runs from (width, 0) to (width, −height), so its length equals the base
        // height at the x given by the base width.
        _linesPoints[0].x = _base.item.size.x;
        _linesPoints[0].y = 0;
        _linesPoints[1].x = _base.item.size.x;
        _linesPoints[1].y = -_base.item.size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);

        _lines.Update();
    }
        
    public void Show() {
            
        // Does nothing when already shown. _isHide flips now, at the start, whereas Hide flips it
        // only when its clip ends.
        if( _isHide ) {
                
            // The divider line is hidden for the whole expansion and is turned back on only when a
            // Hide finishes.
            _lines.gameObject.SetActive(false);
            isOnAnimation = true;
            foreach( syvelinIGui3dEveIconProController item in _list.children ) {
                item.setIconState(false) ;
            }
            // Goes through the property setter, which clears every icon again; no child matches -1
            // unless it carries that iconID.
            lastIconClicked = -1;

            // Each call adds a new clip component to the base item's game object.
            syvelinAnimationClipEmpty  tmpClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip clip = tmpClip.syvelinAnimationClip;
            _isHide = !_isHide;
            clip.duration  = 0.25f;
            clip.easeType  = syvelinAnimatorEase.EType.OutLinear;
            // Each array holds position, scale and size in that order; the three callbacks index
            // them as 0, 1 and 2.
            clip.start     =   new Vector3[] {item.transform.position,  item.transform.localScale, item.size };
            clip.end       =   new Vector3[] {new Vector3(_base.item.transform.position.x, 1.0f, _base.item.transform.position.z) , Vector3.one, new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight, _base.item.size.x) };
            
            // Applies the pose at the clip's starting easeDelta, so the first frame matches the
            // start values before any update tick.
            clip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {
                if( _onStartAnimation != null ) {
                    _onStartAnimation(this);
                }
                _list.outline = false;
                Vector3[] start  = (Vector3[])sender.start;
                Vector3[] end    = (Vector3[])sender.end;
        
                Vector3 startPosition       = start[0]; Vector3 endPosition       = end[0];
                Vector3 startScale          = start[1]; Vector3 endScale          = end[1];
                Vector3 startSize           = start[2]; Vector3 endSize           = end[2];  
                         
                item.transform.localScale   = Vector3.Lerp(startScale      , endScale      , easeDelta );
                item.transform.localPosition= Vector3.Lerp(startPosition   , endPosition   , easeDelta );
                item.size                   = Vector3.Lerp(startSize       , endSize       , easeDelta );
                
                _list.item.size = Vector3.Lerp(startSize       , endSize       , easeDelta );
                _list.item.transform.position = Vector3.Lerp(startPosition   , endPosition   , easeDelta );
            };
            
            clip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {
                Vector3[] start  = (Vector3[])sender.start;
                Vector3[] end    = (Vector3[])sender.end;
        
                Vector3 startPosition       = start[0]; Vector3 endPosition       = end[0];
                Vector3 startScale          = start[1]; Vector3 endScale          = end[1];
                Vector3 startSize           = start[2]; Vector3 endSize           = end[2];  
                         
                item.transform.localScale   = Vector3.Lerp(startScale      , endScale      , easeDelta );
                item.transform.localPosition= Vector3.Lerp(startPosition   , endPosition   , easeDelta );
                item.size                   = Vector3.Lerp(startSize       , endSize       , easeDelta );
                
                _list.item.size = Vector3.Lerp(startSize       , endSize       , easeDelta );
                _list.item.transform.position = Vector3.Lerp(startPosition   , endPosition   , easeDelta );
                
                _base.Update();
                _list.Update();
                // The backdrop alpha falls from 0.5 at easeDelta 0 to 0 at easeDelta 0.25.
                _base.item.mesh.color = new Color(0,0,0, 0.5f - easeDelta *2);
                
            };

            clip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {
                
                Vector3[] start  = (Vector3[])sender.start;
                Vector3[] end    = (Vector3[])sender.end;
                
                Vector3 startPosition       = start[0]; Vector3 endPosition       = end[0];
                Vector3 startSize           = start[2]; Vector3 endSize           = end[2];  

                item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight, 0);
                item.transform.localPosition= Vector3.Lerp(startPosition   , endPosition   , easeDelta );
                item.size                   = Vector3.Lerp(startSize       , endSize       , easeDelta );
                
                _list.item.size = Vector3.Lerp(startSize       , endSize       , easeDelta );
                _list.item.transform.position = Vector3.Lerp(startPosition   , endPosition   , easeDelta );


                // Turns back on the child labels that Hide's start callback turned off.
                foreach( syvelinIGui3dBaseController item in _list.children ) {
                    item.text.gameObject.SetActive(true);
                }
                
                _base.Update();
                _list.Update();
                
                
                // Cleared before update_presentation so that the final call applies the shown
                // layout instead of skipping it.
                isOnAnimation = false;
                
                if( _onEndAnimation != null ) {
                    _onEndAnimation(this);
                }
                
                update_presentation();
                
            };
                
            clip.Start(0.0f);
        }
    }
    
    public void Hide() {
        // Does nothing when already hidden.
        if( !_isHide ) {
            isOnAnimation = true;
            syvelinAnimationClipEmpty  tmpClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip clip = tmpClip.syvelinAnimationClip;
            clip.duration  = 0.25f;
            clip.easeType  = syvelinAnimatorEase.EType.OutLinear;
            // If the list has children, the collapse starts from the first icon's content column:
            // the base takes that content's x position and width, which then become the clip's
            // start values.
            syvelinIGui3dEveIconProController firstItem = _list.children.Count > 0 ? _list.children[0] as syvelinIGui3dEveIconProController : null;
            Vector3 tmpPosition  = _base.item.transform.position;
            tmpPosition.x = firstItem != null ? firstItem.content.item.transform.position.x : tmpPosition.x;
            _base.item.transform.position = tmpPosition;
            
            Vector3 tmpSize = _base.item.size;
            tmpSize   = _base.item.size;
            tmpSize.x = firstItem != null ? firstItem.content.item.size.x : tmpSize.x;
            _base.item.size = tmpSize;
            clip.start     =   new Vector3[] { item.transform.position, Vector3.one, item.size };
            // The end values use the same formulas as the hidden branch of update_presentation,
            // with the first icon's width as the reference, so the last frame and the following
            // relayout agree.
            clip.end       =   new Vector3[] {    new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x, 1.0f - msUtility.CalculateHeightRow(0.0f),
                                                             _base.item.transform.localPosition.z), new Vector3(msUtility.CalculateHeightRow(0.0f)/tmpSize.x,
                                                       msUtility.CalculateHeightRow(0.0f)/tmpSize.x, 1),
                                                    new Vector3(_base.item.size.x, (msScreen.AppHeight-msUtility.CalculateHeightRow(0.0f)) / ( msUtility.CalculateHeightRow(0.0f) / tmpSize.x), _base.item.size.z) };

            clip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {
                if( _onStartAnimation != null ) {
                    _onStartAnimation(this);
                }
                // Labels are turned off as soon as the collapse begins, so only icons remain in
                // the narrow strip.
                foreach( syvelinIGui3dBaseController item in _list.children ) {
                    item.text.gameObject.SetActive(false);
                }
                
            };
            
            clip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {
                
                Vector3[] start  = (Vector3[])sender.start;
                Vector3[] end    = (Vector3[])sender.end;
        
                Vector3 startPosition             = start[0]; Vector3 endPosition             = end[0];
                Vector3 startScale                = start[1]; Vector3 endScale                = end[1];
                Vector3 startSizeAppHeight        = start[2]; Vector3 endSizeAppHeight        = end[2];   
                         
                item.transform.position  = Vector3.Lerp(startPosition    , endPosition    , easeDelta);
                item.transform.localScale= Vector3.Lerp(startScale       , endScale       , easeDelta);
                item.size                = Vector3.Lerp(startSizeAppHeight , endSizeAppHeight , easeDelta);
                
                _list.item.transform.position = Vector3.Lerp(startPosition, endPosition, easeDelta);
                _list.item.size = Vector3.Lerp(startSizeAppHeight, endSizeAppHeight, easeDelta);
                    
                _base.Update();
            };

            clip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {
                
                Vector3[] end    = (Vector3[])sender.end;
                Vector3 scale             = end[1];   
                
                // Dividing by the end scale x, which is r / width, gives the same height as the
                // hidden branch: (AppHeight − r) · width / r.
                _base.item.size = new Vector3(_base.item.size.x, (msScreen.AppHeight-msUtility.CalculateHeightRow(0.0f)) / scale.x, _base.item.size.z);
                _list.item.size = new Vector3(_base.item.size.x, (msScreen.AppHeight-msUtility.CalculateHeightRow(0.0f)) / scale.x, _base.item.size.z);
                
                _base.item.mesh.color = Color.black;
                
                _list.outline = false;
                // The border is set to white at 127 of 255 alpha, about half opacity.
                _list.border.color = new Color32(255,255,255,127);
                _list.border.Update();
                
                _list.Update();
                _base.Update();

                isOnAnimation = false;
                // Flipped after isOnAnimation is cleared and before update_presentation, so the
                // closing relayout uses the hidden layout. SetEditMode also removes the add button
                // there.
                _isHide = !_isHide;
                if( _onEndAnimation != null ) {
                    _onEndAnimation(this);
                }

                // Re-enables the divider that Show turned off.
                _lines.gameObject.SetActive(true);

                update_presentation();
            };
                
            clip.Start(0);
        }
    }
        
    /// <summary>
    /// Items go straight into the inner list; update_presentation later sets their size to full
    /// width and two rows high.
    /// </summary>
    public void AddItem (syvelinIGui3dBaseController item) { 
        _list.AddItem(item); 
    }
    
    public void RemoveAllItems(bool destroy = true) {
        _list.RemoveAllItems(destroy);
    }

    /// <summary>
    /// While editable and shown, each call destroys any existing add button and creates a new one,
    /// keeping the old label's visibility. Otherwise, any existing button is removed and destroyed.
    /// Because update_presentation calls this method, the button is rebuilt every frame in the
    /// editable, shown state.
    /// </summary>
    private void SetEditMode() {
        if(_isEditable && !_isHide) {
            bool mIsVisibled = true;
            if(_addButton != null) {
                mIsVisibled = _addButton.text.gameObject.activeSelf;
                _list.RemoveItem(_addButton, true);
                _addButton = null;
            } else {
                // Inside this branch _isHide is always false, so a first-time button's label is
                // always visible.
                mIsVisibled = !_isHide;
            }
            
            // The skin's "add" entry is a Vector4 whose (x, y) and (z, w) pairs are passed as the
            // two Vector2 arguments for both the normal and the selected texture.
            Vector4 v = syvelin.Unity.Gui.System.skin.icons.Get( "add" );
            _addButton = msFactory.CreateIcon ("_addButton", 
                                            syvelin.Unity.Gui.System.skin.icons.texture, new Vector2(v.x, v.y), new Vector2(v.z, v.w), Color.white,
                                            syvelin.Unity.Gui.System.skin.iconsSelected.texture, new Vector2(v.x, v.y), new Vector2(v.z, v.w), Color.white,
                                            -1);
            
            _addButton.isAddButton = true;
            _addButton.text.text = msUtility.Translate("Add");
            _addButton.text.Update();
            _addButton.text.gameObject.SetActive(mIsVisibled);
            _addButton.iconScale = new Vector2(0.75f, 0.75f);
            _addButton.Update();
            
            // Each new button gets a fresh click handler that raises onOptionClickedCallback with
            // this controller.
            _addButton.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                if( _onOptionClickedCallback != null ) {
                    _onOptionClickedCallback(this);   
                }
            };
            
            _list.AddItem(_addButton);
            _addButton.item.transform.localScale = Vector2.one;            
        } else if(_addButton != null) {
            _list.RemoveItem(_addButton, true);
            _addButton = null;
        }
        _list.Reorder(false);
        _list.Update();
    }
}
