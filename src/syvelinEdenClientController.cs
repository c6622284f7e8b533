/*
 * Wraps a DriverEve connection together with a small rounded, non-interactive button that serves
 * as its on-screen indicator. Init must run before LoginStart or LoginStop, because it creates
 * both the view and the driver, and until then m_driver is null. The size and init colour are read
 * only inside Init, so changing them afterwards does not restyle an indicator that already exists.
 */
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinEdenClientController : syvelinIEdenClientController
{
    private DriverEve m_driver = null;
    private syvelinIGui3dButtonController m_view = null;

    private PtrEdenClientControllerOnResolveIP m_onResolveIP;
    private string m_strBeginAddress = string.Empty;
    private string m_logPrefix = string.Empty;
    /// <summary>
    /// Default indicator size in world units. The zero z gives a flat quad.
    /// </summary>
    private Vector3 m_size = new Vector3(0.05f, 0.05f, 0f);
    private Color m_colorInit = new Color(1f, 0.5f, 0f, 0.5f);
    private Color m_colorDownload = new Color(1f, 0.5f, 0f, 0.5f);
    private Color m_colorError = new Color(1f, 0f, 0f, 0.5f);
    private Color m_colorOk = new Color(0f, 1f, 0f, 0.1f);

    #region Properties

    public DriverEve driver
    {
        get { return m_driver; }
    }

    public string beginAddress
    {
        get { return m_strBeginAddress; }
        set { m_strBeginAddress = value; }
    }

    public string logPrefix
    {
        get { return m_logPrefix; }
        set { m_logPrefix = value; }
    }

    public syvelinIGui3dButtonController view
    {
        get { return m_view; }
    }

    public Vector3 size
    {
        get { return m_size; }
        set { m_size = value; }
    }

    public Color colorInit
    {
        get { return m_colorInit; }
        set { m_colorInit = value; }
    }

    public Color colorDownload
    {
        get { return m_colorDownload; }
        set { m_colorDownload = value; }
    }

    public Color colorError
    {
        get { return m_colorError; }
        set { m_colorError = value; }
    }

    public Color colorOk
    {
        get { return m_colorOk; }
        set { m_colorOk = value; }
    }

    #endregion Properties

    /// <summary>
    /// The connection name is assigned before Start so the session carries it from the beginning.
    /// LoginStop stops the driver first and only then clears the name.
    /// </summary>
    public void LoginStart(string strHost = "demo.example", ushort usPort = 18000, string strUserName = "demo", string strPassword = "<password>", string strName = "")
    {
        m_driver.connectionName = strName;
        m_driver.Start(strHost, usPort, strUserName, strPassword);
    }

    public void LoginStop()
    {
        m_driver.Stop();
        m_driver.connectionName = string.Empty;
    }

    public PtrEdenClientControllerOnResolveIP onResolveIP
    {
        get { return m_onResolveIP; }
        set { m_onResolveIP = value; }
    }

    /// <summary>
    /// Builds the indicator under oParent, then creates the driver. The mesh is rebuilt by Update
    /// after its corner settings change, and the text is rebuilt by its own Update after font,
    /// anchor and content are set.
    /// </summary>
    public void Init(Transform oParent)
    {
        m_view = syvelinGui3dSystem.Create3dButton().syvelinController;
        m_view.item.transform.parent = oParent;
        m_view.item.gameObject.name = "syvelinEdenClientView";
        m_view.item.isInteractive = false;
        m_view.item.size = m_size;
        m_view.item.mesh.cornerResolution = 10;
        m_view.item.mesh.cornerRadius = 0.025f;
        // Every corner is rounded except bottom-right, the corner the view is pinned to by the
        // screen-change handler below.
        m_view.item.mesh.cornerMask = syvelin.RectCorners.TopLeft | syvelin.RectCorners.TopRight | syvelin.RectCorners.BottomLeft;
        m_view.item.mesh.Update();

        // Nothing in Init aligns the view itself. It is moved to the bottom-right corner only when
        // this callback fires, and again on every later screen change.
        m_view.item.onScreenChangedCallback += (w, h) =>
        {
            m_view.item.AlignToScreen(syvelinAlignUtility.EMode.BottomRight);
        };

        m_view.item.mesh.color = m_colorInit;
        // The text uses 70% of the system font size, so it fits inside the small indicator.
        m_view.text.fontSize = syvelinGui3dSystem.fontSize * 0.7f;
        m_view.text.anchor = TextAnchor.MiddleCenter;
        m_view.text.text = string.Empty;
        m_view.text.Update();

        // The driver is created only after the view is fully set up.
        m_driver = new DriverEve(true, true);
    }
}
