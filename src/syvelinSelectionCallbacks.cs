using UnityEngine;

/// Turns the selection events of one GUI object into down, up, click, lost click, long down,
/// move, drag and focus callbacks. A click is an up over the object (or one of its children)
/// after a down on it, unless a long down fired or, with lostClickIfDragged, the pointer was
/// dragged out of the pixel tolerance; otherwise the up is a lost click.
/// Callbacks made without an owner are broadcast callbacks: the selection manager hands them the
/// selection events of every object, but for the moves of a press that an object's own move
/// callback holds (a slider being dragged).
public class syvelinSelectionCallbacks
{
	static readonly System.Collections.Generic.List<System.WeakReference<syvelinSelectionCallbacks>> s_broadcast = new System.Collections.Generic.List<System.WeakReference<syvelinSelectionCallbacks>>();
	static bool s_held = false;

	public delegate void syvelinOnDownCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnUpCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnClickedCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnLostClickCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnLongDownCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnMoveCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnDragCallback(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnFocusCallback(syvelinSelectionManager.SelectionData oData);

	GameObject m_owner;
	bool m_enableLongDown;
	bool m_lostClickIfDragged = false;
	float m_downThresholdTime = 0.5f;

	bool m_down = false;
	bool m_dragging = false;
	bool m_longDown = false;
	float m_downTime = 0f;
	syvelinPixelTolerance m_tolerance = new syvelinPixelTolerance();

	public syvelinOnDownCallback onDownCallback { get; set; }
	public syvelinOnUpCallback onUpCallback { get; set; }
	public syvelinOnClickedCallback onClickedCallback { get; set; }
	public syvelinOnLostClickCallback onLostClickCallback { get; set; }
	public syvelinOnLongDownCallback onLongDownCallback { get; set; }
	public syvelinOnMoveCallback onMoveCallback { get; set; }
	public syvelinOnDragCallback onDragStartCallback { get; set; }
	public syvelinOnDragCallback onDragCallback { get; set; }
	public syvelinOnDragCallback onDragEndCallback { get; set; }
	public syvelinOnFocusCallback onFocusCallback { get; set; }
	public syvelinOnFocusCallback onLostFocusCallback { get; set; }

	public bool enableLongDown { get { return m_enableLongDown; } set { m_enableLongDown = value; } }
	public bool lostClickIfDragged { get { return m_lostClickIfDragged; } set { m_lostClickIfDragged = value; } }
	public float downThresholdTime { get { return m_downThresholdTime; } set { m_downThresholdTime = value; } }

	public syvelinSelectionCallbacks(GameObject oOwner, bool bEnableLongDown)
	{
		m_owner = oOwner;
		m_enableLongDown = bEnableLongDown;
		if (oOwner == null)
		{
			s_broadcast.Add(new System.WeakReference<syvelinSelectionCallbacks>(this));
		}
	}

	/// Hands one selection event to every broadcast callbacks still alive.
	public static void Broadcast(syvelinSelectionManager.SelectionData oData)
	{
		syvelinSelectionCallbacks oCallbacks;
		if (oData.eState == syvelinSelectionManager.EState.Down) s_held = false;
		if (s_held && oData.eState == syvelinSelectionManager.EState.Move) return;
		s_broadcast.RemoveAll(w => !w.TryGetTarget(out oCallbacks));
		foreach (System.WeakReference<syvelinSelectionCallbacks> w in s_broadcast.ToArray())
		{
			if (w.TryGetTarget(out oCallbacks))
			{
				oCallbacks.Parse(oData, oData.objectSelected);
			}
		}
	}

	/// One selection event; oObj is the object the event counts for (the owner when null).
	public void Parse(syvelinSelectionManager.SelectionData oData, GameObject oObj)
	{
		GameObject oSelf = oObj != null ? oObj : m_owner;
		switch (oData.eState)
		{
		case syvelinSelectionManager.EState.Down:
			m_down = true;
			m_dragging = false;
			m_longDown = false;
			m_downTime = Time.time;
			m_tolerance.Init(oData.position);
			if (m_owner != null && onMoveCallback != null) s_held = true;
			if (onDownCallback != null) onDownCallback(oData);
			break;

		case syvelinSelectionManager.EState.Move:
			if (!m_down) break;
			m_tolerance.Update(oData.position);
			if (onMoveCallback != null) onMoveCallback(oData);
			if (!m_dragging && m_tolerance.toleranceExit != 0)
			{
				m_dragging = true;
				if (onDragStartCallback != null) onDragStartCallback(oData);
			}
			if (m_dragging)
			{
				if (onDragCallback != null) onDragCallback(oData);
			}
			else if (m_enableLongDown && !m_longDown && Time.time - m_downTime >= m_downThresholdTime)
			{
				m_longDown = true;
				if (onLongDownCallback != null) onLongDownCallback(oData);
			}
			break;

		case syvelinSelectionManager.EState.Up:
			if (!m_down) break;
			m_down = false;
			if (onUpCallback != null) onUpCallback(oData);
			if (m_dragging && onDragEndCallback != null) onDragEndCallback(oData);
			if (is_over(oData.objectOver, oSelf) && !m_longDown && !(m_dragging && m_lostClickIfDragged))
			{
				if (onClickedCallback != null) onClickedCallback(oData);
			}
			else if (onLostClickCallback != null)
			{
				onLostClickCallback(oData);
			}
			break;

		case syvelinSelectionManager.EState.Focus:
			if (onFocusCallback != null) onFocusCallback(oData);
			break;

		case syvelinSelectionManager.EState.LostFocus:
			if (onLostFocusCallback != null) onLostFocusCallback(oData);
			break;
		}
	}

	static bool is_over(GameObject oOver, GameObject oSelf)
	{
		for (Transform t = oOver == null ? null : oOver.transform; t != null; t = t.parent)
		{
			if (t.gameObject == oSelf) return true;
		}
		return false;
	}
}
