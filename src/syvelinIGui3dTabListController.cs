using UnityEngine;

public delegate void syvelinTabListOnTabChangeCallback(syvelinIGui3dTabListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost);

public interface syvelinIGui3dTabListController : syvelinIGui3dBaseController
{
    syvelinIGui3dListController tabsList { get; }
    Vector3 tabsSize { get; set; }
    Vector3 size { get; set; }
    Vector2 tabContentCanvas { get; set; }
    Vector3 driverLocalPosition { get; set; }
    syvelinTabListOnTabChangeCallback onTabChangeCallback { get; set; }
    void AddGui3dItem(syvelinIGui3dBaseController oTab, Vector3 size, float heightScale);
    void AddGui3dItemToTab(syvelinIGui3dBaseController oItem, syvelinIGui3dBaseController oTab);
    syvelinIGui3dBaseController Get3dItemTab(syvelinIGui3dBaseController oTab);
    void ForceUpdate();
}
