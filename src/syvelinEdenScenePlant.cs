/*
 * Wraps the scene controller in a MonoBehaviour so that Unity's lifecycle drives it: Awake creates
 * and initializes it on this transform, Update ticks it, pauses are forwarded, and OnDestroy
 * terminates it.
 */
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using static syvelin.Utility;
using syvelin.Unity.Gui;
using UnityEngine;



public class syvelinEdenScenePlant : MonoBehaviour
{
    private syvelinEdenScenePlantController m_controller;

    public syvelinIEdenScenePlantController syvelinController
    {
        get
        {
            return m_controller;
        }
    }

    /// <summary>
    /// Runs during AddComponent, so the controller exists immediately afterward.
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        
        m_controller = new syvelinEdenScenePlantController();
        m_controller.Init(transform);

    }

    void OnDestroy()
    {

        m_controller.Term();
        m_controller = null;
    }

    void OnApplicationPause(bool bPause)
    {
        m_controller.Pause(bPause);
    }

    void Start()
    {
    }

    void Update()
    {
        m_controller.Update();
    }
}
