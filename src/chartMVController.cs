/*
 * Binds a Chart scene-graph node to a chart view in one of two ways: as a row whose click opens a
 * full-screen popup holding a chart, or directly onto a chart view the caller supplies. Node
 * callbacks work in both directions. Changes tagged Model go to the Eve client through
 * DispatchNodeValue, and changes tagged Eve are pushed into the chart, its view selector or its
 * date. A System.Timers timer, wired only when the node has an enableDataReceive child, keeps
 * setting that flag to 1 while the chart is shown. Closing the popup or reloading the scene sets
 * the flag to 0 and stops the timer, and Destroy removes the node subscriptions and disposes the
 * timer.
 */
using System;
using static syvelin.Eden.SceneGraph;
using UnityEngine;
using static syvelin.Eden.SceneGraph.Base;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System.Timers;
using static syvelin.Utility;
using Gui = syvelin.Unity.Gui;

public class chartMVController : IBaseMVController
{

    /// <summary>
    /// il nodo a cui si riferisce il controller
    /// </summary>
    private Chart _chartNode;

    /// <summary>
    /// eve
    /// </summary>
    private IEveClientController _eve;

    /// <summary>
    /// row del chart
    /// </summary>
    private syvelinIGui3dEveRowChartProController _chartGfx;

    /// <summary>
    /// popup del chart
    /// </summary>
    private syvelinIGui3dEveChartProController _chartPopUp;

    /// <summary>
    /// popup principale , per far aprire il chart
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popupGfx;

    /// <summary>
    /// default screen orientation
    /// </summary>
    private EMsScreenOrientation defaultOrientation;

    /// <summary>
    /// and default small icon
    /// </summary>
    private Icon _iconPopUp;

    /// <summary>
    /// Scene
    /// </summary>
    private msSceneController _msSceneController;

    /// <summary>
    /// Timer for data request
    /// </summary>
    private Timer _requestTimer = new Timer();

