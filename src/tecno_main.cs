/*
 * Turns the screen into a remote trackpad and keyboard that forward input through a
 * TcpClientDeviceInput to a gateway. Awake restores host, port, transport type, sensitivity and
 * the auto-start flag from PlayerPrefs, fills in defaults, wires the UI controls and creates a
 * trackpad whose gestures become normalised mouse moves, scrolls and clicks. Typed text is sent as
 * its difference from the last seen text. An options panel slides in and out over a quarter
 * second. Gateway edits are only written to PlayerPrefs; they reach the device input when
 * auto-start is switched on, or on the next Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using syvelin.Eden;

public class tecno_main : MonoBehaviour
{
    /// <summary>
    /// Mirrors the start toggle and its PlayerPrefs entry. The connection is paused and resumed
    /// with the app only while this is set.
    /// </summary>
    private bool m_alwaysStart;
    
    public Transform m_show;
    public Button m_options;
    public Slider m_sensitivity;
    public InputField m_text;
    public InputField m_gateway;
    public Toggle m_start;
    public Button m_back;
    public Button m_esc;

    private bool _show;
    private TcpClientDeviceInput m_deviceInput = new TcpClientDeviceInput();

    /// <summary>
    /// Text last forwarded from the input field, used to work out what was added or deleted.
    /// </summary>
    private string m_lastString = string.Empty;
    
    void Awake()
    {   
    
        m_alwaysStart = PlayerPrefs.GetInt("start") == 0 ? false : true;
    
        string s = PlayerPrefs.GetString("type");
        string g = PlayerPrefs.GetString("gateway");
        // A missing port key reads as 0, which the check below replaces with the default port.
        ushort p = (ushort)PlayerPrefs.GetInt("gateway_port");
        float b = PlayerPrefs.GetFloat("sensitivity");
    
        if (string.IsNullOrEmpty(s))
        {
            s = "udp";
        }
    
        if (string.IsNullOrEmpty(g))
        {
            g = "192.168.11.202";
        }
    
        if (p == 0)
        {
            p = 19000;
        }
    
        // Sensitivity below 1, including the 0 of a missing key, is raised to 1.
        if (b < 1.0f)
        {
            b = 1.0f;
        }
    
        // Values are assigned before the listeners are added, so filling the controls does not
        // call onSensitivity or save_setting.
        m_sensitivity.value = b;
        m_sensitivity.onValueChanged.AddListener(onSensitivity);
    
        // Shown as host:port:type, the format save_setting parses back.
        m_gateway.text = g + ":" + p + ":" + s;
        m_gateway.onEndEdit.AddListener(onEndEditGateway);
        m_gateway.onValueChanged.AddListener(onChangeGateway);
    
        m_start.isOn = m_alwaysStart;
        m_start.onValueChanged.AddListener(onChangeStart);
    
    
        m_deviceInput.sensitivity = b;
        m_deviceInput.SetGateway(g, p, s);
    
        if (m_alwaysStart)
        {
            m_deviceInput.Start();
        }
    
        syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve);
    
        syvelinIGui3dDeviceInputProController c = syvelinGui3dSystem.Create3dDeviceInputPro().syvelinController;
        c.eMode = syvelinGui3dDeviceInputProController.EMode.TrackPad;
        c.item.mesh.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        c.text.text = "T E C N O";
    
        c.item.onScreenChangedCallback += delegate (float width, float height)
        {
    
            RectTransform rt = m_text.GetComponent<RectTransform>();
    
            // The text field height is h/15 in whole pixels, with a floor of 45: 1080 gives 72,
            // while 600 gives 40 and is raised to 45. Back and Esc become squares twice that
            // height, 144 pixels at 1080.
            int h = syvelin.Unity.syvelinSystem.height;
            Vector2 v = new Vector2(0, h / 15);
            if (v.y < 45)
            {
                v.y = 45;
            }
            rt.sizeDelta = v;
            v.y *= 2.0f;
            rt = m_back.GetComponent<RectTransform>();
            v.x = v.y;
            rt.sizeDelta = v;
    
            rt = m_esc.GetComponent<RectTransform>();
            v.x = v.y;
            rt.sizeDelta = v;
    
            // Converts the button height to a share of the view height, doubled: 144 / 1080 * 2 is
            // about 0.27. That amount is taken off the world view height, so the top-left-aligned
            // trackpad leaves a strip below it.
            float hr = v.y / h * 2.0f;
    
            Vector3 d = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
            Vector3 m = new Vector3(d.x, d.y - hr, 0.0f);
            c.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
            c.item.size = m;
    
            // The mesh is shrunk along its longer side by the aspect ratio and then halved. A 2:1
            // area gives a scale of (0.25, 0.5); a 1:2 area gives (0.5, 0.25).
            float r = m.x / m.y;
    
            Vector3 scale = Vector3.one;
            if (r >= 1.0f)
            {
                scale.x /= r;
            }
            else
            {
                scale.y *= r;
            }
    
            scale *= 0.5f;
            scale.z = 1;
    
            c.item.mesh.scale = scale;
            c.item.mesh.Update();
    
            Vector3 op = m_show.transform.position;
            // Keeps the options panel in its current state after a resize. When shown, x is 0.
            // When hidden, the panel is shifted left by the options button's x, measured from the
            // panel's own x if the button is inside it and from 0 otherwise.
            op.x = _show ? 0.0f : (m_options.transform.IsChildOf(m_show) ? op.x : 0.0f) - m_options.transform.position.x;
            m_show.transform.position = op;
    
            rt = m_text.GetComponent<RectTransform>();
    
            op = m_back.transform.position;
            // Back and Esc are placed at a y equal to the text field's height.
            op.y = rt.rect.size.y;
            m_back.transform.position = op;
    
            op = m_esc.transform.position;
            op.y = rt.rect.size.y;
            m_esc.transform.position = op;
        };
    
        c.onMouseDownCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
        {
            m_deviceInput.SendMouseAction(EDeviceInputAction.MouseLeftDown);
        };
    
        c.onMouseMoveCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
        {
    
    
            // Pixel deltas become fractions of the screen, with y negated: 108 pixels upward on a
            // 1080-pixel screen sends y = -0.1.
            float x = pixelDeltaPosition.x / Screen.width;
            float y = -(pixelDeltaPosition.y / Screen.height);
    
            m_deviceInput.SendMouseMove(x, y);
    
        };
    
    
        c.onMouseDragCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
        {
            float x = pixelDeltaPosition.x / Screen.width;
            float y = -(pixelDeltaPosition.y / Screen.height);
    
            m_deviceInput.SendMouseMove(x, y);
        };
    
        c.onMouseScrollCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
        {
            float x = pixelDeltaPosition.x / Screen.width;
            float y = -(pixelDeltaPosition.y / Screen.height);
    
            m_deviceInput.SendMouseScroll(x, y);
        };
    
        c.onMouseUpCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
        {
            m_deviceInput.SendMouseAction(EDeviceInputAction.MouseLeftUp);
        };
    
        c.onMouseLeftClickCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
        {
            m_deviceInput.SendMouseAction(EDeviceInputAction.MouseLeftClick);
        };
    
        c.onMouseRightClickCallback += delegate (syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition)
        {
            m_deviceInput.SendMouseAction(EDeviceInputAction.MouseRightClick);
        };
    
        m_text.onEndEdit.AddListener(onEndEditText);
        m_text.onValueChanged.AddListener(onChangeText);
    
        // The panel starts hidden, shifted left by the options button's x, which matches _show
        // starting false.
        Vector3 pos = m_show.transform.position;
        pos.x -= m_options.transform.position.x;
        m_show.transform.position = pos;
        m_options.onClick.AddListener(onShow);
    
        m_back.onClick.AddListener(onBack);
    
        m_esc.onClick.AddListener(onEsc);
    }
    
    // Update is called once per frame
    void Update()
    {
    
    }
    
    void OnApplicationPause(bool pause)
    {
        // Stopping on pause and restarting on resume happen only when auto-start is on.
        if (pause)
        {
            if (m_alwaysStart)
            {
                m_deviceInput.Stop();
            }
        }
        else
        {
            if (m_alwaysStart)
            {
                m_deviceInput.Start();
            }
        }
    }
    
    void onShow()
    {
        _show = !_show;
        // Stopping first keeps two slides from moving the panel at once. The coroutine is then
        // started by name with the new state.
        StopAllCoroutines();
        StartCoroutine("co_show", _show);
    }
    
    void onBack()
    {
        m_deviceInput.SendKeyboardVirtualKey(EVirtualKey.Back);
    }
    
    void onEsc()
    {
        m_deviceInput.SendKeyboardVirtualKey(EVirtualKey.Escape);
    }
    
    void onEndEditGateway(string text)
    {
        save_setting(text);
    }
    
    void onChangeGateway(string text)
    {
        // Every keystroke rewrites the stored settings; the running device input is not retargeted
        // here.
        save_setting(text);
    }
    
    void onSensitivity(float value)
    {
        PlayerPrefs.SetFloat("sensitivity", value);
        m_deviceInput.sensitivity = value;
    }
    
    void onChangeStart(bool isOn)
    {
        PlayerPrefs.SetInt("start", isOn == true ? 1 : 0);
        m_alwaysStart = isOn;
        
        if (isOn)
        {
            // Saves the field first and reads the settings back, so the device input uses the
            // host, port and type just parsed.
            save_setting(m_gateway.text);
            string t = PlayerPrefs.GetString("type");
            string s = PlayerPrefs.GetString("gateway");
            ushort p = (ushort)PlayerPrefs.GetInt("gateway_port");
            m_deviceInput.SetGateway(s, p, t);
            m_deviceInput.Start();
        }
        else
        {
            m_deviceInput.Stop();
        }
    }
    
    private void save_setting(string text)
    {
        string t = "tcp";
    
        string s = string.Empty;
        ushort p = 19000;
    
        // Accepts host, host:port or host:port:type; type defaults to tcp and port to 19000. A
        // port that fails to parse as a ushort, such as "host:70000", is stored as 0, because
        // TryParse sets its out value to 0 on failure. Any other number of parts stores an empty
        // host with the defaults.
        string[] m = text.Split(':');
    
        switch (m.Length)
        {
        case 1:
            s = m[0];
            break;
    
        case 2:
            s = m[0];
            ushort.TryParse(m[1], out p);
            break;
    
        case 3:
            s = m[0];
            ushort.TryParse(m[1], out p);
            t = m[2];
            break;
        }
    
        PlayerPrefs.SetString("type", t);
        PlayerPrefs.SetString("gateway", s);
        PlayerPrefs.SetInt("gateway_port", p);
    }
    
    void onEndEditText(string text)
    {
        int a = text.Length;
        int lengh = m_lastString.Length;
    
        if (a > lengh)
        {
            // Sends only the characters added since the last change, ahead of the Return key.
            m_deviceInput.SendKeyboardText(text.Substring(lengh, a - lengh));
        }
    
        m_deviceInput.SendKeyboardVirtualKey(EVirtualKey.Return);
    
        // m_lastString is cleared before the field. Clearing the field raises onValueChanged, and
        // with both strings empty onChangeText sends nothing, rather than a Back for every
        // character.
        m_lastString = string.Empty;
        m_text.text = string.Empty;
    }
    
    void onChangeText(string text)
    {
    
        syvelin.Console.WriteLine("Text Changed!!!");
        
        int a = text.Length;
        int lengh = m_lastString.Length;
    
        // Only lengths are compared: "abc" to "abcd" sends "d", "abcd" to "ab" sends two Back
        // keys, and an edit that keeps the length sends nothing.
        if (a > lengh)
        {
            m_deviceInput.SendKeyboardText(text.Substring(lengh, a - lengh));
        }
        else if (a < lengh)
        {
            for (int i = a; i < lengh; i++)
            {
                m_deviceInput.SendKeyboardVirtualKey(EVirtualKey.Back);
            }
        }
    
        m_lastString = text;
    }
    
    System.Collections.IEnumerator co_show(bool show)
    {
        // Lerp runs from the current position, held in end, toward the target, held in start.
        // Showing targets x = 0; hiding shifts left by the options button's x.
        Vector3 start = m_show.transform.position;
        Vector3 end = start;
    
        if (show)
        {
            start.x = 0;
        }
        else
        {
            start.x -= m_options.transform.position.x;
        }
    
        float time = 0;
        float delta = 0.0f;
    
        while (true)
        {
            // Progress is clamped to 1, and the loop breaks only after applying it, so the panel
            // lands exactly on the target. At 0.1 s, delta is 0.4.
            delta = time / 0.25f;
            if (delta > 1.0f)
            {
                delta = 1.0f;
            }
            m_show.transform.position = Vector3.Lerp(end, start, delta);
    
    
            time += Time.deltaTime;
    
            if (delta == 1.0f)
            {
                break;
            }
            yield return null;
        }
    }
}
