/*
 * Unity component that owns a syvelinGui3dEveRowInfoColorProController, hands itself to the
 * controller on Awake, and tears the controller down on OnDestroy; other code reaches the
 * controller only through syvelinController.
 */
#region namespaces
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
#endregion

/// <summary>
/// Clase que representa un componente creado en 3D.
/// </summary>
public class syvelinGui3dEveRowInfoColorPro : MonoBehaviour
{

    private syvelinGui3dEveRowInfoColorProController _controller = new syvelinGui3dEveRowInfoColorProController();
    public syvelinIGui3dEveRowInfoColorProController syvelinController { get { return _controller; } }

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
