/*
 * Builds and runs a touch UI for one user from a project database. A coroutine parses the project
 * JSON and creates a vertical main dock. Each dock item opens a tab list, and each tab page is
 * filled with Eden-bound widgets whose controllers are registered in per-ID maps. DispatchData
 * routes every incoming frame through those maps. Gestures, dock clicks and goto buttons move a
 * two-index navigator that is reported back to Eden. Call Init first, then StartBuild, then Update
 * every frame so the build advances one stage per frame, and Term at the end.
 */
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;

/// <summary>
/// Implementa syvelinIEdenScenePlantController e definisce metodi e campi utili a relaizzare una Eden UI.
/// </summary>
public class syvelinEdenScenePlantController : syvelinIEdenScenePlantController
{
    #region PUBLIC TYPEDEFS

    /// <summary>
    /// Delegato usato per informare l'utente sui cambiamenti di pagina.
    /// </summary>
    public delegate void PtrOnNavigatorChangeCallback(syvelinIEdenScenePlantController scene, bool bUser, int x, int y);

    /// <summary>
    /// Delegato usato per informare dell'inizio della costruzione della scena.
    /// </summary>
    public delegate void PtrOnStartBuildCallback(syvelinIEdenScenePlantController scene);

    /// <summary>
    /// Delegato usato per informare dell'avvenuta costruzione della scena.
    /// </summary>
    public delegate void PtrOnEndBuildCallback(syvelinIEdenScenePlantController scene);

    /// <summary>
    /// Delegato usato per informare dell'avvenuta distruzione della scena.
    /// </summary>
    public delegate void PtrOnDestroyCallback(syvelinIEdenScenePlantController scene);

    /// <summary>
    /// Delegato usato per informare dell'avvenuta logout.
    /// </summary>
    public delegate void PtrOnLogoutCallback(syvelinIEdenScenePlantController scene);
    #endregion

    #region PRIVATE DATA MEMBERS

    /// <summary>
    /// Static registration of the active scene. Init sets it, and Term clears it only while it
    /// still points at this instance, so a scene that called Init later keeps its registration when
    /// an older one ends.
    /// </summary>
    static syvelinIEdenScenePlantController _currentInstance = null;      // Scena corrente

    /// <summary>
    /// Raised by scene_update_navigator only when the tab or dock index actually changed. co_build
    /// also chains on_navigator_change onto it when navigator parameter IDs exist, so user moves
    /// are written back to Eden.
    /// </summary>
    PtrOnNavigatorChangeCallback m_onNavigatorChangeCallback = null;    // Delegato cambiamento di pagina
    /// <summary>
    /// Raised at the end of scene_begin, once the main dock exists and before any dock item, tab
    /// list or component is created.
    /// </summary>
    PtrOnStartBuildCallback m_onStartBuildCallback = null;  // Delegato su costruzione
    /// <summary>
    /// Raised by scene_end after the dock's final layout and before the navigator moves to the
    /// first page.
    /// </summary>
    PtrOnEndBuildCallback m_onEndBuildCallback = null;  // Delegato su fine costruzione
    PtrOnDestroyCallback m_onDestroyCallback = null;    // Delegato su distruzione
    /// <summary>
    /// Raised by on_logout_clicked when the logout item added at the end of co_build is clicked.
    /// </summary>
    PtrOnLogoutCallback m_onLogoutCallback = null;      // Delegato su logout

    /// <summary>
    /// Set by StartBuild. Pause, RefreshValues, the navigator senders, the shell registration and
    /// the cross button's info panel all dereference it, so they need a prior StartBuild.
    /// </summary>
    syvelinIEdenClientController m_client = null;           // Client Eden associato
    /// <summary>
    /// Parent transform given to Init. The main dock and every tab list are attached under it, so
    /// moving this node moves the whole scene.
    /// </summary>
    Transform m_parent = null;                          // Nodo padre della scena
    /// <summary>
    /// Iterator returned by co_build. Update advances it one stage per frame and drops it once it
    /// finishes. StopBuild drops it to abandon a build midway, so no later stage runs.
    /// </summary>
    IEnumerator m_coroutine = null;                     // Coroutine di costruzione della scena
    syvelinIIBeaconReceiverController m_oIBeaconReceiver = null; // Ricevitore iBeacon

    /// <summary>
    /// Database path used for the project load and for every image load during the build.
    /// </summary>
    string m_dbPath = string.Empty;                     // path del database
    /// <summary>
    /// Compared case-sensitively with each user's name in the project to choose whose UI is built.
    /// </summary>
    string m_userName = string.Empty;                   // username utilizzato per la build della scena

    /// <summary>
    /// Cache from resource name to texture, shared by every image loader in the build, so an atlas
    /// used by many icons is decoded once. A selected-state entry may hold null when no selected
    /// image exists, which still marks that name as already tried. destroy_resources destroys every
    /// texture and clears the cache.
    /// </summary>
    Dictionary<string, Texture2D> m_mapTextures = new Dictionary<string, Texture2D>(); // Mappa delle texture

    /// <summary>
    /// Several widgets can bind the same parameter ID, so each ID maps to a list. DispatchData
    /// passes every frame for that ID to each controller in the list, in registration order.
    /// </summary>
    Dictionary<uint, List<syvelinIEdenParameterController>> m_edenParameters = new Dictionary<uint, List<syvelinIEdenParameterController>>(); // Mappa dei parametri di eden
    /// <summary>
    /// Keyed by the parameter IDs that drive a GUI's visibility or interactivity. DispatchData
    /// calls each listed GUI's view callback with the frame's value.
    /// </summary>
    Dictionary<uint, List<syvelinIEdenConponentGui>> m_edenGuis = new Dictionary<uint, List<syvelinIEdenConponentGui>>(); // Mappa dei parametri di evleria
    /// <summary>
    /// Holds each parameter ID once, in first-registration order, so RefreshValues queries an ID a
    /// single time no matter how many widgets share it.
    /// </summary>
    List<uint> m_edenSids = new List<uint>();           // Elenco dei parametri eden

    /// <summary>
    /// Last mode given to SetStateMode. on_screen_change reapplies it, so the record overlay
    /// follows the cross button after a resize.
    /// </summary>
    string m_state = "normal";                          // Stato della pagina

    /// <summary>
    /// Parameter IDs that carry the navigator position as JSON. DispatchData accepts physical-scope
    /// string frames on them to move the view, and on_navigator_change writes user moves back to
    /// each of them.
    /// </summary>
    List<uint> m_uiNavigatorEdenSids = new List<uint>(); // Elenco dei parametri di navigazione della ui, letti da Eden
    /// <summary>
    /// Built by co_build as an unclosed JSON object of tab counts keyed by the 1-based dock page,
    /// e.g. {"1":"3","2":"2", . Each sender appends the y and x fields and the closing brace.
    /// </summary>
    string m_navigatorRanges = string.Empty;            // Elenco il numero di pagine per tab, usato per la scrittura da parte dell'utente

    // Costruzione della scena
    Color m_mainDockColor = new Color(1f, 1f, 1f, 0.1f);          // Colore della dock principale
    /// <summary>
    /// x, the dock width, is set by scene_begin. y is recomputed in update_main_dock_transform as 2
    /// minus the tab bar height, because the layout treats the visible height as 2 world units
    /// running from -1 to 1.
    /// </summary>
    Vector3 m_mainDockSize = new Vector3(0.3f, 2f, 0f);            // Dimensione della dock principale
    /// <summary>
    /// Multiplier on the system font size for dock item labels. co_build sets it before the first
    /// dock item is added, so later changes do not affect existing items.
    /// </summary>
    float m_mainDockFontScale = 1f;                                // Scala del testo nella dock principale
    /// <summary>
    /// When true the dock sits on the right screen edge instead of the left, and tab content starts
    /// at the left edge instead.
    /// </summary>
    bool m_mainDockFlip = false;                                    // Se TRUE la dock viene ribaltata
    /// <summary>
    /// When false the dock is translated one dock width off screen, and its width is given back to
    /// the tab content area in every layout computation.
    /// </summary>
    bool m_mainDockVisible = true;                                  // Se TRUE la dock e' visibile
    /// <summary>
    /// Alpha given to a dock item's label color, which is also copied to the item's mesh color when
    /// the item is added.
    /// </summary>
    float m_unselectedAlpha = 1f;                                   // Alpha di un elemento non selezionato
    float m_selectedAlpha = 1f;                                     // Alpha di un elemento selezionato

    /// <summary>
    /// Only y is used, as the tab bar height. scene_begin sets it and each new tab list copies it
    /// into its tabsSize.
    /// </summary>
    Vector3 m_tabsSize = new Vector3(1f, 0.3f, 0f);                // Dimensione della dock dei tab
    /// <summary>
    /// Multiplier on the system font size for tab button labels.
    /// </summary>
    float m_tabFontScale = 1f;                                     // Scala del testo nella dock dei tab
    /// <summary>
    /// When true the tab bar sits at the bottom of the screen, and the dock, cross button and tab
    /// content positions are mirrored vertically.
    /// </summary>
    bool m_tabFlip = false;                                         // Se TRUE la dock dei tab viene ribaltata
    /// <summary>
    /// When false the tab bar is pushed off screen and its height is added back to the content
    /// area.
    /// </summary>
    bool m_tabVisible = true;                                       // Se TRUE la dock e' visibile
    float m_mainPixelSize;
    float m_tabPixelSize;

    /// <summary>
    /// x holds the current tab index and y the dock index, both 0-based. The start value (-1,-1,-1)
    /// means nothing is selected yet, so the first scene_set_navigator(0,0) is not skipped as
    /// unchanged.
    /// </summary>
    Vector3 m_navigatorPosition = new Vector3(-1f, -1f, -1f);      // Posizione del navigatore

    // La dock e i tab
    syvelinGui3dList m_mainDock = null;                                 // Dock principale

    /// <summary>
    /// Keys are dock item GameObjects and values the tab list each one opens. Its Count is the
    /// number of dock pages and bounds the y index in scene_set_navigator.
    /// </summary>
    Dictionary<GameObject, syvelinGui3dTabList> m_mapTabs = new Dictionary<GameObject, syvelinGui3dTabList>();                 // Mappa tra l'elemento della dock e i pannelli a tab
    /// <summary>
    /// The only tab list kept active. Every switch deactivates the previous one before activating
    /// the next.
    /// </summary>
    syvelinGui3dTabList m_currentTab = null;                            // pannello a tab corrente

    /// <summary>
    /// Maps a tab background to the image child created for it, so a size change of the background
    /// can letterbox its image again.
    /// </summary>
    Dictionary<syvelinIGui3dItem, syvelinIGui3dItem> m_mapBackgroundImage = new Dictionary<syvelinIGui3dItem, syvelinIGui3dItem>(); // Mappa tra sfondo di un singlo tab ed elemento immagine

    /// <summary>
    /// Project background texture, put back on the camera whenever the selected tab content is
    /// transparent.
    /// </summary>
    Texture2D m_textureBackground;                                  // Texture di sfondo

    /// <summary>
    /// Project canvas size in pixels. Component pixel positions and sizes are divided by it to get
    /// canvas fractions.
    /// </summary>
    Vector2 m_canvasPixelSize = Vector2.zero;                       // Dimensione del canvas in pixel
    /// <summary>
    /// Canvas width over height, e.g. 1280x720 gives about 1.778.
    /// </summary>
    float m_canvasAspect = 1f;                                      // Aspect ratio del canvas
    /// <summary>
    /// World size that the whole pixel canvas maps to inside a tab. It is computed in scene_begin
    /// and handed to each tab list as its content canvas.
    /// </summary>
    Vector2 m_canvasTabContent = Vector2.zero;                      // Dimensione del canvas dei tab


    /// <summary>
    /// Turns drag start, move and end events into swipe gestures, which on_gesture_broadcast maps
    /// to navigator steps.
    /// </summary>
    syvelinGestureCallbacks m_gestureCallbacks = null;                  // Callbacks di gesture
    /// <summary>
    /// Selection callbacks created in Init that forward drag events to the gesture parser.
    /// </summary>
    syvelinSelectionCallbacks m_selectionBroadcastCallbacks = null;     // Gestore delle selezioni

    /// <summary>
    /// Corner button holding the logo. It is created once in Init and destroyed in Term, so it
    /// survives rebuilds while docks and tab lists are recreated.
    /// </summary>
    syvelinIGui3dButtonProController m_crossButton = null;              // Bottone alto sinistra

    /// <summary>
    /// True except while scene_set_navigator runs. Tab change and dock click handlers pass it as
    /// bUser, so moves made by code are reported as non-user moves and are not written back to
    /// Eden.
    /// </summary>
    bool m_update_navigator_from_user = true;                       // In caso di aggiornamento da parte dell'utente lo forza a ri aggiornarsi dopo aver cambiato il navigatore
    /// <summary>
    /// Gap added to the width of each tab button slot in the tab bar.
    /// </summary>
    float m_tab_space_length = 0.05f;
    Color m_userZoneColor = new Color(0.3f, 0, 0, 1.0f);

    /// <summary>
    /// Created when the project has a shell component. Its presence enables the navigator_change
    /// messages in scene_update_navigator, and destroy_resources detaches its callbacks.
    /// </summary>
    EdenLogicShellCallback m_logicShellCallback = null;             // Callback per variabili di shell
    /// <summary>
    /// Week timers collected from the project components. Switches and calendars copy from it, and
    /// RefreshValues reads the default timer when it holds any.
    /// </summary>
    SceneWeekTimerCollection m_timers = new SceneWeekTimerCollection(); // Collezione per i timers
    /// <summary>
    /// Recorder handed to the interactive widgets created in create_component.
    /// </summary>
    syvelinRecorder m_recorder = new syvelinRecorder();                     // Recorder dei comandi
    #endregion

    #region CONSTRUCTOR AND DESTRUCTOR

    /// <summary>
    /// Does nothing. The scene becomes usable only after Init, which sets up the gesture handling
    /// and the cross button.
    /// </summary>
    public syvelinEdenScenePlantController() { 
    }
    #endregion

    #region PUBLIC PROPERTIES
    /// <summary>
    /// Ritorna la scena corrente.
    /// </summary>
    public static syvelinIEdenScenePlantController currentInstance { get { return _currentInstance; } }

    /// <summary>
    /// Callback di cambiamento pagina.
    /// </summary>
    public PtrOnNavigatorChangeCallback onNavigatorChangeCallback { set { m_onNavigatorChangeCallback = value; } get { return m_onNavigatorChangeCallback; } }

    /// <summary>
    /// Callback di inizio costruzione.
    /// </summary>
    public PtrOnStartBuildCallback onStartBuildCallback { set { m_onStartBuildCallback = value; } get { return m_onStartBuildCallback; } }

    /// <summary>
    /// Callback di fine costruzione.
    /// </summary>
    public PtrOnEndBuildCallback onEndBuildCallback { set { m_onEndBuildCallback = value; } get { return m_onEndBuildCallback; } }

    /// <summary>
    /// Callback di distruzione.
    /// </summary>
    public PtrOnDestroyCallback onDestroyCallback { set { m_onDestroyCallback = value; } get { return m_onDestroyCallback; } }

    /// <summary>
    /// Callback di logout.
    /// </summary>
    public PtrOnLogoutCallback onLogoutCallback { set { m_onLogoutCallback = value; } get { return m_onLogoutCallback; } }
    #endregion

    #region CLASS METHODS

