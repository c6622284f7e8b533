/*
 * A Unity component that turns its button into a picker. String-list JSON arriving on the dynamic
 * parameter is cached, and a click parses it into a scrollable menu of id/name entries. Choosing
 * an entry closes the menu and sends the chosen id and name out through the seat-ID and seat-name
 * parameters. A non-interactive background quad follows the button's size, and refresh_gui draws
 * the button from the component GUI's view, hide and interactive settings; it runs on start, on
 * enable, on data change, on view change and when the menu closes. Awake wires every callback and
 * fetches the button, so it must run before the other methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using syvelin;
using syvelin.Unity;
using syvelin.Eden;

public class syvelinEdenSeat : MonoBehaviour {
    syvelinIGui3dButtonController _background;
    syvelinIGui3dButtonController _btn;
    syvelinIGui3dMenuProController _menu;
    syvelinEdenParameterController _edenDynamic = new syvelinEdenParameterController();
    syvelinEdenParameterController _edenSeatID = new syvelinEdenParameterController();
    syvelinEdenParameterController _edenSeatName = new syvelinEdenParameterController();
    syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    /// <summary>
    /// Raw JSON last received on the dynamic parameter; it is parsed only on click, so bad data
    /// shows up then and is logged.
    /// </summary>
    string _stringlist_data = string.Empty;
    string _stringlist_id = string.Empty;
    string _stringlist_name = string.Empty;
    /// <summary>
    /// Maps each menu button to the entry it shows so the selection callback can recover its id and
    /// name; cleared when a menu is built and when it closes.
    /// </summary>
    Dictionary<syvelinIGui3dBaseController, StringListData> _stringlist = new Dictionary<syvelinIGui3dBaseController, StringListData>();
    class StringListData {
        public string id = string.Empty;
        public string name = string.Empty;
    };
    public syvelinEdenParameterController edenDynamic {
        get { return _edenDynamic; }
    }
    public syvelinEdenParameterController edenSeatID {
        get { return _edenSeatID; }
    }
    public syvelinEdenParameterController edenSeatName {
        get { return _edenSeatName; }
    }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui {
        get { return _componentGui; }
    }
    void Awake() {
        this.useGUILayout = false;

        _edenDynamic.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnDataDynamic);
        _edenSeatID.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnDataSeatID);
        _edenSeatName.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnDataSeatName);

        // Requires a syvelinGui3dButton on the same GameObject, since the click handler and every
        // redraw use _btn.
        _btn = this.GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = this.transform;
        // The 0.01 local z offset keeps the background off the button's own depth.
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        // Keeps the background the same size as the button on every resize.
        _btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
            _background.item.size = newSize;
        };
        // Stays inactive until refresh_gui shows it according to enableCircle.
        _background.item.isActive = false;

        // A view change updates the hide and interactive flags from the same parameter id and
        // value, then redraws.
        _componentGui.onViewCallback += (uint prmID, object value) => {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_gui();
        };
    }
    void Start() {
        refresh_gui();
    }
    void OnEnable() {
        refresh_gui();
    }
    /// ///////////////////////////////////////////////////////////////////////
    void syvelin_eden_OnDataDynamic(IFrame iFrame) {
        // Redraws only when the text differs from the cached copy, so repeated identical frames do
        // nothing.
        string newvalue = iFrame.GetAsString();
        if( newvalue != _stringlist_data ) {
            _stringlist_data = newvalue;
            refresh_gui();
        }
    }
    /// ///////////////////////////////////////////////////////////////////////
    void syvelin_eden_OnDataSeatID(IFrame iFrame) {
    }
    /// ///////////////////////////////////////////////////////////////////////
    void syvelin_eden_OnDataSeatName(IFrame iFrame) {
    }
    /// ///////////////////////////////////////////////////////////////////////
    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
        // Read-only components ignore clicks, so no menu is built.
        if( _componentGui.readOnly ) return;

        try {
            List<object> list = null;

            // Expected shape: an object whose "type" is "stringlist" and whose "data" is a flat
            // array alternating id and name, e.g.
            // {"type":"stringlist","data":["3","Front","7","Back"]}; each check below throws into
            // the catch at the end, so nothing opens.
            var root = fastJSON.JSON.Parse(_stringlist_data) as Dictionary<string, object>;
            if( root == null ) {
                throw new syvelinException(EError.InvalidArgument, "Root node not found");
            }

            if( !root.ContainsKey("type") ) {
                throw new syvelinException(EError.InvalidArgument, "Type node not found");
            }

            if( !root.ContainsKey("data") ) {
                throw new syvelinException(EError.InvalidArgument, "Data node not found");
            }

            String nodeType = root["type"].ToString();
            switch( nodeType ) {
                case "stringlist":
                // If "data" is not an array the cast yields null and no menu is created, with no
                // error logged.
                list = root["data"] as List<object>;
                break;

                default: throw new syvelinException(EError.InvalidArgument, "Unknown type "+nodeType);
            }

            if( list != null ) {
                _stringlist.Clear();

                _menu = Factory.CreateMenu(_btn.item.transform, true);
                _menu.titleBar.label = this.name;
                _menu.horizontal = false;
                _menu.scrollBar.item.isActive = true;
                _menu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;

                // Steps by two, taking the id at j and the name at j+1; the example data gives two
                // buttons, (3, Front) and (7, Back).
                for( int j = 0; j < list.Count; j += 2 ) {
                    StringListData sltData = new StringListData();
                    sltData.id = list[j].ToString();
                    sltData.name = list[j+1].ToString();

                    var newbutton = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
                    // Item name joins id and name, e.g. "3|Front".
                    newbutton.item.name = sltData.id + "|" + sltData.name;
                    newbutton.label = sltData.name;
                    newbutton.item.size = new Vector3(1,.25f,0);

                    _menu.AddItem(newbutton);
                    _stringlist.Add(newbutton, sltData);
                }
                // The viewport is built only after every item has been added.
                _menu.CreateViewPort();

                Vector3 pos = _btn.item.transform.position;
                // Takes the button's world x and y but puts the menu at z 0.
                _menu.item.transform.position = new Vector3(pos.x, pos.y, 0);
                _menu.item.size = new Vector3(1,1,0);
                _menu.Update();
                // On a selection the id and name are stored, the modal region hidden, the menu
                // torn down, and only then are both values sent; a null selection does nothing.
                _menu.onSelectionChangedCallback += (sender, selected, lost) => {
                    if( selected != null ) {
                        // The lookup works because every menu button was added to _stringlist in
                        // the loop above.
                        var sltData = _stringlist[selected];
                        _stringlist_id = sltData.id;
                        _stringlist_name = sltData.name;
                        syvelinGui3dSystem.HideModalRegion();
                        syvelin_OnLostFocus();
                        _edenSeatID.SendValue(_stringlist_id);
                        _edenSeatName.SendValue(_stringlist_name);
                    }
                };

                // Pulls the menu onto the screen before the modal region goes under it; focus lost
                // there calls syvelin_OnLostFocus.
                _menu.item.MoveInsideScreen();
                syvelinGui3dSystem.ShowModalRegionUnder(_menu.item, true, true, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));
            }
        }
        catch( Exception ex ) {
            // Errors are logged, not rethrown, so a bad payload just means no menu.
            syvelin.Console.WriteLine(ex);
        }
    }
    /// <summary>
    /// Tears the menu down: clears the map, deactivates it, destroys the viewport and GameObject,
    /// nulls _menu and redraws. It dereferences _menu, so it expects an open menu; both selection
    /// and lost focus call it.
    /// </summary>
    void syvelin_OnLostFocus() {
        _stringlist.Clear();
        _menu.item.isActive = false;
        _menu.DestroyViewPort();
        GameObject.Destroy(_menu.item.gameObject);
        _menu = null;
        refresh_gui();
    }
    /// ///////////////////////////////////////////////////////////////////////
    void refresh_gui() {
        // The seat always draws graphic state 0, whatever its data.
        const int state = 0;

        var graphicstate = _btn.item.mesh.GetGraphicState(state);
        var textgraphicstate = _btn.text.GetGraphicState(state);

        if( graphicstate != null ) {
            _btn.item.mesh.SetGraphicState(state);
            // With enableCircle the background shows; a colored state turns the button white and
            // gives the background the state's RGB with the skin background's alpha.
            _background.item.isActive = _componentGui.enableCircle;
            if( _componentGui.enableCircle ) {
                if( graphicstate.isColored ) {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(graphicstate.color.r, graphicstate.color.g, graphicstate.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
            }
        }
        if( textgraphicstate != null ) {
            _btn.text.SetGraphicState(state);
        }

        // Hidden mode hides text and meshes and returns early, skipping the interactive settings;
        // other modes take transparency from isHide.
        switch( _componentGui.viewMode ) {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.text.transparency = 1;
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                return;
            default:
                _btn.text.transparency = _componentGui.isHide?1:0;
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                break;
        }

        _btn.item.isInteractive = _componentGui.isInteractive;
        // A non-interactive button takes the skin's disabled-text color on mesh and text;
        // text.Update applies it.
        if( _componentGui.isInteractive == false ) {
            Color color = syvelinGui3dSystem.skin.textDisabledColor;
            _btn.item.mesh.color = _btn.text.color = color;
            _btn.text.Update();
        }
    }
}
