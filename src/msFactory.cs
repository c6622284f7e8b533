/*
 * Builds the app's 3D GUI widgets. Awake points the settings store at a file in the user-data
 * directory and creates it, initializes the syvelin GUI system with layer mask 1, then builds a
 * remote-player panel; OnDestroy calls Term on the same system. Most static Create methods follow
 * one recipe: get a GameObject, add a widget component, take its syvelinController, size the item
 * from the main camera's world view width and either msUtility.CalculateHeightRow or
 * msScreen.AppHeight, put it on the main layer, align it, call Update and name it. They read the
 * GUI system's static mainCamera, mainLayerID and skin, and Awake calls Init before its own first
 * factory call. A few private instance methods build demo widgets, and createTestChart turns two
 * chart models into drawn strings.
 */
using System;
using UnityEngine;
using syvelin;
using syvelin.Unity.Gui;
using System.Collections.Generic;
using Assets.ms.Models.Chart.ChartModel;
using Assets.ms.Extension;
using Assets.ms.Models.Chart;
/// <summary>
/// Derives from MonoBehaviour so Unity calls Awake and OnDestroy on the scene object it is attached
/// to. The static factories need no instance of this class and can be called from any code. Callers
/// get back the controller interface, not the component, and reach the GameObject through
/// controller.item.
/// </summary>
public class msFactory : MonoBehaviour 
{
	/// <summary>
	/// Runs once when Unity loads the component. The order matters: pathDb is assigned before
	/// Setting.Create, and Init runs before CreateRemotePlayer, which reads mainCamera and
	/// mainLayerID from the GUI system. Any exception stops the remaining steps, is logged, and is
	/// not rethrown.
	/// </summary>
	void Awake()
	{
		try
		{
			// Bit mask handed to the GUI system's Init; built up with OR below rather than
			// assigned directly.
			Int32 Layer;

			// Settings
			syvelin.Storage.Data.Setting.pathDb=syvelin.Globals.DirectoryUserData+syvelin.Globals.DirectorySeparatorChar+"setting.eden";
			syvelin.Storage.Data.Setting.Create();

			Layer=0;
			// Starting from 0 and OR-ing in 1 leaves Layer equal to 1, so only bit 0 of the mask
			// is set. Further bits can be added with more |= lines before Init.
			Layer|=1;

			// Passes this component, the value 60, false, the Eve skin and the mask of 1 to the
			// GUI system. The factories below read mainCamera, mainLayerID and skin from this same
			// static system.
			syvelin.Unity.Gui.System.Init(this,60,false,syvelinEGui3dSkinPro.Eve,Layer);

			// The one widget built at startup. Its returned controller is not kept here; the panel
			// stays reachable through the GameObject named "_remotePlayer".
			CreateRemotePlayer("_remotePlayer");
		}
		catch (Exception e)
		{
			// Logs the exception object through the syvelin console; Awake then returns normally,
			// so a failure in settings or Init leaves the GUI half set up without stopping the
			// app.
			syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Counterpart of Awake: Term is called when Unity destroys this component, and any exception
	/// it throws is logged the same way instead of propagating.
	/// </summary>
	void OnDestroy()
	{
		try
		{
			syvelin.Unity.Gui.System.Term();
		}
		catch (Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}


	/// <summary>
	/// Demo widget: a MyItem row labelled "Eve Row" of fixed size 1.5 by 0.15 world units,
	/// draggable, on the main layer and centred on screen. Unlike the static factories it sets no
	/// name and calls no Update.
	/// </summary>
	void create_myitem()
	{
		GameObject o=syvelin.Unity.Gui.System.CreateObject();
		MyItem r=o.AddComponent<MyItem>();
		IMyItemController c=r.syvelinController;

		c.label="Eve Row";
		// Lets the user drag the row around after creation.
		c.item.isDraggable=true;
		// Fixed world-unit size, not derived from row height or camera width, so it does not scale
		// with screen size the way the factory widgets do.
		c.item.size=new Vector3
			(1.5f,
				0.15f,
				0);

		// Layer is assigned before alignment, the same order the factories use.
		c.item.layer=syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
	}


	/// <summary>
	/// Builds a centred popup and fills its vertical scrolling list with 30 rows: ten pulse rows,
	/// ten lock rows, ten slider rows. Each row is resized to the popup's width, reskinned with the
	/// skin's Eve background texture and colour B, and updated before being added. The popup
	/// controller itself is not returned.
	/// </summary>
	public void createPopUpListClassic()
	{
		syvelinIGui3dEvePopUpProController p=CreatePopUp();
		// Setting oneItem to false leaves the popup configured for more than one item, matching
		// the thirty rows added below.
		p.oneItem=false;
		// Vertical scrolling, since thirty rows of one row height each will usually exceed the
		// popup's AppHeight.
		p.list.scrollable=true;
		p.list.horizontal=false;

		// add pulse
		for (Int32 i=0;i<10;i++)
		{
			// Names are i.ToString(), so each of the three loops reuses "0" to "9" and the list
			// ends up with three items named "0", three named "1", and so on.
			syvelinIGui3dBaseController eItem=CreatePulse(i.ToString());
			// Overrides the width the factory chose (view width minus 0.75 row heights) with the
			// popup's own width. The two-argument Vector3 constructor sets z to 0.
			eItem.item.size=new Vector3
				(p.item.size.x,
				 msUtility.CalculateHeightRow());
			// Replaces the factory's default mesh look with the skin's Eve background texture and
			// colour B so all rows in the popup look alike.
			eItem.item.mesh.texture=syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			eItem.item.mesh.color=syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
			// Update applies the new size, texture and colour before the row is handed to the
			// list.
			eItem.Update();

			// add label        
			p.list.AddItem(eItem);
		}

		// add lock
		for (Int32 i=0;i<10;i++)
		{
			// Same treatment as the pulse loop; lock rows are built by CreateLock, which hides the
			// feedback bar.
			syvelinIGui3dBaseController eItem=CreateLock(i.ToString());
			eItem.item.size=new Vector3
				(p.item.size.x,
				 msUtility.CalculateHeightRow());
			eItem.item.mesh.texture=syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			eItem.item.mesh.color=syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
			eItem.Update();

			// add label        
			p.list.AddItem(eItem);
		}


		// add slider
		for (Int32 i=0;i<10;i++)
		{
			// Same treatment again for slider rows from CreateSlider.
			syvelinIGui3dBaseController eItem=CreateSlider(i.ToString());
			eItem.item.size=new Vector3
				(p.item.size.x,
				 msUtility.CalculateHeightRow());
			eItem.item.mesh.texture=syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			eItem.item.mesh.color=syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
			eItem.Update();

			// add label        
			p.list.AddItem(eItem);
		}
	}


	/// <summary>
	/// Button matrix one row tall and as wide as the camera's world view, on the main layer. It is
	/// updated but not aligned, so it stays wherever the GUI system's CreateObject places it.
	/// </summary>
	public static syvelinIGui3dEveButtonMatrixProController CreateButtonMatrix()
	{
		GameObject o=syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveButtonMatrixPro r=o.AddComponent<syvelinGui3dEveButtonMatrixPro>();
		syvelinIGui3dEveButtonMatrixProController c=r.syvelinController;

		c.item.size=new Vector3
			(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
			 msUtility.CalculateHeightRow(),
			 0);

		c.item.layer=syvelin.Unity.Gui.System.mainLayerID;
		c.Update();

		return c;
	}

	/// <summary>
	/// Unlike most factories this one builds its own GameObject under the given parent and uses the
	/// caller's layerID instead of the main layer. It adds a 1 by 1 by 0 BoxCollider, then the
	/// component, and sets only the layer: no size, alignment or Update, which are left to the
	/// caller.
	/// </summary>
	public static syvelinIGui3dEveRemoteControlButtonMatrixProController CreateButtonMatrixRemoteControl(Transform parent, int layerID)
	{
		GameObject oGui = new GameObject("syvelin.Unity.ButtonMatrixRemote");
		oGui.transform.parent = parent;

		BoxCollider oCollider = oGui.AddComponent<BoxCollider>();
		// Unit-size collider with zero depth; the component added next is configured after the
		// collider already exists on the object.
		oCollider.size = new Vector3(1, 1, 0);

		syvelinGui3dEveRemoteControlButtonMatrixPro oButtonMatrix = oGui.AddComponent<syvelinGui3dEveRemoteControlButtonMatrixPro>();

		oButtonMatrix.syvelinController.item.layer = layerID;

		return oButtonMatrix.syvelinController;
	}

	/// <summary>
	/// Test variant of the button matrix: builds its own GameObject with a unit BoxCollider, puts
	/// the component on the main layer, creates the matrix with 6 and 2, aligns it top-left and
	/// attaches a resize handle.
	/// </summary>
	public static syvelinIGui3dEveButtonMatrixProController CreateButtonMatrixTest()
	{
		GameObject oGui = new GameObject("syvelin.Unity.ButtonMatrix");
		oGui.transform.parent = oGui.transform;

		BoxCollider oCollider = oGui.AddComponent<BoxCollider>();
		oCollider.size = new Vector3(1, 1, 0);

		syvelinGui3dEveButtonMatrixPro oButtonMatrix = oGui.AddComponent<syvelinGui3dEveButtonMatrixPro>();

		oButtonMatrix.syvelinController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		// CreateMatrix runs before AlignToScreen, so the alignment works with the matrix as built.
		oButtonMatrix.syvelinController.CreateMatrix(6, 2);
		oButtonMatrix.syvelinController.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);

		// Attaches a 0.1 by 0.1 resize handle to the matrix; the handle's controller returned by
		// attactToResize is not kept here.
		attactToResize(oButtonMatrix.syvelinController);

		return oButtonMatrix.syvelinController;
	}

	/// <summary>
	/// Minimal factory: the main list gets only the main layer and the name "mainList". Size,
	/// alignment and Update are left to the caller.
	/// </summary>
	public static syvelinIGui3dEveMainListProController CreateMainList()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveMainListPro oMainList = oGui.AddComponent<syvelinGui3dEveMainListPro>();
		syvelinIGui3dEveMainListProController oController = oMainList.syvelinController;

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.name = "mainList";
		return oController;
	}

	/// <summary>
	/// Popup covering the camera's world view width and msScreen.AppHeight, centred, pushed
	/// slightly towards the camera and with its text cleared. Used by createPopUpListClassic, which
	/// then fills its list.
	/// </summary>
	public static syvelinIGui3dEvePopUpProController CreatePopUp()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEvePopUpPro oPopUp = oGui.AddComponent<syvelinGui3dEvePopUpPro>();
		syvelinIGui3dEvePopUpProController oController = oPopUp.syvelinController;
		// Two-argument Vector3, so the size's z is 0.
		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		// Keeps the x and y that AlignToScreen just computed and changes only the local z to
		// -0.001. Doing this before the alignment would leave it open to being reset by
		// AlignToScreen.
		oController.item.transform.localPosition=new Vector3(oController.item.transform.localPosition.x, oController.item.transform.localPosition.y, -.001f);

		// Text is cleared and its own Update called before the controller's Update, so the
		// controller refreshes with an empty text already in place.
		oController.text.text = String.Empty;
		oController.text.Update();

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Fills a list the size of the whole camera view with 256 buttons and records how long that
	/// took. The string the profiler returns becomes the list's title, then the list is reordered
	/// and updated once.
	/// </summary>
	public static syvelinIGui3dEveListProController CreateEveList()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveListPro oMainList = oGui.AddComponent<syvelinGui3dEveListPro>();
		syvelinIGui3dEveListProController oController = oMainList.syvelinController;
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		// Width and height equal the camera's world view, while z keeps the item's existing depth.
		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, oController.item.size.z);

