using UnityEngine;

/// <summary>
/// syvelinGui3dCameraSnapshotPro behaviour
/// </summary>
public class syvelinGui3dCameraSnapshotPro : MonoBehaviour
{
    private syvelinGui3dCameraSnapshotProController _controller = new syvelinGui3dCameraSnapshotProController();
    public syvelinIGui3dCameraSnapshotProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake( this );
    }

    private void Update()
    {
        _controller.onUpdate();
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
