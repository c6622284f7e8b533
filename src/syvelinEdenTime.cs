/*
 * Displays a date and time that arrives as a JSON text value for one device parameter. The button
 * only shows text and never takes input. syvelin_eden_OnData parses the fields, fills any field
 * given as -1 from the local clock and writes the formatted result to the label. Start applies the
 * text-only layout when that view mode is set, and refresh_gui then either refreshes the text or
 * applies a graphic state, depending on the view mode.
 */
using System;
using UnityEngine;

using syvelin;
using syvelin.Unity.Gui;
using syvelin.Eden;

public class syvelinEdenTime : MonoBehaviour {
	
	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;

    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

//
//	Public
//
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

//
//	Monobehaviour
//

    void Awake() {
        useGUILayout = false;

        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		// The display never reacts to clicks.
		_btn.item.isInteractive = false;
		
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

		_btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
			_background.item.size = newSize;			
		};
		_background.item.isActive = false;

        // A view change for a parameter updates both the hide data and the interactive data before
        // restyling.
        _componentGui.onViewCallback += (prmID, value) => {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
	}

    // Use this for initialization
    void Start() {
        switch (_componentGui.viewMode)
        {
            // Text-only mode empties the mesh and anchors the label top left, leaving just text.
            case syvelinEEdenConponentGuiViewMode.TextOnly:
                _btn.item.mesh.isEmpty = true;
                _btn.item.isInteractive = false;
                _btn.item.mesh.Update();
				_btn.text.anchor = TextAnchor.UpperLeft;
                _btn.text.Update();
                break;
        }

        refresh_gui();
    }

    // Update is called once per frame
    void Update() {
        
    }
	
	void OnEnable() {
		refresh_status();
    }
	
	void OnDisable() 
	{
	}
	
	private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state) 
	{
	}

	private void syvelin_eden_OnData(IFrame iFrame) {

        string txVal = iFrame.GetAsString();

        try
		{
			// Expects a JSON object with the keys s, m, h, md, ym and y. A missing key, a
			// non-numeric value or an impossible date throws and is caught below, leaving the
			// label empty because txVal has already been cleared.
			if (!String.IsNullOrEmpty(txVal))
			{
				System.Collections.Generic.Dictionary<string, object> pResult = fastJSON.JSON.Parse(txVal) as System.Collections.Generic.Dictionary<string, object>;
				// A value that is not a JSON object leaves txVal unchanged, so the raw string is
				// shown after the exception is logged.
				if (pResult == null) {
					throw new syvelinException(EError.Failed, "No Main Data Found.");
				}
				else {
					txVal = String.Empty;
					
					int second = int.Parse(pResult["s"].ToString());
					int minute = int.Parse(pResult["m"].ToString());
					int hour = int.Parse(pResult["h"].ToString());
					int day = int.Parse(pResult["md"].ToString());
					int month = int.Parse(pResult["ym"].ToString());
					int year = int.Parse(pResult["y"].ToString());
					
					var now = DateTime.Now;
					// A -1 in any field takes that part from the local clock. For example, y = -1
					// with the other fields set gives that date and time in the current year.
					if (year == -1) year = now.Year;
					if (month == -1) month = now.Month;
					if (day == -1) day = now.Day;
					if (hour == -1) hour = now.Hour;
					if (minute == -1) minute = now.Minute;
					if (second == -1) second = now.Second;
					
					// Formatted with the current culture's general short date and short time
					// pattern.
					txVal = (new DateTime(year, month, day, hour, minute, second)).ToString("g");
				}
			}
		}
		catch (Exception oException) {
			// Errors are only logged, and the label is still set below.
			syvelin.Console.WriteLine(oException);
		}

        _btn.text.text = txVal;

        refresh_status();
    }

    private void waiting_state()
    {
    }

    private void refresh_gui()
    {
        // Text-only, Classic and Modal modes only refresh the label. Any other mode, Hidden
        // included, applies the Inc graphic state and the optional circle.
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.TextOnly:
                _btn.text.Update();
                break;
            case syvelinEEdenConponentGuiViewMode.Classic:
                _btn.text.Update();
                break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                _btn.text.Update();
                break;

            default:
                var mode = (int)syvelinEden.Gui.EIncDecrement.Inc;
                var graphicState = _btn.item.mesh.GetGraphicState(mode);
                if (graphicState != null)
                {
                    _btn.item.mesh.SetGraphicState(mode);
                    _background.item.isActive = _componentGui.enableCircle;

                    if (_componentGui.enableCircle)
                    {
                        if (graphicState.isColored)
                        {
                            _btn.item.mesh.color = UnityEngine.Color.white;
                            _background.item.mesh.color = new UnityEngine.Color(graphicState.color.r,
                                                                                 graphicState.color.g,
                                                                                 graphicState.color.b,
                                                                                 syvelinGui3dSystem.skin.itemBackgroundColor.a);
                        }
                        else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                    }
                }
                break;
        }
        switch (_componentGui.viewMode)
        {
            // Hidden deactivates the button entirely. Other modes show it unless it is hidden, and
            // grey both label and mesh when it is not interactive.
            case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.item.isActive = false;
                break;
            default:
                _btn.item.isActive = !_componentGui.isHide;
                if (!_componentGui.isInteractive)
                {
                    _btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                    
                }
                break;
        }
    }

    private void refresh_status()
    {
        if (_edenController.waitingResponse) waiting_state();
	    else refresh_gui();
	}
}
