/*
 * Binds a two-state (or multi-state) switch button to an Eden parameter and to a set of weekly
 * timers. Presses either toggle the byte value or open a box of options, and the value goes out
 * through the parameter controller. Incoming Eden frames overwrite the value and refresh the
 * button without sending it back. A long press fills the shared timer panel with this switch's
 * timer weeks, reading them from the device first if no command has arrived yet. Closing the panel
 * writes every week back. A shared call counter pairs those sends with their acknowledgements to
 * decide when to hide the shared loader.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// bly eden switch.
/// </summary>
public class syvelinEdenSwitch : MonoBehaviour
{
	//
	// EDEN
	//

	private syvelinEdenParameterController	_edenController			= new syvelinEdenParameterController();
	/// <summary>
	/// Receives ack, read and command notifications for this switch's timer weeks; Awake attaches
	/// the handlers.
	/// </summary>
	private	EdenLogicTimersCallback		_edenLogicTimersCallbacks	= new EdenLogicTimersCallback();
	/// <summary>
	/// Turns true on the first timer command received; until then a long press requests the timers
	/// instead of showing them.
	/// </summary>
	private bool						_readyForTimers	= false;
	/// <summary>
	/// Set when a long press asked for timers before any command arrived, so the next command opens
	/// the panel.
	/// </summary>
	private bool						_waitingRead	= false;
	/// <summary>
	/// Not read or written by any method here.
	/// </summary>
	private bool						_userInteracting= false;
	/// <summary>
	/// Raised once per timer message sent and lowered once per ack; save resets it to zero before
	/// sending, so reaching zero on a "save" ack means every save was acknowledged.
	/// </summary>
	private int							_callCounter	= 0;

	/// <summary>
	/// Gets the parameter controller.
	/// </summary>
	/// <value>
	/// The parameter controller.
	/// </value>
	public syvelinIEdenParameterController	syvelinIEdenParameterController	{	get { return _edenController; } }

	/// <summary>
	/// Gets the logic timers callbacks.
	/// </summary>
	/// <value>
	/// The logic timers callbacks.
	/// </value>
	public IEdenLogicCommandsCallback	logicTimersCallbacks	{	get { return _edenLogicTimersCallbacks; } }

	//
	// SINGLETON COMPONENT
	//

	private syvelinEdenConponentGui		_componentGui = new syvelinEdenConponentGui();

	/// <summary>
	/// Gets the componenet GUI.
	/// </summary>
	/// <value>
	/// The component GUI.
	/// </value>
	public syvelinIEdenConponentGui	syvelinIEdenConponentGui	{	get { return _componentGui; } }

	//
	// INTERNAL
	//

	private SceneWeekTimerCollection		_timers	= null;
	/// <summary>
	/// Optional; when set and recording, every set_value call logs the parameter uid and value.
	/// </summary>
	private syvelinIRecorder				_recorder	= null;
	/// <summary>
	/// Disc drawn behind the button; its size follows the button and refresh_gui switches it on
	/// only with enableCircle.
	/// </summary>
	private syvelinIGui3dButtonController	_background	= null;
	private syvelinIGui3dButtonController	_btn		= null;
	/// <summary>
	/// Box of options shown in Modal view; one option is appended per graphic state the button
	/// saves.
	/// </summary>
	private syvelinIGui3dButtonsBoxController _btnBox	= null;
	/// <summary>
	/// Index of the button's graphic state; 0 and 1 are what a click toggles between, other values
	/// come from the box or from Eden.
	/// </summary>
	private byte						_value		= 0;

	/// <summary>
	/// Sets the syvelin timers week.
	/// </summary>
	/// <value>
	/// The syvelin timers week.
	/// </value>
	public SceneWeekTimerCollection	syvelinTimerWeekCollection	{	set { _timers = value; } }

	/// <summary>
	/// Sets the syvelin I recorder.
	/// </summary>
	/// <value>
	/// The syvelin I recorder.
	/// </value>
	public syvelinIRecorder			syvelinIRecorder			{	set { _recorder = value; } }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// Turns off Unity's immediate-mode layout pass, since this component draws nothing through
		// OnGUI.
		base.useGUILayout = false;
        // Incoming parameter frames update _value directly, bypassing set_value so nothing is
        // echoed back.
        _edenController.onDataCallback += this.syvelin_eden_OnData;

        // Every ack lowers the counter first, so the checks below see the count after this reply.
        _edenLogicTimersCallbacks.onAckCallback += delegate(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs) {

        	//
        	// Callback for counter
        	//

        	_callCounter--;

        	//
        	// Timers
        	//

        	if(_timers != null)
        	{
	        	// Timer set
	        	if((_callCounter == 0) && (source.tag == "save"))
	        	{
	        		// Timer saved
		        	syvelinGui3dSystem.sharedLoaderPro.item.Show(false, false, 0.0f, true);
	        	}

				// Readed
				if((_callCounter < 0) && (strCommandType == "timer_set") && source.isEnd)
				{
					// Get timer
					var oTimerWeek = _timers.GetTimerWeekByID(parameterID);
					// Only acks for a timer week the collection knows are applied; unknown ids are
					// ignored.
					if(oTimerWeek != null)
					{
						// Get json
						Dictionary<string, object>	oArgs	= null;
						// The raw reply is expected to look like {"msg":{"args":{...}}}; any other
						// shape leaves oArgs null and the week untouched.
						var oJSONObject	= fastJSON.JSON.Parse(source.rawCommand) as Dictionary<string, object>;
						if((oJSONObject != null) && oJSONObject.ContainsKey("msg"))
						{
							var oJSONData = oJSONObject["msg"] as Dictionary<string, object>;
							// Assumes "msg" holds an object; only then can its "args" be read.
							if(oJSONData.ContainsKey("args"))
							{
								oArgs	= oJSONData["args"] as Dictionary<string, object>;
							}
						}

						// Valid
						if(oArgs != null)
						{
							// Set enable
							if(oArgs.ContainsKey("enable"))
							{
								int v = 0;
								// ToString lets both 1 and "1" parse; any value above zero enables
								// the week, e.g. 2 gives true, 0 gives false, and a non-number
								// leaves enable as it was.
								if(int.TryParse(oArgs["enable"].ToString(), out v))		{	oTimerWeek.enable = ((v > 0) ? true : false);	}
							}

							// Add events
							if(oArgs.ContainsKey("events"))
							{
								// Events must arrive as a JSON array; the week rebuilds its events
								// from that list.
								oTimerWeek.BuildEventsFromJson(oArgs["events"] as List<object>);
							}
						}
					}
				}
        	}
        };

        // Invoked by syvelin_OnLongDown for each timer week; without a timer collection nothing is
        // asked.
        _edenLogicTimersCallbacks.onReadCallback += delegate(uint parameterID, uint referenceID) {

        	if(_timers != null)
        	{
            	// Ask
            	_callCounter++;
	            // Requests one week, tagging the message "read". For referenceID 42 the payload is
	            // {"pid":"42"}.
	            _edenController.edenDriver.driver.logic.SendMessage(parameterID, "timer_get", "{\"pid\":\"" + referenceID + "\"}", true, "read");
        	}
        };

        // A command from the device both marks timers as readable and carries a week's enable flag
        // and events.
        _edenLogicTimersCallbacks.onCommandCallback += delegate(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs) {

        	// Check timers
        	if(_timers != null)
        	{
        		// Loook validy
        		_readyForTimers	= true;
        		// Opens the panel here only if a long press is waiting; it does so before this
        		// command's own data is applied below.
        		if(_waitingRead)
        		{
		            // Hides the "Waiting data..." loader shown by the long press.
		            syvelinGui3dSystem.sharedLoaderPro.item.Show(false, false, 0.0f, true);
        			this.show_timers();
        			_waitingRead = false;
        		}

				// Get timer
				var oTimerWeek = _timers.GetTimerWeekByID(parameterID);
				// Same enable and events handling as the read ack, but using the already parsed
				// jsonArgs.
				if(oTimerWeek != null)
				{
					// Set enable
					if(jsonArgs.ContainsKey("enable"))
					{
						int v = 0;
						if(int.TryParse(jsonArgs["enable"].ToString(), out v))		{	oTimerWeek.enable = ((v > 0) ? true : false);	}
					}

					// Add events
					if(jsonArgs.ContainsKey("events"))	oTimerWeek.BuildEventsFromJson(jsonArgs["events"] as List<object>);
				}
        	}
        };

		// The host object must carry a syvelinGui3dButton; click, long press and saved graphic
		// states all hook into it.
		_btn = this.GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        _btn.item.selectionCallbacks.onLongDownCallback += syvelin_OnLongDown;
        // Each graphic state the button saves adds a matching option to the box, see
        // syvelin_OnSaveCurrentState.
        _btn.item.mesh.onGraphicStateSaved	+= syvelin_OnSaveCurrentState;

		//
		// Modal
		//

		var oBoxes3d = syvelinGui3dSystem.Create3dButtonsBox();
		// The box is parented to this object and placed one unit past the main camera's z until a
		// click positions it.
		oBoxes3d.transform.parent	= this.transform;
		oBoxes3d.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_btnBox = oBoxes3d.syvelinController;
		_btnBox.onSelectCallback	+= this.syvelin_OnBox_Select;
		// The box title shows the GameObject name; the Modal click sets it again before showing.
		_btnBox.text.text			= this.name;
		// Keeps the box on the button's layer so the same camera renders it.
		_btnBox.item.layer			= _btn.item.layer;

		//
		// GfX
		//

		_background	= syvelinGui3dSystem.Create3dButton().syvelinController;
		// A plain 3D button used only as a coloured backdrop, so it is made non-interactive.
		_background.item.gameObject.name	= "_background";
		_background.item.transform.parent	= this.transform;
		// Offset slightly along z from the button so the two do not overlap at the same depth.
		_background.item.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.01f);
		_background.item.isInteractive	= false;
		_background.item.mesh.color		= syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture	= syvelinGui3dSystem.skin.itemBackgroundTexture;
		// Keeps the backdrop the same size as the button whenever the button resizes.
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { _background.item.size = newSize; };
		// Stays hidden until refresh_gui decides from enableCircle.
		_background.item.isActive	= false;

		//
		// Component callback
		//

		_componentGui.onViewCallback	+= delegate(uint prmID, object value) {

			// Set data
			_componentGui.SetHideData(prmID, value);
			// Hide and interactive data are stored before the refresh so refresh_gui reads the new
			// flags.
			_componentGui.SetInteractiveData(prmID, value);

			// While a send awaits a reply this only dims the button; otherwise it redraws it.
			this.refresh_status();
		};
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		//
		// Box style
		//

		_btnBox.item.size	= _btnBox.bestFitSize;
		// Sized once here after Awake has filled it with options, then hidden until a Modal click.
		_btnBox.item.isActive	= false;

		//
		// Status
		//

		this.refresh_gui();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// Re-applies dimmed or normal appearance each time the component is enabled.
		this.refresh_status();
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
	}

	/// <summary>
	/// Blrs the on save current state.
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	/// <param name='state'>
	/// State.
	/// </param>
	private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		// Add button
		var oBtn = _btnBox.CreateButton();
		// Copies the button's current texture window, texture and colours so the new option looks
		// like the saved state.
		oBtn.item.mesh.textureOffset	= _btn.item.mesh.textureOffset;
		oBtn.item.mesh.textureSize		= _btn.item.mesh.textureSize;
		oBtn.item.mesh.texture			= _btn.item.mesh.texture;
		oBtn.item.mesh.color			= _btn.item.mesh.color;
		oBtn.text.color					= _btn.text.color;
	}

	/// <summary>
	/// Blrs the on box selected.
	/// </summary>
	/// <param name='oBtn'>
	/// O button.
	/// </param>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
	{
		// The option id becomes the value; the cast keeps the low byte, so id 300 would give 44.
		this.set_value((byte)id);
	}

	/// <summary>
	/// Blrs the on lost focus.
	/// </summary>
	private void syvelin_OnLostFocus()
	{
		// Called when the modal region loses focus; hides the box and redraws the button from the
		// current value.
		_btnBox.item.isActive		= false;
		refresh_gui();
	}

	/// <summary>
	/// Blrs the on lost focus from event.
	/// </summary>
	private void syvelin_OnLostFocusFromEvent()
	{
		// Hides the box's GameObject and attaches the select handler to the box again.
		_btnBox.item.gameObject.SetActive(false);
		_btnBox.onSelectCallback	+= this.syvelin_OnBox_Select;
	}

	/// <summary>
	/// Blrs the on long down.
	/// </summary>
	/// <param name='oData'>
	/// O data.
	/// </param>
	private void syvelin_OnLongDown(syvelinSelectionManager.SelectionData oData)
	{
		// Shows the panel immediately once any timer command has been seen.
		if(_readyForTimers)
		{
			this.show_timers();
		}
		else
		{
			// Wait
			_waitingRead	= true;

			// Ask
			for(int t=0; t<_timers.timerWeekCount; t++)
			{
				// Each week is requested with its own tid as parameter id and this controller's
				// uid as reference.
				var oTimer	= _timers.GetTimerWeekByIndex(t);
				// Calls the read handler directly, so each week also raises _callCounter by one.
				_edenLogicTimersCallbacks.onReadCallback(oTimer.tid, _edenController.uid);
			}

			// Show
			this.show_loader("Waiting data...", 0.0f);
		}
	}

	/// <summary>
	/// Blrs the on clicked.
	/// </summary>
	/// <param name='oData'>
	/// O data.
	/// </param>
	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Deny for readonly
		if(_componentGui.readOnly)	return;

		// Hidden and Classic toggle the value in place; Modal opens the option box.
		switch(_componentGui.viewMode)
		{
			#region Hidden
			case syvelinEEdenConponentGuiViewMode.Hidden:
			case syvelinEEdenConponentGuiViewMode.Classic:
			{
				// Any non-zero value goes to 0 and 0 goes to 1, e.g. 2 gives 0.
				this.set_value((_value == 0) ? (byte)1 : (byte)0);
				break;
			}
			#endregion
			#region Modal
			case syvelinEEdenConponentGuiViewMode.Modal:
			{
				// Highlights the option matching the current value before the box is shown.
				_btnBox.item.isActive		= true;
				_btnBox.SelectButton(_value);

				// Adjust title
				_btnBox.text.text	= this.name;
				_btnBox.item.size	= _btnBox.bestFitSize;

				// Remove the scale
				var vParentScale	= _btnBox.item.transform.lossyScale;
				// Dividing local scale by world scale makes the world scale 1: parent scale 2 and
				// local 1 give lossy 2, new local 0.5, world 1.
				var vLocalScale		= _btnBox.item.transform.localScale;
				vLocalScale.x /= vParentScale.x;
				vLocalScale.y /= vParentScale.y;
				vLocalScale.z /= vParentScale.z;
				_btnBox.item.transform.localScale	= vLocalScale;
				_btnBox.item.AlignToScreen();

				// Move button
				var vCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Offsets the box by half its size from the button's rendered centre, at z 0, then
				// realigns it to the screen.
				_btnBox.item.transform.position = new Vector3(vCenter.x - (_btnBox.item.size.x * 0.5f), vCenter.y + (_btnBox.item.size.y * 0.5f), 0.0f);
				_btnBox.item.AlignToScreen();

				// Show modal
				syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, this.syvelin_OnLostFocus);
				// Losing focus on the modal region calls syvelin_OnLostFocus, which hides the box.
				break;
			}
			#endregion
		}

		//
		// Blurred background
		//

		syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
	}

	/// <summary>
	/// Blrs the eden on data.
	/// </summary>
	/// <param name='iFrame'>
	/// I frame.
	/// </param>
	private void syvelin_eden_OnData(IFrame iFrame)
	{
		// The parameter is read as one unsigned byte and used as the graphic state index.
		var v	= iFrame.GetAsUChar();
		_value	= v;
		refresh_status();
	}

	/// <summary>
	/// Shows the loader.
	/// </summary>
	/// <param name='info'>
	/// Info.
	/// </param>
	/// <param name='showDelay'>
	/// Show delay.
	/// </param>
	private void show_loader(string info, float showDelay = 1.5f)
	{
		// Uses the shared loader, so its callbacks and message are replaced on each call.
		var oLoader	= syvelinGui3dSystem.sharedLoaderPro;
		oLoader.item.size	= new Vector3(0.5f, 0.5f, 0.0f);
		oLoader.color		= syvelinGui3dSystem.skin.alertColor;
		// On the first timeout the loader shows "Timeout!" for two more seconds, then hides itself
		// and the shared timer panel and clears its callback.
		oLoader.onTimeoutCallback	= delegate(syvelinIGui3dLoaderProController sender) {
			sender.message		= "Timeout!";
			sender.color		= syvelinGui3dSystem.skin.warningColor;
			sender.SetTimeout(2.0f);
			sender.onTimeoutCallback	= delegate(syvelinIGui3dLoaderProController sender2) {
				sender2.onTimeoutCallback = null;
				sender2.item.Show(false, true, 0.0f, true);
				syvelinGui3dSystem.sharedTimerPro.item.Show(false, true, 0.0f, true);			
			};
		};
		oLoader.item.AlignToScreen();
		var vPosition	= oLoader.item.transform.position;
		// Moves the loader to z -1 after alignment so it sits at a fixed depth in front of the
		// panel.
		vPosition.z		= -1.0f;
		oLoader.item.transform.position		= vPosition;
		oLoader.message	= info;
		oLoader.Update();
		oLoader.item.Show(true, true, showDelay, true);
		// Starts the seven second timeout that triggers the callback above.
		oLoader.SetTimeout(7.0f);
	}

	/// <summary>
	/// Shows the timers.
	/// </summary>
	private void show_timers()
	{
    	// Check timers
    	if(_timers != null)
    	{
			// Get timer
            var oTimer		= syvelinGui3dSystem.sharedTimerPro;
            // The timer panel is shared, so earlier timers are cleared before this switch's weeks
            // are added.
            oTimer.RemoveAllTimers();
			oTimer.label	= this.name;
			var oTimerNames	= _timers.GetAllTimersWeekNames();
			for(int i=0; i<oTimerNames.Length; i++)	oTimer.AddTimer(oTimerNames[i]);
			oTimer.currentTimer	= 0;
			oTimer.SelectToday();
			// Full view width, two units tall.
			oTimer.item.size	= new Vector3(syvelinGui3dSystem.viewDelta.x, 2.0f, 0.0f);
			oTimer.item.AlignToScreen();
			oTimer.Update();
			oTimer.item.Show(true, true, 0.0f, true);
			// Leaving the panel clears every callback this method set, so the shared panel carries
			// none of them to its next user.
			oTimer.onBackCallback	= delegate(syvelinIGui3dTimerProController sender) {
				sender.item.Show(false, true, 0.0f, true);
				sender.RemoveAllTimers();
				sender.onBackCallback		= null;
				sender.onDayCallback		= null;
				sender.onDayRebuildCallback	= null;
				sender.onTimerCallback		= null;
				sender.onEventAddCallback	= null;
				sender.onEventRemoveCallback	= null;
				sender.onEventStateCallback		= null;
				sender.onEventEditCallback		= null;
				sender.onEventEditValueCallback	= null;

				//
            	// Check timers
            	// 

		        // Save to
				show_loader("Save...", 1.5f);
				// Reset before counting sends so the "save" acks can bring it back to zero.
				_callCounter		= 0;
					for(int t=0; t<_timers.timerWeekCount; t++)
			        {
			            // Get current timer and save to
			            var oTimerWeek = _timers.GetTimerWeekByIndex(t);
						_callCounter++;
			            // Each week serialises itself with ToString and is sent tagged "save"; the
			            // ack handler hides the loader when the last one replies.
			            _edenController.edenDriver.driver.logic.SendMessage(oTimerWeek.tid, "timer_set", oTimerWeek.ToString(), false, "save");
			        }
			};
			// Builds one summary row per event of the selected week that matches the selected day
			// mask.
			oTimer.onDayCallback		= delegate(syvelinIGui3dTimerProController sender) {
				// Get timer week
				var oTimerWeek = _timers.GetTimerWeekByName(oTimer.GetTimerName(oTimer.currentTimer));
				// Get events
				var oEvents	= oTimerWeek.GetEventsByDaysMask((byte)oTimer.currentDayMask);
				for(int i=0; i<oEvents.Count; i++)
				{
					var oEvent	= oEvents[i];
					// Bit 0x80 of daysMask marks an enabled event, so the last argument is true
					// only when that bit is clear.
					var oCtrl 	= sender.AddEvent(oEvent.daysMask, oEvent.hour, oEvent.minutes, ((oEvent.daysMask & 0x80) == 0x80) ? false : true);
					// Attaches the event to its row; remove and edit handlers find the event
					// through this.
					sender.SetEventUserData(oCtrl, oEvent);
					// The event value is a numeric string; above zero shows the value button
					// selected.
					byte vValue	= byte.Parse(oEvent.value);
					var oBtnValueCtrl	= oCtrl.valueController;
					oBtnValueCtrl.selected	= (vValue > 0) ? true : false;
					oBtnValueCtrl.disable	= ((oEvent.daysMask & 0x80) == 0x80) ? false : true;
					oBtnValueCtrl.onGfxStateCallback = delegate(syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState) {
						// Draws the value button with the main button's graphic state for that
						// value, so rows look like the switch in that state.
						var oState = _btn.item.mesh.GetGraphicState(vValue);
						if(oState != null)
						{
							button.item.mesh.color			= oState.color;
							button.item.mesh.texture		= oState.texture;
							button.item.mesh.textureOffset	= oState.textureOffset;
							button.item.mesh.textureSize	= oState.textureSize;
						}
						// Disabled rows are drawn grey regardless of state.
						if(button.disable)	button.item.mesh.color = Color.gray;
					};
					oBtnValueCtrl.Draw();
				}
			};
			// Rebuilding a day uses the same row builder as selecting one.
			oTimer.onDayRebuildCallback	= oTimer.onDayCallback;
			oTimer.onTimerCallback		= delegate(syvelinIGui3dTimerProController sender) {
				// Nothing, events are autoupdates
			};
			// New events take the switch's current value as their value.
			oTimer.onEventAddCallback	= delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary) {
				// Get event
				byte vDays	= (byte)summary.maskDays;
				// 4 << 5 is 0x80, the enabled bit; e.g. maskDays 0x03 and not disabled give 0x83.
				vDays	|= (byte)((summary.disable) ? 0 : (4 << 5));
				var oTimerWeek = _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
				var oEvent = oTimerWeek.AddEvent(summary.hours, summary.minutes, 0, vDays, _value.ToString());
				sender.SetEventUserData(summary, oEvent);
				byte vValue	= byte.Parse(oEvent.value);
				var oBtnValueCtrl	= summary.valueController;
				oBtnValueCtrl.onGfxStateCallback = delegate(syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState) {
					// Re-parsed on every draw so later value edits to this event show up.
					vValue	= byte.Parse(oEvent.value);
					var oState = _btn.item.mesh.GetGraphicState(vValue);
					if(oState != null)
					{
						button.item.mesh.color			= oState.color;
						button.item.mesh.texture		= oState.texture;
						button.item.mesh.textureOffset	= oState.textureOffset;
						button.item.mesh.textureSize	= oState.textureSize;
					}
					// Grey marks the Disable graphic state.
					if(eState == syvelinGui3dButtonProController.EGfxState.Disable)	button.item.mesh.color = Color.gray;
				};
				oBtnValueCtrl.selected	= (vValue > 0) ? true : false;
				oBtnValueCtrl.Draw();
			};
			oTimer.onEventRemoveCallback	+= delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary) {
				// Get event and remove
				var oTimerWeek	= _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
				// Removal relies on the event stored in the row's user data; rows without one are
				// skipped.
				var oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
				if(oEvent != null)		oTimerWeek.RemoveEvent(oEvent);
			};
			oTimer.onEventStateCallback	= delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary) {
				int vDays	= summary.maskDays;
				// Clears the enabled bit for disabled rows and sets it (4 << 5, 0x80) otherwise.
				if(summary.disable)		vDays &= ~(0x80);
				else					vDays |= (4 << 5);
				var oTimerWeek	= _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
				var oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
				if(oEvent != null)
				{
					// Copy value
					var vValue	= oEvent.value;

					// Remove
					oTimerWeek.RemoveEvent(oEvent);

					// Add
					var oEventNew = oTimerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)vDays, vValue);
					// The event is replaced by remove and add, so the row must point to the new
					// event.
					sender.SetEventUserData(summary, oEventNew);
				}
			};
			oTimer.onEventEditCallback		= delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEventSummaryProController summary) {
				
				// Days come from the edit dialog while the enabled bit still follows the row's
				// disable flag.
				int vDays	= edit.maskDays;
				if(summary.disable)		vDays &= ~(0x80);
				else					vDays |= (4 << 5);
				var oTimerWeek	= _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
				var oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
				if(oEvent != null)
				{
					// Copy value
					var vValue	= oEvent.value;

					// Remove
					oTimerWeek.RemoveEvent(oEvent);

					// Add
					var oEventNew = oTimerWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)vDays, vValue);
					// Time and days come from the edit; the value is carried over from the old
					// event.
					sender.SetEventUserData(summary, oEventNew);
				}
			
			};
			oTimer.onEventEditValueCallback	= delegate(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary) {

				// Get controller
				var oBtnValueCtrl	= summary.valueController;

				// Get event
				var oTimerWeek	= _timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
				// Only the value changes; hour, minutes and days are copied from the old event.
				var oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
				if(oEvent != null)
				{
					// Copy values
					var vHour	= oEvent.hour;
					var vMinutes= oEvent.minutes;
					var vDays	= oEvent.daysMask;

					// Remove
					oTimerWeek.RemoveEvent(oEvent);

					// Add
					var oEventNew = oTimerWeek.AddEvent(vHour, vMinutes, 0, vDays, ((oBtnValueCtrl.selected) ? "1" : "0"));
					// Selected stores "1", unselected "0"; the row is relinked to the replacement
					// event.
					sender.SetEventUserData(summary, oEventNew);
				}

				// Update
				oBtnValueCtrl.onGfxStateCallback	= delegate(syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState) {		
					// Reads the event through user data at draw time, so it always reflects the
					// latest replacement.
					var oEventNew2	= (SceneWeekTimer.Event)sender.GetEventUserData(summary);
					byte vValue		= byte.Parse(oEventNew2.value);
					var oState 	= _btn.item.mesh.GetGraphicState(vValue);
					if(oState != null)
					{
						button.item.mesh.color			= oState.color;
						button.item.mesh.texture		= oState.texture;
						button.item.mesh.textureOffset	= oState.textureOffset;
						button.item.mesh.textureSize	= oState.textureSize;
					}
					if(eState == syvelinGui3dButtonProController.EGfxState.Disable)	button.item.mesh.color = Color.gray;
				};
				// Redraws the value button with the new state.
				oBtnValueCtrl.Draw();
			};
			oTimer.DispatchEvents();
    	}
    }

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name='value'>
	/// Value.
	/// </param>
	private void set_value(byte value)
	{
		// Sends and refreshes only when the value differs; the same value is still logged below.
		if(value != _value)
		{
			_value	= value;

			// Send data
			_edenController.SendValue(_value);

			refresh_status();
		}

		// Recorder
		if((_recorder != null) && (_recorder.isRecording))	_recorder.Add(_edenController.uid, _value.ToString());
	}

	/// <summary>
	/// Sets the button and text alpha to 0.25 while the controller awaits a reply; refresh_gui
	/// restores it to 1.
	/// </summary>
	private void waiting_state()
	{
		var oCol = _btn.item.mesh.color;
		var oTextColor	= _btn.text.color;
		oCol.a = oTextColor.a = 0.25f;
		_btn.item.mesh.color	= oCol;
		_btn.text.color			= oTextColor;
	}

	/// <summary>
	/// The value is the graphic state index: value 1 selects saved state 1.
	/// </summary>
	private void refresh_gui()
	{
		int id	= (int)_value;
		var oStateGfx = _btn.item.mesh.GetGraphicState(id);

		// Restore opacity after waiting state
		var oMeshCol	= _btn.item.mesh.color;
		var oTextCol	= _btn.text.color;
		oMeshCol.a = oTextCol.a = 1.0f;
		_btn.item.mesh.color	= oMeshCol;
		_btn.text.color			= oTextCol;

		//
		// Background
		//

		if(oStateGfx != null)
		{
			// Graphic
			_btn.item.mesh.SetGraphicState(id);
			// The backdrop is shown only when the state exists and enableCircle is set.
			_background.item.isActive	= _componentGui.enableCircle;
			if(_componentGui.enableCircle)
			{
				// Color
				if(oStateGfx.isColored)
				{
					// Color
					_btn.item.mesh.color = Color.white;
					// Coloured states tint the backdrop with the state colour but keep the skin's
					// backdrop alpha, and the button itself turns white.
					_background.item.mesh.color	= new Color(oStateGfx.color.r, oStateGfx.color.g, oStateGfx.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					// Texture
					_background.item.mesh.color	= syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		// Hidden view makes both meshes transparent and returns before the interactive settings.
		switch(_componentGui.viewMode)
		{
			#region Hidden
			case syvelinEEdenConponentGuiViewMode.Hidden:
			{
				_btn.item.mesh.isTrasparent			= _background.item.mesh.isTrasparent	= true;
				return;
			}
			#endregion
			#region default
			default:
			{
				_btn.item.mesh.isTrasparent			= _background.item.mesh.isTrasparent	= _componentGui.isHide;
				break;
			}
			#endregion
		}

		//
		// Interactive
		//

		_btn.item.isInteractive	= _componentGui.isInteractive;
		// A non-interactive button is drawn in the skin's disabled text colour.
		if(!_componentGui.isInteractive)	_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
	}

	//
	// Utility
	//

	private void refresh_status()
	{
		// Chooses the dimmed look while a sent value awaits a reply, the full state look
		// otherwise.
		if(_edenController.waitingResponse)
		{
			this.waiting_state();
		}
		else
		{
			this.refresh_gui();
		}
	}
}
