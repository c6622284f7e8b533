/*
 * Drives a toggle button for a remote scenario over a logic message channel. Clicks flip the value
 * between 0 and 1 and send it as "remotescenario_value_set"; read requests and value or save
 * replies arrive through the logic callbacks and clear the waiting state. A long press starts
 * recording with the attached recorder under this controller's uid. A second long press either
 * sends the recording as "remotescenario_set" and stops, or aborts when the recorder belongs to
 * another uid. _waitingState is set whenever a request goes out, and refresh_status uses it to
 * choose a dimmed look over refresh_gui. While the value is 1, a coroutine pulses the button's
 * alpha, and box selections fade the chosen entry out.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using System.Collections;
using System.Collections.Generic;

public class syvelinEdenRemoteScenario : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside. While it is null, long presses do nothing and clicks always toggle
    /// the value.
    /// </summary>
    private syvelinIRecorder _recorder;

    private syvelinIGui3dButtonController _background;

    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }

    /// <summary>
    /// Starts true, so the button stays dimmed until a reply clears it.
    /// </summary>
    private bool _waitingState = true;
    private syvelin.Eden.EdenLogicGeneralCallback _edenLogicGeneralCallbacks = new syvelin.Eden.EdenLogicGeneralCallback();
    public syvelin.Eden.IEdenLogicCommandsCallback logicGeneralCallbacks { get { return _edenLogicGeneralCallbacks; } }

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    public syvelinIRecorder syvelinIRecorder { set { _recorder = value; } }

    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dButtonsBoxController _btnBox;
    /// <summary>
    /// Holds 0 or 1 after clicks and box selections, and is also used as the graphic-state index.
    /// </summary>
    private byte _value = 0;
	
	/// <summary>
	/// Marks that this component started a recording, so refresh_gui keeps the red tint and
	/// OnDestroy resets the scene mode.
	/// </summary>
	private bool _isRecording = false;

    void Awake()
    {
        useGUILayout = false;

        _edenLogicGeneralCallbacks.onAckCallback += delegate(syvelin.Eden.IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            switch (source.tag)
            {
                case "get": break;
                case "save": break;
                case "value": break;
            }
        };
        // A read request sets waiting and asks the logic for the value. The answer comes back
        // through onCommandCallback as "remotescenario_value_get".
        _edenLogicGeneralCallbacks.onReadCallback += delegate(uint parameterID, uint referenceID)
        {
            syvelin.Console.WriteLine("[Read]" + "[" + parameterID + "]" + "[" + referenceID + "]");
            _waitingState = true;
            _edenController.edenDriver.driver.logic.SendMessage(parameterID, "remotescenario_value_get", "{}", true, "get");
        };

        // For both value commands, the presence of a "value" key ends waiting, even if the text
        // then fails to parse as a byte (0 to 255).
        _edenLogicGeneralCallbacks.onCommandCallback += delegate(syvelin.Eden.IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            switch (strCommandType)
            {
                case "remotescenario_value_set":
                case "remotescenario_value_get":
                    if (jsonArgs.ContainsKey("value"))
                    {
                        _waitingState = false;

                        byte nValue;
                        if (byte.TryParse(jsonArgs["value"].ToString(), out nValue))
                        {
                            // Called without notify, so the value is stored and redrawn but not
                            // sent back.
                            set_value(nValue);
                        }
                    }
                    break;
                // Save reply: waiting ends only when "error" parses to 0. Any other code keeps the
                // button dimmed. The redraw runs whenever the key exists.
                case "remotescenario_set":
                    if (jsonArgs.ContainsKey("error"))
                    {
                        int nResultError;
                        if (int.TryParse(jsonArgs["error"].ToString(), out nResultError))
                        {
                            if(nResultError == 0)
                            {
                                _waitingState = false;
                            }
                        }                        
                        refresh_status();
                    }
                    break;
            }
        };

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClicked);
        // The long press is the recording control.
        _btn.item.selectionCallbacks.onLongDownCallback += new syvelinSelectionCallbacks.syvelinOnLongDownCallback(syvelin_OnLongDown); 
        // Each graphic state the button mesh saves adds a matching entry to the box.
        _btn.item.mesh.onGraphicStateSaved += new syvelinGui3dMeshOnGraphicStateSavedCallback(syvelin_OnSaveCurrentState); //savestate

        syvelinGui3dButtonsBox oBtnBox = syvelinGui3dSystem.Create3dButtonsBox();
        oBtnBox.transform.parent = transform;
        oBtnBox.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
        _btnBox = oBtnBox.syvelinController;
        _btnBox.onSelectCallback += new syvelinButtonsBoxSelectCallback(syvelin_OnBox_Select);
        _btnBox.text.text = name;
        _btnBox.item.layer = _btn.item.layer;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        syvelinOnSizeChangedCallback oOnMeshSize = delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _background.item.size = newSize;
        };
        _btn.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(oOnMeshSize);
        _background.item.isActive = false;
        // The hide and interactive data are stored before the refresh, so the redraw reads the new
        // settings.
        _componentGui.onViewCallback += delegate(uint prmID, object value)
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }

    // Use this for initialization
    void Start()
    {
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;
        // Goes through refresh_status, so with _waitingState initially true the first frame shows
        // the dimmed look.
        refresh_status();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        refresh_status();
    }

    void OnDisable()
    {

    }

    void OnDestroy()
    {
        // Resets the scene mode and the button tint when the component is destroyed mid-recording.
        if (_isRecording)
            onStopRecording();
    }

    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        syvelinIGui3dButtonController oBtn = _btnBox.CreateButton();
        oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        oBtn.item.mesh.textureSize = _btn.item.mesh.textureSize;
        oBtn.item.mesh.texture = _btn.item.mesh.texture;
        oBtn.item.mesh.color = _btn.item.mesh.color;
        oBtn.text.color = _btn.text.color;
    }

    void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
    {        
        // The chosen entry does not set the value: any selection toggles between 0 and 1 and
        // notifies the logic.
        if (_value == 0)
        {
            set_value(1, true);
        }
        else
        {
            set_value(0, true);
        }

        // Stops the alpha pulse and any earlier fade. set_value has just set waiting, so the pulse
        // only restarts when a later reply leads to refresh_gui with value 1.
        base.StopAllCoroutines();
        base.StartCoroutine("co_fade_out", oBtn);
    }

    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_componentGui.readOnly)
            return;

        //devo deselezionarlo perchè potrebbe essere che sto settato
        _btnBox.DeselectAll();
        switch(_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.Classic:
                {
                    bool doit = true;
                    // While any recording is running, a click stops and aborts it instead of
                    // toggling, and no value is sent.
                    if (_recorder != null && _recorder.isRecording)
                    {
                        _recorder.Stop();
                        onAbortRecording();
                        doit = false;
                    }
                    if(doit)
                        set_value(_value == 0 ? (byte)1 : (byte)0, true);
                    break;
                }
            case syvelinEEdenConponentGuiViewMode.Modal:
            {
                    // The box is shown through its GameObject here, but syvelin_OnLostFocus hides
                    // it through item.isActive.
                    _btnBox.item.gameObject.SetActive(true);                    
                    _btnBox.text.text = name;

                    _btnBox.item.size = _btnBox.bestFitSize;
                    // Dividing local scale by lossy scale brings the box's world scale to 1 on
                    // each axis.
                    Vector3 oScaler = _btnBox.item.transform.lossyScale;
                    Vector3 oScaler2 = _btnBox.item.transform.localScale;
                    oScaler2.x /= oScaler.x;
                    oScaler2.y /= oScaler.y;
                    oScaler2.z /= oScaler.z;
                    _btnBox.item.transform.localScale = oScaler2;

                    _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                    // oSize holds the center of the button's renderer bounds. The box is moved
                    // half its width left and half its height up from it, then realigned.
                    Vector3 oSize = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                    _btnBox.item.transform.position = new Vector3(oSize.x - (_btnBox.item.size.x * 0.5f), oSize.y + (_btnBox.item.size.y * 0.5f), 0);
                    _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                    syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));                    
            }
            break;
        }

        // Applied after every click that is not read-only, in any view mode.
        syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
    }

    void syvelin_OnLongDown(syvelinSelectionManager.SelectionData oData)
    {
        if (_recorder != null)
        {
            if (!_recorder.isRecording)
            {
                // The recording is keyed to this controller's uid; the next long press compares
                // _recorder.pid with it.
                _recorder.Start(_edenController.uid);
                onStartRecording();
            }
            else
            {
                if (_recorder.pid == _edenController.uid)
                {
                    // The recorder's logic string is sent as this parameter's new scenario with
                    // the tag "save". A "remotescenario_set" reply with error 0 then clears
                    // waiting.
                    _edenController.edenDriver.driver.logic.SendMessage(_edenController.uid, "remotescenario_set", _recorder.ToLogicString(), 
                        true, "save");

                    _recorder.Stop();

                    onStopRecording();
                }
                else
                {
                    // The recorder belongs to another parameter, so it is stopped and this button
                    // reset without sending anything.
                    _recorder.Stop();
                    onAbortRecording();
                }
            }
        }
    }

    void syvelin_OnLostFocus()
    {
        // Redraws through refresh_gui directly, bypassing the waiting check.
        _btnBox.item.isActive = false;        
        refresh_gui();
    }

    void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
    {
    }
    
    void onStartRecording()
    {
        _isRecording = true;
        if (syvelinEdenScenePlantController.currentInstance != null)
        {
            // The scene-wide mode is set through the static current instance and is skipped when
            // none exists.
            syvelinEdenScenePlantController.currentInstance.SetStateMode("record");
        }
        // refresh_gui reapplies red on every redraw while _isRecording is true.
        _btn.item.mesh.color = Color.red;

    }

    void onStopRecording()
    {
        _isRecording = false;
        if (syvelinEdenScenePlantController.currentInstance != null)
        {
            syvelinEdenScenePlantController.currentInstance.SetStateMode("normal");
        }

        _btn.item.mesh.color = Color.white;
    }

    /// <summary>
    /// Performs the same resets as onStopRecording; the callers differ only in whether the
    /// recording was sent first.
    /// </summary>
    void onAbortRecording()
    {
        _isRecording = false;
        if (syvelinEdenScenePlantController.currentInstance != null)
        {
            syvelinEdenScenePlantController.currentInstance.SetStateMode("normal");
        }

        _btn.item.mesh.color = Color.white;
    }

    /// <summary>
    /// The value is always stored. With notify, the message goes out and waiting is set even when
    /// the value did not change.
    /// </summary>
    void set_value(byte value, bool bNotifyLogic = false)
    {
        if (value != _value)
        {
            _value = value;
        }

        if (bNotifyLogic)
        {
            _waitingState = true;
            // Example payload for value 1: {"value":"1"}. The number is quoted, and the reply
            // handler parses it back from the ToString of the argument.
            _edenController.edenDriver.driver.logic.SendMessage(_edenController.uid, "remotescenario_value_set", "{\"value\":\""+_value+"\"}", true, "value");
        }
        refresh_status();
    }

    void waiting_state()
    {
        // Only the mesh alpha drops to 0.25; the text color is left as it is.
        Color oColorMesh = _btn.item.mesh.color;
        oColorMesh.a = 0.25f;
        _btn.item.mesh.color = oColorMesh;

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                break;
            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive)
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                break;
        }
    }

    void refresh_gui()
    {
        int n = _value;
        syvelinGui3dMeshGraphicState graphicState = _btn.item.mesh.GetGraphicState(n);
        if (graphicState != null)
        {
            _btn.item.mesh.SetGraphicState(n);

            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
            {
                if (graphicState.isColored)
                {                    
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(graphicState.color.r, graphicState.color.g, graphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {                    
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        //se sono stato cliccato, mi devo sbiancare!
        Color oColorMesh = _btn.item.mesh.color;
        // Restores full alpha after waiting_state or the pulse lowered it.
        oColorMesh.a = 1.0f;
        _btn.item.mesh.color = oColorMesh;
        // Unity cannot run coroutines on an inactive object, so pulse control is skipped then.
        if (_btn.item.isActiveInHierarchy)
        {
            switch (_value)
            {
                case 0: base.StopAllCoroutines(); break;
                // Value 1 starts the pulse at speed 2; value 0 stops it along with any fade.
                case 1: base.StartCoroutine("co_pulse_alpha", 2); break;
            }
            

        }
		
        // The recording red overrides the state color, but the disabled color below still takes
        // priority.
        if (_isRecording)
        {
            _btn.item.mesh.color = Color.red;
        }
		
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent =  true;
                break;
            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive)
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                break;
        }
    }

    void refresh_status()
    {
        if (_waitingState)
        {
            waiting_state();
        }
        else
        {
            refresh_gui();
        }
    }

    /// <summary>
    /// Bounces alpha between 0 and 1 at speed units per second; at speed 2 a full fade takes half a
    /// second. The loop ends on the first frame after _value returns to 0, leaving the last alpha
    /// until refresh_gui resets it.
    /// </summary>
    IEnumerator co_pulse_alpha(float speed)
    {
        Color oColorMesh = _btn.item.mesh.color;
        float alpha = oColorMesh.a;
        bool bSwap = false;
        while (_value > 0)
        {            
            // Clamping and direction are set before stepping, so starting at alpha 1 the first
            // step goes down.
            if (alpha >= 1.0f)
            {
                alpha = 1.0f;
                bSwap = true;
            }
            else if (alpha <= 0.0f)
            {
                alpha = 0.0f;
                bSwap = false;
            }

            if (bSwap)
            {
                alpha -= Time.deltaTime * speed;
            }
            else
            {
                alpha += Time.deltaTime * speed;
            }

            oColorMesh.a = alpha;
            _btn.item.mesh.color = oColorMesh;
            yield return null;
        }
    }

    IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn)
    {
        // Fades the entry from full alpha to 0 at speed 3, about a third of a second, keeping its
        // RGB.
        Color oColorMesh = oBtn.item.mesh.alphaColor;
        float alpha = 1.0f;
        float speed = 3;
        while (alpha > 0.0f)
        {            
            alpha -= Time.deltaTime * speed;
            oColorMesh.a = alpha;
            oBtn.item.mesh.alphaColor = oColorMesh;
            yield return null;
        }
    }
}
