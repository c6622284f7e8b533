/*
 * Binds a Dynamic scene-graph node to its 3D GUI control and to the EVE client. The constructor
 * applies the current edit mode, copies the node's hide and disable flags and builds the list from
 * the node's value, then subscribes to edit-mode, node and component-click events. Value changes
 * made in the model are sent to EVE, while changes arriving from EVE are parsed as JSON and
 * rebuild the control's items. Destroy unsubscribes the edit-mode and node handlers and drops the
 * references.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;

public class dynamicMVController : IBaseMVController {

	private Dynamic _dynamicNode = null;
	private IEveClientController _eve;
	private syvelinIGui3dEveDynamicProController _dynamicGfx;

    private msSceneController _msSceneController = null;
    private ResourcesManager _m_resources = null;

	public dynamicMVController(Dynamic dynamicNode, IEveClientController eve, syvelinIGui3dEveDynamicProController dynamicGfx, ResourcesManager m_resources, msSceneController msSceneController = null) {
		_dynamicNode = dynamicNode;
		_eve = eve;
		_dynamicGfx = dynamicGfx;
        _msSceneController = msSceneController;
        _m_resources = m_resources;

        // The current mode is applied before subscribing, so the control starts in the right timer
        // state. This runs even without a GUI control, because the handler checks for null itself.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        // The node handlers and parseJson use _dynamicGfx without null checks, so they are wired
        // only when both node and control exist.
        if (_dynamicNode != null && _dynamicGfx != null)
        {
            _dynamicNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _dynamicNode.onValueChangeCallback += onValueChangeCallback;
            // Called once directly to copy the node's current hide and disable state into the
            // control.
            onGuiBehaviourChangeCallback(_dynamicNode);


            _dynamicGfx.onClickComponentCallback += onBuildOptions;

            parseJson(_dynamicNode.value);
        }
	}

	public Dynamic DynamicNode {
		get {
			return _dynamicNode;
		}
	}

	public IEveClientController Eve {
		get {
			return _eve;
		}
	}

	public syvelinIGui3dEveDynamicProController DynamicGfx {
		get {
			return _dynamicGfx;
		}
	}

    public syvelinIGui3dBaseController baseGfx
    {
		get {
			return _dynamicGfx;
		}
	}

    /// <summary>
    /// Falls back to "-1" when there is no node, for example after Destroy.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_dynamicNode != null) { return _dynamicNode.reference;}
            return "-1";
        }
    }
    
    /// <summary>
    /// Unsubscribing stops the static msUtility event and the node from calling back into this
    /// controller. The nulled fields make isValid return false from then on.
    /// </summary>
    public void Destroy() {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_dynamicNode != null)
        {
            _dynamicNode.onValueChangeCallback -= onValueChangeCallback;
            _dynamicNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }

        _eve = null;
        
		_dynamicNode = null;
		_dynamicGfx = null;
	}

    public void UpdatePresentation() {
        if (_dynamicGfx != null) _dynamicGfx.Update();
	}

    #region Events for eve model
    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _dynamicGfx.IsHide = sender.isHide;
        _dynamicGfx.IsDisable = sender.isDisable;
    }
    #endregion

    #region Inner Events
    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Guards against callbacks that arrive after Destroy has cleared the fields.
        if (!isValid()) { return; }

        switch (eChanger)
        {
            case EChanger.Model:
                _eve.DispatchNodeValue(sender); // Model Change > send to EVE
                break;
            // A value pushed by EVE rebuilds the list instead of being dispatched back to EVE.
            case EChanger.Eve:
                parseJson(_dynamicNode.value);
                break;
        }
    }

    void onChangeEditMode(EEditMode mode)
    {
        // Timer and EditUI turn timer mode on, while Info, Normal and Recording turn it off. Any
        // other mode leaves the control unchanged.
        switch(mode)
        {
            case EEditMode.Info:
                if (_dynamicGfx != null) { _dynamicGfx.isTimerMode = false; }
                break;
            case EEditMode.Normal:
                if (_dynamicGfx != null) { _dynamicGfx.isTimerMode = false; }
                break;
            case EEditMode.Recording:
                if (_dynamicGfx != null) { _dynamicGfx.isTimerMode = false; }
                break;
            case EEditMode.Timer:
                if (_dynamicGfx != null) { _dynamicGfx.isTimerMode = true; }
                break;
            case EEditMode.EditUI:
                if (_dynamicGfx != null) { _dynamicGfx.isTimerMode = true; }
                break;
        }
    }

    private bool isValid()
    {
        return _dynamicGfx != null && _eve != null && _dynamicNode != null;
    }

    private void onBuildOptions()
    {
        // Only EditUI reacts to a click, and Timer explicitly does nothing.
        switch (msUtility.editMode)
        {
            case EEditMode.Timer:
                break;
            case EEditMode.EditUI:
                // The edit controller is not stored; its remove callback captures this
                // controller's node.
                editUIMVController editControll = new editUIMVController(_dynamicNode, _dynamicGfx, true);
                editControll.onRemoveClicked = (editUIMVController sender) =>
                {
                    _dynamicNode.parent.RemoveChild(_dynamicNode);

                    // The scene is refreshed after the removal only when a scene controller was
                    // supplied to the constructor.
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
    
                break;
        }
    }

    /// <summary>
    /// The value must be a JSON object with both "data" and "type" keys. The items are cleared for
    /// any type, but they are rebuilt only for "stringlist".
    /// </summary>
    private void parseJson(string value) {
        if (!string.IsNullOrEmpty(value))
        {
            Dictionary<string, object> dict = fastJSON.JSON.Parse(value) as Dictionary<string, object>;
            if (dict != null && dict.ContainsKey("data") && dict.ContainsKey("type"))
            {
                List<object> _data = dict["data"] as List<object>;
                string _type = dict["type"] as string;

                _dynamicGfx.ClearAllItems();

                switch (_type)
                {
                    case "stringlist":
                        List<StringListDataModel> _models = new List<StringListDataModel>();
                        // The data is a flat list of id and name pairs. For example,
                        // ["a","Alpha","b","Beta"] gives the models (a, Alpha) and (b, Beta).
                        for (int i = 0; i < _data.Count; i += 2)
                        {
                            StringListDataModel _model = new StringListDataModel();
                            _model.id = _data[i] as string;
                            _model.name = _data[i + 1] as string;
                            _models.Add(_model);
                        }
                        // Each item shows its name with the first icon's color, texture and
                        // texture transform. The id is not passed to the control.
                        foreach (StringListDataModel model in _models)
                        {
                            if (_m_resources != null && _dynamicNode != null)
                            {
                                _dynamicGfx.AddItem(model.name,
                                    new Color32(_dynamicNode.icons[0].color.r, _dynamicNode.icons[0].color.g, _dynamicNode.icons[0].color.b, _dynamicNode.icons[0].color.a),
                                    _m_resources.GetTexture2D(_dynamicNode.icons[0].srcId),
                                    msUtility.textureTransform(_dynamicNode.icons[0].textureTransform.size, _dynamicNode.icons[0].textureTransform.offset));
                            }
                        }
                        // After a rebuild the first item is selected and the control is redrawn.
                        _dynamicGfx.selectedItem = 0; 
                        _dynamicGfx.Update();
                        break;
                }
            }
        }
        else
        {
            // A null or empty value leaves the control with no items.
            _dynamicGfx.ClearAllItems();
        }
    }
    #endregion
}
