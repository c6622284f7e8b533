using UnityEngine;

public class syvelinGui3dTunerWeek : MonoBehaviour
{
    public const int WEEK_DAYS = 7;
    public const int DAY_HOURS = 24;

    /// <summary>Graphic states of the copy, paste and edit buttons (after EOnOffState's Off and On).</summary>
    public enum EAction { Copy = 2, Paste, Edit }

    /// <summary>Graphic state of the mode button: bit 0 of the mode value.</summary>
    public enum EMode { Auto, Manual }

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
