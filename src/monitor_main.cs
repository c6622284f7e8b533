/*
 * Drives a Unity monitor app that logs in to an Eden server through a driver, asks it for every
 * parameter's name and value, and lists the incoming frames in a scrolling monitor. Awake reads
 * the settings asset and PlayerPrefs, starts the GUI system, may show a PIN screen, and creates
 * the client whose driver sends the callbacks. Start builds the login screen and loader bar and
 * wires the driver's error, download and ready callbacks. A finished database download replaces
 * the login screen with the monitor popup, and closing that popup stops the driver and runs Start
 * again. m_names links frame handling to display: configuration responses fill it and print_frame
 * reads it.
 */
using syvelin;
using syvelin.Eden;
using static syvelin.Storage.Data;
using syvelin.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Eden = syvelin.Eden;
using GuiSystem = syvelin.Unity.Gui.System;

public class monitor_main : MonoBehaviour
{
    /// <summary>
    /// Passed to the login screen as its appVersion.
    /// </summary>
    string eve_classic_version = "1.0.0 (07/09/2016) 11:00";

    #region GuiSkin  
    /// <summary>
    /// Stays Unknown when the settings asset is missing or cannot be parsed, because Awake swallows
    /// that exception.
    /// </summary>
    private syvelinEGui3dSkinPro skin = syvelinEGui3dSkinPro.Unknown;
    /// <summary>
    /// Read per selected app from the settings asset and passed to GuiSystem.Init.
    /// </summary>
    private bool forceInput;
    #endregion

    #region Model
    private List<Tree> model;
    private ResourcesManager m_resources = new ResourcesManager();
    #endregion

    /// <summary>
    /// Set by CreateLogin and set back to null in onSceneReady once the login screen has been
    /// destroyed.
    /// </summary>
    private syvelinIGui3dEveLoginProController login = null;
    /// <summary>
    /// Created in CreateLogin, which runs from Start, so handlers that run before Start cannot use
    /// it yet.
    /// </summary>
    private syvelinIGui3dEveLoginLoaderProController _loginLoader;
    /// <summary>
    /// Exists only while the PIN screen is shown and is destroyed after a correct PIN.
    /// </summary>
    private syvelinIGui3dEvePinButtonMatrixProController _pin;
    private syvelinIGui3dEvePopUpProController _monitorPopUp;
    private syvelinIGui3dEveMonitorProController _monitor;

    private Color32 _homeButtonColorA = Color.white;
    private Color32 _homeButtonColorB = Color.black;
    private bool useVibration = true;

    private bool infoState;
    private bool _backIsVisible;
    private bool isLogged;

    /// <summary>
    /// 1 means the PIN lock is on. CreateLogin checks it so it does not auto-connect while a PIN is
    /// still needed.
    /// </summary>
    private int pinValue = 0;
    private bool autoLogoutOnReload = false;
    private bool isMainBarHide = false;

    private syvelinAccounts accounts = new syvelinAccounts();
    /// <summary>
    /// Maps parameter IDs to names taken from configuration responses. A Collection frame clears
    /// it, and print_frame reads it to label each row.
    /// </summary>
    Dictionary<UInt32, string> m_names = new Dictionary<uint, string>();

    /// <summary>
    /// Colors used by print_frame in the rich-text row, turned into hex by ColorToHex. The scope
    /// colors depend on the frame's scope.
    /// </summary>
    private Color ColorDate = Color.gray;
    private Color ColorName = Color.gray;
    private Color ColorParameterID = Color.gray;
    private Color ColorScopeRead = Color.gray;
    private Color ColorScopeResponse = Color.gray;
    private Color ColorScopeWrite = Color.gray;
    private Color ColorScopePhysical = Color.gray;
    private Color ColorValueType = Color.gray;
    private Color ColorValue = Color.gray;

    private syvelinEdenClient m_client;
    /// <summary>
    /// Bit flags for GuiSystem.Init. Bit 0 is set when effects are on.
    /// </summary>
    private int FX = 0;

    private syvelinIEdenClientController m_eve;