    //====================================================================================
    /// <summary>
    /// Costruisce la scena.
    /// </summary>
    /// <param name="client">Client Eden associato.</param>
    /// <param name="strDbPath">Path del database.</param>
    /// <param name="strUser">Utente per cui costruire la scena.</param>
    public void StartBuild(syvelinIEdenClientController client, string strDbPath, string strUser)
    {
        // Any earlier scene is torn down before the new inputs are stored, so calling this again
        // rebuilds from scratch instead of adding to the old dock.
        try
        {
            StopBuild();
            m_client = client;
            m_dbPath = strDbPath;
            m_userName = strUser;

            // Calling co_build only creates the iterator. The first MoveNext runs it synchronously
            // up to the first yield, which parses the project and finds the user; Update runs
            // every later stage, one per frame.
            m_coroutine = co_build();
            m_coroutine.MoveNext();
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //====================================================================================
    /// <summary>
    /// Ferma la build del progetto.
    /// </summary>
    public void StopBuild() {
        try
        {
            // The iterator is dropped before the scene is released, so Update never resumes a
            // half-built scene whose objects are gone.
            m_coroutine = null;
            destroy_resources();
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //====================================================================================
    /// <summary>
    /// Dispatch dei dati Eden
    /// </summary>
    /// <param name="iFrame">Frame ricevuto.</param>
    public void DispatchData(IFrame iFrame)
    {
        try
        {
            // Two fixed parameter IDs get special handling here. Frames with those IDs still go
            // through the generic routing below.
            switch (iFrame.parameterID)
            {
                // Frames with this ID carry an XML message whose root has a numeric level
                // attribute and a text child. Only the alert level produces a visible box.
                case 1010022:
                    {
                        if (iFrame.typeValue == EValue.CharString)
                        {
                            XmlDocument oMsg = new XmlDocument();
                            // A null resolver keeps the XML parser from fetching external
                            // resources the message might reference.
                            oMsg.XmlResolver = null;
                            try
                            {
                                oMsg.LoadXml(iFrame.GetAsString());
                                XmlNode oRoot = oMsg.FirstChild;
                                if (oRoot != null)
                                {
                                    // A missing level attribute or text child throws here. The
                                    // inner catch logs it, so one bad message does not stop the
                                    // routing below.
                                    EPriorityLevel eLevel = (EPriorityLevel)int.Parse(oRoot.Attributes["level"].Value);
                                    string strText = oRoot.FirstChild.Value;

                                    if (eLevel == EPriorityLevel.Level_Alert)
                                    {
                                        syvelinIGui3dMessageBoxProController oMessage = syvelinGui3dSystem.Create3dMessageBoxPro().syvelinController;
                                        oMessage.message = strText;
                                        oMessage.SetButtons(true, "OK", false, "1", false, "2", false, "3");
                                        oMessage.ExpandFromText();
                                        oMessage.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                        oMessage.Update();
                                        oMessage.item.Show(true, true, 0f, true);
                                        // Pressing the button destroys the box and sets the time
                                        // scale back to 1, undoing the freeze set just below.
                                        oMessage.onButtonCallback = sender => { UnityEngine.GameObject.Destroy(sender.item.gameObject); Time.timeScale = 1f; };
                                        // A time scale of zero stops time-scaled updates while the
                                        // alert is on screen.
                                        Time.timeScale = 0f;
                                    }
                                }
                            }
                            catch (Exception ex) { syvelin.Console.WriteLine(ex); }
                            oMsg = null;
                        }
                    }
                    break;
                case 1010031:
                    // Runtime change frames are handed to on_runtime_change, which parses their
                    // string value as JSON.
                    on_runtime_change(iFrame);
                    break;
            }

            // Each controller bound to the frame's parameter ID receives the frame, in the order
            // the controllers were registered.
            if (m_edenParameters.ContainsKey(iFrame.parameterID))
            {
                List<syvelinIEdenParameterController> oPrameter = m_edenParameters[iFrame.parameterID];
                foreach (syvelinIEdenParameterController oController in oPrameter)
                {
                    oController.onDataCallback(iFrame);
                }
            }

            // GUIs whose visibility or interactivity depends on this parameter get the frame's
            // value as an object. GUIs without a view callback are skipped.
            if (m_edenGuis.ContainsKey(iFrame.parameterID))
            {
                List<syvelinIEdenConponentGui> oControllerGui = m_edenGuis[iFrame.parameterID];
                foreach (syvelinIEdenConponentGui oGui in oControllerGui)
                {
                    if (oGui.onViewCallback != null)
                        oGui.onViewCallback(iFrame.parameterID, iFrame.GetAsObject());
                }
            }

            // Only physical-scope string frames on a navigator ID move the view. The JSON holds
            // 1-based indices, so {"x":"2","y":"1"} becomes scene_set_navigator(1,0).
            if (m_uiNavigatorEdenSids.Contains(iFrame.parameterID) && iFrame.scope == EProtocolDataFrameScope.Physical && iFrame.typeValue == EValue.CharString)
            {
                try
                {
                    // A missing x or y key, or a non-numeric value, throws and is logged, and the
                    // view stays where it was.
                    Dictionary<string, object> oDict = fastJSON.JSON.Parse(iFrame.GetAsString()) as Dictionary<string, object>;
                    int x = int.Parse(oDict["x"].ToString());
                    int y = int.Parse(oDict["y"].ToString());
                    x--;
                    y--;
                    scene_set_navigator(x, y);
                }
                catch (Exception ex) { syvelin.Console.WriteLine(ex); }
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //====================================================================================
    /// <summary>
    /// Richiede al driver Eden il valore di tutti i parametri mappati nella scena.
    /// </summary>
    public void RefreshValues()
    {
        try
        {
            // Nothing is queried while the driver is not ready; a caller that wants fresh values
            // must call again once it is.
            if (m_client.driver.isReady)
            {
                // Refresh di tutti i parametri eden associati
                for (int i = 0; i < m_edenSids.Count; i++)
                    m_client.driver.eve.QueryParameterValue(m_edenSids[i]);

                // se necessario leggo anche i timers
                if (m_recorder != null)
                    m_client.driver.logic.ReadGeneral();

                // The default week timer is read only when the project declared at least one
                // weektimer component.
                if (m_timers.timerWeekCount > 0)
                    m_client.driver.logic.ReadTimers(m_timers.GetDefaultTimerID());
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //====================================================================================
    public void Pause(bool bPause)
    {
        // Needs m_client, so it is valid only after StartBuild.
        if (bPause)
            m_client.driver.Pause();
        else
            m_client.driver.Resume();
    }

    //====================================================================================
    public void SetStateMode(string strMode)
    {
        // The mode is stored even when it is neither normal nor record. In that case nothing else
        // changes here.
        m_state = strMode;

        switch (strMode)
        {
            // Normal mode enables the cross button again and hides the shared loader.
            case "normal":
                m_crossButton.disable = false;
                syvelinGui3dSystem.sharedLoaderPro.item.Show(false, false, 0f, true);
                break;
            // Record mode disables the cross button and places the shared loader over it at the
            // same size and 0.05 lower in z, labelled REC in the skin's alert color.
            case "record":
                m_crossButton.disable = true;
                syvelinIGui3dLoaderProController oLoader = syvelinGui3dSystem.sharedLoaderPro;
                oLoader.color = oLoader.text.color = syvelinGui3dSystem.skin.alertColor;
                oLoader.message = "REC";
                oLoader.item.size = m_crossButton.item.size;
                Vector3 position = m_crossButton.item.transform.position;
                position.z -= .05f;
                oLoader.item.transform.position = position;
                oLoader.item.Show(true, false, 0f, true);
                // The loader is made non-interactive, so it covers the button without taking
                // touches.
                oLoader.item.isInteractive = false;
                break;
        }
    }
    #endregion


    #region PROTECTED

    //====================================================================================
    /// <summary>
    /// Inizializzazione della scena.
    /// </summary>
    /// <param name="oParent">Enclosing parent node.</param>
    public void Init(Transform oParent)
    {
        // Registers this scene as the static current scene.
        _currentInstance = this;

        m_parent = oParent;

        // Drags reported by the selection callbacks reach the gesture parser as begin, move and
        // end. Finished gestures come back through on_gesture_broadcast.
        m_gestureCallbacks = new syvelinGestureCallbacks();
        m_gestureCallbacks.onGestureCallback += on_gesture_broadcast;
        m_selectionBroadcastCallbacks = new syvelinSelectionCallbacks(null, false);
        m_selectionBroadcastCallbacks.onDragStartCallback += oData =>
        {
            m_gestureCallbacks.ParseBegin(oData);
        };
        m_selectionBroadcastCallbacks.onDragEndCallback += oData =>
        {
            m_gestureCallbacks.ParseEnd(oData);
        };
        m_selectionBroadcastCallbacks.onDragCallback += oData =>
        {
            m_gestureCallbacks.ParseMove(oData);
        };

        // Makes the default dock color fully transparent. A bar color set in co_build replaces it
        // for that build.
        m_mainDockColor.a = 0f;
        // The cross button is built here, once, because destroy_resources and
        // update_main_dock_transform dereference it on every rebuild.
        build_cross_button();
    }

    //====================================================================================
    /// <summary>
    /// Termine della scena.
    /// </summary>
    public void Term()
    {
        try
        {
            // Stopping the build releases the scene. The cross button is destroyed only
            // afterwards, because the cleanup steps still use it.
            StopBuild();
            destroy_resources();

            // Hides the REC overlay in case recording was on when the scene ended.
            SetStateMode("normal");

            GameObject.Destroy(m_crossButton.item.gameObject);
            m_crossButton = null;
            // Clears the static only if no later scene has replaced it.
            if (_currentInstance == this)
                _currentInstance = null;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //====================================================================================
    /// <summary>
    /// Update della scena.
    /// </summary>
    public void Update()
    {
        // Each call advances the build by one stage. When MoveNext returns false the iterator is
        // dropped, so later calls do nothing.
        if (m_coroutine != null && m_coroutine.MoveNext() == false)
            m_coroutine = null;
    }

    #endregion

    #region PRIVATE

    //====================================================================================
    /// <summary>
    /// Rilascio delle risorse della scena.
    /// </summary>
    void destroy_resources()
    {
        try
        {
            // Resets text rendering to left-to-right with the en-US locale, because co_build sets
            // these statics for each user.
            syvelinGui3dMeshText.isArabic = false;
            syvelinGui3dMeshText.locale = "en-US";

            // The routing maps are cleared first, so frames arriving after this point no longer
            // reach the old widgets.
            m_edenGuis.Clear();
            m_edenParameters.Clear();
            m_edenSids.Clear();
            m_uiNavigatorEdenSids.Clear();
            m_navigatorRanges = string.Empty;

            // Leaves record mode so the REC overlay is hidden before the scene is dropped. This
            // uses the cross button, so Init must have run; otherwise the exception is logged and
            // the rest of the cleanup is skipped.
            SetStateMode("normal");
           
            // Driver-side logic messages and parameters are cleared only when an earlier
            // StartBuild set a client.
            if (m_client != null)
            {
                m_client.driver.logic.ClearAllMessages();
                m_client.driver.logic.ClearAllParameters();
            }

            // Detaching the shell callbacks keeps a dropped scene from receiving shell commands.
            // The next build creates a new callback if its project has a shell.
            if (m_logicShellCallback != null)
            {
                m_logicShellCallback.onAckCallback = null;
                m_logicShellCallback.onCommandCallback = null;
                m_logicShellCallback = null;
            }

            // Once the scene objects are dropped, the camera background goes back to the skin's
            // colors and scene texture.
            scene_destroy();
            syvelin.Unity.Gui.System.mainCamera.background.backgroundColor = syvelinGui3dSystem.skin.backgroundColor;
            syvelin.Unity.Gui.System.mainCamera.background.imageColor = syvelinGui3dSystem.skin.backgroundSceneColor;
            syvelin.Unity.Gui.System.mainCamera.background.image = syvelinGui3dSystem.skin.backgroundSceneTexture;

            // Every cached texture, including icon atlases and page images, is destroyed and the
            // cache emptied, so the next build reloads images from the database.
            foreach (KeyValuePair<string, Texture2D> t in m_mapTextures)
            {
                UnityEngine.GameObject.Destroy(t.Value);
            }
            m_mapTextures.Clear();

            // Unloads unreferenced assets and runs a garbage collection to hand back the memory of
            // the old scene.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //====================================================================================
    void on_screen_change()
    {
        // Runs on each screen change once scene_end has subscribed it. The dock is placed first,
        // because tab placement reads the dock's new position.
        update_main_dock_transform();

        if (m_currentTab != null)
        {
            scene_align_tab_to_screen(m_currentTab);
            syvelinIGui3dBaseController oSelected = m_currentTab.syvelinIGui3dTabListController.Get3dItemTab(m_currentTab.syvelinIGui3dTabListController.tabsList.selectedItem);

            // Without a selected tab item the method stops here, which skips the background
            // refresh and the mode reapply.
            if (oSelected == null)
                return;

            scene_center_tab_content_onselect(oSelected);
        }

        scene_update_camera_background();
        // Reapplying the stored mode moves the REC overlay onto the repositioned cross button.
        SetStateMode(m_state);
    }

    //====================================================================================
    /// <summary>
    /// Aggiorna gli elementi della scena che dipendono dalle dimensioni dello schermo.
    /// </summary>
    void update_main_dock_transform()
    {
        // Example: a tab bar height of 0.25 gives a dock height of 1.75, which is the visible
        // height of 2 minus the bar.
        m_mainDockSize.y = 2f - (m_tabsSize.y);

        // aggiorno le misure della MainDock
        syvelinIGui3dListController oListController = m_mainDock.syvelinIGui3dListController;
        // The cross button takes the dock color at 0.9 alpha, or the skin's selection color under
        // the Quadera skin. It is sized dock width by bar height, so it fills the corner where
        // dock and tab bar meet.
        Color oColor = m_mainDockColor;
        oColor.a = 0.9f;
        m_crossButton.item.mesh.color = oColor;
        if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
            m_crossButton.item.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
        m_crossButton.item.isActive = true;
        m_crossButton.item.size = new Vector3(m_mainDockSize.x, m_tabsSize.y, 0f);
        oListController.size = m_mainDockSize;

        // On the right edge the dock starts one dock width left of the visible maximum x. On the
        // left edge it starts at the visible minimum x.
        if (m_mainDockFlip)
        {
            float fRightBorder = syvelin.Unity.Gui.System.mainCamera.worldViewMax.x;

            if (m_tabFlip)
            {
                 // With the tab bar at the bottom the dock starts at the top, y = 1, and the cross
                 // button sits below it at 1 minus the dock height, e.g. 1 - 1.75 = -0.75.
                 m_mainDock.transform.position = new Vector3(fRightBorder - m_mainDockSize.x, 1.0f , 1.0f );
                m_crossButton.item.transform.position = new Vector3(fRightBorder - m_mainDockSize.x, 1.0f -m_mainDockSize.y , 0.5f );
            }
            else
            {
                 // With the tab bar at the top the dock starts one button height below y = 1, and
                 // the cross button takes the top corner.
                 m_mainDock.transform.position = new Vector3(fRightBorder - m_mainDockSize.x, 1.0f - (m_crossButton.item.size.y), 1.0f );
                m_crossButton.item.transform.position = new Vector3(fRightBorder - m_mainDockSize.x, 1.0f, 0.5f);
            }

            // A hidden dock is shifted right by its own width, just past the right screen edge.
            if (!m_mainDockVisible)
                m_mainDock.transform.Translate(m_mainDockSize.x, 0f, 0f);
        }
        else
        {
            // The left-edge cases mirror the right-edge ones, using the visible minimum x as the
            // dock's x.
            float fLeftBorder = syvelin.Unity.Gui.System.mainCamera.worldViewMin.x;

            if (m_tabFlip)
            {
                m_mainDock.transform.position = new Vector3(fLeftBorder, 1.0f, 1.0f);
                m_crossButton.item.transform.position = new Vector3(fLeftBorder, 1.0f -
                    m_mainDockSize.y, 0.5f);
            }
            else
            {
                m_mainDock.transform.position = new Vector3(fLeftBorder, 1.0f - (m_crossButton.item.size.y), 1.0f);
                m_crossButton.item.transform.position = new Vector3(fLeftBorder , 1.0f, 0.5f);

            }
             
            // A hidden dock is shifted left by its own width, just past the left screen edge.
            if (!m_mainDockVisible)
                m_mainDock.transform.Translate(-m_mainDockSize.x, 0f, 0f);
        }

        // Makes the list lay out again with its new size and position.
        oListController.ForceUpdate();
    }

    //===============================================================================
    /// <summary>
    /// Allinea il tab alle dimensioni dello schermo.
    /// </summary>
    /// <param name="oTab">Tab da allineare.</param>
    void scene_align_tab_to_screen(syvelinGui3dTabList oTab)
    {
        // Content width is the visible world width minus the dock width, widened back when the
        // dock is hidden. Content height is the full visible height.
        Vector3 oWorldDelta = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
        Vector3 oWorldMin = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
        Vector3 oPosition = m_currentTab.transform.position;
        Vector3 oSize = new Vector3(oWorldDelta.x - m_mainDockSize.x, oWorldDelta.y, 1f);
        Vector3 oTabPos = m_currentTab.syvelinIGui3dTabListController.driverLocalPosition;

        if (!m_mainDockVisible)
            oSize.x += m_mainDockSize.x;

        // Example with a bar height of 0.25: a top bar gives the tab list y = 1 and driver local y
        // = -0.25, and a bottom bar gives y = -0.75 and driver local y = 1.75. x is the left
        // screen edge when the dock is on the right.
        if (m_mainDockFlip)
        {
            if (m_tabFlip)
            {
                oTabPos = new Vector3(0f, 1f + (1f - m_tabsSize.y), 0f);
                oPosition.x = oWorldMin.x;
                oPosition.y = -1f + m_tabsSize.y ;
            }
            else
            {
                oTabPos = new Vector3(0f, -m_tabsSize.y, 0f);
                oPosition.x = oWorldMin.x;
                oPosition.y = 1f;
            }
        }
        else
        {
            if (m_tabFlip)
            {
                oTabPos = new Vector3(0f, 1f + (1f - m_tabsSize.y), 0f);
                // With the dock on the left, content starts at the dock's right edge. For a hidden
                // dock, shifted left by its width, that is exactly the left screen edge.
                oPosition.x = (m_mainDock.transform.position.x + m_mainDockSize.x);
                oPosition.y = -1f + m_tabsSize.y ;
            }
            else
            {
                oTabPos = new Vector3(0f,-m_tabsSize.y, 0f);
                oPosition.x = (m_mainDock.transform.position.x + m_mainDockSize.x);
                oPosition.y = 1f ;
            }
        }

        // A hidden bar is pushed outside the screen by moving the whole tab list up by the bar
        // height, or down when the bar is at the bottom.
        if (!m_tabVisible)
        {
            if (m_tabFlip)
                oPosition.y -= m_tabsSize.y;
            else
                oPosition.y += m_tabsSize.y;
        }

        // Position, size and driver offset are applied together, then the tab list and its bar
        // both lay out again.
        m_currentTab.transform.position = oPosition;
        m_currentTab.syvelinIGui3dTabListController.size = oSize;
        m_currentTab.syvelinIGui3dTabListController.driverLocalPosition = oTabPos;
        m_currentTab.syvelinIGui3dTabListController.ForceUpdate();
        m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
    }

    //===============================================================================
    /// <summary>
    /// Centra l'elemento selezionato in base alla dimensione del pannello a tab.
    /// </summary>
    /// <param name="oSelectedTabItem">Elemento selezionato</param>
    void scene_center_tab_content_onselect(syvelinIGui3dBaseController oSelectedTabItem)
    {
        // Centers the content horizontally in the free width: x = (free width - item width) / 2,
        // e.g. (3.376 - 3.0) / 2 = 0.188. y starts at 0, the top of the content area.
        Vector3 oTabLocalScale = oSelectedTabItem.item.transform.localPosition;
        Vector3 oTabScale = oSelectedTabItem.item.transform.localScale;

        if (m_mainDockFlip)
        {
            float fMaxSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - m_mainDockSize.x;
            if (!m_mainDockVisible)
                fMaxSize += m_mainDockSize.x;

            oTabLocalScale.x = (fMaxSize - oSelectedTabItem.item.size.x) * 0.5f;

            // When the item is wider than the free space, the right-docked layout doubles the
            // negative offset, e.g. -0.312 becomes -0.624. A 4.0-wide item then ends at 3.376, the
            // free area's right edge.
            if (oTabLocalScale.x < 0f)
                oTabLocalScale.x *= 2;

            oTabLocalScale.y = 0f;
        }
        else
        {
            float fMaxSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - m_mainDockSize.x;
            if (!m_mainDockVisible)
                fMaxSize += m_mainDockSize.x;

            oTabLocalScale.x = (fMaxSize - oSelectedTabItem.item.size.x) * 0.5f;

            // The left-docked layout clamps the offset to 0, keeping the item's left edge against
            // the dock.
            if (oTabLocalScale.x < 0f)
                oTabLocalScale.x = 0;

            oTabLocalScale.y = 0f;
        }


        // With the tab bar hidden the item is also centered vertically over the whole visible
        // height, and the bar height is added back when the bar is at the bottom.
        if (!m_tabVisible)
        {
            float fMaxVSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y;

            if (m_tabFlip)
                oTabLocalScale.y += m_tabsSize.y - (fMaxVSize - oSelectedTabItem.item.size.y) * 0.5f;
            else
                oTabLocalScale.y -= (fMaxVSize - oSelectedTabItem.item.size.y) * 0.5f;
        }

        // Scale is set back to 1 on every re-centering, whatever an earlier pan or zoom left on
        // the item.
        oTabScale.x = 1f;
        oTabScale.y = 1f;
        oTabScale.z = 1f;

        oSelectedTabItem.item.transform.localPosition = oTabLocalScale;
        oSelectedTabItem.item.transform.localScale = oTabScale;
    }

    //===============================================================================
    /// <summary>
    /// Callbacks di gesture.
    /// </summary>
    /// <param name="oSender">Gesture Callback Manager.</param>
    /// <param name="eGesture">Gesture Emesso.</param>
    void on_gesture_broadcast(syvelinGestureCallbacks oSender, syvelinGestureCallbacks.EGesture eGesture)
    {
        // A left swipe moves to the next tab (x+1) and a right swipe to the previous one; up and
        // down change the dock page in y. scene_set_navigator clamps any result that is out of
        // range.
        switch (eGesture)
        {
            case syvelinGestureCallbacks.EGesture.Left:
                scene_set_navigator((int)m_navigatorPosition.x + 1, (int)m_navigatorPosition.y);
                break;
            case syvelinGestureCallbacks.EGesture.Right:
                scene_set_navigator((int)m_navigatorPosition.x - 1, (int)m_navigatorPosition.y);
                break;


            case syvelinGestureCallbacks.EGesture.Up:
                scene_set_navigator((int)m_navigatorPosition.x, (int)m_navigatorPosition.y + 1);
                break;
            case syvelinGestureCallbacks.EGesture.Down:
                scene_set_navigator((int)m_navigatorPosition.x, (int)m_navigatorPosition.y - 1);
                break;
        }
    }

    //===============================================================================
    void on_navigator_change(syvelinIEdenScenePlantController scene, bool bUser, int x, int y)
    {
        try
        {
            // Only moves reported as user moves are written, so positions set by code or received
            // from Eden are not echoed back.
            if (m_client.driver.isReady && bUser)
            {
                // Indices go out 1-based after the per-page tab counts. Ranges {"1":"3","2":"2",
                // with x = 1 and y = 0 give {"1":"3","2":"2","y":"1","x":"2"}.
                string strValue = m_navigatorRanges + "\"y\":\"" + ( y + 1) + "\",\"x\":\"" + (x + 1) + "\"}";
                for (int i = 0; i < m_uiNavigatorEdenSids.Count; i++)
                    m_client.driver.eve.SendParameterValueAsString(m_uiNavigatorEdenSids[i], strValue, false);
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //====================================================================================
    /// <summary>
    /// Callback di logout
    /// </summary>
    /// <param name="oData">Dati relativi alla selezione.</param>
    void on_logout_clicked(syvelinSelectionManager.SelectionData oData)
    {
        // Only forwards the event; what logging out does is left to the subscriber.
        if (m_onLogoutCallback != null)
            m_onLogoutCallback(this);
    }

    //===============================================================================
    /// <summary>
    /// Cambia il pannello tab visualizzato in base alla dock selezionata.
    /// </summary>
    /// <param name="oData">Dati relativi alla selezione.</param>
    void scene_maindock_item_onClickedCallback(syvelinSelectionManager.SelectionData oData)
    {
        // The previous tab list is hidden before the clicked one is shown, so only one is active
        // at a time.
        if (m_currentTab != null)
            m_currentTab.syvelinIGui3dItem.isActive = false;

        // An object with no tab list leaves m_currentTab pointing at the list just deactivated.
        if (m_mapTabs.ContainsKey(oData.objectOver))
        {
            m_currentTab = m_mapTabs[oData.objectOver];

            m_currentTab.syvelinIGui3dItem.isActive = true;
            scene_align_tab_to_screen(m_currentTab);

            // A tab list opened for the first time selects its first tab. Otherwise its last
            // selected tab is selected again.
            if (m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex == -1)
                m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex(0);
            else
            {
                int i = m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex;
                m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex(i);
            }
        }

        m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
        scene_update_camera_background();
        // Outside scene_set_navigator the flag is true, so a dock click is reported as a user
        // move.
        scene_update_navigator(m_update_navigator_from_user);


    }

    //===============================================================================
    /// <summary>
    /// Si occupa di aggiornare la texture di sfondo quando il contenitore cambia di dimensioni.
    /// </summary>
    /// <param name="oObj">Contenitore.</param>
    /// <param name="newSize">Nuova dimensione.</param>
    /// <param name="previousSize">Vecchia dimensione.</param>
    void scene_tab_content_onChangeSize(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        // Only backgrounds that were given an image child are refit, and only once some tab list
        // is current.
        if (m_mapBackgroundImage.ContainsKey(oObj))
        {
            syvelinIGui3dItem oImage = m_mapBackgroundImage[oObj];

            if (m_currentTab != null)
            {
                scene_update_tab_image_transform(oObj, oImage);
            }
        }
    }

    //===============================================================================
    /// <summary>
    /// Imposta il navigatore corrente.
    /// </summary>
    /// <param name="x">Indice della tabs nella scena.</param>
    /// <param name="y">Indice del tabs del contenuto nella scena.</param>
    void scene_set_navigator(int x, int y)
    {
        // A request for the current position does nothing. A navigator frame from Eden that
        // repeats the current position therefore does not run the selection again.
        if (m_navigatorPosition.x == x && m_navigatorPosition.y == y)
            return;

        if (m_mainDock != null)
        {
            // Cleared for the duration of the move, so tab change callbacks raised by the
            // selections below report bUser false and on_navigator_change writes nothing back.
            m_update_navigator_from_user = false;

            // The dock index is clamped to the existing pages, e.g. y = 5 with 3 pages becomes 2.
            // With no pages it ends at -1.
            if (y < 0)
                y = 0;

            if (y >= m_mapTabs.Count)
                y = m_mapTabs.Count - 1;

            m_mainDock.syvelinIGui3dListController.SelectItemByIndex(y);

            syvelinIGui3dBaseController oSelection = m_mainDock.syvelinIGui3dListController.selectedItem;

            if (m_currentTab != null)
            {
                m_currentTab.syvelinIGui3dItem.isActive = false;
            }

            // The tab list is looked up from the GameObject of the dock item that the list now
            // reports as selected.
            if (oSelection != null && m_mapTabs.ContainsKey(oSelection.item.gameObject))
            {
                m_currentTab = m_mapTabs[oSelection.item.gameObject];
                m_currentTab.syvelinIGui3dItem.isActive = true;
                scene_align_tab_to_screen(m_currentTab);

                // The tab index is clamped to that list's children in the same way.
                if (x < 0)
                    x = 0;

                if (x >= m_currentTab.syvelinIGui3dTabListController.tabsList.children.Count)
                    x = m_currentTab.syvelinIGui3dTabListController.tabsList.children.Count - 1;


                m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex(x);
                m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
            }

            // The camera background follows the tab content that is now selected.
            scene_update_camera_background();
            



            // The clamped values are stored, so an identical request that follows returns early.
            m_navigatorPosition.x = x;
            m_navigatorPosition.y = y;

            // Restored after the move, so later dock clicks and tab taps count as user moves
            // again.
            m_update_navigator_from_user = true;
        }
    }

    //===============================================================================
    void scene_update_tab_image_transform(syvelinIGui3dItem oBackground, syvelinIGui3dItem oImage)
    {
        // Fits the texture inside the background with LetterBox, then offsets the image on the
        // axis that shrank. If the width changed it is centered horizontally, e.g. background
        // width 3 and fitted width 2 give x = 0.5; otherwise it is moved down by half the height
        // difference.
        Texture2D oTexture = (oImage.mesh).texture;
        Vector3 oPosition = oImage.gameObject.transform.localPosition;
        Vector3 oNewSize = syvelinMathUtility.LetterBox(oBackground.size, new Vector3(oTexture.width, oTexture.height, 0f));

        if (oNewSize.x != oBackground.size.x)
            oPosition.x = (oBackground.size.x - oNewSize.x) * 0.5f;
        else
            oPosition.y = (oBackground.size.y - oNewSize.y) * -0.5f;

        oImage.size = oNewSize;
        oImage.gameObject.transform.localPosition = oPosition;
    }

    //===============================================================================
    /// <summary>
    /// Ritorno le due coordinate necessarie per il corretto passaggio delle texure mesh nello Shader.
    /// </summary>
    /// <param name="oItem">Componente.</param>
    /// <param name="oCamera">Camera.</param>
    /// <param name="textureOffset">Offset della texture.</param>
    /// <param name="textureSize">Dimensione della texture.</param>
    void transform_uvw(syvelinIGui3dItem oItem, Camera oCamera, out Vector2 textureOffset, out Vector2 textureSize)
    {
        // Converts the item's world bounds to viewport space, where 0 to 1 spans the camera view.
        // Bounds covering the right half of the view give offset (0.5,0) and size (0.5,1).
        textureOffset = Vector2.zero;
        textureSize = Vector2.zero;

        Bounds oBounds = oItem.bounds;

        Vector3 v3Min = oCamera.WorldToViewportPoint(oBounds.min);
        Vector3 v3Max = oCamera.WorldToViewportPoint(oBounds.max);

        textureOffset = v3Min;
        textureSize = v3Max - v3Min;
    }

    void scene_update_camera_background(syvelinIGui3dBaseController selected = null)
    {
        // With no item given, the selected content of the current tab list is used. With neither,
        // the camera background is left unchanged.
        syvelinIGui3dImageProController bg = syvelin.Unity.Gui.System.mainCamera.background;

        if (selected == null)
        {
            if (m_currentTab != null)
                selected = m_currentTab.syvelinIGui3dTabListController.Get3dItemTab(m_currentTab.syvelinIGui3dTabListController.tabsList.selectedItem);
            if (selected == null)
                return;
        }


        // The dock and, when one is current, the tab bar are handed to the system's blurred
        // background handling.
        syvelinGui3dSystem.SetBlurredBackground(m_mainDock.syvelinIGui3dListController.item);
        syvelinIGui3dItem oTab = null;

        if (m_currentTab != null)
        {
            oTab = m_currentTab.syvelinIGui3dTabListController.tabsList.item;
            syvelinGui3dSystem.SetBlurredBackground(oTab);
        }

        // An opaque content item paints the camera background in its own color with no image. A
        // transparent one shows the skin colors and the project background texture.
        if (!selected.item.mesh.isTrasparent)
        {
            bg.backgroundColor = bg.imageColor = selected.item.mesh.color;
            bg.image = null;
        }
        else
        {
            bg.backgroundColor = syvelinGui3dSystem.skin.backgroundColor;
            bg.imageColor = syvelinGui3dSystem.skin.backgroundSceneColor;
            bg.image = m_textureBackground;
        }
    }

    //===============================================================================
    /// <summary>
    /// Aggiorna il navigatore corrente.
    /// </summary>
    void scene_update_navigator(bool bUser = true)
    {
        // Reads the live selection: x is the current tab index (-1 with no tab list) and y is the
        // dock index.
        int iPageNumber = -1;
        int iPageViewNumber = m_mainDock.syvelinIGui3dListController.selectedIndex;

        if (m_currentTab != null)
            iPageNumber = m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex;

        bool bChanging = false;

        // Each changed index is stored. The callback fires only when at least one of them changed.
        if (m_navigatorPosition.x != iPageNumber)
        {
            m_navigatorPosition.x = iPageNumber;
            bChanging = true;
        }

        if (m_navigatorPosition.y != iPageViewNumber)
        {
            m_navigatorPosition.y = iPageViewNumber;
            bChanging = true;
        }

        if (m_onNavigatorChangeCallback != null && bChanging)
            m_onNavigatorChangeCallback(this, bUser, iPageNumber, iPageViewNumber);

        // aggiorno il parametro di Eden
        if (m_client.driver.isReady && m_logicShellCallback != null)
        {
            // When the driver is ready and the project has a shell component, the shell receives a
            // navigator_change message. It carries the same 1-based JSON as on_navigator_change
            // and is sent whether or not an index changed.
            string strValue = m_navigatorRanges + "\"y\":\"" + (iPageViewNumber + 1) + "\",\"x\":\"" + (iPageNumber + 1) + "\"}";
            m_client.driver.logic.SendMessage(m_logicShellCallback.uid, "navigator_change", strValue, false, string.Empty, 0);
        }
    }

    //===============================================================================
    void scene_tab_item_change(syvelinIGui3dTabListController oTabListController, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
    {
        // The slide direction comes from the list's previous index compared with the new one.
        // Moving to a lower index slides the old page out to the right and brings the new one in
        // from the left.
        int iLastIndex = oTabListController.tabsList.lastIndex;
        int iSelectedIndex = oTabListController.tabsList.selectedIndex;

        if (iLastIndex > iSelectedIndex)    // animazione da dx a sx
        {
            // The leaving page is kept active while it slides out and is hidden by the end
            // callback.
            if (lost != null)
            {
                // mostro l'item simultaneamente
                lost.item.isActive = true;
                // Scale is reset to 1 so the page slides out at its normal size.
                lost.item.transform.localScale = Vector3.one;

                syvelinIAnimatorPosition oLostAnimator = lost.item.animator.syvelinIAnimatorPosition;
                Vector3 v3LostSource = lost.item.transform.position;
                // The target is the right edge of the view, at the page's current y and z.
                Vector3 v3LostTarget = syvelin.Unity.Gui.System.mainCamera.worldViewMax;
                v3LostTarget.y = v3LostSource.y;
                v3LostTarget.z = v3LostSource.z;

                oLostAnimator.start = v3LostSource;
                oLostAnimator.end = v3LostTarget;
                oLostAnimator.onEndCallback += (item) => { lost.item.isActive = false; };
                oLostAnimator.Start();
            }

            if (selected != null)
            {
                // The new page is centered first, so its current position, read next, is its final
                // centered position.
                scene_center_tab_content_onselect(selected);


                syvelinIAnimatorPosition oSelectedAnimator = selected.item.animator.syvelinIAnimatorPosition;
                // It starts one page width left of the visible minimum x, fully off screen.
                Vector3 v3SelectedSource = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
                Vector3 v3SelectedTarget = selected.item.transform.position;
                v3SelectedSource.x -= selected.item.size.x;
                v3SelectedSource.y = v3SelectedTarget.y;
                v3SelectedSource.z = v3SelectedTarget.z;

                oSelectedAnimator.start = v3SelectedSource;
                oSelectedAnimator.end = v3SelectedTarget;
                // Clearing the end callback removes any hide handler this item got when it last
                // slid out, so it stays visible after sliding in.
                oSelectedAnimator.onEndCallback = null;
                oSelectedAnimator.Start();
            }
        }
        else if (iLastIndex < iSelectedIndex) // animazione da sx a dx
        {
            // Moving to a higher index mirrors the case above: the old page leaves past the left
            // edge and the new one enters from the right edge.
            if (lost != null)
            {
                // mostro l'item simultaneamente
                lost.item.isActive = true;
                lost.item.transform.localScale = Vector3.one;

                syvelinIAnimatorPosition oLostAnimator = lost.item.animator.syvelinIAnimatorPosition;
                Vector3 v3LostSource = lost.item.transform.position;
                Vector3 v3LostTarget = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
                v3LostTarget.x -= lost.item.size.x;
                v3LostTarget.y = v3LostSource.y;
                v3LostTarget.z = v3LostSource.z;

                oLostAnimator.start = v3LostSource;
                oLostAnimator.end = v3LostTarget;
                oLostAnimator.onEndCallback += (item) => { lost.item.isActive = false; };
                oLostAnimator.Start();
            }

            if (selected != null)
            {
                scene_center_tab_content_onselect(selected);

                syvelinIAnimatorPosition oSelectedAnimator = selected.item.animator.syvelinIAnimatorPosition;
                Vector3 v3SelectedSource = syvelin.Unity.Gui.System.mainCamera.worldViewMax;
                Vector3 v3SelectedTarget = selected.item.transform.position;
                v3SelectedSource.y = v3SelectedTarget.y;
                v3SelectedSource.z = v3SelectedTarget.z;

                oSelectedAnimator.start = v3SelectedSource;
                oSelectedAnimator.end = v3SelectedTarget;
                oSelectedAnimator.onEndCallback = null;
                oSelectedAnimator.Start();
            }
        }
        else
        {
            // Same index: the new page enters from the right when the previous index is above 0,
            // and otherwise from off the left edge.
            if (selected != null)
            {
                scene_center_tab_content_onselect(selected);

                syvelinIAnimatorPosition oSelectedAnimator = selected.item.animator.syvelinIAnimatorPosition;
                if (iLastIndex > 0)
                {
                    Vector3 v3SelectedSource = syvelin.Unity.Gui.System.mainCamera.worldViewMax;
                    Vector3 v3SelectedTarget = selected.item.transform.position;
                    v3SelectedSource.y = v3SelectedTarget.y;
                    v3SelectedSource.z = v3SelectedTarget.z;

                    oSelectedAnimator.start = v3SelectedSource;
                    oSelectedAnimator.end = v3SelectedTarget;
                    oSelectedAnimator.onEndCallback = null;
                    oSelectedAnimator.Start();
                }
                else
                {
                    Vector3 v3SelectedSource = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
                    Vector3 v3SelectedTarget = selected.item.transform.position;
                    v3SelectedSource.x -= selected.item.size.x;
                    v3SelectedSource.y = v3SelectedTarget.y;
                    v3SelectedSource.z = v3SelectedTarget.z;

                    oSelectedAnimator.start = v3SelectedSource;
                    oSelectedAnimator.end = v3SelectedTarget;
                    oSelectedAnimator.onEndCallback = null;
                    oSelectedAnimator.Start();
                }
            }
        }
    }

    /// <summary>
    /// Creates the corner button with a logo child in front of it. The button's graphic state
    /// recolors the logo, its size changes rescale the logo to keep its aspect, and clicking it
    /// opens a modal panel with connection details.
    /// </summary>
    void build_cross_button()
    {
        // logo
        syvelinIGui3dButtonProController oLogo = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
        oLogo.item.name = "logo";
        oLogo.text.text = string.Empty;
        // The logo is display only, so touches reach the button behind it.
        oLogo.item.isInteractive = false;

        // bottone di blocco
        m_crossButton = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
        m_crossButton.item.name = "m_crossButton";
        m_crossButton.text.text = string.Empty;
        m_crossButton.item.mesh.texture = null;
        m_crossButton.item.mesh.color = UnityEngine.Color.red;

        // Parenting the logo to the button makes it follow every move and resize. Its local z of
        // -0.01 keeps it just in front of the button face.
        oLogo.item.transform.parent = m_crossButton.item.transform;

        oLogo.item.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        // The logo's atlas rectangle comes from the skin: x and y are used as texture size, z and
        // w as texture offset.
        Vector4 v4Rect = syvelinGui3dSystem.skin.icons.Get("logo");

        oLogo.item.mesh.textureSize = new Vector3(v4Rect.x, v4Rect.y); ;
        oLogo.item.mesh.textureOffset = new Vector3(v4Rect.z, v4Rect.w);

        oLogo.onGfxStateCallback += (sender, eState) =>
        {
        };

        // Selected shows the selection-colored icon set, not selected shows the plain white icons,
        // and disabled makes the logo fully transparent.
        m_crossButton.onGfxStateCallback += (sender, eState) =>
        {
            switch (eState)
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    oLogo.item.mesh.texture = syvelinGui3dSystem.skin.iconsSelected.texture; oLogo.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
                    oLogo.text.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    oLogo.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture; oLogo.item.mesh.color = Color.white;
                    oLogo.text.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.Disable:
                    oLogo.item.mesh.color = new Color(1f, 1f, 1f, 0f);
                    oLogo.text.Update();
                    break;
            }
        };

        // Keeps the logo's proportions inside the button: size 0.5 x 0.25 (aspect 2) gives scale
        // (0.5,1), and 0.18 x 0.25 (aspect 0.72) gives scale (1,0.72).
        m_crossButton.item.onSizeChangedCallback += (oObj, newSize, previousSize) =>
        {
            Vector3 vFinalScale = Vector3.one;
            float fAspect = newSize.x / newSize.y;

            if (fAspect >= 1f)
                vFinalScale.x /= fAspect;
            else
                vFinalScale.y *= fAspect;

            oLogo.item.mesh.scale = vFinalScale;
            oLogo.item.size = newSize;
        };

        // The panel lists the app and server versions and the connection name, serial and address,
        // read from the driver at click time. It therefore needs a client set by StartBuild.
        m_crossButton.onClickedCallback += (sender) =>
        {
            string lInfo = string.Empty;
            lInfo += "EVE Remote:\nv." + eden_main.VERSION + "\n\n";
            lInfo += "EVE Server:\nv." + m_client.driver.version + "\n";
            lInfo += m_client.driver.connectionName+"\n";
            lInfo += "Serial "+ m_client.driver.serial +"\n";
            lInfo += "Connection IP " + m_client.driver.connectionAddress + "\n" ;

            syvelinIGui3dButtonProController oInfo = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
            oInfo.item.name = "info_view";
            oInfo.item.isInteractive = false;
            oInfo.item.mesh.isTrasparent = true;
            oInfo.label = lInfo;

            oInfo.onGfxStateCallback += (senderInfo, eState) =>
            {
                senderInfo.text.color = syvelinGui3dSystem.skin.textColor;
            };

            oInfo.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            oInfo.Update();
            oInfo.item.Show(true, true, 0f, true);

            Vector3 vInfoPos = oInfo.item.transform.position;
            // Keeps the centered x and y and moves the panel to z = -9.
            vInfoPos.z = -9.0f;
            oInfo.item.transform.position = vInfoPos;

            // The modal region under the panel destroys the panel when it is dismissed.
            syvelinGui3dSystem.ShowModalRegionUnder(oInfo.item, true, false, () =>
            {
                GameObject.Destroy(oInfo.item.gameObject);
            });
        };

        m_crossButton.Update();

        // Hidden until update_main_dock_transform activates it during a build. scene_destroy hides
        // it again.
        m_crossButton.item.isActive = false;
    }

    //===============================================================================
    void scene_begin(Vector2 v2PixelCanvas, float mainDockWidth, float tabsHeight, Texture2D background = null)
    {
        // Resetting the navigator to -1 lets the first scene_set_navigator(0,0) in scene_end take
        // effect.
        m_navigatorPosition = new Vector3(-1f, -1f, -1f);

        m_mainDockSize.x = mainDockWidth;
        m_tabsSize.y = tabsHeight;

        m_canvasPixelSize = v2PixelCanvas;
        // Example with a 1280x720 canvas, dock 0.18 and tab bar 0.25: aspect 1.778, free area
        // 3.376 x 1.75, free aspect 1.929.
        m_canvasAspect = m_canvasPixelSize.x / m_canvasPixelSize.y;
        Vector2 v2MaxContentOnRightBottom = new Vector2(m_canvasAspect * 2 - m_mainDockSize.x, 2f - m_tabsSize.y);

        if (!m_mainDockVisible)
            v2MaxContentOnRightBottom.x += m_mainDockSize.x;

        if (!m_tabVisible)
            v2MaxContentOnRightBottom.y += m_tabsSize.y;

        float fMaxContentOnRightBottomAspect = v2MaxContentOnRightBottom.x / v2MaxContentOnRightBottom.y;

        // The full canvas spans 2 x aspect by 2 units and is shrunk uniformly to fit the free
        // area. If the free area is relatively wider it shrinks by the tab bar, e.g. (3.556,2) x
        // (1 - 0.25/2) = (3.111,1.75); otherwise by the dock width. A hidden bar or dock gives no
        // shrink in its branch.
        m_canvasTabContent = new Vector2(m_canvasAspect * 2f, 2f);
        if (fMaxContentOnRightBottomAspect >= m_canvasAspect)
        {
            if (m_tabVisible)
                m_canvasTabContent *= 1f - (m_tabsSize.y / m_canvasTabContent.y);
        }
        else if (m_mainDockVisible == true)
            m_canvasTabContent *= 1f - (m_mainDockSize.x / m_canvasTabContent.x);

        // main dock
        m_textureBackground = background;

        // The project background is shown on the camera at once, before any page exists.
        syvelin.Unity.Gui.System.mainCamera.background.image = m_textureBackground;
        m_mainDock = syvelinGui3dSystem.Create3dList(false);
        m_mainDock.syvelinIGui3dItem.layer = syvelinGui3dSystem.layerNoBlurID;
        m_mainDock.name = "m_mainDock";
        m_mainDock.syvelinIGui3dItem.mesh.color = m_mainDockColor;

        syvelinIGui3dListController oListController = m_mainDock.syvelinIGui3dListController;
        // The dock is a vertical, scrollable list without outline, parented to the scene root and
        // placed by update_main_dock_transform.
        m_mainDock.syvelinController.horizontal = false;
        m_mainDock.syvelinController.outline = false;
        oListController.scrollVertical = true;
        m_mainDock.transform.parent = m_parent;
        update_main_dock_transform();

        // Highlights the newly selected dock button and clears the one that lost selection. The
        // list cursor is shown only for buttons without a selected-state texture.
        oListController.onSelectionChangeCallback += (sender, selected, lost) =>
        {
            if (selected != null)
            {
                syvelinIGui3dButtonController oButton = selected as syvelinIGui3dButtonController;
                if (oButton != null)
                {
                    oButton.selected = true;
                    oButton.Update();
                    sender.cursorEnabled = (oButton.textureSelected != null) ? false : true;
                }
            }

            if (lost != null)
            {
                syvelinIGui3dButtonController oButton = lost as syvelinIGui3dButtonController;
                if (oButton != null)
                {
                    oButton.selected = false;
                    oButton.Update();
                }
            }
        };

        // Fired once the dock exists, so the subscriber can reach it, and before any page is
        // added.
        if (m_onStartBuildCallback != null)
            m_onStartBuildCallback(this);
    }

    //===============================================================================
    void scene_destroy()
    {

        // Unsubscribes the resize handler so a dropped scene ignores screen changes; scene_end
        // subscribes it again.
        syvelinSystem.onScreenChangedCallback -= on_screen_change;
        m_crossButton.item.isActive = false;
        // Dropping m_mainDock stops later navigator requests, since scene_set_navigator does
        // nothing while it is null.
        m_mainDock = null;
        m_currentTab = null;
        m_mapTabs.Clear();
        m_mapBackgroundImage.Clear();
    }

    //===============================================================================
    void scene_end()
    {
        // Subscribed only after the build completes, so a resize during the build does not touch
        // half-made lists.
        syvelinSystem.onScreenChangedCallback += on_screen_change;
        m_mainDock.syvelinIGui3dListController.ForceUpdate();
        if (m_onEndBuildCallback != null)
            m_onEndBuildCallback(this);

        // Opens the first tab of the first dock page. Navigator callbacks raised inside it report
        // bUser false.
        scene_set_navigator(0, 0);
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge un elemento alla dock principale.
    /// </summary>
    /// <param name="name">Nome dell'elemento.</param>
    /// <param name="size">Dimensione dell'elemento.</param>
    /// <param name="color">Colore dell'elemento.</param>
    /// <param name="oTexture">Texture dell'elemento.</param>
    /// <returns>Elemento.</returns>
    syvelinIGui3dItem scene_add_item_to_dock(string name, Vector3 size, Color color, Texture2D oTexture, Texture2D oTextureSelected = null)
    {
        syvelinIGui3dItem oItem = null;

        try
        {
            // Size is given in dock widths: scale factor 1 with a dock 0.18 wide gives a 0.18 x
            // 0.18 item.
            size *= m_mainDock.syvelinIGui3dListController.size.x;
            size.z = 0;

            syvelinGui3dButton oMainDockItem = syvelinGui3dSystem.Create3dButton();
            syvelinIGui3dButtonController oController = oMainDockItem.syvelinController;
            oController.texture = oTexture;
            oController.textureSelected = oTextureSelected;
            oMainDockItem.name = name;
            oMainDockItem.syvelinController.item.size = size;
            oMainDockItem.syvelinController.text.text = name;
            oMainDockItem.syvelinController.text.anchor = TextAnchor.LowerCenter;
            oMainDockItem.syvelinController.text.editable = false;
            oMainDockItem.syvelinController.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
            oMainDockItem.syvelinController.text.overflow = false;

            oMainDockItem.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize *
                m_mainDockFontScale;
            oMainDockItem.syvelinController.text.Update();
            // The label is measured first, then offset below the icon by its own height.
            oMainDockItem.syvelinController.text.offset = new Vector3(0f, -oMainDockItem.syvelinController.text.textBounds.size.y, 0f);
            oMainDockItem.syvelinController.text.color = new Color(color.r, color.g, color.b, m_unselectedAlpha);
            oMainDockItem.syvelinController.text.Update();
            oMainDockItem.syvelinController.item.mesh.color = oMainDockItem.syvelinController.text.color;
            oMainDockItem.syvelinController.item.mesh.texture = oTexture;
            // The offset is negative, so this adds the label height, e.g. 0.18 + 0.04 = 0.22,
            // which reserves room for the label in the list slot.
            size.y -= (oMainDockItem.syvelinController.text.offset.y);

            // Each item goes at the list's current driver height, so items stack below the ones
            // added earlier.
            m_mainDock.syvelinIGui3dListController.AddGui3dItem(oMainDockItem.syvelinController,
                new Vector3(0f, m_mainDock.syvelinIGui3dListController.driverSize.y, 0f), size);

            oMainDockItem.gameObject.isStatic = true;

            m_mainDock.syvelinIGui3dListController.ForceUpdate();

            // Stays null if any step threw; the exception is only logged.
            oItem = oMainDockItem.syvelinController.item;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }

        return oItem;
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge un listcontroller a ogni elemento della dock principale.
    /// </summary>
    /// <param name="oMainDockItem">Elemento della dock principale.</param>
    /// <returns>Controller tablist.</returns>

    syvelinIGui3dTabListController scene_add_tablist_to_item_maindock(syvelinIGui3dItem oMainDockItem)
    {
        syvelinIGui3dTabListController object3dTabListController = null;

        try
        {
            // The tab list starts at the dock item's position pushed 200 units deep in z.
            // scene_align_tab_to_screen places it properly when it becomes current.
            float fZDepth = 200.0f;
            syvelinGui3dTabList oUserTabList = syvelinGui3dSystem.Create3dTabList(false);
            oUserTabList.syvelinIGui3dItem.layer = syvelinGui3dSystem.layerNoBlurID;
            oUserTabList.name = "tabs_" + oMainDockItem.gameObject.name;
            oUserTabList.syvelinIGui3dItem.mesh.color = m_mainDockColor;
            object3dTabListController = oUserTabList.syvelinIGui3dTabListController;
            // Copies the bar height and the content canvas computed in scene_begin.
            object3dTabListController.tabsSize = m_tabsSize;

            oUserTabList.transform.parent = m_parent;
            oUserTabList.transform.position = oMainDockItem.transform.position;
            oUserTabList.transform.Translate(0f, 0f, fZDepth);

            object3dTabListController.size = new Vector3(1f, 2f, 0f);
            object3dTabListController.tabContentCanvas = m_canvasTabContent;

            oUserTabList.syvelinIGui3dItem.mesh.isTrasparent = true;

            object3dTabListController.tabsList.item.mesh.color = m_mainDockColor;
            object3dTabListController.tabsList.scrollHorizontal = true;
            Vector3 v3TabsListPosition = object3dTabListController.tabsList.item.transform.position;
            // The tab bar is placed half a unit deeper in z than the dock.
            v3TabsListPosition.z = m_mainDock.transform.position.z + 0.5f;
            object3dTabListController.tabsList.item.transform.position = v3TabsListPosition;

            // Two tab change handlers run: this one animates pages, and the lambda below updates
            // the background and navigator.
            object3dTabListController.onTabChangeCallback += scene_tab_item_change;
            object3dTabListController.ForceUpdate();
            // Lists stay inactive until their dock item is clicked or the navigator selects them.
            oUserTabList.syvelinIGui3dItem.isActive = false;

            // callbacks
            syvelinSelectionCallbacks oSelection = oMainDockItem.selectionCallbacks;
            // Clicking the dock item opens this list. The item's GameObject is the key in
            // m_mapTabs.
            oSelection.onClickedCallback += scene_maindock_item_onClickedCallback;
            // Add throws if the same dock item is registered twice; the catch logs it.
            m_mapTabs.Add(oMainDockItem.gameObject, oUserTabList);

            object3dTabListController.onTabChangeCallback += (sender, selected, lost) =>
            {
                scene_update_camera_background(selected);
                // Passes the shared flag, so only tab changes outside scene_set_navigator count as
                // user moves.
                scene_update_navigator(m_update_navigator_from_user);
                
            };

            // The same highlight logic as the dock, applied to tab buttons.
            object3dTabListController.tabsList.onSelectionChangeCallback += (sender, selected, lost) =>
            {
                if(selected != null)
                {
                    syvelinIGui3dButtonController oButton = selected as syvelinIGui3dButtonController;
                    if (oButton != null)
                    {
                        oButton.selected = true;
                        oButton.Update();
                        sender.cursorEnabled = (oButton.textureSelected != null) ? false : true;
                    }
                }

                if (lost != null)
                {
                    syvelinIGui3dButtonController oButton = lost as syvelinIGui3dButtonController;
                    if (oButton != null)
                    {
                        oButton.selected = false;
                        oButton.Update();
                    }
                }
            };
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }

        return object3dTabListController;
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge un tab al tab list controller.
    /// </summary>
    /// <param name="oTabList">TabListController da utilizzare.</param>
    /// <param name="name">Nome dell'elemento.</param>
    /// <param name="size">Dimensione dell'elemento.</param>
    /// <param name="color">Colore dell'elemento.</param>
    /// <param name="oTexture">Texture dell'elemento.</param>
    syvelinIGui3dBaseController scene_add_tab_to_tabList(syvelinIGui3dTabListController oTabList, string name, Vector3 size, Color color, Texture2D oTexture, Texture2D oTextureSelected = null)
    {
        syvelinIGui3dBaseController oItem = null;

        try
        {
            syvelinGui3dButton oTabButton = syvelinGui3dSystem.Create3dButton();
            syvelinIGui3dButtonController oController = oTabButton.syvelinController;
            oController.texture = oTexture;
            oController.textureSelected = oTextureSelected;
            oTabButton.name = name;
            oTabButton.syvelinController.text.text = name;
            oTabButton.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * m_tabFontScale;
            oTabButton.syvelinController.text.anchor = TextAnchor.LowerCenter;
            oTabButton.syvelinController.text.Update();
            // The label is measured so it can sit below the button and so its height sets the fill
            // ratio passed to the tab list.
            float fTextHeight = oTabButton.syvelinController.text.textBounds.size.y;
            oTabButton.syvelinController.text.editable = false;

            oTabButton.syvelinController.text.offset = new Vector3(0f, -fTextHeight , 0f);
            oTabButton.syvelinController.text.color = color;
            oTabButton.syvelinController.item.mesh.color = color;
            oTabButton.syvelinController.item.mesh.texture = oTexture;

            // The slot is as wide as the label or the bar height, whichever is larger, plus the
            // gap: with bar 0.25, a 0.4 label gives 0.45 and a 0.1 label gives 0.30. The last
            // argument is 1 minus label height over bar height, e.g. 1 - 0.05/0.25 = 0.8.
            float textureWidth = oTabButton.syvelinController.text.textBounds.size.x;
            if(textureWidth > oTabList.tabsSize.y)
            {
                oTabList.AddGui3dItem(oTabButton.syvelinController, new Vector3(
                    textureWidth + m_tab_space_length,
                    0,
                    0), 1f - fTextHeight / oTabList.tabsSize.y);
            }
            else
            {
                oTabList.AddGui3dItem(oTabButton.syvelinController, new Vector3(
                    oTabList.tabsSize.y + m_tab_space_length,
                    0,
                    0), 1f - fTextHeight / oTabList.tabsSize.y);
            }

            oItem = oTabButton.syvelinController;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }

        return oItem;
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge lo sfondo al tab.
    /// </summary>
    syvelinIGui3dItem scene_add_background_to_tab(syvelinIGui3dTabListController oTabList, syvelinIGui3dBaseController oTab, string name, Color color, bool bTrasparent, bool bVisible, Texture2D oTexture, bool bGesturable = true)
    {
        syvelinIGui3dBaseController oItem = null;

        try
        {
            // Creates the page background with the given color and transparency, and hooks its
            // size changes so an image child can be refit.
            syvelinGui3dBackground oTabBackground = syvelinGui3dSystem.Create3dBackground();
            oTabBackground.name = name;
            oItem = oTabBackground.syvelinController;
            oItem.item.mesh.color = color;
            oItem.item.mesh.isTrasparent = bTrasparent;
            oItem.item.onSizeChangedCallback += scene_tab_content_onChangeSize;

            // An optional image child sits at local z -0.1, drawn white and made transparent when
            // not visible. It is recorded so scene_tab_content_onChangeSize can letterbox it.
            if (oTexture != null)
            {
                syvelinGui3dBackground oTabBackgroundImage = syvelinGui3dSystem.Create3dBackground();
                oTabBackgroundImage.name = name + "_image";
                oItem = oTabBackgroundImage.syvelinController;
                oItem.item.isInteractive = false;
                oItem.item.mesh.color = Color.white;
                oItem.item.mesh.texture = oTexture;
                oItem.item.mesh.isTrasparent = !bVisible;
                oTabBackgroundImage.transform.parent = oTabBackground.transform;
                oTabBackgroundImage.transform.localPosition = new Vector3(0f, 0f, -0.1f);

                m_mapBackgroundImage.Add(oTabBackground.syvelinController.item, oTabBackgroundImage.syvelinController.item);
            }

            // From here oItem is the background again, which is what gets manipulated and added to
            // the tab.
            oItem = oTabBackground.syvelinController;
            // When gesturable, touches on the background and its children feed an image
            // manipulator that moves, scales and rotates the background. Clicking the tab button
            // resets the manipulator.
            if (bGesturable)
            {

                // BACKGROUND
                syvelinImageManipulatorCallbacks oManipulator = new syvelinImageManipulatorCallbacks();
                oItem.item.selectable.onSelectionCallBack += (oData) => oManipulator.Parse(oData);
                oTab.item.selectionCallbacks.onClickedCallback += (oData) =>
                {
                    oManipulator.Reset();
                };
                oItem.item.selectable.onChildrenNotify += (oData) => oManipulator.Parse(oData);

                oManipulator.Init(oItem.item.gameObject);
                oManipulator.onStartMoveCallback += (sender, localScale, rot, position) =>
                {
                    // nothing for now
                };
                oManipulator.onMoveCallback += (sender, position) =>
                {
                    // Any running position animation is stopped so it does not overwrite the
                    // manual move. z is kept so the depth order stays the same.
                    oItem.item.animator.syvelinIAnimatorPosition.Stop();
                    position.z = oItem.item.transform.position.z;
                    oItem.item.transform.position = position;
                };
                oManipulator.onStartTransformCallback += (sender, localScale, rot, position) =>
                {
                    // nothing for now
                };
                // Transform updates also stop the position animation and keep the original local z
                // scale and world z.
                oManipulator.onTransformCallback += (sender, localScale, rot, position) =>
                {
                    oItem.item.animator.syvelinIAnimatorPosition.Stop();
                    localScale.z = oItem.item.transform.localScale.z;
                    position.z = oItem.item.transform.position.z;

                    bool bSafe = true;

                    if (bSafe)
                    {
                        oItem.item.transform.localScale = localScale;
                        oItem.item.transform.rotation = rot;
                        oItem.item.transform.position = position;
                    }
                };
                // On release the final scale, rotation and position are applied, with depth
                // preserved.
                oManipulator.onStopCallback += (sender, localScale, rot, position) =>
                {
                    localScale.z = oItem.item.transform.localScale.z;
                    position.z = oItem.item.transform.position.z;

                    bool bSafe = true;

                    if (bSafe)
                    {
                        oItem.item.transform.localScale = localScale;
                        oItem.item.transform.rotation = rot;
                        oItem.item.transform.position = position;
                    }
                };
            }

            // The background, not its image child, becomes the content of the tab.
            oTabList.AddGui3dItemToTab(oItem, oTab);
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }

        return oItem.item;
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge un oggetto del sistema Eden TabBackground.
    /// </summary>
    /// <param name="oTabBackground">Parent dell'elemento da creare.</param>
    /// <param name="oItem">Oggetto Eden da creare.</param>
    /// <param name="pixelPosition">Posizione dell'elemento in pixel.</param>
    /// <param name="pixelSize">Dimensione dell'elemento in pixel.</param>
    void scene_add_eveitem_to_tab_background(syvelinIGui3dItem oTabBackground, syvelinIGui3dEveItemProController oItem,
        Vector2 pixelPosition, Vector2 pixelSize, float scaleFactor, float scaleFactorWidth,
        float scaleFactorHeight, float depth = -0.2f)
    {
        try
        {
            // Converts pixels to tab content units: with a 1280x720 canvas mapped to 3.111 x 1.75,
            // pixel (640,360) becomes local (1.556,-0.875). y is negated because pixel y grows
            // downward. The size is also multiplied by the three scale factors.
            oItem.item.gameObject.transform.parent = oTabBackground.gameObject.transform;
            oItem.item.size = new Vector3(
                (m_canvasTabContent.x * (pixelSize.x / m_canvasPixelSize.x)) * scaleFactor * scaleFactorWidth,
                (m_canvasTabContent.y * (pixelSize.y / m_canvasPixelSize.y)) * scaleFactor * scaleFactorHeight,
                0);
            oItem.item.gameObject.transform.localPosition =
                new Vector3(m_canvasTabContent.x * (pixelPosition.x / m_canvasPixelSize.x),
                    m_canvasTabContent.y * -(pixelPosition.y / m_canvasPixelSize.y),
                    depth);
            oItem.item.selectionCallbacks.lostClickIfDragged = true;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge un oggetto del sistema Eden TabBackground.
    /// </summary>
    void scene_add_component_to_tab_background(syvelinIGui3dItem oTabBackground, syvelinGui3dButton oItem,
        Vector2 pixelPosition, Vector2 pixelSize, float scaleFactor, float scaleFactorWidth,
        float scaleFactorHeight, float depth = -0.2f)
    {
        try
        {
            // Same conversion as scene_add_eveitem_to_tab_background, applied to a button: it is
            // parented to the page background, then sized and placed in canvas units.
            oItem.gameObject.transform.parent = oTabBackground.gameObject.transform;
            oItem.syvelinController.item.size = new Vector3(
                (m_canvasTabContent.x * (pixelSize.x / m_canvasPixelSize.x)) * scaleFactor * scaleFactorWidth,
                (m_canvasTabContent.y * (pixelSize.y / m_canvasPixelSize.y)) * scaleFactor * scaleFactorHeight,
                0);
            oItem.gameObject.transform.localPosition =
                new Vector3(m_canvasTabContent.x * (pixelPosition.x / m_canvasPixelSize.x),
                    m_canvasTabContent.y * -(pixelPosition.y / m_canvasPixelSize.y),
                    depth);
            oItem.syvelinController.item.selectionCallbacks.lostClickIfDragged = true;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //===============================================================================
    void scene_set_mesh_from_icon(Dictionary<string, string> resourceDictionary, Dictionary<string, object> iconNode, syvelinIGui3dButtonController oBtnController)
    {
        // Overload for callers that do not need the color flag.
        bool o_isColored;
        scene_set_mesh_from_icon(resourceDictionary, iconNode, oBtnController, out o_isColored);
    }

    //===============================================================================
    void scene_set_mesh_from_icon(Dictionary<string, string> resourceDictionary, Dictionary<string, object> iconNode,
        syvelinIGui3dButtonController oBtnController, out bool o_isColored)
    {
        o_isColored = false;

        try
        {
            // The icon node gives the atlas rectangle in pixels, an RGB color, a color flag and a
            // resource ID.
            Dictionary<string, object> iconPosition = iconNode["position"] as Dictionary<string, object>;
            Dictionary<string, object> iconSize = iconNode["size"] as Dictionary<string, object>;
            Dictionary<string, object> iconColor = iconNode["color"] as Dictionary<string, object>;
            string sourceId = iconNode["srcId"].ToString();

            Vector2 textureOffset = new Vector2(float.Parse(iconPosition["x"].ToString()), float.Parse(iconPosition["y"].ToString()));
            Vector2 textureSize = new Vector2(float.Parse(iconSize["w"].ToString()), float.Parse(iconSize["h"].ToString()));
            o_isColored = bool.Parse(iconNode["enableColors"].ToString());
            Color textureColor = new Color32(byte.Parse(iconColor["R"].ToString()), byte.Parse(iconColor["G"].ToString()), byte.Parse(iconColor["B"].ToString()), 255);

            // The color applies only when the flag is set; otherwise the icon is drawn untinted
            // white.
            if (!o_isColored)
                textureColor = Color.white;

            // texture
            Texture2D oTexture = null;
            // A resource ID missing from the dictionary throws and is logged, and the button's
            // mesh stays unchanged.
            string strResourceTextureName = resourceDictionary[sourceId];

            if (!string.IsNullOrEmpty(strResourceTextureName))
            {
                // Each resource name is decoded once and then reused from the cache.
                if (!m_mapTextures.ContainsKey(strResourceTextureName))
                {
                    byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strResourceTextureName, true);
                    if (resourceTexture == null)
                        throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");

                    oTexture = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);
                    m_mapTextures.Add(strResourceTextureName, oTexture);
                }
                else
                {
                    oTexture = m_mapTextures[strResourceTextureName];
                }
            }

            // UV size is the rectangle as a fraction of the texture, e.g. a 64-pixel-wide icon on
            // a 512-pixel texture gives 0.125. The offset is the second corner returned by
            // BuildQuadUVCoordinatesFromEveManagerData.
            Vector2[] textureOffsets = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, textureOffset, textureSize);

            oBtnController.item.mesh.textureSize = new Vector2(textureSize.x / oTexture.width, textureSize.y / oTexture.height);
            oBtnController.item.mesh.textureOffset = textureOffsets[1];
            oBtnController.item.mesh.color = textureColor;
            oBtnController.item.mesh.texture = oTexture;
            // The label takes the same tint as the icon.
            oBtnController.text.color = textureColor;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge un controller Eden alla mappa Eden Controller Eden.
    /// </summary>
    /// <param name="edenController">Eden Controller da aggiungere alla mappa Eden Controller Eden.</param>
    void scene_add_eden_controller_to_map(syvelinIEdenParameterController edenController)
    {
        List<syvelinIEdenParameterController> edenControllers = null;

        // The first controller for a new ID also records the ID in m_edenSids. Later controllers
        // for that ID only join its list.
        if (m_edenParameters.ContainsKey(edenController.uid))
        {
            edenControllers = m_edenParameters[edenController.uid] as List<syvelinIEdenParameterController>;
            edenControllers.Add(edenController);
        }
        else
        {
            edenControllers = new List<syvelinIEdenParameterController>();
            edenControllers.Add(edenController);
            m_edenParameters.Add(edenController.uid, edenControllers);
            m_edenSids.Add(edenController.uid);
        }
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge un componente grafico alla mappa dei parametri che ne pilotano la visibilita' e l'interattivita'.
    /// </summary>
    /// <param name="driverHidePramID">Parametro che pilota la visibilita'.</param>
    /// <param name="driverInteractivePramID">Parametro che pilota l'interattivita'.</param>
    /// <param name="drivenGui">Componente grafico pilotato.</param>
    void scene_add_eden_view_logic(uint driverHidePramID, uint driverInteractivePramID, syvelinIEdenConponentGui drivenGui)
    {
        // A GUI is registered under its hide parameter and under its interactive parameter, each
        // only when that ID is nonzero and that mode is Logic. Contains prevents duplicates, so
        // when both IDs are equal the GUI is listed once.
        List<syvelinIEdenConponentGui> edenGuis = null;

        // hide mode
        if (driverHidePramID > 0 && drivenGui.hideMode == syvelinEEdenComponentGuiHideMode.Logic)
        {
            if (m_edenGuis.ContainsKey(driverHidePramID))
            {
                edenGuis = m_edenGuis[driverHidePramID] as List<syvelinIEdenConponentGui>;
                if (!edenGuis.Contains(drivenGui))
                    edenGuis.Add(drivenGui);
            }
            else
            {
                edenGuis = new List<syvelinIEdenConponentGui>();
                edenGuis.Add(drivenGui);
                m_edenGuis.Add(driverHidePramID, edenGuis);
            }
        }

        // interactive mode
        edenGuis = null;
        // The same registration, for the parameter that drives interactivity.
        if (driverInteractivePramID > 0 && drivenGui.interactiveMode == syvelinEEdenComponentGuiInteractiveMode.Logic)
        {
            if (m_edenGuis.ContainsKey(driverInteractivePramID))
            {
                edenGuis = m_edenGuis[driverInteractivePramID] as List<syvelinIEdenConponentGui>;
                if (!edenGuis.Contains(drivenGui))
                    edenGuis.Add(drivenGui);
            }
            else
            {
                edenGuis = new List<syvelinIEdenConponentGui>();
                edenGuis.Add(drivenGui);
                m_edenGuis.Add(driverInteractivePramID, edenGuis);
            }
        }
    }

    //===============================================================================
    /// <summary>
    /// Crea un componente.
    /// </summary>
    /// <param name="resourceDictionary">Mappa delle risorse texture.</param>
    /// <param name="mapComponents">Mappa dei componenti del progetto.</param>
    /// <param name="compNode">Proprietà JSON del componente.</param>
    /// <param name="compNodeOverride">Proprietà JSON del componente nella pagina.</param>
    syvelinGui3dButton create_component(
        Dictionary<string, string> resourceDictionary,
        Dictionary<string, Dictionary<string, object>> mapComponents,
        Dictionary<string, object> compNode,
        Dictionary<string, object> compNodeOverride,
        string name,
        Color color,
        float scaleFactor, float scaleFactorWidth, float scaleFactorHeight,
        syvelinEEdenConponentGuiViewMode viewMode,
        syvelinEEdenComponentGuiHideMode eHideMode = syvelinEEdenComponentGuiHideMode.Never,
        uint hidePrmID = 0,
        object hideValue = null,
        syvelinEEdenComponentGuiInteractiveMode eInteractiveMode = syvelinEEdenComponentGuiInteractiveMode.Always,
        uint interactivePrmID = 0,
        object interactiveValue = null
        )
    {
        syvelinGui3dButton oButton = null;

        try
        {
            // Page-level overrides: uiReadOnly makes the GUI read-only and uiDisableCircle turns
            // the circle off. Under the Quadera skin the circle is turned off regardless.
            bool bOverrideViewReadOnly = false;
            bool bOverrideCircle = false;

            if (compNodeOverride != null)
            {
                if (compNodeOverride.ContainsKey("uiReadOnly"))
                    bOverrideViewReadOnly = bool.Parse(compNodeOverride["uiReadOnly"].ToString());
                if (compNodeOverride.ContainsKey("uiDisableCircle"))
                    bOverrideCircle = bool.Parse(compNodeOverride["uiDisableCircle"].ToString());
            }

            if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
                bOverrideCircle = true;

            // Every component is a 3D button. Its type below adds a behaviour component and fills
            // its graphic states.
            oButton = syvelinGui3dSystem.Create3dButton();
            oButton.name = name;
            oButton.syvelinController.item.mesh.color = color;
            oButton.syvelinController.text.anchor = TextAnchor.LowerCenter;
            oButton.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize;
            oButton.syvelinController.text.Update();
            oButton.syvelinController.text.editable = false;
            // The default label sits below the button by its own height. Several types replace it
            // with a top-left label.
            oButton.syvelinController.text.offset = new Vector3(0f, -(oButton.syvelinController.text.textBounds.size.y), 0f);

            // A non-numeric UId leaves 0.
            uint UId = 0;
            uint.TryParse(compNode["UId"].ToString(), out UId);

            // Icons come from the page placement, not from the shared component definition, so one
            // component can look different on each page.
            List<object> aIcons = compNodeOverride["icons"] as List<object>;

            // controllo se il componente è read only in Eden
            if(compNode.ContainsKey("read-only"))
                oButton.syvelinController.item.readOnly = bool.Parse(compNode["read-only"].ToString());

            // Most branches follow the same order: add the behaviour component, configure its GUI
            // side and register it with scene_add_eden_view_logic, set parameter ID, cache flag,
            // tag and client, register the controller, then save one graphic state per icon,
            // indexed from 0.
            switch (compNode["type"].ToString())
            {
                // Besides the common setup, a switch gets long press and its own copy of the timer
                // collection bound to its ID when week timers exist, and each timer gets a logic
                // reference for this parameter.
                case "switch":
                    {
                        syvelinEdenSwitch oSwitch = oButton.gameObject.AddComponent<syvelinEdenSwitch>();
                        syvelinIEdenParameterController oEdenController = oSwitch.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oSwitch.syvelinIEdenConponentGui;

                        oSwitch.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        // The project's cache value is stored in withoutCache as it is.
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());

                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);


                        // setto le voci del timer che voglio mostrare e le registro
                        if (m_timers.timerWeekCount > 0)
                        {
                            syvelinSelectionCallbacks oSelection = oButton.syvelinController.item.selectionCallbacks;
                            oSelection.downThresholdTime = syvelinGui3dSystem.downThresholdTime;
                            oSelection.enableLongDown = true;

                            SceneWeekTimerCollection oTimersCollection = new SceneWeekTimerCollection(m_timers);
                            oTimersCollection.SetParameterID(UId);
                            oSwitch.syvelinTimerWeekCollection = oTimersCollection;

                            for (int i = 0; i < m_timers.timerWeekCount; i++)
                            {
                                uint lTimeWeek = m_timers.GetTimerWeekByIndex(i).tid;
                                m_client.driver.logic.AddReference(lTimeWeek, UId, oSwitch.logicTimersCallbacks);
                            }
                        }

                        bool reversed = bool.Parse(compNode["reversed"].ToString());
                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            // Each icon is applied to the mesh and saved as graphic state i,
                            // together with its color flag, so the widget can switch between them
                            // later.
                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A lock adds the project's password to the common setup.
                case "lock":
                    {
                        syvelinEdenLock oLock = oButton.gameObject.AddComponent<syvelinEdenLock>();
                        syvelinIEdenParameterController oEdenController = oLock.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oLock.syvelinIEdenConponentGui;

                        oLock.syvelinIRecorder = m_recorder;
                        oLock.syvelinPassword = compNode["password"].ToString();

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        bool reversed = bool.Parse(compNode["reversed"].ToString());

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A pulse shows its name in bold at the top-left, scaled by the component scale
                // factor, and gets no recorder.
                case "pulse":
                    {
                        syvelinEdenPulse oPulse = oButton.gameObject.AddComponent<syvelinEdenPulse>();
                        syvelinIEdenParameterController oEdenController = oPulse.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oPulse.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        oPulse.syvelinReversed = bool.Parse(compNode["reversed"].ToString());
                        oButton.syvelinController.text.text = "<b>" + name + "</b>";
                        oButton.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        oButton.syvelinController.text.anchor = TextAnchor.UpperLeft;
                        oButton.syvelinController.text.offset = Vector3.zero;
                        oButton.syvelinController.text.Update();

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                case "shutter":
                    {
                        syvelinEdenShutter oShutter = oButton.gameObject.AddComponent<syvelinEdenShutter>();
                        syvelinIEdenParameterController oEdenController = oShutter.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oShutter.syvelinIEdenConponentGui;

                        oShutter.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();
                       
                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A slider reads optional min, max, step and suffix. With digits, the label shows
                // that many decimals plus a space; nolabel is applied afterwards and replaces that
                // with an empty label.
                case "slider":
                    {
                        syvelinEdenSlider oSlider = oButton.gameObject.AddComponent<syvelinEdenSlider>();
                        syvelinIEdenParameterController oEdenController = oSlider.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oSlider.syvelinIEdenConponentGui;

                        oSlider.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        syvelinIGui3dSliderController oController = oSlider.syvelinIGui3dSliderController;

                        bool noLabel = false;
                        if (compNode.ContainsKey("nolabel"))
                            noLabel = bool.Parse(compNode["nolabel"].ToString());

                        if (compNode.ContainsKey("min"))
                            oController.min = float.Parse(compNode["min"].ToString());
                        if (compNode.ContainsKey("max"))
                            oController.max = float.Parse(compNode["max"].ToString());
                        if (compNode.ContainsKey("step"))
                            oController.step = float.Parse(compNode["step"].ToString());
                        if (compNode.ContainsKey("suffix"))
                            oController.suffix = compNode["suffix"].ToString();

                        if (compNode.ContainsKey("digits"))
                        {
                            int iDigit = int.Parse(compNode["digits"].ToString());
                            oController.onFormatInfoCallback = value =>
                            {
                                return value.ToString("F" + iDigit) + " ";
                            };
                        }

                        if (noLabel)
                            oController.onFormatInfoCallback = value =>
                            {
                                return string.Empty;
                            };

                        // Each value entry appends a pair running from the previous bound to its
                        // to field divided by 100: to values 30 and 70 give ranges 0, 0.3, 0.3,
                        // 0.7.
                        if (compNode.ContainsKey("values"))
                        {
                            List<object> aNewValues = compNode["values"] as List<object>;
                            float prevvalue = 0.0f;
                            for (int iValue = 0; iValue < aNewValues.Count; iValue++)
                            {
                                Dictionary<string, object> newValue = aNewValues[iValue] as Dictionary<string, object>;
                                oSlider.syvelinRanges.Add(prevvalue);
                                prevvalue = (float.Parse(newValue["to"].ToString())) / 100;
                                oSlider.syvelinRanges.Add(prevvalue);
                            }
                        }

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A combo expects one values entry for each icon. A description, when present, is
                // saved as the text state with the same index, and the label is cleared after the
                // loop.
                case "combo":
                    {
                        syvelinEdenCombo oCombo = oButton.gameObject.AddComponent<syvelinEdenCombo>();
                        syvelinIEdenParameterController oEdenController = oCombo.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oCombo.syvelinIEdenConponentGui;

                        oCombo.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        List<object> aValues = compNode["values"] as List<object>;

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            Dictionary<string, object> values = aValues[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);

                            if (values.ContainsKey("description"))
                            {
                                oButton.syvelinController.text.text = values["description"].ToString();
                                oButton.syvelinController.text.SaveCurrentGraphicStateAs(i);
                            }

                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }

                        oButton.syvelinController.text.text = string.Empty;
                        oButton.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                    }
                    break;
                // With the eve-gui gateway the item is a static, non-interactive text with an
                // empty mesh and no parameter. Any other gateway binds an info text that shows
                // n.d. until data arrives.
                case "info":
                    {
                        syvelinIGui3dButtonController oController = oButton.syvelinController;

                        switch (compNode["gateway"].ToString())
                        {
                            case "eve-gui":
                                {
                                    oController.item.mesh.isEmpty = true;
                                    oController.item.isInteractive = false;
                                    oController.item.mesh.Update();
                                    oController.text.color = color;
                                    oController.text.anchor = TextAnchor.UpperLeft;
                                    oController.text.offset = Vector3.zero;
                                    oController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                                }
                                break;
                            default:
                                {
                                    oController.item.isInteractive = false;
                                    oController.text.text = "n.d.";
                                    oController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                                    oController.text.offset = Vector3.zero;

                                    syvelinEdenInfoText oInfoText = oButton.gameObject.AddComponent<syvelinEdenInfoText>();
                                    syvelinIEdenParameterController oEdenController = oInfoText.syvelinIEdenParameterController;
                                    syvelinIEdenConponentGui oEdenGuiController = oInfoText.syvelinIEdenConponentGui;

                                    // Each format entry gives decimals, digits, divisor and
                                    // suffix, and is added in order to the GUI's text formats.
                                    if (compNode.ContainsKey("textFormat"))
                                    {
                                        List<object> aFormats = null;
                                        Dictionary<string, object> textFormats = compNode["textFormat"] as Dictionary<string, object>;
                                        if (textFormats != null)
                                        {
                                            if (textFormats.ContainsKey("format"))
                                                aFormats = textFormats["format"] as List<object>;

                                            if (aFormats != null)
                                            {
                                                for (int i = 0; i < aFormats.Count; i++)
                                                {
                                                    Dictionary<string, object> aFormat = aFormats[i] as Dictionary<string, object>;
                                                    syvelinEdenConponentGui.TextFormat format = new syvelinEdenConponentGui.TextFormat();
                                                    format.decimals = byte.Parse(aFormat["decimals"].ToString());
                                                    format.digits = byte.Parse(aFormat["digits"].ToString());
                                                    format.divisor = double.Parse(aFormat["div"].ToString());
                                                    format.suffix = aFormat["suffix"].ToString();

                                                    oEdenGuiController.textFormats.Add(format);
                                                }
                                            }
                                        }
                                    }

                                    oEdenGuiController.viewMode = viewMode;
                                    oEdenGuiController.readOnly = bOverrideViewReadOnly;
                                    oEdenGuiController.enableCircle = !bOverrideCircle;
                                    oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                                    oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                                    scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                                    oEdenController.uid = UId;

                                    oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                                    if (compNode.ContainsKey("tag")) 
                                        oEdenController.tag = compNode["tag"].ToString();

                                    if (m_client != null)
                                        oEdenController.edenDriver = m_client;

                                    scene_add_eden_controller_to_map(oEdenController);

                                    for (int i = 0; i < aIcons.Count; i++)
                                    {
                                        Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                                        bool isColored = false;

                                        scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                                        oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                                        oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                // An info-color parses two colors from #RRGGBB strings, reading each pair as hex,
                // so #FF8000 gives 255, 128, 0.
                case "info-color":
                    {
                        syvelinIGui3dButtonController oController = oButton.syvelinController;
                        oController.item.isInteractive = false;

                        syvelinEdenInfoColor oInfoColor = oButton.gameObject.AddComponent<syvelinEdenInfoColor>();
                        syvelinIEdenParameterController oEdenController = oInfoColor.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oInfoColor.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        string lColor0 = compNode["color-0"].ToString().Replace("#", string.Empty);
                        oInfoColor.syvelinColor0 = new Color32(Convert.ToByte(lColor0.Substring(0, 2), 16), Convert.ToByte(lColor0.Substring(2, 2), 16), Convert.ToByte(lColor0.Substring(4, 2), 16), 255);

                        string lColor1 = compNode["color-1"].ToString().Replace("#", string.Empty);
                        oInfoColor.syvelinColor1 = new Color32(Convert.ToByte(lColor1.Substring(0, 2), 16), Convert.ToByte(lColor1.Substring(2, 2), 16), Convert.ToByte(lColor1.Substring(4, 2), 16), 255);
                        
                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // For each icon i, the text-i and color-i entries are applied and saved together
                // as text state i.
                case "info-text":
                    {
                        syvelinIGui3dButtonController oController = oButton.syvelinController;
                        oController.item.isInteractive = false;

                        syvelinEdenInfoTextColor oInfoTextColor = oButton.gameObject.AddComponent<syvelinEdenInfoTextColor>();
                        syvelinIEdenParameterController oEdenController = oInfoTextColor.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oInfoTextColor.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;

                            string sText = compNode["text-" + i].ToString();

                            string lColor = compNode["color-" + i].ToString().Replace("#", string.Empty);
                            Color32 oColor = new Color32(Convert.ToByte(lColor.Substring(0, 2), 16), Convert.ToByte(lColor.Substring(2, 2), 16), Convert.ToByte(lColor.Substring(4, 2), 16), 255);

                            oButton.syvelinController.text.text = sText;
                            oButton.syvelinController.text.color = oColor;
                            oButton.syvelinController.text.Update();
                            oButton.syvelinController.text.SaveCurrentGraphicStateAs(i);
                        }
                    }
                    break;
                // A tuner with the eve-ghost gateway, compared ignoring case, switches on
                // update-on-change when its updateonchange flag is true. Its digits format appends
                // the suffix.
                case "tuner":
                    {
                        syvelinEdenTuner oTuner = oButton.gameObject.AddComponent<syvelinEdenTuner>();
                        syvelinIEdenParameterController oEdenController = oTuner.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oTuner.syvelinIEdenConponentGui;

                        oTuner.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        bool bUpdateOnChange = false;
                        string sGwt = compNode["gateway"].ToString();
                        if (String.Equals(sGwt, "eve-ghost", StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (compNode.ContainsKey("ghost/updateonchange"))
                                bUpdateOnChange = bool.Parse(compNode["ghost/updateonchange"].ToString());

                            if (bUpdateOnChange)
                                oTuner.syvelinSetUpdateOnChange(bUpdateOnChange);
                        }

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        syvelinIGui3dTunerController oController = oTuner.syvelinIGui3dTunerController;

                        bool noLabel = false;
                        if (compNode.ContainsKey("nolabel"))
                            noLabel = bool.Parse(compNode["nolabel"].ToString());

                        if (compNode.ContainsKey("min"))
                            oController.min = float.Parse(compNode["min"].ToString());
                        if (compNode.ContainsKey("max"))
                            oController.max = float.Parse(compNode["max"].ToString());
                        if (compNode.ContainsKey("step"))
                            oController.step = float.Parse(compNode["step"].ToString());
                        if (compNode.ContainsKey("suffix"))
                            oController.suffix = compNode["suffix"].ToString();

                        if (compNode.ContainsKey("digits"))
                        {
                            int iDigit = int.Parse(compNode["digits"].ToString());
                            oController.tuner.onFormatInfoCallback = value =>
                            {
                                return value.ToString("F" + iDigit) + " " + oController.suffix;
                            };
                        }

                        if (noLabel)
                            oController.tuner.onFormatInfoCallback = value =>
                            {
                                return string.Empty;
                            };

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A thermostat is a tuner with a °C suffix and optional limits.
                case "thermostat":
                    {
                        syvelinEdenThermostat oThermostat = oButton.gameObject.AddComponent<syvelinEdenThermostat>();
                        syvelinIEdenParameterController oEdenController = oThermostat.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oThermostat.syvelinIEdenConponentGui;

                        oThermostat.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        syvelinIGui3dTunerController oController = oThermostat.syvelinIGui3dTunerController;

                        oController.suffix = "°C";

                        if (compNode.ContainsKey("min"))
                            oController.min = float.Parse(compNode["min"].ToString());
                        if (compNode.ContainsKey("max"))
                            oController.max = float.Parse(compNode["max"].ToString());
                        if (compNode.ContainsKey("step"))
                            oController.step = float.Parse(compNode["step"].ToString());

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A timed thermostat defaults to 5 to 40 in steps of 0.5 when the project gives no
                // limits, and shows one decimal.
                case "timed-thermostat":
                    {
                        syvelinEdenThermoWeek oThermoWeek = oButton.gameObject.AddComponent<syvelinEdenThermoWeek>();
                        syvelinIEdenParameterController oEdenController = oThermoWeek.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oThermoWeek.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        syvelinIGui3dTunerWeekController oController = oThermoWeek.syvelinIGui3dTunerWeekController;

                        float minTemp = 5.0f;
                        float maxTemp = 40.0f;
                        float stepTemp = 0.5f;

                        if (compNode.ContainsKey("min"))
                            minTemp = float.Parse(compNode["min"].ToString());
                        if (compNode.ContainsKey("max"))
                            maxTemp = float.Parse(compNode["max"].ToString());
                        if (compNode.ContainsKey("step"))
                            stepTemp = float.Parse(compNode["step"].ToString());

                        oController.SetParameters(minTemp, maxTemp, stepTemp, string.Empty, value =>
                        {
                            return value.ToString("F1");
                        });

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                case "datepicker":
                    {
                        syvelinEdenDatePicker oDatePicker = oButton.gameObject.AddComponent<syvelinEdenDatePicker>();
                        syvelinIEdenParameterController oEdenController = oDatePicker.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oDatePicker.syvelinIEdenConponentGui;

                        oButton.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                case "ipcamera":
                    {
                        syvelinEdenVideoStream oEdenVideoSteam = oButton.gameObject.AddComponent<syvelinEdenVideoStream>();
                        syvelinIEdenParameterController oEdenController = oEdenVideoSteam.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oEdenVideoSteam.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                case "rgb-light":
                    {
                        syvelinEdenColor oEdenColor = oButton.gameObject.AddComponent<syvelinEdenColor>();
                        syvelinIEdenParameterController oEdenController = oEdenColor.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oEdenColor.syvelinIEdenConponentGui;

                        oEdenColor.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A scenario with no ghost list and a gateway other than eve-ghost becomes an HD
                // scenario; otherwise a VR scenario is used. Both share the rest of the setup.
                case "scenario":
                    {
                        syvelinIEdenParameterController oEdenController = null;
                        syvelinIEdenConponentGui oEdenGuiController = null;

                        bool has_new_scenes = false;

                        string gateway = compNode["gateway"].ToString();
                        List<object> aValues = null;
                        if (compNode.ContainsKey("ghost"))
                            aValues = compNode["ghost"] as List<object>;

                        if (aValues == null)
                            aValues = new List<object>();

                        if (aValues.Count == 0 && !gateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase))
                        {
                            has_new_scenes = true;
                            syvelinEdenHDScenario hdScenario = oButton.gameObject.AddComponent<syvelinEdenHDScenario>();
                            oEdenController = hdScenario.syvelinIEdenParameterController;
                            oEdenGuiController = hdScenario.syvelinIEdenConponentGui;
                        }
                        else
                        {
                            has_new_scenes = false;
                            syvelinEdenVRScenario oScenario = oButton.gameObject.AddComponent<syvelinEdenVRScenario>();
                            oEdenController = oScenario.syvelinIEdenParameterController;
                            oEdenGuiController = oScenario.syvelinIEdenConponentGui;
                        }
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            if (has_new_scenes)
                            {
                                bool isColored = false;
                                scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                                oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                                oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                            }
                            else
                            {
                                bool isColored = false;
                                scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                                oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                                oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                            }
                        }
                    }
                    break;
                // A remote scenario gets long press and is bound through a logic reference on its
                // own ID instead of the parameter map, so DispatchData and RefreshValues do not
                // handle it.
                case "remoteScenario":
                    {
                        syvelinSelectionCallbacks oSelection = oButton.syvelinController.item.selectionCallbacks;
                        oSelection.downThresholdTime = syvelinGui3dSystem.downThresholdTime;
                        oSelection.enableLongDown = true;

                        syvelinEdenRemoteScenario oRemoteScenario = oButton.gameObject.AddComponent<syvelinEdenRemoteScenario>();
                        syvelinIEdenParameterController oEdenController = oRemoteScenario.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oRemoteScenario.syvelinIEdenConponentGui;

                        oRemoteScenario.syvelinIRecorder = m_recorder;
                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        m_client.driver.logic.AddReference(oEdenController.uid, oEdenController.uid, oRemoteScenario.logicGeneralCallbacks);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A seeker binds two child parameters from widget/components, the first to the
                // previous control and the second to the next. With fewer than two entries neither
                // is bound.
                case "seeker":
                    {
                        // Associo il contenuto dei 2 spinner alla mappa Eden in quanto
                        // il parametro del componente è completamente gestito dal componente
                        # region MANUAL ADD CONTROLLERS TO MAP

                        syvelinEdenSeeker oSeeker = oButton.gameObject.AddComponent<syvelinEdenSeeker>();
                        syvelinIEdenConponentGui oEdenGuiController = oSeeker.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        List<object> aComponents = compNode["widget/components"] as List<object>;

                        uint childUID = 0;

                        if (aComponents.Count >= 2)
                        {
                            childUID = uint.Parse(aComponents[0].ToString());
                            oSeeker.syvelinIEdenParameterControllerPrev.uid = childUID;
                            oSeeker.syvelinIEdenParameterControllerPrev.withoutCache = bool.Parse(compNode["cache"].ToString());
                            if (compNode.ContainsKey("tag"))
                                oSeeker.syvelinIEdenParameterControllerPrev.tag = compNode["tag"].ToString();

                            if (m_client != null)
                                oSeeker.syvelinIEdenParameterControllerPrev.edenDriver = m_client;

                            scene_add_eden_controller_to_map(oSeeker.syvelinIEdenParameterControllerPrev);

                            childUID = uint.Parse(aComponents[1].ToString());
                            oSeeker.syvelinIEdenParameterControllerNext.uid = childUID;
                            oSeeker.syvelinIEdenParameterControllerNext.withoutCache = bool.Parse(compNode["cache"].ToString());
                            if (compNode.ContainsKey("tag"))
                                oSeeker.syvelinIEdenParameterControllerNext.tag = compNode["tag"].ToString();

                            if (m_client != null)
                                oSeeker.syvelinIEdenParameterControllerNext.edenDriver = m_client;

                            scene_add_eden_controller_to_map(oSeeker.syvelinIEdenParameterControllerNext);
                        }

                        # endregion

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A bar graph takes its parameter from the value field of the first gui/components
                // entry instead of from UId.
                case "bargraph":
                    {
                        syvelinEdenBarGraph oBarGraph = oButton.gameObject.AddComponent<syvelinEdenBarGraph>();
                        syvelinIEdenParameterController oEdenController = oBarGraph.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oBarGraph.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        List<object> aComponents = compNode["gui/components"] as List<object>;
                        Dictionary<string, object> oSourceComponent = aComponents[0] as Dictionary<string, object>;
                        oEdenController.uid = uint.Parse(oSourceComponent["value"].ToString());
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;

                            oButton.syvelinController.text.Update();
                            oButton.syvelinController.text.SaveCurrentGraphicStateAs(i);
                        }

                        syvelinIGui3dBarGraphController oController = oBarGraph.syvelinIGui3dBarGraphController;

                        // The range limits come from gui/range-min and gui/range-max when present.
                        if (compNode.ContainsKey("gui/range-min"))
                            oController.min = float.Parse(compNode["gui/range-min"].ToString());
                        if (compNode.ContainsKey("gui/range-max"))
                            oController.max = float.Parse(compNode["gui/range-max"].ToString());

                        int lNumberBars = 0;
                        int lMode = 0;
                        int lDirection = 0;

                        if (compNode.ContainsKey("gui/number-bars"))
                            lNumberBars = int.Parse(compNode["gui/number-bars"].ToString());

                        if (compNode.ContainsKey("gui/mode"))
                            lMode = int.Parse(compNode["gui/mode"].ToString());

                        if (compNode.ContainsKey("gui/direction"))
                            lDirection = int.Parse(compNode["gui/direction"].ToString());

                        // Bar count, visual mode and orientation are cast from integers, each 0
                        // when absent, and the bars are rebuilt with default colors.
                        oController.meshBarGraph.Rebuild(lNumberBars, (EBarGraphVisual)lMode, (EBarGraphOrientation)lDirection);
                        oController.meshBarGraph.SetDefaultColors();
                        oController.meshBarGraph.Update();
                    }
                    break;
                case "chart":
                    {
                        syvelinEdenChart oChart = oButton.gameObject.AddComponent<syvelinEdenChart>();
                        syvelinIEdenParameterController oEdenController = oChart.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oChart.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;

                            // Each icon state is also saved on the GUI controller.
                            oEdenGuiController.AddCurrentStateAs(i);
                        }
                    }
                    break;
                // A label has no parameter. It shows its name at the top-left over a transparent,
                // non-interactive mesh and saves one text state per icon.
                case "label":
                    {
                        syvelinEdenLabel oLabel = oButton.gameObject.AddComponent<syvelinEdenLabel>();
                        syvelinIEdenConponentGui oEdenGuiController = oLabel.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oButton.syvelinController.text.text = name;
                        oButton.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        oButton.syvelinController.text.anchor = TextAnchor.UpperLeft;
                        oButton.syvelinController.text.offset = Vector3.zero;
                        oButton.syvelinController.item.mesh.isTrasparent = true;
                        oButton.syvelinController.item.isInteractive = false;
                        bool isColored = false;

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.text.Update();
                            oButton.syvelinController.text.SaveCurrentGraphicStateAs(i);
                        }
                    }
                    break;
                // A browser opens the project URL when one is given.
                case "browser":
                    {
                        syvelinEdenOpenBrowser oOpenBrowser = oButton.gameObject.AddComponent<syvelinEdenOpenBrowser>();
                        syvelinIEdenConponentGui oEdenGuiController = oOpenBrowser.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        string sURL = compNode["url/browser-url"].ToString();

                        if (!string.IsNullOrEmpty(sURL))
                            oOpenBrowser.syvelinUrl = sURL;

                        bool isColored = false;

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                            oEdenGuiController.AddCurrentStateAs(i);
                        }
                    }
                    break;
                // Time shows n.d. until its parameter arrives and is never interactive. Unlike the
                // other types it keeps the default read-only and circle settings.
                case "time":
                    {
                        oButton.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        oButton.syvelinController.text.offset = Vector3.zero;
                        oButton.syvelinController.item.isInteractive = false;

                        oButton.syvelinController.text.text = "n.d.";

                        syvelinEdenTime oTime = oButton.gameObject.AddComponent<syvelinEdenTime>();

                        syvelinIEdenParameterController oEdenController = oTime.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oTime.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);

                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }

                    }
                    break;
                // A weektimer is a display-only dummy; the timers themselves were collected in
                // co_build.
                case "weektimer":
                    {
                        syvelinEdenDummy oEdenDummy = oButton.gameObject.AddComponent<syvelinEdenDummy>();
                        syvelinIEdenConponentGui oEdenGuiController = oEdenDummy.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        bool lDefault = false;
                        if (compNode.ContainsKey("gui/default"))
                            lDefault = bool.Parse(compNode["gui/default"].ToString());

                        bool isColored;

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                            oEdenGuiController.AddCurrentStateAs(i);
                        }

                        oButton.syvelinController.item.isInteractive = false;
                    }
                    break;
                // The calendar receives a collection built from all the project's week timers.
                case "weektimercalendar":
                    {
                        syvelinEdenYearTimer oEdenYearTimer = oButton.gameObject.AddComponent<syvelinEdenYearTimer>();
                        syvelinIEdenParameterController oEdenController = oEdenYearTimer.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oEdenYearTimer.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }

                        // setto le voci del timer
                        oEdenYearTimer.syvelinTimerWeekCollectionCalendar = new syvelinTimerWeekCollectionCalendar(m_timers);
                    }
                    break;
                // An image loads gui/src without its first two characters but caches it under the
                // full ID. An empty ID leaves the mesh without a texture.
                case "image":
                    {
                        Texture2D oTexture = null;
                        string lImageID = compNode["gui/src"].ToString();

                        if (!string.IsNullOrEmpty(lImageID))
                        {
                            if (!m_mapTextures.ContainsKey(lImageID))
                            {
                                byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, lImageID.Substring(2), true);
                                if (resourceTexture == null)
                                    throw new syvelinException(EError.Failed, "Image resource " + lImageID + " Not Found.");

                                oTexture = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);

                                m_mapTextures.Add(lImageID, oTexture);
                            }
                            else
                                oTexture = m_mapTextures[lImageID];
                        }

                        oButton.syvelinController.item.mesh.texture = oTexture;

                        syvelinEdenDummy oEdenDummy = oButton.gameObject.AddComponent<syvelinEdenDummy>();
                        syvelinIEdenConponentGui oEdenGuiController = oEdenDummy.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);
                    }
                    break;
                case "dynamic":
                    {
                        syvelinEdenDynamic oDynamic = oButton.gameObject.AddComponent<syvelinEdenDynamic>();
                        syvelinIEdenParameterController oEdenController = oDynamic.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oEdenGuiController = oDynamic.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        oEdenController.uid = UId;
                        oEdenController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                            oEdenController.tag = compNode["tag"].ToString();

                        if (m_client != null)
                            oEdenController.edenDriver = m_client;

                        scene_add_eden_controller_to_map(oEdenController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A w-thermostat reads its gui/components entries, which may name a temperature
                // child and the other climate children. Each nonzero ID is bound to the matching
                // controller of the widget and registered.
                case "w-thermostat":
                    {
                        syvelinEdenWThermostat oEdenWThermostat = oButton.gameObject.AddComponent<syvelinEdenWThermostat>();

                        syvelinIEdenConponentGui oEdenGuiController = oEdenWThermostat.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        // registro il Child temperature come EdenParameter
                        Dictionary<string, object> childTemperature = null;

                        List<object> childList = null;

                        if (compNode.ContainsKey("gui/components"))
                            childList = compNode["gui/components"] as List<object>;

                        uint TemperatureUID = 0;
                        if (childList != null)
                            for (int s = 0; s < childList.Count; s++)
                            {
                                Dictionary<string, object> oSource = childList[s] as Dictionary<string, object>;

                                if (oSource.ContainsKey("gui/temperature"))
                                {
                                    TemperatureUID = uint.Parse(oSource["gui/temperature"].ToString());

                                    if (TemperatureUID != 0)
                                    {
                                        // The temperature component must exist in the component
                                        // map, or the lookup throws and is logged.
                                        childTemperature = mapComponents[TemperatureUID.ToString()];

                                        syvelinEdenParameterController lEdenPrmController = oEdenWThermostat.edenTemperature;

                                        lEdenPrmController.uid = TemperatureUID;
                                        lEdenPrmController.withoutCache = bool.Parse(compNode["cache"].ToString());
                                        if (compNode.ContainsKey("tag"))
                                            lEdenPrmController.tag = compNode["tag"].ToString();

                                        if (m_client != null)
                                            lEdenPrmController.edenDriver = m_client;

                                        scene_add_eden_controller_to_map(lEdenPrmController);

                                        syvelinIGui3dButtonController lBtnControllerTemp = oEdenWThermostat.widget.temperature;
                                        lBtnControllerTemp.item.isActive = true;
                                        lBtnControllerTemp.text.text = "0.0 °C";
                                        lBtnControllerTemp.Update();
                                    }
                                }

                                // the other children, under the names of the Eve clima
                                Dictionary<string, syvelinEdenParameterController> mapChildren = new Dictionary<string, syvelinEdenParameterController> {
                                    { "gui/thermostat", oEdenWThermostat.edenSetPoint }, { "gui/timedthermostat", oEdenWThermostat.edenTimedThermostat },
                                    { "gui/season", oEdenWThermostat.edenSeason }, { "gui/fanspeed", oEdenWThermostat.edenFanSpeed }, { "gui/mode", oEdenWThermostat.edenMode },
                                    { "gui/workingstatus", oEdenWThermostat.edenWorkStatus }, { "gui/workingspeed", oEdenWThermostat.edenSpeed } };
                                foreach (KeyValuePair<string, syvelinEdenParameterController> child in mapChildren)
                                {
                                    uint childUID = 0;
                                    // IDs that are absent, non-numeric or zero leave that child
                                    // unbound.
                                    if (oSource.ContainsKey(child.Key) && uint.TryParse(oSource[child.Key].ToString(), out childUID) && childUID != 0)
                                    {
                                        child.Value.uid = childUID;
                                        child.Value.withoutCache = bool.Parse(compNode["cache"].ToString());
                                        if (compNode.ContainsKey("tag"))
                                            child.Value.tag = compNode["tag"].ToString();

                                        if (m_client != null)
                                            child.Value.edenDriver = m_client;

                                        scene_add_eden_controller_to_map(child.Value);
                                    }
                                }
                            }

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }
                    }
                    break;
                // A seat binds one controller per child entry, checked in the order dynamic, uid,
                // name. Entries with none of these keys are ignored.
                case "seat":
                    {
                        syvelinEdenSeat oEdenSeat = oButton.gameObject.AddComponent<syvelinEdenSeat>();
                        syvelinIEdenConponentGui oEdenGuiController = oEdenSeat.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        List<object> childList = compNode["gui/components"] as List<object>;

                        for (int s = 0; s < childList.Count; s++)
                        {
                            Dictionary<string, object> source = childList[s] as Dictionary<string, object>;

                            syvelinEdenParameterController oEdenPrmController = null;

                            if (source.ContainsKey("dynamic"))
                            {
                                oEdenPrmController = oEdenSeat.edenDynamic;
                                oEdenPrmController.uid = uint.Parse(source["dynamic"].ToString());
                            }
                            else if (source.ContainsKey("uid"))
                            {
                                oEdenPrmController = oEdenSeat.edenSeatID;
                                oEdenPrmController.uid = uint.Parse(source["uid"].ToString());
                            }
                            else if (source.ContainsKey("name"))
                            {
                                oEdenPrmController = oEdenSeat.edenSeatName;
                                oEdenPrmController.uid = uint.Parse(source["name"].ToString());
                            }

                            if (oEdenPrmController != null)
                            {
                                oEdenPrmController.withoutCache = bool.Parse(compNode["cache"].ToString());
                                if (compNode.ContainsKey("tag"))
                                    oEdenPrmController.tag = compNode["tag"].ToString();

                                if (m_client != null)
                                    oEdenPrmController.edenDriver = m_client;

                                scene_add_eden_controller_to_map(oEdenPrmController);
                            }
                        }

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;

                            oButton.syvelinController.text.Update();
                            oButton.syvelinController.text.SaveCurrentGraphicStateAs(i);
                        }
                    }
                    break;
                // A goto has no parameter. Its click jumps to the project's 1-based menu and tab
                // item, so menu 2 with tab 3 calls scene_set_navigator(2,1).
                case "goto":
                    {

                        oButton.syvelinController.text.text = string.Empty;
                        oButton.syvelinController.text.Update();

                        # region MANUAL ADD CONTROLLERS TO MAP

                        syvelinEdenGoTo oGoTo = oButton.gameObject.AddComponent<syvelinEdenGoTo>();
                        syvelinIEdenConponentGui oEdenGuiController = oGoTo.syvelinIEdenConponentGui;

                        oEdenGuiController.viewMode = viewMode;
                        oEdenGuiController.readOnly = bOverrideViewReadOnly;
                        oEdenGuiController.enableCircle = !bOverrideCircle;
                        oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                        for (int i = 0; i < aIcons.Count; i++)
                        {
                            Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                            bool isColored = false;

                            scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                            oButton.syvelinController.text.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                        }

                        # endregion

                        int y = 0;
                        int.TryParse(compNode["gui/menu_item_id"].ToString(), out y);
                        int x = 0;
                        int.TryParse(compNode["gui/tab_item_id"].ToString(), out x);

                        oButton.syvelinController.onClickedCallback += (oBtn) =>
                        {
                            // controllo se il componente è enable in Eden
                            bool isReadOnly = oEdenGuiController.readOnly;
                            // Read-only is checked at click time, so a change made after the build
                            // still applies.
                            if (isReadOnly) return;
                            
                            scene_set_navigator(x - 1, y - 1);
                        };
                    }
                    break;
                // A dimmer binds a switch child and an intensity child from widget/components. The
                // switch's own component supplies the off and on icons as its first and second
                // icon.
                case "widget":
                    {
                        switch (compNode["widget/type"].ToString())
                        {
                            case "dimmer":
                                {
                                    syvelinEdenWidgetDimmer oWidgetDimmer = oButton.gameObject.AddComponent<syvelinEdenWidgetDimmer>();
                                    syvelinIEdenConponentGui oEdenGuiController = oWidgetDimmer.syvelinIEdenConponentGui;

                                    oEdenGuiController.viewMode = viewMode;
                                    oEdenGuiController.readOnly = bOverrideViewReadOnly;
                                    oEdenGuiController.enableCircle = !bOverrideCircle;
                                    oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                                    oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                                    scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                                    oWidgetDimmer.syvelinIGui3dDimmerController.text.text = name;
                                    oWidgetDimmer.syvelinIGui3dDimmerController.text.Update();

                                    oWidgetDimmer.syvelinIRecorder = m_recorder;

                                    // setto le componenti dimmer per la scrittura in Eden
                                    Dictionary<string, object> dimmer = null;
                                    List<object> compList = compNode["widget/components"] as List<object>;
                                    for (int i = 0; i < compList.Count; i++)
                                    {
                                        UId = 0;

                                        Dictionary<string, object> source = compList[i] as Dictionary<string, object>;
                                        if (source.ContainsKey("switch")) // ON-OFF
                                        {
                                            UId = uint.Parse(source["switch"].ToString());
                                            oWidgetDimmer.syvelinIEdenParameterControllerSwitch.uid = UId;
                                            oWidgetDimmer.syvelinIEdenParameterControllerSwitch.withoutCache = bool.Parse(compNode["cache"].ToString());
                                            if (compNode.ContainsKey("tag"))
                                                oWidgetDimmer.syvelinIEdenParameterControllerSwitch.tag = compNode["tag"].ToString();

                                            if (m_client != null)
                                                oWidgetDimmer.syvelinIEdenParameterControllerSwitch.edenDriver = m_client;

                                            scene_add_eden_controller_to_map(oWidgetDimmer.syvelinIEdenParameterControllerSwitch);
                                            dimmer = mapComponents[UId.ToString()];

                                            if (dimmer != null)
                                            {
                                                // Icons
                                                List<object> icons = dimmer["icons"] as List<object>;
                                                scene_set_mesh_from_icon(resourceDictionary, icons[0] as Dictionary<string, object>, oWidgetDimmer.syvelinIGui3dDimmerController.switchOff);
                                                scene_set_mesh_from_icon(resourceDictionary, icons[1] as Dictionary<string, object>, oWidgetDimmer.syvelinIGui3dDimmerController.switchOn);
                                            }
                                        }
                                        else if (source.ContainsKey("intensity")) // Intensita
                                        {
                                            UId = uint.Parse(source["intensity"].ToString());
                                            oWidgetDimmer.syvelinIEdenParameterControllerIntensity.uid = UId;
                                            oWidgetDimmer.syvelinIEdenParameterControllerIntensity.withoutCache = bool.Parse(compNode["cache"].ToString());
                                            if (compNode.ContainsKey("tag"))
                                                oWidgetDimmer.syvelinIEdenParameterControllerIntensity.tag = compNode["tag"].ToString();

                                            if (m_client != null)
                                                oWidgetDimmer.syvelinIEdenParameterControllerIntensity.edenDriver = m_client;

                                            scene_add_eden_controller_to_map(oWidgetDimmer.syvelinIEdenParameterControllerIntensity);
                                        }
                                    }

                                    // setto le caratteristiche per lo stato grafico
                                    for (int i = 0; i < aIcons.Count; i++)
                                    {
                                        Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                                        // The button's look for each icon is captured into a
                                        // dimmer state, including texture, UV rectangle and
                                        // colors.
                                        syvelinEdenWidgetDimmer.State oState = new syvelinEdenWidgetDimmer.State();

                                        scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out oState.isColored);
                                        oState.textureOffset = oButton.syvelinController.item.mesh.textureOffset;
                                        oState.textureSize = oButton.syvelinController.item.mesh.textureSize;
                                        oState.texture = oButton.syvelinController.item.mesh.texture;
                                        oState.color = oButton.syvelinController.item.mesh.color;
                                        oState.textColor = oButton.syvelinController.text.color;

                                        oEdenGuiController.AddState(i, oState);
                                    }
                                }
                                break;
                        }
                    }
                    break;
                // Unknown types are logged with their JSON and become a labelled dummy, so the
                // page still shows them.
                default:
                    {
                        syvelin.Console.WriteLine(fastJSON.JSON.ToJSON(compNode));
                        UnityEngine.Debug.LogError("Unknown component type " + compNode["type"].ToString());

                        oButton.syvelinController.text.text = name;
                        oButton.syvelinController.text.Update();

                        {
                            syvelinEdenDummy oEdenDummy = oButton.gameObject.AddComponent<syvelinEdenDummy>();
                            syvelinIEdenConponentGui oEdenGuiController = oEdenDummy.syvelinIEdenConponentGui;

                            oEdenGuiController.viewMode = viewMode;
                            oEdenGuiController.readOnly = bOverrideViewReadOnly;
                            oEdenGuiController.enableCircle = !bOverrideCircle;
                            oEdenGuiController.SetHideMode(eHideMode, hidePrmID, hideValue);
                            oEdenGuiController.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                            scene_add_eden_view_logic(hidePrmID, interactivePrmID, oEdenGuiController);

                            for (int i = 0; i < aIcons.Count; i++)
                            {
                                Dictionary<string, object> icon = aIcons[i] as Dictionary<string, object>;
                                bool isColored = false;

                                scene_set_mesh_from_icon(resourceDictionary, icon, oButton.syvelinController, out isColored);
                                oButton.syvelinController.text.SaveCurrentGraphicStateAs(i);
                                oButton.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                                oButton.syvelinController.item.mesh.GetGraphicState(i).isColored = isColored;
                            }
                        }
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }

        // Returns the button even if a step threw, so it may be only partly configured.
        return oButton;
    }

    //===============================================================================
    /// <summary>
    /// Aggiunge l'elemento di logout alla dock principale.
    /// </summary>
    /// <param name="name">Nome dell'elemento.</param>
    /// <param name="size">Dimensione dell'elemento.</param>
    /// <param name="color">Colore dell'elemento.</param>
    /// <param name="oTexture">Texture dell'elemento.</param>
    /// <returns>Elemento.</returns>
    syvelinIGui3dItem scene_add_logout_item_to_maindock(string name, Vector3 size, Color color, Texture2D oTexture)
    {
        // Built like a dock item but with no tab list, so clicking it only raises the logout
        // callback wired in co_build.
        syvelinGui3dButton oLogoutButton = syvelinGui3dSystem.Create3dButton();

        size *= m_mainDock.syvelinIGui3dListController.size.x;
        size.z = 0;

        oLogoutButton.name = name;
        oLogoutButton.syvelinController.text.text = name;
        oLogoutButton.syvelinController.text.anchor = TextAnchor.LowerCenter;
        oLogoutButton.syvelinController.text.editable = false;
        oLogoutButton.syvelinController.text.Update();
        oLogoutButton.syvelinController.text.offset = new Vector3(0f, -oLogoutButton.syvelinController.text.textBounds.size.y, 0f);
        oLogoutButton.syvelinController.text.color = color;
        oLogoutButton.syvelinController.item.size = size;
        oLogoutButton.syvelinController.item.mesh.color = color;
        oLogoutButton.syvelinController.item.mesh.texture = oTexture;
        size.y -= (oLogoutButton.syvelinController.text.offset.y);

        m_mainDock.syvelinIGui3dListController.AddGui3dItem(oLogoutButton.syvelinController,
            new Vector3(0f, m_mainDock.syvelinIGui3dListController.driverSize.y, 0f), size);

        oLogoutButton.gameObject.isStatic = true;
        m_mainDock.syvelinIGui3dListController.ForceUpdate();
        return (syvelinIGui3dItem)oLogoutButton.syvelinController.item;
    }

    /// <summary>
    /// Names the selected-state image next to the original: icons/pan.png gives
    /// icons/selected_pan.png, and pan.png gives selected_pan.png. If a backslash appears anywhere
    /// it is used as the separator.
    /// </summary>
    string created_selected_texture_name(string strTextureName)
    {
        // divisione in directory e nome file
        string strSeparatorPath = "/";
        int index = strTextureName.LastIndexOf("/");
        int index2 = strTextureName.LastIndexOf("\\");
        if (index == -1 && index2 == -1)
        {
            return "selected_" + strTextureName;
        }
        if (index2 != -1)
            strSeparatorPath = "\\";
        string strName = Path.GetDirectoryName(strTextureName) + strSeparatorPath;
        string strFileName = "selected_" + Path.GetFileName(strTextureName);
        return strName + strFileName;
    }

    //===============================================================================
    /// <summary>
    /// Costruisce la scena a partire dal progetto contenuto nel database.
    /// </summary>
    IEnumerator co_build()
    {
        Dictionary<string, object> jsonRoot = null;
        Dictionary<string, object> jsonApplication = null;

        try
        {
            // The project JSON must have Application and Users. In every stage a failure logs the
            // exception and ends the build, leaving what was already made.
            jsonRoot = fastJSON.JSON.Parse(syvelin.Storage.Data.Eden.LoadProject(m_dbPath)) as Dictionary<string, object>;

            if (jsonRoot == null)
                throw new syvelinException(EError.Failed, "No Main Data Found.");

            jsonApplication = jsonRoot["Application"] as Dictionary<string, object>;

            if (jsonApplication == null)
                throw new syvelinException(EError.Failed, "No Application Found.");
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
            yield break;
        }

        // carico il json del specifico user
        Dictionary<string, object> jsonUser = null;
        try
        {
            List<object> aUsers = jsonRoot["Users"] as List<object>;

            if (aUsers == null)
                throw new syvelinException(EError.Failed, "No Users Found.");

            // Picks the first user whose name equals m_userName exactly. Every other entry resets
            // jsonUser, so it is null after the loop when none match.
            for (int i = 0; i < aUsers.Count; i++)
            {
                jsonUser = aUsers[i] as Dictionary<string, object>;
                string authUser = (string)jsonUser["name"];
                if (!string.IsNullOrEmpty(authUser))
                {
                    if (authUser.Equals(m_userName))
                        break;
                    else
                        jsonUser = null;
                }
                else
                    jsonUser = null;
            }

            if (jsonUser == null)
                throw new syvelinException(EError.Failed, "User " + m_userName + " Not Found.");
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
            yield break;
        }

        // Each yield return null ends a stage, and Update runs the next one on the following
        // frame.
        yield return null;

        // Used l'oggettini json application per poter caricare la mappa delle texteure che
        // serve per i vari componenti
        Dictionary<string, string> resourcesDictionary = new Dictionary<string, string>();

        try
        {
            // Maps icon pan IDs to their paths, skipping empty IDs and keeping the first path when
            // an ID repeats.
            List<object> aIconsPans = jsonApplication["iconsPans"] as List<object>;

            if (aIconsPans != null)
            {
                for (int i = 0; i < aIconsPans.Count; i++)
                {
                    Dictionary<string, object> iconsPanJson = aIconsPans[i] as Dictionary<string, object>;
                    string iconId = (string)iconsPanJson["id"];
                    string iconPath = (string)iconsPanJson["path"];

                    if (iconId.Length == 0)
                        continue;

                    if (!resourcesDictionary.ContainsKey(iconId))
                    {
                        resourcesDictionary.Add(iconId, iconPath);
                    }
                }
            }

            // Background IDs of the user's pages are added too, each mapped to the ID without its
            // first two characters.
            List<object> aUserUI = jsonUser["UI"] as List<object>;
            for (int i = 0; i < aUserUI.Count; i++)
            {
                Dictionary<string, object> userUINode = aUserUI[i] as Dictionary<string, object>;
                List<object> aMaps = userUINode["maps"] as List<object>;

                for (int j = 0; j < aMaps.Count; j++)
                {
                    Dictionary<string, object> mapJson = aMaps[j] as Dictionary<string, object>;
                    string backImgId = (string)mapJson["background"];
                    if (string.IsNullOrEmpty(backImgId))
                        continue;
                    string backImgPath = backImgId.Substring(2);
                    if (backImgId.Length == 0)
                        continue;
                    if (!resourcesDictionary.ContainsKey(backImgId))
                    {
                        resourcesDictionary.Add(backImgId, backImgPath);
                    }
                  
                }
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
            yield break;
        }

        yield return null;

        // Carico la mappatura dei componenti per il relativo user
        // per utilizzarla come riferimento ai componenti quando creo la scena
        Dictionary<string, Dictionary<string, object>> mapComponents = new Dictionary<string, Dictionary<string, object>>();

        try
        {
            // Indexes all project components by UId for page lookups; a repeated UId throws in Add
            // and ends the build. Weektimer components go into m_timers, and a shell component
            // gets a logic callback that logs its commands.
            List<object> json_components = jsonRoot["Components"] as List<object>;

            for (int i = 0; i < json_components.Count; i++)
            {
                Dictionary<string, object> component = json_components[i] as Dictionary<string, object>;
                mapComponents.Add(component["UId"].ToString(), component);

                switch (component["type"].ToString())
                {
                    case "weektimer":
                        {
                            string lName = component["name"].ToString();
                            uint lID = uint.Parse(component["UId"].ToString());
                            bool lDefault = bool.Parse(component["gui/default"].ToString());

                            m_timers.AddTimerWeek(lName, lID, lDefault);
                        }
                        break;
                    case "shell":
                        uint lUID = uint.Parse(component["UId"].ToString());

                        m_logicShellCallback = new EdenLogicShellCallback(lUID);
                        m_logicShellCallback.onCommandCallback += (source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs) => {
                            parse_logic_shell_command(senderCommand, strCommandType, jsonArgs);
                        };

                        // Needs m_client, which StartBuild set before the iterator ran.
                        m_client.driver.logic.AddReference(lUID, lUID, m_logicShellCallback);
                        break;
                }

            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
            yield break;
        }

        yield return null;

        Dictionary<string, object> jsonLogout = null;
        List<object> jsonUserUI = null;

        try
        {
            // A missing isArabic key, or one that does not parse, leaves text left-to-right.
            bool lbOut = false;
            if (jsonUser.ContainsKey("isArabic") && !bool.TryParse(jsonUser["isArabic"].ToString(), out lbOut))
                lbOut = false;
            syvelinGui3dMeshText.isArabic = lbOut;
            if (jsonUser.ContainsKey("locale"))
                syvelinGui3dMeshText.locale = jsonUser["locale"].ToString();

            // Bar sizes are in canvas pixels. A size of 0 hides that bar and uses 230 pixels for
            // the dock or 180 for the tab bar as its layout size.
            int oldApplicationMainDockWidth = int.Parse(jsonUser["leftBar"].ToString());
            int oldApplicationMainDockHeight = int.Parse(jsonUser["topBar"].ToString());
            int oldApplicationMainDockHeightAppPlayer = 180;
            if (oldApplicationMainDockWidth == 0)
            {
                oldApplicationMainDockWidth = 230;
                m_mainDockVisible = false;
            }
            if (oldApplicationMainDockHeight == 0)
            {
                oldApplicationMainDockHeight = oldApplicationMainDockHeightAppPlayer;
                m_tabVisible = false;
            }

            m_mainDockFlip = bool.Parse(jsonUser["flipLeftBar"].ToString());
            m_tabFlip = bool.Parse(jsonUser["flipTopBar"].ToString());

            // parsing del colore della toppane di navigazione principale
            Color color0 = Color.black;
            string barColor = null;
            string barAlpha = null;

            if (jsonUser.ContainsKey("barAlpha"))
                barAlpha = jsonUser["barAlpha"].ToString();

            if (string.IsNullOrEmpty(barAlpha))
                barAlpha = "FF";
            else
            {
                // Alpha is a percentage turned into two hex digits: 50 gives (int)(255 x 0.5) =
                // 127, i.e. 7F. A missing or non-numeric value gives FF.
                int i32Alpha = 0; // i valori di alpha sono numerici da 1 - 100

                if (int.TryParse(barAlpha, out i32Alpha))
                {
                    i32Alpha = (int)(255.0f * (i32Alpha / 100.0f));
                    barAlpha = i32Alpha.ToString("X2");
                }
                else
                {
                    barAlpha = "FF";
                }
            }

            if (jsonUser.ContainsKey("barColor"))
                barColor = jsonUser["barColor"].ToString();

            if (!string.IsNullOrEmpty(barColor))
            {
                // With a bar color, the dock uses that color plus the alpha digits, e.g. 336699
                // followed by 7F, and the blur mask weight is set to 0.
                color0 = syvelinMathUtility.ColorFromHex(barColor + barAlpha);
                m_mainDockColor = color0;

                syvelinGui3dSystem.blurMaskColorWeight = 0f;
                syvelinGui3dSystem.blurMaskColor = Color.black;
            }

            // parsing di canvas size
            Dictionary<string, object> jsonCanvas = jsonUser["canvas"] as Dictionary<string, object>;
            Vector2 v2PixelCanvas = new Vector2((float)float.Parse(jsonCanvas["w"].ToString()), (float)float.Parse(jsonCanvas["h"].ToString()));

            // background image
            string strBackgroundUserImage = jsonUser["backgroundImage"].ToString();

            float size4dockX = m_mainDockSize.x;
            float size4dockY = m_tabsSize.y;

            jsonLogout = jsonUser["logoutIcon"] as Dictionary<string, object>;

            // background texture
            Texture2D oTextureBackground = syvelinGui3dSystem.skin.backgroundSceneTexture;
            // "../" is replaced by "/" before loading. With no image, the skin's scene texture is
            // used.
            if (!string.IsNullOrEmpty(strBackgroundUserImage))
            {
                strBackgroundUserImage = strBackgroundUserImage.Replace("../", "/");
                if (strBackgroundUserImage.Length > 0)
                {
                    if (!m_mapTextures.ContainsKey(strBackgroundUserImage))
                    {
                        byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strBackgroundUserImage, true);
                        if (resourceTexture == null)
                            throw new syvelinException(EError.Failed, "Image resource " + strBackgroundUserImage + " Not Found.");
                        oTextureBackground = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);
                        m_mapTextures.Add(strBackgroundUserImage, oTextureBackground);
                    }
                    else
                        oTextureBackground = m_mapTextures[strBackgroundUserImage];
                }
            }

            // Pixel bar sizes become canvas fractions: 230 / 1280 = 0.18 for the dock and 180 /
            // 720 = 0.25 for the tab bar.
            size4dockX = oldApplicationMainDockWidth / v2PixelCanvas.x;
            size4dockY = oldApplicationMainDockHeight / v2PixelCanvas.y;

            m_mainPixelSize = size4dockX / syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
            m_tabPixelSize = size4dockY / syvelin.Unity.Gui.System.mainCamera.pixelSize.y;

            if ((size4dockX / 0.2f) > 1f)
                m_mainDockFontScale = 1f;
            else
                m_mainDockFontScale = Mathf.Lerp(0, 0.8f, size4dockX / 0.2f);

            if ((size4dockY / 0.2f) > 1f)
                m_tabFontScale = 1f;
            else
                m_tabFontScale = Mathf.Lerp(0, 0.8f, size4dockY / 0.2f);

            m_mainDockFontScale = 0.9f;
            m_tabFontScale = 0.9f;
            // Creates the dock and sets the camera background now that sizes and colors are known.
            scene_begin(v2PixelCanvas, size4dockX, size4dockY, oTextureBackground);

            jsonUserUI = jsonUser["UI"] as List<object>;
            if (jsonUserUI == null)
                throw new syvelinException(EError.Failed, "No UI data for user " + m_userName);
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
            yield break;
        }

        yield return null;

        int iconsCount = 0;
        // Starts the tab-count JSON that the navigator senders complete later.
        m_navigatorRanges = "{";

        for (int i = 0; i < jsonUserUI.Count; i++)
        {
            Dictionary<string, object> uiNode = null;
            List<object> aMaps = null;
            syvelinIGui3dTabListController oTabListController = null;

            string strResourceTextureName = null;
            string strResourceTextureSelectedName = null;
            float fScaleFactor = 1.0f;

            try
            {
                iconsCount++;
                // Appends the 1-based key of this dock page, e.g. "1":. Its value is appended
                // after the page's tabs are counted.
                m_navigatorRanges = m_navigatorRanges + "\"" + iconsCount + "\":";

                uiNode = jsonUserUI[i] as Dictionary<string, object>;
                aMaps = uiNode["maps"] as List<object>;

                Dictionary<string, object> iconNode = uiNode["icon"] as Dictionary<string, object>;
                Dictionary<string, object> positionNode = iconNode["position"] as Dictionary<string, object>;
                Dictionary<string, object> sizeNode = iconNode["size"] as Dictionary<string, object>;
                Dictionary<string, object> colorNode = iconNode["color"] as Dictionary<string, object>;

                string strName = uiNode["name"].ToString();
                string sourceId = iconNode["srcId"].ToString();
                bool enableColors = bool.Parse(iconNode["enableColors"].ToString());
                fScaleFactor = float.Parse(iconNode["scaleFactor"].ToString());

                Color color = new Color32(byte.Parse(colorNode["R"].ToString()), byte.Parse(colorNode["G"].ToString()), byte.Parse(colorNode["B"].ToString()), 255);
                if (!enableColors)
                    color = Color.white;

                Vector2 textureOffset = new Vector2((float)int.Parse(positionNode["x"].ToString()), (float)int.Parse(positionNode["y"].ToString()));
                Vector2 textureSize = new Vector2((float)int.Parse(sizeNode["w"].ToString()), (float)int.Parse(sizeNode["h"].ToString()));

                // texture
                Texture2D oTexture = null;
                // A source ID missing from the resource map throws and ends the build.
                strResourceTextureName = resourcesDictionary[sourceId];
                strResourceTextureSelectedName = null;
                if (!string.IsNullOrEmpty(strResourceTextureName))
                {
                    strResourceTextureSelectedName = created_selected_texture_name(strResourceTextureName);

                    if (!m_mapTextures.ContainsKey(strResourceTextureName))
                    {
                        byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strResourceTextureName, true);

                        if (resourceTexture == null)
                            throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");

                        oTexture = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);

                        m_mapTextures.Add(strResourceTextureName, oTexture);
                    }
                    else
                        oTexture = m_mapTextures[strResourceTextureName];
                }

                // A missing selected image is cached as null, so it is not looked up again.
                Texture2D oTextureSelected = null;
                if (!string.IsNullOrEmpty(strResourceTextureSelectedName))
                {
                    if (!m_mapTextures.ContainsKey(strResourceTextureSelectedName))
                    {
                        byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strResourceTextureSelectedName, true);
                        if (resourceTexture != null)
                            oTextureSelected = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);
                        m_mapTextures.Add(strResourceTextureSelectedName, oTextureSelected);
                    }
                    else
                        oTextureSelected = m_mapTextures[strResourceTextureSelectedName];
                }
                else
                {
                    oTextureSelected = null;
                }
                Vector2[] textureOffsets = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, textureOffset, textureSize);

                Vector3 v3MainDockItemSize = new Vector3(fScaleFactor, fScaleFactor, 0f);
                syvelinIGui3dItem oMainDockItem = scene_add_item_to_dock(strName, v3MainDockItemSize, color, oTexture, oTextureSelected);
                // The dock button shows only the icon's rectangle of the atlas texture.
                oMainDockItem.mesh.textureSize = new Vector2(textureSize.x / oTexture.width, textureSize.y / oTexture.height);
                oMainDockItem.mesh.textureOffset = textureOffsets[1];

                oTabListController = scene_add_tablist_to_item_maindock(oMainDockItem);
            }
            catch (Exception ex)
            {
                syvelin.Console.WriteLine(ex);
                yield break;
            }

            // One frame passes per dock page before its tabs are built.
            yield return null;

            int tabCount = 0;

            for (int j = 0; j < aMaps.Count; j++)
            {
                Dictionary<string, object> mapNode = null;
                syvelinIGui3dItem oTabBackground = null;

                try
                {
                    mapNode = aMaps[j] as Dictionary<string, object>;
                    tabCount++;

                    string tabName = mapNode["name"].ToString();
                    string tabTextureName = mapNode["background"].ToString(); //back image


                    // trasparent and imageVisible control the page background. gesturable defaults
                    // to true when absent.
                    bool isTransparent = bool.Parse(mapNode["trasparent"].ToString());
                    bool isImageVisible = bool.Parse(mapNode["imageVisible"].ToString()); // backgrond image

                    bool isGesturable = true;
                    if (mapNode.ContainsKey("gesturable"))
                    {
                        isGesturable = bool.Parse(mapNode["gesturable"].ToString());
                    }

                    Color textureColor = Color.white;
                    Dictionary<string, object> iconNodeTabButton = mapNode["icon"] as Dictionary<string, object>;
                    Dictionary<string, object> colorNodeTabButton = mapNode["color"] as Dictionary<string, object>;
                    Dictionary<string, object> positionNodeTabButton = iconNodeTabButton["position"] as Dictionary<string, object>;
                    Dictionary<string, object> sizeNodeTabButton = iconNodeTabButton["size"] as Dictionary<string, object>;
                    Dictionary<string, object> colorNodeTabButtonStyle = iconNodeTabButton["color"] as Dictionary<string, object>;
                    // The map's color tints the page background. The icon's own color, when
                    // enabled, tints the tab button.
                    textureColor = new Color32(byte.Parse(colorNodeTabButton["R"].ToString()), byte.Parse(colorNodeTabButton["G"].ToString()), byte.Parse(colorNodeTabButton["B"].ToString()), 255);

                    string strTextureBackImageID = iconNodeTabButton["srcId"].ToString();
                    float fTabScaleFactor = float.Parse(iconNodeTabButton["scaleFactor"].ToString());
                    bool lTabButtonEnableColors = bool.Parse(iconNodeTabButton["enableColors"].ToString());

                    Color lTabButtonColor = Color.white;
                    lTabButtonColor = new Color32(byte.Parse(colorNodeTabButtonStyle["R"].ToString()), byte.Parse(colorNodeTabButtonStyle["G"].ToString()), byte.Parse(colorNodeTabButtonStyle["B"].ToString()), 255);

                    if (!lTabButtonEnableColors)
                        lTabButtonColor = Color.white;

                    Vector2 textureOffset = new Vector2((float)int.Parse(positionNodeTabButton["x"].ToString()), (float)int.Parse(positionNodeTabButton["y"].ToString()));
                    Vector2 textureSize = new Vector2((float)int.Parse(sizeNodeTabButton["w"].ToString()), (float)int.Parse(sizeNodeTabButton["h"].ToString()));

                    Texture2D oTexture = null;
                    strResourceTextureSelectedName = null;
                    
                    // On a miss the whole resource map is logged to help trace the ID. The lookup
                    // below then throws, which ends the build.
                    bool result = resourcesDictionary.TryGetValue(strTextureBackImageID, out strResourceTextureName);
                    if(!result )
                    {
                        syvelin.Console.WriteLine("Can not found resource " + strTextureBackImageID + " in this list:");
                        foreach(var pair in resourcesDictionary)
                        {
                            syvelin.Console.WriteLine(pair.Key + " -> " + pair.Value);
                        }
                    }
                    strResourceTextureName = resourcesDictionary[strTextureBackImageID];
                    if (!string.IsNullOrEmpty(strResourceTextureName))
                    {
                        strResourceTextureSelectedName = created_selected_texture_name(strResourceTextureName);

                        if (!m_mapTextures.ContainsKey(strResourceTextureName))
                        {
                            byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strResourceTextureName, true);

                            if (resourceTexture == null)
                                throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");

                            oTexture = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);

                            m_mapTextures.Add(strResourceTextureName, oTexture);
                        }
                        else
                            oTexture = m_mapTextures[strResourceTextureName];
                    }

                    Texture2D oTextureSelected = null;
                    if (!string.IsNullOrEmpty(strResourceTextureSelectedName))
                    {
                        if (!m_mapTextures.ContainsKey(strResourceTextureSelectedName))
                        {
                            byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strResourceTextureSelectedName, true);
                            if(resourceTexture != null)
                                 oTextureSelected = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);
                            m_mapTextures.Add(strResourceTextureSelectedName, oTextureSelected);
                        }
                        else
                            oTextureSelected = m_mapTextures[strResourceTextureSelectedName];
                    }

                    Vector2[] textureOffsets = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, textureOffset, textureSize);

                    Vector3 v3TabButtonSize = new Vector3(fScaleFactor, fScaleFactor, 0f);
                    syvelinIGui3dBaseController oTabButtonController = scene_add_tab_to_tabList(oTabListController, tabName, v3TabButtonSize, lTabButtonColor, oTexture, oTextureSelected);
                    oTabButtonController.item.mesh.textureSize = new Vector2(textureSize.x / oTexture.width, textureSize.y / oTexture.height);
                    oTabButtonController.item.mesh.textureOffset = textureOffsets[1];

                    //texture back image
                    Texture2D oTextureBack = null;
                    // The page image is loaded only if its ID is in the resource map. It uses
                    // clamped wrapping, so its edge pixels are not repeated.
                    if (!string.IsNullOrEmpty(tabTextureName) && resourcesDictionary.ContainsKey(tabTextureName))
                    {
                        strResourceTextureName = resourcesDictionary[tabTextureName];

                        if (!string.IsNullOrEmpty(strResourceTextureName))
                        {
                            if (!m_mapTextures.ContainsKey(strResourceTextureName))
                            {
                                byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strResourceTextureName, true);

                                if (resourceTexture == null)
                                    throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");

                                oTextureBack = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);
                                oTextureBack.wrapMode = TextureWrapMode.Clamp;
                                m_mapTextures.Add(strResourceTextureName, oTextureBack);
                            }
                            else
                                oTextureBack = m_mapTextures[strResourceTextureName];
                        }
                    }

                    oTabBackground = scene_add_background_to_tab(oTabListController, oTabButtonController, tabName, textureColor, isTransparent, isImageVisible, oTextureBack, isGesturable);
                }
                catch (Exception ex)
                {
                    syvelin.Console.WriteLine(ex);
                    yield break;
                }

                yield return null;

                // Components on a page get depths -1, -2 and so on, in the order they are created.
                float Zdepth = -1.0f;
                List<object> aComponents = null;

                try
                {
                    aComponents = mapNode["components"] as List<object>;

                    for (int k = 0; k < aComponents.Count; k++)
                    {
                        Dictionary<string, object> component = aComponents[k] as Dictionary<string, object>;
                        string strImageName = component["name"].ToString();

                        // Visibility rule: never and always are fixed, while a numeric value makes
                        // visibility follow that parameter, compared with the optional value.
                        string hideIconComponent = string.Empty;
                        if (component.ContainsKey("hideIconComponent"))
                            hideIconComponent = component["hideIconComponent"] as string;

                        string hideIconComponentValue = string.Empty;
                        if (component.ContainsKey("hideIconComponentValue"))
                            hideIconComponentValue = component["hideIconComponentValue"] as string;

                        string disableIconComponent = string.Empty;
                        if (component.ContainsKey("disableIconComponent"))
                            disableIconComponent = component["disableIconComponent"] as string;

                        string disableIconComponentValue = string.Empty;
                        if (component.ContainsKey("disableIconComponentValue"))
                            disableIconComponentValue = component["disableIconComponentValue"] as string;

                        float fComponentScaleFactor = float.Parse(component["scaleFactor"].ToString());
                        float fComponentScaleFactorWidth = float.Parse(component["scaleFactorWidth"].ToString());
                        float fComponentScaleFactorHeight = float.Parse(component["scaleFactorHeight"].ToString());

                        syvelinEEdenConponentGuiViewMode lEViewMode = syvelinEEdenConponentGuiViewMode.Classic;
                        if (component.ContainsKey("viewmode"))
                            lEViewMode = (syvelinEEdenConponentGuiViewMode)int.Parse(component["viewmode"].ToString());

                        string strReferenceComponentID = component["reference"].ToString();
                        // The reference points into the component map. An unknown reference
                        // creates no button, and the component is skipped.
                        Dictionary<string, object> componentSource = mapComponents.ContainsKey(strReferenceComponentID) ? mapComponents[strReferenceComponentID] : null;

                        Dictionary<string, object> componentPosition = component["position"] as Dictionary<string, object>;
                        List<object> componentIcons = component["icons"] as List<object>;
                        Dictionary<string, object> componentIcon = componentIcons[0] as Dictionary<string, object>;
                        Dictionary<string, object> iconSize = componentIcon["size"] as Dictionary<string, object>;
                        Dictionary<string, object> iconColor = componentIcon["color"] as Dictionary<string, object>;
                        Vector2 componentOffset = new Vector2(float.Parse(componentPosition["x"].ToString()), float.Parse(componentPosition["y"].ToString()));

                        // logica
                        syvelinEEdenComponentGuiHideMode lHideEdenMode = syvelinEEdenComponentGuiHideMode.Never;
                        uint lHidePrmID = 0;
                        object lHideValue = null;

                        if (!string.IsNullOrEmpty(hideIconComponent))
                        {
                            switch (hideIconComponent)
                            {
                                case "never":
                                    lHideEdenMode = syvelinEEdenComponentGuiHideMode.Never;
                                    break;
                                case "always":
                                    lHideEdenMode = syvelinEEdenComponentGuiHideMode.Always;
                                    break;
                                default:
                                    if (uint.TryParse(hideIconComponent, out lHidePrmID))
                                        lHideEdenMode = syvelinEEdenComponentGuiHideMode.Logic;

                                    if (!string.IsNullOrEmpty(hideIconComponentValue))
                                        lHideValue = hideIconComponentValue;
                                    break;
                            }
                        }

                        syvelinEEdenComponentGuiInteractiveMode lInteractiveEdenMode = syvelinEEdenComponentGuiInteractiveMode.Always;
                        uint lInteractivePrmID = 0;
                        object lInteractiveValue = null;

                        // The disable rule maps inversely: never disabled means always
                        // interactive, always disabled means never interactive, and a numeric ID
                        // ties interactivity to that parameter.
                        if (!string.IsNullOrEmpty(disableIconComponent))
                        {
                            switch (disableIconComponent)
                            {
                                case "never":
                                    lInteractiveEdenMode = syvelinEEdenComponentGuiInteractiveMode.Always;
                                    break;
                                case "always":
                                    lInteractiveEdenMode = syvelinEEdenComponentGuiInteractiveMode.Never;
                                    break;
                                default:
                                    if (uint.TryParse(disableIconComponent, out lInteractivePrmID))
                                        lInteractiveEdenMode = syvelinEEdenComponentGuiInteractiveMode.Logic;

                                    if (!string.IsNullOrEmpty(disableIconComponentValue))
                                        lInteractiveValue = disableIconComponentValue;
                                    break;
                            }
                        }

                        syvelinGui3dButton oComponentButton = null;

                        // overrides
                        Vector2 componentSize = new Vector2(float.Parse(iconSize["w"].ToString()), float.Parse(iconSize["h"].ToString()));
                        // The size and color of the first page icon set the placement size and the
                        // tint.
                        bool enableColors = bool.Parse(componentIcon["enableColors"].ToString());
                        Color color = Color.white;
                        color = new Color32(byte.Parse(iconColor["R"].ToString()), byte.Parse(iconColor["G"].ToString()), byte.Parse(iconColor["B"].ToString()), 255);

                        if (!enableColors)
                            color = Color.white;

                        if (mapComponents.ContainsKey(strReferenceComponentID))
                        {
                            oComponentButton = create_component(
                                resourcesDictionary,
                                mapComponents, componentSource, component, strImageName, color,
                                fComponentScaleFactor, fComponentScaleFactorWidth, fComponentScaleFactorHeight,
                                lEViewMode,
                                lHideEdenMode, lHidePrmID, lHideValue,
                                lInteractiveEdenMode, lInteractivePrmID, lInteractiveValue);
                        }

                        if (oComponentButton != null)
                        {
                            scene_add_component_to_tab_background(oTabBackground, oComponentButton,
                                componentOffset, componentSize,
                                fComponentScaleFactor, fComponentScaleFactorWidth, fComponentScaleFactorHeight,
                                Zdepth);

                            // Only created buttons use up a depth step.
                            Zdepth -= 1f;
                        }
                    }
                }
                catch (Exception ex)
                {
                    syvelin.Console.WriteLine(ex);
                    yield break;
                }

                yield return null;
            }

            // Closes this page's entry with its tab count, e.g. "3",. The trailing comma is left
            // for the x and y fields appended later.
            m_navigatorRanges = m_navigatorRanges + "\"" + tabCount + "\",";
        }

        try
        {
            // The Quadera skin never shows a logout item.
            if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
                jsonLogout = null;

            if (jsonLogout != null)
            {
                string name = "Logout";
                string sourceId = jsonLogout["srcId"].ToString();
                float fScaleFactor = float.Parse(jsonLogout["scaleFactor"].ToString());
                bool enableColors = bool.Parse(jsonLogout["enableColors"].ToString());

                Color color = Color.white;
                Dictionary<string, object> iconPosition = jsonLogout["position"] as Dictionary<string, object>;
                Dictionary<string, object> iconSize = jsonLogout["size"] as Dictionary<string, object>;
                Dictionary<string, object> colorNode = jsonLogout["color"] as Dictionary<string, object>;

                if (colorNode != null)
                    color = new Color32(byte.Parse(colorNode["R"].ToString()), byte.Parse(colorNode["G"].ToString()), byte.Parse(colorNode["B"].ToString()), 255);

                if (!enableColors)
                    color = Color.white;

                Vector2 textureOffset = new Vector2((float)int.Parse(iconPosition["x"].ToString()), (float)int.Parse(iconPosition["y"].ToString()));
                Vector2 textureSize = new Vector2((float)int.Parse(iconSize["w"].ToString()), (float)int.Parse(iconSize["h"].ToString()));

                // texture
                Texture2D oTexture = null;
                string strResourceTextureName = resourcesDictionary[sourceId];

                if (!string.IsNullOrEmpty(strResourceTextureName))
                {
                    if (!m_mapTextures.ContainsKey(strResourceTextureName))
                    {
                        byte[] resourceTexture = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strResourceTextureName, true);
                        if (resourceTexture == null)
                            throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");

                        oTexture = syvelinResourcesBuilder.BuildTexture2D(resourceTexture);

                        m_mapTextures.Add(strResourceTextureName, oTexture);
                    }
                    else
                        oTexture = m_mapTextures[strResourceTextureName];
                }

                Vector2[] textureOffsets = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, textureOffset, textureSize);

                Vector3 v3MainDockItemSize = new Vector3(fScaleFactor, fScaleFactor, 0f);
                syvelinIGui3dItem oLogoutButton = scene_add_logout_item_to_maindock(string.Empty, v3MainDockItemSize, color, oTexture);
                oLogoutButton.gameObject.name = name;

                oLogoutButton.mesh.textureSize = new Vector2(textureSize.x / oTexture.width, textureSize.y / oTexture.height);
                oLogoutButton.mesh.textureOffset = textureOffsets[1];
                // Clicking the logout item raises onLogoutCallback.
                oLogoutButton.selectionCallbacks.onClickedCallback += on_logout_clicked;
            }

            // User navigation is written back to Eden only if navigator parameter IDs were
            // registered.
            if (m_uiNavigatorEdenSids.Count > 0)
                m_onNavigatorChangeCallback += on_navigator_change;

            // Finishes the build and shows the first page.
            scene_end();
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
            yield break;
        }

        yield break;
    }

    void parse_logic_shell_command(string senderCommand, string strCommandType, Dictionary<string, object> jsonArgs)
    {
        // Shell commands are only logged.
        syvelin.Console.WriteLine("Shell sender:" + senderCommand + " cmd:" + strCommandType);
    }
    #endregion

    //===========================================================================
    /// <summary>
    /// Gestisce un messaggio di eventuali modifiche da Eden da sincronizzare con UI.
    /// </summary>
    /// <param name="iFrame">Frame ricevuto.</param>
    void on_runtime_change(IFrame iFrame)
    {
        try
        {
            // Only string frames are handled; other value types are ignored.
            EValue type = iFrame.typeValue;

            switch (type)
            {
                case EValue.CharString:
                    {
                        Dictionary<string, object> jsonRuntime = null;
                        try
                        {
                            // JSON that is not an object throws and is logged.
                            jsonRuntime = fastJSON.JSON.Parse(iFrame.GetAsString()) as Dictionary<string, object>;

                            if (jsonRuntime == null)
                                throw new syvelinException(EError.Failed, "No Data Found.");

                            runtime_change(jsonRuntime);
                        }
                        catch (Exception ex)
                        {
                            syvelin.Console.WriteLine(ex);
                        }
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }

    //===========================================================================
    /// <summary>
    ///  Modifica un componente in base al messaggio ricevuto.
    /// </summary>
    /// <param name="jsonRoot">Messaggio ricevuto.</param>
    void runtime_change(Dictionary<string, object> jsonRoot)
    {
        try
        {
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }
}
