/*
 * Gives a 3D button with no parameter the same look as the other Eden components. It has a
 * background sized to match, applies graphic state 0 to mesh and text, and follows the hide,
 * interactive and disabled-color rules from the component GUI settings. With no parameter
 * controller, only Start, OnEnable and view changes redraw it.
 */
using UnityEngine;
using syvelin.Eden;
using syvelin.Unity.Gui;

public class syvelinEdenDummy : MonoBehaviour {
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

	public syvelinIEdenConponentGui syvelinIEdenConponentGui {
		get { return _componentGui; }
	}

	private void Awake() {
		useGUILayout = false;
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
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
		_componentGui.onViewCallback += (uint prmID, object value) => {
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			refresh_gui();
		};
	}

	private void Start() {
		refresh_gui();
	}

	private void Update() {
	}

	private void OnEnable() {
		refresh_gui();
	}

	private void refresh_gui() {
		int state = 0;
		syvelinGui3dMeshGraphicState oMeshGS = _btn.item.mesh.GetGraphicState(state);
		syvelinGui3dMeshTextGraphicState oTextGS = _btn.text.GetGraphicState(state);
		if(oMeshGS != null) {
			_btn.item.mesh.SetGraphicState(state);
			_background.item.isActive = _componentGui.enableCircle;
			if(_componentGui.enableCircle) {
				// A colored state moves its color onto the background, keeping the skin's
				// background alpha, and leaves the button mesh white.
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
			// Hidden mode makes the text and both meshes transparent and leaves isInteractive as
			// it was.
			_btn.text.transparency = 1.0f;
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
			break;
		default:
			_btn.text.transparency = _componentGui.isHide ? 1 : 0;
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if(!_componentGui.isInteractive) {
				// The disabled color goes to mesh and text alike, and the text is updated so the
				// new color shows.
				_btn.item.mesh.color = _btn.text.color = syvelinGui3dSystem.skin.textDisabledColor;
				_btn.text.Update();
			}
			break;
		}
	}
}
