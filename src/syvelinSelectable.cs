using UnityEngine;

/// Makes a GUI object selectable by the syvelinSelectionManager: the selection events of the
/// object go to onSelectionCallBack and, with parentNotify, also to the nearest selectable parent
/// through its onChildrenNotify.
public class syvelinSelectable : MonoBehaviour
{
	public delegate void syvelinOnChildrenNotify(syvelinSelectionManager.SelectionData oData);

	bool m_parentNotify = false;
	syvelinOnSelectionManageCallBack m_onSelectionCallBack = null;
	syvelinOnChildrenNotify m_onChildrenNotify = null;

	public bool parentNotify { get { return m_parentNotify; } set { m_parentNotify = value; } }
	public syvelinOnSelectionManageCallBack onSelectionCallBack { get { return m_onSelectionCallBack; } set { m_onSelectionCallBack = value; } }
	public syvelinOnChildrenNotify onChildrenNotify { get { return m_onChildrenNotify; } set { m_onChildrenNotify = value; } }

	void Awake()
	{
		useGUILayout = false;
	}

	/// The nearest enabled selectable on the object or above it.
	public static syvelinSelectable Find(GameObject oObj)
	{
		for (Transform t = oObj == null ? null : oObj.transform; t != null; t = t.parent)
		{
			syvelinSelectable oSelectable = t.GetComponent<syvelinSelectable>();
			if (oSelectable != null && oSelectable.enabled)
			{
				return oSelectable;
			}
		}
		return null;
	}

	public void Notify(syvelinSelectionManager.SelectionData oData)
	{
		if (m_onSelectionCallBack != null)
		{
			m_onSelectionCallBack(oData);
		}
		if (m_parentNotify)
		{
			syvelinSelectable oParent = transform.parent == null ? null : Find(transform.parent.gameObject);
			if (oParent != null && oParent.m_onChildrenNotify != null)
			{
				oParent.m_onChildrenNotify(oData);
			}
		}
	}
}
