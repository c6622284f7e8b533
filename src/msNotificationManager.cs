/*
 * Connects the UTNotifications push service to the app: Init hooks the manager's registration,
 * click and receive events, initializes it and reports device state. Two HTTP GET requests keep a
 * notification server informed. UpdateState sends the device identifier, the locally stored
 * licensed accounts and the push registration id, while SendInfoToJalrovex sends the current
 * server connection's project hash, user and serial. Both read the registration id in
 * _registrationId, which is empty until SendRegistrationId fires and then sends both requests
 * again. Received notifications are shown in a viewer created on first use, with an icon taken
 * from the referenced scene component when the current user is listed.
 */
using System;
using System.Net;

using System.Collections;
using System.Collections.Generic;

using fastJSON;

using UnityEngine;

using UTNotifications;

using syvelin.Unity;
using syvelin.Unity.Gui;

class msNotificationManager
{
    /// <summary>
    /// Null until Init obtains Manager.Instance; callers check it for null, and the click handler
    /// relies on its catch instead.
    /// </summary>
    private Manager notificationsManager = null;

    /// <summary>
    /// Set by SendInfoToJalrovex; until then SendRegistrationId skips that request and received
    /// notifications always get the default icon.
    /// </summary>
    private IEveClientController _eveConnection = null;
    private eve_model _model = null;
    private syvelinIGui3dNotificationViewerProController _notificationViewer = null;
    private string _serverIP = string.Empty;
    private int _serverPort = -1;
    private string _md5Project = string.Empty;
    private string _username = string.Empty;
    private string _serverSeriesID = string.Empty;
    /// <summary>
    /// Push registration id from the provider; empty until SendRegistrationId runs, so earlier
    /// requests send an empty device_id and par3.
    /// </summary>
    private string _registrationId = string.Empty;

    /// <summary>
    /// Reads false and ignores writes while no manager exists.
    /// </summary>
    public bool enableNotification
    {
        get { if (notificationsManager != null) return notificationsManager.NotificationsEnabled(); return false; }
        set { if (notificationsManager != null) notificationsManager.SetNotificationsEnabled(value); }
    }

    public msNotificationManager()
    {
    }

    /// <summary>
    /// The handlers are attached before Initialize, so any event raised from then on reaches them.
    /// </summary>
    public void Init(eve_model model = null)
    {
        _model = model;
        
        try
        {
            notificationsManager = Manager.Instance;

            if (notificationsManager != null)
            {
                notificationsManager.OnSendRegistrationId += SendRegistrationId;
                notificationsManager.OnNotificationClicked += OnNotificationClicked;
                notificationsManager.OnNotificationsReceived += OnNotificationsReceived;
                bool result = notificationsManager.Initialize(true, 0, true);
                syvelin.Console.WriteLine("UTNotifications Initialize: " + result);
            }
        }
        catch (System.Exception e)
        {
            syvelin.Console.WriteLine(e.Message + " " + e.StackTrace);
        }
        // Runs even when initialization threw, reporting state with whatever registration id is
        // known, possibly empty.
        UpdateState();
    }
    
    public void SendInfoToJalrovex(IEveClientController eveConnection)
    {
        _eveConnection = eveConnection;
        _serverIP = eveConnection.currentAddress;
        _serverPort = 18000;
        _md5Project = eveConnection.serverDbMd5;
        _username = eveConnection.userName;
        _serverSeriesID = eveConnection.serverSerial;

        // The host comes from the notifyServer player preference, with a built-in default when it
        // is unset.
        string url = string.Format("http://" + PlayerPrefs.GetString("notifyServer", "notify.example") + "/services/updaterequest.php?par1={0}&par2={1}&par3={2}&par4={3}", 
            _md5Project, _username, _registrationId, _serverSeriesID);

        try
        {
            // The request is asynchronous; its outcome is only logged by
            // WebClient_DownloadStringCompleted, and exceptions raised while starting it are
            // logged here.
            WebClient client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(WebClient_DownloadStringCompleted);
            client.DownloadStringAsync(new Uri(url));
        }
        catch (System.Exception e)
        {
            syvelin.Console.WriteLine(e.Message);
        }
    }

