/*
 * MonoBehaviour that hosts a chronothermostat controller, passing itself to the controller's
 * onAwake in Awake and calling its onDestroy in OnDestroy; callers reach the controller through
 * syvelinController.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.UI;
using syvelin.Unity.Gui;

#endregion

public class syvelinGui3dEveChronothermostatPro : MonoBehaviour
{
    #region Attributes
    /// <summary>
    /// Exists from construction, but its child controls appear only after Awake.
    /// </summary>
    private syvelinGui3dEveChronothermostatProController _controller = new syvelinGui3dEveChronothermostatProController();

    #endregion
    #region Construtors

    public syvelinGui3dEveChronothermostatPro()
    {
    }

    #endregion
    #region Properties

    public syvelinIGui3dEveChronothermostatProController syvelinController
    {
        get
        {
            return _controller;
        }
    }
    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        base.useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
}
