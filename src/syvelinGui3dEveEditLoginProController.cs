/*
 * Builds a login-edit panel from a button controller. Its item gets a flat list-background color
 * and an empty label, and a vertical scrolling list is parented under it. update_presentation runs
 * on every Update and on screen and size changes. It gives each list row the list's width and one
 * row height, alternates background colors A and B, then reorders the list. onAwake installs
 * addNewFoundEveFromAutoSearch as the default onFoundNewEve handler; the hosting behaviour calls
 * it with each discovered address. onAwake must precede every other call, since _list is created
 * there.
 */
using UnityEngine;

/// EditLogin template class.
public class syvelinGui3dEveEditLoginProController : syvelinIGui3dEveEditLoginProController, syvelinIGui3dBaseController
{
	/// constructor.
	public syvelinGui3dEveEditLoginProController()
	{
	}

	public void Update()
	{
		update_presentation();
	}

	public syvelinIGui3dEveEditLoginProAutoSearchEvent onFoundNewEve
	{
		get
		{
			return _onFoundNewEve;
		}
		set
		{
			_onFoundNewEve = value;
		}
	}

	/// called immediately after instantiating the scripted object.
	public void onAwake(MonoBehaviour behaviour)
	{
		// This is the default handler. Setting onFoundNewEve replaces it rather than adding to it.
		_onFoundNewEve = new syvelinIGui3dEveEditLoginProAutoSearchEvent(addNewFoundEveFromAutoSearch);

		Vector3 v3Position = new Vector3(0,0,0);

		_baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        _baseItem.item.transform.localPosition = v3Position;
		_baseItem.item.mesh.texture = null;
        _baseItem.item.mesh.color = syvelinGui3dSystem.skin.eveListBackgroundColor;
        // Moves the label 0.001 toward the camera, in front of the background mesh.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, (_baseItem.text.transform.localPosition.z - 0.001f));
		// An empty delegate is assigned, not added, so it replaces any handler already set on
		// onGfxStateCallback.
		_baseItem.onGfxStateCallback = delegate(syvelinIGui3dButtonProController _this, syvelinGui3dButtonProController.EGfxState eState){};
		_baseItem.text.text = string.Empty;
		_baseItem.text.Update();

		_list = syvelin.Unity.Gui.System.CreateList();
		_list.item.mesh.isEmpty = true;
		_list.horizontal = false;
		_list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		_list.scrollBar.item.isActive = true;
		_list.outline = false;
		_list.item.name = "list";
		_list.item.transform.parent = _baseItem.item.transform;
		// The list sits 0.001 in front of the base item.
		_list.item.transform.localPosition = new Vector3(v3Position.x, v3Position.y, (-0.001f));
		_list.item.mesh.Update();
		// v3Position is all zeros here, so _zHeight is 0 and zHeight always returns 0.
		_zHeight = v3Position.z;
	}

	/// called before the last Update() call, right before the object is destroyed.
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}

	private void onScreenChanged(float width, float height)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
        _list.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

    private void onTransparencyChanged(float transparency)
    {
        _list.item.transparency = _baseItem.item.transparency = transparency;
    }

    public syvelinIGui3dListProController list {get { return _list; } }
    public syvelinIGui3dItem item {get { return _baseItem.item; } }
	public syvelinIGui3dMeshText text {get { return _baseItem.text; } }
	public float zHeight { get { return _zHeight; } }

	private void update_presentation()
	{
        // Reset on each pass so the first row is always colored A; for example, three rows get A,
        // B, A.
        bkgColorA = true;
        _list.item.size = _baseItem.item.size;
		// Keeps the list one 0.001 step in front of the base item's current local z.
		_list.item.transform.localPosition = new Vector3(0, 0, (_baseItem.item.transform.localPosition.z - 0.001f));

        foreach (syvelinIGui3dBaseController item in _list.children)
		{
            // Each row takes the list's full width and one row height from msUtility.
            item.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0f));
            if (bkgColorA)
            {
                item.item.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorA;
            }
            else
            {
                item.item.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorB;
            }
            bkgColorA = !bkgColorA;
        }

        // Reorder runs after the rows are resized and before Update, so the layout uses the new
        // row sizes.
        _list.Reorder(true);
		_list.Update();
	}

    public void AddEditRow(syvelinIGui3dBaseController item)
    {
		if (_list != null)
		{
			_list.AddItem(item);
		}
        update_presentation();
    }

	private void addNewFoundEveFromAutoSearch(string foundEve)
	{
        foreach (syvelinIGui3dBaseController item in _list.children)
        {
            syvelinIGui3dEveCustomRowProController oItem = item as syvelinIGui3dEveCustomRowProController;
            if (oItem != null)
            {
                if (oItem.isAutoSearchRow == true)
                {
                    for (int i = 0; i < oItem.dropDown.countItems; i++)
                    {
                        // The comparison ignores case through ToUpper. A match returns from the
                        // whole method, so auto-search rows later in the list are not visited
                        // either.
                        if(oItem.dropDown.GetItem(i).name.ToUpper() == foundEve.ToUpper())
                        {
                            return;
                        }
					}
                   
					oItem.dropDown.AddItem(foundEve);
                    // The label shows the count after adding. For example, a third distinct
                    // address shows "3" followed by the translated " server found".
                    oItem.dropDown.text.text = oItem.dropDown.countItems + msUtility.Translate(" server found");
                    oItem.dropDown.text.Update();
					oItem.Update();
                }
                
            }
        }
    }
	
	private syvelinIGui3dListProController _list;
	private float _zHeight;
	private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
    private bool bkgColorA = true;
    private syvelinIGui3dEveEditLoginProAutoSearchEvent _onFoundNewEve;
}