    public void UpdateState()
    {
        // Only mobile platforms and the x86 and x64 Windows Store players send a report; on other
        // platforms the method does nothing.
        if (Application.isMobilePlatform || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64)
        {
            // Built by string concatenation, with a trailing comma after each user object.
            string json = "{\"data\":{\"user\":[";

            // json built
            syvelinAccounts accounts = new syvelinAccounts();
            accounts.LoadStorage();
            bool empty = true;
            // Only accounts with a non-empty license are reported.
            foreach (syvelinIAccount account in accounts.accounts)
            {
                if (!string.IsNullOrEmpty(account.license))
                {
                    empty = false;
                    json += "{\"username\":\"" + account.user + "\",\"uid\":\"" + account.license + "\",\"device_id\":\"" + _registrationId + "\"},";
                }
            }

            // Strips the last character: with one account user a, license L and id R the result is
            // {"data":{"user":[{"username":"a","uid":"L","device_id":"R"}]}}; with no licensed
            // account the prefix loses its bracket and is then replaced by {}.
            json = json.Substring(0, json.Length - 1);
            if (!empty) json += "]}}";
            else json = "{}";
            
            syvelin.Console.WriteLine(json);

            // mobile OS
            string os = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
                os = "android";
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                os = "ios";
            else if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64)
                os = "wns";
            else
                os = "unknown";

            // mobile brand
            string brand = "_EVE";
            // The brand suffix follows the GUI skin; any other skin keeps the initial value.
            if (syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.Eve)
                brand = "_EVE";
            else if (syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.Daltenia)
                brand = "_Giove";
            else if (syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.GalteNex)
                brand = "_iotGaltenex";

            // A SHA-1 of the device identifier joined with a fixed suffix is sent as par5 next to
            // the raw identifier.
            string hash = msUtility.SHA1HashStringForUTF8String(SystemInfo.deviceUniqueIdentifier + "jalrovex");

            string url = string.Format("http://" + PlayerPrefs.GetString("notifyServer", "notify.example") + "/services/clientrequest.php?par1={0}&par2={1}&par3={2}&par4={3}&par5={4}", 
                SystemInfo.deviceUniqueIdentifier, json, os, brand, hash);
            
            try
            {
                WebClient client = new WebClient();
                client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(WebClient_DownloadStringCompleted);
                client.DownloadStringAsync(new Uri(url));
            }
            catch (System.Exception e)
            {
                syvelin.Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Handles the provider's registration event: stores the id, repeats the server-connection
    /// request when a connection is known, then repeats the device-state request, so both carry the
    /// new id.
    /// </summary>
    public void SendRegistrationId(string providerName, string registrationId)
    {
        _registrationId = registrationId;

        if (_eveConnection != null) SendInfoToJalrovex(_eveConnection);

        syvelin.Console.WriteLine("ID: " + registrationId + " ProviderName: " + providerName);
        UpdateState();
    }

    private void WebClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
    {
        // An error with a null message is not logged at all; only a null error is reported as
        // success.
        if (e.Error != null && e.Error.Message != null)
        {
            syvelin.Console.WriteLine(e.Error.Message);
        }
        else if (e.Error == null)
        {
            syvelin.Console.WriteLine("Notification Update OK");
        }
    }

    /// <summary>
    /// Acts on every notification regardless of which one was clicked; any failure is only logged.
    /// </summary>
    public void OnNotificationClicked(ReceivedNotification notification)
    {
        try
        {
            syvelin.Console.WriteLine("Clicked --> " + notification.id + " " + notification.text + " " + notification.title + " " + notification.badgeNumber);
            notificationsManager.SetBadge(0); // clear the badge
            notificationsManager.CancelAllNotifications(); // clear the notificationView
        }
        catch (System.Exception e)
        {
            syvelin.Console.WriteLine("[notificationManager][Error on notification clicked][" + e.Message + "]");
        }
    }

    public void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications)
    {
        // Any exception, including one from a non-string entry in the users list, stops the rest
        // of the batch and is only logged.
        try
        {
            if (notificationsManager != null)
            {
                // init viewer on the first notification
                if (_notificationViewer == null)
                {
                    // Created once and then reused; it is sized to the camera's world view,
                    // centred, and placed at z -99.
                    _notificationViewer = msFactory.CreateNotificationViewer("_notificationViewer");
                    _notificationViewer.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                    _notificationViewer.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    _notificationViewer.item.transparency = 0; // disable the alpha on animation (Fade In)
                    _notificationViewer.item.transform.localPosition = new Vector3(_notificationViewer.item.transform.localPosition.x, _notificationViewer.item.transform.localPosition.y, -99);
                    // Screen changes repeat the same sizing, centring and z placement so the
                    // viewer keeps matching the view.
                    _notificationViewer.item.onScreenChangedCallback += (float x, float y) =>
                    {
                        _notificationViewer.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                        _notificationViewer.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        _notificationViewer.item.transform.localPosition = new Vector3(_notificationViewer.item.transform.localPosition.x, _notificationViewer.item.transform.localPosition.y, -99);
                    };
                    // Runs for single reads and cancel-all alike, since the cancelAll flag is not
                    // inspected.
                    _notificationViewer.onReadNotification = (syvelinIGui3dNotificationViewerProController sender, bool cancelAll) =>
                    {
                        notificationsManager.SetBadge(0); // clear the badge on screen
                    };
                }
                
                // check if there are some notifications
                syvelin.Console.WriteLine("Received n_" + receivedNotifications.Count + " notifications");

                // iterate over list of notifications and create a notification for each one
                foreach (ReceivedNotification receivedNotification in receivedNotifications)
                {
                    syvelin.Console.WriteLine("Received --> " + receivedNotification.id + " " + receivedNotification.text + " " + receivedNotification.title + " " + receivedNotification.badgeNumber);

                    // icon
                    IconModel icon = new IconModel();
                    // TryGetValue sets these to null when a key is absent, which the IsNullOrEmpty
                    // checks treat like empty.
                    string componentReference = string.Empty;
                    string users = string.Empty;
                    // Stays false when there is no userData, no users list or no connection, which
                    // forces the default icon.
                    bool isTheUser = false;

                    if (receivedNotification.userData != null)
                    {
                        foreach (string key in receivedNotification.userData.Keys)
                        {
                           syvelin.Console.WriteLine("Key : " + key);
                        }

                        foreach (string value in receivedNotification.userData.Values)
                        {
                            syvelin.Console.WriteLine("Values : " + value);
                        }

                        receivedNotification.userData.TryGetValue("reference_component", out componentReference);
                        receivedNotification.userData.TryGetValue("users", out users);

                        // check if the user is the one that should receive this esk notification
                        if (!string.IsNullOrEmpty(users))
                        {
                            // users is a JSON array of user names, such as ["u1","u2"]; the
                            // notification counts as this user's only if it contains the
                            // connection's userName.
                            List<object> arr = fastJSON.JSON.Parse(users) as List<object>;
                            if (arr != null && _eveConnection != null)
                            {
                                foreach (string user in arr)
                                {
                                    if (user == _eveConnection.userName)
                                    {
                                        isTheUser = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else isTheUser = false;
                    }

                    // checks if the component reference is valid and if the element is present in the scene
                    if (_eveConnection != null && _eveConnection.scene != null && _model != null && _model.Resources != null && !string.IsNullOrEmpty(componentReference) && isTheUser)
                    {
                        // The first icon of the referenced scene component supplies texture, size,
                        // offset and, when colours are enabled, an opaque colour; a missing
                        // component or one without icons falls back to the default icon.
                        syvelin.Eden.SceneGraph.Base baseComponent = _eveConnection.scene.GetComponentByReference(componentReference);
                        if (baseComponent != null && baseComponent.icons.Count > 0)
                        {
                            icon.Icon = _model.Resources.GetTexture2D(baseComponent.icons[0].srcId);
                            icon.IconTextureSize = new Vector3(baseComponent.icons[0].textureTransform.size[0], baseComponent.icons[0].textureTransform.size[1]);
                            icon.IconTextureOffset = new Vector3(baseComponent.icons[0].textureTransform.offset[0], baseComponent.icons[0].textureTransform.offset[1]);

                            if (baseComponent.icons[0].enableColors)
                                icon.IconTextureColor = new Color32(baseComponent.icons[0].color.r, baseComponent.icons[0].color.g, baseComponent.icons[0].color.b, 255);
                            else
                                icon.IconTextureColor = Color.white;
                        }
                        else
                            icon = IconModel.NotificationDefaultIcon;
                    }
                    else
                    {
                        icon = IconModel.NotificationDefaultIcon;
                    }

                    // Every notification in the batch is shown whatever the user check found; that
                    // check only decides the icon.
                    _notificationViewer.AddNotificationItem(receivedNotification.title, receivedNotification.text, icon);

                    // force the update here because the attach will be called only after all loaded
                    _notificationViewer.Update();
                }
            }
        }
        catch (System.Exception e)
        {
            syvelin.Console.WriteLine("[notificationManager][Error on notification received][" + e.Message + "][" + e.StackTrace + "]");
        }
    }
}
