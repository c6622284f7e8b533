/*
 * Turns press-and-hold on the add and sub buttons into repeated value changes. Pressing starts
 * co_change, which waits one second and then adds or subtracts the controller's step every 0.05 s.
 * Releasing stops the coroutine by name. A press shorter than one second changes nothing from this
 * class.
 */
using UnityEngine;
using System.Collections;

public class syvelinGui3dTuner : MonoBehaviour
{
    #region Member

    private syvelinGui3dTunerController          _controller     = new syvelinGui3dTunerController();

    #endregion

    #region Blur Accessor

    public syvelinIGui3dTunerController syvelinController {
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
        _controller.add.item.selectionCallbacks.onDownCallback  += syvelin_add_down;
        _controller.add.item.selectionCallbacks.onUpCallback    += syvelin_add_up;
        _controller.sub.item.selectionCallbacks.onDownCallback  += syvelin_sub_down;
        _controller.sub.item.selectionCallbacks.onUpCallback    += syvelin_sub_up;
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
    private void syvelin_add_down(syvelinSelectionManager.SelectionData oData)
    {
        // The coroutine is started by name so the matching up handler can stop it with
        // StopCoroutine("co_change").
        StartCoroutine("co_change", true);
    }

    private void syvelin_add_up(syvelinSelectionManager.SelectionData oData)
    {
        StopCoroutine("co_change");
    }

    private void syvelin_sub_down(syvelinSelectionManager.SelectionData oData)
    {
        StartCoroutine("co_change", false);
    }

    private void syvelin_sub_up(syvelinSelectionManager.SelectionData oData)
    {
        StopCoroutine("co_change");
    }
    #endregion

    #region Coroutines

    private IEnumerator co_change(bool bIncrease)
    {
        // Holding for two seconds gives one step after the first second, then about 20 more at
        // 0.05 s intervals.
        yield return new WaitForSeconds(1f);
        while (true)
        {
            if (bIncrease)
            {
                _controller.value += _controller.step;
            }
            else
            {
                _controller.value -= _controller.step;
            }

            yield return new WaitForSeconds(0.05f);
        }
    }
    #endregion
}
