/*
 * Assembles a tabbed panel: a base item, an empty driver child object, a horizontal list without
 * outline for the tabs, and a controller that is given all three. Awake creates and wires
 * everything, then forces a first layout. List selection changes and screen changes are forwarded
 * to the controller. Layer changes are copied to the tab list. OnEnable reapplies the current
 * screen size.
 */
using UnityEngine;

public class syvelinGui3dTabList : MonoBehaviour
{
    #region Member

    private syvelinGui3dList                _tabs;
    private GameObject                  _driver;
    private syvelinGui3dItem                _gui3d              = new syvelinGui3dItem();
    private syvelinGui3dTabListController   _controller         = new syvelinGui3dTabListController();

    #endregion

    #region Blur Accessor

    public syvelinIGui3dItem syvelinIGui3dItem {
        get { return _gui3d; }
    }
    
    public syvelinIGui3dTabListController syvelinIGui3dTabListController {
        get { return _controller; }
    }

    #endregion

    #region Accessor

    #endregion

    #region Messages

    void Awake()
    {
        useGUILayout = false;
        _gui3d.Init(gameObject, GetComponent<BoxCollider>(), _controller, 0);
        _gui3d.onScreenChangedCallback  += syvelin_OnScreenChanged;
        _gui3d.onLayerChangedCallback   += syvelin_OnLayerChanged;
        
        _driver         = new GameObject("garvoVan3dDriver");
        // The driver takes the item's layer when created, so cameras that draw the panel also draw
        // it.
        _driver.layer   = _gui3d.layer;
        _driver.transform.parent = transform;

        _tabs = syvelinGui3dSystem.Create3dList(false);

        _tabs.syvelinController.horizontal  = true;
        _tabs.syvelinController.outline     = false;
        _tabs.name                      = "tabs";
        _tabs.transform.parent          = transform;
        _tabs.syvelinIGui3dListController.onSelectionChangeCallback += syvelin_OnTabSelectionChange;

        //init before other move since all part need some config.
        _controller.Init(_gui3d, _driver, _tabs.syvelinIGui3dListController);

        // The tab size is set after Init and then applied by ForceUpdate.
        _controller.tabsSize            = new Vector3(1f, 0.1f, 0f);
        _controller.ForceUpdate();
    }

	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OnDestroy() {
        _gui3d.Term();
        // The base item is terminated before the controller.
        _controller.Term();
    }

    void OnEnable()
    {
        // Reapplies the current screen size from the system each time the panel is re-enabled.
        _controller.onScreenChanged(syvelin.Unity.syvelinSystem.width, syvelin.Unity.syvelinSystem.height);
    }

    #endregion

    #region Function

    #endregion

    #region Callbacks
    private void syvelin_OnTabSelectionChange(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
    {
        _controller.onTabSelectionChange(selected, lost);
    }

    private void syvelin_OnScreenChanged(float w, float h)
    {
        _controller.onScreenChanged(w, h);
    }

    private void syvelin_OnLayerChanged(GameObject oObj, int previousLayer)
    {
        _tabs.syvelinIGui3dItem.layer = oObj.layer;
    }
    #endregion
}