    /// <summary>
    /// The arguments decide which path runs. A non-null chartGfx takes the row-with-popup path;
    /// otherwise a non-null chartPopUp takes the embedded path; with neither, only the edit-mode
    /// and reload handlers are attached. The first node icon is read before any check, so chartNode
    /// must be non-null with at least one icon.
    /// </summary>
    public chartMVController(Chart chartNode, IEveClientController eve, syvelinIGui3dEveRowChartProController chartGfx, ResourcesManager m_resources, syvelinIGui3dEveChartProController chartPopUp = null, msSceneController msSceneController  = null)
    {
        _chartNode = chartNode;
        _eve = eve;
        _chartGfx = chartGfx;
        _iconPopUp = chartNode.icons[0];
        _chartPopUp = chartPopUp;
        _msSceneController = msSceneController;

        // Applies the current edit mode once before subscribing, so the row's timer-mode flag is
        // right from the start and not only after the next mode change.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        // Scene reload sets Portrait then Eve, the same pair of calls the popup close handler
        // uses. It destroys any open popup, turns reception off and stops the timer, so no further
        // ticks set the flag for the old scene.
        msSceneController.onReloadScene += () =>
        {
            if (!msScreen.IsForced)
            {
                msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                msScreen.SetOrientation(EMsScreenOrientation.Eve);
            }
            if(_popupGfx != null)
            {
                GameObject.Destroy(_popupGfx.item.gameObject);
            }

            if (_chartNode != null && _chartNode.enableDataReceive != null)
                _chartNode.enableDataReceive.SetValue((byte)0);

            if (_requestTimer != null)
                _requestTimer.Stop();

        };



        // Row path: the chart view is built only when the row is clicked, so until then
        // _chartPopUp is null.
        if (_chartNode != null && _chartGfx != null)
        {
            if (_chartNode.enableDataReceive != null)
                _chartNode.enableDataReceive.onValueChangeCallback += new PtrOnValueChangeCallback(enableDataReceive_onValueChangeCallback);

            // Interval is in milliseconds, so refreshTime is read as seconds: a refreshTime of 5
            // gives 5000 ms. The timer is only configured here and starts when the popup opens.
            // Without enableDataReceive the field keeps the initializer's timer, which has no
            // Elapsed handler, so starting it has no effect.
            if (_chartNode.enableDataReceive != null)
            {
                _requestTimer = new Timer();
                _requestTimer.Elapsed += refreshChart;
                _requestTimer.Interval = _chartNode.refreshTime * 1000;
            }

            _chartGfx.text.text = _chartNode.name;

            // These node subscriptions persist for the controller's lifetime and are removed in
            // Destroy.
            _chartNode.onGuiBehaviourChangeCallback += new PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
            _chartNode.onValueChangeCallback += new PtrOnValueChangeCallback(onValueChangeCallback);

            if (_chartNode.viewSelector != null)
                _chartNode.viewSelector.onValueChangeCallback += new PtrOnValueChangeCallback(viewSelector_onValueChangeCallback);
            if (_chartNode.dateSelector != null)
                _chartNode.dateSelector.onValueChangeCallback += new PtrOnValueChangeCallback(dateSelector_onValueChangeCallback);

            // Each click builds a new popup and chart and overwrites _chartPopUp, so later Eve
            // updates and UpdatePresentation reach the newest chart.
            _chartGfx.onChartPopUpClick += (syvelinIGui3dEveRowChartProController sender) =>

            {
                // Starts periodic refresh and sets the receive flag to 1 at once, so data is
                // requested without waiting a full interval.
                if (_requestTimer != null)
                {
                    _requestTimer.Start();
                    if (_chartNode != null && _chartNode.enableDataReceive != null)
                        _chartNode.enableDataReceive.SetValue((byte)1);
                }

                if (!msScreen.IsForced)
                {
                    msScreen.SetOrientation(EMsScreenOrientation.AutoRotation);
                }
                
                //Crea popUp
                _popupGfx = msFactory.CreatePopUp();
                _popupGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
                // Sizes the popup to the camera's full world view and centres it. Only z is
                // changed afterwards, to -0.05, which keeps the centred x and y.
                _popupGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
                _popupGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                _popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, -0.05f);
                // Tinting is used only when the icon enables colours; otherwise white leaves the
                // texture unchanged.
                if (_iconPopUp.enableColors)
                {
                    _popupGfx.iconColor = new Color32(_iconPopUp.color.r, _iconPopUp.color.g, _iconPopUp.color.b, _iconPopUp.color.a);
                }
                else
                    _popupGfx.iconColor = Color.white;
                _popupGfx.iconTextureOffset = new Vector2(_iconPopUp.textureTransform.offset[0], _iconPopUp.textureTransform.offset[1]);
                _popupGfx.iconTextureSize = new Vector2(_iconPopUp.textureTransform.size[0], _iconPopUp.textureTransform.size[1]);

                _popupGfx.title = _chartNode.name;

                _chartPopUp = msFactory.CreateChart();
                _chartPopUp.IsMapStyle = _chartNode.scene.isGuiMapStyle;

                // The chart is one row height shorter than the popup and shifted down by that
                // height, which leaves the popup's top row uncovered. Its z is 0.001 below the
                // popup's so the two sit on separate depths.
                _chartPopUp.item.size = new Vector3(_popupGfx.item.size.x, _popupGfx.item.size.y - msUtility.CalculateHeightRow(0));
                _chartPopUp.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), _popupGfx.item.transform.localPosition.z - 0.001f);
                _chartPopUp.Update();

                if (_chartNode.dateSelector != null)
                {
                    _chartPopUp.currentDate = _chartNode.dateSelector.value;
                    // A date picked in the chart is written back to the node's dateSelector.
                    _chartPopUp.onDateChange += delegate(syvelinIGui3dEveChartProController senders, System.DateTime date)
                    {
                        _chartNode.dateSelector.SetValue(date);
                    };
                }


