/*
 * Connects a Unity scene to a syvelin Eve client, then loads the scene's images as textures and
 * logs its structure once the client reports the scene ready. Awake sets up the settings store and
 * the GUI systems, adds the EveClient component and subscribes to its info, error, loading and
 * ready events. Start then opens the connection. Each ready event frees the textures held in
 * m_resources before demo creates them again, and OnDestroy frees whatever is left.
 */
using System;
using UnityEngine;

using syvelin;

using syvelin.Unity;
using syvelin.Eden;
using static syvelin.Storage.Data;
using static syvelin.Eden.SceneGraph;
using static syvelin.Eden.TcpClientEve;
using static syvelin.Eden.TcpClient;

public class eve_main : MonoBehaviour
{
    private IEveClientController m_eve;
    /// <summary>
    /// Owns every texture demo creates. It is emptied on each scene-ready event and again on
    /// destroy.
    /// </summary>
    private ResourcesManager m_resources = new ResourcesManager();
    
    private void Awake()
    {
        try
        {   
            // The settings path is assigned before Setting.Create is called.
            Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
            Setting.Create();

            syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve);
            syvelinGui3dSystem.Init(this);

            // Handlers are attached in Awake, which Unity runs before Start, so they are in place
            // before m_eve.Start opens the connection.
            m_eve = gameObject.AddComponent<EveClient>().syvelinController;
            m_eve.syncDb = true;
            m_eve.onInfoCallback += onInfo;
            m_eve.onErrorCallback += onError;
            m_eve.onSceneReadyCallback += onSceneReady;
            m_eve.onSceneLoadingCallback += onSceneLoading;
        }
        catch (System.Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    void OnDestroy()
    {
        try
        {
            m_resources.DestroyAllResources();
        }
        catch (System.Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    private void Start()
    {
        // Gateway, user and password come from PlayerPrefs, with built-in fallbacks when a key is
        // missing. The port is fixed at 18000.
        m_eve.Start(PlayerPrefs.GetString("gateway", "10.0.0.252"), 18000, PlayerPrefs.GetString("user", "admin"), PlayerPrefs.GetString("password", "password"), "Connection Name");
    }

    private void onInfo(IEveClientController sender, EState eState, string strInfo)
    {
        syvelin.Console.WriteLine("Info:" + strInfo);
    }

    private void onError(IEveClientController sender, EState eState, string strInfo)
    {
        syvelin.Console.WriteLine("Error:" + strInfo);
    }

    private void onSceneReady(IEveClientController sender)
    {
        syvelin.Profiler.Begin("Build Scene", true);
        try
        {
            // Releases the textures from the previous ready event first, so they are not kept
            // alongside the ones demo rebuilds.
            m_resources.DestroyAllResources();
            demo();
        }
        catch (System.Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
        syvelin.Profiler.End(true);
    }

    private void onSceneLoading(IEveClientController sender, IDownloadConfiguration iDonwload)
    {
        // The cast truncates, so a percentage of 0.457 prints as "Loading 45 %".
        syvelin.Console.WriteLine("Loading " + (int)(iDonwload.percentage * 100) + " %");
    }

    private void demo()
    {
    
        try
        {
            Scene scene = m_eve.scene;
        
            if (scene.isGuiMapStyle)
            {
                syvelin.Console.WriteLine("Map Interface");
            }
            else
            {
                syvelin.Console.WriteLine("List Interface");
            }
            
            // Load Images
            foreach (var kvp in scene.images)
            {
                // Images without data are skipped. The selected-state image gets its own texture,
                // keyed by the id plus "_selected", so id "btn" yields "btn" and "btn_selected".
                if (kvp.Value.data != null)
                    m_resources.CreateTexture2D(kvp.Value.id, kvp.Value.data);

                if (kvp.Value.dataSelected != null)
                    m_resources.CreateTexture2D(kvp.Value.id + "_selected", kvp.Value.dataSelected);
            }
            
            // Scene Components Scheme
            syvelin.Tree.Traverse(scene);
        
            // Scene Components
            foreach (var kvp in scene.components)
            {
                syvelin.Console.WriteLine(kvp.Key);
            }
        
            // Query Values
            m_eve.QueryAllParametersValue();
        }
        catch (System.Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }
}
