/*
 * Drives a one-byte parameter whose value also picks the button's graphic state. Clicking in
 * Hidden or Classic mode sends 1 at once. In Modal mode a click opens a buttons box beside the
 * button, and choosing any box entry sends 1 and fades that entry out. Values arriving from the
 * controller replace the byte and trigger a redraw. Redraws go through refresh_status, which only
 * dims the button while a sent value awaits its reply.
 */
using UnityEngine;
using System.Collections;
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;

public class syvelinEdenHDScenario : MonoBehaviour {
	public class State {
		public bool isColored;
		public Texture2D texture;
		public Vector2 textureOffset = Vector2.zero;
		public Vector2 textureSize = Vector2.zero;
		public Color color = Color.white;
		public Color textColor = Color.white;
	}

	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinIGui3dButtonsBoxController _controller;
	/// <summary>
	/// Graphic state index for the button mesh, set either by incoming frames or by set_value.
	/// </summary>
	private	byte _value;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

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
		syvelinGui3dButtonsBox box = syvelinGui3dSystem.Create3dButtonsBox();
		box.transform.parent = transform;
		// The box is parented to this object but placed at world x and y 0, one unit in front of
		// the main camera on z. Start sizes it and hides it.
		box.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_controller = box.syvelinController;
		_controller.onSelectCallback += syvelin_OnBox_Select;
		_controller.text.text = name;
		_controller.item.layer = _btn.item.layer;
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
			refresh_status();
		};
	}

	private void Start() {
		_controller.item.size = _controller.bestFitSize;
		_controller.item.isActive = false;
		refresh_gui();
	}

	private void Update() {
	}

	private void OnEnable() {
		refresh_status();
	}

	private void OnDisable() {

	}

	private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id) {
		// Every box entry sends the same value 1, whatever its id. Stopping all coroutines first
		// leaves only one fade running.
		set_value((byte) 1);
		StopAllCoroutines();
		StartCoroutine("co_fade_out", oBtn);
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
		if(_componentGui.readOnly)
			return;
		// Clears the previous box selection before the box can be shown again.
		_controller.DeselectAll();
		switch(_componentGui.viewMode) {
		case syvelinEEdenConponentGuiViewMode.Hidden:
		case syvelinEEdenConponentGuiViewMode.Classic:
			set_value((byte) 1);
			break;
		case syvelinEEdenConponentGuiViewMode.Modal:
			_controller.item.gameObject.SetActive(true);
			_controller.text.text = name;
			_controller.item.size = _controller.bestFitSize;
			Vector3 oLossySize = _controller.item.transform.lossyScale;
			Vector3 oLocalSize = _controller.item.transform.localScale;
			// Divides out the parents' scale: a parent scale of 2 gives a lossy scale of 2, so
			// local 1 becomes 0.5 and the box ends at world scale 1.
			oLocalSize.x /= oLossySize.x;
			oLocalSize.y /= oLossySize.y;
			oLocalSize.z /= oLossySize.z;
			_controller.item.transform.localScale = oLocalSize;
			_controller.item.AlignToScreen();
			Vector3 position = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
			// Shifts from the button's renderer bounds center by half the box width to the left
			// and half its height up. It then aligns again and flattens z to 0.
			_controller.item.transform.position = new Vector3(position.x - _controller.item.size.x * 0.5f, position.y + _controller.item.size.y * 0.5f, 0.0f);
			_controller.item.AlignToScreen();
			position = _controller.item.transform.position;
			position.z = 0.0f;
			_controller.item.transform.position = position;
			syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, false, syvelin_OnLostFocus);
			break;
		}
		// Runs for every mode that gets past the readOnly check, not only Modal.
		syvelinGui3dSystem.SetBlurredBackground(_controller.item);
	}

	private void syvelin_OnLostFocus() {
		// Hides the box without sending a value.
		_controller.item.isActive = false;
		refresh_gui();
	}

	private void syvelin_eden_OnData(IFrame iFrame) {
		byte v = iFrame.GetAsUChar();
		_value = v;
		refresh_status();
	}

	/// <summary>
	/// Sends and redraws even when value already equals _value.
	/// </summary>
	private void set_value(byte value) {
		_value = value;
		_edenController.SendValue(_value);
		refresh_status();
	}

	private void waiting_state() {
		Color mc = _btn.item.mesh.color;
		mc.a = 0.25f;
		_btn.item.mesh.color = mc;
	}

	private void refresh_gui() {
		// For example, value 1 applies mesh graphic state 1. If the mesh has no such state, the
		// state block is skipped, but alpha and visibility are still reset.
		int state = (int) _value;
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
		Color mc = _btn.item.mesh.color;
		// Restores full alpha after waiting_state dimmed it to 0.25.
		mc.a = 1.0f;
		_btn.item.mesh.color = mc;
		switch(_componentGui.viewMode) {
		case syvelinEEdenConponentGuiViewMode.Hidden:
			_background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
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
		if(_edenController.waitingResponse)
			waiting_state();
		else
			refresh_gui();
	}

	IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn) {
		Color oColorMesh = oBtn.item.mesh.alphaColor;
		float alpha = 1.0f;
		float speed = 3.0f;
		// Alpha drops by 3 per second, so the entry fades from 1 to at most 0 in about a third of
		// a second, around 20 frames at 60 fps. The loop ends once the written alpha is at or
		// below 0.
		while(alpha > 0.0f) {
			alpha -= Time.deltaTime * speed;
			oColorMesh.a = alpha;
			oBtn.item.mesh.alphaColor = oColorMesh;
			yield return null;
		}
	}
}