                if (_chartNode.viewSelector != null)
                {
                    // One button is added per description. icons is indexed by the same i, so it
                    // needs at least as many entries as descriptions.
                    for (int i = 0; i < _chartNode.viewSelector.descriptions.Count; i++)
                    {
                        Texture2D iconTextureBtn = m_resources.GetTexture2D(_chartNode.viewSelector.icons[i].srcId);
                        Color32 colorBtn;

                        if (_chartNode.viewSelector.icons[i].enableColors)
                        {
                            colorBtn = new Color32(_chartNode.viewSelector.icons[i].color.r, _chartNode.viewSelector.icons[i].color.g, _chartNode.viewSelector.icons[i].color.b, _chartNode.viewSelector.icons[i].color.a);
                        }
                        else
                        {
                            colorBtn = Color.white;
                        }

                        // Buttons get an empty label and show only the icon.
                        _chartPopUp.viewSelector.AddItem(string.Empty, colorBtn, iconTextureBtn, msUtility.textureTransform(_chartNode.viewSelector.icons[i].textureTransform.size, _chartNode.viewSelector.icons[i].textureTransform.offset));

                    }
                    // Preselects the node's current view before the selection handler is attached,
                    // so this initial assignment cannot reach that handler.
                    _chartPopUp.viewSelector.selectedItem = _chartNode.viewSelector.value;
                    _chartPopUp.viewSelector.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Auto;
                    _chartPopUp.viewSelector.Update();
                    _chartPopUp.viewSelector.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders)
                    {
                        // The selected index is narrowed to byte, so an index above 255 would
                        // wrap.
                        _chartNode.viewSelector.SetValue((byte)senders.selectedItem);
                    };
                }

                if (_chartNode.dateSelector != null)
                {
                    // The date picker button uses the dateSelector's first icon and its colour
                    // as-is, without checking enableColors as the view buttons do.
                    _chartPopUp.SetDatePickerButton(
                        m_resources.GetTexture2D(_chartNode.dateSelector.icons[0].srcId),
                        new Color32(_chartNode.dateSelector.icons[0].color.r, _chartNode.dateSelector.icons[0].color.g, _chartNode.dateSelector.icons[0].color.b, _chartNode.dateSelector.icons[0].color.a),
                        new Vector3(_chartNode.dateSelector.icons[0].textureTransform.size[0], _chartNode.dateSelector.icons[0].textureTransform.size[1]),
                        new Vector3(_chartNode.dateSelector.icons[0].textureTransform.offset[0], _chartNode.dateSelector.icons[0].textureTransform.offset[1]),
                       new Vector2(_chartNode.dateSelector.icons[0].textureTransform.pixelSize.x, _chartNode.dateSelector.icons[0].textureTransform.pixelSize.y)
                        );
                }

                _popupGfx.list.AddItem(_chartPopUp);

                // Stops reception and the timer, resets orientation, hides the popup layer and
                // drops both references. After that, UpdatePresentation and isValid no longer see
                // a chart.
                _popupGfx.onClosePopUp = (syvelinIGui3dEvePopUpProController s) =>
                {
                    if (_chartNode != null && _chartNode.enableDataReceive != null)
                        _chartNode.enableDataReceive.SetValue((byte)0);

                    if (_requestTimer != null)
                        _requestTimer.Stop();

                    if (!msScreen.IsForced)
                    {
                        msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                        msScreen.SetOrientation(EMsScreenOrientation.Eve);
                    }
                    Gui.System.HideLayerPopUp();
                    _chartPopUp = null;
                    _popupGfx = null;
                };
                Gui.System.ShowLayerPopUp(_popupGfx);
                
                // Initial data is loaded after the popup is shown.
                _chartPopUp.SetData(_chartNode.value);
            };
            // Applies the node's current hide and disable state to the row now instead of waiting
            // for a change.
            onGuiBehaviourChangeCallback(_chartNode);

            _chartGfx.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);
        }
        else if (_chartNode != null && _chartPopUp != null)
        {
            // Embedded path: the chart view already exists, so it is filled immediately and the
            // timer starts at once, without a click.
            if (_chartNode.enableDataReceive != null)
                _chartNode.enableDataReceive.onValueChangeCallback += new PtrOnValueChangeCallback(enableDataReceive_onValueChangeCallback);

            _chartPopUp.IsMapStyle = _chartNode.scene.isGuiMapStyle;
            _chartNode.onValueChangeCallback += new PtrOnValueChangeCallback(onValueChangeCallback);



            // Zoom is on only when the parent is a TabBar whose isGesturable is false; any other
            // parent turns it off.
            if (_chartNode.parent is TabBar)
            {
                TabBar tabbar = _chartNode.parent as TabBar;
                if (tabbar.isGesturable)
                    _chartPopUp.isZoomable = false;
                else
                    _chartPopUp.isZoomable = true;

            }
            else
                _chartPopUp.isZoomable = false;

            // Tints the chart with the first node icon's colour regardless of enableColors.
            _chartPopUp.SetColor(new Color32(_chartNode.icons[0].color.r, _chartNode.icons[0].color.g, _chartNode.icons[0].color.b, _chartNode.icons[0].color.a));

            if (_chartNode.viewSelector != null)
                _chartNode.viewSelector.onValueChangeCallback += new PtrOnValueChangeCallback(viewSelector_onValueChangeCallback);
            if (_chartNode.dateSelector != null)
                _chartNode.dateSelector.onValueChangeCallback += new PtrOnValueChangeCallback(dateSelector_onValueChangeCallback);

            if (_chartNode.enableDataReceive != null)
            {
                _requestTimer = new Timer();
                _requestTimer.Elapsed += refreshChart;
                _requestTimer.Interval = _chartNode.refreshTime * 1000;
                _requestTimer.Start();
                if (_chartNode != null && _chartNode.enableDataReceive != null)
                    _chartNode.enableDataReceive.SetValue((byte)1);
            }

            if (_chartNode.dateSelector != null)
            {
                _chartPopUp.currentDate = _chartNode.dateSelector.value;
                _chartPopUp.onDateChange += delegate(syvelinIGui3dEveChartProController senders, System.DateTime date)
                {
                    _chartNode.dateSelector.SetValue(date);
                };
            }

            if (_chartNode.viewSelector != null)
            {
                for (int i = 0; i < _chartNode.viewSelector.descriptions.Count; i++)
                {
                    Texture2D iconTextureBtn = m_resources.GetTexture2D(_chartNode.viewSelector.icons[i].srcId);
                    Color32 colorBtn;

                    if (_chartNode.viewSelector.icons[i].enableColors)
                    {
                        colorBtn = new Color32(_chartNode.viewSelector.icons[i].color.r, _chartNode.viewSelector.icons[i].color.g, _chartNode.viewSelector.icons[i].color.b, _chartNode.viewSelector.icons[i].color.a);
                    }
                    else
                    {
                        colorBtn = Color.white;
                    }

                    _chartPopUp.viewSelector.AddItem(string.Empty, colorBtn, iconTextureBtn, msUtility.textureTransform(_chartNode.viewSelector.icons[i].textureTransform.size, _chartNode.viewSelector.icons[i].textureTransform.offset));

                }
                _chartPopUp.viewSelector.selectedItem = _chartNode.viewSelector.value;
                _chartPopUp.viewSelector.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Auto;
                _chartPopUp.viewSelector.Update();
                _chartPopUp.viewSelector.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders)
                {
                    _chartNode.viewSelector.SetValue((byte)senders.selectedItem);
                };
            }

            // Loads the node's current value into the chart only after selectors and date are set
            // up.
            _chartPopUp.SetData(_chartNode.value);
        }
    }

    #region BaseMVController Members

    public Chart ChartNode
    {
        get
        {
            return _chartNode;
        }
    }

    public IEveClientController Eve
    {
        get
        {
            return _eve;
        }
    }

    public syvelinIGui3dEveRowChartProController ChartGfx
    {
        get
        {
            return _chartGfx;
        }
    }

    public syvelinIGui3dEveChartProController ChartPopUp
    {
        get
        {
            return _chartPopUp;
        }
    }

    /// <summary>
    /// Prefers the row over the chart, so in the row path the popup chart is never returned here.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            if (_chartGfx != null)
                return _chartGfx;
            if (_chartPopUp != null)
                return _chartPopUp;
            return null;
        }
    }

    /// <summary>
    /// Yields "-1" once Destroy has cleared the node, or when no node was given.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_chartNode != null)
                return _chartNode.reference;
            else
                return "-1";
        }
    }

    /// <summary>
    /// Removing a delegate built with new works because C# matches removal by target and method.
    /// The handler is removed from Elapsed before the timer is stopped and disposed, so a tick
    /// already queued finds no handler.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_requestTimer != null)
        {

            _requestTimer.Elapsed -= refreshChart;

            _requestTimer.Stop();
            _requestTimer.Dispose();
            _requestTimer = null;
        }

        if (_chartNode != null)
        {
            _chartNode.onValueChangeCallback -= onValueChangeCallback;
            _chartNode.onGuiBehaviourChangeCallback -= new PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
            if (_chartNode.viewSelector != null)
                _chartNode.viewSelector.onValueChangeCallback -= new PtrOnValueChangeCallback(viewSelector_onValueChangeCallback);
            if (_chartNode.dateSelector != null)
                _chartNode.dateSelector.onValueChangeCallback -= new PtrOnValueChangeCallback(dateSelector_onValueChangeCallback);

            if (_chartNode.enableDataReceive != null)
                _chartNode.enableDataReceive.onValueChangeCallback -= new PtrOnValueChangeCallback(enableDataReceive_onValueChangeCallback);
        }
        _eve = null;
        _chartNode = null;

        _chartGfx = null;
        _chartPopUp = null;
    }

    /// <summary>
    /// Each view is refreshed only if present. After the popup closes, only the row, or only the
    /// embedded chart, is updated.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_chartGfx != null)
        {
            _chartGfx.Update();
        }
        if (_chartPopUp != null)
        {
            _chartPopUp.Update();
        }
        if (_popupGfx != null)
            _popupGfx.Update();
    }

    #endregion

    #region delegates

    /// <summary>
    /// Uses _chartGfx without a check; it is subscribed only on the row path, where _chartGfx is
    /// non-null.
    /// </summary>
    private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) { _chartGfx.IsHide = sender.isHide; _chartGfx.IsDisable = sender.isDisable; }
    private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // isValid requires _chartPopUp, so on the row path even Model changes are dispatched only
        // while a popup is open.
        if (!isValid())
            return;

        Chart chart = sender as Chart;


        switch (eChanger)
        {
            case syvelin.Eden.SceneGraph.EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            case syvelin.Eden.SceneGraph.EChanger.Eve:

                if (_chartPopUp != null)
                {

                    // Assumes sender is a Chart; any other sender would make chart null here.
                    _chartPopUp.SetData(chart.value);
                }
                break;
            default:
                break;
        }
    }
    private void viewSelector_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        Combo combo = sender as Combo;
        switch (eChanger)
        {
            case syvelin.Eden.SceneGraph.EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            case syvelin.Eden.SceneGraph.EChanger.Eve:
                if (_chartPopUp != null)
                {
                    // combo.value becomes the selected index, the reverse of the byte cast made
                    // when the user picks a view.
                    _chartPopUp.viewSelector.selectedItem = combo.value;
                    _chartPopUp.viewSelector.Update();
                }
                break;
            default:
                break;
        }
    }
    private void dateSelector_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        DatePicker dateSelector = sender as DatePicker;
        switch (eChanger)
        {
            case syvelin.Eden.SceneGraph.EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            case syvelin.Eden.SceneGraph.EChanger.Eve:
                if (_chartPopUp != null)
                    _chartPopUp.currentDate = dateSelector.value;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Only Model changes are forwarded. Eve changes to the flag need no view update because the
    /// flag has no visual.
    /// </summary>
    private void enableDataReceive_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        switch (eChanger)
        {
            case syvelin.Eden.SceneGraph.EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            case syvelin.Eden.SceneGraph.EChanger.Eve:
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// System.Timers raises Elapsed on a thread-pool thread, not Unity's main thread. Each tick
    /// sets the flag to 1 again, which forms the periodic data request.
    /// </summary>
    private void refreshChart(object sender, ElapsedEventArgs e)
    {
        if (_chartNode.enableDataReceive != null)
            _chartNode.enableDataReceive.SetValue((byte)1); 
    }
    #endregion

    /// <summary>
    /// Timer and EditUI put the row in timer mode, and Info, Normal and Recording clear it. Any
    /// other mode leaves the flag unchanged.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Info:
                if (_chartGfx != null)
                    _chartGfx.isTimerMode = false;
                break;
            case EEditMode.Normal:
                if (_chartGfx != null)
                    _chartGfx.isTimerMode = false;
                break;
            case EEditMode.Recording:
                if (_chartGfx != null)
                    _chartGfx.isTimerMode = false;
                break;
            case EEditMode.Timer:
            case EEditMode.EditUI:
                if (_chartGfx != null)
                    _chartGfx.isTimerMode = true;
                break;
        }
    }

    private bool isValid()
    {
        // Used only by onValueChangeCallback, so a missing chart view blocks dispatch as well as
        // display.
        return _chartNode != null && _eve != null && _chartPopUp != null;
    }

    //descriptions for edit mode
    private void onBuildOptions()
    {
        // Only EditUI builds an options controller; Timer is handled as a no-op.
        switch (msUtility.editMode)
        {
            case EEditMode.Timer:
                break;
            case EEditMode.EditUI:
                editUIMVController options = new editUIMVController(_chartNode, _chartGfx, true);
                options.onRemoveClicked = delegate(editUIMVController sender)
                {
                    // Detaches the node from its parent, then asks the scene controller, if
                    // present, to refresh the shown node.
                    _chartNode.parent.RemoveChild(_chartNode);
                    if (_msSceneController != null)
                        _msSceneController.RefreshCurrentNode();
                };
                break;
        }
    }

}
