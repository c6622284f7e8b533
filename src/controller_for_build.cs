/*
 * Sends parameter values through a client driver and tracks whether a reply is still pending, and
 * attaches a scene controller to a Unity object. syvelinEdenScene creates that controller in
 * Awake, may auto-connect from Start, and terminates it on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Object = UnityEngine.Object;
using SystemConsole = System.Console;
using UnityEngine;
using UnityEngine.UI;
//-----------------------------------------------------------
using syvelin;
using syvelin.Eden;
using syvelin.Storage;
//-----------------------------------------------------------
public class syvelinEdenParameterController : syvelinIEdenParameterController
{
    /// <summary>
    /// While this is null, every SendValue overload does nothing and leaves the waiting flag
    /// unchanged.
    /// </summary>
    syvelinIEdenClientController _edenDriver;
    //-----------------------------------------------------------
    public syvelinIEdenClientController edenDriver { get { return _edenDriver; } set { _edenDriver = value; } }
    //-----------------------------------------------------------
    uint _uid;
    public uint uid { get { return _uid; } set { _uid = value; } }
    //-----------------------------------------------------------
    string _tag = string.Empty;
    public string tag { get { return _tag; } set { _tag = value; } }
    //-----------------------------------------------------------
    bool _withoutCache = false;
    public bool withoutCache { get { return _withoutCache; } set { _withoutCache = value; } }
    //-----------------------------------------------------------
    bool _bWaitingResponse = true;
    public bool waitingResponse { get { return _bWaitingResponse; } }
    //-----------------------------------------------------------
    public void SendValue(string value)
    {
        if (_edenDriver != null)
        {
            // The flag is set before the send. Each overload follows this same pattern and passes
            // false as the last argument.
            _bWaitingResponse = true;
            _edenDriver.driver.eve.SendParameterValueAsString(_uid, value, false);
        }
    }
    //-----------------------------------------------------------
    public void SendValue(float value)
    {
        if (_edenDriver != null)
        {
            _bWaitingResponse = true;
            _edenDriver.driver.eve.SendParameterValueAsFloat(_uid, value, false);
        }
    }
    //-----------------------------------------------------------
    public void SendValue(uint value)
    {
        if (_edenDriver != null)
        {
            _bWaitingResponse = true;
            _edenDriver.driver.eve.SendParameterValueAsUint(_uid, value, false);
        }
    }
    //-----------------------------------------------------------
    public void SendValue(byte value)
    {
        if (_edenDriver != null)
        {
            _bWaitingResponse = true;
            _edenDriver.driver.eve.SendParameterValueAsByte(_uid, value, false);
        }
    }
    //-----------------------------------------------------------
    public void SendValue(Byte[] value)
    {
        if (_edenDriver != null)
        {
            _bWaitingResponse = true;
            _edenDriver.driver.eve.SendParameterValueAsArray(_uid, value, false);
        }
    }
    //-----------------------------------------------------------
    public delegate void PtrOnData(IFrame iFrame);
    PtrOnData _onDataCallback;
    /// <summary>
    /// Assigning null does not clear the callback; it adds _onData again, so repeated null
    /// assignments stack duplicates. Assigning a non-null delegate replaces the whole list,
    /// including _onData, so the waiting flag then clears only if the new delegate does so.
    /// </summary>
    public PtrOnData onDataCallback { get { return _onDataCallback; } set { if (value == null) _onDataCallback += _onData; else _onDataCallback = value; } }
    //-----------------------------------------------------------
    void _onData(IFrame iFrame)
    {
        // Frames with any other scope leave the flag as it was.
        if (iFrame.scope == EProtocolDataFrameScope.Physical || iFrame.scope == EProtocolDataFrameScope.Response)
            _bWaitingResponse = false;

    }
    //-----------------------------------------------------------
    public syvelinEdenParameterController()
    {
        // Registering here means a freshly built controller clears the waiting flag on Physical or
        // Response frames without extra setup.
        _onDataCallback += _onData;
    }
    //-----------------------------------------------------------
}
//-----------------------------------------------------------
public class syvelinEdenScene : MonoBehaviour
{
    syvelinEdenSceneController m_controller;
    //--------------------------------------
    public syvelinIEdenSceneController syvelinController { get { return m_controller; } }
    //--------------------------------------
    void Awake()
    {
        this.useGUILayout = false;
        // The controller is built in Awake so it already exists when Start reads autoConnect.
        m_controller = new syvelinEdenSceneController();

        m_controller.Init(this.transform);
    }
    //--------------------------------------
    void OnDestroy()
    {
        // Term runs before the reference is dropped, so the controller can release what Init set
        // up.
        m_controller.Term();
        m_controller = null;
    }
    //--------------------------------------
    void Start()
    {
        // Errors from the auto-connect check are logged, not rethrown. StartCoroutine runs the
        // coroutine up to its first yield at once, so the connect call also runs inside this try.
        try
        {
            if (m_controller.autoConnect)
                this.StartCoroutine("co_auto_connect");
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }
    //--------------------------------------
    IEnumerator co_auto_connect()
    {
        // The connect call runs on the coroutine's first step. The coroutine then yields once and
        // ends.
        m_controller.ConnectFirstFavoriteLogin();
        yield return null;
    }
    //--------------------------------------
}
