/*
 * Sets up the scene at startup. Awake points settings at a file in the user data folder, starts
 * the 3D GUI system and builds its shared resources, then adds the scene component to a new static
 * GameObject and keeps its controller with auto-connect on. Start runs after Awake and, for the
 * Quadera skin only, replaces auto-connect with a direct driver connection.
 */
using System;
using UnityEngine;
using syvelin;
using syvelin.Eden;
using static syvelin.Storage.Data;
using static syvelin.Eden.SceneGraph;
using static syvelin.Eden.TcpClientEve;
using static syvelin.Eden.TcpClient;
using syvelin.Unity;

public class eden_main : MonoBehaviour
{
    public static string VERSION = "1.5.5 (14/04/2016) 22:10";
    
    private syvelinIEdenSceneController m_scene;

    public Canvas UICanvas;

    public syvelinIEdenSceneController syvelinIEdenSceneController { get { return m_scene; } }

    void Awake()
    {
        try
        {
            Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
            Setting.Create();

            int nFps = 0;
            
            syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve, nFps);
            syvelinGui3dSystem.BuildSharedResources();

            GameObject oMain = new GameObject("syvelinEdenScene");
            oMain.isStatic = true;
            
            m_scene = oMain.AddComponent<syvelinEdenScene>().syvelinController;
            m_scene.autoConnect = true;
        }
        catch (Exception ex)
        {
            // Setup failures are logged rather than rethrown, so Awake returns normally.
            syvelin.Console.WriteLine(ex);
        }
    }

    void Start()
    {
        if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
        {
            m_scene.autoConnect = false;
            m_scene.login.item.isActive = false;
            // Uses the user and password saved in PlayerPrefs, falling back to the given defaults
            // when no value is stored.
            m_scene.client.driver.Start("gateway.example", 18000, PlayerPrefs.GetString("user", "admin"), PlayerPrefs.GetString("password", "password"));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
