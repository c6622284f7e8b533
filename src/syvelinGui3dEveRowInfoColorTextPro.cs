/*
 * Unity component that owns a syvelinGui3dEveRowInfoColorTextProController, passes itself to the
 * controller's onAwake during Awake, and calls its onDestroy on OnDestroy; other code uses the
 * controller through syvelinController.
 */
#region namespaces
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
#endregion

/// <summary>
/// Clase que representa un componente creado en 3D.
/// </summary>
public class syvelinGui3dEveRowInfoColorTextPro : MonoBehaviour
{
    #region variables
    private syvelinGui3dEveRowInfoColorTextProController _controller = new syvelinGui3dEveRowInfoColorTextProController();
    #endregion

    public syvelinIGui3dEveRowInfoColorTextProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        base.useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
