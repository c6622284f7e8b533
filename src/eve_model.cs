using System.Collections;
using syvelin;
using syvelin.Unity;
using static syvelin.Storage.Data;
using UnityEngine;
using GuiSystem = syvelin.Unity.Gui.System;

/// <summary>
/// The start of the Eve-classic program: the Eve login over the saved accounts (the PIN pad first
/// when PlayerPrefs `pinActive`/`pin` ask for it; a single favourite connects by itself), and on
/// scene ready the plant through msSceneController; Logout returns to the login.
/// It hosts the scene's textures, the home button that blinks while the program is in a mode other
/// than Normal (msUtility.SetHomeState), the edit-mode picker and the logout icon.
/// </summary>
public class eve_model : MonoBehaviour
{
	private ResourcesManager m_resources = new ResourcesManager();
	private Color m_homeButtonColorA = Color.white;
	private Color m_homeButtonColorB = Color.white;
	private syvelinIGui3dImageProController m_homeButton = null;
	private IEnumerator m_homeBlink = null;
	private IEveClientController m_eve;
	private msSceneController m_scene = null;
	private syvelinAccounts m_accounts = new syvelinAccounts();
	private syvelinIGui3dEveIconProController m_logoutIcon = null;
	private syvelinIGui3dEveEditModeProController m_editMode = null;
	private syvelinIGui3dEveLoginProController m_login = null;
	private syvelinIGui3dEveLoginLoaderProController m_loginLoader = null;
	private syvelinIGui3dEvePinButtonMatrixProController m_pin = null;
	private msNotificationManager m_notifications = new msNotificationManager();

	public ResourcesManager Resources { get { return m_resources; } }
	public Color homeButtonColorA { get { return m_homeButtonColorA; } set { m_homeButtonColorA = value; } }
	public Color homeButtonColorB { get { return m_homeButtonColorB; } set { m_homeButtonColorB = value; } }
	public syvelinIGui3dImageProController homeButton { get { return m_homeButton; } set { m_homeButton = value; } }

	void Awake()
	{
		useGUILayout = false;
		msUtility.eve_model = this;
		try
		{
			Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
			Setting.Create();

			GuiSystem.Init(this, 60, false, syvelinEGui3dSkinPro.Eve);

			gameObject.AddComponent<MediaStreamManager>();
			gameObject.AddComponent<WebPageManager>();

			m_eve = gameObject.AddComponent<EveClient>().syvelinController;
			m_eve.syncDb = true;
			m_eve.onErrorCallback += onError;
			m_eve.onInfoCallback += onInfo;
			m_eve.onSceneLoadingCallback += onSceneLoading;
			m_eve.onSceneReadyCallback += onSceneReady;
			msUtility.eveController = m_eve;
		}
		catch (System.Exception ex)
		{
			syvelin.Console.WriteLine(ex);
		}
	}

	void Start()
	{
		m_notifications.Init(this);
		CreateLogin();
	}

	/// <summary>
	/// Shows the Eve login over the saved accounts (the default one on a first start), with its loader.
	/// </summary>
	public void CreateLogin()
	{
		m_login = msFactory.CreateEveLogin();
		m_login.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
		m_login.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		m_login.item.onScreenChangedCallback += (float w, float h) =>
		{
			m_login.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
			m_login.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		};

		if (m_loginLoader == null)
		{
			m_loginLoader = msFactory.CreateLoginLoader("_loginLoader");
			m_loginLoader.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(0.0f) * 0.6f);
			m_loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
			m_loginLoader.item.transform.localPosition = new Vector3(m_loginLoader.item.transform.localPosition.x, m_loginLoader.item.transform.localPosition.y, -99);
			m_loginLoader.item.layer = GuiSystem.mainGuiNoBlurLayerID;
		}
		m_loginLoader.item.isActive = false;

