/*
 * Hosts the loader controller on a game object. It forwards Awake, OnDestroy, Start, OnEnable and
 * OnDisable, and provides the coroutines co_clip and co_timeout, which the controller starts and
 * stops by name. co_clip resets the spinner once, then advances it every frame until it is
 * stopped.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dLoaderPro : MonoBehaviour
{
    private syvelinGui3dLoaderProController _controller = new syvelinGui3dLoaderProController();

    public syvelinIGui3dLoaderProController syvelinController
    {
        get { return _controller; }
    }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    private void Start()
    {
        _controller.co_Start();
    }

    private void OnEnable()
    {
        _controller.co_Start();
    }

    /// <summary>
    /// Disabling cancels both a pending timeout and the spin; enabling restarts only the spin.
    /// </summary>
    private void OnDisable()
    {
        _controller.co_StopTimeout();
        _controller.co_Stop();
    }

    //**************************************
    private IEnumerator co_clip()
    {
        _controller.co_ResetLoader();

        while (true)
        {
            _controller.co_UpdateLoader();
            yield return null;
        }
    }

    //**************************************
    private IEnumerator co_timeout(float seconds)
    {
        // Fires the controller's timeout handler once after the given seconds, if a handler is
        // set.
        yield return new WaitForSeconds(seconds);
        if (_controller.onTimeoutCallback != null) _controller.onTimeoutCallback(_controller);
    }
}
