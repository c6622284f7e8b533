/*
 * Builds one swipeable login entry. A black base button holds a sliding button with the entry's
 * name and image, a shade mesh and a star toggle. An EDIT button sits fixed on the base. A left
 * swipe on the slide animates it left by the edit button's width to uncover EDIT, and a right
 * swipe slides it back. isHide records which side it rests on, and isOnAnimation stops the layout
 * routine from moving the slide mid-animation. Clicks on the slide, the star and EDIT raise
 * onLogin, onFavoriteClick and onEditClicked. setData fills the slide and builds a LoginDataModel.
 */
using System;
using UnityEngine;


public class syvelinGui3dEveLoginRowProController : syvelinIGui3dEveLoginRowProController, syvelinIGui3dBaseController {
    #region Private Fields
    private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
    /// <summary>
    /// The shade mesh exists from construction but only gets its GameObject in onAwake, so it must
    /// not be used earlier.
    /// </summary>
    private syvelinGui3dMesh _shade = new syvelinGui3dMesh();
    private syvelinIGui3dButtonProController _star;
    private syvelinIGui3dButtonProController _slideItem;
    private syvelinIGui3dButtonProController _editButton;
    
    private LoginDataModel _data;
    /// <summary>
    /// Set by Show and Hide, and cleared in the clip's end callback.
    /// </summary>
    private bool isOnAnimation;
    /// <summary>
    /// Starts true: the slide begins at x 0, covering the edit button.
    /// </summary>
    private bool isHide = true;

    private string _name;
    private string _ip;
    private string _username;
    private string _password;
    private Texture2D _image;
    private Color32 _nameColor;
    private Color32 _imageColor;

    /// <summary>
    /// Tracks the slide's local z. It starts at 0 and is refreshed on every update_presentation.
    /// </summary>
    private float _zHeight;

    private syvelinGui3dEveLoginRowProEvent _onShowAnimation;
    private syvelinGui3dEveLoginRowProEvent _onHideAnimation;
    private syvelinGui3dEveLoginRowProEvent _onEditClicked;
    private syvelinGui3dEveLoginRowProEvent _onLogin;
    private syvelinGui3dEveLoginRowFavoriteProEvent _onFavoriteClick;
    #endregion

    #region Properties
    public LoginDataModel data {
        get { return _data; }
    }

    /// <summary>
    /// Returns the name last passed to setData, or null before the first call.
    /// </summary>
    public String ID {
        get { return _name; }
    }
    #endregion

    #region syvelinIGui3dEveLoginRowProController

