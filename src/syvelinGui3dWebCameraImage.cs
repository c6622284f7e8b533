/*
 * Forwards Unity lifecycle messages to a web-camera image controller. onAwake receives this
 * component itself rather than only its gameObject. Update drives onUpdate every frame, and
 * OnDestroy hands teardown to the controller. Enabling and disabling do nothing here.
 */
using UnityEngine;

public class syvelinGui3dWebCameraImage : MonoBehaviour
{
    #region Member
    private syvelinGui3dWebCameraImageController          _controller     = new syvelinGui3dWebCameraImageController();

    #endregion

    #region Blur Accessor

    public syvelinIGui3dWebCameraImageController syvelinController {
        get { return _controller; }
    }
    #endregion

    #region Accessor

    #endregion

    #region Messages

    void Awake()
    {
        useGUILayout        = false;

        _controller.onAwake(this);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }

	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        _controller.onUpdate();
	}

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    #endregion

    #region Function

    #endregion

    #region Callbacks
    #endregion

    #region Coroutines

    #endregion
}
