using System.Collections.Generic;
using UnityEngine;


public class syvelinGui3dTabListController : syvelinIGui3dTabListController
{
    #region Member

    private syvelinGui3dItem                _baseItem;
    private syvelinGui3dMeshText            _textItem;
    private GameObject                  _driver;
    private syvelinIGui3dListController     _tabs;

    private Vector3                     _tabsSize           = new Vector3(1f, 0.1f, 0f);
    private Vector2                     _tabContentCanvas   = Vector2.zero;

    private Dictionary<syvelinIGui3dBaseController, syvelinIGui3dBaseController> _tabsContent = new Dictionary<syvelinIGui3dBaseController, syvelinIGui3dBaseController>();

    private syvelinTabListOnTabChangeCallback _onTabChangeCallback;
    #endregion

    #region Blur Accessor
    public float zHeight {
        get { return 0f; }
    }

    public syvelinIGui3dListController tabsList {
        get { return _tabs; }
    }

    public Vector3 tabsSize {
        get { return _tabsSize; }
        set { _tabsSize = value; }
    }

    public Vector3 size {
        get { return _baseItem.size; }
        set { _baseItem.size = value; }
    }

    public Vector2 tabContentCanvas {
        get { return _tabContentCanvas; }
        set { _tabContentCanvas = value; }
    }

    public Vector3 driverLocalPosition {
        get { return _driver.transform.localPosition; }
        set { _driver.transform.localPosition = value; }
    }

    public syvelinTabListOnTabChangeCallback onTabChangeCallback {
        get { return _onTabChangeCallback; }
        set { _onTabChangeCallback = value; }
    }

    public void Update()
    {
        update_presentation();
    }

    public void ForceUpdate()
    {
        update_presentation();
        _tabs.ForceUpdate();
    }

    public void AddGui3dItem(syvelinIGui3dBaseController oTab, Vector3 size, float heightScale)
    {
        // the tab is as wide as size.x and heightScale of the tabs bar high, its text goes below it
        oTab.item.size = new Vector3(size.x, _tabsSize.y * heightScale, 0f);
        _tabs.AddGui3dItem(oTab, new Vector3(_tabs.driverSize.x, 0f, 0f), new Vector3(size.x, _tabsSize.y, 0f));
        _tabs.ForceUpdate();
    }

    public void AddGui3dItemToTab(syvelinIGui3dBaseController oItem, syvelinIGui3dBaseController oTab)
    {
        _tabsContent[oTab] = oItem;

        oItem.item.transform.parent         = _driver.transform;
        oItem.item.transform.localPosition  = Vector3.zero;
        oItem.item.layer                    = _baseItem.layer;
        oItem.item.size                     = new Vector3(_tabContentCanvas.x, _tabContentCanvas.y, 0f);
        oItem.item.isActive                 = (oTab == _tabs.selectedItem);
    }

    public syvelinIGui3dBaseController Get3dItemTab(syvelinIGui3dBaseController oTab)
    {
        syvelinIGui3dBaseController oItem = null;
        if (oTab != null)
        {
            _tabsContent.TryGetValue(oTab, out oItem);
        }
        return oItem;
    }
    #endregion

    #region Accessor
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text { get { return _textItem; } }

    #endregion

    #region Function
    public void Init(syvelinGui3dItem oItem, GameObject oDriver, syvelinIGui3dListController oTabs)
    {
        _baseItem                           = oItem;
        _baseItem.onLayerChangedCallback    += onLayerChanged;

        _driver                             = oDriver;
        _driver.transform.localPosition     = Vector3.zero;

        _tabs                               = oTabs;
        _tabs.item.transform.localPosition  = new Vector3(0f, 0f, -0.01f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = _baseItem.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
    }

    public void Term()
    {
        _onTabChangeCallback = null;
        _tabsContent.Clear();
        _textItem.Term();
    }

    public void onScreenChanged(float w, float h)
    {
        ForceUpdate();
    }

    public void onTabSelectionChange(syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
    {
        syvelinIGui3dBaseController oSelected   = Get3dItemTab(selected);
        syvelinIGui3dBaseController oLost       = Get3dItemTab(lost);

        if (oLost != null)
        {
            oLost.item.isActive = false;
        }

        if (oSelected != null)
        {
            oSelected.item.isActive = true;
        }

        if (_onTabChangeCallback != null)
        {
            _onTabChangeCallback(this, oSelected, oLost);
        }
    }
    #endregion

    #region callbacks

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;
        foreach (syvelinIGui3dBaseController oItem in _tabsContent.Values)
        {
            oItem.item.layer = oObj.layer;
        }
    }

    private void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // the tabs bar lies along the top border, the tab contents hang from the driver
        Vector3 vPosition = _tabs.item.transform.localPosition;
        vPosition.x = 0f;
        vPosition.y = 0f;
        _tabs.item.transform.localPosition = vPosition;
        _tabs.size = new Vector3(_baseItem.size.x, _tabsSize.y, 0f);
    }
    #endregion
}
