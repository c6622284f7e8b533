/*
 * Builds and lays out a 3D remote-player panel. The panel has a top bar with browse, back and
 * players buttons and a bottom bar with a player button. Three overlays are created on demand: a
 * browse list, a player list with a SET button, and a player-controller screen with media buttons,
 * two sliders and a rotating tab. onAwake must run first: it wraps a base button, creates the
 * fixed bars, and wires click handlers that build an overlay and then raise the matching public
 * event. update_presentation runs every Update and on screen or size changes, recomputes all sizes
 * and positions from the base item's size, and skips any overlay whose fields are null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Parameterless callback type for the four click events this controller raises; a null value means
/// nobody is listening, and each raise site checks for that.
/// </summary>
public delegate void syvelinGui3dEveRemotePlayerProEvent();

/// <summary>
/// Implements both interfaces by composition: the panel itself is the wrapped _base button, and
/// item, text and zHeight forward to it, so none of them give useful results before onAwake has
/// handed _base its behaviour.
/// </summary>
public class syvelinGui3dEveRemotePlayerProController : syvelinIGui3dEveRemotePlayerProController, syvelinIGui3dBaseController
{

#region Attributes

    /// <summary>
    /// Top strip holding the browse, back and players buttons; update_presentation sizes it to the
    /// panel width and one row tall.
    /// </summary>
    private syvelinIGui3dButtonProController _upBar;
    /// <summary>
    /// Bottom strip, the same size as the top strip, placed so its lower edge meets the bottom edge
    /// of the panel.
    /// </summary>
    private syvelinIGui3dButtonProController _downBar;
    /// <summary>
    /// Player icon on the bottom strip; clicking it builds the controller overlay and raises
    /// onMediaControlButtonClicked.
    /// </summary>
    private syvelinIGui3dButtonProController _downBarPlayerButton;

    /// <summary>
    /// Browse and back buttons both route to CreateBrowseList and differ only in which event they
    /// raise afterwards.
    /// </summary>
    private syvelinIGui3dButtonProController _browserButton;
    private syvelinIGui3dButtonProController _browserBackButton;

    private syvelinIGui3dButtonProController _playersButton;
    /// <summary>
    /// SET button inside the player-list overlay; it exists only while _playerListBase does, and
    /// clicking it closes the overlay.
    /// </summary>
    private syvelinIGui3dButtonProController _playersButtonConfirm;

    /// <summary>
    /// Full-screen backdrop of the player-list overlay; null while the overlay is closed, and that
    /// null test is what the layout, layer and transparency passes use to skip it.
    /// </summary>
    private syvelinIGui3dButtonProController _playerListBase;


    private syvelinIGui3dListProController   _playerList;

#region Browser

    /// <summary>
    /// Backdrop for the browse list, filling the space between the two strips; null until the first
    /// browse or back click.
    /// </summary>
    private syvelinIGui3dButtonProController _browsersListBase;
    private syvelinIGui3dListProController   _browsersList;

#endregion Browser

#region PlayerController

    private syvelinIGui3dButtonProController _playerControllerBase;
    /// <summary>
    /// Optional loading overlay; when set, update_presentation parents it over whichever list is
    /// open, preferring the player list.
    /// </summary>
    private syvelinIGui3dLoaderProController _loader;

    /// <summary>
    /// The six buttons and two sliders below share one cell size computed in update_presentation,
    /// and all of them stay null until CreatePlayerController runs.
    /// </summary>
    private syvelinIGui3dButtonProController _playerControllerPlayPauseButton;
    private syvelinIGui3dButtonProController _playerControllerNextButton;
    private syvelinIGui3dButtonProController _playerControllerPreviousButton;
    private syvelinIGui3dButtonProController _playerControllerRepeatButton;
    private syvelinIGui3dButtonProController _playerControllerShuffleButton;
    private syvelinIGui3dButtonProController _playerControllerMuteButton;
    private syvelinIGui3dSliderProController _playerControllerTimingSlider;
    private syvelinIGui3dSliderProController _playerControllerVolumeSlider;
    /// <summary>
    /// Two-tab area that fills the controller space above the timing slider.
    /// </summary>
    private syvelinIGui3dTabProController    oTabbed;

#endregion PlayerController

#endregion Attributes

#region Interface.syvelinIGui3dButtonController

    /// <summary>
    /// Wrapped button that supplies this panel's own item, mesh and text; every forwarding property
    /// reads from it.
    /// </summary>
    private syvelinGui3dButtonProController    _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Tab buttons returned by oTabbed.AddTab; the list is cleared before refilling, so a rebuild
    /// does not keep stale entries.
    /// </summary>
    private List<syvelinIGui3dButtonProController> _tabs = new List<syvelinIGui3dButtonProController>();

    public syvelinIGui3dItem item {
        get { return this._base.item; }
    }

    public syvelinIGui3dMeshText text {
        get { return this._base.text; }
    }

    /// <summary>
    /// Extra depth added on top of _base.zHeight, set in onAwake to the base depth at that moment
    /// minus 0.001.
    /// </summary>
    private float _zHeight;

    /// <summary>
    /// Example: with a base zHeight of 0.01 at awake time, _zHeight becomes 0.009 and this returns
    /// 0.019 for as long as the base depth stays 0.01.
    /// </summary>
    public float zHeight {
        get { return this._base.zHeight + this._zHeight; }
    }

#endregion Interface.syvelinIGui3dButtonController

#region Interface.syvelinIGui3dEveRemotePlayerController

    /// <summary>
    /// Raised after the players button has built the player list, or cleared it if it was already
    /// open.
    /// </summary>
    private syvelinGui3dEveRemotePlayerProEvent _onPlayerButtonClicked;

    public syvelinGui3dEveRemotePlayerProEvent onPlayerButtonClicked {
        get { return this._onPlayerButtonClicked; }
        set { this._onPlayerButtonClicked = value; }
    }

    /// <summary>
    /// Raised after the back button has built the browse list, or emptied it if it already existed.
    /// </summary>
    private syvelinGui3dEveRemotePlayerProEvent _onBrowseBackButtonClicked;

    public syvelinGui3dEveRemotePlayerProEvent onBrowseBackButtonClicked {
        get { return this._onBrowseBackButtonClicked; }
        set { this._onBrowseBackButtonClicked = value; }
    }

    /// <summary>
    /// Raised after the browse button has built the browse list, or emptied it if it already
    /// existed.
    /// </summary>
    private syvelinGui3dEveRemotePlayerProEvent _onBrowseButtonClicked;

    public syvelinGui3dEveRemotePlayerProEvent onBrowseButtonClicked {
        get { return this._onBrowseButtonClicked; }
        set { this._onBrowseButtonClicked = value; }
    }

    /// <summary>
    /// Raised after the bottom player button click, whether that click built the controller overlay
    /// or found it already present.
    /// </summary>
    private syvelinGui3dEveRemotePlayerProEvent _onMediaControlButtonClicked;

    public syvelinGui3dEveRemotePlayerProEvent onMediaControlButtonClicked {
        get { return this._onMediaControlButtonClicked; }
        set { this._onMediaControlButtonClicked = value; }
    }


#endregion Interface.syvelinIGui3dEveRemotePlayerController

#region MonoBehaviour

    /// <summary>
    /// Runs the wrapped button's own update, then redoes the full layout every frame; both steps
    /// need onAwake to have run, because update_presentation dereferences the fixed bars without
    /// null checks.
    /// </summary>
    public void Update()
    {
        this._base.Update();
        this.update_presentation();

    }

#endregion MonoBehaviour

#region Interface.syvelinIGui3dBaseController

    /// <summary>
    /// Sets up the panel: hooks the base and item callbacks, styles the base, creates the fixed
    /// bars and buttons with their visual-state and click handlers, and finally records the depth
    /// offset. Every other method assumes this has run once.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        this._base.onAwake(behaviour);
        this._base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(this.onGfxState);
        this.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(this.onScreenChanged);
        this.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(this.onLayerChanged);
        this.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback (this.onSizeChanged);
        this.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
        // The base panel uses skin colour C with the background texture, while the two strips
        // below use colour B with no texture, so they stand out from the body.
        this.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        this.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        this.text.text = string.Empty;
        this.text.anchor = TextAnchor.MiddleLeft;
        this.text.Update();

        // Captures the base depth before any children exist; the value is stored into _zHeight
        // only at the end of this method.
        Vector3 ov = Vector3.zero;
        ov.z = this._base.zHeight - 0.001f;

#region upBar

        // Each child is created through the GUI system and parented under the base transform, so
        // it moves with the panel and goes away when the panel's GameObject is destroyed.
        this._upBar = syvelin.Unity.Gui.System.CreateButton();
        this._upBar.item.name = "_upBar";
        this._upBar.item.transform.parent = this._base.item.transform;
        this._upBar.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(this.onGfxState);
        this._upBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        this._upBar.item.mesh.texture = null;
        this._upBar.text.text = string.Empty;
        this._upBar.text.Update();

#endregion upBar

#region DownBar

        this._downBar = syvelin.Unity.Gui.System.CreateButton();
        this._downBar.item.name = "_downBar";
        this._downBar.item.transform.parent = this._base.item.transform;
        this._downBar.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(this.onGfxState);
        this._downBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        this._downBar.item.mesh.texture = null;
        this._downBar.text.text = string.Empty;
        this._downBar.text.Update();

        // Parented to the bottom strip, so the local position set for it in update_presentation is
        // relative to that strip.
        this._downBarPlayerButton = syvelin.Unity.Gui.System.CreateButton();
        this._downBarPlayerButton.item.name = "_downBarPlayerButton";
        this._downBarPlayerButton.item.transform.parent = this._downBar.item.transform;
        this._downBarPlayerButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {

        };

        // The Vector4 holds an atlas rect as (size x, size y, offset x, offset y). This single
        // local is captured by every icon handler below, but each handler reassigns it before
        // reading, so the shared variable never mixes icons.
        Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player");
        this._downBarPlayerButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            // The selected state switches to the selected-icon atlas and that atlas's rect for the
            // same icon name; any other state uses the normal atlas.
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("player");
                this._downBarPlayerButton.item.mesh.color = Color.white;
                this._downBarPlayerButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                this._downBarPlayerButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._downBarPlayerButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._downBarPlayerButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player");
                this._downBarPlayerButton.item.mesh.color = Color.white;
                this._downBarPlayerButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                this._downBarPlayerButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._downBarPlayerButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._downBarPlayerButton.item.mesh.Update();
            }
        };
        // The click builds the controller overlay if it is missing, then notifies any listener.
        this._downBarPlayerButton.onClickedCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController a)
        {
            this.CreatePlayerController();
            if (this._onMediaControlButtonClicked != null)
            {
                this._onMediaControlButtonClicked();
            }
        });
        // The initial look uses the normal atlas with the rect fetched just above, matching the
        // handler's non-selected branch.
        this._downBarPlayerButton.item.mesh.color = Color.white;
        this._downBarPlayerButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        this._downBarPlayerButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        this._downBarPlayerButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        this._downBarPlayerButton.text.text = string.Empty;
        this._downBarPlayerButton.text.Update();

#endregion DownBar

#region BrowseButton


        this._browserButton = syvelin.Unity.Gui.System.CreateButton();
        this._browserButton.item.name = "_browserButton";
        // Browse and back both sit on the top strip: browse at its left edge, back immediately to
        // its right.
        this._browserButton.item.transform.parent = this._upBar.item.transform;

        // Reassigned for this button's icon; earlier handlers are unaffected because they fetch
        // their own rect each time they run.
        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("search");
        this._browserButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("search");
                this._browserButton.item.mesh.color = Color.white;
                this._browserButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                this._browserButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._browserButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._browserButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("search");
                this._browserButton.item.mesh.color = Color.white;
                this._browserButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                this._browserButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._browserButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._browserButton.item.mesh.Update();
            }
        };
        // Builds the browse list the first time, or empties it on later clicks, before raising
        // onBrowseButtonClicked.
        this._browserButton.onClickedCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController a)
        {
            this.CreateBrowseList();
            if (this._onBrowseButtonClicked != null)
            {
                this._onBrowseButtonClicked();
            }
        });
        this._browserButton.item.mesh.color = Color.white;
        this._browserButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        this._browserButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        this._browserButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        this._browserButton.item.mesh.Update();
        this._browserButton.text.text = string.Empty;
        this._browserButton.text.Update();

#endregion BrowseButton

#region BrowserBackButton

        this._browserBackButton = syvelin.Unity.Gui.System.CreateButton();
        this._browserBackButton.item.name = "_browserBackButton";
        this._browserBackButton.item.transform.parent = this._upBar.item.transform;

        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
        this._browserBackButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("arrow_left");
                this._browserBackButton.item.mesh.color = Color.white;
                this._browserBackButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                this._browserBackButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._browserBackButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._browserBackButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
                this._browserBackButton.item.mesh.color = Color.white;
                this._browserBackButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                this._browserBackButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._browserBackButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._browserBackButton.item.mesh.Update();
            }
        };

        // Does the same list build-or-empty as browse but raises the back event, so listeners can
        // tell the two clicks apart only by which event fires.
        this._browserBackButton.onClickedCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController a)
        {
            this.CreateBrowseList();
            if (this._onBrowseBackButtonClicked != null)
            {
                this._onBrowseBackButtonClicked();
            }

        });
        this._browserBackButton.item.mesh.color = Color.white;
        this._browserBackButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        this._browserBackButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        this._browserBackButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        this._browserBackButton.item.mesh.Update();
        this._browserBackButton.text.text = string.Empty;
        this._browserBackButton.text.Update();
#endregion BrowserBackButton

#region PlayersButton

        // The players button is a third of the top strip's width, centred on the strip.
        this._playersButton = syvelin.Unity.Gui.System.CreateButton();
        this._playersButton.item.name = "_playersButton";
        this._playersButton.item.transform.parent = this._upBar.item.transform;

        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player");
        this._playersButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("player");
                this._playersButton.item.mesh.color = Color.white;
                this._playersButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                this._playersButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._playersButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._playersButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player");
                this._playersButton.item.mesh.color = Color.white;
                this._playersButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                this._playersButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                this._playersButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                this._playersButton.item.mesh.Update();
            }
        };
        // Opens the player list, or removes its rows if it is already open, then raises
        // onPlayerButtonClicked.
        this._playersButton.onClickedCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController a)
        {

            this.CreatePlayerList();
            if (this._onPlayerButtonClicked != null)
            {
                this._onPlayerButtonClicked();
            }

        });
        this._playersButton.item.mesh.color = Color.white;
        this._playersButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        this._playersButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        this._playersButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        this._playersButton.item.mesh.Update();
        this._playersButton.text.text = string.Empty;
        this._playersButton.text.Update();

#endregion PlayersButton


        // Stores the offset captured before the children were created; zHeight then reports the
        // base depth plus this value.
        this._zHeight = ov.z;
    }

    /// <summary>
    /// Forwards teardown to the wrapped button only.
    /// </summary>
    public void onDestroy()
    {
        this._base.onDestroy();
    }

    /// <summary>
    /// A screen change reruns the whole layout, because the overlays size themselves from the
    /// camera's world view, not from the panel.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        this.update_presentation();
    }

    /// <summary>
    /// Copies the base object's new layer onto every part that exists. The overlays are
    /// null-checked because they are built on demand and the player list is dropped when closed;
    /// the fixed bars exist for good after onAwake.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
#region Browsers

        if (this._browsersListBase != null)
        {
            // The chained assignment gives backdrop and list the same layer; rows are updated in a
            // loop because they are list children, not fields.
            this._browsersListBase.item.layer = this._browsersList.item.layer = oObj.layer;

            foreach (syvelinIGui3dBaseController oController in this._browsersList.children)
            {
                oController.item.layer = oObj.layer;
            }
            // The loader takes its layer from whichever overlay block runs last, so with both
            // lists open the player block's value remains.
            if (this._loader != null)
            {
                this._loader.item.layer = oObj.layer;
            }
        }
#endregion Browsers

#region Players

        if (this._playerListBase != null)
        {
            // The SET button is included here because it is a sibling of the list under the
            // backdrop, not one of the list's rows.
            this._playersButtonConfirm.item.layer = this._playerListBase.item.layer = this._playerList.item.layer = oObj.layer;

            foreach (syvelinIGui3dBaseController oController in this._playerList.children)
            {
                oController.item.layer = oObj.layer;
            }
            if (this._loader != null)
            {
                this._loader.item.layer = oObj.layer;
            }
        }
#endregion Players

#region PlayerController

        // A non-null controller base implies that all its buttons, sliders and oTabbed were built
        // with it in CreatePlayerController, so they are used without their own checks.
        if (this._playerControllerBase != null)
        {
            this.oTabbed.item.layer =
            this._playerControllerBase.item.layer =
            this._playerControllerVolumeSlider.item.layer =
            this._playerControllerTimingSlider.item.layer =
            this._playerControllerMuteButton.item.layer =
            this._playerControllerShuffleButton.item.layer =
            this._playerControllerRepeatButton.item.layer =
            this._playerControllerPreviousButton.item.layer =
            this._playerControllerNextButton.item.layer =
            this._playerControllerPlayPauseButton.item.layer = oObj.layer;
        }


#endregion PlayerController

        this._playersButton.item.layer =
        this._upBar.item.layer =
        this._browserBackButton.item.layer =
        this._downBarPlayerButton.item.layer =
        this._downBar.item.layer =
        this._browserButton.item.layer = oObj.layer;
    }

    /// <summary>
    /// Any size change of the base item reruns the full layout.
    /// </summary>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        this.update_presentation();
    }

    /// <summary>
    /// Mirrors onLayerChanged for transparency: each existing overlay, its rows and the loader,
    /// then the fixed bars, all take the same value.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
#region Browsers

        if (this._browsersListBase != null)
        {
            this._browsersListBase.item.transparency = transparency;
            foreach (syvelinIGui3dBaseController oController in this._browsersList.children)
            {
                oController.item.transparency = transparency;
            }
            this._browsersList.item.transparency = transparency;
            if (this._loader != null)
            {
                this._loader.item.transparency = transparency;
            }
        }
#endregion Browsers

#region Players

        if (this._playerListBase != null)
        {
            // Backdrop and list take the value together; the loop then covers each row one by one.
            this._playerListBase.item.transparency = this._playerList.item.transparency = transparency;

            foreach (syvelinIGui3dBaseController oController in this._playerList.children)
            {
                oController.item.transparency = transparency;
            }
            if (this._loader != null)
            {
                this._loader.item.transparency = transparency;
            }
        }
#endregion Players

#region PlayerController

        if (this._playerControllerBase != null)
        {
            this.oTabbed.item.transparency =
            this._playerControllerBase.item.transparency =
            this._playerControllerVolumeSlider.item.transparency =
            this._playerControllerTimingSlider.item.transparency =
            this._playerControllerMuteButton.item.transparency =
            this._playerControllerShuffleButton.item.transparency =
            this._playerControllerRepeatButton.item.transparency =
            this._playerControllerPreviousButton.item.transparency =
            this._playerControllerNextButton.item.transparency =
            this._playerControllerPlayPauseButton.item.transparency = transparency;
        }


#endregion PlayerController

        this._playersButton.item.transparency =
        this._upBar.item.transparency =
        this._browserBackButton.item.transparency =
        this._downBarPlayerButton.item.transparency =
        this._downBar.item.transparency =
        this._browserButton.item.transparency = transparency;
    }

    /// <summary>
    /// Shared handler attached to the strips and the overlay backdrops; it ignores the state, so
    /// their look does not change on selection.
    /// </summary>
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {

    }

    /// <summary>
    /// Computes all sizes and positions from the base item's size and one row height from
    /// msUtility.CalculateHeightRow(0), and sizes the overlays from the camera's world view. Local
    /// y runs negative downward: the top strip sits at 0 and the bottom strip at -(height - row).
    /// Small negative z steps place children in front of their parents. It only assigns values and
    /// creates nothing, so repeated calls with unchanged sizes give the same result.
    /// </summary>
    private void update_presentation()
    {
        // The texture's y size is the number of row heights that fit in the panel: a panel 8 units
        // tall with 1-unit rows gives (1, 8).
        this._base.item.mesh.textureSize = new Vector2(1, this._base.item.size.y / msUtility.CalculateHeightRow(0));
        this._base.item.mesh.Update();

        this._upBar.item.size = new Vector3(this._base.item.size.x, msUtility.CalculateHeightRow(0));
        this._upBar.item.transform.localPosition = new Vector3(0, 0, -0.02f);

        this._downBar.item.size = new Vector3(this._base.item.size.x, msUtility.CalculateHeightRow(0));
        // Example: a 10 x 8 base with 1-unit rows puts the bottom strip at y = -7, so it spans
        // from -7 down to -8.
        this._downBar.item.transform.localPosition = new Vector3(0, -(this._base.item.size.y - this._downBar.item.size.y), -0.02f);

        // One tenth of the strip's width; on a 10-wide panel the button is 1 x 1.
        this._downBarPlayerButton.item.size = new Vector3( this._downBar.item.size.x / 10, this._downBar.item.size.y);
        this._downBarPlayerButton.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        // The icon mesh is scaled through CalculateScale with a factor of 0.7, leaving a margin
        // inside the button; the other bar buttons use the same factor.
        this._downBarPlayerButton.item.mesh.scale = msUtility.CalculateScale(this._downBarPlayerButton.item.size, 0.7f);
        this._downBarPlayerButton.item.mesh.Update();

        this._browserButton.item.size = new Vector3( this._upBar.item.size.x / 10, this._upBar.item.size.y);
        this._browserButton.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        this._browserButton.item.mesh.scale = msUtility.CalculateScale(this._browserButton.item.size, 0.7f);
        this._browserButton.item.mesh.Update();

        this._browserBackButton.item.size = new Vector3( this._upBar.item.size.x / 10, this._upBar.item.size.y);
        // Placed one browse-button width to the right, so the two icons sit side by side at the
        // left end of the top strip.
        this._browserBackButton.item.transform.localPosition = new Vector3(this._browserButton.item.size.x, 0, -0.001f);
        this._browserBackButton.item.mesh.scale = msUtility.CalculateScale(this._browserBackButton.item.size, 0.7f);
        this._browserBackButton.item.mesh.Update();

        this._playersButton.item.size = new Vector3( this._upBar.item.size.x / 3, this._upBar.item.size.y);
        // Centred: on a 10-wide strip the button is 3.33 wide and starts at (10 - 3.33) / 2 =
        // 3.33.
        this._playersButton.item.transform.localPosition = new Vector3((this._upBar.item.size.x - this._playersButton.item.size.x) / 2, 0, -0.001f);
        this._playersButton.item.mesh.scale = msUtility.CalculateScale(this._playersButton.item.size, 0.7f);
        this._playersButton.item.mesh.Update();

#region Players

        if (this._playerListBase != null)
        {
            // The player overlay covers the whole camera view rather than the panel, is centred on
            // screen, then moved to z = -1 so it draws in front of the panel.
            this._playerListBase.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
            this._playerListBase.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            this._playerListBase.item.transform.localPosition = new Vector3(this._playerListBase.item.transform.localPosition.x, this._playerListBase.item.transform.localPosition.y, -1);
            // The SET button is the overlay width divided by 1.1 and one row tall, centred
            // horizontally on the overlay's bottom row.
            this._playersButtonConfirm.item.size = new Vector3(this._playerListBase.item.size.x / 1.1f, msUtility.CalculateHeightRow(0));
            this._playersButtonConfirm.item.transform.localPosition = new Vector3((this._playerListBase.item.size.x - this._playersButtonConfirm.item.size.x) / 2, -(this._playerListBase.item.size.y - this._playersButtonConfirm.item.size.y), -0.02f);

            // The list is as narrow as the SET button and as tall as the whole overlay; since the
            // heights match, its vertical offset works out to 0.
            this._playerList.item.size = new Vector3(this._playerListBase.item.size.x / 1.1f, this._playerListBase.item.size.y);
            this._playerList.item.transform.localPosition = new Vector3((this._playerListBase.item.size.x - this._playerList.item.size.x) / 2, -(this._playerListBase.item.size.y - this._playerList.item.size.y) / 2, -0.001f);

            // Re-lays out the rows after the list's size has changed.
            this._playerList.Reorder(false);

            // With effects on, a blurred snapshot becomes the backdrop texture when the GUI system
            // can supply one, and the backdrop is tinted white. With effects off, a plain black
            // backdrop at transparency 0.2 is used instead.
            if (msUtility.useFX)
            {
                int currentLayer;
                RenderTexture oTexture;
                Vector2 snapSize, textureSize;


                // On success the overlay's parts move to the returned layer and the backdrop draws
                // the returned render texture; on failure the earlier layer and texture stay, and
                // only the tint below changes.
                if (syvelin.Unity.Gui.System.GetBluredTextureSetting(this._playerListBase, out currentLayer, out oTexture, out snapSize, out textureSize))
                {
                    this._playersButtonConfirm.item.layer =
                    this._playerListBase.item.layer =
                    this._playerList.item.layer = currentLayer;
                    this._playerListBase.item.mesh.textureRender = oTexture;
                }
                this._playerListBase.item.mesh.color = Color.white;
            }
            else
            {

                this._playerListBase.item.mesh.color = Color.black;
                this._playerListBase.item.mesh.texture = null;

                this._playerListBase.item.mesh.transparency = 0.2f;
            }

            // Rows alternate skin colours A and B starting with A, so row 0 is A, row 1 is B and
            // row 2 is A. Each row also takes the list's layer and transparency, which brings
            // newly added rows into line.
            bool bColor = true;

            foreach (syvelinIGui3dBaseController oController in this._playerList.children)
            {
                if (bColor == true)
                {
                    oController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    oController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                }
                bColor = !bColor;

                oController.item.layer = this._playerList.item.layer;
                oController.item.transparency = this._playerList.item.transparency;
            }
        }


#endregion Players

#region Browsers

        if (this._browsersListBase != null)
        {
            // The browse list fills the panel between the two strips: a 10 x 8 panel with 1-unit
            // rows gives a 10 x 6 area starting at y = -1, just under the top strip.
            this._browsersListBase.item.size = new Vector3(this._base.item.size.x,
                                                           this._base.item.size.y - this._upBar.item.size.y - this._downBar.item.size.y);
            this._browsersListBase.item.transform.localPosition = new Vector3((this._base.item.size.x - this._browsersListBase.item.size.x) / 2,
                                                                              -(this._upBar.item.size.y), -0.002f);

            this._browsersList.item.size = new Vector3(this._browsersListBase.item.size.x,
                                                       this._browsersListBase.item.size.y);
            // Both offsets subtract a size from itself and come to 0, so the list sits at the
            // backdrop's origin.
            this._browsersList.item.transform.localPosition = new Vector3((this._browsersListBase.item.size.x - this._browsersListBase.item.size.x) / 2,
                                                                          -(this._browsersListBase.item.size.y - this._browsersListBase.item.size.y) / 2,
                                                                          -0.001f);
            // Re-lays out the rows for the new list size.
            this._browsersList.Reorder(false);

            // Same A/B colour alternation as in the player list, starting from colour A.
            bool bColor = true;
            foreach (syvelinIGui3dBaseController oController in this._browsersList.children)
            {

                if (bColor == true)
                {
                    oController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    oController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                }
                bColor = !bColor;
                oController.item.layer = this._browsersList.item.layer;
                oController.item.transparency = this._browsersList.item.transparency;
            }
        }
#endregion Browsers

#region PlayerController

        // The controller overlay also takes the full camera view, centred on screen at z = -1,
        // like the player list.
        if (this._playerControllerBase != null)
        {
            this._playerControllerBase.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
            this._playerControllerBase.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            this._playerControllerBase.item.transform.localPosition = new Vector3(this._playerControllerBase.item.transform.localPosition.x, this._playerControllerBase.item.transform.localPosition.y, -1);

            // The button cell is a fifth by a tenth of the shorter side. For a 20 x 10 view the
            // height is shorter and the cell is 2 x 1; for a 10 x 20 view the width is shorter and
            // the cell is again 2 x 1.
            Vector3 iSizeButton = new Vector3(this._playerControllerBase.item.size.x / 5, this._playerControllerBase.item.size.x / 10);

            if (this._playerControllerBase.item.size.x > this._playerControllerBase.item.size.y)
            {
                iSizeButton = new Vector3(this._playerControllerBase.item.size.y / 5, this._playerControllerBase.item.size.y / 10);
            }

            // Left margin that centres the row of five cells: a 20-wide view with 2-wide cells
            // gives (20 - 10) / 2 = 5. It is clamped at 0 so the row never starts left of the
            // overlay.
            float buf = (this._playerControllerBase.item.size.x - (iSizeButton.x * 5)) / 2;
            if (buf < 0)
            {
                buf = 0;
            }

            this._playerControllerPlayPauseButton.item.size = iSizeButton;
            this._playerControllerNextButton.item.size = iSizeButton;
            this._playerControllerPreviousButton.item.size = iSizeButton;
            this._playerControllerRepeatButton.item.size = iSizeButton;
            this._playerControllerShuffleButton.item.size = iSizeButton;
            this._playerControllerMuteButton.item.size = iSizeButton;
            this._playerControllerTimingSlider.item.size = new Vector3(this._playerControllerBase.item.size.x, iSizeButton.y);
            // The volume slider takes the width left over after the mute button, which sits to its
            // left on the bottom row.
            this._playerControllerVolumeSlider.item.size = new Vector3(this._playerControllerBase.item.size.x - _playerControllerMuteButton.item.size.x, iSizeButton.y);

            // Bottom row: with an overlay height of 10 and a cell height of 1, mute and volume
            // both sit at y = -9.
            this._playerControllerVolumeSlider.item.transform.localPosition = new Vector3(this._playerControllerMuteButton.item.size.x,
                                                                                            -(this._playerControllerBase.item.size.y - this._playerControllerVolumeSlider.item.size.y), -0.001f);
            this._playerControllerMuteButton.item.transform.localPosition = new Vector3(0, -(this._playerControllerBase.item.size.y - this._playerControllerMuteButton.item.size.y), -0.001f);

            // Five buttons share the row one cell above the bottom row (y = -8 in the example).
            // From left to right they are shuffle at buf, then previous, play/pause, next and
            // repeat, each one cell width further right.
            this._playerControllerShuffleButton.item.transform.localPosition = new Vector3(buf, this._playerControllerVolumeSlider.item.transform.localPosition.y + this._playerControllerShuffleButton.item.size.y, -0.001f);
            this._playerControllerPreviousButton.item.transform.localPosition = new Vector3(this._playerControllerShuffleButton.item.transform.localPosition.x + this._playerControllerPreviousButton.item.size.x, this._playerControllerVolumeSlider.item.transform.localPosition.y + this._playerControllerPreviousButton.item.size.y, -0.001f);
            this._playerControllerPlayPauseButton.item.transform.localPosition = new Vector3(this._playerControllerPreviousButton.item.transform.localPosition.x + this._playerControllerPlayPauseButton.item.size.x, this._playerControllerVolumeSlider.item.transform.localPosition.y + this._playerControllerPlayPauseButton.item.size.y, -0.001f);
            this._playerControllerNextButton.item.transform.localPosition = new Vector3(this._playerControllerPlayPauseButton.item.transform.localPosition.x + this._playerControllerNextButton.item.size.x, this._playerControllerVolumeSlider.item.transform.localPosition.y + this._playerControllerNextButton.item.size.y, -0.001f);
            this._playerControllerRepeatButton.item.transform.localPosition = new Vector3(this._playerControllerNextButton.item.transform.localPosition.x + this._playerControllerRepeatButton.item.size.x, this._playerControllerVolumeSlider.item.transform.localPosition.y + this._playerControllerRepeatButton.item.size.y, -0.001f);

            // The timing slider spans the full width one row above the buttons, at y = -7 in the
            // example.
            this._playerControllerTimingSlider.item.transform.localPosition = new Vector3(0, this._playerControllerPreviousButton.item.transform.localPosition.y + this._playerControllerTimingSlider.item.size.y);
            // The tab area gets the remaining height, the full height minus three rows: 10 - 3 = 7
            // in the example. Its y works out to -7 + 7 = 0, the top of the overlay.
            this.oTabbed.item.size = new Vector3(this._playerControllerBase.item.size.x, this._playerControllerBase.item.size.y - this._playerControllerVolumeSlider.item.size.y - this._playerControllerShuffleButton.item.size.y - this._playerControllerTimingSlider.item.size.y);
            this.oTabbed.item.transform.localPosition = new Vector3((this._playerControllerBase.item.size.x - this.oTabbed.item.size.x) / 2, this._playerControllerTimingSlider.item.transform.localPosition.y + this.oTabbed.item.size.y);


            // Same blur-or-black backdrop choice as for the player list; on success every
            // controller part moves to the returned layer.
            if (msUtility.useFX)
            {
                int currentLayer;
                RenderTexture oTexture;
                Vector2 snapSize, textureSize;
                if (syvelin.Unity.Gui.System.GetBluredTextureSetting(this._playerControllerBase, out currentLayer, out oTexture, out snapSize, out textureSize))
                {
                    this.oTabbed.item.layer =
                    this._playerControllerBase.item.layer =
                    this._playerControllerVolumeSlider.item.layer =
                    this._playerControllerTimingSlider.item.layer =
                    this._playerControllerMuteButton.item.layer =
                    this._playerControllerShuffleButton.item.layer =
                    this._playerControllerRepeatButton.item.layer =
                    this._playerControllerPreviousButton.item.layer =
                    this._playerControllerNextButton.item.layer =
                    this._playerControllerPlayPauseButton.item.layer = currentLayer;
                    this._playerControllerBase.item.mesh.textureRender = oTexture;
                }
                this._playerControllerBase.item.mesh.color = Color.white;
            }
            else
            {
                this._playerControllerBase.item.mesh.color = Color.black;
                this._playerControllerBase.item.mesh.texture = null;
                this._playerControllerBase.item.mesh.transparency = 0.2f;
            }

            // Refreshes the tab after its size and position have been set.
            this.oTabbed.Update();
        }
#endregion PlayerController

        // The loader covers whichever list is open, the player list first. Its z sits just in
        // front: 0.005 beyond the SET button, or 0.01 beyond the browse list. It takes the
        // backdrop's layer and transparency.
        if (this._loader != null)
        {
            if (this._playerListBase != null)
            {
                this._loader.item.transform.parent = this._playerListBase.item.transform;
                this._loader.item.size = this._playerList.item.size;
                this._loader.item.transform.localPosition = new Vector3(this._playerList.item.transform.localPosition.x, this._playerList.item.transform.localPosition.y, this._playersButtonConfirm.item.transform.localPosition.z - 0.005f);
                this._loader.item.layer = this._playerListBase.item.layer;
                this._loader.item.transparency = this._playerListBase.item.transparency;
            }
            else if (this._browsersListBase != null)
            {
                this._loader.item.transform.parent = this._browsersListBase.item.transform;
                this._loader.item.size = this._browsersList.item.size;
                this._loader.item.transform.localPosition = new Vector3(this._browsersList.item.transform.localPosition.x, this._browsersList.item.transform.localPosition.y, this._browsersList.item.transform.localPosition.z - 0.01f);
                this._loader.item.layer = this._browsersListBase.item.layer;
                this._loader.item.transparency = this._browsersListBase.item.transparency;
            }
        }
    }

    /// <summary>
    /// Appends a non-editable row with a right-arrow icon to the browse list; the call is ignored
    /// while the browse list has not been created. The icon model carries both atlas rects, so the
    /// row can swap icons on selection itself.
    /// </summary>
    public void AddItemInBrowseList(string name)
    {
        if (this._browsersListBase != null)
        {
            syvelinIGui3dEveCustomRowProController customRow = msFactory.CreateCustomRow(name);
            customRow.isTextEditable = false;
            customRow.isPassword = false;
            customRow.flag = false;
            customRow.withoutIcon = false;

            IconModel icon = new IconModel();
            icon.Icon = syvelin.Unity.Gui.System.skin.icons.texture;
            icon.IconSelected = syvelin.Unity.Gui.System.skin.iconsSelected.texture;

            Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
            icon.IconTextureSize = new Vector3(textureTransform.x, textureTransform.y);
            icon.IconTextureOffset = new Vector3(textureTransform.z, textureTransform.w);

            textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("arrow_right");
            icon.IconSelectedTextureSize = new Vector3(textureTransform.x, textureTransform.y);
            icon.IconSelectedTextureOffset = new Vector3(textureTransform.z, textureTransform.w);

            icon.IconTextureColor = Color.white;
            icon.IconSelectedTextureColor = Color.white;
            // The icon is drawn with a scale factor of 0.7, the same factor as the bar buttons.
            customRow.setComponentIcon(icon, 0.7f);

            customRow.text.text = name;
            customRow.text.Update();

            customRow.Update();

            this._browsersList.AddItem(customRow, null);
            // The relayout gives the new row its alternating colour and the list's layer and
            // transparency.
            this.update_presentation();
        }
    }

    /// <summary>
    /// Appends a row that has a flag, initially false, and no icon; the call is ignored while the
    /// player list is closed, including after SET or a backdrop click has closed it.
    /// </summary>
    public void AddItemInPlayerList(string name)
    {
        if (this._playerListBase != null)
        {
            syvelinIGui3dEveCustomRowProController customRow = msFactory.CreateCustomRow(name);
            customRow.isTextEditable = false;
            customRow.isPassword = false;
            customRow.flag = true;
            customRow.withoutIcon = true;

            customRow.setFlagValue(false);

            customRow.text.text = name;
            customRow.text.Update();

            customRow.Update();

            customRow.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value) {

            };

            this._playerList.AddItem(customRow, null);
            this.update_presentation();
        }
    }

#region Templates

    /// <summary>
    /// The first call builds the overlay; while it is open, further calls only remove all rows, so
    /// a caller can refill it through AddItemInPlayerList.
    /// </summary>
    private void CreatePlayerList()
    {
        if (this._playerListBase == null)
        {
            this._playerListBase = syvelin.Unity.Gui.System.CreateButton();
            this._playerListBase.item.name = "_playerListBase";
            this._playerListBase.item.transform.parent = this._base.item.transform;
            this._playerListBase.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(this.onGfxState);
            this._playerListBase.text.text = string.Empty;
            this._playerListBase.text.Update();
            // Clicking the backdrop closes the overlay. Destroying the backdrop's GameObject also
            // removes the list and the SET button, which are its children. Nulling the fields
            // makes every other method treat the overlay as closed, so the next call rebuilds it.
            this._playerListBase.onClickedCallback = delegate(syvelinIGui3dButtonProController a)
            {
                if (this._playerListBase != null)
                {
                    UnityEngine.Object.Destroy(this._playerListBase.item.gameObject);
                    this._playerListBase.onClickedCallback = null;

                    this._playerListBase = null;
                    this._playerList = null;
                    this._playersButtonConfirm =  null;
                }
            };
            //
            // List
            //
            this._playerList = syvelin.Unity.Gui.System.CreateList();
            // The list has a black mesh with no texture and no outline, drawn behind the rows.
            this._playerList.item.name = "_playerList";
            this._playerList.item.transform.parent = this._playerListBase.item.transform;
            this._playerList.item.mesh.texture = null;
            this._playerList.item.mesh.color = Color.black;
            this._playerList.item.mesh.Update();
            this._playerList.text.text = string.Empty;
            this._playerList.text.Update();
            this._playerList.outline = false;

            this._playersButtonConfirm = syvelin.Unity.Gui.System.CreateButton();
            this._playersButtonConfirm.item.name = "_playersButtonConfirm";
            this._playersButtonConfirm.item.transform.parent = this._playerListBase.item.transform;
            // SET closes the overlay the same way. Its own callback is cleared before its field is
            // nulled, because this field is the only route to the button here.
            this._playersButtonConfirm.onClickedCallback = delegate(syvelinIGui3dButtonProController a)
            {
                if (this._playerListBase != null)
                {
                    UnityEngine.Object.Destroy(this._playerListBase.item.gameObject);
                    this._playerListBase = null;

                    this._playerList = null;
                    this._playersButtonConfirm.onClickedCallback = null;
                    this._playersButtonConfirm = null;
                }
            };
            // Unlike the icon buttons, SET shows a text label on skin colour C.
            this._playersButtonConfirm.text.text = "SET";
            this._playersButtonConfirm.text.Update();

            this._playersButtonConfirm.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            this._playersButtonConfirm.item.mesh.texture = null;
            this._playersButtonConfirm.item.mesh.Update();

            // The selected state switches to colour B, any other state back to colour C, with no
            // texture in either case.
            this._playersButtonConfirm.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {

                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    this._playersButtonConfirm.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                    this._playersButtonConfirm.item.mesh.texture = null;
                    this._playersButtonConfirm.item.mesh.Update();
                }
                else
                {
                    this._playersButtonConfirm.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
                    this._playersButtonConfirm.item.mesh.texture = null;
                    this._playersButtonConfirm.item.mesh.Update();
                }
            };
            this.update_presentation();
        }
        else
        {
            // Overlay already open: drop the existing rows so the list can be refilled.
            this._playerList.RemoveAllItems(true);
        }
    }

    /// <summary>
    /// Builds the browse overlay inside the panel once; later browse or back clicks only empty it.
    /// </summary>
    private void CreateBrowseList()
    {
        if (this._browsersListBase == null)
        {
            this._browsersListBase = syvelin.Unity.Gui.System.CreateButton();
            this._browsersListBase.item.name = "_browsersListBase";
            this._browsersListBase.item.transform.parent = this._base.item.transform;
            this._browsersListBase.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(this.onGfxState);
            // Backdrop and list both use Color.clear, so the panel background shows through the
            // browse area.
            this._browsersListBase.item.mesh.color = Color.clear;
            this._browsersListBase.item.mesh.texture = null;
            this._browsersListBase.text.text = string.Empty;
            this._browsersListBase.text.Update();
            // Takes the panel's current layer at creation, so it draws with the rest of the panel
            // before any layer change arrives.
            this._browsersListBase.item.layer = this._base.item.layer;

            //
            // List
            //
            this._browsersList = syvelin.Unity.Gui.System.CreateList();
            this._browsersList.item.name = "_browsersList";
            this._browsersList.item.transform.parent = this._browsersListBase.item.transform;
            this._browsersList.item.mesh.texture = null;
            this._browsersList.item.mesh.color = Color.clear;
            this._browsersList.item.mesh.Update();
            this._browsersList.text.text = string.Empty;
            this._browsersList.text.Update();
            this._browsersList.outline = false;
            this._browsersList.item.layer = this._browsersListBase.item.layer;

            this.update_presentation();

        }
        else
        {
            this._browsersList.RemoveAllItems(true);
        }
    }

    /// <summary>
    /// Builds the controller overlay only once; if it already exists the call does nothing, and the
    /// click handler still raises its event.
    /// </summary>
    private void CreatePlayerController()
    {
        if (this._playerControllerBase == null)
        {
            // Parented to the panel, although update_presentation sizes it from the camera view
            // and centres it on screen.
            this._playerControllerBase = syvelin.Unity.Gui.System.CreateButton();
            this._playerControllerBase.item.transform.parent = this._base.item.transform;
            this._playerControllerBase.item.name = "_playerControllerBase";

            this._playerControllerBase.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(this.onGfxState);
            this._playerControllerBase.item.mesh.texture = null;
            this._playerControllerBase.text.text = string.Empty;
            this._playerControllerBase.item.mesh.Update();
            this._playerControllerBase.text.Update();

#region Play Pause
            this._playerControllerPlayPauseButton = syvelin.Unity.Gui.System.CreateButton();
            this._playerControllerPlayPauseButton.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerPlayPauseButton.item.name = "_playerControllerPlayPauseButton";

            this._playerControllerPlayPauseButton.text.text = string.Empty;
            this._playerControllerPlayPauseButton.item.mesh.Update();
            this._playerControllerPlayPauseButton.text.Update();
            #endregion Play Pause

#region Next
            this._playerControllerNextButton = syvelin.Unity.Gui.System.CreateButton();
            this._playerControllerNextButton.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerNextButton.item.name = "_playerControllerNextButton";

            this._playerControllerNextButton.text.text = string.Empty;
            this._playerControllerNextButton.item.mesh.Update();
            this._playerControllerNextButton.text.Update();
            #endregion Next

#region Previous
            this._playerControllerPreviousButton = syvelin.Unity.Gui.System.CreateButton();
            this._playerControllerPreviousButton.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerPreviousButton.item.name = "_playerControllerPreviousButton";

            this._playerControllerPreviousButton.text.text = string.Empty;
            this._playerControllerPreviousButton.item.mesh.Update();
            this._playerControllerPreviousButton.text.Update();
            #endregion Previous

#region Repeat
            this._playerControllerRepeatButton = syvelin.Unity.Gui.System.CreateButton();
            this._playerControllerRepeatButton.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerRepeatButton.item.name = "_playerControllerRepeatButton";

            this._playerControllerRepeatButton.text.text = string.Empty;
            this._playerControllerRepeatButton.item.mesh.Update();
            this._playerControllerRepeatButton.text.Update();
            #endregion Repeat

#region Shuffle
            this._playerControllerShuffleButton = syvelin.Unity.Gui.System.CreateButton();
            this._playerControllerShuffleButton.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerShuffleButton.item.name = "_playerControllerShuffleButton";

            this._playerControllerShuffleButton.text.text = string.Empty;
            this._playerControllerShuffleButton.item.mesh.Update();
            this._playerControllerShuffleButton.text.Update();
            #endregion shuffle

#region Mute
            this._playerControllerMuteButton = syvelin.Unity.Gui.System.CreateButton();
            this._playerControllerMuteButton.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerMuteButton.item.name = "_playerControllerMuteButton";

            this._playerControllerMuteButton.text.text = string.Empty;
            this._playerControllerMuteButton.item.mesh.Update();
            this._playerControllerMuteButton.text.Update();
            #endregion Mute

#region TimingSlider
            this._playerControllerTimingSlider = syvelin.Unity.Gui.System.CreateSlider();
            this._playerControllerTimingSlider.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerTimingSlider.item.name = "_playerControllerTimingSlider";

            this._playerControllerTimingSlider.text.text = string.Empty;
            this._playerControllerTimingSlider.item.mesh.Update();
            this._playerControllerTimingSlider.text.Update();
            #endregion TimingSlider

#region VolumeSlider
            this._playerControllerVolumeSlider = syvelin.Unity.Gui.System.CreateSlider();
            this._playerControllerVolumeSlider.item.transform.parent = this._playerControllerBase.item.transform;
            this._playerControllerVolumeSlider.item.name = "_playerControllerVolumeSlider";

            this._playerControllerVolumeSlider.text.text = string.Empty;
            this._playerControllerVolumeSlider.item.mesh.Update();
            this._playerControllerVolumeSlider.text.Update();
            #endregion volumeSlider

#region Tab
            // Two card buttons whose look and placement are driven by the tab's interaction
            // callbacks.
            syvelinIGui3dButtonProController oItem1;
            syvelinIGui3dButtonProController oItem2;

            this.oTabbed = syvelin.Unity.Gui.System.CreateTab();
            this.oTabbed.item.name = "oTabbed";
            this.oTabbed.item.transform.parent = this._playerControllerBase.item.transform;
            this.oTabbed.mode = syvelinGui3dTabProController.EMode.Rotate;
            this.oTabbed.item.mesh.color = Color.blue;

            this._tabs.Clear();
            // Adds two tabs labelled "0" and "1".
            for (int i = 0; i < 2; i++)
            {
                this._tabs.Add(this.oTabbed.AddTab(i.ToString()));
            }


            // Each card is placed at the tab's world position, moved -0.005 along its local z and
            // sized to the tab's visible area, and only then parented. Unity keeps world position
            // when transform.parent is set, so the offset survives the parenting.
            oItem1 = syvelin.Unity.Gui.System.CreateButton();
            oItem1.item.transform.position = this.oTabbed.item.transform.position;
            oItem1.item.transform.Translate(0, 0, -0.005f);
            oItem1.item.size = this.oTabbed.visibleSize;

            oItem2 = syvelin.Unity.Gui.System.CreateButton();
            oItem2.item.transform.position = this.oTabbed.item.transform.position;
            oItem2.item.transform.Translate(0, 0, -0.005f);
            oItem2.item.size = this.oTabbed.visibleSize;

            oItem1.item.transform.parent = this.oTabbed.item.transform;
            oItem2.item.transform.parent = this.oTabbed.item.transform;

            // Logs the current tab id on each change.
            this.oTabbed.onChangedCallback += delegate(syvelinIGui3dTabProController sender)
            {
                syvelin.Console.WriteLine("Current Tab: " + sender.currentID.ToString());
            };

            // The arrays are indexed 0 and 1 for the two cards. An index of -1 deactivates that
            // card, the delta becomes its transparency and the position becomes its world x.
            // Translation and rotation use a zero duration, so the cards follow the interaction at
            // once.
            this.oTabbed.onInteractStartCallback += delegate(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
            {
                GameObject oGameObject = oItem1.item.gameObject;
                // The label and the GameObject name both read "C " plus the tab index, for example
                // "C 1" for index 1.
                string label = "C " + indices[0].ToString();
                oItem1.label = label;
                oGameObject.name = label;
                oItem1.item.isActive = (indices[0] != -1) ? true : false;
                oItem1.item.transparency = deltas[0];

                GameObject oGameObject2 = oItem2.item.gameObject;
                label = "C " + indices[1].ToString();
                oItem2.label = label;
                oGameObject2.name = label;
                oItem2.item.isActive = (indices[1] != -1) ? true : false;
                oItem2.item.transparency = deltas[1];

                Vector3 np = oItem1.item.transform.position;
                np.x = positions[0];
                oItem1.item.TranslateInTime(np, 0);
                oItem1.item.RotateInTime(rotations[0], 0);

                np = oItem1.item.transform.position;
                np.x = positions[1];
                oItem2.item.TranslateInTime(np, 0);
                oItem2.item.RotateInTime(rotations[1], 0);
            };

            // Same immediate update as at interaction start, repeated while the interaction
            // continues.
            this.oTabbed.onInteractCallback += delegate(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
            {
                GameObject oGameObject = oItem1.item.gameObject;
                string label = "C " + indices[0].ToString();
                oItem1.label = label;
                oGameObject.name = label;
                oItem1.item.isActive = (indices[0] != -1) ? true : false;
                oItem1.item.transparency = deltas[0];

                GameObject oGameObject2 = oItem2.item.gameObject;
                label = "C " + indices[1].ToString();
                oItem2.label = label;
                oGameObject2.name = label;
                oItem2.item.isActive = (indices[1] != -1) ? true : false;
                oItem2.item.transparency = deltas[1];

                Vector3 np = oItem1.item.transform.position;
                np.x = positions[0];
                oItem1.item.TranslateInTime(np, 0);
                oItem1.item.RotateInTime(rotations[0], 0);

                np = oItem2.item.transform.position;
                np.x = positions[1];
                oItem2.item.TranslateInTime(np, 0);
                oItem2.item.RotateInTime(rotations[1], 0);
            };

            // On release the cards settle. Active cards move and rotate to their targets with a
            // duration of 0.5, while inactive ones are set there directly, so they are already in
            // place when next shown.
            this.oTabbed.onInteractEndCallback += delegate(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
            {
                GameObject oGameObject = oItem1.item.gameObject;
                string label = "C " + indices[0].ToString();
                oItem1.label = label;
                oGameObject.name = label;
                oItem1.item.isActive = (indices[0] != -1) ? true : false;
                oItem1.item.transparency = deltas[0];

                GameObject oGameObject2 = oItem2.item.gameObject;
                label = "C " + indices[1].ToString();
                oItem2.label = label;
                oGameObject2.name = label;
                oItem2.item.isActive = (indices[1] != -1) ? true : false;
                oItem2.item.transparency = deltas[1];

                Vector3 np = oItem1.item.transform.position;

                if (oItem1.item.isActive)
                {
                    np.x = positions[0];
                    oItem1.item.TranslateInTime(np, 0.5f);
                    oItem1.item.RotateInTime(rotations[0], 0.5f);
                }
                else
                {
                    np.x = positions[0];
                    oItem1.item.transform.position = np;
                    oItem1.item.transform.rotation = rotations[0];
                }

                np = oItem2.item.transform.position;

                if (oItem2.item.isActive)
                {
                    np.x = positions[1];
                    oItem2.item.TranslateInTime(np, 0.5f);
                    oItem2.item.RotateInTime(rotations[1], 0.5f);
                }
                else
                {
                    np.x = positions[1];
                    oItem2.item.transform.position = np;
                    oItem2.item.transform.rotation = rotations[1];
                }
            };

            // Starts the tab at id 3, refreshes it, then shows it.
            this.oTabbed.currentID = 3;
            this.oTabbed.Update();
            this.oTabbed.item.Show(true, true, 0, true);

#endregion Tab
            // Lays out the new controls at once rather than waiting for the next Update.
            this.update_presentation();
        }
    }

#endregion Templates

#endregion Interface.syvelinIGui3dBaseController
}
