/*
 * Attaches a CheckIn node to its row view. Clicking the row opens a full-screen popup with a title
 * icon, an "add" option button and a check-in list. The popup is built fresh on each click; its
 * references are cleared when it closes, and it is destroyed on scene reload or in Destroy. The
 * option button asks the check-in view to add a user through its own UI. Node values are not
 * observed, so UpdatePresentation does nothing.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;
using static syvelin.Eden.SceneGraph.Base;
using syvelin.Unity;
using Gui = syvelin.Unity.Gui;

/// <summary>
/// restituisce solo la view della checkin sopra il chart principale
/// </summary>
public class checkInMVController : IBaseMVController
{
    /// <summary>
    /// modello del checkIn
    /// </summary>
    private CheckIn _checkInNode;
    /// <summary>
    /// eve
    /// </summary>
    private IEveClientController _eve;

    /// <summary>
    /// Gfx upPresentation
    /// </summary>
    private syvelinIGui3dEveRowCheckInProController _checkInRow;
    private syvelinIGui3dEvePopUpProController _popUpGfx;
    private syvelinIGui3dEveCheckInProController _checkInPopUp;

    private msSceneController _msSceneController;

    /// <param name="closeLayerOnBack"> close the layer of CreateCheckIn</param>
    public checkInMVController(CheckIn checkInNode, IEveClientController eve, syvelinIGui3dEveRowCheckInProController checkInRow, ResourcesManager m_resources, Icon tmpIcon, bool closeLayerOnBack = true, msSceneController msSceneController = null)
    {
        // The popup icon comes from tmpIcon, not from the node's own icons.
        _checkInNode = checkInNode;
        _eve = eve;
        _checkInRow = checkInRow;
        _tmpIcon = tmpIcon;
        _msSceneController = msSceneController;

        // Applies the current edit mode once before subscribing, so the row's timer-mode flag is
        // right immediately.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        // Reload destroys an open popup and clears the reference, so the next click builds a new
        // one.
        msSceneController.onReloadScene +=  () =>
        {
            if (_popUpGfx != null)
            {
                GameObject.Destroy(_popUpGfx.item.gameObject);
                _popUpGfx = null;
            }
        };


        // The click handler is wired only when both the row and the node exist; otherwise the row
        // does nothing on click.
        if (_checkInRow != null && _checkInNode != null)
        {
            _checkInRow.onCheckInPopUpClick += (sender =>
            {
                //Creates the new layer and checkIn
                _popUpGfx = msFactory.CreatePopUp();
                _popUpGfx.iconTexture = m_resources.GetTexture2D(_tmpIcon.srcId);
                // Sizes the popup to the camera's full world view and centres it, then changes
                // only z to -0.05.
                _popUpGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
                _popUpGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                _popUpGfx.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y, -0.05f);
                if (_tmpIcon.enableColors)
                {
                    _popUpGfx.iconColor = new Color32(_tmpIcon.color.r, _tmpIcon.color.g, _tmpIcon.color.b, _tmpIcon.color.a);
                }
                else
                    _popUpGfx.iconColor = Color.white;
                _popUpGfx.iconTextureOffset = new Vector2(_tmpIcon.textureTransform.offset[0], _tmpIcon.textureTransform.offset[1]);
                _popUpGfx.iconTextureSize = new Vector2(_tmpIcon.textureTransform.size[0], _tmpIcon.textureTransform.size[1]);

                _popUpGfx.title = _checkInNode.name;
                // The option button is shown and given an "add" icon pair, normal and selected.
                _popUpGfx.showOptionButton = true;
                //adding a textureSet for the button
                IconModel iconTxSetRowChild = new IconModel();

                Texture2D tecfrOffset = Gui.System.skin.icons.texture;
                // Each Vector4 from the skin is split into its z/w and x/y pairs, which are passed
                // to Init as separate vectors for the normal and selected states, both tinted
                // white.
                Vector4 vec2fTexSize = Gui.System.skin.icons.Get("add");
                Vector3 vec2fTexSizeSx = new Vector3(vec2fTexSize.z, vec2fTexSize.w);
                Vector3 vec2fTexSizeDx = new Vector3(vec2fTexSize.x, vec2fTexSize.y);
                Color32 src = Color.white;
                Texture2D tecfrOffsetOn = Gui.System.skin.iconsSelected.texture;
                Vector4 vec2fTexSize1 = Gui.System.skin.iconsSelected.Get("add");
                Vector3 vec2fTexSizeSx1 = new Vector3(vec2fTexSize1.z, vec2fTexSize1.w);
                Vector3 vec2fTexSizeDx1 = new Vector3(vec2fTexSize1.x, vec2fTexSize1.y);
                Color32 srcOn = Color.white;

                iconTxSetRowChild.Init(tecfrOffset, 
                        vec2fTexSizeDx,
                        vec2fTexSizeSx, 
                        src,
                        tecfrOffsetOn,
                        vec2fTexSizeDx1,
                        vec2fTexSizeSx1, 
                        srcOn,
                        EEditMode.Normal);
                //adding to the popUp
                _popUpGfx.setOptionIcon(iconTxSetRowChild);

                //Creates checkIn
                _checkInPopUp = msFactory.CreateCheckIn();
                // The list is one row height shorter and shifted down by that height, under the
                // popup's top row, with z 0.001 below the popup's.
                _checkInPopUp.item.size = new Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0));
                _checkInPopUp.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), _popUpGfx.item.transform.localPosition.z - 0.001f);
                _checkInPopUp.item.name = "_checkInPopUp";
                
                // The view starts with one user built from fixed id, name and surname values.
                CheckInUserModel user1 = new CheckInUserModel();
                user1.id = "0";
                user1.name = "Luca";
                user1.surname = "Bianchi";
                _checkInPopUp.addUser(user1);

                
                // Handlers are added to the new popup each time, so they do not pile up on an old
                // one.
                _popUpGfx.onClickOptionButton += delegate(syvelinIGui3dEvePopUpProController senderOpt)
                {
                    _checkInPopUp.addNewUserWithUI();
                };
                
                //Adding checkin to the new layer
                _popUpGfx.list.AddItem(_checkInPopUp);

                // With closeLayerOnBack false, the layer stays shown but both references are still
                // dropped.
                _popUpGfx.onClosePopUp = (syvelinIGui3dEvePopUpProController s) =>
                {
                    if (closeLayerOnBack)
                        Gui.System.HideLayerPopUp();
                    _checkInPopUp = null;
                    _popUpGfx = null;
                };
                
                // Removing before adding keeps onBuildOptions subscribed once however often the
                // popup opens. It is first attached only after the first click.
                _checkInRow.onClickComponentCallback -= new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);
                _checkInRow.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);

                // The check-in view is updated after the layer is shown.
                Gui.System.ShowLayerPopUp(_popUpGfx);
                _checkInPopUp.Update();
            }); 
        }
        
    }
    

    #region BaseMVController Members

    public IEveClientController Eve
    {
        get { return _eve; }
    }

    public string referenceID
    {
        get {
            if (_checkInNode != null)
            {
                return _checkInNode.reference;
            }
            else
                return "-1";
        }
    }

    /// <summary>
    /// The setter swaps the row without moving any subscriptions to it.
    /// </summary>
    public syvelinIGui3dEveRowCheckInProController ClimaRow
    {
        get
        {
            return _checkInRow;
        }
        set
        {
            _checkInRow = value;
        }
    }

    public syvelinIGui3dBaseController baseGfx
    {
        get { return _checkInRow; }
    }

    public CheckIn ClimaNode
    {
        get
        {
            return _checkInNode;
        }
        set
        {
            _checkInNode = value;
        }
    }

    /// <summary>
    /// An open popup is destroyed only while a node is still set.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        
        if (_checkInNode != null)
        {

            if (_popUpGfx != null)
            {
                GameObject.Destroy(_popUpGfx.item.gameObject);
                _popUpGfx = null;
            }
        }
        _eve = null;
        _checkInNode = null;
        
        _checkInRow = null;
    }

    public void UpdatePresentation()
    {
    }

    #endregion

    #region delegates

    /// <summary>
    /// Timer and EditUI put the row in timer mode, Info, Normal and Recording clear it, and any
    /// other mode leaves it unchanged.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Info:
                if (_checkInRow != null)
                    _checkInRow.isTimerMode = false;
                break;
            case EEditMode.Normal:
                if (_checkInRow != null)
                    _checkInRow.isTimerMode = false;
                break;
            case EEditMode.Recording:
                if (_checkInRow != null)
                    _checkInRow.isTimerMode = false;
                break;
            case EEditMode.Timer:
            case EEditMode.EditUI:
                if (_checkInRow != null)
                    _checkInRow.isTimerMode = true;
                break;
        }
    }

    #endregion

    //descriptions for edit mode
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.Timer:
                break;
            case EEditMode.EditUI:
                // Only EditUI creates an options controller; its remove action detaches the node
                // and refreshes the scene controller if present.
                editUIMVController options = new editUIMVController(_checkInNode, _checkInRow, true);
                options.onRemoveClicked = delegate(editUIMVController sender)
                {
                    _checkInNode.parent.RemoveChild(_checkInNode);
                    if (_msSceneController != null)
                        _msSceneController.RefreshCurrentNode();

                };
                break;
        }
    }
    private Icon _tmpIcon;

    private Color32 iconColor = Color.clear;
}
