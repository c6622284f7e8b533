/*
 * Forwards Unity lifecycle messages to a video-stream controller. Awake initialises it and Update
 * calls onUpdate every frame. OnEnable creates resources before Start, and OnDisable destroys
 * resources before Stop. OnDestroy hands teardown to the controller.
 */
using UnityEngine;

public class syvelinGui3dVideoStream : MonoBehaviour
{
    #region Member
    private syvelinGui3dVideoStreamController          _controller     = new syvelinGui3dVideoStreamController();

    #endregion

    #region Blur Accessor

    public syvelinIGui3dVideoStreamController syvelinController {
        get { return _controller; }
    }
    #endregion

    #region Accessor

    #endregion

    #region Messages

    void Awake()
    {
        useGUILayout        = false;

        _controller.onAwake(gameObject);
    }

	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        _controller.onUpdate();
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    void OnEnable()
    {
        _controller.CreateResource();
        _controller.Start();
    }

    void OnDisable()
    {
        _controller.DestroyResource();
        _controller.Stop();
    }

    #endregion

    #region Function

    #endregion

    #region Callbacks
    #endregion

    #region Coroutines

    #endregion
}
