/*
 * Connects a remote-control scene node to its row graphics. The constructor stores the node,
 * client, resources, pop-up icon and model, applies the current edit mode, and subscribes to
 * edit-mode changes. When both the node and the row graphics exist, it also subscribes to the
 * row's click and pop-up events.
 */
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable InconsistentNaming

public partial class remoteControlMVController : IBaseMVController
{
    #region Scene nodes / members

    private syvelin.Eden.SceneGraph.RemoteControl _remoteNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowRemoteControlProController _remoteRowGfx;
    private syvelinIGui3dEveRemoteControlProController _remotePopUpGfx;
    private syvelinIGui3dEvePopUpProController _popUpGfx;
    private syvelinIGui3dEvePopUpProController _popUp2Gfx;
    private syvelin.Eden.SceneGraph.Base _baseNode;
   
    #endregion

    #region Instance members

    private bool rowBkgColorA;
    private syvelin.Eden.SceneGraph.Icon tmpIcon;
    private ResourcesManager _m_resources;
    private eve_model _eve_model;
    private msSceneController _msSceneController;

    #endregion

    #region Access / Creation

    /// <summary>
    /// Leaves every field null and subscribes to no events.
    /// </summary>
    public remoteControlMVController()
    {
    }

    public remoteControlMVController(syvelin.Eden.SceneGraph.RemoteControl remoteNode, IEveClientController eve, syvelinIGui3dEveRowRemoteControlProController remoteRowGfx, ResourcesManager m_resources, syvelin.Eden.SceneGraph.Icon popUpIcon, eve_model eveModel, msSceneController msSceneController = null)
    {
        _remoteNode = remoteNode;
        // The same node is also kept under its base type, alongside its remote-control type.
        _baseNode = remoteNode;
        _eve = eve;
        _remoteRowGfx = remoteRowGfx;
        _m_resources = m_resources;
        tmpIcon = popUpIcon;
        _eve_model = eveModel;
        _msSceneController = msSceneController;

        // Applied up front so the controller matches the already active mode, since the
        // subscription below only reports later changes.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        // Without a node or row graphics, no row callbacks are attached.
        if (_remoteNode != null && _remoteRowGfx != null)
        {
            _remoteRowGfx.onClickComponentCallback += onBuildOptions;
            _remoteRowGfx.onRemoteControlPopUpClick += onRemoteControlPopUpClick;
        }
    }

    #endregion
}