        #region Properties
    public syvelinIGui3dItem item {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text {
        get { return _baseItem.text; }
    }

    public float zHeight {
        get { return _zHeight; }
    }
    #endregion
    /// <summary>
    /// Only redoes the layout. Unlike the loader, it does not call the base button's Update.
    /// </summary>
    public void Update() {
        update_presentation();
    }
    
    public syvelinGui3dEveLoginRowProEvent onShowAnimation {
        get { return _onShowAnimation; }
        set { _onShowAnimation = value; }
    }

    public syvelinGui3dEveLoginRowProEvent onHideAnimation {
        get { return _onHideAnimation; }
        set { _onHideAnimation = value; }
    }
    
    public syvelinGui3dEveLoginRowProEvent onEditClicked {
        get { return _onEditClicked; }
        set { _onEditClicked = value; }
    }
    
    public syvelinGui3dEveLoginRowProEvent onLogin {
        get { return _onLogin; }
        set { _onLogin = value; }
    }
    
    public syvelinGui3dEveLoginRowFavoriteProEvent onFavoriteClick {
        get { return _onFavoriteClick; }
        set { _onFavoriteClick = value; }
    }
    #endregion
    
	#region syvelinIGui3dBaseController
    public void onAwake(MonoBehaviour behaviour) {

        // The zero vector places the base item and the shade at the origin and sets the first
        // _zHeight.
        Vector3 localPos = new Vector3(0f, 0f, 0f);

        _baseItem.onAwake(behaviour);
        
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onGfxStateCallback += (sender, eState) => { };

        _baseItem.item.transform.localPosition = localPos;
        // Moves the base text 0.001 lower on z so it is layered apart from the base mesh.
        _baseItem.text.transform.localPosition = new Vector3( _baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z  - 0.001f);
        _baseItem.text.text = string.Empty;
        _baseItem.item.mesh.texture = null;
        _baseItem.item.mesh.color = Color.black;
        _baseItem.item.mesh.Update();
        _baseItem.text.Update();

        _slideItem = syvelin.Unity.Gui.System.CreateButton();
        // The slide is a child of the base item, so its x offset in update_presentation is
        // relative to the row.
        _slideItem.item.transform.parent = _baseItem.item.transform;
        _slideItem.item.name = "_slideItem";
        _slideItem.text.text = string.Empty;
        _slideItem.text.Update();
        _slideItem.onGfxStateCallback += (sender, eState) => { };
        _slideItem.item.isGesturable = true;
        _slideItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveItemLoginRow;
        // A left swipe only shows the edit button when it is hidden, and a right swipe only hides
        // it when it is shown. Show and Hide check the same flag again.
        _slideItem.item.onGestureCallback += (sender, eGesture) => {
            if (eGesture == syvelinGestureCallbacks.EGesture.Left) {
                if (isHide)
                    Show();
            } else if (eGesture == syvelinGestureCallbacks.EGesture.Right) {
                if (!isHide)
                    Hide();
            }
        };
        
        _slideItem.onClickedCallback += (sender) => {
            if (_onLogin != null) {
                _onLogin(this);
            }
        };
        
        
        // The shade is parented to the slide so it moves with it during the slide animation.
        GameObject obj = new GameObject("_shade");
        obj.transform.parent = _slideItem.item.transform;
        obj.transform.localPosition = localPos;
        _shade.Init(obj);
        _shade.texture = syvelin.Unity.Gui.System.skin.shadowCircleTexture;
        _shade.color = Color.black;
        // item.size here is the base size at awake time. update_presentation resizes the shade
        // later.
        _shade.size = item.size;
        _shade.Update();

        _star = syvelin.Unity.Gui.System.CreateButton();
        // The star is a child of the slide, so it moves along when the row slides.
        _star.item.transform.parent = _slideItem.item.transform;
        _star.item.name = "_star";
        _star.text.text = string.Empty;
        _star.text.Update();
        _star.onClickedCallback += (sender) => {
            if (_onFavoriteClick != null) {
                // Passes the star's selected state as it stands when the click callback runs.
                _onFavoriteClick(this, _star.selected);
            }
        };
        
        _star.onGfxStateCallback += (sender, eState) => {
            
            // Both states take the "starred" coordinates from the icons atlas but a different
            // texture: icons when not selected, iconsSelected when selected. Other states leave
            // the star as it is.
            if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected) {
                _star.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                Vector4 texCoords = syvelin.Unity.Gui.System.skin.icons.Get("starred");
                _star.item.mesh.textureSize = new Vector2(texCoords.x, texCoords.y);
                _star.item.mesh.textureOffset = new Vector2(texCoords.z, texCoords.w);
                _star.item.mesh.color = Color.white;
                _star.item.mesh.Update();

            } else if (eState == syvelinGui3dButtonProController.EGfxState.Selected ) {
                _star.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                Vector4 texCoords = syvelin.Unity.Gui.System.skin.icons.Get("starred");
                _star.item.mesh.textureSize = new Vector2(texCoords.x, texCoords.y);
                _star.item.mesh.textureOffset = new Vector2(texCoords.z, texCoords.w);
                _star.item.mesh.color = Color.white;
                _star.item.mesh.Update();
            }
                
        };

        _star.toggle = true;

        _editButton = syvelin.Unity.Gui.System.CreateButton();
        // The edit button hangs off the base, not the slide, so it stays fixed while the slide
        // moves away to uncover it.
        _editButton.item.transform.parent = _baseItem.item.transform;
        _editButton.item.name = "_editButton";
        _editButton.text.text = "EDIT";
        _editButton.text.Update();
        _editButton.onGfxStateCallback += (sender, eState) => {};
        _editButton.item.mesh.texture = null;
        _editButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveRedJalrovex;
        _editButton.item.mesh.Update();
        _editButton.onClickedCallback += (sender) => {
            if (_onEditClicked != null) {
                _onEditClicked(this);
            }
        };

        _zHeight = localPos.z;
    }

