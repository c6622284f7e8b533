using UnityEngine;

/// <summary>
/// The web pages of the Eve-classic program: a component of eve_model, handed to every
/// webMVController (eve_model.GetComponent&lt;WebPageManager&gt;()).
/// </summary>
public class WebPageManager : MonoBehaviour
{
}
