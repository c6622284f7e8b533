/*
 * Unity component that owns a clima controller, exposes it and forwards Awake and OnDestroy, plus
 * two coroutines that repeatedly step the controller's Tuner while they run.
 */
using UnityEngine;
using System.Collections;

public class syvelinGui3dEveClimaPro : MonoBehaviour
{
    syvelinGui3dEveClimaProController _controller = new syvelinGui3dEveClimaProController();

    #region Properties
    public syvelinIGui3dEveClimaProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake( this );
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    /// <summary>
    /// After a 1 s delay, lowers the tuner value by its increment every 0.1 s until the coroutine
    /// is stopped or its object destroyed; co_Increment does the same with the sign reversed.
    /// Example: with increment 0.5 the value drops by 0.5 at 1 s and again every 0.1 s after that.
    /// </summary>
    IEnumerator co_Decrement()
    {
        yield return new WaitForSeconds( 1f );

        while(true)
        {
            double currentValue = _controller.Tuner.GetValue();
            currentValue -= _controller.Tuner.increment;
            _controller.Tuner.SetValue( currentValue );
            yield return new WaitForSeconds( 0.1f ); 
        }
    }

    IEnumerator co_Increment()
    {
        yield return new WaitForSeconds( 1f );

        while(true)
        {
            double currentValue = _controller.Tuner.GetValue();
            currentValue += _controller.Tuner.increment;
            _controller.Tuner.SetValue( currentValue );
            yield return new WaitForSeconds( 0.1f ); 
        }
    }

}
