using UnityEngine;

using syvelin;
using syvelin.Unity;
using static syvelin.Storage.Data;

/// <summary>
/// Example start of the Eve SDK's scene component: the host's part only. It initialises the GUI as
/// eve_main does, creates the scene (Factory.CreateEveScene) and starts the scene's client (the
/// EveClient it adds to its object) on the gateway of PlayerPrefs "gateway"; the scene then shows
/// its menu of the project's top-level nodes.
/// </summary>
public class eve_scene_main : MonoBehaviour
{
    private EveScene m_scene;

    private void Awake()
    {
        try
        {
            Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
            Setting.Create();

            syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve);
            syvelinGui3dSystem.Init(this);

            m_scene = Factory.CreateEveScene(transform);
        }
        catch (System.Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    private void Start()
    {
        m_scene.GetComponent<EveClient>().syvelinController.Start(PlayerPrefs.GetString("gateway", "127.0.0.1"), 18000, PlayerPrefs.GetString("user", "admin"), PlayerPrefs.GetString("password", "password"), "EveScene");
    }
}
