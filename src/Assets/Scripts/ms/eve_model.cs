using System.Collections;
using syvelin.Unity;
using UnityEngine;

/// <summary>
/// The host of the Eve-classic program (msSceneController): the scene's textures and the home
/// button that blinks while the program is in a mode other than Normal (msUtility.SetHomeState).
/// </summary>
public class eve_model : MonoBehaviour
{
	private ResourcesManager m_resources = new ResourcesManager();
	private Color m_homeButtonColorA = Color.white;
	private Color m_homeButtonColorB = Color.white;
	private syvelinIGui3dImageProController m_homeButton = null;
	private IEnumerator m_homeBlink = null;

	public ResourcesManager Resources { get { return m_resources; } }
	public Color homeButtonColorA { get { return m_homeButtonColorA; } set { m_homeButtonColorA = value; } }
	public Color homeButtonColorB { get { return m_homeButtonColorB; } set { m_homeButtonColorB = value; } }
	public syvelinIGui3dImageProController homeButton { get { return m_homeButton; } set { m_homeButton = value; } }

	void Awake()
	{
		useGUILayout = false;
		msUtility.eve_model = this;
	}

	void OnDestroy()
	{
		m_resources.DestroyAllResources();
		if (msUtility.eve_model == this)
			msUtility.eve_model = null;
	}

	/// <summary>
	/// bBlink: the home button fades from homeButtonColorA to homeButtonColorB and back, one way
	/// in fSeconds; else it stops blinking and shows homeButtonColorA.
	/// </summary>
	public void coManagerHomeButton(bool bBlink, float fSeconds)
	{
		if (m_homeBlink != null)
		{
			StopCoroutine(m_homeBlink);
			m_homeBlink = null;
		}
		if (bBlink)
		{
			m_homeBlink = co_home_blink(fSeconds);
			StartCoroutine(m_homeBlink);
		}
		else if (m_homeButton != null)
		{
			m_homeButton.imageColor = m_homeButtonColorA;
		}
	}

	private IEnumerator co_home_blink(float fSeconds)
	{
		float t = 0.0f;
		while (true)
		{
			t += Time.deltaTime / fSeconds;
			if (m_homeButton != null)
				m_homeButton.imageColor = Color.Lerp(m_homeButtonColorA, m_homeButtonColorB, Mathf.PingPong(t, 1.0f));
			yield return null;
		}
	}
}
