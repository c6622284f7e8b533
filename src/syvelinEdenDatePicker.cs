/*
 * Binds a date parameter to a 3D button. Clicking opens the shared year calendar, and the picked
 * day is sent to the parameter controller as a DD/MM/YYYY string. Frames arriving from the
 * controller are parsed back from that same format. The chosen date is kept in a one-element array
 * so it can be handed straight to the calendar's SelectDays. Awake wires the callbacks and builds
 * a background button that follows the main button's size. Start, OnEnable and every data or view
 * change then redraw through refresh_status, which dims the button while a sent value awaits its
 * reply and otherwise redraws it in full.
 */
using UnityEngine;
using System;
using System.Globalization;
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;

public class syvelinEdenDatePicker : MonoBehaviour {
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// Holds exactly one date. It is set to the current time in Awake, and again whenever an
	/// incoming frame fails to parse.
	/// </summary>
	private DateTime[] _value = new DateTime[1];

	public syvelinIEdenParameterController syvelinIEdenParameterController {
		get { return _edenController; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui {
		get { return _componentGui; }
	}

	private void Awake() {
		useGUILayout = false;
		_edenController.onDataCallback += syvelin_eden_OnData;
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// background
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		// The background is a child offset 0.01 on local z from the button. It stays inactive
		// until refresh_gui turns it on for enableCircle.
		_background.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		// Keeps the background the same size as the button on every resize.
		_btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		_value[0] = DateTime.Now;
		// A view update stores the hide and interactive flags for that parameter id before
		// redrawing, so refresh_gui reads the new values.
		_componentGui.onViewCallback += (prmID, value) => {
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			refresh_status();
		};
	}

	private void Start() {
		refresh_gui();
	}

	private void Update() {
	}

	private void OnEnable() {
		refresh_status();
	}

	private void OnDisable() {

	}

	private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state) {
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
		if(_componentGui.readOnly)
			return;
		// All four listed view modes open the calendar; any other mode matches no case and the
		// click does nothing.
		switch(_componentGui.viewMode) {
		case syvelinEEdenConponentGuiViewMode.Hidden:
		case syvelinEEdenConponentGuiViewMode.Classic:
		case syvelinEEdenConponentGuiViewMode.Modal:
		case syvelinEEdenConponentGuiViewMode.TextOnly:
			Vector3 v = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
			syvelinIGui3dYearCalendarProController oYearCalendarPro = syvelinGui3dSystem.sharedYearCalendarPro;
			// Assigned rather than added because the calendar is shared: this replaces whatever
			// handler another picker left, so only this picker receives the chosen day.
			oYearCalendarPro.onDaySelectedCallback = syvelin_OnSelectDay;
			Vector3 oLossySize = oYearCalendarPro.item.transform.lossyScale;
			Vector3 oLocalSize = oYearCalendarPro.item.transform.localScale;
			// Dividing local scale by world scale cancels the parents' scale. For example, a
			// parent scale of 2 gives a lossy scale of 2, so local 1 becomes 0.5 and the calendar
			// ends up at world scale 1.
			oLocalSize.x /= oLossySize.x;
			oLocalSize.y /= oLossySize.y;
			oLocalSize.z /= oLossySize.z;
			oYearCalendarPro.item.transform.localScale = oLocalSize;
			// The calendar spans the camera's visible world width and is 1.5 units tall. After
			// aligning it to the screen, z is forced to 0.
			oYearCalendarPro.item.size = new Vector3(v.x, 1.5f, 0.0f);
			oYearCalendarPro.item.AlignToScreen();
			Vector3 position = oYearCalendarPro.item.transform.position;
			position.z = 0.0f;
			oYearCalendarPro.item.transform.position = position;
			oYearCalendarPro.SelectDays(_value);
			oYearCalendarPro.Update();
			oYearCalendarPro.item.Show(true, true);
			// Clicking outside the calendar calls syvelin_OnLostFocus, which hides it without
			// changing the date.
			syvelinGui3dSystem.ShowModalRegionUnder(oYearCalendarPro.item, true, false, syvelin_OnLostFocus);
			break;
		}
	}

	private void syvelin_OnLostFocus() {
		syvelinGui3dSystem.sharedYearCalendarPro.item.Show(false, true);
		refresh_gui();
	}

	private void syvelin_OnUp(syvelinSelectionManager.SelectionData oData) {
	}

	/// <summary>
	/// A picked day closes the modal region and the calendar before the value is stored and sent.
	/// </summary>
	private void syvelin_OnSelectDay(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button) {
		syvelinGui3dSystem.HideModalRegion();
		sender.item.Show(false, true);
		set_value(sender.selectedDate);
	}

	private void syvelin_eden_OnData(IFrame iFrame) {
		string str = iFrame.GetAsString();
		int year = 0;
		int month = 0;
		int day = 0;
		try {
			// Expects DD/MM/YYYY: day at index 0-1, month at 3-4, year at 6-9, with the separators
			// not checked. A short string, non-digits, or an impossible day such as 31 in month 2
			// throws, and the date falls back to now.
			day = int.Parse(str.Substring(0, 2));
			month = int.Parse(str.Substring(3, 2));
			year = int.Parse(str.Substring(6, 4));
			_value[0] = new DateTime(year, month, day);
		} catch(Exception) {
			_value[0] = DateTime.Now;
		}
		refresh_status();
	}

	private void set_value(DateTime oDate) {
		if(oDate != _value[0]) {
			// Drops the time of day, so the stored and sent value is the date alone. For example,
			// day 5 of month 9 is sent as 05/09/ followed by the year padded to four digits.
			_value[0] = new DateTime(oDate.Year, oDate.Month, oDate.Day);
			_edenController.SendValue(_value[0].Day.ToString("D2") + "/" + _value[0].Month.ToString("D2") + "/" + _value[0].Year.ToString("D4"));
			// Shows the dimmed waiting look for as long as the controller reports waitingResponse.
			refresh_status();
		}
	}

	private void waiting_state() {
		Color mc = _btn.item.mesh.color;
		Color tc = _btn.text.color;
		// Drops both mesh and text alpha to 0.25 while a reply is pending. refresh_gui restores
		// text alpha to 1.
		mc.a = tc.a = 0.25f;
		_btn.item.mesh.color = mc;
		_btn.text.color = tc;
	}

	private void refresh_gui() {
		Color tc = _btn.text.color;
		tc.a = 1.0f;
		_btn.text.color = tc;
		int state = 0;
		syvelinGui3dMeshGraphicState oMeshGS = _btn.item.mesh.GetGraphicState(state);
		if(oMeshGS != null) {
			_btn.item.mesh.SetGraphicState(state);
			_background.item.isActive = _componentGui.enableCircle;
			if(_componentGui.enableCircle) {
				if(oMeshGS.isColored) {
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(oMeshGS.color.r, oMeshGS.color.g, oMeshGS.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
			}
		}
		// The text is cleared for every mode; only TextOnly writes the date back.
		_btn.text.text = string.Empty;
		switch(_componentGui.viewMode) {
		case syvelinEEdenConponentGuiViewMode.Hidden:
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
			break;
		case syvelinEEdenConponentGuiViewMode.TextOnly:
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
			try {
				// Formats as a two-digit day, the full month name and the year in the text locale.
				// If that culture can't be created, en-us is used instead.
				_btn.text.text = _value[0].ToString("dd MMMM yyyy", CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale));
			} catch(Exception) {
				_btn.text.text = _value[0].ToString("dd MMMM yyyy", CultureInfo.GetCultureInfo("en-us"));
			}
			_btn.text.anchor = TextAnchor.UpperLeft;
			_btn.text.offset = Vector3.zero;
			// Transparency 1 hides the text; 0 shows it.
			_btn.text.transparency = _componentGui.isHide ? 1 : 0;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if(!_componentGui.isInteractive)
				_btn.text.color = syvelinGui3dSystem.skin.textDisabledColor;
			_btn.text.Update();
			break;
		default:
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if(!_componentGui.isInteractive)
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			break;
		}
	}

	private void refresh_status() {
		// While a sent value awaits its reply, only the dimmed state is shown; the full redraw
		// waits for the next data frame or view change.
		if(_edenController.waitingResponse)
			waiting_state();
		else
			refresh_gui();
	}
}
