using UnityEngine;

public class syvelinGui3dTunerWeek : MonoBehaviour
{
    #region Member

    private syvelinGui3dTunerWeekController          _controller     = new syvelinGui3dTunerWeekController();

    #endregion

    #region Blur Accessor

    public syvelinIGui3dTunerWeekController syvelinController {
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