    /// <summary>
    /// The order of steps matters: GuiSystem.Init must run before openPin, which reads
    /// GuiSystem.mainCamera, and m_eve is set only at the end. If any step throws, the outer catch
    /// skips the rest without logging.
    /// </summary>
    void Awake()
    {
        try
        {
            // An empty JSON string makes FromJson or the index lookups throw, and the inner catch
            // keeps the defaults.
            TextAsset text_asset = Resources.Load("JalrovexSetting") as TextAsset;
            String jsonString = String.Empty;
            if (text_asset != null && text_asset.text != String.Empty)
                jsonString = text_asset.text;

            try
            {
                JalrovexSettingData settings = JsonUtility.FromJson<JalrovexSettingData>(jsonString);
                // selectedApp indexes both per-app arrays, so both must hold an entry at that
                // index.
                this.skin = settings.appsSkin[settings.selectedApp];
                this.forceInput = settings.useForceInput[settings.selectedApp];
            }
            catch { }

            Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
            Setting.Create();

            // -1 is the default when the preference has never been saved. It counts as on, so
            // effects and vibration are enabled on first run.
            int fxValue = PlayerPrefs.GetInt("useFX", -1);
            // A stored value other than -1, 0 or 1 leaves FX at 0 and useVibration true, and does
            // not touch msUtility.useFX.
            if (fxValue == 0)
            {
                this.FX = 0;
                msUtility.useFX = false;
                this.useVibration = false;
            }
            else if (fxValue == 1 || fxValue == -1)
            {
                this.FX |= 1;
                msUtility.useFX = true;
                this.useVibration = true;
            }
            GuiSystem.Init(this, 60, this.forceInput, this.skin, this.FX);

            // Unset (-1) or 0 keeps the system sleep setting. Only 1 keeps the screen awake.
            int wakeLockValue = PlayerPrefs.GetInt("alwaysOnScreen", -1);
            if (wakeLockValue == -1 || wakeLockValue == 0)
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            else if (wakeLockValue == 1)
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

            int autoLogoutValue = PlayerPrefs.GetInt("autoLogout", -1);
            if (autoLogoutValue == -1 || autoLogoutValue == 0)
                this.autoLogoutOnReload = false;
            else if (autoLogoutValue == 1)
                this.autoLogoutOnReload = true;
            
            int screenOverrideValue = PlayerPrefs.GetInt("screenOverride", -1);
            string defaultOrientation = PlayerPrefs.GetString("defaultOrientation", String.Empty);
            // Without an override the Eve orientation is used. With one, the stored orientation
            // name is converted, and an empty name is still passed to the converter.
            if (screenOverrideValue == 0 || screenOverrideValue == -1)
                msScreen.Init(EMsScreenOrientation.Eve, false);
            else
                msScreen.Init(msScreen.ToEMsScreenOrientation(defaultOrientation), true);

            // Accounts must be loaded before openPin, because the PIN callback reads
            // favoriteAccounts.
            accounts.LoadStorage();
            openPin();

            MediaStreamManager mediaStream = this.gameObject.AddComponent<MediaStreamManager>();

            // The client's view starts hidden and is placed under this object's parent at z -1.
            // Its controller is kept in m_eve for every later driver call.
            m_client = this.BuildEdenClient();
            m_client.syvelinController.view.item.isActive = false;
            m_client.gameObject.name = "m_client";
            m_client.gameObject.transform.parent = this.transform.parent;
            m_client.gameObject.transform.localPosition = new Vector3(0, 0, -1);
            m_eve = m_client.syvelinController;
            // The driver handles at most 20 messages per frame. These += subscriptions send start,
            // stop, connect and frame events to the handlers below.
            m_eve.driver.maxMessagePerFrame = 20;
            m_eve.driver.onStartCallback += new DriverEve.PrtOnStartCallback(client_onStartCallback);
            m_eve.driver.onStopCallback += new DriverEve.PrtOnStopCallback(client_onStopCallback);
            m_eve.driver.onConnectedCallback += new DriverEve.PrtOnConnectedCallback(client_onConnectedCallback);
            m_eve.driver.onFrameCallback += new DriverEve.PrtOnFrameCallback(client_onFrameCallback);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Start also runs again from DestroyMonitorUI, so each run builds a new login screen and
    /// loader. Using = rather than += keeps repeated runs from stacking these handlers.
    /// </summary>
    void Start()
    {
        try
        {
            this.CreateLogin();
            m_eve.driver.onErrorCallback = this.onError;
            m_eve.driver.onConnectedCallback = this.onConnectedCallback;
            m_eve.driver.onReconnectCallback = this.onReconect;
            m_eve.driver.onDbReadyCallback = this.onSceneReady;
            m_eve.driver.onDonwloadingDbCallback = this.onSceneLoading;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The PIN screen appears only when pinActive is 1 and a PIN is stored. Otherwise nothing is
    /// created and _pin stays null.
    /// </summary>
    private void openPin()
    {
        String pin = PlayerPrefs.GetString("pin", String.Empty);
        pinValue = PlayerPrefs.GetInt("pinActive", 0);
        if (pinValue == 1 && (pin != String.Empty))
        {
            _pin = (msFactory.CreatePin("_pin"));
            // Fills the camera's visible world area, centered, at a fixed depth of -0.06. The
            // screen-change handler below applies the same layout again after a resize.
            _pin.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            _pin.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            _pin.item.transform.localPosition = new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -0.06f);
            // A correct PIN removes the screen. With exactly one favorite account it connects
            // straight away on port 18000, doing what CreateLogin skips while the PIN is active.
            _pin.onCorrectInsertPin += (sender =>
            {
                Destroy(_pin.item.gameObject);

                if (this.accounts.favoriteAccounts.Count == 1)
                {
                    this.m_eve.driver.Stop();
                    this._loginLoader.Slider.filledAreaColor = GuiSystem.skin.eveFeedbackColor;
                    this._loginLoader.Slider.SetValue(100);
                    this._loginLoader.setInfo("Loading ...");
                    this._loginLoader.item.isActive = true;
                    this.m_eve.driver.Start(this.accounts.favoriteAccounts[0].host, 18000, this.accounts.favoriteAccounts[0].user, this.accounts.favoriteAccounts[0].password);
                }
            });

            // Keeps the PIN item's layer equal to the layer reported by the change callback.
            _pin.item.onLayerChangedCallback += (oObj, previousLayer) =>
            {
                _pin.item.layer = oObj.layer;
            };

            _pin.item.onScreenChangedCallback += (float w, float h) =>
            {
                _pin.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
                _pin.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                _pin.item.transform.localPosition = new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -0.06f);
            };
            // The same stored PIN that enabled the screen becomes the value the user's entry is
            // checked against.
            String tmpPin = PlayerPrefs.GetString("pin", String.Empty);
            _pin.setPin(tmpPin);
        }
    }

    private void client_onStartCallback(DriverEve sender)
    {
        Debug.Log("Start");
    }

    private void client_onStopCallback(DriverEve sender)
    {
        Debug.Log("Stop");
    }

    private void client_onConnectedCallback(DriverEve sender, Eden.TcpClient.EState eState, object info)
    {
        Debug.Log(info.ToString() + " " + eState.ToString());
    }

    /// <summary>
    /// Handles the frame types that drive the query cycle, and sends all other frames to the
    /// monitor. A Collection frame lists parameter IDs: the name table is cleared and each ID gets
    /// both a configuration query and a value query. The answers come back as ConfigurationResponse
    /// frames and ordinary value frames.
    /// </summary>
    private void client_onFrameCallback(DriverEve sender, IFrame iFrame)
    {
        switch (iFrame.parameterID)
        {
            case (UInt32)EParameterID.Collection:
                UInt32[] uints = iFrame.GetDataAsUInt32Array();
                m_names.Clear();
                for (int i = 0; i < uints.Length; i++)
                {
                    sender.eve.QueryParameterConfiguration(uints[i]);
                    sender.eve.QueryParameterValue(uints[i]);
                }
                break;

            case (UInt32)EParameterID.ConfigurationResponse:
                // Turning off the resolver stops XmlDocument from loading external resources while
                // parsing the server's text.
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.PreserveWhitespace = true;
                try
                {
                    xd.LoadXml(iFrame.GetAsString());
                    // The document's first child is treated as the configuration element, and its
                    // name is not checked.
                    XmlNode xnConfiguration = xd.FirstChild;
                    if (xnConfiguration != null)
                    {
                        uint id = 0;
                        string name = String.Empty;
                        XmlNodeList childsNodeList = xnConfiguration.ChildNodes;
                        if (childsNodeList != null)
                        {
                            // Scans the direct children for one named "name", ignoring case. If
                            // there are several, the last one wins. For example, <cfg
                            // id="42"><name>Temp</name></cfg> gives name "Temp".
                            for (int i = 0; i < childsNodeList.Count; i++)
                            {
                                XmlNode xn = childsNodeList[i];
                                if (xn != null && String.Equals(xn.Name, "name", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    name = xn.FirstChild.Value;
                                }
                            }
                        }
                        // A missing id attribute, an empty name element or a bad document throws
                        // here or above. The catch writes the exception to the console, and the
                        // table is not updated for that frame.
                        XmlNode xnId = xnConfiguration.Attributes.GetNamedItem("id");
                        if (UInt32.TryParse(xnId.Value, out id))
                        {
                            // Adds or replaces the entry, so a repeated response for an ID keeps
                            // the newest name. The example above adds 42 → "Temp" and the line
                            // "[42][Temp]".
                            if (m_names.ContainsKey(id))
                                m_names[id] = name;
                            else
                                m_names.Add(id, name);

                            AddLine("[" + id + "][" + name + "]");
                        }
                    }
                }
                catch (Exception ex)
                {
                    syvelin.Console.WriteLine(ex.ToString());
                }
                finally
                {
                    xd = null;
                }
                break;

            case (UInt32)EParameterID.ConfigurationQuery:
                // A configuration query from the server is answered by asking for the parameter
                // UIDs.
                sender.eve.QueryParametersUID();
                break;

            default:
                print_frame(iFrame);
                break;
        }
    }

    /// <summary>
    /// Builds two forms of one row: a tab-separated plain row with the full value, and a colored
    /// rich-text row whose value is cut to fit. Only the plain row is passed to AddLine's first
    /// argument.
    /// </summary>
    private void print_frame(IFrame iFrame)
    {
        //print on monitor window
        String strRawData = String.Empty;
        String strGuiData = String.Empty;

        String sDate = DateTime.Now.ToString();
        // IDs with no received configuration get an empty name.
        String sName = m_names.ContainsKey(iFrame.parameterID) ? m_names[iFrame.parameterID] : String.Empty;
        String sParameterID = String.Empty;
        // IDs above 1010000 are shown as EEveCommand names and others as plain numbers. String
        // concatenation calls the enum's ToString.
        if (iFrame.parameterID > 1010000)
            sParameterID += (EEveCommand)iFrame.parameterID;
        else
            sParameterID += iFrame.parameterID;
        String sScope = iFrame.scope.ToString();

        String sScopeColor = String.Empty;
        // Scopes not listed here get an empty color string in the color tag.
        switch (iFrame.scope)
        {
            case EProtocolDataFrameScope.Read:
                sScopeColor = syvelinMathUtility.ColorToHex(ColorScopeRead);
                break;

            case EProtocolDataFrameScope.Response:
                sScopeColor = syvelinMathUtility.ColorToHex(ColorScopeResponse);
                break;

            case EProtocolDataFrameScope.Write:
                sScopeColor = syvelinMathUtility.ColorToHex(ColorScopeWrite);
                break;

            case EProtocolDataFrameScope.Physical:
                sScopeColor = syvelinMathUtility.ColorToHex(ColorScopePhysical);
                break;
        }

        String sValueType = iFrame.typeValue.ToString();
        String sValue = iFrame.GetAsObject().ToString();
        // Binary values are shown as hex, one byte after another, starting at dataPtrIndex in
        // bufferPtr. For example, bytes 1 and 171 become "0x01 0xAB ".
        if (iFrame.typeValue == EValue.BinaryData)
        {
            uint dataPtrSize = iFrame.dataSize;
            sValue = String.Empty;
            for (uint i = 0; i < dataPtrSize; i++)
                sValue += String.Format("0x{0:X2} ", iFrame.bufferPtr[iFrame.dataPtrIndex + i]);
        }

        int maxLineLength = 200;//MaxLineLength
        // Adds up the five other fields plus two characters of bracket overhead for each one. For
        // example, fields totalling 150 characters give 160, which leaves 40 for the value.
        int currentLineLength = sDate.Length + 2 + sName.Length + 2 + sParameterID.Length + 2 + sScope.Length + 2 + sValueType.Length + 2;
        int restLineLength = maxLineLength - currentLineLength;
        String sValueCut = sValue;
        // With 40 left, a 60-character value is cut to 35 characters plus " ...]" (5 characters),
        // which is 40. A value of 38 characters or fewer is kept whole.
        if (sValue.Length + 2 > restLineLength)
            sValueCut = sValue.Substring(0, restLineLength - 5) + " ...]";

        // The plain row puts the parameter ID before the name, the same order as the colored row.
        strRawData = sDate + "\t" + sParameterID + "\t" + sName + "\t" + sScope + "\t" + sValueType + "\t" + sValue;
        strGuiData = "[<color=#" + syvelinMathUtility.ColorToHex(ColorDate) + ">" + sDate + "</color>]";
        strGuiData += "[<color=#" + syvelinMathUtility.ColorToHex(ColorParameterID) + ">" + sParameterID + "</color>]";
        strGuiData += "[<color=#" + syvelinMathUtility.ColorToHex(ColorName) + ">" + sName + "</color>]";
        strGuiData += "[<color=#" + sScopeColor + ">" + sScope + "</color>]";
        strGuiData += "[<color=#" + syvelinMathUtility.ColorToHex(ColorValueType) + ">" + sValueType + "</color>]";
        strGuiData += "[<color=#" + syvelinMathUtility.ColorToHex(ColorValue) + ">" + sValueCut + "</color>]";

        AddLine(strRawData, strGuiData);
    }

    /// <summary>
    /// Shows the text for the state and the address. When the connection is Opened it stops the
    /// error tint coroutine and hides the loader.
    /// </summary>
    private void onInfo(IEveClientController sender, TcpClient.EState eState, String strInfo)
    {
        this._loginLoader.setInfo(SetErrorOrInfoString(eState, sender.currentAddress));
        if (eState == TcpClient.EState.Opened)
        {
            StopCoroutine("co_DownloadSliderError");
            this._loginLoader.item.isActive = false;
        }
    }

    /// <summary>
    /// Shows the error text. If the loader is hidden it is shown with its slider at 1 before the
    /// tint starts, and if it is already showing only the tint starts again. An Opened state then
    /// stops the coroutine by name and hides the loader.
    /// </summary>
    private void onError(DriverEve sender, TcpClient.EType eType, TcpClient.EState eState, object info)
    {
        this._loginLoader.setInfo(SetErrorOrInfoString(eState, sender.connectionAddress));

        if (_loginLoader != null && _loginLoader.item.isActive == false)
        {
            this._loginLoader.item.isActive = true;
            this._loginLoader.Slider.SetValue(1);
            StartCoroutine("co_DownloadSliderError");
        }
        else if (_loginLoader != null && _loginLoader.item.isActive == true)
        {
            StartCoroutine("co_DownloadSliderError");
        }

        if (eState == TcpClient.EState.Opened)
        {
            StopCoroutine("co_DownloadSliderError");
            this._loginLoader.item.isActive = false;
        }
    }

    private void onReconect(DriverEve sender)
    {
    }

    private void onConnectedCallback(DriverEve sender, Eden.TcpClient.EState eState, object info)
    {
    }

    /// <summary>
    /// Tints the slider fill orange and then puts back the saved color. A missing loader or slider
    /// throws inside the try and is ignored.
    /// </summary>
    IEnumerator co_DownloadSliderError()
    {
        try
        {
            // The current fill color is saved so it can be put back after the tint.
            Color32 c = this._loginLoader.Slider.filledAreaColor;
            this._loginLoader.Slider.filledAreaColor = new Color32((byte)255, (byte)79, (byte)0, (byte)100);
            new WaitForSeconds(1);
            this._loginLoader.Slider.filledAreaColor = c;
        }
        catch (Exception)
        {
        }
        yield return null;
    }

    /// <summary>
    /// Runs when the database is ready. It marks the session logged in, hides the loader, destroys
    /// the login screen and opens the monitor titled with the connection address.
    /// </summary>
    private void onSceneReady(DriverEve sender, String strDbFile, String strUser)
    {
        this._loginLoader.setInfo("Loading ...");
        this.isLogged = true;
        if (this._loginLoader != null && this._loginLoader.item.isActive == true)
        {
            this._loginLoader.item.isActive = false;
        }

        if (this.login != null)
        {
            Destroy(this.login.item.gameObject);
            this.login = null;
        }

        this.BuildMonitorUI(sender.connectionAddress);
    }

    /// <summary>
    /// Keeps the loader visible while the database downloads and moves the slider to the reported
    /// percentage.
    /// </summary>
    private void onSceneLoading(DriverEve sender, TcpClientEve.IDownloadConfiguration iDonwload)
    {
        this._loginLoader.setInfo("Loading ...");
        msUtility.SetHomeState(EEditMode.Normal);

        if (this._loginLoader != null && this._loginLoader.item.isActive == false)
        {
            this._loginLoader.item.isActive = true;
            this._loginLoader.Slider.filledAreaColor = GuiSystem.skin.eveSelectionColor;
        }
        // The color is also set when the loader was already showing, for example with the feedback
        // color from a connect, so the download always shows the selection color.
        if (this._loginLoader.Slider.filledAreaColor != GuiSystem.skin.eveSelectionColor)
            this._loginLoader.Slider.filledAreaColor = GuiSystem.skin.eveSelectionColor;
        this._loginLoader.Slider.SetValue(iDonwload.percentage);
    }

    /// <summary>
    /// The new object is marked static and only holds the client component. Awake sets its name,
    /// parent and position.
    /// </summary>
    public syvelinEdenClient BuildEdenClient()
    {
        GameObject go = new GameObject("syvelinEdenClient");
        go.isStatic = true;            
        syvelinEdenClient syvelinEdenClient = go.AddComponent<syvelinEdenClient>();
        return syvelinEdenClient;
    }

    public static String SetErrorOrInfoString(Eden.TcpClient.EState eState, String ip = "")
    {
        String message = String.Empty;
        switch (eState)
        {
            case Eden.TcpClient.EState.AuthenticationFailed:
                message = "Authentication failed : please check credentials";
                break;

            case Eden.TcpClient.EState.CanNotReachTheHost:
                message = "Can not reach the host : please check your internet connection";
                break;

            case Eden.TcpClient.EState.Closed:
                break;

            case Eden.TcpClient.EState.ConnectionError:
                if (ip != String.Empty)
                    message = "Connection error : can not reach the server " + ip;
                else
                    message = "Connection error : can not reach the server";
                break;

            case Eden.TcpClient.EState.MaxClientsReached:
                message = "Max clients reached";
                break;

            case Eden.TcpClient.EState.Opened:
                break;

            case Eden.TcpClient.EState.StreamError:
                break;

            default:
                message = "General error : please restart the application";
                break;
        }

        return message;
    }

    /// <summary>
    /// Any existing monitor is removed first. If a popup is present, that also stops the driver and
    /// runs Start again before the new popup is built.
    /// </summary>
    private void BuildMonitorUI(String connectionName)
    {
        this.DestroyMonitorUI();

        this._monitorPopUp = msFactory.CreatePopUp();
        this._monitorPopUp.item.name = "_monitorPopUp";
        this._monitorPopUp.iconTexture = null;
        this._monitorPopUp.iconColor = (Color32)new Color(0, 0,0,0);
        this._monitorPopUp.title = msUtility.Translate("Monitor " + connectionName);
        this._monitorPopUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
        this._monitorPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        // Full-screen popup at depth -0.005. The screen-change handler below applies the same size
        // and position again after a resize.
        this._monitorPopUp.item.transform.localPosition = new Vector3(this._monitorPopUp.item.transform.localPosition.x, this._monitorPopUp.item.transform.localPosition.y, -0.005f);
        this._monitorPopUp.item.onScreenChangedCallback = (float width, float height) =>
        {
            this._monitorPopUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            this._monitorPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            this._monitorPopUp.item.transform.localPosition = new Vector3(this._monitorPopUp.item.transform.localPosition.x, this._monitorPopUp.item.transform.localPosition.y, -0.005f);
        };

        // Holds only the monitor and does not close on click. The back button goes through
        // DestroyMonitorUI, which also ends the connection.
        this._monitorPopUp.oneItem = true;
        this._monitorPopUp.closeOnClick = false;
        this._monitorPopUp.onClickBack = new syvelinGui3dEvePopUpProEvent(sender =>
        {
            this.DestroyMonitorUI();
        });

        this._monitor = msFactory.CreateMonitor();
        this._monitor.item.name = "_monitor";
        this._monitor.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
        this._monitor.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        // The monitor's pause and resume buttons pause and resume the driver itself, not just the
        // display.
        this._monitor.onPause = new syvelinGui3dEveMonitorProEvent((sender) =>
        {
            this.m_eve.driver.Pause();
        });
        this._monitor.onResume = new syvelinGui3dEveMonitorProEvent((sender) =>
        {
            this.m_eve.driver.Resume();
        });
        this._monitorPopUp.list.AddItem(this._monitor, null);
        this._monitorPopUp.Update();
    }

    /// <summary>
    /// Does nothing when no popup exists. Otherwise it closes the popup, stops the driver and runs
    /// Start again so a new login screen appears. With one favorite account and no PIN, that rerun
    /// connects again at once.
    /// </summary>
    private void DestroyMonitorUI()
    {
        if (this._monitorPopUp != null)
        {
            this._monitorPopUp.ClosePopUp();
            this._monitorPopUp = null;
            this.m_eve.driver.Stop();
            this.Start();            
        }
    }

    /// <summary>
    /// Rows are dropped until the monitor exists, and also when they are 16382 characters or
    /// longer. Each row is logged as Info.
    /// </summary>
    private void AddLine(string strRow, string strGui = "")
    {
        if (_monitor != null && strRow.Length < 16382)
            _monitor.addLogToList(strRow, ELogType.Info);
    }

    /// <summary>
    /// Builds the full-screen login and the loader bar, wires their events, fills in default
    /// accounts when none are stored, and may connect automatically.
    /// </summary>
    private void CreateLogin()
    {
        this.login = msFactory.CreateEveLogin();
        this.login.appVersion = eve_classic_version;
        this.login.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
        this.login.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        this.login.item.onScreenChangedCallback += (float w, float h) =>
        {
            this.login.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            this.login.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        };

        this._loginLoader = msFactory.CreateLoginLoader("_loginLoader");
        // The loader spans the screen width at 0.6 of a row's height, anchored bottom-left at
        // depth -99 on the no-blur GUI layer. It starts hidden.
        this._loginLoader.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(0.0f) * 0.6f);
        this._loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
        this._loginLoader.item.transform.localPosition = new Vector3(this._loginLoader.item.transform.localPosition.x, this._loginLoader.item.transform.localPosition.y, -99);
        this._loginLoader.item.onScreenChangedCallback = (float w, float h) =>
        {
            this._loginLoader.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(0.0f) * 0.6f);
            this._loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
            this._loginLoader.item.transform.localPosition = new Vector3(this._loginLoader.item.transform.localPosition.x, this._loginLoader.item.transform.localPosition.y, -99);
        };
        this._loginLoader.item.isActive = false;
        this._loginLoader.item.layer = GuiSystem.mainGuiNoBlurLayerID;

        // Entering edit mode stops any connection and resets the loader to empty and hidden.
        this.login.onEnterInEditMode = (sender, data) =>
        {
            this.m_eve.driver.Stop();
            this._loginLoader.Slider.SetValue(0);
            this._loginLoader.setInfo(String.Empty);
            this._loginLoader.item.isActive = false;
        };
        // Stops the driver before starting a new session on port 18000 with the entered host, user
        // and password, and shows a full feedback-colored bar meanwhile.
        this.login.onConnectLoginCallback = (sender, data) =>
        {
            this.m_eve.driver.Stop();
            this._loginLoader.Slider.filledAreaColor = GuiSystem.skin.eveFeedbackColor;
            this._loginLoader.Slider.SetValue(100);
            this._loginLoader.item.isActive = true;
            this.m_eve.driver.Start(data.host, 18000, data.username, data.password);            
            this._loginLoader.setInfo("Loading ...");
        };

        // Settings changes are only announced here. The values are read again in Awake on the next
        // launch.
        this.login.onEditSetting = (senders) =>
        {
            msUtility.showGfxMessage("Restart the application to apply new settings", msUtility.EMessaggeBoxLogType.Normal, null);
        };

        // An empty store is filled with the default accounts, so favoriteAccounts can be set
        // before the check below.
        if (accounts.accounts.Count == 0)
        {
            foreach (syvelinIAccount item in accounts.defaultAccount)
                accounts.AddStorage(item);
        }

        // Connects automatically only with exactly one favorite and no active PIN. With a PIN, the
        // PIN screen's callback makes the same connection after a correct entry.
        if (accounts.favoriteAccounts.Count == 1 && pinValue == 0)
        {
            this.m_eve.driver.Stop();
            this._loginLoader.Slider.filledAreaColor = GuiSystem.skin.eveFeedbackColor;
            this._loginLoader.Slider.SetValue(100);
            this._loginLoader.setInfo("Loading ...");
            this._loginLoader.item.isActive = true;
            this.m_eve.driver.Start(this.accounts.favoriteAccounts[0].host, 18000, this.accounts.favoriteAccounts[0].user, this.accounts.favoriteAccounts[0].password);
        }
    }

    #region Property
    private static syvelinIGui3dEveLoginProEvent ays;
    #endregion
}
