/*
 * MonoBehaviour that hosts a chronothermostat row controller, forwarding Awake to its onAwake and
 * OnDestroy to its onDestroy; callers reach it through syvelinController.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.UI;
using syvelin.Unity.Gui;

#endregion

public class syvelinGui3dEveChronothermostatRowPro : MonoBehaviour
{
    #region Attributes
    /// <summary>
    /// Exists from construction, but it is set up only when Awake runs.
    /// </summary>
    private syvelinGui3dEveRowChronothermostatProController _controller = new syvelinGui3dEveRowChronothermostatProController();

    #endregion
    #region Construtors

    public syvelinGui3dEveChronothermostatRowPro()
    {
    }

    #endregion
    #region Properties

    public syvelinIGui3dEveRowChronothermostatProController syvelinController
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