		oController.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		oController.item.name = "EveList";

		// Profiler.Begin starts the measurement labelled "time "; Profiler.End below closes it
		// after the loop, so the measured span covers only button creation and AddItem.
		syvelin.Profiler.Begin("time ");
		for (Int32 i = 0; i < 256; i++)
		{
			syvelinIGui3dButtonProController oButton = syvelin.Unity.Gui.System.CreateButton();
			// Each button is one row height wide and as tall as the list, e.g. with a row height
			// of 0.4 and a view height of 6 every button is 0.4 by 6.
			oButton.item.size = new Vector3(msUtility.CalculateHeightRow(), oController.item.size.y, 0);
			oController.list.AddItem(oButton);
		}
		// The string End(true) returns is shown as the list title; title.Update makes the new text
		// take effect.
		oController.title.text=syvelin.Profiler.End(true);
		oController.title.Update();

		// Reorder runs once after all 256 additions instead of per item, then Update refreshes the
		// list.
		oController.list.Reorder();
		oController.list.Update();

		return oController;
	}

	/// <summary>
	/// Row list anchored top-left whose width is the view width minus one row height and whose
	/// height is AppHeight; z keeps the item's current depth. No Update is called here.
	/// </summary>
	public static syvelinIGui3dEveRowListProController CreateRowList()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowListPro oMainList = oGui.AddComponent<syvelinGui3dEveRowListPro>();
		syvelinIGui3dEveRowListProController oController = oMainList.syvelinController;
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), msScreen.AppHeight, oController.item.size.z);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		oController.item.name = "EveRowList";
		return oController;
	}

	/// <summary>
	/// Square preset button, one row height on each side, centred and updated.
	/// </summary>
	public static syvelinIGui3dEveButtonPresetProController CreateButtonPreset()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveButtonPresetPro oButtonPreset = oGui.AddComponent<syvelinGui3dEveButtonPresetPro>();
		syvelinIGui3dEveButtonPresetProController oController = oButtonPreset.syvelinController;
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.name = "EvePresetButton";
		oController.Update();
		return oController;
	}

	/// <summary>
	/// Full-width, AppHeight-tall chronothermostat anchored top-left and named from the argument.
	/// The -0.001 is the size's third component here, not a position offset as in CreatePopUp. No
	/// Update is called.
	/// </summary>
	public static syvelinIGui3dEveChronothermostatProController CreateChronothermostat(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveChronothermostatPro oChronothermostat = oGui.AddComponent<syvelinGui3dEveChronothermostatPro>();
		syvelinIGui3dEveChronothermostatProController oController = oChronothermostat.syvelinController;

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight, -0.001f);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Tab list with a transparent background: texture null and colour alpha 0. It is laid out
	/// vertically with scrollbar and outline off and items centred, and is placed by setting its
	/// world position directly instead of using AlignToScreen.
	/// </summary>
	public static syvelinIGui3dEveTabListProController CreateTabList()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveTabListPro tabList = oGui.AddComponent<syvelinGui3dEveTabListPro>();
		syvelinIGui3dEveTabListProController tabListController = tabList.syvelinController;

		tabListController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		tabListController.item.mesh.texture = null;
		// Color32(0, 0, 0, 0) has zero alpha, so with no texture the background draws nothing
		// visible.
		tabListController.item.mesh.color = new Color32(0, 0, 0, 0);

		tabListController.list.horizontal = false;

		// Width is the view width minus one row height, matching CreateRowList; height is
		// AppHeight.
		tabListController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), msScreen.AppHeight);
		// Position must be set after size because y reads item.size.y. Example: worldViewMin.x of
		// -2, row height 0.4 and AppHeight 5 give x = -1.6 and y = 1 + 5 = 6; z keeps the current
		// world depth.
		tabListController.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(), 1 + tabListController.item.size.y, tabListController.item.transform.position.z);
		// Hides the scrollbar item, so the list cannot be scrolled through that bar.
		tabListController.list.scrollBar.item.isActive = false;
		tabListController.list.outline = false;

		tabListController.item.name = "tabList";

		tabListController.list.centerItems = true;

		return tabListController;
	}

	/// <summary>
	/// Standard row widget recipe: width is view width minus row height plus a quarter row height,
	/// height one row. Example: view width 4 and row height 0.4 give sizeX 3.6 and width 3.7. The
	/// font size is 0.3 row heights (0.12) and the text offset 0.25 row heights (0.1) in x. The
	/// feedback bar is hidden, then Update, then the name.
	/// </summary>
	public static syvelinIGui3dEveRowDropDownProController CreateDropDown(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowDropDownPro ro = oGui.AddComponent<syvelinGui3dEveRowDropDownPro>();
		syvelinIGui3dEveRowDropDownProController c = ro.syvelinController;

		// sizeX is an intermediate; the final width is sizeX + h/4, i.e. the view width minus
		// three quarters of a row height.
		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
			msUtility.CalculateHeightRow(),
			0);
		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		// Font and offset are proportional to row height, so text scales with the rows on
		// different screens.
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.isFeedbackBarVisible = false;

		// Update runs before the name is assigned; the name only labels the GameObject.
		c.Update();
		c.item.name = name;

		return c;
	}

	/// <summary>
	/// Pulse row built with the standard row recipe; its initial value is set to true before the
	/// first Update, and the feedback bar is hidden.
	/// </summary>
	public static syvelinIGui3dEveRowPulseProController CreatePulse(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowPulsePro r = oGui.AddComponent<syvelinGui3dEveRowPulsePro>();
		syvelinIGui3dEveRowPulseProController cr = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		cr.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		cr.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		cr.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		cr.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		cr.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		// Initial state is set before Update so the first refresh shows it; CreateSwitch uses the
		// same call with false.
		cr.SetValue(true);
		cr.isFeedbackBarVisible = false;
		cr.Update();

		cr.item.name = name;

		return cr;
	}

	/// <summary>
	/// Full-width, AppHeight-tall loader, centred, with the usual row-relative font size and text
	/// offset. It is not given a name here.
	/// </summary>
	public static syvelinIGui3dEveLoaderProController CreateLoader()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveLoaderPro r = oGui.AddComponent<syvelinGui3dEveLoaderPro>();
		syvelinIGui3dEveLoaderProController cr = r.syvelinController;
		cr.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					 msScreen.AppHeight);

		cr.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		cr.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		cr.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		cr.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		cr.Update();
		return cr;
	}

	/// <summary>
	/// Colour info row built with the standard row recipe and the feedback bar hidden; name
	/// assigned after Update.
	/// </summary>
	public static syvelinIGui3dEveRowInfoColorProController CreateInfoColor(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowInfoColorPro r = oGui.AddComponent<syvelinGui3dEveRowInfoColorPro>();
		syvelinIGui3dEveRowInfoColorProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow()/4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.isFeedbackBarVisible = false;

		c.Update();
		c.item.name = name;

		return c;
	}

	/// <summary>
	/// Same recipe as CreateInfoColor for the colour-and-text variant of the info row.
	/// </summary>
	public static syvelinIGui3dEveRowInfoColorTextProController CreateInfoColorText(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowInfoColorTextPro r = oGui.AddComponent<syvelinGui3dEveRowInfoColorTextPro>();
		syvelinIGui3dEveRowInfoColorTextProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		c.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		c.isFeedbackBarVisible = false;

		c.Update();
		c.item.name = name;

		return c;
	}

	/// <summary>
	/// Switch row built with the standard row recipe, starting from SetValue(false), with the
	/// feedback bar hidden.
	/// </summary>
	public static syvelinIGui3dEveRowSwitchProController CreateSwitch(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowSwitchPro r = oGui.AddComponent<syvelinGui3dEveRowSwitchPro>();
		syvelinIGui3dEveRowSwitchProController cr = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		cr.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		cr.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		cr.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		cr.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		cr.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		// Initial value false, the opposite of CreatePulse's true.
		cr.SetValue(false);
		cr.isFeedbackBarVisible = false;
		cr.Update();

		cr.item.name = name;

		return cr;
	}

	/// <summary>
	/// User row with the standard size, font and offset. Unlike most rows it leaves
	/// isFeedbackBarVisible untouched.
	/// </summary>
	public static syvelinIGui3dEveRowUserProController CreateRowUser(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowUserPro r = oGui.AddComponent<syvelinGui3dEveRowUserPro>();
		syvelinIGui3dEveRowUserProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.Update();

		c.item.name = name;

		return c;
	}

	/// <summary>
	/// One-row timeline spanning the full view width, centred. The name is always "_timeline", so
	/// at most one can be found by a unique name.
	/// </summary>
	public static syvelinIGui3dEveTimeLineProController CreateTimeLine()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveTimeLinePro r = oGui.AddComponent<syvelinGui3dEveTimeLinePro>();
		syvelinIGui3dEveTimeLineProController c = r.syvelinController;

		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					 msUtility.CalculateHeightRow());

		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.Update();

		c.item.name = "_timeline";

		return c;
	}


	/// <summary>
	/// Climate row with the standard row recipe; the feedback bar setting is left as the component
	/// defines it.
	/// </summary>
	public static syvelinIGui3dEveRowClimaProController CreateRowClima(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowClimaPro r = oGui.AddComponent<syvelinGui3dEveRowClimaPro>();
		syvelinIGui3dEveRowClimaProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					  msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);
		c.Update();

		c.item.name = name;

		return c;
	}

	/// <summary>
	/// Text input row with the standard row recipe; here the name is assigned before Update rather
	/// than after.
	/// </summary>
	public static syvelinIGui3dEveInputTextProController CreateInputText(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveInputTextPro r = oGui.AddComponent<syvelinGui3dEveInputTextPro>();
		syvelinIGui3dEveInputTextProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.item.name = name;
		c.Update();

		return c;
	}

	/// <summary>
	/// Dynamic row with the standard row recipe and the name set before Update.
	/// </summary>
	public static syvelinIGui3dEveDynamicProController CreateDynamic(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveDynamicPro r = oGui.AddComponent<syvelinGui3dEveDynamicPro>();
		syvelinIGui3dEveDynamicProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.item.name = name;
		c.Update();

		return c;
	}

	/// <summary>
	/// Full-view remote player panel, centred, named from the argument, with four button handlers
	/// wired to demo data. The handlers are attached after Update and capture oController, so each
	/// click acts on this panel's lists.
	/// </summary>
	public static syvelinIGui3dEveRemotePlayerProController CreateRemotePlayer(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRemotePlayerPro oRemotePlayer = oGui.AddComponent<syvelinGui3dEveRemotePlayerPro>();
		syvelinIGui3dEveRemotePlayerProController oController = oRemotePlayer.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.name = name;

		oController.Update();

		// Back button: logs, then appends three random numbers as strings to the browse list.
		oController.onBrowseBackButtonClicked += () =>
		{
			syvelin.Console.WriteLine("Back Button");

			// A new Random is created on every click; Next(100) returns an integer from 0 to 99.
			System.Random rnd = new System.Random();

			for (int i = 0; i < 3; i++)
			{
				// Three entries per click, e.g. "42", "7", "93"; nothing here clears the list, so
				// repeated clicks keep adding to it.
				oController.AddItemInBrowseList(rnd.Next(100).ToString());
			}
		};

		// Browse button: same behaviour as the back button, three random entries appended to the
		// browse list.
		oController.onBrowseButtonClicked += () =>
		{
			System.Random rnd = new System.Random();
			syvelin.Console.WriteLine("Browse Button");


			for (int i = 0; i < 3; i++)
			{
				oController.AddItemInBrowseList(rnd.Next(100).ToString());
			}
		};

		// Media control button only writes a line to the console.
		oController.onMediaControlButtonClicked += () =>
		{
			syvelin.Console.WriteLine("Media Control Button");
		};

		// Player button appends "0", "1" and "2" to the player list on every click, so two clicks
		// leave six entries with each value twice.
		oController.onPlayerButtonClicked += () =>
		{
			syvelin.Console.WriteLine("Player Button");

			for (int i = 0; i < 3; i++)
			{
				oController.AddItemInPlayerList(i.ToString());
			}
		};

		return oController;
	}

	/// <summary>
	/// Seat row with the standard size, font and offset; name set before Update.
	/// </summary>
	public static syvelinIGui3dEveSeatProController CreateSeat(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveSeatPro r = oGui.AddComponent<syvelinGui3dEveSeatPro>();
		syvelinIGui3dEveSeatProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.item.name = name;
		c.Update();

		return c;
	}

	/// <summary>
	/// Float menu covering the whole camera view, centred, with the row-relative font size but no
	/// text offset.
	/// </summary>
	public static syvelinIGui3dFloatMenuProController CreateRadialMenu(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dFloatMenuPro r = oGui.AddComponent<syvelinGui3dFloatMenuPro>();
		syvelinIGui3dFloatMenuProController c = r.syvelinController;


		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					  syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y,
						0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;

		c.item.name = name;
		c.Update();

		return c;
	}

	/// <summary>
	/// Check-in row with the standard row recipe; Update runs before the name is set and the
	/// feedback bar is not changed.
	/// </summary>
	public static syvelinIGui3dEveRowCheckInProController CreateRowCheckIn(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowCheckInPro checkInPro = oGui.AddComponent<syvelinGui3dEveRowCheckInPro>();
		syvelinIGui3dEveRowCheckInProController checkInController = checkInPro.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		checkInController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		checkInController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		checkInController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		checkInController.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		checkInController.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);
		checkInController.Update();

		checkInController.item.name = name;

		return checkInController;
	}

	/// <summary>
	/// List-view row with the standard row recipe; the component type is the ListViewRow class
	/// while the controller is the RowListView interface.
	/// </summary>
	public static syvelinIGui3dEveRowListViewProController CreateRowListView(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveListViewRowPro rowListView = oGui.AddComponent<syvelinGui3dEveListViewRowPro>();
		syvelinIGui3dEveRowListViewProController rowListViewController = rowListView.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		rowListViewController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		rowListViewController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		rowListViewController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		rowListViewController.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		rowListViewController.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);
		rowListViewController.Update();

		rowListViewController.item.name = name;

		return rowListViewController;
	}


	/// <summary>
	/// Full-screen panel recipe shared by several factories below: width of the camera's world
	/// view, height msScreen.AppHeight, centred, on the main layer, then Update. No name is
	/// assigned.
	/// </summary>
	public static syvelinIGui3dEveClimaProController CreateClima()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveClimaPro oClimaPro = oGui.AddComponent<syvelinGui3dEveClimaPro>();
		syvelinIGui3dEveClimaProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Selection list built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveSelectionListProController CreateSelectionList()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveSelectionListPro oClimaPro = oGui.AddComponent<syvelinGui3dEveSelectionListPro>();
		syvelinIGui3dEveSelectionListProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Monitor panel built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveMonitorProController CreateMonitor()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveMonitorPro oClimaPro = oGui.AddComponent<syvelinGui3dEveMonitorPro>();
		syvelinIGui3dEveMonitorProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Edit-UI panel built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveEditUIProController CreateEditUI()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveEditUIPro oClimaPro = oGui.AddComponent<syvelinGui3dEveEditUIPro>();
		syvelinIGui3dEveEditUIProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Icons viewer built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveIconsViewerProController CreateIconsViewer()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveIconsViewerPro oClimaPro = oGui.AddComponent<syvelinGui3dEveIconsViewerPro>();
		syvelinIGui3dEveIconsViewerProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Countdown panel built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveCountdownProController CreateCountdown()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveCountdownPro oClimaPro = oGui.AddComponent<syvelinGui3dEveCountdownPro>();
		syvelinIGui3dEveCountdownProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Tree navigator built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveTreeNavigatorProController CreateTreeNavigator()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveTreeNavigatorPro oClimaPro = oGui.AddComponent<syvelinGui3dEveTreeNavigatorPro>();
		syvelinIGui3dEveTreeNavigatorProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Scheduler panel built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveSchedulerProController CreateSheduler()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveSchedulerPro oClimaPro = oGui.AddComponent<syvelinGui3dEveSchedulerPro>();
		syvelinIGui3dEveSchedulerProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Check-in panel built with the full-screen panel recipe, distinct from the single-row
	/// CreateRowCheckIn.
	/// </summary>
	public static syvelinIGui3dEveCheckInProController CreateCheckIn()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveCheckInPro oClimaPro = oGui.AddComponent<syvelinGui3dEveCheckInPro>();
		syvelinIGui3dEveCheckInProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Edit-mode panel built with the full-screen panel recipe.
	/// </summary>
	public static syvelinIGui3dEveEditModeProController CreateEditMode()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveEditModePro oClimaPro = oGui.AddComponent<syvelinGui3dEveEditModePro>();
		syvelinIGui3dEveEditModeProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Date picker covering the full camera view in width and height, centred; named after Update.
	/// </summary>
	public static syvelinIGui3dEveDatePickerProController CreateDatePicker(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveDatePickerPro oClimaPro = oGui.AddComponent<syvelinGui3dEveDatePickerPro>();
		syvelinIGui3dEveDatePickerProController oController = oClimaPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, 0);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		oController.Update();
		oController.item.name = name;
		return oController;
	}

	/// <summary>
	/// Browser row with the standard row recipe and the feedback bar hidden.
	/// </summary>
	public static syvelinIGui3dEveRowBrowserProController CreateBrowser(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowBrowserPro oBrowser = oGui.AddComponent<syvelinGui3dEveRowBrowserPro>();
		syvelinIGui3dEveRowBrowserProController oController = oBrowser.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.isFeedbackBarVisible = false;

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Days row with the standard row size; its text is cleared instead of getting a font size or
	/// offset, and the name is always "eveDay".
	/// </summary>
	public static syvelinIGui3dEveDaysProController CreateDay()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveDaysPro r = oGui.AddComponent<syvelinGui3dEveDaysPro>();
		syvelinIGui3dEveDaysProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.text = string.Empty;

		c.Update();
		c.item.name = "eveDay";

		return c;
	}

	/// <summary>
	/// Scenario row with the standard row recipe and the feedback bar hidden.
	/// </summary>
	public static syvelinIGui3dEveRowScenarioProController CreateScenario(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowScenarioPro oScenario = oGui.AddComponent<syvelinGui3dEveRowScenarioPro>();
		syvelinIGui3dEveRowScenarioProController oController = oScenario.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.isFeedbackBarVisible = false;

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Remote scenario row, same recipe as CreateScenario.
	/// </summary>
	public static syvelinIGui3dEveRowRemoteScenarioProController CreateRemoteScenario(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowRemoteScenarioPro remoteScenario= oGui.AddComponent<syvelinGui3dEveRowRemoteScenarioPro>();
		syvelinIGui3dEveRowRemoteScenarioProController remoteScenarioController = remoteScenario.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		remoteScenarioController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		remoteScenarioController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		remoteScenarioController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		remoteScenarioController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		remoteScenarioController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		remoteScenarioController.isFeedbackBarVisible = false;

		remoteScenarioController.Update();
		remoteScenarioController.item.name = name;

		return remoteScenarioController;
	}

	/// <summary>
	/// Shutter row with the standard row recipe; the initial value 1 is set, the feedback bar
	/// hidden and the name assigned, all before Update.
	/// </summary>
	public static syvelinIGui3dEveRowShutterProController CreateShutter(string name)
	{
		GameObject cpp = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowShutterPro r = cpp.AddComponent<syvelinGui3dEveRowShutterPro>();
		syvelinIGui3dEveRowShutterProController rc = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		rc.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		rc.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		rc.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		rc.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		rc.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		// Integer value, unlike the boolean used by the pulse and switch rows.
		rc.SetValue(1);
		rc.isFeedbackBarVisible = false;
		rc.item.name = name;
		rc.Update();

		return rc;
	}

	/// <summary>
	/// Slider row with the standard row recipe and the feedback bar hidden; used by
	/// createPopUpListClassic.
	/// </summary>
	public static syvelinIGui3dEveRowSliderProController CreateSlider(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowSliderPro oSlider = oGui.AddComponent<syvelinGui3dEveRowSliderPro>();
		syvelinIGui3dEveRowSliderProController oController = oSlider.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		oController.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		oController.isFeedbackBarVisible = false;

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Radius button row with the standard row size but no font size, text offset or feedback-bar
	/// change.
	/// </summary>
	public static syvelinIGui3dEveRowRadiusButtonProController CreateRadiusButton(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowRadiusButtonPro oRadiusButton = oGui.AddComponent<syvelinGui3dEveRowRadiusButtonPro>();
		syvelinIGui3dEveRowRadiusButtonProController oController = oRadiusButton.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
								   msUtility.CalculateHeightRow(),
								 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Seeker row with the standard row recipe and the feedback bar hidden.
	/// </summary>
	public static syvelinIGui3dEveRowSeekerProController CreateSeeker(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowSeekerPro oSeeker = oGui.AddComponent<syvelinGui3dEveRowSeekerPro>();
		syvelinIGui3dEveRowSeekerProController oController = oSeeker.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
								   msUtility.CalculateHeightRow(),
								 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		oController.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		oController.isFeedbackBarVisible = false;

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Tuner row with the standard row recipe plus its range settings. All five parameters are
	/// stored on the controller before Update, so the first refresh already uses them. The
	/// arguments are copied as given; no relation between minValue, maxValue and increment is
	/// checked here.
	/// </summary>
	public static syvelinIGui3dEveRowTunerProController CreateTuner(string name, float minValue, float maxValue, float increment, int numberOfDigit, string measurementUnit)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowTunerPro oTuner = oGui.AddComponent<syvelinGui3dEveRowTunerPro>();
		syvelinIGui3dEveRowTunerProController oController = oTuner.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		// Without parentheses the division still binds before the addition, so the width equals
		// that of the other rows.
		oController.item.size = new Vector3(sizeX + msUtility.CalculateHeightRow() / 4,
							   msUtility.CalculateHeightRow(),
							 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		oController.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);
		oController.isFeedbackBarVisible = false;

		oController.minValue = minValue;
		oController.maxValue = maxValue;
		oController.increment = increment;
		oController.numberOfDigit = numberOfDigit;
		oController.measurementUnit = measurementUnit;

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Overload without range arguments; the tuner keeps whatever minValue, maxValue, increment,
	/// digits and unit the controller starts with.
	/// </summary>
	public static syvelinIGui3dEveRowTunerProController CreateTuner(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowTunerPro oTuner = oGui.AddComponent<syvelinGui3dEveRowTunerPro>();
		syvelinIGui3dEveRowTunerProController oController = oTuner.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
								   msUtility.CalculateHeightRow(),
								 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		oController.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);
		oController.isFeedbackBarVisible = false;
		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Full-width chronothermostat slider two thirds of a row tall: a row height of 0.45 gives 0.3.
	/// It is not aligned or named.
	/// </summary>
	public static syvelinIGui3dEveChronothermostatSliderProController CreateChronothermostatSlider()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveChronothermostatSliderPro r = oGui.AddComponent<syvelinGui3dEveChronothermostatSliderPro>();
		syvelinIGui3dEveChronothermostatSliderProController c = r.syvelinController;

		// Dividing by 1.5 is the same as multiplying by 2/3.
		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					 msUtility.CalculateHeightRow()/1.5f,
					 0);
		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.Update();
		return c;
	}

	/// <summary>
	/// Plain row as wide as the full camera view (no three-quarter-row inset), one row tall, not
	/// aligned.
	/// </summary>
	public static syvelinIGui3dEveRowProController CreateRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowPro r = oGui.AddComponent<syvelinGui3dEveRowPro>();
		syvelinIGui3dEveRowProController c = r.syvelinController;

		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					 msUtility.CalculateHeightRow(),
					 0);
		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.Update();

		c.item.name = name;
		return c;
	}

	/// <summary>
	/// Label sized like CreateRow: full view width, one row height, not aligned.
	/// </summary>
	public static syvelinIGui3dEveLabelProController CreateLabel(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveLabelPro r = oGui.AddComponent<syvelinGui3dEveLabelPro>();
		syvelinIGui3dEveLabelProController c = r.syvelinController;

		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					 msUtility.CalculateHeightRow(),
					 0);
		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.Update();

		c.item.name = name;
		return c;
	}

	/// <summary>
	/// Chart info box five row heights wide and three tall, e.g. 2.0 by 1.2 for a row height of
	/// 0.4, centred.
	/// </summary>
	static public syvelinIGui3dEveChartInfoProController CreateChartInfo(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveChartInfoPro oChartInfo = oGui.AddComponent<syvelinGui3dEveChartInfoPro>();

		syvelinIGui3dEveChartInfoProController chartInfoController = oChartInfo.syvelinController;
		chartInfoController.item.size = new Vector3(msUtility.CalculateHeightRow() * 5,
												  msUtility.CalculateHeightRow() * 3,
													0);

		chartInfoController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		chartInfoController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		chartInfoController.Update();

		chartInfoController.item.name = name;
		return chartInfoController;
	}

	/// <summary>
	/// Web page panel: full view width by AppHeight, centred, updated, then named.
	/// </summary>
	public static syvelinIGui3dEveWebPageProController CreateWebPage(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveWebPagePro oWebPage = oGui.AddComponent<syvelinGui3dEveWebPagePro>();
		syvelinIGui3dEveWebPageProController oController = oWebPage.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Full-screen remote control panel built from the given model. Init(remote) is called after
	/// sizing and before Update so the first refresh reflects the model; the name is always
	/// "remoteControl".
	/// </summary>
	public static syvelinIGui3dEveRemoteControlProController CreateRemoteControl(RemoteControllerModel remote)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRemoteControlPro remoteControlPro = oGui.AddComponent<syvelinGui3dEveRemoteControlPro>();
		syvelinIGui3dEveRemoteControlProController remoteControlController = remoteControlPro.syvelinController;

		remoteControlController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		remoteControlController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		remoteControlController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		remoteControlController.Init(remote);
		remoteControlController.Update();
		remoteControlController.item.name = "remoteControl";

		return remoteControlController;
	}

	/// <summary>
	/// Full-screen remote navigator named "remoteNavigator" before its Update.
	/// </summary>
	public static syvelinIGui3dEveRemoteNavigatorProController CreateRemoteNavigator()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRemoteNavigatorPro oRemoteNavigatorPro = oGui.AddComponent<syvelinGui3dEveRemoteNavigatorPro>();
		syvelinIGui3dEveRemoteNavigatorProController oController = oRemoteNavigatorPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.name = "remoteNavigator";

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Info row one row tall and the full view wide, on the main layer, with no alignment.
	/// </summary>
	public static syvelinIGui3dEveRowInfoProController CreateInfo(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowInfoPro oItemInfo = oGui.AddComponent<syvelinGui3dEveRowInfoPro>();
		syvelinIGui3dEveRowInfoProController itemInfoController = oItemInfo.syvelinController;

		itemInfoController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow());
		itemInfoController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		itemInfoController.item.name = name;
		itemInfoController.Update();
		return itemInfoController;
	}

	/// <summary>
	/// List view sized like CreateInfo, one row by full view width, not aligned.
	/// </summary>
	public static syvelinIGui3dEveListViewProController CreateListView(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveListViewPro oListViewPro = oGui.AddComponent<syvelinGui3dEveListViewPro>();
		syvelinIGui3dEveListViewProController oController = oListViewPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow());
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.name = name;
		oController.Update();
		return oController;
	}

	/// <summary>
	/// Login loader one row tall and the full view wide, centred.
	/// </summary>
	public static syvelinIGui3dEveLoginLoaderProController CreateLoginLoader(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveLoginLoaderPro oLoginLoaderPro = oGui.AddComponent<syvelinGui3dEveLoginLoaderPro>();
		syvelinIGui3dEveLoginLoaderProController oController = oLoginLoaderPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
												     msUtility.CalculateHeightRow());

		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.name = name;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// IP camera view whose width is the view width minus one row height and whose height is five
	/// rows (2.0 for a row height of 0.4); it is not aligned.
	/// </summary>
	public static syvelinIGui3dEveIPCameraProController CreateIPCamera(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveIPCameraPro oIPCameraPro = oGui.AddComponent<syvelinGui3dEveIPCameraPro>();
		syvelinIGui3dEveIPCameraProController oController = oIPCameraPro.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();

		oController.item.size = new Vector3(sizeX, msUtility.CalculateHeightRow() * 5);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.name = name;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Lock row with the standard row recipe and the feedback bar hidden; used by
	/// createPopUpListClassic.
	/// </summary>
	public static syvelinIGui3dEveRowLockProController CreateLock(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowLockPro ro = oGui.AddComponent<syvelinGui3dEveRowLockPro>();
		syvelinIGui3dEveRowLockProController c = ro.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.isFeedbackBarVisible = false;

		c.Update();
		c.item.name = name;

		return c;
	}

	/// <summary>
	/// Safe button as wide as the camera view and a fixed 2 world units tall, centred, in Reload
	/// mode before Update.
	/// </summary>
	public static syvelinIGui3dEveSafeButtonProController CreateSafeButton(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveSafeButtonPro ro = oGui.AddComponent<syvelinGui3dEveSafeButtonPro>();
		syvelinIGui3dEveSafeButtonProController c = ro.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		// The height is a constant, not derived from the row height.
		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;

		c.mode = ESafeButtonMode.Reload;
		c.Update();
		c.item.name = name;

		return c;
	}

	/// <summary>
	/// Remote control button with the standard row size, font and offset; no name is assigned.
	/// </summary>
	public static syvelinIGui3dEveRemoteControlButtonProController CreateRemoteControlButton()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRemoteControlButtonPro r = oGui.AddComponent<syvelinGui3dEveRemoteControlButtonPro>();
		syvelinIGui3dEveRemoteControlButtonProController rc = r.syvelinController;


		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		rc.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		rc.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		rc.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		rc.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		rc.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);
		rc.Update();

		return rc;
	}

	/// <summary>
	/// RGB row with the standard row width but two row heights tall, e.g. 0.8 for a row height of
	/// 0.4; its item is named "RGBLigth".
	/// </summary>
	public static syvelinIGui3dEveRowRGBProController CreateRGBRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRGBRowPro oRGB = oGui.AddComponent<syvelinGui3dEveRGBRowPro>();
		syvelinIGui3dEveRowRGBProController c = oRGB.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow() * 2,
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.isFeedbackBarVisible = false;

		c.Update();
		c.item.name = "RGBLigth";

		return c;
	}


	/// <summary>
	/// Chronothermostat row with the standard row recipe; the feedback bar is left unchanged.
	/// </summary>
	public static syvelinIGui3dEveRowChronothermostatProController CreateChronotermostatRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveChronothermostatRowPro r = oGui.AddComponent<syvelinGui3dEveChronothermostatRowPro>();
		syvelinIGui3dEveRowChronothermostatProController c = r.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		c.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		c.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		c.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);

		c.Update();
		c.item.name = name;

		return c;
	}

	/// <summary>
	/// Remote control row with the standard row recipe; named after Update.
	/// </summary>
	public static syvelinIGui3dEveRowRemoteControlProController CreateRemoteControlRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRemoteControlRowPro remotePro = oGui.AddComponent<syvelinGui3dEveRemoteControlRowPro>();
		syvelinIGui3dEveRowRemoteControlProController controller = remotePro.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		controller.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		controller.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controller.text.fontSize=msUtility.CalculateHeightRow()*.3f;
		controller.text.offset=new Vector3(msUtility.CalculateHeightRow()*.25f,0,0);
		controller.Update();

		controller.item.name = name;


		return controller;
	}

	/// <summary>
	/// Chart row with the standard row size, centred, then moved to local z -0.001 while keeping
	/// the aligned x and y.
	/// </summary>
	public static syvelinIGui3dEveRowChartProController CreateChartRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowChartPro oChartRow = oGui.AddComponent<syvelinGui3dEveRowChartPro>();
		syvelinIGui3dEveRowChartProController oController = oChartRow.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
								   msUtility.CalculateHeightRow(),
								 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.transform.localPosition = new Vector3(oController.item.transform.localPosition.x, oController.item.transform.localPosition.y, -.001f);

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.item.name = name;

		oController.Update();
		return oController;
	}

	/// <summary>
	/// Full-screen chart, centred, with row-relative text settings; the name is always "chart".
	/// </summary>
	public static syvelinIGui3dEveChartProController CreateChart()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveChartPro oChart = oGui.AddComponent<syvelinGui3dEveChartPro>();
		syvelinIGui3dEveChartProController oController = oChart.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		
		oController.item.name = "chart";
		return oController;
	}

	/// <summary>
	/// Full-screen notification viewer, centred, with row-relative text settings, named after
	/// Update.
	/// </summary>
	static public syvelinIGui3dNotificationViewerProController CreateNotificationViewer(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dNotificationViewerPro oNotificationViewer = oGui.AddComponent<syvelinGui3dNotificationViewerPro>();

		syvelinIGui3dNotificationViewerProController oNotificationViewerController = oNotificationViewer.syvelinController;
		oNotificationViewerController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oNotificationViewerController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oNotificationViewerController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		oNotificationViewerController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oNotificationViewerController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oNotificationViewerController.Update();

		oNotificationViewerController.item.name = name;
		return oNotificationViewerController;
	}



	/// <summary>
	/// Full-screen password message box, centred; no text settings are applied here.
	/// </summary>
	static public syvelinIGui3dPasswordMessageBoxProController CreatePasswordMessageBox(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dPasswordMessageBoxPro oPasswordMessageBoxPro = oGui.AddComponent<syvelinGui3dPasswordMessageBoxPro>();

		syvelinIGui3dPasswordMessageBoxProController oPasswordMessageBoxController = oPasswordMessageBoxPro.syvelinController;
		oPasswordMessageBoxController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oPasswordMessageBoxController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oPasswordMessageBoxController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		
		oPasswordMessageBoxController.Update();

		oPasswordMessageBoxController.item.name = name;
		return oPasswordMessageBoxController;
	}

	/// <summary>
	/// Notification item half the view width and half of AppHeight, e.g. 2 by 2.5 when those are 4
	/// and 5, centred.
	/// </summary>
	static public syvelinIGui3dNotificationItemProController CreateNotificationItem(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dNotificationItemPro oNotificationItemPro = oGui.AddComponent<syvelinGui3dNotificationItemPro>();

		syvelinIGui3dNotificationItemProController oNotificationItemController = oNotificationItemPro.syvelinController;
		oNotificationItemController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x/2, msScreen.AppHeight/2);
		oNotificationItemController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oNotificationItemController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		oNotificationItemController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oNotificationItemController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
		oNotificationItemController.Update();
		oNotificationItemController.item.name = name;
		return oNotificationItemController;
	}

	/// <summary>
	/// Axis widget inset by one row height on each dimension, e.g. a view 4 wide, AppHeight 5 and
	/// row height 0.4 give 3.6 by 4.6. It is pulled to local z -0.001, named "chart" and given the
	/// range -10 to 10. A screen-change callback repeats the size, alignment and z steps.
	/// </summary>
	public static syvelinIGui3dEveAxisProController CreateAxesTest()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveAxisPro oAxisPro = oGui.AddComponent<syvelinGui3dEveAxisPro>();

		syvelinIGui3dEveAxisProController oAxisController = oAxisPro.syvelinController;
		oAxisController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
		oAxisController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oAxisController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oAxisController.item.transform.localPosition = new Vector3(oAxisController.item.transform.localPosition.x, oAxisController.item.transform.localPosition.y, -.001f);
		oAxisController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oAxisController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
		oAxisController.Update();
		oAxisController.item.name = "chart";

		// Range is set after Update; the range values are only applied to the controller at this
		// point.
		oAxisController.SetMinMax(-10, 10);

		// The callback ignores w and h and reads the camera view and AppHeight again, then
		// re-aligns; the z is set again after AlignToScreen for the same reason as at creation.
		oAxisController.item.onScreenChangedCallback += (float w, float h) =>
		{
			oAxisController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
			oAxisController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			oAxisController.item.transform.localPosition = new Vector3(oAxisController.item.transform.localPosition.x, oAxisController.item.transform.localPosition.y, -.001f);
		};

		return oAxisController;
	}


	/// <summary>
	/// Same construction as CreateAxesTest without SetMinMax and without registering a
	/// screen-change callback here.
	/// </summary>
	public static syvelinIGui3dEveAxisProController CreateAxes()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveAxisPro oAxisPro = oGui.AddComponent<syvelinGui3dEveAxisPro>();

		syvelinIGui3dEveAxisProController oAxisController = oAxisPro.syvelinController;
		oAxisController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
		oAxisController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oAxisController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oAxisController.item.transform.localPosition=new Vector3(oAxisController.item.transform.localPosition.x, oAxisController.item.transform.localPosition.y, -.001f);
		oAxisController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oAxisController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
		oAxisController.Update();
		oAxisController.item.name = "chart";
		return oAxisController;
	}

	/// <summary>
	/// Screen orientation selector inset by one row height on each dimension, pulled to local z
	/// -0.001 after alignment, named before Update.
	/// </summary>
	public static syvelinIGui3dEveScreenOrientationSelectorProController CreateScreenOrientationSelector()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveScreenOrientationSelectorPro oScreenOrientationSelector = oGui.AddComponent<syvelinGui3dEveScreenOrientationSelectorPro>();

		syvelinIGui3dEveScreenOrientationSelectorProController oScreenOrientationSelectorController = oScreenOrientationSelector.syvelinController;
		oScreenOrientationSelectorController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
		oScreenOrientationSelectorController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oScreenOrientationSelectorController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oScreenOrientationSelectorController.item.transform.localPosition = new Vector3(oScreenOrientationSelectorController.item.transform.localPosition.x, oScreenOrientationSelectorController.item.transform.localPosition.y, -.001f);
		oScreenOrientationSelectorController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oScreenOrientationSelectorController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oScreenOrientationSelectorController.item.name = "screenOrientationSelector";
		oScreenOrientationSelectorController.Update();

		return oScreenOrientationSelectorController;
	}

	/// <summary>
	/// Icon widget one full view wide and 1.8 row heights tall, with a transparent background. It
	/// holds an IconModel built from normal and selected textures, sizes, offsets and colours, and
	/// the given iconID. Icon and ID are assigned before Update; the widget is not aligned.
	/// </summary>
	public static syvelinIGui3dEveIconProController CreateIcon(string name, Texture2D icon, Vector2 iconTextureSize, Vector2 iconTextureOffset, Color iconColor,
		Texture2D iconSelected, Vector2 iconSelectedTextureSize, Vector2 iconSelectedTextureOffset, Color iconColorSelected, Int32 iconID)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveIconPro ro = oGui.AddComponent<syvelinGui3dEveIconPro>();
		syvelinIGui3dEveIconProController c = ro.syvelinController;

		c.item.transform.parent = oGui.transform;
		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					 msUtility.CalculateHeightRow()*1.8f);

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		c.text.fontSize = msUtility.CalculateHeightRow() * .3f;

		// Null texture and a zero-alpha colour leave the background invisible so only the icon
		// shows.
		c.item.mesh.texture = null;
		c.item.mesh.color = new Color32(0, 0, 0, 0);

        IconModel iconModel = new IconModel();
        // The Vector2 casts to Vector3 add z = 0, and the Color casts to Color32 turn 0 to 1 float
        // channels into 0 to 255 bytes, e.g. 1.0 becomes 255. The remaining arguments are fixed
        // values passed the same way on every call.
        iconModel.Init(icon,
            (Vector3)iconTextureSize,
            (Vector3)iconTextureOffset,
            (Color32)iconColor,
            iconSelected,
            (Vector3)iconSelectedTextureSize,
            (Vector3)iconSelectedTextureOffset,
            (Color32)iconColorSelected,
			"",
			false,
			false,
			-1,
            EEditMode.Normal);
        c.icon = iconModel;
        c.iconID = iconID;

		c.Update();
		c.item.name = name;
		return c;
	}

	/// <summary>
	/// Full-screen colour picker with a transparent background, twelve preset colours in slots 0 to
	/// 11, all with alpha 255, and gray selected as the current colour before Update.
	/// </summary>
	public static syvelinIGui3dEveRGBProController CreateColor(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRGBPro ro = oGui.AddComponent<syvelinGui3dEveRGBPro>();
		syvelinIGui3dEveRGBProController c = ro.syvelinController;

		c.item.transform.parent = oGui.transform;
		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		c.text.fontSize = msUtility.CalculateHeightRow() * .3f;

		c.item.mesh.texture = null;
		c.item.mesh.color = new Color32(0, 0, 0, 0);
		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		// Each preset is an opaque Color32; leading zeros such as 003 or 081 are still decimal in
		// C#, so 081 is eighty-one.
		c.SetPresetColor(0, new Color32(0, 255, 115, 255));
		c.SetPresetColor(1, new Color32(0, 254, 252, 255));
		c.SetPresetColor(2, new Color32(248, 003, 081, 255));
		c.SetPresetColor(3, new Color32(255, 127, 00, 255));
		c.SetPresetColor(4, new Color32(255, 204, 00, 255));
		c.SetPresetColor(5, new Color32(255, 00, 068, 255));
		c.SetPresetColor(6, new Color32(127, 0, 255, 255));
		c.SetPresetColor(7, new Color32(001, 011, 255, 255));
		c.SetPresetColor(8, new Color32(000, 151, 254, 255));
		c.SetPresetColor(9, new Color32(000, 150, 255, 255));
		c.SetPresetColor(10, new Color32(000, 255, 208, 255));
		c.SetPresetColor(11, new Color32(028, 255, 000, 255));
		// The current colour is set after the presets, as Color.gray.
		c.SetColor(Color.gray);

		c.Update();
		c.item.name = name;
		return c;
	}

	/// <summary>
	/// Minimal icon: the GameObject is named "icon", the item is put on the main layer and centred,
	/// then updated and named from the argument. No size or IconModel is set.
	/// </summary>
	public static syvelinIGui3dEveIconProController CreateIcon(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		oGui.name = "icon";
		syvelinGui3dEveIconPro ro = oGui.AddComponent<syvelinGui3dEveIconPro>();
		syvelinIGui3dEveIconProController c = ro.syvelinController;

		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		c.Update();
		c.item.name = name;
		return c;
	}

	/// <summary>
	/// Creates a resize handle of 0.1 by 0.1 world units through the GUI system and attaches it to
	/// the given controller before Update; the handle's controller is returned so the caller can
	/// adjust or remove it.
	/// </summary>
	public static syvelinIGui3dResizeProController attactToResize(syvelinIGui3dBaseController obj)
	{
		syvelinIGui3dResizeProController oResize = syvelin.Unity.Gui.System.CreateResize();
		oResize.item.size = new Vector3(0.1f, 0.1f);
		oResize.AttachTo(obj);
		oResize.Update();
		return oResize;
	}

	/// <summary>
	/// Public entry point: builds an image under the GUI system's transform on the main layer
	/// through the private overload and returns only its controller.
	/// </summary>
	public static syvelinIGui3dEveImageProController CreateImage()
	{
		return CreateImage(syvelin.Unity.Gui.System.transform, syvelin.Unity.Gui.System.mainLayerID).syvelinController;
	}

	/// <summary>
	/// Error row as wide as the view and one row tall, named "errorRow", not aligned.
	/// </summary>
	public static syvelinIGui3dEveErrorRowProController CreateErrorRow()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveErrorRowPro ro = oGui.AddComponent<syvelinGui3dEveErrorRowPro>();
		syvelinIGui3dEveErrorRowProController oController = ro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow());

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.name = "errorRow";

		oController.Update();

		return oController;
	}

	/// <summary>
	/// Full-screen system info panel with row-relative text, named "systemInfo" after Update.
	/// </summary>
	public static syvelinIGui3dEveSystemInfoProController CreateSystemInfo()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveSystemInfoPro oSystemInfo = oGui.AddComponent<syvelinGui3dEveSystemInfoPro>();
		syvelinIGui3dEveSystemInfoProController oController = oSystemInfo.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);

		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		oController.item.name = "systemInfo";

		return oController;
	}

	/// <summary>
	/// Full-screen login editor with row-relative text, named "_editLogin".
	/// </summary>
	public static syvelinIGui3dEveEditLoginProController CreateEditLogin()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveEditLoginPro oLogin = oGui.AddComponent<syvelinGui3dEveEditLoginPro>();
		syvelinIGui3dEveEditLoginProController oController = oLogin.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		oController.item.name = "_editLogin";

		return oController;
	}

	/// <summary>
	/// Custom row as wide as the full view and one row tall, centred, with row-relative text.
	/// </summary>
	public static syvelinIGui3dEveCustomRowProController CreateCustomRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveCustomRowPro oCostumRow = oGui.AddComponent<syvelinGui3dEveCustomRowPro>();
		syvelinIGui3dEveCustomRowProController oController = oCostumRow.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow());

		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Cursor 0.03 row heights wide and one row tall, e.g. 0.012 by 0.4, centred and named
	/// "_cursor".
	/// </summary>
	public static syvelinIGui3dEveCursorProController CreateCursor()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveCursorPro oCursor = oGui.AddComponent<syvelinGui3dEveCursorPro>();
		syvelinIGui3dEveCursorProController oController = oCursor.syvelinController;

		oController.item.size = new Vector3(msUtility.CalculateHeightRow() * .03f, msUtility.CalculateHeightRow());
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.item.name = "_cursor";
		oController.Update();

		return oController;
	}

	/// <summary>
	/// Custom button as wide as the view and one row tall; the default name "_costumButton" applies
	/// when no name is passed.
	/// </summary>
	public static syvelinIGui3dEveCustomButtonProController CreateCustomButton(string name = "_costumButton")
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveCustomButtonPro oCustomButton = oGui.AddComponent<syvelinGui3dEveCustomButtonPro>();
		syvelinIGui3dEveCustomButtonProController oController = oCustomButton.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow());

		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		oController.item.name = name;
		return oController;
	}

	/// <summary>
	/// Camera snapshot made by the GUI system itself, sized 1 by 1, centred and updated, then Play
	/// is called; no layer is set here.
	/// </summary>
	public static syvelinIGui3dCameraSnapshotProController CreateCamerasnapshot()
	{
		syvelinIGui3dCameraSnapshotProController oController = syvelin.Unity.Gui.System.CreateCameraSnapshot();
		oController.item.size = new Vector3(1, 1);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.Update();
		oController.Play();

		return oController;
	}

	/// <summary>
	/// Full-screen PIN button matrix, centred, with row-relative text, named after Update.
	/// </summary>
	public static syvelinIGui3dEvePinButtonMatrixProController CreatePin(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEvePinButtonMatrixPro oPinButtonMatrixPro = oGui.AddComponent<syvelinGui3dEvePinButtonMatrixPro>();
		syvelinIGui3dEvePinButtonMatrixProController oController = oPinButtonMatrixPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
		oController.Update();
		
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Full-screen Eve numeric pad with the row-relative font size but no text offset.
	/// </summary>
	public static syvelinIGui3dEveNumericPadProController CreateEveNumericPad(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveNumericPadPro oNumericPad = oGui.AddComponent<syvelinGui3dEveNumericPadPro>();
		syvelinIGui3dEveNumericPadProController oController = oNumericPad.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;

		oController.Update();

		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Full-screen login panel with row-relative text; always named "login".
	/// </summary>
	public static syvelinIGui3dEveLoginProController CreateEveLogin()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveLoginPro oLogin = oGui.AddComponent<syvelinGui3dEveLoginPro>();
		syvelinIGui3dEveLoginProController oController = oLogin.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		oController.item.name = "login";
		return oController;
	}

	/// <summary>
	/// Login row as wide as the view and two row heights tall, centred.
	/// </summary>
	public static syvelinIGui3dEveLoginRowProController CreateLoginItem(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveLoginRowPro oLoginRow = oGui.AddComponent<syvelinGui3dEveLoginRowPro>();
		syvelinIGui3dEveLoginRowProController oController = oLoginRow.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow() * 2);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;

		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		oController.item.name = name;
		return oController;
	}

	/// <summary>
	/// Zoomable button filling the view width and AppHeight, centred and pulled to local z -0.001;
	/// neither Update nor a name is applied here.
	/// </summary>
	public static syvelinIGui3dEveZoomableButtonProController CreateZoomableButton()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveZoomableButtonPro r = oGui.AddComponent<syvelinGui3dEveZoomableButtonPro>();
		syvelinIGui3dEveZoomableButtonProController oZoomableButton = r.syvelinController;

		oZoomableButton.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 
			msScreen.AppHeight);
		oZoomableButton.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oZoomableButton.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oZoomableButton.item.transform.localPosition=new Vector3(oZoomableButton.item.transform.localPosition.x, oZoomableButton.item.transform.localPosition.y, -.001f);

		return oZoomableButton;
	}


	/// <summary>
	/// Log bar half a row tall across the full view width, aligned bottom-centre. The component
	/// added is the recording bar type, and its controller is returned as the log bar interface.
	/// </summary>
	public static syvelinIGui3dEveLogBarProController CreateLogBar()
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRecordingBarPro r = oGui.AddComponent<syvelinGui3dEveRecordingBarPro>();
		syvelinIGui3dEveLogBarProController c = r.syvelinController;


		c.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
					 msUtility.CalculateHeightRow()/2,
					 0);

		c.item.AlignToScreen(syvelinAlignUtility.EMode.BottomCenter);
		c.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		c.Update();

		return c;
	}

	/// <summary>
	/// Timer widget with currentDay and currentTimer zeroed before sizing, as wide as the view and
	/// 2 world units tall, centred. After Update it is shown with Show(true, true, 0); no layer is
	/// set here.
	/// </summary>
	public static syvelinIGui3dEveTimerProController CreateTimer(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveTimerPro oTimer = oGui.AddComponent<syvelinGui3dEveTimerPro>();
		syvelinIGui3dEveTimerProController oController = oTimer.syvelinController;

		oController.currentDay = 0;
		oController.currentTimer = 0;
		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.name = name;
		oController.Update();
		oController.item.Show(true, true, 0);

		return oController;
	}

	/// <summary>
	/// Year timer calendar sized and shown like CreateTimer, without the day and timer resets.
	/// </summary>
	public static syvelinIGui3dEveYearTimerCalendarProController CreateYearTimerCalendar(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveYearTimerCalendarPro oYearTimerCalendar = oGui.AddComponent<syvelinGui3dEveYearTimerCalendarPro>();
		syvelinIGui3dEveYearTimerCalendarProController oController = oYearTimerCalendar.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2);
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.item.name = name;
		oController.Update();
		oController.item.Show(true, true, 0);

		return oController;
	}

	/// <summary>
	/// Event summary one row tall across the full view width, not aligned.
	/// </summary>
	public static syvelinIGui3dEveEventSummaryProController CreateEventSummary(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveEventSummaryPro oEventSummaryPro = oGui.AddComponent<syvelinGui3dEveEventSummaryPro>();
		syvelinIGui3dEveEventSummaryProController oController = oEventSummaryPro.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow());
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.name = name;
		oController.Update();
		return oController;
	}

	/// <summary>
	/// Week timer calendar row with the standard row recipe; named after Update.
	/// </summary>
	public static syvelinIGui3dEveRowWeekTimerCalendarProController CreateWeekTimerCalendarRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowWeekTimerCalendarPro oWeekTimerCalendarRow = oGui.AddComponent<syvelinGui3dEveRowWeekTimerCalendarPro>();
		syvelinIGui3dEveRowWeekTimerCalendarProController oController = oWeekTimerCalendarRow.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
		oController.Update();

		oController.item.name = name;
		return oController;
	}

	/// <summary>
	/// Date picker row with the standard row recipe; named after Update.
	/// </summary>
	public static syvelinIGui3dEveRowDatePickerProController CreateDatePickerRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveRowDatePickerPro oDatePickerRow = oGui.AddComponent<syvelinGui3dEveRowDatePickerPro>();
		syvelinIGui3dEveRowDatePickerProController oController = oDatePickerRow.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
					 msUtility.CalculateHeightRow(),
					 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Map navigator covering the full camera view, centred, named after Update.
	/// </summary>
	public static syvelinIGui3dEveMapNavigatorProController CreateMapNavigator(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveMapNavigatorPro oMapNavigator = oGui.AddComponent<syvelinGui3dEveMapNavigatorPro>();
		syvelinIGui3dEveMapNavigatorProController oController = oMapNavigator.syvelinController;

		oController.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
								   syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y,
								 0);
		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		oController.Update();
		oController.item.name = name;

		return oController;
	}

	/// <summary>
	/// Bar graph row with the standard row width and two row heights tall, e.g. 0.8 for a row
	/// height of 0.4.
	/// </summary>
	public static syvelinIGui3dEveRowBarGraphProController CreateBarGraphRow(string name)
	{
		GameObject oGui = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveBarGraphRowPro oBarGraphRow = oGui.AddComponent<syvelinGui3dEveBarGraphRowPro>();
		syvelinIGui3dEveRowBarGraphProController oController = oBarGraphRow.syvelinController;

		float sizeX = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		oController.item.size = new Vector3(sizeX + (msUtility.CalculateHeightRow() / 4),
								   msUtility.CalculateHeightRow()*2,
								 0);

		oController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		oController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		oController.text.fontSize = msUtility.CalculateHeightRow() * .3f;
		oController.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
		oController.Update();

		oController.item.name = name;
		return oController;
	}

	/// <summary>
	/// Builds an image without CreateObject: a GameObject named "syvelin.Unity.Image" under the
	/// given parent, a 1 by 1 by 0 BoxCollider, then the image component on the given layer. It
	/// returns the component itself; the public CreateImage unwraps the controller.
	/// </summary>
	static syvelinGui3dEveImagePro CreateImage(Transform parent, Int32 layerID)
	{
		// Crea el objeto gui
		GameObject o=new GameObject("syvelin.Unity.Image");
		// Parenting happens before any component is added, so the image is in the parent's
		// hierarchy from the start.
		o.transform.parent=parent;

		BoxCollider collider=o.AddComponent<BoxCollider>();
		collider.size=new Vector3(1,1,0);

		syvelinGui3dEveImagePro syvelinUnity=o.AddComponent<syvelinGui3dEveImagePro>();

		syvelinUnity.syvelinController.item.layer=layerID;

		return syvelinUnity;
	}


	/// <summary>
	/// Demo numeric pad that writes each entered number to the console. The callback is subscribed
	/// before sizing and alignment, and the pad is 1 by 1 world units, centred.
	/// </summary>
	void create_numeric_pad()
	{
		syvelinIGui3dNumericPadProController c=syvelin.Unity.Gui.System.CreateNumbericPad();
		c.onNumberCallback+=delegate(syvelinIGui3dNumericPadProController sender)
		{
			syvelin.Console.WriteLine(sender.lastNumber);
		};
		c.item.size=new Vector3(1,1,0);
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		c.Update();
	}

	/// <summary>
	/// Demo day selector with toggling on, one day always selected and an initial mask, 1 by 0.2
	/// units, centred; every change logs the mask.
	/// </summary>
	void create_days()
	{
		syvelinIGui3dDaysProController c=syvelin.Unity.Gui.System.CreateDays();

		c.onChangeCallback+=delegate(syvelinIGui3dDaysProController sender)
		{
			syvelin.Console.WriteLine("Mask "+sender.maskDays);
		};

		c.toggle=true;
		c.alwaysOneSelected=true;

		// OR-ing 0x02, 0x08 and 0x40 gives 0x4A (74), a mask with exactly three bits set.
		c.maskDays=
			0x02|
			0x08|
			0x40;
		c.item.size=new Vector3(1,.2f,0);
		c.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		c.Update();
	}


	/// <summary>
	/// Demo tab strip in Rotate mode with tabs "0", "1" and "2". Two buttons overlay the strip
	/// 0.005 units nearer the camera and are moved, rotated, faded and relabelled from the arrays
	/// each interaction callback receives. During a drag they follow instantly; at the end they
	/// animate over 0.5 seconds.
	/// </summary>
	void create_tab()
	{
		syvelinIGui3dTabProController tab=syvelin.Unity.Gui.System.CreateTab();
		tab.mode=syvelinGui3dTabProController.EMode.Rotate;
		tab.item.size=new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,.5f,0);
		tab.item.mesh.color=Color.blue;
		tab.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		// AddTab receives i.ToString(), so the tab labels are "0", "1" and "2".
		for (Int32 i=0;i<3;i++)
		{
			// Add Item
			tab.AddTab(i.ToString());
		}

		syvelinIGui3dButtonProController oItem1=syvelin.Unity.Gui.System.CreateButton();
		oItem1.item.transform.position=tab.item.transform.position;
		// Translate by -0.005 in z places each button just in front of the tab strip in the
		// strip's local frame.
		oItem1.item.transform.Translate(0,0,-.005f);
		// Each button is as large as the tab's visibleSize.
		oItem1.item.size=tab.visibleSize;

		syvelinIGui3dButtonProController oItem2=syvelin.Unity.Gui.System.CreateButton();
		oItem2.item.transform.position=tab.item.transform.position;
		oItem2.item.transform.Translate(0,0,-.005f);
		oItem2.item.size=tab.visibleSize;

		// Parenting after positioning keeps each button's world position, and from here on the
		// buttons move with the strip.
		oItem1.item.transform.parent=tab.item.transform;
		oItem2.item.transform.parent=tab.item.transform;

		tab.onChangedCallback+=delegate(syvelinIGui3dTabProController sender)
		{
			syvelin.Console.WriteLine("Current Tab: "+sender.currentID);
		};

		// Start of an interaction: index, delta, position and rotation at array slot 0 drive the
		// first button and slot 1 the second.
		tab.onInteractStartCallback+=delegate(syvelinIGui3dTabProController sender, Int32[] indices, Single[] deltas, Single[] positions, Quaternion[] rotations)
		{
			// Item 1
			{
				// The chained assignment sets both the GameObject name and the label to the same
				// text, e.g. index 2 gives "C 2".
				oItem1.label=oItem1.item.gameObject.name="C "+indices[0].ToString();
				// An index of -1 deactivates the button; any other index activates it.
				oItem1.item.isActive=(indices[0]!=-1)?true:false;
				// The delta for that slot becomes the button's transparency, so the button fades
				// as the tab moves.
				oItem1.item.transparency=deltas[0];
			}
			// Item 2
			{
				oItem2.label=oItem2.item.gameObject.name="C "+indices[1].ToString();
				oItem2.item.isActive=(indices[1]!=-1)?true:false;
				oItem2.item.transparency=deltas[1];
			}

			// Traslate Item X
			{
				Vector3 position=oItem1.item.transform.position;
				position.x=positions[0];
				// A duration of 0.0f makes the move and rotation take effect immediately, letting
				// the button track the drag.
				oItem1.item.TranslateInTime(position,0.0f);
				oItem1.item.RotateInTime(rotations[0],0.0f);
			}
			// Traslate Item Y
			{
				Vector3 position=oItem1.item.transform.position;
				position.x=positions[1];
				oItem2.item.TranslateInTime(position,0.0f);
				oItem2.item.RotateInTime(rotations[1],0.0f);
			}
		};

		// During the drag: same relabelling and fading as at the start, with each button snapping
		// to its x position and rotation.
		tab.onInteractCallback+=delegate(syvelinIGui3dTabProController sender, Int32[] indices, Single[] deltas, Single[] positions, Quaternion[] rotations)
		{
			// Item 1
			{
				oItem1.label=oItem1.item.gameObject.name="C "+indices[0].ToString();
				oItem1.item.isActive=(indices[0]!=-1)?true:false;
				oItem1.item.transparency=deltas[0];
			}
			// Item 2
			{
				oItem2.label=oItem2.item.gameObject.name="C "+indices[1].ToString();
				oItem2.item.isActive=(indices[1]!=-1)?true:false;
				oItem2.item.transparency=deltas[1];
			}

			// Traslate Item X
			{
				Vector3 position=oItem1.item.transform.position;
				position.x=positions[0];
				oItem1.item.TranslateInTime(position,0.0f);
				oItem1.item.RotateInTime(rotations[0],0.0f);
			}
			// Traslate Item Y
			{
				// Only x is replaced; the button keeps its current y and z.
				Vector3 position=oItem2.item.transform.position;
				position.x=positions[1];
				oItem2.item.TranslateInTime(position,0.0f);
				oItem2.item.RotateInTime(rotations[1],0.0f);
			}

		};
		// End of an interaction: the labels and transparency are updated once more, then each
		// button settles on its final pose.
		tab.onInteractEndCallback+=delegate(syvelinIGui3dTabProController sender, Int32[] indices, Single[] deltas, Single[] positions, Quaternion[] rotations)
		{
			// Item 1
			{
				oItem1.label=oItem1.item.gameObject.name="C "+indices[0].ToString();
				oItem1.item.isActive=(indices[0]!=-1)?true:false;
				oItem1.item.transparency=deltas[0];
			}
			// Item 2
			{
				oItem2.label=oItem2.item.gameObject.name="C "+indices[1].ToString();
				oItem2.item.isActive=(indices[1]!=-1)?true:false;
				oItem2.item.transparency=deltas[1];
			}

			// Traslate Item X
			{
				Vector3 position=oItem1.item.transform.position;

				// An active button animates to its final x and rotation over 0.5 seconds; an
				// inactive one is placed there directly, since it is not shown anyway.
				if (oItem1.item.isActive)
				{
					position.x=positions[0];
					oItem1.item.TranslateInTime(position,0.5f);
					oItem1.item.RotateInTime(rotations[0],0.5f);
				}
				else
				{
					position.x=positions[0];
					oItem1.item.transform.position=position;
					oItem1.item.transform.rotation=rotations[0];
				}
			}
			// Traslate Item Y
			{
				Vector3 position=oItem2.item.transform.position;

				if (oItem2.item.isActive)
				{
					position.x=positions[1];
					oItem2.item.TranslateInTime(position,0.5f);
					oItem2.item.RotateInTime(rotations[1],0.5f);
				}
				else
				{
					position.x=positions[1];
					oItem2.item.transform.position=position;
					oItem2.item.transform.rotation=rotations[1];
				}
			}
		};


		// The current tab is set, then Update, AlignToScreen and Show are called in that order.
		tab.currentID=3;
		tab.Update();
		tab.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		tab.item.Show(true,true,0,true);

	}

	/// <summary>
	/// Builds two chart models: one with a single X axis from -10 to 10, one with a line of ten
	/// random points. It returns what DrawGraphic produces for each, the line chart first and the
	/// axis chart second.
	/// </summary>
	private static string[] createTestChart()
    {

		// Two separate models: chart receives the line and chart2 the axis, so each drawn string
		// holds one of them.
		ChartModel chart = new ChartModel();
		ChartModel chart2 = new ChartModel();
		// The axis covers -10 to 10 with the label "test", three identical string arguments, the
		// Daily x type, 0 and 24, a font size of 0.3 row heights and the current time.
		ChartAxisModel axisX = new ChartAxisModel(-10, 10,
				"test", "FFFFFFFF", "FFFFFFFF", "FFFFFFFF", EAxisXType.Daily, 0, 24, msUtility.CalculateHeightRow() * .3f, DateTime.Now);

		chart2.AddChartItem(axisX);

		List<PointModel> lCP = new List<PointModel>();
		// A single Random is shared by all ten points, so their y values come from one sequence.
		System.Random r = new System.Random();
		for (int i = 0; i < 10; i++)
		{
			// x steps by 0.1 from 0 to 0.9 (i = 9 gives about 0.9); Next(-10000, 10000) returns
			// -10000 up to 9999, since the upper bound is exclusive.
			PointModel point = new PointModel((float)i * 0.1f, r.Next(-10000, 10000));
			lCP.Add(point);
		}
		// The line's range is given as -10000 to 10000, covering every y that Next can produce.
		ChartLineModel cLine = new ChartLineModel(lCP, -10000, 10000);


		chart.AddChartItem(cLine);

		// The order of the array is fixed: index 0 is the line chart, index 1 the axis chart.
		return new string[] { chart.DrawGraphic(),chart2.DrawGraphic()};


    }

}
