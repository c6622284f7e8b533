using UnityEngine;

/// Tells whether a pointer left the box of pixels around the point where it started: the bits of
/// toleranceExit say on which axis (1 horizontal, 2 vertical); it stays set until the next Init.
public class syvelinPixelTolerance
{
	Vector2 m_origin = Vector2.zero;
	Vector2 m_range = syvelin.Unity.Gui.System.pixelTollerance;
	int m_toleranceExit = 0;

	public Vector2 pixelToleranceRange { get { return m_range; } set { m_range = value; } }
	public int toleranceExit { get { return m_toleranceExit; } }

	public void Init(Vector2 position)
	{
		m_origin = position;
		m_toleranceExit = 0;
	}

	public void Update(Vector2 position)
	{
		if (Mathf.Abs(position.x - m_origin.x) > m_range.x) m_toleranceExit |= 1;
		if (Mathf.Abs(position.y - m_origin.y) > m_range.y) m_toleranceExit |= 2;
	}
}
