/*
 * Drives a login screen and a single scene built from data that a client downloads. Init creates
 * the 3D login view, fills it from stored logins and wires the view and driver callbacks. Starting
 * a login calls LoginStart, driver callbacks then update the selected item's status text, and a
 * ready database triggers scene_create. Edits made in the view are mirrored into the settings
 * store. Every handler shares m_loginView, m_client and m_scene, so Init must run before any other
 * public member, and Term or a logout tears the scene down and returns to the login view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using syvelin.Eden;
using static syvelin.Storage.Data;
using syvelin.Unity.Gui;


/// <summary>
/// Implements syvelinIEdenSceneController without being a Unity component itself; the login view,
/// client and scene objects it creates are all parented under the transform passed to Init.
/// </summary>
public class syvelinEdenSceneController : syvelinIEdenSceneController
{
    /// <summary>
    /// Set by login_load_from_db only when exactly one stored login is a favorite; otherwise it is
    /// null, which makes ConnectFirstFavoriteLogin do nothing.
    /// </summary>
    private syvelinIGui3dLogin2ItemController m_firstFavoriteLogin;
    private Transform m_parent;
    private syvelinEdenClient m_client;
    /// <summary>
    /// At most one scene exists at a time, because scene_create destroys the current one first and
    /// scene_destroy sets this field back to null.
    /// </summary>
    private syvelinEdenScenePlant m_scene;
    private syvelinIGui3dLogin2Controller m_loginView;
    /// <summary>
    /// Read by ConnectFirstFavoriteLogin; within this class only the autoConnect property sets it.
    /// </summary>
    bool               m_bAutoConnect;
    

    public syvelinEdenSceneController()
    {

    }

    public syvelinIGui3dLogin2Controller login
    {
        get
        {
            return m_loginView;
        }
    }

    /// <summary>
    /// Forwards to the client component created in Init, so reading it before Init throws on the
    /// null field.
    /// </summary>
    public syvelinIEdenClientController client
    {
        get
        {
            return m_client.syvelinController;
        }
    }  

    public bool autoConnect
    {
        get
        {
            return m_bAutoConnect;
        }
        set
        {
            m_bAutoConnect = value;
        }
    }

    /// <summary>
    /// Starts a login with the stored host, user, password and name of the sole favorite, on the
    /// same fixed port that login_onStart uses. Init must have run, and both autoConnect and a
    /// single favorite are required. Any exception is only written to the console.
    /// </summary>
    public void ConnectFirstFavoriteLogin()
    {
        try
        {
            if(m_bAutoConnect && m_firstFavoriteLogin != null)
            {
                // beginAddress is set to the host before LoginStart is called, in the same order
                // that login_onStart uses.
                m_client.syvelinController.beginAddress = m_firstFavoriteLogin.properties.host;
                m_client.syvelinController.LoginStart( m_firstFavoriteLogin.properties.host,
                                                   18000,        
                                                   m_firstFavoriteLogin.properties.user,
                                                   m_firstFavoriteLogin.properties.password,
                                                   m_firstFavoriteLogin.properties.name
                                                   );
            }            
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Builds a scene from a database file in the user data directory without any connection; the
    /// client is still handed to the scene, but no driver callback feeds it.
    /// </summary>
    public void BuildDemoScene()
    {
        try
        {
            // The directory plus a separator; the file name is appended below to form the full
            // path.
            string strDd = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar;

            scene_create(strDd + "0f69f3fa20a5ee314cef38e8845c9d675f0b78a9.eden", "demomap");
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// The order of steps matters: the login view and its callbacks come first, login_load_from_db
    /// then fills the view, and only after that is the client created and its driver events hooked.
    /// Any exception stops the remaining steps and is only logged, which leaves later fields null.
    /// </summary>
    public void Init(Transform oParent)
    {
        try
        {
            m_parent = oParent;
            m_loginView = syvelinGui3dSystem.Create3dLogin2().syvelinController as syvelinIGui3dLogin2Controller;

            m_loginView.item.gameObject.name = "m_loginView";
            m_loginView.item.transform.parent = m_parent;
            // The width comes from login_width, so it is at most 1.5 world units; the height is
            // fixed at 2.
            m_loginView.item.size = new Vector3(login_width(true), 2, 0);
            m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            // Recomputes size and centering whenever the screen changes, so a resize or rotation
            // keeps the view centered.
            m_loginView.item.onScreenChangedCallback += (float w, float h) =>
            {
                m_loginView.item.size = new Vector3(login_width(true), 2, 0);
                m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            };

            // The add, change, remove and favorite events persist each edit to the settings store,
            // while start and stop drive the client.
            m_loginView.onAddCallback +=new syvelinLogin2OnCallback(login_onAddLogin);
            m_loginView.onRemoveCallback += new syvelinLogin2OnCallback(login_onRemoveLogin);
            m_loginView.onChangedCallback += new syvelinLogin2OnChangedCallback(login_onChangeLogin);
            m_loginView.onFavoriteCallback += new syvelinLogin2OnCallback(login_onFavorite);
            m_loginView.onStartLoginCallback += new syvelinLogin2OnCallback(login_onStart);
            m_loginView.onStopLoginCallback += new syvelinLogin2OnCallback(login_onStop);
            
            login_load_from_db();
           
            
            GameObject oClient = new GameObject("m_client");
            oClient.isStatic = true;

            m_client = oClient.AddComponent<syvelinEdenClient>();
            m_client.gameObject.transform.parent = m_parent;
            m_client.gameObject.transform.localPosition = new Vector3(0,0,-1);


            // The driver events report the connection lifecycle: start, connect, database download
            // and readiness, refresh, errors and incoming frames.
            syvelinIEdenClientController syvelinController = m_client.syvelinController as syvelinIEdenClientController;

            syvelinController.driver.onStartCallback += new DriverEve.PrtOnStartCallback(client_onStartCallback);
            syvelinController.driver.onStopCallback += new DriverEve.PrtOnStopCallback(client_onStopCallback);
            syvelinController.driver.onConnectedCallback += new DriverEve.PrtOnConnectedCallback(client_onConnectedCallback);
            syvelinController.driver.onDonwloadingDbCallback += new DriverEve.PrtOnDonwloadingDbCallback(client_onDonwloadingDbCallback);
            syvelinController.driver.onDbReadyCallback += new DriverEve.PrtOnDbReadyCallback(client_onDbReadyCallback);
            syvelinController.driver.onRefreshCallback += new DriverEve.PrtOnRefreshCallback(client_onRefreshCallback);
            syvelinController.driver.onErrorCallback += new DriverEve.PrtOnErrorCallback(client_onErrorCallback);
            syvelinController.driver.onFrameCallback += new DriverEve.PrtOnFrameCallback(client_onFrameCallback);
            // Resume is routed to the refresh handler, so returning to the app re-reads the scene
            // values just as a refresh does.
            syvelinController.driver.onResumeCallback += new DriverEve.PrtOnResumeCallback(client_onRefreshCallback);
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Stops the login, destroys the scene, then the login view and the client objects. Unlike the
    /// other public methods it has no catch, so Init must have completed.
    /// </summary>
    public void Term()
    {
        m_client.syvelinController.LoginStop();
        scene_destroy();
        UnityEngine.GameObject.Destroy(m_loginView.item.gameObject);
        UnityEngine.GameObject.Destroy(m_client.gameObject);
        m_client = null;
    }


    /// <summary>
    /// Shows progress on the login item the view marks as current; if no item is current, the log
    /// prefix is left unchanged as well.
    /// </summary>
    void client_onStartCallback(syvelin.Eden.DriverEve sender)
    {
        if (m_loginView.currentLogin != null)
        {
            m_client.syvelinController.logPrefix = m_loginView.currentLogin.properties.name;
            m_loginView.currentLogin.slideItem.text.text = "Connecting...";
            m_loginView.currentLogin.slideItem.text.Update();

        }
    }

    void client_onStopCallback(syvelin.Eden.DriverEve sender)
    {
        
    }

    void client_onConnectedCallback(syvelin.Eden.DriverEve sender, TcpClient.EState eState, object info)
    {
        
    }


    /// <summary>
    /// The percentage is scaled by 100 and truncated by the int cast: 0.425 shows "Loading 42 %",
    /// and 0.999 shows 99.
    /// </summary>
    void client_onDonwloadingDbCallback(syvelin.Eden.DriverEve sender, TcpClientEve.IDownloadConfiguration iDonwload)
    {
        if (m_loginView.currentLogin != null)
        {
            m_loginView.currentLogin.slideItem.text.text = "Loading " + (int)(iDonwload.percentage * 100.0f) + " %";
            m_loginView.currentLogin.slideItem.text.Update();
        }
    }

    /// <summary>
    /// Runs once the database file is ready. It saves the driver's serial, address and port through
    /// db_save_data, restores the item's label to its name, hides the login view and builds the
    /// scene from the file for the given user. The scene is built even when no login is current.
    /// </summary>
    void client_onDbReadyCallback(syvelin.Eden.DriverEve sender, string strDbFile, string strUser)
    {
        try
        {
            if (m_loginView.currentLogin != null)
            {
                // Saved under the login's name, so a later rename or removal in the view deletes
                // this record too.
                db_save_data(m_loginView.currentLogin.properties.name, m_client.syvelinController.driver.serial, m_client.syvelinController.driver.address, m_client.syvelinController.driver.port);
                m_loginView.currentLogin.slideItem.text.text = "Building Scene...";
                m_loginView.currentLogin.slideItem.text.Update();


                m_loginView.currentLogin.slideItem.text.text = m_loginView.currentLogin.properties.name;
                m_loginView.currentLogin.slideItem.text.Update();

                m_loginView.item.isActive = false;
            }

            scene_create(strDbFile, strUser);
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Also called on resume; it does nothing when no scene exists.
    /// </summary>
    void client_onRefreshCallback(syvelin.Eden.DriverEve sender)
    {
        if (m_scene != null)
        {
            m_scene.syvelinController.RefreshValues();
        }

    }

    void client_onErrorCallback(syvelin.Eden.DriverEve sender, TcpClient.EType eType, TcpClient.EState eState, object info)
    {
        
    }

    /// <summary>
    /// Each incoming frame goes to the scene's DispatchData, and frames that arrive before a scene
    /// exists or after it is destroyed are dropped. Exceptions are caught per frame, so one bad
    /// frame does not stop later ones.
    /// </summary>
    void client_onFrameCallback(syvelin.Eden.DriverEve sender, IFrame iFrame)
    {
        try
        {
            if (m_scene != null)
            {
                m_scene.syvelinController.DispatchData(iFrame);
            }
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }

    }


    /// <summary>
    /// Replaces any current scene with a new one named after the user, then starts building it from
    /// the database file with the client controller.
    /// </summary>
    private void scene_create(string strDbPath, string strUserName = "unknown")
    {

        try
        {
            scene_destroy();

            GameObject oScene         = new GameObject("m_scene_" + strUserName);

            oScene.transform.parent   = m_parent ;
            // AddComponent runs the component's Awake, which creates and initializes its
            // controller, so syvelinController is usable on the next line.
            m_scene                   = oScene.AddComponent<syvelinEdenScenePlant>();

            syvelinIEdenScenePlantController syvelinController = m_scene.syvelinController;

            // Handlers are attached before StartBuild is called so that any callback it raises
            // reaches this class.
            syvelinController.onStartBuildCallback += new syvelinEdenScenePlantController.PtrOnStartBuildCallback(scene_onStartBuild);
            syvelinController.onEndBuildCallback += new syvelinEdenScenePlantController.PtrOnEndBuildCallback(scene_onEndBuild);
            syvelinController.onLogoutCallback += new syvelinEdenScenePlantController.PtrOnLogoutCallback(scene_onLogout);
            
      
            syvelinController.StartBuild(m_client.syvelinController, strDbPath, strUserName);
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }

    }

    /// <summary>
    /// Restores the camera background to the skin's colors and texture, then removes the scene
    /// object; with no scene present, the call does nothing.
    /// </summary>
    private void scene_destroy()
    {
        try
        {
            if (m_scene != null)
            {
                syvelin.Unity.Gui.System.mainCamera.background.backgroundColor = syvelinGui3dSystem.skin.backgroundColor;
                syvelin.Unity.Gui.System.mainCamera.background.imageColor = syvelinGui3dSystem.skin.backgroundSceneColor;
                syvelin.Unity.Gui.System.mainCamera.background.image = syvelinGui3dSystem.skin.backgroundSceneTexture;

                // Deactivating hides the scene at once, and Destroy with a delay of Time.deltaTime
                // removes it about one frame later; its OnDestroy then terminates the scene
                // controller.
                m_scene.gameObject.SetActive(false);             
                UnityEngine.GameObject.Destroy(m_scene.gameObject, Time.deltaTime);
                m_scene = null;
            }
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }


    /// <summary>
    /// Raised by the scene. It brings back the centered login view and hides the modal region, then
    /// stops the client and destroys the scene. The view is restored outside the try, so an error
    /// there skips the stop.
    /// </summary>
    private void scene_onLogout(syvelinIEdenScenePlantController scene)
    {
        m_loginView.item.isActive = true;
        m_loginView.item.size = new Vector3(login_width(true), 2, 0);
        m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
              
        m_loginView.Update();

        syvelinGui3dSystem.HideModalRegion();
      
        try
        {
            m_client.syvelinController.LoginStop();
            scene_destroy();
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    private void scene_onStartBuild(syvelinIEdenScenePlantController scene)
    {

    }
    /// <summary>
    /// The build has finished: this hides the login view, the modal region and the message box,
    /// then pulls current values into the new scene.
    /// </summary>
    private void scene_onEndBuild(syvelinIEdenScenePlantController scene)
    {
        m_loginView.item.isActive = false;
        syvelinGui3dSystem.HideModalRegion();
        syvelinGui3dSystem.HideMessageBox(false);
        scene.RefreshValues();
    }

    /// <summary>
    /// Saves a resolve record under the login name, with data built as a JSON-shaped string by
    /// concatenation; for serial S, ip H and port 18000 the string is
    /// {"serial":"S","ip":"H:18000"}.
    /// </summary>
    private void db_save_data(string name, string serial, string ip, UInt16 port)
    {
        try
        {
            string strResolveData = "{\"serial\":\"" + serial + "\",\"ip\":\"" + ip + ":" + port + "\"}";
            syvelin.Storage.Data.Setting.SaveLoginResolve(new syvelin.Storage.Data.Setting.LoginResolve()
            {
                NAME = name,
                DATA = strResolveData
            });


        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }
    

    /// <summary>
    /// Returns the login view width in world units, capped at 1.5. The first value is twice the
    /// world x of the shorter screen side, replaced by 1.5 on desktop; when bView is true, as at
    /// every call here, the camera's worldViewDelta.x replaces it before the cap. For example, a
    /// delta of 3.2 returns 1.5, and a delta of 1.1 returns 1.1.
    /// </summary>
    private float login_width(bool bView=true)
    {
        float width = 1.5f;
        int   size = Mathf.Min(Screen.width, Screen.height);
        float wt = syvelin.Unity.Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(size, 0, 0)).x * 2.0f;

        switch(syvelin.Unity.syvelinSystem.type)
        {
            case DeviceType.Desktop:
                wt = width;
                break;
        }

        if (bView)
        {
            wt = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x;       
        }

        if(wt > width)
        {
            wt = width;
        }

        return wt;

    }

    /// <summary>
    /// Hides the login view only while a scene exists, so with no scene the view stays visible.
    /// </summary>
    private void login_modal_lost_focus() 
    {
        if (m_scene != null)
        {
            m_loginView.item.isActive = false;
        }        
    }

    /// <summary>
    /// Fills the login view from stored logins: favorites first in sorted name order, then the
    /// rest, each one styled from its stored resources when present. Names act as keys, so a
    /// duplicate name makes Dictionary.Add throw, which ends loading at the catch with only the
    /// earlier items added.
    /// </summary>
    private void login_load_from_db()
    {
        try
        {        
            List<syvelin.Storage.Data.Setting.Login> lLogins   = syvelin.Storage.Data.Setting.LoadAllLogins();
            List<syvelin.Storage.Data.Setting.LoginResources> lLoginsResources = syvelin.Storage.Data.Setting.LoadAllLoginsResources();
            List<string> favotireIndexes                   = new List<string>();
            List<string> normalIndexes                     = new List<string>();
            Dictionary<string, syvelin.Storage.Data.Setting.Login> mFavorite = new Dictionary<string, syvelin.Storage.Data.Setting.Login>();
            Dictionary<string, syvelin.Storage.Data.Setting.Login> mNormal   = new Dictionary<string, syvelin.Storage.Data.Setting.Login>();
            Dictionary<string, syvelin.Storage.Data.Setting.LoginResources> mResources = new Dictionary<string, syvelin.Storage.Data.Setting.LoginResources>();
                     
            // With nothing stored, a single demo favorite is added, and the exception below,
            // caught and written to the console, is the way out of the method.
            // m_firstFavoriteLogin stays null, so there is no autoconnect.
            if(lLogins.Count == 0)
            {
                syvelinLogin2ItemProperties properties = new syvelinLogin2ItemProperties();

                properties.name      = "Live Demo";
                properties.host      = "demo.server.example";
                properties.user      = "demomap"; 
                properties.password  = "<demo-password>";                
                properties.favorite  = true; ;
                properties.color     = Color.white; ;
                properties.nameColor = Color.white; ;
                properties.texture   = syvelinGui3dSystem.skin.backgroundSceneTexture;

                m_loginView.AddLogin(properties);

                throw new syvelin.syvelinException(syvelin.EError.NoError, "Live Demo!");
            }

            for (int i = 0; i < lLogins.Count;i++)
            {
                syvelin.Storage.Data.Setting.Login login = lLogins[i];
                syvelinLogin2ItemProperties properties = new syvelinLogin2ItemProperties();
                          
                // FAVORITE is an integer, and any value above zero counts as a favorite.
                if (login.FAVORITE > 0)
                {
                    mFavorite.Add(login.NAME, login);
                    favotireIndexes.Add(login.NAME);
                }
                else
                {
                    mNormal.Add(login.NAME, login);
                    normalIndexes.Add(login.NAME);
                }
            }

            for (int i = 0; i < lLoginsResources.Count; i++)
            {
                syvelin.Storage.Data.Setting.LoginResources resources = lLoginsResources[i];
                mResources.Add(resources.NAME, resources);
            }

            // Sorting the name lists, not the stored list, sets the display order; both groups use
            // the default string comparer.
            favotireIndexes.Sort();
            normalIndexes.Sort();

            for(int i=0;i< favotireIndexes.Count;i++)
            {
                syvelin.Storage.Data.Setting.Login login = mFavorite[favotireIndexes[i]];
                Color color = syvelinMathUtility.CreateRandomColor(false);
                color.a = 1;

                color = Color.white;

                syvelinLogin2ItemProperties properties = new syvelinLogin2ItemProperties();            
                properties.name = login.NAME;
                properties.host = login.HOST;
                properties.user = login.USER;
                properties.password = login.PASSWORD;
                properties.favorite = login.FAVORITE > 0 ? true : false;

                // Stored resources override the default white colors and the skin texture; the
                // stored colors are hex strings.
                if (mResources.ContainsKey(login.NAME))
                {
                    syvelin.Storage.Data.Setting.LoginResources resources = mResources[login.NAME];

                    properties.color = syvelinMathUtility.ColorFromHex(resources.COLOR);
                    properties.nameColor = syvelinMathUtility.ColorFromHex(resources.COLORNAME);

                    // A null or empty texture means the skin's default. Only non-empty bytes are
                    // decoded, into a new texture that LoadImage resizes from 0x0.
                    if (resources.TEXTURE == null)
                    {
                        properties.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
                    }
                    else
                    if (resources.TEXTURE.Length > 0)
                    {
                        properties.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
                        properties.texture.LoadImage(resources.TEXTURE);
                    }
                    else
                    {
                        properties.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
                    }
                }
                else
                {
                    properties.color = color;
                    properties.nameColor = color;
                    properties.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
                }
              

                syvelinIGui3dLogin2ItemController c = m_loginView.AddLogin(properties);


                // Holds the first favorite added, which is kept below only if there is exactly
                // one. For example, favorites "a" and "b" make the count two, so the field is
                // reset to null.
                if(m_firstFavoriteLogin == null)
                {
                     m_firstFavoriteLogin = c;
                }

            }

            if(favotireIndexes.Count!=1)
            {
                m_firstFavoriteLogin = null;
            }

              
            //NORMAL
            for (int i = 0; i < normalIndexes.Count; i++)
            {
                syvelin.Storage.Data.Setting.Login login = mNormal[normalIndexes[i]];
                Color color = syvelinMathUtility.CreateRandomColor(false);
                color.a = 1;
                color = Color.white;

                syvelinLogin2ItemProperties properties = new syvelinLogin2ItemProperties();
                properties.name = login.NAME;
                properties.host = login.HOST;
                properties.user = login.USER;
                properties.password = login.PASSWORD;
                properties.favorite = login.FAVORITE > 0 ? true : false;

                if(mResources.ContainsKey(login.NAME))
                {
                    syvelin.Storage.Data.Setting.LoginResources resources = mResources[login.NAME];

                    properties.color     = syvelinMathUtility.ColorFromHex(resources.COLOR);
                    properties.nameColor = syvelinMathUtility.ColorFromHex(resources.COLORNAME);

                    if (resources.TEXTURE == null)
                    {
                        properties.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
                    }
                    else
                    if (resources.TEXTURE.Length > 0)
                    {
                        properties.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
                        properties.texture.LoadImage( resources.TEXTURE );              
                    }
                    else
                    {
                        properties.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
                    }
                }
                else
                {
                    properties.color     = color;
                    properties.nameColor = color;
                    properties.texture   = syvelinGui3dSystem.skin.backgroundSceneTexture;
                }


                m_loginView.AddLogin(properties);
            }

            favotireIndexes.Clear();
            mFavorite.Clear();

            normalIndexes.Clear();
            mNormal.Clear();


        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    


    /// <summary>
    /// Persists a new item as a login record and a resources record. The texture is stored as PNG
    /// only when it differs from the skin default; otherwise it is stored as null, which
    /// login_load_from_db maps back to the skin texture.
    /// </summary>
    private void login_onAddLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
    {
        try
        {
            syvelin.Storage.Data.Setting.Login lg = new syvelin.Storage.Data.Setting.Login();

            // The favorite state is read from the item's favorite toggle, not from
            // properties.favorite.
            lg.FAVORITE = item.favoriteItem.selected == true ? 1 : 0;
            lg.NAME = item.properties.name;
            lg.HOST = item.properties.host;
            lg.USER = item.properties.user;
            lg.PASSWORD = item.properties.password;

            syvelin.Storage.Data.Setting.SaveLogin(lg, false);

            syvelin.Storage.Data.Setting.LoginResources lr = new syvelin.Storage.Data.Setting.LoginResources();
            lr.NAME = item.properties.name;
            lr.COLOR = syvelinMathUtility.ColorToHex(item.properties.color);
            lr.COLORNAME = syvelinMathUtility.ColorToHex(item.properties.nameColor);
            lr.TEXTURE = null;

            if(item.properties.texture!=syvelinGui3dSystem.skin.backgroundSceneTexture && item.properties.texture!=null)
            {
                lr.TEXTURE = item.properties.texture.EncodeToPNG();
            }

            syvelin.Storage.Data.Setting.SaveLoginResources(lr);
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Deletes every record under the old name, including the resolve record, then saves the login
    /// and resources under the current name, so a rename moves the entry. The resolve record is
    /// written again only when the next database becomes ready.
    /// </summary>
    private void login_onChangeLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item, syvelinLogin2ItemProperties oldProperties)
    {
        try
        {
            syvelin.Storage.Data.Setting.DeleteLogin(oldProperties.name);
            syvelin.Storage.Data.Setting.DeleteLoginResources(oldProperties.name);
            syvelin.Storage.Data.Setting.DeleteLoginResolve(oldProperties.name);

            syvelin.Storage.Data.Setting.Login lg = new syvelin.Storage.Data.Setting.Login();

            lg.FAVORITE = item.favoriteItem.selected == true ? 1 : 0;
            lg.NAME = item.properties.name;
            lg.HOST = item.properties.host;
            lg.USER = item.properties.user;
            lg.PASSWORD = item.properties.password;

            syvelin.Storage.Data.Setting.SaveLogin(lg, false);

            syvelin.Storage.Data.Setting.LoginResources lr = new syvelin.Storage.Data.Setting.LoginResources();
            lr.NAME = item.properties.name;
            lr.COLOR = syvelinMathUtility.ColorToHex(item.properties.color);
            lr.COLORNAME = syvelinMathUtility.ColorToHex(item.properties.nameColor);
            lr.TEXTURE = null;

            if (item.properties.texture != syvelinGui3dSystem.skin.backgroundSceneTexture && item.properties.texture != null)
            {
                lr.TEXTURE = item.properties.texture.EncodeToPNG();
            }

            syvelin.Storage.Data.Setting.SaveLoginResources(lr);
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Deletes the login, resources and resolve records stored under the item's name.
    /// </summary>
    private void login_onRemoveLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
    {
        try
        {
            syvelin.Storage.Data.Setting.DeleteLogin(item.properties.name);
            syvelin.Storage.Data.Setting.DeleteLoginResources(item.properties.name);
            syvelin.Storage.Data.Setting.DeleteLoginResolve(item.properties.name);
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Unlike the add and change handlers, this one uses properties.favorite.
    /// </summary>
    private void login_onFavorite(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
    {
        try
        {
            syvelin.Storage.Data.Setting.SetFavoriteLogin(item.properties.name, item.properties.favorite);
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Connects with the item's host, user, password and name on the fixed port 18000; progress
    /// then arrives through the driver callbacks.
    /// </summary>
    private void login_onStart(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
    {
        try
        {
            m_client.syvelinController.beginAddress = item.properties.host;
            m_client.syvelinController.LoginStart(item.properties.host,
                                               18000,
                                               item.properties.user,
                                               item.properties.password,
                                               item.properties.name
                                               );

        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }

    }

    /// <summary>
    /// item may be null, in which case the label reset is skipped, but the client is still stopped
    /// and the scene destroyed.
    /// </summary>
    private void login_onStop(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
    {
        try
        {
            if (item != null)
            {
                item.slideItem.text.text = item.properties.name;
                item.slideItem.text.Update();
            }

            m_client.syvelinController.LoginStop();
            scene_destroy();
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }
}
