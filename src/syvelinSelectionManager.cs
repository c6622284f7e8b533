using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// Picks the GUI item under the pointer and tells it what happens: it sits on the GUI camera,
/// casts the pointer's ray through that camera and the registered viewports (deepest camera
/// first, each with its culling mask) against the items' BoxColliders, and sends Down, Move and
/// Up (and Focus / LostFocus) to the syvelinSelectable of the item that was pressed.
public class syvelinSelectionManager : MonoBehaviour
{
	public enum EState
	{
		None,
		Down,
		Move,
		Up,
		Focus,
		LostFocus,
	}

	public class SelectionData
	{
		public syvelinSelectionManager selectionManager;
		public Camera camera;
		public EState eState;
		public GameObject objectSelected;
		public GameObject objectOver;
		public Vector2 position;
	}

	Camera m_camera;
	List<Camera> m_viewports = new List<Camera>();
	bool m_pressed = false;
	GameObject m_selected = null;
	GameObject m_focused = null;
	Camera m_selectedCamera = null;
	RaycastHit m_hitInfo;
	syvelinOnSelectionManageHitCallBack m_onHitCallback = null;

	public RaycastHit syvelinHitInfo { get { return m_hitInfo; } }
	public syvelinOnSelectionManageHitCallBack onHitCallback { get { return m_onHitCallback; } set { m_onHitCallback = value; } }

	void Awake()
	{
		useGUILayout = false;
		m_camera = GetComponent<Camera>();
	}

	void Update()
	{
		syvelinDispacthStatus(syvelinHIDManager.touchCount, syvelinHIDManager.phase, syvelinHIDManager.position);
	}

	public void syvelinRegisterViewport(Camera oCamera)
	{
		if (oCamera != null && !m_viewports.Contains(oCamera))
		{
			m_viewports.Add(oCamera);
		}
	}

	public void syvelinUnRegisterViewport(Camera oCamera)
	{
		m_viewports.Remove(oCamera);
	}

	/// One pointer state: touchCount > 0 while pressed. A change from released to pressed is a
	/// Down on the item under the point, a change back is an Up; while pressed each call is a Move.
	public void syvelinDispacthStatus(int touchCount, TouchPhase phase, Vector2 position)
	{
		Camera oCamera;
		GameObject oOver = pick(position, out oCamera);
		bool bPressed = touchCount > 0;

		if (bPressed && !m_pressed)
		{
			m_pressed = true;
			m_selected = oOver;
			m_selectedCamera = oCamera;
			if (m_focused != oOver)
			{
				if (m_focused != null)
				{
					notify(m_focused, EState.LostFocus, oOver, oCamera, position);
				}
				m_focused = oOver;
				if (oOver != null)
				{
					notify(oOver, EState.Focus, oOver, oCamera, position);
				}
			}
			if (oOver != null)
			{
				notify(oOver, EState.Down, oOver, oCamera, position);
			}
		}
		else if (bPressed && m_pressed)
		{
			if (m_selected != null)
			{
				notify(m_selected, EState.Move, oOver, m_selectedCamera, position);
			}
		}
		else if (!bPressed && m_pressed)
		{
			m_pressed = false;
			GameObject oSelected = m_selected;
			m_selected = null;
			if (oSelected != null)
			{
				notify(oSelected, EState.Up, oOver, m_selectedCamera, position);
			}
		}
	}

	/// The selectable object under the screen point, through the deepest camera that hits one.
	GameObject pick(Vector2 position, out Camera oHitCamera)
	{
		oHitCamera = null;
		// the viewports (crop cameras over the GUI, the latest first) before the GUI camera at the
		// same depth
		List<Camera> cameras = new List<Camera>();
		for (int i = m_viewports.Count - 1; i >= 0; i--)
		{
			Camera c = m_viewports[i];
			if (c != null && c != m_camera && !cameras.Contains(c)) cameras.Add(c);
		}
		if (m_camera != null) cameras.Add(m_camera);
		cameras.RemoveAll(c => c == null || !c.isActiveAndEnabled || !c.pixelRect.Contains(position));
		cameras = cameras.OrderByDescending(c => c.depth).ToList();

		foreach (Camera c in cameras)
		{
			RaycastHit hit;
			if (Physics.Raycast(c.ScreenPointToRay(position), out hit, c.farClipPlane, c.cullingMask))
			{
				m_hitInfo = hit;
				if (m_onHitCallback != null)
				{
					m_onHitCallback(hit);
				}
				oHitCamera = c;
				syvelinSelectable oSelectable = syvelinSelectable.Find(hit.collider.gameObject);
				return oSelectable == null ? null : oSelectable.gameObject;
			}
		}
		return null;
	}

	void notify(GameObject oTarget, EState eState, GameObject oOver, Camera oCamera, Vector2 position)
	{
		syvelinSelectable oSelectable = oTarget == null ? null : oTarget.GetComponent<syvelinSelectable>();
		SelectionData oData = new SelectionData();
		oData.selectionManager = this;
		oData.camera = oCamera != null ? oCamera : m_camera;
		oData.eState = eState;
		oData.objectSelected = oTarget;
		oData.objectOver = oOver;
		oData.position = position;
		syvelinSelectionCallbacks.Broadcast(oData);
		if (oSelectable != null)
		{
			oSelectable.Notify(oData);
		}
	}
}
