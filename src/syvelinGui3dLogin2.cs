/*
 * Hosts the login controller on a game object: Awake hands it the game object, OnDestroy forwards
 * cleanup, and the controller is exposed through syvelinController.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using syvelin.Unity.Gui;

public class syvelinGui3dLogin2 : MonoBehaviour
{
    private syvelinGui3dLogin2Controller _controller = new syvelinGui3dLogin2Controller();

    public syvelinIGui3dLogin2Controller syvelinController
    {
        get { return _controller; }
    }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(gameObject);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
