/*
 * Shows a JSON-described choice list behind a 3D button. Frames from the parameter controller
 * replace the stored JSON string. A click parses it and, for type "stringlist", builds a scrolling
 * menu with one button per id/name pair under a modal region. Picking an entry records its id and
 * name; syvelin_OnLostFocus then tears the menu down and redraws the button with the picked name.
 * The _stringlist map links each menu button back to its pair and is cleared whenever a menu is
 * built or destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using fastJSON;
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;

public class syvelinEdenDynamic : MonoBehaviour {
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinIGui3dMenuProController _menu;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// The last JSON string received from the controller; it stays empty until the first frame
	/// arrives.
	/// </summary>
	private string _value = string.Empty;
	private Dictionary<syvelinIGui3dBaseController, StringListData> _stringlist = new Dictionary<syvelinIGui3dBaseController, StringListData>();
	private string _id = string.Empty;
	/// <summary>
	/// Name of the last picked entry, shown as the button label.
	/// </summary>
	private string _name = string.Empty;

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
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// background
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		_componentGui.onViewCallback += (prmID, value) => {
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			refresh_gui();
		};
	}

	private void Start() {
		refresh_gui();
	}

	private void OnEnable() {
		refresh_gui();
	}

	private void syvelin_eden_OnData(IFrame iFrame) {
		_value = iFrame.GetAsString();
		refresh_gui();
	}

	class StringListData {
		public string id = string.Empty;
		public string name = string.Empty;
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
		if(_componentGui.readOnly)
			return;
		try {
			List<object> data = null;
			// Expects an object with "type" and "data" keys. A non-object root, a missing key or a
			// type other than "stringlist" throws, and the catch below only logs it, so no menu
			// opens.
			Dictionary<string, object> objs = JSON.Parse(_value) as Dictionary<string, object>;
			if(objs == null)
				throw new syvelinException(EError.InvalidArgument, "Root node not found");
			if(!objs.ContainsKey("type"))
				throw new syvelinException(EError.InvalidArgument, "Type node not found");
			if(!objs.ContainsKey("data"))
				throw new syvelinException(EError.InvalidArgument, "Data node not found");
			string type = objs["type"].ToString();
			switch(type) {
			case "stringlist":
				data = objs["data"] as List<object>;
				break;
			default:
				throw new syvelinException(EError.InvalidArgument, "Unknown type " + type);
			}
			if(data != null) {
				_stringlist.Clear();
				_menu = syvelin.Unity.Factory.CreateMenu(_btn.item.transform, true);
				_menu.titleBar.label = name;
				_menu.horizontal = false;
				_menu.scrollBar.item.isActive = true;
				_menu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;
				// data alternates id and name. For example, ["a","Alpha","b","Beta"] yields two
				// buttons named a|Alpha and b|Beta, labelled Alpha and Beta. An odd-length list
				// throws on data[i + 1] and lands in the catch.
				for(int i = 0; i < data.Count; i += 2) {
					StringListData d = new StringListData();
					d.id = data[i].ToString();
					d.name = data[i + 1].ToString();
					syvelinIGui3dButtonProController b = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
					b.item.name = d.id + "|" + d.name;
					b.label = d.name;
					b.item.size = new Vector3(1.0f, 0.25f);
					_menu.AddItem(b);
					_stringlist.Add(b, d);
				}
				// The viewport is created only after all items are added. The menu is then placed
				// at the button's x and y with z 0.
				_menu.CreateViewPort();
				Vector3 p = _btn.item.transform.position;
				_menu.item.transform.position = new Vector3(p.x, p.y, 0.0f);
				_menu.item.size = new Vector3(1.0f, 1.0f);
				_menu.Update();
				_menu.onSelectionChangedCallback += (sender, selected, lost) => {
					if(selected != null) {
						// selected is the menu button, so its pair is looked up in _stringlist.
						// The modal region is hidden first, then the menu is destroyed.
						StringListData d = _stringlist[selected];
						_id = d.id;
						_name = d.name;
						syvelinGui3dSystem.HideModalRegion();
						syvelin_OnLostFocus();
					}
				};
				// The modal region sits under the menu, so clicking outside calls
				// syvelin_OnLostFocus and closes the menu with no pick.
				_menu.item.MoveInsideScreen();
				syvelinGui3dSystem.ShowModalRegionUnder(_menu.item, true, true, syvelin_OnLostFocus);
			}
		} catch(System.Exception e) {
			syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Shared by both exits, a pick and a click outside. It clears the map, deactivates the menu,
	/// drops its viewport and destroys its GameObject, leaving _menu null until the next click.
	/// </summary>
	private void syvelin_OnLostFocus() {
		_stringlist.Clear();
		_menu.item.isActive = false;
		_menu.DestroyViewPort();
		Destroy(_menu.item.gameObject);
		_menu = null;
		refresh_gui();
	}

	private void set_value(string value) {
		if(value != _value) {
			_value = value;
			_edenController.SendValue(_value);
			refresh_gui();
		}
	}

	private void refresh_gui() {
		_btn.text.text = _name;
		_btn.text.Update();
		int state = 0;
		syvelinGui3dMeshGraphicState oMeshGS = _btn.item.mesh.GetGraphicState(state);
		syvelinGui3dMeshTextGraphicState oTextGS = _btn.text.GetGraphicState(state);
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
		if(oTextGS != null)
			_btn.text.SetGraphicState(state);
		switch(_componentGui.viewMode) {
		case syvelinEEdenConponentGuiViewMode.Hidden:
			_btn.text.transparency = 1.0f;
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
			break;
		default:
			_btn.text.transparency = _componentGui.isHide ? 1 : 0;
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if(!_componentGui.isInteractive) {
				_btn.item.mesh.color = _btn.text.color = syvelinGui3dSystem.skin.textDisabledColor;
				_btn.text.Update();
			}
			break;
		}
		// Measures the current label and shifts it down by its own height. A label 0.2 units tall
		// gets the offset (0, -0.2, 0).
		Vector3 sz = _btn.text.MeasureText(_btn.text.text);
		_btn.text.offset = new Vector3(0.0f, -sz.y, 0.0f);
		_btn.text.Update();
	}
}
