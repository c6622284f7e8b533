/*
 * Drives the climate row and its pop-up panels for one Clima scene-graph node. The constructor
 * stores the node and syncs the row with the current edit mode. When both row and node exist, it
 * hooks the row's pop-up click, which builds a main pop-up with power scenarios, an on/off switch,
 * a timed thermostat, five drop-downs, a set-point tuner and a temperature readout, each wired
 * both ways to its node child. Widget callbacks write into the node children with SetValue, while
 * node callbacks branch on EChanger: Model changes go out through the IEveClientController and Eve
 * changes are mirrored back into the widgets. Closing a pop-up, a scene reload and Destroy drop
 * the pop-up references, and close and Destroy also detach the node handlers.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class climaMVController : IBaseMVController
{

	/// <summary>
	/// Source of every value shown in the row and pop-ups; Destroy sets it to null, after which
	/// referenceID falls back to "-1".
	/// </summary>
	private syvelin.Eden.SceneGraph.Clima _climaNode;
	/// <summary>
	/// Receives DispatchNodeValue from every event handler on its Model branch; cleared by Destroy.
	/// </summary>
	private IEveClientController _eve;
	/// <summary>
	/// Row widget whose pop-up click opens the climate panel and whose isTimerMode follows the edit
	/// mode.
	/// </summary>
	private syvelinIGui3dEveRowClimaProController _climaRow;

	/// <summary>
	/// Main pop-up shell; set on each row click and set back to null by its close handler, the
	/// chrono pop-up's close handler, a scene reload or Destroy.
	/// </summary>
	private syvelinIGui3dEvePopUpProController _popUpGfx;
	/// <summary>
	/// Second pop-up shell for the weekly temperature table, opened from inside the main panel.
	/// </summary>
	private syvelinIGui3dEvePopUpProController _popUpChronoThermostatGfx;
	/// <summary>
	/// Panel inside the main pop-up; the node handlers below write straight into it, so they must
	/// only be attached while it exists.
	/// </summary>
	private syvelinIGui3dEveClimaProController _climaPopUp;
	/// <summary>
	/// Table widget inside the chrono pop-up; onPopUpValueChangeCallback pushes temperatures and
	/// mode into it.
	/// </summary>
	private syvelinIGui3dEveChronothermostatProController _chronothermostatGfxPopUp;
	private msSceneController _msSceneController;
	/// <summary>
	/// Supplies texture, colour and texture transform for the header icon of both pop-ups.
	/// </summary>
	private syvelin.Eden.SceneGraph.Icon _tmpIcon;

	/// <summary>
	/// Scratch colour shared by all five drop-down loops; each entry overwrites it, so after the
	/// pop-up is built it holds the last entry's colour.
	/// </summary>
	Color32 iconColor = Color.clear;

	/// <summary>
	/// closeLayerOnBack decides whether closing the main pop-up also hides the pop-up layer;
	/// msSceneController is optional and is only used to refresh the scene after a node removal in
	/// EditUI mode.
	/// </summary>
	public climaMVController (syvelin.Eden.SceneGraph.Clima climaNode, IEveClientController eve, syvelinIGui3dEveRowClimaProController climaRow, ResourcesManager m_resources, syvelin.Eden.SceneGraph.Icon tmpIcon, bool closeLayerOnBack = true, msSceneController msSceneController = null)
	{
		_climaNode = climaNode;
		_eve = eve;
		_climaRow = climaRow;
		_tmpIcon = tmpIcon;
		_msSceneController = msSceneController;

		// Applies the current edit mode once before subscribing, so the row starts in the right
		// timer state even if the mode never changes afterwards.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;

		// On scene reload, any open pop-up GameObjects are destroyed directly and their fields
		// nulled, so the destroy checks later in this class see nothing left open.
		global::msSceneController.onReloadScene += delegate {
			if (_popUpGfx != null) {
				GameObject.Destroy(_popUpGfx.item.gameObject);
				_popUpGfx = null;
			}

			if (_popUpChronoThermostatGfx != null) {
				GameObject.Destroy(_popUpChronoThermostatGfx.item.gameObject);
				_popUpChronoThermostatGfx = null;
			}
		};

		// Without a row or a node no pop-up wiring is done, and clicks on the row build nothing.
		if (_climaRow != null && _climaNode != null) {
			// Each click builds a fresh pop-up and panel from scratch; the lambda captures
			// m_resources and closeLayerOnBack from the constructor.
			_climaRow.onClimaPopUpClick += delegate(syvelinIGui3dEveRowClimaProController sender) { 
				_popUpGfx = msFactory.CreatePopUp ();
				_popUpGfx.iconTexture = m_resources.GetTexture2D (_tmpIcon.srcId);
				// The pop-up is sized to the camera's world view delta on x and y, so it spans the
				// visible area; the size's z is left at 0.
				_popUpGfx.item.size = new Vector3 (syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
				_popUpGfx.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
				// Keeps x and y from the screen alignment and only sets z to -0.05.
				_popUpGfx.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y, -0.05f);
				// With enableColors the icon's own RGBA is used; otherwise the icon is drawn
				// white.
				if (_tmpIcon.enableColors) {
					_popUpGfx.iconColor = new Color32 (_tmpIcon.color.r, _tmpIcon.color.g, _tmpIcon.color.b, _tmpIcon.color.a);
				} else {
					_popUpGfx.iconColor = Color.white;
				}
				// Offset and size are read as two-element arrays, index 0 for x and index 1 for y.
				_popUpGfx.iconTextureOffset = new Vector2 (_tmpIcon.textureTransform.offset [0], _tmpIcon.textureTransform.offset [1]);
				_popUpGfx.iconTextureSize = new Vector2 (_tmpIcon.textureTransform.size [0], _tmpIcon.textureTransform.size [1]);
				_popUpGfx.title = _climaNode.name;

				_climaPopUp = msFactory.CreateClima ();
				// The panel is one row height shorter than the pop-up; e.g. with a pop-up 10 high
				// and CalculateHeightRow(0) returning 1, the panel is 9 high.
				_climaPopUp.item.size = new Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0));
				// Moved down by the same row height and placed 0.001 lower on z than the pop-up,
				// e.g. -0.051 against -0.05.
				_climaPopUp.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), _popUpGfx.item.transform.localPosition.z - 0.001f);

				// Stays null when there is no powerOnScenario and is then passed to SetIcon as
				// null.
				IconModel IOffIconModel = null;
				if (_climaNode.powerOnScenario != null) {
					IOffIconModel = new IconModel();
					Texture2D IOffT2d = m_resources.GetTexture2D (_climaNode.powerOnScenario.icons [0].srcId);
					Texture2D IOnT2d = m_resources.GetTexture2D (_climaNode.powerOnScenario.icons [0].srcId);

					// Both off and on states take their size and offset from icons[0], so this
					// scenario needs at least one icon.
					Vector3 IOffValue1 = new Vector3 (_climaNode.powerOnScenario.icons [0].textureTransform.size [0], _climaNode.powerOnScenario.icons [0].textureTransform.size [1]);
					Vector3 IOffValue2 = new Vector3 (_climaNode.powerOnScenario.icons [0].textureTransform.offset [0], _climaNode.powerOnScenario.icons [0].textureTransform.offset [1]);
					Vector3 IOnValue1 = new Vector3 (_climaNode.powerOnScenario.icons [0].textureTransform.size [0], _climaNode.powerOnScenario.icons [0].textureTransform.size [1]);
					Vector3 IOnValue2 = new Vector3 (_climaNode.powerOnScenario.icons [0].textureTransform.offset [0], _climaNode.powerOnScenario.icons [0].textureTransform.offset [1]);

					// Off defaults to white and on to the skin's selection colour; with
					// enableColors both are replaced by icons[0]'s colour.
					Color32 IOffValue3 = Color.white;
					Color32 IOnValue3 = syvelin.Unity.Gui.System.skin.selectionColor;
					if (_climaNode.powerOnScenario.icons [0].enableColors) {
						IOffValue3 = new Color32 (_climaNode.powerOnScenario.icons [0].color.r, _climaNode.powerOnScenario.icons [0].color.g, _climaNode.powerOnScenario.icons [0].color.b, _climaNode.powerOnScenario.icons [0].color.a);
						IOnValue3 = new Color32 (_climaNode.powerOnScenario.icons [0].color.r, _climaNode.powerOnScenario.icons [0].color.g, _climaNode.powerOnScenario.icons [0].color.b, _climaNode.powerOnScenario.icons [0].color.a);
					}

					// Init takes the off texture, size, offset and colour, then the same four for
					// the on state, then the title; the trailing constants are the same for every
					// icon model built here.
					IOffIconModel.Init(IOffT2d, IOffValue1, IOffValue2, IOffValue3, IOnT2d, IOnValue1, IOnValue2, IOnValue3, _climaNode.powerOnScenario.usertitle, false, false, -1.0f, EEditMode.Normal);
					// Node-to-widget handler; it is removed again in the main pop-up's close
					// handler and in Destroy.
					_climaNode.powerOnScenario.onValueChangeCallback += onSwitchOnChange;

					// Widget-to-node direction: a true toggle writes 1 and a false toggle writes
					// 0.
					_climaPopUp.SwitchOnScenario.onValueChangeCallback += delegate(syvelinIGui3dEveRowScenarioProController senders) { 
						if (senders.GetValue()) {
							_climaNode.powerOnScenario.SetValue (1);
						} else {
							_climaNode.powerOnScenario.SetValue (0);
						}
					};

				}

				// Built from powerOffScenario and handed to SetIcon as its first argument.
				IconModel IOnIconModel = null;
				if (_climaNode.powerOffScenario != null) {
					IOnIconModel = new IconModel();
					Texture2D IOffT2d = m_resources.GetTexture2D (_climaNode.powerOffScenario.icons [0].srcId);
					Texture2D IOnT2d = m_resources.GetTexture2D (_climaNode.powerOffScenario.icons [0].srcId);

					Vector3 IOnValue1 = new Vector3 (_climaNode.powerOffScenario.icons [0].textureTransform.size [0], _climaNode.powerOffScenario.icons [0].textureTransform.size [1]);
					Vector3 IOnValue2 = new Vector3 (_climaNode.powerOffScenario.icons [0].textureTransform.offset [0], _climaNode.powerOffScenario.icons [0].textureTransform.offset [1]);
					// As with the power-on scenario, every state vector here comes from icons[0].
					Vector3 IOnValue3 = new Vector3 (_climaNode.powerOffScenario.icons [0].textureTransform.size [0], _climaNode.powerOffScenario.icons [0].textureTransform.size [1]);
					Vector3 IOnValue4 = new Vector3 (_climaNode.powerOffScenario.icons [0].textureTransform.offset [0], _climaNode.powerOffScenario.icons [0].textureTransform.offset [1]);


					Color32 IOnValue5 = Color.white;
					Color32 IOnValue6 = syvelin.Unity.Gui.System.skin.selectionColor;
					if (_climaNode.powerOffScenario.icons [0].enableColors) {
						IOnValue5 = new Color32 (_climaNode.powerOffScenario.icons [0].color.r, _climaNode.powerOffScenario.icons [0].color.g, _climaNode.powerOffScenario.icons [0].color.b, _climaNode.powerOffScenario.icons [0].color.a);
						IOnValue6 = new Color32 (_climaNode.powerOffScenario.icons [0].color.r, _climaNode.powerOffScenario.icons [0].color.g, _climaNode.powerOffScenario.icons [0].color.b, _climaNode.powerOffScenario.icons [0].color.a);
					}

					// The colours are passed as IOnValue5 for the off state and IOnValue6 for the
					// on state.
					IOnIconModel.Init(IOffT2d, IOnValue1, IOnValue2, IOnValue5, IOnT2d, IOnValue3, IOnValue4, IOnValue6, _climaNode.powerOffScenario.usertitle, false, false, -1.0f, EEditMode.Normal);
					_climaNode.powerOffScenario.onValueChangeCallback += onSwitchOffChange;
					_climaPopUp.SwitchOffScenario.onValueChangeCallback += delegate(syvelinIGui3dEveRowScenarioProController senders) {
						if (senders.GetValue()) {
							_climaNode.powerOffScenario.SetValue (1);
						} else {
							_climaNode.powerOffScenario.SetValue (0);
						}
					};
				}

				IconModel iconSwitch = null;
				// Unlike the scenarios, the switch reads its off state from icons[0] and its on
				// state from icons[1], so it needs at least two icons.
				if (_climaNode.onOffSwitch != null) {
					iconSwitch = new IconModel();
					Texture2D IOffT2d = m_resources.GetTexture2D (_climaNode.onOffSwitch.icons [0].srcId);
					Texture2D IOnT2d = m_resources.GetTexture2D (_climaNode.onOffSwitch.icons [0].srcId);

					Vector3 IOffValue1 = new Vector3 (_climaNode.onOffSwitch.icons [0].textureTransform.size [0], _climaNode.onOffSwitch.icons [0].textureTransform.size [1]);
					Vector3 IOffValue2 = new Vector3 (_climaNode.onOffSwitch.icons [0].textureTransform.offset [0], _climaNode.onOffSwitch.icons [0].textureTransform.offset [1]);
					Vector3 IOnValue1 = new Vector3 (_climaNode.onOffSwitch.icons [1].textureTransform.size [0], _climaNode.onOffSwitch.icons [1].textureTransform.size [1]);
					Vector3 IOnValue2 = new Vector3 (_climaNode.onOffSwitch.icons [1].textureTransform.offset [0], _climaNode.onOffSwitch.icons [1].textureTransform.offset [1]);

					Color32 IOffValue3 = Color.white;
					Color32 IOnValue3 = syvelin.Unity.Gui.System.skin.selectionColor;
					if (_climaNode.onOffSwitch.icons [0].enableColors) {
						IOffValue3 = new Color32 (_climaNode.onOffSwitch.icons [0].color.r, _climaNode.onOffSwitch.icons [0].color.g, _climaNode.onOffSwitch.icons [0].color.b, _climaNode.onOffSwitch.icons [0].color.a);
					}
					// Each state's colour is overridden independently, so one state can be tinted
					// while the other keeps its default.
					if (_climaNode.onOffSwitch.icons [1].enableColors) {
						IOnValue3 = new Color32 (_climaNode.onOffSwitch.icons [1].color.r, _climaNode.onOffSwitch.icons [1].color.g, _climaNode.onOffSwitch.icons [1].color.b, _climaNode.onOffSwitch.icons [1].color.a);
					}

					iconSwitch.Init (IOffT2d, IOffValue1, IOffValue2, IOffValue3, IOnT2d, IOnValue1, IOnValue2, IOnValue3, _climaNode.onOffSwitch.usertitle, false, false, -1.0f, EEditMode.Normal);
					_climaNode.onOffSwitch.onValueChangeCallback += onSwitchOnOffChange;
					_climaPopUp.SwitchOnOff.onValueChangeCallback += delegate(syvelinIGui3dEveRowSwitchProController senders) { 
						if (senders.GetValue()) {
							_climaNode.onOffSwitch.SetValue (1);
						} else {
							_climaNode.onOffSwitch.SetValue (0);
						}
					};
				}

				IconModel iconSwitchChronothermostat = null;
				// Copy, paste and edit models are always created, but Init only runs on them when
				// a timed thermostat exists.
				IconModel iconCopy = new IconModel();
				IconModel iconPaste = new IconModel();
				IconModel iconEdit = new IconModel();
				// Stays false unless the thermostat mode is exactly 1; mode 0 or any other value
				// leaves it false.
				bool isC = false;
				// Reads icons[0] to icons[4]: off, on, copy, paste and edit, in that order, so the
				// thermostat must carry at least five icons.
				if (_climaNode.timedThermostat != null) {
					iconSwitchChronothermostat = new IconModel();
					Texture2D IOffT2d = m_resources.GetTexture2D (_climaNode.timedThermostat.icons [0].srcId);
					Texture2D IOnT2d = m_resources.GetTexture2D (_climaNode.timedThermostat.icons [1].srcId);

					Vector3 IOffValue1 = new Vector3 (_climaNode.timedThermostat.icons [0].textureTransform.size [0], _climaNode.timedThermostat.icons [0].textureTransform.size [1]);
					Vector3 IOffValue2 = new Vector3 (_climaNode.timedThermostat.icons [0].textureTransform.offset [0], _climaNode.timedThermostat.icons [0].textureTransform.offset [1]);
					Vector3 IOnValue1 = new Vector3 (_climaNode.timedThermostat.icons [1].textureTransform.size [0], _climaNode.timedThermostat.icons [1].textureTransform.size [1]);
					Vector3 IOnValue2 = new Vector3 (_climaNode.timedThermostat.icons [1].textureTransform.offset [0], _climaNode.timedThermostat.icons [1].textureTransform.offset [1]);

					Color32 IOffValue3 = Color.white;
					Color32 IOnValue3 = syvelin.Unity.Gui.System.skin.selectionColor;
					if (_climaNode.timedThermostat.icons [0].enableColors) {
						IOffValue3 = new Color32 (_climaNode.timedThermostat.icons [0].color.r, _climaNode.timedThermostat.icons [0].color.g, _climaNode.timedThermostat.icons [0].color.b, _climaNode.timedThermostat.icons [0].color.a);
					}
					if (_climaNode.timedThermostat.icons [1].enableColors) {
						IOnValue3 = new Color32 (_climaNode.timedThermostat.icons [1].color.r, _climaNode.timedThermostat.icons [1].color.g, _climaNode.timedThermostat.icons [1].color.b, _climaNode.timedThermostat.icons [1].color.a);
					}

					iconSwitchChronothermostat.Init (IOffT2d, IOffValue1, IOffValue2, IOffValue3, IOnT2d, IOnValue1, IOnValue2, IOnValue3, _climaNode.timedThermostat.usertitle, false, false, -1.0f, EEditMode.Normal);

					Texture2D iconCopyT2d = m_resources.GetTexture2D (_climaNode.timedThermostat.icons [2].srcId);
					Vector3 iconCopyV1 = new Vector3 (_climaNode.timedThermostat.icons [2].textureTransform.size [0], _climaNode.timedThermostat.icons [2].textureTransform.size [1]);
					Vector3 iconCopyV2 = new Vector3 (_climaNode.timedThermostat.icons [2].textureTransform.offset [0], _climaNode.timedThermostat.icons [2].textureTransform.offset [1]);
					Color32 iconCopyColor = Color.white;
					if (_climaNode.timedThermostat.icons [2].enableColors) {
						iconCopyColor = new Color32 (_climaNode.timedThermostat.icons [2].color.r, _climaNode.timedThermostat.icons [2].color.g, _climaNode.timedThermostat.icons [2].color.b, _climaNode.timedThermostat.icons [2].color.a);
					}
					// Single-state icon: the on slot gets a null texture, zero vectors, a clear
					// colour and an empty title.
					iconCopy.Init (iconCopyT2d, iconCopyV1, iconCopyV2, iconCopyColor, null, Vector3.zero, Vector3.zero, Color.clear, string.Empty, false, false, -1.0f, EEditMode.Normal);

					Texture2D iconPasteT2d = m_resources.GetTexture2D (_climaNode.timedThermostat.icons [3].srcId);
					Vector3 iconPasteV1 = new Vector3 (_climaNode.timedThermostat.icons [3].textureTransform.size [0], _climaNode.timedThermostat.icons [3].textureTransform.size [1]);
					Vector3 iconPasteV2 = new Vector3 (_climaNode.timedThermostat.icons [3].textureTransform.offset [0], _climaNode.timedThermostat.icons [3].textureTransform.offset [1]);
					Color32 iconPasteColor = Color.white;
					if (_climaNode.timedThermostat.icons [3].enableColors) {
						iconPasteColor = new Color32 (_climaNode.timedThermostat.icons [3].color.r, _climaNode.timedThermostat.icons [3].color.g, _climaNode.timedThermostat.icons [3].color.b, _climaNode.timedThermostat.icons [3].color.a);
					}
					iconPaste.Init (iconPasteT2d, iconPasteV1, iconPasteV2, iconPasteColor, null, Vector3.zero, Vector3.zero, Color.clear, string.Empty, false, false, -1.0f, EEditMode.Normal);

					Texture2D iconEditT2d = m_resources.GetTexture2D (_climaNode.timedThermostat.icons [4].srcId);
					Vector3 iconEditV1 = new Vector3 (_climaNode.timedThermostat.icons [4].textureTransform.size [0], _climaNode.timedThermostat.icons [4].textureTransform.size [1]);
					Vector3 iconEditV2 = new Vector3 (_climaNode.timedThermostat.icons [4].textureTransform.offset [0], _climaNode.timedThermostat.icons [4].textureTransform.offset [1]);
					Color32 iconEditColor = Color.white;
					if (_climaNode.timedThermostat.icons [4].enableColors) {
						iconEditColor = new Color32 (_climaNode.timedThermostat.icons [4].color.r, _climaNode.timedThermostat.icons [4].color.g, _climaNode.timedThermostat.icons [4].color.b, _climaNode.timedThermostat.icons [4].color.a);
					}
					iconEdit.Init (iconEditT2d, iconEditV1, iconEditV2, iconEditColor, null, Vector3.zero, Vector3.zero, Color.clear, string.Empty, false, false, -1.0f, EEditMode.Normal);

					if (_climaNode.timedThermostat.mode == 0) {
						isC = false;
					} else if (_climaNode.timedThermostat.mode == 1) {
						isC = true;
					}
						


					// Row toggle in the panel writes 1 or 0 to the thermostat, the same as the
					// scenario toggles.
					_climaPopUp.Chronothermostat.onValueChangeCallback += delegate(syvelinIGui3dEveRowChronothermostatProController senderTimedThermostat) {
						if (senderTimedThermostat.GetValue()) {
							_climaNode.timedThermostat.SetValue (1);
						} else {
							_climaNode.timedThermostat.SetValue (0);
						}
					}; 

					// Opening the table builds a second pop-up on top of the main one each time it
					// is clicked.
					_climaPopUp.Chronothermostat.onChronothermostatPopUpClick += delegate(syvelinIGui3dEveRowChronothermostatProController senderTimedThermostat) {
						_popUpChronoThermostatGfx = msFactory.CreatePopUp ();
						// Uses the constructor's tmpIcon parameter for the header icon.
						_popUpChronoThermostatGfx.iconTexture = m_resources.GetTexture2D (tmpIcon.srcId);
						if (tmpIcon.enableColors) {
							_popUpChronoThermostatGfx.iconColor = new Color32 (tmpIcon.color.r, tmpIcon.color.g, tmpIcon.color.b, tmpIcon.color.a);
						} else {
							_popUpChronoThermostatGfx.iconColor = Color.white;
						}
						_popUpChronoThermostatGfx.iconTextureOffset = new Vector2 (tmpIcon.textureTransform.offset [0], tmpIcon.textureTransform.offset [1]);
						_popUpChronoThermostatGfx.iconTextureSize = new Vector2 (tmpIcon.textureTransform.size [0], tmpIcon.textureTransform.size [1]);
						_popUpChronoThermostatGfx.title = _climaNode.timedThermostat.name;
						// Placed at z -1.0, well in front of the main pop-up's -0.05.
						_popUpChronoThermostatGfx.item.transform.localPosition = new Vector3 (_popUpChronoThermostatGfx.item.transform.localPosition.x, _popUpChronoThermostatGfx.item.transform.localPosition.y, -1.0f);

						_chronothermostatGfxPopUp = msFactory.CreateChronothermostat (_popUpChronoThermostatGfx.title);
						_chronothermostatGfxPopUp.SetIcon (iconEdit, iconCopy, iconPaste, iconSwitchChronothermostat);
						_chronothermostatGfxPopUp.item.size = new Vector3 (_popUpChronoThermostatGfx.item.size.x, _popUpChronoThermostatGfx.item.size.y - msUtility.CalculateHeightRow (0));
						// Like the main panel, it is one row shorter and shifted down by one row;
						// its z sits a further 1.0 below the pop-up, e.g. -2.0.
						_chronothermostatGfxPopUp.item.transform.localPosition = new Vector3 (_popUpChronoThermostatGfx.item.transform.localPosition.x, _popUpChronoThermostatGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow (0), _popUpChronoThermostatGfx.item.transform.localPosition.z - 1.0f);
						_popUpChronoThermostatGfx.list.AddItem (_chronothermostatGfxPopUp);

						// The thermostat's min, max and step are copied before any value is set on
						// the widget.
						_chronothermostatGfxPopUp.valueMin = _climaNode.timedThermostat.min;
						_chronothermostatGfxPopUp.valueMax = _climaNode.timedThermostat.max;
						_chronothermostatGfxPopUp.valueStep = _climaNode.timedThermostat.step;

						// Mode 0 maps to false and 1 to true; any other mode leaves the widget as
						// created.
						if (_climaNode.timedThermostat.mode == 0) {
							_chronothermostatGfxPopUp.SetValue (false);
						} else if (_climaNode.timedThermostat.mode == 1) {
							_chronothermostatGfxPopUp.SetValue (true);
						}
						_chronothermostatGfxPopUp.SetValue (_climaNode.timedThermostat.temperatures);

						// Shown only after the widget is filled, so it first appears with the
						// node's values.
						syvelin.Unity.Gui.System.ShowLayerPopUp (_popUpChronoThermostatGfx);

						// Closing destroys the table widget, detaches the table handler from the
						// node and clears both pop-up fields.
						_popUpChronoThermostatGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s) {
							GameObject.Destroy (_chronothermostatGfxPopUp.item.gameObject);
							_chronothermostatGfxPopUp = null;

							if (_climaNode != null && _climaNode.timedThermostat != null) {
								_climaNode.timedThermostat.onValueChangeCallback -= onPopUpValueChangeCallback;
							}
							_popUpChronoThermostatGfx = null;
							_popUpGfx = null;
						};

						_chronothermostatGfxPopUp.onStateChangeCallback = delegate(syvelinIGui3dEveChronothermostatProController sende) {
							if (sende.GetStateValue()) {
								_climaNode.timedThermostat.SetValue (1);
							} else {
								_climaNode.timedThermostat.SetValue (0);
							}
						}; 

						// Single-cell edits are forwarded as day, hour and value; the next
						// callback sends the whole table instead.
						_chronothermostatGfxPopUp.onTemperatureChangeCallback = delegate (syvelinIGui3dEveChronothermostatProController send, int day, int hour, float value) {
							_climaNode.timedThermostat.SetValue (day, hour, value);
						};

						_chronothermostatGfxPopUp.onTemperaturesChangeCallback = delegate (syvelinIGui3dEveChronothermostatProController sen) {
							_climaNode.timedThermostat.SetValue (sen.GetTemperaturesValue ());
						};

						// Attached last, once _chronothermostatGfxPopUp exists, because that
						// handler writes into it; its close handler and Destroy remove it.
						_climaNode.timedThermostat.onValueChangeCallback += onPopUpValueChangeCallback;
					}; 

					// Row-level thermostat handler, attached on each main pop-up open and removed
					// on close.
					_climaNode.timedThermostat.onValueChangeCallback += onTimedThermostatChange;
				}

				// Absent node children pass null models here; isC carries the thermostat mode
				// computed above.
				_climaPopUp.SetIcon (IOnIconModel, IOffIconModel, iconSwitchChronothermostat, iconCopy, iconPaste, iconEdit, iconSwitch, isC, false);

				// Each label stays empty when its node child is absent.
				string strA = string.Empty; // Modo
				string strB = string.Empty; // FanSpeed
				string strC = string.Empty; // VerticalVane
				string strD = string.Empty; // HorizontalVane
				string strE = string.Empty; // Season


				// Adds one entry per description and reads icons by the same index, so icons must
				// be at least as long as descriptions; e.g. three descriptions add entries 0, 1
				// and 2 from icons[0] to icons[2].
				if (_climaNode.mode != null) {
					for (int i = 0; i < _climaNode.mode.descriptions.Count; i++) {
						Texture2D tex2d = m_resources.GetTexture2D (_climaNode.mode.icons [i].srcId);
						if (_climaNode.mode.icons [i].enableColors) {
							iconColor = new Color32 (_climaNode.mode.icons [i].color.r, _climaNode.mode.icons [i].color.g, _climaNode.mode.icons [i].color.b, _climaNode.mode.icons [i].color.a);
						} else {
							iconColor = Color.white;
						}
					
						_climaPopUp.ModeDropDown.AddItem (string.Empty, iconColor, tex2d, msUtility.textureTransform (_climaNode.mode.icons [i].textureTransform.size, _climaNode.mode.icons [i].textureTransform.offset));
					}
					// The node value is used directly as the selected index, and Update redraws
					// the drop-down.
					_climaPopUp.ModeDropDown.selectedItem = _climaNode.mode.value;
					_climaPopUp.ModeDropDown.Update ();
					_climaPopUp.ModeDropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders) {
						// The selected index is cast to byte, so an index of 256 would be written
						// as 0.
						_climaNode.mode.SetValue ((byte)senders.selectedItem); 
					};
					_climaNode.mode.onValueChangeCallback += onModeChange;
					strA = _climaNode.mode.usertitle;
				}

				if (_climaNode.fanSpeed != null) {
					for (int i = 0; i < _climaNode.fanSpeed.descriptions.Count; i++) {
						Texture2D tex2d = m_resources.GetTexture2D (_climaNode.fanSpeed.icons [i].srcId);
						if (_climaNode.fanSpeed.icons [i].enableColors) {
							iconColor = new Color32 (_climaNode.fanSpeed.icons [i].color.r, _climaNode.fanSpeed.icons [i].color.g, _climaNode.fanSpeed.icons [i].color.b, _climaNode.fanSpeed.icons [i].color.a);
						} else {
							iconColor = Color.white;
						}
						_climaPopUp.FanSpeedDropDown.AddItem (string.Empty, iconColor, tex2d, msUtility.textureTransform (_climaNode.fanSpeed.icons [i].textureTransform.size, _climaNode.fanSpeed.icons [i].textureTransform.offset));
					}
					_climaPopUp.FanSpeedDropDown.selectedItem = _climaNode.fanSpeed.value;
					_climaPopUp.FanSpeedDropDown.Update ();
					_climaPopUp.FanSpeedDropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders) {
						_climaNode.fanSpeed.SetValue ((byte)senders.selectedItem); 
					};
					_climaNode.fanSpeed.onValueChangeCallback += onFanSpeedChange;
					strB = _climaNode.fanSpeed.usertitle;
				}

				if (_climaNode.verticalVanePosition != null) {
					for (int i = 0; i < _climaNode.verticalVanePosition.descriptions.Count; i++) {
						Texture2D tex2d = m_resources.GetTexture2D (_climaNode.verticalVanePosition.icons [i].srcId);
						if (_climaNode.verticalVanePosition.icons [i].enableColors) {
							iconColor = new Color32 (_climaNode.verticalVanePosition.icons [i].color.r, _climaNode.verticalVanePosition.icons [i].color.g, _climaNode.verticalVanePosition.icons [i].color.b, _climaNode.verticalVanePosition.icons [i].color.a);
						} else {
							iconColor = Color.white;
						}
						_climaPopUp.VerticalVanePositionDropDown.AddItem (string.Empty, iconColor, tex2d, msUtility.textureTransform (_climaNode.verticalVanePosition.icons [i].textureTransform.size, _climaNode.verticalVanePosition.icons [i].textureTransform.offset));
					}
					_climaPopUp.VerticalVanePositionDropDown.selectedItem = _climaNode.verticalVanePosition.value;
					_climaPopUp.VerticalVanePositionDropDown.Update ();
					_climaPopUp.VerticalVanePositionDropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders) {
						_climaNode.verticalVanePosition.SetValue ((byte)senders.selectedItem); 
					};
					_climaNode.verticalVanePosition.onValueChangeCallback += onVerticalVanePositionChange;
					strC = _climaNode.verticalVanePosition.usertitle;
				}

				if (_climaNode.horizontalVanePosition != null) {
					for (int i = 0; i < _climaNode.horizontalVanePosition.descriptions.Count; i++) {
						Texture2D tex2d = m_resources.GetTexture2D (_climaNode.horizontalVanePosition.icons [i].srcId);
						if (_climaNode.horizontalVanePosition.icons [i].enableColors) {
							iconColor = new Color32 (_climaNode.horizontalVanePosition.icons [i].color.r, _climaNode.horizontalVanePosition.icons [i].color.g, _climaNode.horizontalVanePosition.icons [i].color.b, _climaNode.horizontalVanePosition.icons [i].color.a);
						} else {
							iconColor = Color.white;
						}
						_climaPopUp.HorizontalVanePositionDropDown.AddItem (string.Empty, iconColor, tex2d, msUtility.textureTransform (_climaNode.horizontalVanePosition.icons [i].textureTransform.size, _climaNode.horizontalVanePosition.icons [i].textureTransform.offset));
					}
					_climaPopUp.HorizontalVanePositionDropDown.selectedItem = _climaNode.horizontalVanePosition.value;
					_climaPopUp.HorizontalVanePositionDropDown.Update ();
					_climaPopUp.HorizontalVanePositionDropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders) {
						_climaNode.horizontalVanePosition.SetValue ((byte)senders.selectedItem); 
					}; 
					_climaNode.horizontalVanePosition.onValueChangeCallback += onHorizontalVanePositionChange;
					strD = _climaNode.horizontalVanePosition.usertitle;
				}

				if (_climaNode.season != null) {
					for (int i = 0; i < _climaNode.season.descriptions.Count; i++) {
						Texture2D tex2d = m_resources.GetTexture2D (_climaNode.season.icons [i].srcId);
						if (_climaNode.season.icons [i].enableColors) {
							iconColor = new Color32 (_climaNode.season.icons [i].color.r, _climaNode.season.icons [i].color.g, _climaNode.season.icons [i].color.b, _climaNode.season.icons [i].color.a);
						} else {
							iconColor = Color.white;
						}
						_climaPopUp.SeasonDropDown.AddItem (string.Empty, iconColor, tex2d, msUtility.textureTransform (_climaNode.season.icons [i].textureTransform.size, _climaNode.season.icons [i].textureTransform.offset));
					}
					_climaPopUp.SeasonDropDown.selectedItem = _climaNode.season.value;
					_climaPopUp.SeasonDropDown.Update ();
					_climaPopUp.SeasonDropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders) {
						_climaNode.season.SetValue ((byte)senders.selectedItem); 
					};
					_climaNode.season.onValueChangeCallback += onSeasonChange;
					strE = _climaNode.season.usertitle;
				}

				// Labels are passed in the order mode, fan speed, vertical vane, horizontal vane,
				// season.
				_climaPopUp.SetDropDownText (strA, strB, strC, strD, strE);

				_popUpGfx.list.AddItem (_climaPopUp);

				// Detaches every node handler attached during this open, except the table handler,
				// which the chrono pop-up's own close handler removes. It then hides the layer
				// only when closeLayerOnBack was set.
				_popUpGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s) { 
					if (_climaNode != null) {
						if (_climaNode.powerOnScenario != null) {
							_climaNode.powerOnScenario.onValueChangeCallback -= onSwitchOnChange;

						}
						if (_climaNode.powerOffScenario != null) {
							_climaNode.powerOffScenario.onValueChangeCallback -= onSwitchOffChange;
						}
						if (_climaNode.fanSpeed != null) {
							_climaNode.fanSpeed.onValueChangeCallback -= onFanSpeedChange;
						}
						if (_climaNode.mode != null) {
							_climaNode.mode.onValueChangeCallback -= onModeChange;
						}
						if (_climaNode.season != null) {
							_climaNode.season.onValueChangeCallback -= onSeasonChange;
						}
						if (_climaNode.temperature != null) {
							_climaNode.temperature.onValueChangeCallback -= onTemperatureChange;
						}
						if (_climaNode.setPoint != null) {
							_climaNode.setPoint.onValueChangeCallback -= onTunerChange;
						}
						if (_climaNode.verticalVanePosition != null) {
							_climaNode.verticalVanePosition.onValueChangeCallback -= onVerticalVanePositionChange;
						}
						if (_climaNode.horizontalVanePosition != null) {
							_climaNode.horizontalVanePosition.onValueChangeCallback -= onHorizontalVanePositionChange;
						}
						if (_climaNode.onOffSwitch != null) {
							_climaNode.onOffSwitch.onValueChangeCallback -= onSwitchOnOffChange;
						}
						if (_climaNode.timedThermostat != null) {
							_climaNode.timedThermostat.onValueChangeCallback -= onTimedThermostatChange;
						}

					}
					if (closeLayerOnBack) {
						
						syvelin.Unity.Gui.System.HideLayerPopUp ();
					}

					_climaPopUp = null;
					_popUpGfx = null;
				}; 
				// With a set point the tuner takes its range and step from the node and shows °C;
				// without one, range, step and value are zeroed and no unit is shown.
				if (_climaNode.setPoint != null) {
					_climaPopUp.Tuner.maxValue = _climaNode.setPoint.max;
					_climaPopUp.Tuner.minValue = _climaNode.setPoint.min;
					_climaPopUp.Tuner.increment = _climaNode.setPoint.step;
					_climaPopUp.Tuner.measurementUnit = "°C"; 
					_climaPopUp.Tuner.SetValue (_climaNode.setPoint.value);
					// The tuner's value is cast to float before it is written to the set point.
					_climaPopUp.Tuner.onValueChangeCallback += delegate(syvelinIGui3dEveRowTunerProController senderTuner) {
						_climaNode.setPoint.SetValue((float) senderTuner.GetValue());
					}; 
					_climaNode.setPoint.onValueChangeCallback += onTunerChange;
				} else {
					_climaPopUp.Tuner.maxValue = 0.0f;
					_climaPopUp.Tuner.minValue = 0.0f;
					_climaPopUp.Tuner.increment = 0.0f;
					_climaPopUp.Tuner.measurementUnit = string.Empty; 
					_climaPopUp.Tuner.SetValue ((double) 0);
				}


				if (_climaNode.temperature != null) {
					_climaPopUp.temperatureLabel = _climaNode.temperature.name;
					// A non-empty TextFormat list formats the raw value through
					// AsTextFormatString; otherwise the value string is shown as is.
					if (_climaNode.temperature.TextFormat.Count > 0) {
						_climaPopUp.TextTemperatureValue.text.text = msUtility.AsTextFormatString (_climaNode.temperature.value, _climaNode.temperature.TextFormat);
					} else {
						_climaPopUp.TextTemperatureValue.text.text = _climaNode.temperature.value;
					}
					_climaPopUp.TextTemperatureValue.text.Update ();

					_climaNode.temperature.onValueChangeCallback += onTemperatureChange;
				}
				// The pop-up is shown only after all wiring is done, and the panel is refreshed
				// afterwards.
				syvelin.Unity.Gui.System.ShowLayerPopUp (_popUpGfx);
				_climaPopUp.Update ();
			};
			_climaRow.onClickComponentCallback += onBuildOptions;
		}
	}

	public IEveClientController Eve
	{
		get { 
			return _eve;
		}
	}

	/// <summary>
	/// Returns the node's reference, or "-1" when no node is held.
	/// </summary>
	public string referenceID 
	{
		get { 
			if (_climaNode != null) {
				return _climaNode.reference;
			}
			return "-1";
		}
	}



	/// <summary>
	/// The setter only swaps the field; the click handlers were attached to the row passed to the
	/// constructor.
	/// </summary>
	public syvelinIGui3dEveRowClimaProController ClimaRow
	{
		get { 
			return _climaRow;
		}
		set {
			_climaRow = value;
		}
	}

	/// <summary>
	/// Exposes the same row as ClimaRow, typed as the base controller.
	/// </summary>
	public syvelinIGui3dBaseController baseGfx
	{
		get { 
			return _climaRow;
		}
	}


	/// <summary>
	/// Replacing the node does not move existing subscriptions; Destroy detaches from whichever
	/// node the field holds at that time.
	/// </summary>
	public syvelin.Eden.SceneGraph.Clima ClimaNode
	{
		get { 
			return _climaNode;
		}
		set {
			_climaNode = value;
		}
	}

	// --------------------------------------------------------------------------
	// UTILITIES
	// --------------------------------------------------------------------------
	public void Destroy()
	{
		// Removes the edit-mode listener, then every node handler, then any open pop-ups, and
		// finally drops all references. Removing a delegate that is not attached leaves a C# event
		// unchanged, so each removal is harmless when the pop-up was never opened.
		msUtility.onChangeEditMode -= onChangeEditMode;
		if (_climaNode != null) {
			if (_climaNode.powerOnScenario != null) {
				_climaNode.powerOnScenario.onValueChangeCallback -= onSwitchOnChange;
			}
			if (_climaNode.powerOffScenario != null) {
				_climaNode.powerOffScenario.onValueChangeCallback -= onSwitchOffChange;
			}
			if (_climaNode.onOffSwitch != null) {
				_climaNode.onOffSwitch.onValueChangeCallback -= onSwitchOnOffChange;
			}
			if (_climaNode.fanSpeed != null) {
				_climaNode.fanSpeed.onValueChangeCallback -= onFanSpeedChange;
			}
			if (_climaNode.mode != null) {
				_climaNode.mode.onValueChangeCallback -= onModeChange;
			}
			if (_climaNode.season != null) {
				_climaNode.season.onValueChangeCallback -= onSeasonChange;
			}
			if (_climaNode.verticalVanePosition != null) {
				_climaNode.verticalVanePosition.onValueChangeCallback -= onVerticalVanePositionChange;
			}
			if (_climaNode.horizontalVanePosition != null) {
				_climaNode.horizontalVanePosition.onValueChangeCallback -= onHorizontalVanePositionChange;
			}
			if (_climaNode.temperature != null) {
				_climaNode.temperature.onValueChangeCallback -= onTemperatureChange;
			}
			if (_climaNode.setPoint != null) {
				_climaNode.setPoint.onValueChangeCallback -= onTunerChange;
			}

			// Both thermostat handlers are removed because either may be attached, depending on
			// which pop-ups are open.
			if (_climaNode.timedThermostat != null) {
				_climaNode.timedThermostat.onValueChangeCallback -= onPopUpValueChangeCallback;
				_climaNode.timedThermostat.onValueChangeCallback -= onTimedThermostatChange;
			}

			// Pop-up GameObjects are destroyed only while a node is still held.
			if (_popUpGfx != null) {
				GameObject.Destroy (_popUpGfx.item.gameObject);
				_popUpGfx = null;
			}

			if (_popUpChronoThermostatGfx != null) {
				GameObject.Destroy (_popUpChronoThermostatGfx.item.gameObject);
				_popUpChronoThermostatGfx = null;
			}
		}
		// After this a second Destroy call only repeats the edit-mode removal and skips the node
		// block.
		_eve = null;
		_climaNode = null;
		_climaRow = null;

	}

	public void UpdatePresentation()
	{

	}

	// ----------------------------------------------------------------------------------
	// EVENTS
	// ----------------------------------------------------------------------------------
	private void onSwitchOnChange(Base sender, EChanger eChanger)
	{
		// Shared handler pattern: Model dispatches the node and shows the feedback bar while
		// isWaitingResponse is set; Eve updates the bar and copies the node value into the widget.
		Scenario tempScenario = sender as Scenario;

		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (sender);
				_climaPopUp.SwitchOnScenario.isFeedbackBarVisible = tempScenario.isWaitingResponse;
				break;
			case EChanger.Eve:
				_climaPopUp.SwitchOnScenario.isFeedbackBarVisible = tempScenario.isWaitingResponse;
				// Only 0 and 1 move the toggle; e.g. a value of 2 leaves the widget as it was.
				if (_climaNode.powerOnScenario.value == 0) {
					_climaPopUp.SwitchOnScenario.SetValue (false);
				} else if (_climaNode.powerOnScenario.value == 1) {
					_climaPopUp.SwitchOnScenario.SetValue (true);
				}
				break;
		}

	}

	/// <summary>
	/// Same pattern as onSwitchOnChange, applied to the power-off scenario toggle.
	/// </summary>
	private void onSwitchOffChange(Base sender, EChanger eChanger)
	{
		Scenario tempScenario = sender as Scenario;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (sender);
				_climaPopUp.SwitchOffScenario.isFeedbackBarVisible = tempScenario.isWaitingResponse;
				break;
			case EChanger.Eve:
				_climaPopUp.SwitchOffScenario.isFeedbackBarVisible = tempScenario.isWaitingResponse;
				if (_climaNode.powerOffScenario.value == 0) {
					_climaPopUp.SwitchOffScenario.SetValue (false);
				} else if (_climaNode.powerOffScenario.value == 1) {
					_climaPopUp.SwitchOffScenario.SetValue (true);
				}
				break;
		}
	}

	/// <summary>
	/// Same pattern for the on/off switch, which is cast to Switch instead of Scenario.
	/// </summary>
	private void onSwitchOnOffChange(Base sender, EChanger eChanger)
	{
		Switch tempSwitch = sender as Switch;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (sender);
				_climaPopUp.SwitchOnOff.isFeedbackBarVisible = tempSwitch.isWaitingResponse;
				break;
			case EChanger.Eve:
				_climaPopUp.SwitchOnOff.isFeedbackBarVisible = tempSwitch.isWaitingResponse;
				if (_climaNode.onOffSwitch.value == 0) {
					_climaPopUp.SwitchOnOff.SetValue (false);
				} else if (_climaNode.onOffSwitch.value == 1) {
					_climaPopUp.SwitchOnOff.SetValue (true);
				}
				break;
		}

	}

	/// <summary>
	/// On Eve the tuner takes the thermostat value directly, without any 0/1 mapping.
	/// </summary>
	private void onTunerChange(Base sender, EChanger eChanger)
	{
		Thermostat tempThermostat = sender as Thermostat;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (sender);
				_climaPopUp.Tuner.isFeedbackBarVisible = tempThermostat.isWaitingResponse;
				break;
			case EChanger.Eve:
				_climaPopUp.Tuner.isFeedbackBarVisible = tempThermostat.isWaitingResponse;
				_climaPopUp.Tuner.SetValue (tempThermostat.value);
				break;
		}

	}

	/// <summary>
	/// The row toggle follows the mode: 0 gives false, 1 gives true, and any other mode leaves it
	/// unchanged.
	/// </summary>
	private void onTimedThermostatChange(Base sender, EChanger eChanger)
	{
		TimedThermostat senderTimedThermostat = sender as TimedThermostat;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (sender);
				_climaPopUp.Chronothermostat.isFeedbackBarVisible = senderTimedThermostat.isWaitingResponse;
				break;
			case EChanger.Eve:
				_climaPopUp.Chronothermostat.isFeedbackBarVisible = senderTimedThermostat.isWaitingResponse;
				if (senderTimedThermostat.mode == 0) {
					_climaPopUp.Chronothermostat.SetValue (false);
				} else if (senderTimedThermostat.mode == 1) {
					_climaPopUp.Chronothermostat.SetValue (true);
				}
				break;
		}

	}

	/// <summary>
	/// Unlike onTimedThermostatChange, any non-zero mode sets true here; the temperature table is
	/// pushed before the mode.
	/// </summary>
	private void onPopUpValueChangeCallback(Base senders, EChanger eChanger)
	{
		TimedThermostat senderTimedThermostat = senders as TimedThermostat;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (senders);
				break;
			case EChanger.Eve:
				_chronothermostatGfxPopUp.SetValue (senderTimedThermostat.temperatures);
				if (senderTimedThermostat.mode == 0) {
					_chronothermostatGfxPopUp.SetValue (false);
				} else {
					_chronothermostatGfxPopUp.SetValue (true);
				}
				break;
		}

	}

	/// <summary>
	/// Drop-down handlers show no feedback bar; on Eve the combo value becomes the selected index
	/// again and the drop-down is redrawn.
	/// </summary>
	private void onFanSpeedChange(Base sender, EChanger eChanger)
	{
		Combo tempCombo = sender as Combo;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (sender);
				break;
			case EChanger.Eve:
				_climaPopUp.FanSpeedDropDown.selectedItem = tempCombo.value;
				_climaPopUp.FanSpeedDropDown.Update ();
				break;
		}

	}

	private void onVerticalVanePositionChange(Base sender, EChanger eChanger)
	{
		Combo tempCombo = sender as Combo;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				break;
			case EChanger.Eve:
				_climaPopUp.VerticalVanePositionDropDown.selectedItem = tempCombo.value;
				_climaPopUp.VerticalVanePositionDropDown.Update();
				break;
		}

	}

	private void onHorizontalVanePositionChange(Base sender, EChanger eChanger)
	{

		Combo tempCombo = sender as Combo;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				break;
			case EChanger.Eve:
				_climaPopUp.HorizontalVanePositionDropDown.selectedItem = tempCombo.value;
				_climaPopUp.HorizontalVanePositionDropDown.Update();
				break;
		}

	}

	private void onModeChange(Base sender, EChanger eChanger)
	{

		Combo tempCombo = sender as Combo;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				break;
			case EChanger.Eve:
				_climaPopUp.ModeDropDown.selectedItem = tempCombo.value;
				_climaPopUp.ModeDropDown.Update();
				break;
		}
	}

	private void onSeasonChange(Base sender, EChanger eChanger)
	{

		Combo tempCombo = sender as Combo;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				break;
			case EChanger.Eve:
				_climaPopUp.SeasonDropDown.selectedItem = tempCombo.value;
				_climaPopUp.SeasonDropDown.Update();
				break;
		}
	}

	/// <summary>
	/// On Eve the readout is reformatted with the same TextFormat rule used when the pop-up is
	/// built.
	/// </summary>
	private void onTemperatureChange(Base sender, EChanger eChanger)
	{
		Info temp = sender as Info;
		switch (eChanger) {
			case EChanger.Model:
				_eve.DispatchNodeValue (sender);
				break;
			case EChanger.Eve:

				if (temp.TextFormat.Count > 0) {
					_climaPopUp.TextTemperatureValue.text.text = msUtility.AsTextFormatString (temp.value, temp.TextFormat);
				} else {
					_climaPopUp.TextTemperatureValue.text.text = temp.value;
				}
				_climaPopUp.TextTemperatureValue.text.Update ();
				break;
		}
	}

	/// <summary>
	/// Timer and EditUI turn the row's timer mode on, while Info, Normal and Recording turn it off;
	/// any other mode leaves it unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		switch (mode) {
			case EEditMode.Info:
				if (_climaRow != null) {
					_climaRow.isTimerMode = false;
				}
				break;
			case EEditMode.Normal:
				if (_climaRow != null) {
					_climaRow.isTimerMode = false;
				}
				break;
			case EEditMode.Recording:
				if (_climaRow != null) {
					_climaRow.isTimerMode = false;
				}
				break;
			case EEditMode.Timer:
				if (_climaRow != null) {
					_climaRow.isTimerMode = true;
				}
				break;
			case EEditMode.EditUI:
				if (_climaRow != null) {
					_climaRow.isTimerMode = true;
				}
				break;
		}
	}

	/// <summary>
	/// Row click in EditUI mode opens the edit controller for this node; Timer and all other modes
	/// do nothing.
	/// </summary>
	private void onBuildOptions() 
	{
		switch (msUtility.editMode) {
			case EEditMode.Timer:
				break;
			case EEditMode.EditUI:
				editUIMVController editUIControllerAux = new editUIMVController(_climaNode, _climaRow, true);
				editUIControllerAux.onRemoveClicked = delegate(editUIMVController sender) {
					// The node is detached from its parent first, and the scene is refreshed only
					// when a scene controller was given.
					_climaNode.parent.RemoveChild(_climaNode);
					if (_msSceneController != null) {
						_msSceneController.RefreshCurrentNode ();
					}
				};
				break;
		}
	}

}