    public void onDestroy() {
        // Frees the shade mesh before the base button is destroyed.
        _shade.Term();
        _baseItem.onDestroy();
    }
    #endregion

    private void onScreenChanged( float w, float h ) {
        update_presentation();
    }

    private void onLayerChanged( GameObject oObj, int previousLayer ) {
        // The chained assignment puts all five objects on the layer of the object that changed.
        _star.item.layer = _editButton.item.layer = _shade.gameObject.layer = _slideItem.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
        update_presentation();
    }

    private void onTransparencyChanged( float transparency ) {
        // The chained assignment gives all five objects the same transparency.
        _star.item.transparency = _editButton.item.transparency = _shade.transparency = _slideItem.item.transparency = _baseItem.item.transparency = transparency;
    }

    private void update_presentation() {
        // While a slide animation runs, sizes and positions are left alone so the slide does not
        // snap back mid-move. The next call after the end callback applies the layout for the new
        // isHide.
        if ( !isOnAnimation) {
            _baseItem.item.mesh.Update();

            _slideItem.item.size = _baseItem.item.size;
            _slideItem.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
            _slideItem.text.anchor = TextAnchor.MiddleCenter;
            _slideItem.text.containerSize = _baseItem.item.size;
            _slideItem.item.mesh.Update();

            _shade.size = _baseItem.item.size;
            _shade.Update();

            // The star is a square a third of the slide height. For example, a height of 90 gives
            // 30 by 30.
            _star.item.size = new Vector3(_slideItem.item.size.y / 3, _slideItem.item.size.y / 3);
        
            // The edit button is a square as tall as the row.
            _editButton.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
            _editButton.item.mesh.Update();

            if (isHide == true) {
                // Objects stack by decreasing z. With the base at 0, edit sits at -0.001, the
                // slide at -0.004, the shade at -0.005 and the star at -0.006.
                _slideItem.item.transform.localPosition = new Vector3(0f, 0f, _baseItem.item.transform.localPosition.z - 0.004f);                
                _shade.gameObject.transform.localPosition = new Vector3(0f, 0f, _slideItem.item.transform.localPosition.z - 0.001f);

                if ( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.TecnoSpa)
                {
                    // With the TecnoSpa skin the star is vertically centred: a height of 90 and a
                    // star of 30 give y -30. Other skins keep it at y 0. In both cases it sits at
                    // the slide's right edge.
                    _star.item.transform.localPosition = new Vector3(_slideItem.item.size.x - _star.item.size.x, -(_baseItem.item.size.y - _star.item.size.y) / 2, _slideItem.item.transform.localPosition.z - 0.002f);
                } else {
                    _star.item.transform.localPosition = new Vector3(_slideItem.item.size.x - _star.item.size.x, 0f, _slideItem.item.transform.localPosition.z - 0.002f);
                }
                    
                _editButton.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _editButton.item.size.x, 0, _baseItem.item.transform.localPosition.z - 0.001f);
            } else {
                // In the shown state the slide is shifted left by the edit width. For a row 400 by
                // 80, the edit button is 80 by 80 at x 320 and the slide starts at x -80, leaving
                // EDIT uncovered.
                _slideItem.item.transform.localPosition = new Vector3(0 - _editButton.item.size.x, 0, _baseItem.item.transform.localPosition.z - 0.004f);
                _shade.gameObject.transform.localPosition = new Vector3(0f, 0f, _slideItem.item.transform.localPosition.z - 0.001f);

                if (syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.TecnoSpa)
                {
                    _star.item.transform.localPosition = new Vector3(_slideItem.item.size.x - _star.item.size.x, -(_baseItem.item.size.y - _star.item.size.y) / 2, _slideItem.item.transform.localPosition.z - 0.002f);
                } else {
                    _star.item.transform.localPosition = new Vector3(_slideItem.item.size.x - _star.item.size.x, 0f, _slideItem.item.transform.localPosition.z - 0.002f);
                }
                _editButton.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _editButton.item.size.x, 0, _baseItem.item.transform.localPosition.z - 0.001f);
            }
        }
        // Runs even during an animation. The clips only change x, so the z read here stays valid.
        _zHeight = _slideItem.item.transform.localPosition.z;

        // The edit label's font size is recomputed on every call, outside the animation guard.
        _editButton.text.fontSize = msUtility.CalculateFontSize(_editButton.item.size, msUtility.EFontSize.small);
        _editButton.text.Update();
        
        
    }

    /// <summary>
    /// Stores the row's fields, shows the name, colours and image on the slide, and sets the star.
    /// It then builds a new LoginDataModel each time it is called.
    /// </summary>
    public void setData(String name, String ip, String username, String password, Texture2D image, Color32 nameColor, Color32 imageColor, bool isFavorite) {
        _name = name;
        _ip = ip;
        _username = username;
        _password = password;
        _image = image;
        
        // A null image falls back to the skin's login button texture for display. The data model
        // below still gets the image argument as passed.
        if (image != null) {
            _image = image;
        } else {
            _image = syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin;
        }
        
        _nameColor = nameColor;
        _imageColor = imageColor;

        _slideItem.text.text = _name;
        _slideItem.text.color = _nameColor;
        _slideItem.item.mesh.texture = _image;
        _slideItem.item.mesh.color = _imageColor;
        _slideItem.Update();
        _star.selected = isFavorite;
        // The constructor receives password before username, unlike this method's parameter order.
        _data = new LoginDataModel(name, ip, password, username, imageColor, nameColor, image, isFavorite);
    }
    
    /// <summary>
    /// Each call adds a new syvelinAnimationClipEmpty component to the base item's GameObject.
    /// isHide is flipped before the clip starts, so gestures during the 0.05 s run already see the
    /// new state.
    /// </summary>
    private void Show() {
        if (isHide) {
            isOnAnimation = true;
            syvelinAnimationClipEmpty clip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip clipModel = clip.syvelinAnimationClip;
            isHide = !isHide;
            clipModel.duration = 0.05f;
            clipModel.easeType = syvelinAnimatorEase.EType.OutExpo;
            clipModel.start = _slideItem.item.transform.localPosition;
            // The end point is the current x minus the edit width. From x 0 with an 80-wide edit
            // button the slide ends at -80, which matches the shown layout in update_presentation.
            Vector3 endPoint = new Vector3(_slideItem.item.transform.localPosition.x - _editButton.item.size.x, _slideItem.item.transform.localPosition.y, _slideItem.item.transform.localPosition.z);            
            clipModel.end = endPoint;
            // The start callback raises onShowAnimation, then places the slide at the eased point
            // between start and end.
            clipModel.onStartCallback += (sender, easeDelta) => {
                if (_onShowAnimation != null) {
                    _onShowAnimation(this);
                }
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };

            clipModel.onUpdateCallback += (sender, easeDelta) => {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); ;
            };

            clipModel.onEndCallback += (sender, easeDelta) => {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); ;
                // Clearing the flag lets update_presentation lay out the row again.
                isOnAnimation = false;
            };
            clipModel.Start();    
        }
    }
    /// <summary>
    /// Mirrors Show but moves right by the edit width: from x -80 with an 80-wide edit button the
    /// slide returns to 0. It is public, so other code can close an open row.
    /// </summary>
    public void Hide() {
        if (!isHide) {
            isOnAnimation = true;
            syvelinAnimationClipEmpty clip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip clipModel = clip.syvelinAnimationClip;
            isHide = !isHide;
            clipModel.duration = 0.05f;
            clipModel.easeType = syvelinAnimatorEase.EType.OutExpo;
            clipModel.start = _slideItem.item.transform.localPosition;
            Vector3 endPoint = new Vector3(_slideItem.item.transform.localPosition.x + _editButton.item.size.x, _slideItem.item.transform.localPosition.y, _slideItem.item.transform.localPosition.z);
            clipModel.end = endPoint;
            clipModel.onStartCallback += (sender, easeDelta) => {
                // Raises onHideAnimation when the hide clip starts.
                if (_onHideAnimation != null) {
                    _onHideAnimation(this);
                }
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            clipModel.onUpdateCallback += (sender, easeDelta) => {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); ;
            };
            clipModel.onEndCallback += (sender, easeDelta) => {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); ;
                isOnAnimation = false;
            };
            clipModel.Start();
        }
    }
}
