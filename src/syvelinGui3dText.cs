/*
 * Hosts a text controller and drives its cursor pulse. Beginning an edit restarts the
 * co_update_cursor coroutine, and both cancelling and ending an edit stop it. The coroutine is
 * started by name, so StopCoroutine with the same string can halt it.
 */
using UnityEngine;
using System.Collections;

public class syvelinGui3dText : MonoBehaviour
{
    #region Member

    private syvelinGui3dTextController          _controller     = new syvelinGui3dTextController();

    #endregion

    #region Blur Accessor

    public syvelinIGui3dTextController syvelinController {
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
        _controller.onEditBeginCallback     += syvelin_onBeginEdit;
        _controller.onEditCancelCallback    += syvelin_onEndEdit;
        _controller.onEditEndCallback       += syvelin_onEndEdit;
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
    private void syvelin_onBeginEdit(syvelinIGui3dTextController oCtrl)
    {
        // Stopping first keeps repeated begin-edit events from stacking several pulse loops.
        StopCoroutine("co_update_cursor");
        StartCoroutine("co_update_cursor", 3);
    }

    private void syvelin_onEndEdit(syvelinIGui3dTextController oCtrl)
    {
        StopCoroutine("co_update_cursor");
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Advances the cursor pulse once per frame until the coroutine is stopped by name.
    /// </summary>
    private IEnumerator co_update_cursor(float speed)
    {
        while (true)
        {
            _controller.UpdateCursorPulse(speed);
            yield return null;
        }
    }
    #endregion
}