		m_login.onEnterInEditMode = (sender, data) =>
		{
			m_eve.Stop();
			m_loginLoader.Slider.SetValue(0);
			m_loginLoader.setInfo(string.Empty);
			m_loginLoader.item.isActive = false;
		};
		m_login.onConnectLoginCallback = (sender, data) => connect(data.host, data.username, data.password, data.name);
		m_login.onEditSetting = (sender) =>
		{
			msUtility.showGfxMessage("Restart the application to apply new settings", msUtility.EMessaggeBoxLogType.Normal, null);
		};

		m_accounts.LoadStorage();
		if (m_accounts.accounts.Count == 0)
		{
			foreach (syvelinIAccount account in m_accounts.defaultAccount)
				m_accounts.AddStorage(account);
		}

		if (!open_pin() && m_accounts.favoriteAccounts.Count == 1)
			connect_favorite();
	}

	// the PIN pad over the login when PlayerPrefs ask for it; the right PIN connects the single favourite
	private bool open_pin()
	{
		string pin = PlayerPrefs.GetString("pin", string.Empty);
		if (PlayerPrefs.GetInt("pinActive", 0) != 1 || pin == string.Empty)
			return false;

		m_pin = msFactory.CreatePin("_pin");
		m_pin.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
		m_pin.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		m_pin.item.transform.localPosition = new Vector3(m_pin.item.transform.localPosition.x, m_pin.item.transform.localPosition.y, -0.06f);
		m_pin.onCorrectInsertPin += sender =>
		{
			Destroy(m_pin.item.gameObject);
			m_pin = null;
			if (m_accounts.favoriteAccounts.Count == 1)
				connect_favorite();
		};
		m_pin.setPin(pin);
		return true;
	}

	private void connect_favorite()
	{
		syvelinIAccount account = m_accounts.favoriteAccounts[0];
		connect(account.host, account.user, account.password, account.name);
	}

	private void connect(string host, string user, string password, string name)
	{
		m_eve.Stop();
		m_loginLoader.Slider.filledAreaColor = GuiSystem.skin.eveFeedbackColor;
		m_loginLoader.Slider.SetValue(100);
		m_loginLoader.setInfo("Loading ...");
		m_loginLoader.item.isActive = true;
		m_eve.Start(host, 18000, user, password, name);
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

	/// <summary>
	/// Closes the plant and the connection.
	/// </summary>
	public void Logout()
	{
		HideLogoutIcon();
		msUtility.editMode = EEditMode.Normal;
		if (m_scene != null)
		{
			msUtility.onChangeEditMode -= m_scene.SetMode;
			m_scene.Clean();
			m_scene = null;
		}
		m_homeButton = null;
		m_eve.Stop();
		CreateLogin();
	}

	/// <summary>
	/// Shows the picker of the modes (Timer, Z-Wave, Info, EditUI); the one picked becomes msUtility.editMode.
	/// </summary>
	public void CreateEditMode()
	{
		m_editMode = msFactory.CreateEditMode();
		m_editMode.item.name = "editMode";
		m_editMode.item.transform.localPosition = new Vector3(m_editMode.item.transform.localPosition.x, m_editMode.item.transform.localPosition.y, -0.05f);
		m_editMode.setOptions(IconModel.OptionIcons);
		m_editMode.Update();
		m_editMode.onCloseCallback = delegate(syvelinIGui3dEveEditModeProController sender, EEditMode value)
		{
			Destroy(m_editMode.item.gameObject);
			m_editMode = null;
			msUtility.editMode = value;
			msUtility.SetHomeState(value);
		};
	}

	/// <summary>
	/// Shows the logout icon (top right), which logs out when clicked.
	/// </summary>
	public void ShowLogoutIcon()
	{
		if (m_logoutIcon == null)
		{
			Vector4 t = GuiSystem.skin.icons.Get("back_to");
			m_logoutIcon = msFactory.CreateIcon("logoutIcon", GuiSystem.skin.icons.texture, new Vector2(t.x, t.y), new Vector2(t.z, t.w), Color.white,
				GuiSystem.skin.iconsSelected.texture, new Vector2(t.x, t.y), new Vector2(t.z, t.w), Color.white, -1);
			m_logoutIcon.isLogoutIcon = true;
			m_logoutIcon.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f));
			m_logoutIcon.item.transform.localPosition = new Vector3(GuiSystem.mainCamera.worldViewMax.x - m_logoutIcon.item.size.x, GuiSystem.mainCamera.worldViewMax.y, -0.05f);
			m_logoutIcon.item.onScreenChangedCallback += delegate(float w, float h)
			{
				m_logoutIcon.item.transform.localPosition = new Vector3(GuiSystem.mainCamera.worldViewMax.x - m_logoutIcon.item.size.x, GuiSystem.mainCamera.worldViewMax.y, -0.05f);
			};
			m_logoutIcon.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
			{
				Logout();
			};
			m_logoutIcon.Update();
		}
		m_logoutIcon.item.isActive = true;
	}

	public void HideLogoutIcon()
	{
		if (m_logoutIcon != null)
			m_logoutIcon.item.isActive = false;
	}

	private void onError(IEveClientController sender, syvelin.Eden.TcpClient.EState eState, string strInfo)
	{
		syvelin.Console.WriteLine("Error:" + eState + " " + strInfo);
		m_loginLoader.setInfo(monitor_main.SetErrorOrInfoString(eState, sender.currentAddress));
		m_loginLoader.item.isActive = true;
	}

	private void onInfo(IEveClientController sender, syvelin.Eden.TcpClient.EState eState, string strInfo)
	{
		m_loginLoader.setInfo(monitor_main.SetErrorOrInfoString(eState, sender.currentAddress));
	}

	private void onSceneLoading(IEveClientController sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDownload)
	{
		m_loginLoader.setInfo("Loading ...");
		m_loginLoader.item.isActive = true;
		m_loginLoader.Slider.filledAreaColor = GuiSystem.skin.eveSelectionColor;
		m_loginLoader.Slider.SetValue(iDownload.percentage);
	}

	// the scene database is ready: its images become textures, the plant is shown and its values are read
	private void onSceneReady(IEveClientController sender)
	{
		try
		{
			if (m_scene != null)
			{
				msUtility.onChangeEditMode -= m_scene.SetMode;
				m_scene.Clean();
			}
			if (m_login != null)
			{
				Destroy(m_login.item.gameObject);
				m_login = null;
			}
			m_loginLoader.item.isActive = false;

			// the modes the scene offers: Timer with its week timers, and UI editing
			msUtility.timers = new System.Collections.Generic.List<string>(sender.scene.timers.GetAllTimersWeekNames());
			msUtility.isTimed = msUtility.timers.Count > 0;
			msUtility.isUIEditable = true;

			m_resources.DestroyAllResources();
			foreach (var kvp in sender.scene.images)
			{
				if (kvp.Value.data != null)
					m_resources.CreateTexture2D(kvp.Value.id, kvp.Value.data);
				if (kvp.Value.dataSelected != null)
					m_resources.CreateTexture2D(kvp.Value.id + "_selected", kvp.Value.dataSelected);
			}

			m_scene = new msSceneController();
			m_scene.eve_model = this;
			m_scene.EveController = sender;
			msUtility.onChangeEditMode += m_scene.SetMode;
			m_scene.onClickedCallback = (node, isUserClick, isGoToCallback, usePassword, x, y) => m_scene.PopulateList(node, m_resources, sender.scene.isGuiMapStyle, isGoToCallback, x, y);
			m_scene.PopulateList(sender.scene, m_resources, sender.scene.isGuiMapStyle, false);
			if (m_scene.MapNavigator != null)
				m_homeButton = m_scene.MapNavigator.homeButton;
			m_scene.RefreshParameters();
			m_notifications.SendInfoToJalrovex(sender);
		}
		catch (System.Exception ex)
		{
			syvelin.Console.WriteLine(ex);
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
