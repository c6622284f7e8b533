/*
 * Builds the 3D GUI element for one scene-graph node and attaches the model-view controller that
 * keeps it in step with the node. CreateGfxComponent switches on the node's type, asks msFactory
 * for a row, icon or view, styles it and registers the matching controller in mvcListRowList or
 * mvcListMainBar. The styling covers background colour, map style, width, label and submenu arrow.
 * Build order matters because rows share the rowBkgColorA flag to alternate two skin colours, and
 * main-bar and tab icons take sequential IDs from iconIDMainList and iconIDTabList. A row or icon
 * whose node has children calls PopulateList for that node when clicked, and for most types a
 * failed build is replaced by an error row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using syvelin;
using syvelin.Unity;
using static syvelin.Unity.Gui.System;
using baseUnitySystemEvent = syvelin.Unity.syvelinSystem.PtrOnScreenChanged;
using SceneModel = syvelin.Eden.SceneGraph.Base;
using syvelinGui3dEveRowScenarioController = syvelinGui3dEveIconProController;
using ErrorException = syvelin.syvelinException;
using newStreamMessageHandler = syvelin.Eden.TcpClient.PtrOnFrame;
using SceneGraph = syvelin.Eden.SceneGraph;


public partial class msSceneController
{
    #region CreateGfxComponent

    /// <summary>
    /// Returns the element built for node, or null when its eType has no case here, when a scenario
    /// in icon mode has a uiLevel other than 0 or 1, or when an exception reaches the outer catch.
    /// Besides returning the element it changes shared state: it adds a controller to one of the
    /// two controller lists, advances the row colour flag and can advance the icon ID counters, so
    /// calling it twice for one node registers two controllers.
    /// </summary>
    private syvelinIGui3dBaseController CreateGfxComponent(SceneModel node, ResourcesManager m_resources)
    {
        // Stays null for any eType not listed in the switch, and that null is what the caller
        // receives.
        syvelinIGui3dBaseController result = null;
        // This outer handler only sees what the per-case handlers do not catch. That means the
        // TabBar and MainBar cases, which have no inner try, and any exception thrown while
        // ReplaceWithErrorRow itself builds the error row.
        try
        {
            // Each case declares its element variable before its own try, so its catch can still
            // reach a half-built element. Inside, the case creates the element, styles it, adds a
            // click handler when the node has children, sets result and registers a controller.
            switch (node.eType)
            {
                // Combo rows get a controller that also receives the resources manager and a false
                // flag. The controller is built after result is set, so a failure in its
                // constructor still replaces the row with an error row.
                case SceneGraph.EType.Combo:
                {
                    // Declared outside the try and initialised to null, so the catch can tell
                    // whether the factory call got as far as creating a row.
                    syvelinIGui3dEveRowDropDownProController comboRow = null;
                    try
                    {
                        // If the factory throws, comboRow is still null, and ReplaceWithErrorRow
                        // then has nothing to destroy and only adds the error row.
                        comboRow = msFactory.CreateDropDown(node.name);
                        // The as-cast yields null for a node whose object is not a Combo. The null
                        // is then passed to the controller instead of failing here.
                        SceneGraph.Combo combo = node as SceneGraph.Combo;
                        // Read from node.scene on every row type. A node without a scene throws a
                        // NullReferenceException here, and the catch turns the entry into an error
                        // row.
                        bool mapStyle = node.scene.isGuiMapStyle;
                        // In list style each call flips rowBkgColorA, so three list rows in a row
                        // get A, B, A when the flag starts true. In map style it always returns
                        // colour B and sets the flag to true.
                        comboRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        comboRow.baseItemRow.isMapStyle = mapStyle;
                        // The node's disableCircle setting reaches the row only in map style. In
                        // list style withoutBackground keeps whatever value the factory gave it.
                        if (mapStyle)
                            comboRow.baseItemRow.withoutBackground = node.disableCircle;
                        // Stretches the row to the row list's width when a row list exists,
                        // keeping the row's own height and depth.
                        FitToRowList(comboRow);
                        comboRow.text.text = node.name;
                        // Called after the label string is assigned so the text element takes the
                        // new value.
                        comboRow.text.Update();
                        // Only nodes with children get the submenu arrow and a click handler that
                        // opens them. A leaf row has neither, so clicking it does not navigate.
                        if (node.children.Count > 0)
                        {
                            comboRow.isArrowSubMenuVisible = true;
                            comboRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        // Assigned before the controller is built. If the controller constructor
                        // throws, the catch still overwrites result with the error row and
                        // destroys this row.
                        result = comboRow;
                        comboMVController controller = new comboMVController(combo, m_eve, comboRow, m_resources, this, false);
                        // Controllers for list-level elements go to mvcListRowList. Only main-bar
                        // controllers, and level-0 scenario icons outside map style, go to
                        // mvcListMainBar.
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(comboRow, "Combo", e);
                    }
                    break;
                }
                // InfoColor rows take icons[0] as the normal image and icons[1] as the selected
                // one. A node with fewer than two icons throws an index error, which yields an
                // error row.
                case SceneGraph.EType.InfoColor:
                {
                    syvelinIGui3dEveRowInfoColorProController infoColorRow = null;
                    try
                    {
                        infoColorRow = msFactory.CreateInfoColor(node.name);
                        SceneGraph.InfoColor infoColor = node as SceneGraph.InfoColor;
                        // CreateIconModel tints the normal image with the icon colour or white,
                        // and the selected image with its colour or the skin selection colour.
                        infoColorRow.SetIcon(CreateIconModel(m_resources, infoColor.icons[0], infoColor.icons[1]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        infoColorRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        infoColorRow.baseItemRow.isMapStyle = mapStyle;
                        if (!mapStyle)
                            infoColorRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(infoColorRow);
                        infoColorRow.text.text = node.name;
                        infoColorRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            infoColorRow.isArrowSubMenuVisible = true;
                            infoColorRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        // Unlike Combo, the controller here gets no resources manager. result is
                        // only set after the controller is registered.
                        infoColorMVController controller = new infoColorMVController(infoColor, m_eve, infoColorRow, this);
                        mvcListRowList.Add(controller);
                        result = infoColorRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(infoColorRow, "InfoColor", e);
                    }
                    break;
                }
                // Text-info rows carry no icon. Their styling and submenu handling are the same as
                // the other list rows.
                case SceneGraph.EType.InfoText:
                {
                    syvelinIGui3dEveRowInfoColorTextProController infoTextRow = null;
                    try
                    {
                        infoTextRow = msFactory.CreateInfoColorText(node.name);
                        SceneGraph.InfoText infoText = node as SceneGraph.InfoText;
                        bool mapStyle = node.scene.isGuiMapStyle;
                        infoTextRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        infoTextRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            infoTextRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(infoTextRow);
                        infoTextRow.text.text = node.name;
                        infoTextRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            infoTextRow.isArrowSubMenuVisible = true;
                            infoTextRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        // The controller receives the typed node, which is null if the as-cast
                        // above did not match.
                        infoTextMVController controller = new infoTextMVController(infoText, m_eve, infoTextRow, this);
                        mvcListRowList.Add(controller);
                        result = infoTextRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(infoTextRow, "InfoText", e);
                    }
                    break;
                }
                // Plain info rows use the same steps as InfoText, with their own factory call and
                // controller type.
                case SceneGraph.EType.Info:
                {
                    syvelinIGui3dEveRowInfoProController infoRow = null;
                    try
                    {
                        infoRow = msFactory.CreateInfo(node.name);
                        SceneGraph.Info info = node as SceneGraph.Info;
                        bool mapStyle = node.scene.isGuiMapStyle;
                        infoRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        infoRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            infoRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(infoRow);
                        infoRow.text.text = node.name;
                        infoRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            infoRow.isArrowSubMenuVisible = true;
                            infoRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        // Registered after the click handler is attached, so the row is fully
                        // wired before it is returned.
                        infoMVController controller = new infoMVController(info, m_eve, infoRow, this);
                        mvcListRowList.Add(controller);
                        result = infoRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(infoRow, "Info", e);
                    }
                    break;
                }
                // Lock rows use icons[0] and icons[1] for their normal and selected states, in the
                // same way as InfoColor.
                case SceneGraph.EType.Lock:
                {
                    syvelinIGui3dEveRowLockProController lockRow = null;
                    try
                    {
                        lockRow = msFactory.CreateLock(node.name);
                        SceneGraph.Lock lockNode = node as SceneGraph.Lock;
                        // Building the icon model loads both textures from the resources manager
                        // by each icon's srcId.
                        lockRow.SetIcon(CreateIconModel(m_resources, lockNode.icons[0], lockNode.icons[1]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        lockRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        lockRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            lockRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(lockRow);
                        lockRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            lockRow.isArrowSubMenuVisible = true;
                            lockRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        lockMVController controller = new lockMVController(lockNode, m_eve, lockRow, this);
                        mvcListRowList.Add(controller);
                        result = lockRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(lockRow, "Lock", e);
                    }
                    break;
                }
                // Pulse rows follow the two-icon pattern: icons[0] is the normal image and
                // icons[1] the selected one.
                case SceneGraph.EType.Pulse:
                {
                    syvelinIGui3dEveRowPulseProController pulseRow = null;
                    try
                    {
                        pulseRow = msFactory.CreatePulse(node.name);
                        SceneGraph.Pulse pulse = node as SceneGraph.Pulse;
                        // Two entries are needed in pulse.icons. With fewer, the index error is
                        // caught and the row is replaced.
                        pulseRow.SetIcon(CreateIconModel(m_resources, pulse.icons[0], pulse.icons[1]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        pulseRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        pulseRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            pulseRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(pulseRow);
                        pulseRow.text.text = node.name;
                        pulseRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            pulseRow.isArrowSubMenuVisible = true;
                            pulseRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        pulseMVController controller = new pulseMVController(pulse, m_eve, pulseRow, this);
                        mvcListRowList.Add(controller);
                        result = pulseRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(pulseRow, "Pulse", e);
                    }
                    break;
                }
                // A scenario becomes either a list row or a clickable icon. A row is chosen when
                // the view mode's numeric value is below 1 and the graphic style is not Icon.
                // Otherwise an icon is built, but only for uiLevel 0 or 1; any other level leaves
                // result null.
                case SceneGraph.EType.Scenario:
                {
                    syvelinIGui3dEveRowScenarioProController scenarioRow = null;
                    try
                    {
                        SceneGraph.Scenario scenario = node as SceneGraph.Scenario;
                        // Both conditions must hold for the row form. For example, a node with
                        // style Icon always takes the icon branches, whatever its view mode.
                        if (msUtility.EComponentGuiViewModeToInt(node.viewMode) < 1 && node.eGfxStyle != SceneGraph.EGfxStyle.Icon)
                        {
                            scenarioRow = msFactory.CreateScenario(node.name);
                            // The same icon entry is passed for both states, so the selected image
                            // is the normal texture with the selected tint.
                            scenarioRow.SetIcon(CreateIconModel(m_resources, scenario.icons[0], scenario.icons[0]));
                            bool mapStyle = node.scene.isGuiMapStyle;
                            scenarioRow.item.mesh.color = RowBackgroundColor(mapStyle);
                            scenarioRow.baseItemRow.isMapStyle = mapStyle;
                            if (mapStyle)
                                scenarioRow.baseItemRow.withoutBackground = node.disableCircle;
                            FitToRowList(scenarioRow);
                            scenarioRow.text.text = node.name;
                            scenarioRow.text.Update();
                            if (node.children.Count > 0)
                            {
                                scenarioRow.isArrowSubMenuVisible = true;
                                scenarioRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                            }
                            // The row form passes the row and a null icon to the controller. The
                            // icon branches below do the reverse.
                            scenarioMVController controller = new scenarioMVController(scenario, m_eve, scenarioRow, null, this);
                            mvcListRowList.Add(controller);
                            result = scenarioRow;
                        }
                        else if (node.uiLevel == 0)
                        {
                            // Level-0 scenario icons sit alongside main-bar icons and draw their
                            // IDs from the same counter.
                            SceneGraph.Icon icon = scenario.icons[0];
                            Color32 color = IconColor(icon, Color.white);
                            // Takes the current iconIDMainList value as this icon's ID. The
                            // counter is advanced two lines below, so the next main-bar or level-0
                            // scenario icon gets the following number.
                            syvelinIGui3dEveIconProController scenarioIcon = CreateNodeIcon(m_resources, node.name, icon, color, iconIDMainList);
                            // Unlike rows, the icon copies disableCircle in both styles.
                            scenarioIcon.withoutBackgroud = node.disableCircle;
                            iconIDMainList++;
                            scenarioIcon.isScenario = true;
                            scenarioIcon.text.text = scenario.name;
                            scenarioIcon.text.Update();
                            // A scenario icon with no children is made unselectable.
                            // IconClickedHandler then ignores its clicks.
                            if (node.children.Count <= 0)
                                scenarioIcon.isSelectable = false;
                            scenarioIcon.item.selectionCallbacks.onClickedCallback += IconClickedHandler(node, scenarioIcon);
                            result = scenarioIcon;
                            scenarioMVController controller = new scenarioMVController(scenario, m_eve, null, scenarioIcon, this);
                            // In map style the controller joins the row-list controllers.
                            // Otherwise it goes with the main-bar controllers.
                            if (node.scene.isGuiMapStyle)
                                mvcListRowList.Add(controller);
                            else
                                mvcListMainBar.Add(controller);
                        }
                        else if (node.uiLevel == 1)
                        {
                            // Level-1 scenario icons take the tab-item size and the ID -1, so they
                            // never advance a counter.
                            SceneGraph.Icon icon = scenario.icons[0];
                            Color32 color = IconColor(icon, Color.white);
                            syvelinIGui3dEveIconProController scenarioIcon = CreateNodeIcon(m_resources, node.name, icon, color, -1);
                            scenarioIcon.isScenario = true;
                            scenarioIcon.text.text = scenario.name;
                            scenarioIcon.text.Update();
                            // TabItemSize reads tabList; if tabList is null this throws and the
                            // catch returns an error row.
                            scenarioIcon.item.size = TabItemSize();
                            if (node.children.Count <= 0)
                                scenarioIcon.isSelectable = false;
                            scenarioIcon.item.selectionCallbacks.onClickedCallback += IconClickedHandler(node, scenarioIcon);
                            scenarioMVController controller = new scenarioMVController(scenario, m_eve, null, scenarioIcon, this);
                            mvcListRowList.Add(controller);
                            result = scenarioIcon;
                        }
                    }
                    catch (Exception e)
                    {
                        // In the icon branches scenarioRow is still null, so nothing is destroyed
                        // here and only the error row is returned.
                        result = ReplaceWithErrorRow(scenarioRow, "Scenario", e);
                    }
                    break;
                }
                // Seeker rows take two images, icons[0] and icons[1]. Each one is built with
                // itself as both its normal and selected source.
                case SceneGraph.EType.Seeker:
                {
                    syvelinIGui3dEveRowSeekerProController seekerRow = null;
                    try
                    {
                        seekerRow = msFactory.CreateSeeker(node.name);
                        SceneGraph.Seeker seeker = node as SceneGraph.Seeker;
                        IconModel firstIcon = CreateIconModel(m_resources, seeker.icons[0], seeker.icons[0]);
                        IconModel secondIcon = CreateIconModel(m_resources, seeker.icons[1], seeker.icons[1]);
                        // The two models are passed in order: the one from icons[0] first, then
                        // the one from icons[1].
                        seekerRow.SetIcon(firstIcon, secondIcon);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        seekerRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        seekerRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            seekerRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(seekerRow);
                        seekerRow.text.text = node.name;
                        seekerRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            seekerRow.isArrowSubMenuVisible = true;
                            seekerRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        seekerMVController controller = new seekerMVController(seeker, m_eve, seekerRow, this);
                        mvcListRowList.Add(controller);
                        result = seekerRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(seekerRow, "Seeker", e);
                    }
                    break;
                }
                // Shutter rows take up to three icons and an initial state chosen from the node's
                // value.
                case SceneGraph.EType.Shutter:
                {
                    syvelinIGui3dEveRowShutterProController shutterRow = null;
                    try
                    {
                        shutterRow = msFactory.CreateShutter(node.name);
                        // Any of these stays null when the node has fewer icons than its index.
                        // For example, with two icons the right icon is null.
                        IconModel leftIcon = null;
                        IconModel rightIcon = null;
                        IconModel centerIcon = null;
                        SceneGraph.Shutter shutter = node as SceneGraph.Shutter;
                        List<SceneGraph.Icon> icons = shutter.icons;
                        // Index 0 fills the left slot, 1 the centre and 2 the right. Icons beyond
                        // the third are ignored.
                        for (int i = 0; i < icons.Count; i++)
                        {
                            // Each shutter icon's selected texture is looked up under its srcId
                            // plus "_selected".
                            if (i == 0)
                                leftIcon = CreateShutterIconModel(m_resources, icons[i]);
                            else if (i == 2)
                                rightIcon = CreateShutterIconModel(m_resources, icons[i]);
                            else if (i == 1)
                                centerIcon = CreateShutterIconModel(m_resources, icons[i]);
                        }
                        // Stop shows the centre state, Close the left and Open the right. Any
                        // other value skips SetIcons, so the row keeps the factory's icons.
                        if (shutter.value == SceneGraph.EShutterValue.Stop)
                            shutterRow.SetIcons(leftIcon, centerIcon, rightIcon, EShutterState.center);
                        else if (shutter.value == SceneGraph.EShutterValue.Close)
                            shutterRow.SetIcons(leftIcon, centerIcon, rightIcon, EShutterState.left);
                        else if (shutter.value == SceneGraph.EShutterValue.Open)
                            shutterRow.SetIcons(leftIcon, centerIcon, rightIcon, EShutterState.right);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        shutterRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        shutterRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            shutterRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(shutterRow);
                        shutterRow.text.text = node.name;
                        shutterRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            shutterRow.isArrowSubMenuVisible = true;
                            shutterRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        shutterMVController controller = new shutterMVController(shutter, m_eve, shutterRow, this);
                        mvcListRowList.Add(controller);
                        result = shutterRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(shutterRow, "Shutter", e);
                    }
                    break;
                }
                // The slider controller also receives the resources manager. No icon is set on the
                // row here.
                case SceneGraph.EType.Slider:
                {
                    syvelinIGui3dEveRowSliderProController sliderRow = null;
                    try
                    {
                        sliderRow = msFactory.CreateSlider(node.name);
                        SceneGraph.Slider slider = node as SceneGraph.Slider;
                        bool mapStyle = node.scene.isGuiMapStyle;
                        sliderRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        sliderRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            sliderRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(sliderRow);
                        sliderRow.text.text = node.name;
                        sliderRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            sliderRow.isArrowSubMenuVisible = true;
                            sliderRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        sliderMVController controller = new sliderMVController(slider, m_eve, sliderRow, m_resources, this);
                        mvcListRowList.Add(controller);
                        result = sliderRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(sliderRow, "Slider", e);
                    }
                    break;
                }
                // Switch rows get an off icon and an on icon, both derived from the node's first
                // two icons.
                case SceneGraph.EType.Switch:
                {
                    syvelinIGui3dEveRowSwitchProController switchRow = null;
                    try
                    {
                        switchRow = msFactory.CreateSwitch(node.name);
                        SceneGraph.Switch switchNode = node as SceneGraph.Switch;
                        // The off icon uses icons[0] for its normal state and icons[1] for its
                        // selected state.
                        IconModel offIcon = CreateIconModel(m_resources, switchNode.icons[0], switchNode.icons[1]);
                        // The on icon uses only icons[1], tinted with its own colour or, without
                        // enabled colours, the skin selection colour. It has no selected texture.
                        SceneGraph.Icon onSource = switchNode.icons[1];
                        IconModel onIcon = new IconModel();
                        onIcon.Init(m_resources.GetTexture2D(onSource.srcId), IconSize(onSource), IconOffset(onSource), IconColor(onSource, skin.selectionColor), null, Vector3.one, Vector3.zero, Color.clear, string.Empty, false, false, -1f, EEditMode.Normal);
                        switchRow.SetIcon(offIcon, onIcon);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        switchRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        switchRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            switchRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(switchRow);
                        switchRow.text.text = node.name;
                        switchRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            switchRow.isArrowSubMenuVisible = true;
                            switchRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        switchMVController controller = new switchMVController(switchNode, m_eve, switchRow, this);
                        mvcListRowList.Add(controller);
                        result = switchRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(switchRow, "Switch", e);
                    }
                    break;
                }
                // Remote-scenario rows show a single icon with no selected image.
                case SceneGraph.EType.RemoteScenario:
                {
                    syvelinIGui3dEveRowRemoteScenarioProController remoteScenarioRow = null;
                    try
                    {
                        remoteScenarioRow = msFactory.CreateRemoteScenario(node.name);
                        SceneGraph.RemoteScenario remoteScenario = node as SceneGraph.RemoteScenario;
                        remoteScenarioRow.SetIcon(CreateSingleIconModel(m_resources, remoteScenario.icons[0]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        remoteScenarioRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        // This row type sets isMapStyle to false, while withoutBackground below
                        // still follows the scene's map style.
                        remoteScenarioRow.baseItemRow.isMapStyle = false;
                        if (mapStyle)
                            remoteScenarioRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(remoteScenarioRow);
                        remoteScenarioRow.text.text = node.name;
                        remoteScenarioRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            remoteScenarioRow.isArrowSubMenuVisible = true;
                            remoteScenarioRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        remoteScenarioMVController controller = new remoteScenarioMVController(remoteScenario, m_eve, remoteScenarioRow, this);
                        mvcListRowList.Add(controller);
                        result = remoteScenarioRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(remoteScenarioRow, "RemoteScenario", e);
                    }
                    break;
                }
                // Browser rows show one icon and are sized by their uiLevel rather than by
                // FitToRowList.
                case SceneGraph.EType.Browser:
                {
                    syvelinIGui3dEveRowBrowserProController browserRow = null;
                    try
                    {
                        browserRow = msFactory.CreateBrowser(node.name);
                        SceneGraph.Browser browser = node as SceneGraph.Browser;
                        browserRow.SetIcon(CreateSingleIconModel(m_resources, browser.icons[0]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        browserRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        browserRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            browserRow.baseItemRow.withoutBackground = node.disableCircle;
                        // With no row list the factory size is kept at every level. Level 0 also
                        // keeps it.
                        if (rowList != null)
                        {
                            // Below tab level the row takes the row list's width. At tab level it
                            // takes the tab-item size and always drops its background, overriding
                            // the disableCircle value set above.
                            if (node.uiLevel > 1)
                            {
                                browserRow.item.size = new Vector3(rowList.item.size.x, browserRow.item.size.y, browserRow.item.size.z);
                            }
                            else if (node.uiLevel == 1)
                            {
                                browserRow.item.size = TabItemSize();
                                browserRow.baseItemRow.withoutBackground = true;
                            }
                        }
                        browserRow.text.text = node.name;
                        browserRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            browserRow.isArrowSubMenuVisible = true;
                            browserRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        browserMVController controller = new browserMVController(browser, m_eve, browserRow, this);
                        mvcListRowList.Add(controller);
                        result = browserRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(browserRow, "Browser", e);
                    }
                    break;
                }
                // Web nodes reuse the browser row factory and sizing rules, but get a controller
                // that also receives a page manager.
                case SceneGraph.EType.Web:
                {
                    syvelinIGui3dEveRowBrowserProController webRow = null;
                    try
                    {
                        webRow = msFactory.CreateBrowser(node.name);
                        SceneGraph.Web web = node as SceneGraph.Web;
                        webRow.SetIcon(CreateSingleIconModel(m_resources, web.icons[0]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        webRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        webRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            webRow.baseItemRow.withoutBackground = node.disableCircle;
                        if (rowList != null)
                        {
                            if (node.uiLevel > 1)
                            {
                                webRow.item.size = new Vector3(rowList.item.size.x, webRow.item.size.y, webRow.item.size.z);
                            }
                            else if (node.uiLevel == 1)
                            {
                                webRow.item.size = TabItemSize();
                                webRow.baseItemRow.withoutBackground = true;
                            }
                        }
                        webRow.text.text = node.name;
                        webRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            webRow.isArrowSubMenuVisible = true;
                            webRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        // GetComponent returns null when _eve_model has no WebPageManager, and
                        // that null is passed on to the controller.
                        WebPageManager pageManager = _eve_model.GetComponent<WebPageManager>();
                        webMVController controller = new webMVController(web, m_eve, webRow, pageManager, this);
                        mvcListRowList.Add(controller);
                        result = webRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(webRow, "Web", e);
                    }
                    break;
                }
                // Thermostat icons are built before the row is created. An index error here, from
                // a node with fewer than four icons, leaves thermostatRow null, so only the error
                // row is produced.
                case SceneGraph.EType.Thermostat:
                {
                    syvelinIGui3dEveRowTunerProController thermostatRow = null;
                    try
                    {
                        SceneGraph.Thermostat thermostat = node as SceneGraph.Thermostat;
                        // Only the main icon uses its own colour as the selection tint. The minus
                        // and plus icons use the skin selection colour.
                        IconModel mainIcon = CreateUnselectedIconModel(m_resources, node.icons[0], true);
                        // icons[1] becomes the minus button and icons[3] the plus button. icons[2]
                        // is not read here.
                        IconModel minusIcon = CreateUnselectedIconModel(m_resources, node.icons[1], false);
                        IconModel plusIcon = CreateUnselectedIconModel(m_resources, node.icons[3], false);
                        // Unlike Tuner, the display is fixed at one decimal digit with the suffix
                        // °C, while min, max and step come from the node.
                        thermostatRow = msFactory.CreateTuner(node.name, thermostat.min, thermostat.max, thermostat.step, 1, "°C");
                        bool mapStyle = node.scene.isGuiMapStyle;
                        thermostatRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        thermostatRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            thermostatRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(thermostatRow);
                        thermostatRow.text.text = node.name;
                        thermostatRow.text.Update();
                        // Arguments go main, plus, minus, which is the reverse of the order the
                        // minus and plus models were built in.
                        thermostatRow.setIcons(mainIcon, plusIcon, minusIcon);
                        if (node.children.Count > 0)
                        {
                            thermostatRow.isArrowSubMenuVisible = true;
                            thermostatRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        thermostatMVController controller = new thermostatMVController(thermostat, m_eve, thermostatRow, this);
                        mvcListRowList.Add(controller);
                        result = thermostatRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(thermostatRow, "Thermostat", e);
                    }
                    break;
                }
                // Tuner rows are created from the node's own range, step, digits and suffix. The
                // row is created before the icons, so an icon index error destroys the row.
                case SceneGraph.EType.Tuner:
                {
                    syvelinIGui3dEveRowTunerProController tunerRow = null;
                    try
                    {
                        SceneGraph.Tuner tuner = node as SceneGraph.Tuner;
                        tunerRow = msFactory.CreateTuner(node.name, tuner.min, tuner.max, tuner.step, tuner.digits, tuner.suffix);
                        // Icons are chosen exactly as for Thermostat: indexes 0, 1 and 3.
                        IconModel mainIcon = CreateUnselectedIconModel(m_resources, node.icons[0], true);
                        IconModel minusIcon = CreateUnselectedIconModel(m_resources, node.icons[1], false);
                        IconModel plusIcon = CreateUnselectedIconModel(m_resources, node.icons[3], false);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        tunerRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        tunerRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            tunerRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(tunerRow);
                        tunerRow.text.text = node.name;
                        tunerRow.text.Update();
                        tunerRow.setIcons(mainIcon, plusIcon, minusIcon);
                        if (node.children.Count > 0)
                        {
                            tunerRow.isArrowSubMenuVisible = true;
                            tunerRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        tunerMVController controller = new tunerMVController(tuner, m_eve, tunerRow, this);
                        mvcListRowList.Add(controller);
                        result = tunerRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(tunerRow, "Tuner", e);
                    }
                    break;
                }
                // Timed-thermostat rows skip FitToRowList and text.Update. The label comes from
                // the typed node's name.
                case SceneGraph.EType.TimedThermostat:
                {
                    syvelinIGui3dEveRowChronothermostatProController chronoRow = null;
                    try
                    {
                        chronoRow = msFactory.CreateChronotermostatRow(node.name);
                        SceneGraph.TimedThermostat timedThermostat = node as SceneGraph.TimedThermostat;
                        chronoRow.text.text = timedThermostat.name;
                        // The same icon model goes on the row and is also handed to the
                        // controller.
                        IconModel rowIcon = CreateIconModel(m_resources, timedThermostat.icons[0], timedThermostat.icons[1]);
                        chronoRow.SetIcon(rowIcon);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        chronoRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        chronoRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            chronoRow.baseItemRow.withoutBackground = node.disableCircle;
                        if (node.children.Count > 0)
                        {
                            chronoRow.isArrowSubMenuVisible = true;
                            chronoRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        // The controller receives the resources manager, the shared tmpIcon and
                        // the row icon, with a false flag.
                        chronothermostatMVController controller = new chronothermostatMVController(timedThermostat, m_eve, chronoRow, m_resources, tmpIcon, rowIcon, false, this);
                        mvcListRowList.Add(controller);
                        result = chronoRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(chronoRow, "TimedThermostat", e);
                    }
                    break;
                }
                // RGB rows are not stretched to the row list. Their controller gets the resources
                // manager, tmpIcon and a false flag.
                case SceneGraph.EType.RGBLight:
                {
                    syvelinIGui3dEveRowRGBProController rgbRow = null;
                    try
                    {
                        rgbRow = msFactory.CreateRGBRow(node.name);
                        SceneGraph.RGBLight rgbLight = node as SceneGraph.RGBLight;
                        rgbRow.SetIcon(CreateIconModel(m_resources, rgbLight.icons[0], rgbLight.icons[1]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        rgbRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        rgbRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            rgbRow.baseItemRow.withoutBackground = node.disableCircle;
                        if (node.children.Count > 0)
                        {
                            rgbRow.isArrowSubMenuVisible = true;
                            rgbRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        rgbLightMVController controller = new rgbLightMVController(rgbLight, m_eve, rgbRow, m_resources, tmpIcon, false, this);
                        mvcListRowList.Add(controller);
                        result = rgbRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(rgbRow, "RGBLight", e);
                    }
                    break;
                }
                // Remote-control rows set their icon after styling and are not stretched to the
                // row list.
                case SceneGraph.EType.RemoteControl:
                {
                    syvelinIGui3dEveRowRemoteControlProController remoteRow = null;
                    try
                    {
                        SceneGraph.RemoteControl remoteControl = node as SceneGraph.RemoteControl;
                        remoteRow = msFactory.CreateRemoteControlRow(node.name);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        remoteRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        remoteRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            remoteRow.baseItemRow.withoutBackground = node.disableCircle;
                        // One icon entry serves as both normal and selected image.
                        remoteRow.SetIcon(CreateIconModel(m_resources, remoteControl.icons[0], remoteControl.icons[0]));
                        if (node.children.Count > 0)
                        {
                            remoteRow.isArrowSubMenuVisible = true;
                            remoteRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        result = remoteRow;
                        // Clears the controller's shared popup field whenever a remote-control row
                        // is built. ListView, Clima and BarGraph rows do the same.
                        popup = null;
                        remoteRow.text.text = remoteControl.name;
                        // The controller also receives _eve_model and tmpIcon.
                        remoteControlMVController controller = new remoteControlMVController(remoteControl, m_eve, remoteRow, m_resources, tmpIcon, _eve_model, this);
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(remoteRow, "RemoteControl", e);
                    }
                    break;
                }
                // Media controllers reuse the remote-control row type. They never get a submenu
                // arrow or click handler, even when the node has children.
                case SceneGraph.EType.MediaController:
                {
                    syvelinIGui3dEveRowRemoteControlProController mediaRow = null;
                    try
                    {
                        SceneGraph.MediaController mediaController = node as SceneGraph.MediaController;
                        mediaRow = msFactory.CreateRemoteControlRow(node.name);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        mediaRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        mediaRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            mediaRow.baseItemRow.withoutBackground = node.disableCircle;
                        mediaRow.SetIcon(CreateIconModel(m_resources, mediaController.icons[0], mediaController.icons[0]));
                        result = mediaRow;
                        mediaRow.text.text = mediaController.name;
                        // The argument order differs from the remote-control controller:
                        // _eve_model comes before tmpIcon.
                        mediaControllerMVController controller = new mediaControllerMVController(mediaController, m_eve, mediaRow, m_resources, _eve_model, tmpIcon, this);
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(mediaRow, "MediaController", e);
                    }
                    break;
                }
                // Check-in rows, like media rows, get no click handler whatever children the node
                // has.
                case SceneGraph.EType.CheckIn:
                {
                    syvelinIGui3dEveRowCheckInProController checkInRow = null;
                    try
                    {
                        SceneGraph.CheckIn checkIn = node as SceneGraph.CheckIn;
                        checkInRow = msFactory.CreateRowCheckIn(node.name);
                        bool mapStyle = node.scene.isGuiMapStyle;
                        checkInRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        checkInRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            checkInRow.baseItemRow.withoutBackground = node.disableCircle;
                        checkInRow.SetIcon(CreateIconModel(m_resources, checkIn.icons[0], checkIn.icons[0]));
                        result = checkInRow;
                        checkInRow.text.text = checkIn.name;
                        // The controller is given tmpIcon and a true flag.
                        checkInMVController controller = new checkInMVController(checkIn, m_eve, checkInRow, m_resources, tmpIcon, true, this);
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(checkInRow, "CheckIn", e);
                    }
                    break;
                }
                // A chart in the Classic view mode becomes a list row. Every other view mode
                // becomes a standalone chart view.
                case SceneGraph.EType.Chart:
                {
                    if (node.viewMode == SceneGraph.EComponentGuiViewMode.Classic)
                    {
                        syvelinIGui3dEveRowChartProController chartRow = null;
                        try
                        {
                            // The classic chart row shows one icon. It gets the click handler when
                            // the node has children, but never the submenu arrow.
                            chartRow = msFactory.CreateChartRow(node.name);
                            SceneGraph.Chart chart = node as SceneGraph.Chart;
                            chartRow.SetIcon(CreateSingleIconModel(m_resources, chart.icons[0]));
                            bool mapStyle = node.scene.isGuiMapStyle;
                            chartRow.item.mesh.color = RowBackgroundColor(mapStyle);
                            chartRow.baseItemRow.isMapStyle = mapStyle;
                            if (mapStyle)
                                chartRow.baseItemRow.withoutBackground = node.disableCircle;
                            FitToRowList(chartRow);
                            chartRow.text.text = node.name;
                            chartRow.text.Update();
                            if (node.children.Count > 0)
                                chartRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                            // The controller gets the row and a null chart view. The non-classic
                            // branch passes the opposite pair.
                            chartMVController controller = new chartMVController(chart, m_eve, chartRow, m_resources, null, this);
                            mvcListRowList.Add(controller);
                            result = chartRow;
                        }
                        catch (Exception e)
                        {
                            result = ReplaceWithErrorRow(chartRow, "Chart", e);
                        }
                    }
                    else
                    {
                        syvelinIGui3dEveChartProController chartView = null;
                        try
                        {
                            // The standalone chart view gets no background colour, so it does not
                            // advance the row colour alternation.
                            chartView = msFactory.CreateChart();
                            SceneGraph.Chart chart = node as SceneGraph.Chart;
                            // The date-picker button is set only when the chart has a date
                            // selector. Its first icon supplies the image.
                            if (chart.dateSelector != null)
                            {
                                SceneGraph.Icon pickerIcon = chart.dateSelector.icons[0];
                                // The button colour is copied straight from the icon, whether or
                                // not the icon's colours are enabled. The pixel size is passed as
                                // a separate vector.
                                chartView.SetDatePickerButton(
                                    m_resources.GetTexture2D(pickerIcon.srcId),
                                    new Color32(pickerIcon.color.r, pickerIcon.color.g, pickerIcon.color.b, pickerIcon.color.a),
                                    IconSize(pickerIcon),
                                    IconOffset(pickerIcon),
                                    new Vector2(pickerIcon.textureTransform.pixelSize.x, pickerIcon.textureTransform.pixelSize.y));
                            }
                            chartMVController controller = new chartMVController(chart, m_eve, null, m_resources, chartView, this);
                            mvcListRowList.Add(controller);
                            result = chartView;
                        }
                        catch (Exception e)
                        {
                            result = ReplaceWithErrorRow(chartView, "Chart", e);
                        }
                    }
                    break;
                }
                // Week-timer calendar rows show one icon. In map style they keep the factory width
                // and get no label.
                case SceneGraph.EType.WeekTimerCalendar:
                {
                    syvelinIGui3dEveRowWeekTimerCalendarProController calendarRow = null;
                    try
                    {
                        calendarRow = msFactory.CreateWeekTimerCalendarRow(node.name);
                        SceneGraph.WeekTimerCalendar calendar = node as SceneGraph.WeekTimerCalendar;
                        calendarRow.SetIcon(CreateSingleIconModel(m_resources, calendar.icons[0]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        calendarRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        calendarRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            calendarRow.baseItemRow.withoutBackground = node.disableCircle;
                        // In list style the row is widened to the row list and labelled. This
                        // reads rowList directly, so a null row list throws and the catch replaces
                        // the row with an error row.
                        if (!node.scene.isGuiMapStyle)
                        {
                            calendarRow.item.size = new Vector3(rowList.item.size.x, calendarRow.item.size.y, calendarRow.item.size.z);
                            calendarRow.text.text = node.name;
                            calendarRow.text.Update();
                        }
                        // The click handler is added without a submenu arrow, as for the classic
                        // chart row.
                        if (node.children.Count > 0)
                            calendarRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        weekTimerCalendarMVController controller = new weekTimerCalendarMVController(calendar, m_eve, calendarRow, m_resources, this);
                        mvcListRowList.Add(controller);
                        result = calendarRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(calendarRow, "WeekTimerCalendar", e);
                    }
                    break;
                }
                // IP cameras get only a view and a controller. No colour, width, label or click
                // handling is applied here.
                case SceneGraph.EType.IPCamera:
                {
                    syvelinIGui3dEveIPCameraProController cameraView = null;
                    try
                    {
                        SceneGraph.IPCamera camera = node as SceneGraph.IPCamera;
                        cameraView = msFactory.CreateIPCamera(node.name);
                        ipCameraMVController controller = new ipCameraMVController(camera, m_eve, cameraView, m_resources, this);
                        mvcListRowList.Add(controller);
                        result = cameraView;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(cameraView, "IPCamera", e);
                    }
                    break;
                }
                // Tab-bar icons are built without an inner try. A failure here goes to the outer
                // catch and makes the method return null.
                case SceneGraph.EType.TabBar:
                {
                    SceneGraph.TabBar tabBar = node as SceneGraph.TabBar;
                    SceneGraph.Icon icon = tabBar.icons[0];
                    Color32 color = IconColor(icon, Color.white);
                    // In map style the icon takes the next tab ID and the counter advances.
                    // Otherwise it gets -1 and the counter is untouched.
                    syvelinIGui3dEveIconProController tabIcon = CreateNodeIcon(m_resources, node.name, icon, color, node.scene.isGuiMapStyle ? iconIDTabList : -1);
                    if (node.scene.isGuiMapStyle)
                    {
                        iconIDTabList++;
                        tabIcon.isTabBarMapIcon = true;
                    }
                    tabIcon.text.text = tabBar.name;
                    // The label uses the same colour as the icon, which is white when the icon's
                    // colours are disabled.
                    tabIcon.text.color = color;
                    tabIcon.text.Update();
                    // Without a tab list the icon keeps the factory size.
                    if (tabList != null)
                        tabIcon.item.size = TabItemSize();
                    // In map style a tab icon without children stays selectable. In list style it
                    // becomes unselectable.
                    if (node.children.Count <= 0 && !node.scene.isGuiMapStyle)
                        tabIcon.isSelectable = false;
                    // The click handler is attached either way, but it returns early for
                    // unselectable icons.
                    tabIcon.item.selectionCallbacks.onClickedCallback += IconClickedHandler(node, tabIcon);
                    tabBarMVController controller = new tabBarMVController(tabBar, m_eve, tabIcon, this);
                    mvcListRowList.Add(controller);
                    result = tabIcon;
                    break;
                }
                // Main-bar icons are also built without an inner try, and their controllers go to
                // mvcListMainBar.
                case SceneGraph.EType.MainBar:
                {
                    SceneGraph.MainBar mainBar = node as SceneGraph.MainBar;
                    SceneGraph.Icon icon = mainBar.icons[0];
                    Color32 color = IconColor(icon, Color.white);
                    // Every main-bar icon takes the current main ID and advances it, in both
                    // styles. It shares the counter with level-0 scenario icons, so their relative
                    // order decides the numbering.
                    syvelinIGui3dEveIconProController mainIcon = CreateNodeIcon(m_resources, node.name, icon, color, iconIDMainList);
                    iconIDMainList++;
                    mainIcon.text.text = mainBar.name;
                    mainIcon.text.color = color;
                    mainIcon.text.Update();
                    // Only this case checks for a missing scene. Without one the icon stays
                    // selectable and is not flagged as a map icon.
                    if (node.scene != null)
                    {
                        if (node.children.Count <= 0 && !node.scene.isGuiMapStyle)
                            mainIcon.isSelectable = false;
                        if (node.scene.isGuiMapStyle)
                            mainIcon.isMainBarMapIcon = true;
                    }
                    mainIcon.item.selectionCallbacks.onClickedCallback += IconClickedHandler(node, mainIcon);
                    // Set before the controller is created. If that constructor throws, the outer
                    // catch logs it and the icon is still returned, without a registered
                    // controller.
                    result = mainIcon;
                    mainBarMVController controller = new mainBarMVController(mainBar, m_eve, mainIcon, this);
                    mvcListMainBar.Add(controller);
                    break;
                }
                // Image views get a transparent background and a white image tint.
                case SceneGraph.EType.Image:
                {
                    syvelinIGui3dEveImageProController imageView = null;
                    try
                    {
                        imageView = msFactory.CreateImage();
                        imageView.item.mesh.color = Color.clear;
                        imageView.imageColor = Color.white;
                        SceneGraph.Image image = node as SceneGraph.Image;
                        imageView.item.name = image.name;
                        // This controller receives the resourceManager field rather than the
                        // m_resources argument used elsewhere in this method.
                        imageMVController controller = new imageMVController(image, m_eve, imageView, resourceManager, this);
                        mvcListRowList.Add(controller);
                        result = imageView;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(imageView, "Image", e);
                    }
                    break;
                }
                // Labels register no controller, so nothing updates them after creation.
                case SceneGraph.EType.Label:
                {
                    syvelinIGui3dEveLabelProController labelView = null;
                    try
                    {
                        SceneGraph.Label label = node as SceneGraph.Label;
                        labelView = msFactory.CreateLabel(label.name);
                        labelView.text.text = label.name;
                        SceneGraph.ColorByte labelColor = label.GetColor();
                        // The label colour comes from the node's own colour, converted from byte
                        // channels to a Color32.
                        labelView.text.color = new Color32(labelColor.r, labelColor.g, labelColor.b, labelColor.a);
                        labelView.text.Update();
                        result = labelView;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(labelView, "Label", e);
                    }
                    break;
                }
                // GoTo icons are built like level-1 scenario icons, with ID -1 and the scenario
                // flag, but keep the factory size. They copy disableCircle in both styles.
                case SceneGraph.EType.GoTo:
                {
                    syvelinIGui3dEveIconProController goToIcon = null;
                    try
                    {
                        SceneGraph.GoTo goToItem = node as SceneGraph.GoTo;
                        SceneGraph.Icon icon = goToItem.icons[0];
                        Color32 color = IconColor(icon, Color.white);
                        goToIcon = CreateNodeIcon(m_resources, node.name, icon, color, -1);
                        goToIcon.withoutBackgroud = node.disableCircle;
                        goToIcon.isScenario = true;
                        goToIcon.text.text = goToItem.name;
                        goToIcon.text.Update();
                        // A GoTo icon without children cannot be selected, so its clicks are
                        // ignored.
                        if (node.children.Count <= 0)
                            goToIcon.isSelectable = false;
                        goToIcon.item.selectionCallbacks.onClickedCallback += IconClickedHandler(node, goToIcon);
                        result = goToIcon;
                        goToMVController controller = new goToMVController(goToItem, m_eve, goToIcon, this);
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(goToIcon, "GoTo", e);
                    }
                    break;
                }
                // List-view rows use one icon for both states. Their controller also gets
                // _eve_model.
                case SceneGraph.EType.ListView:
                {
                    syvelinIGui3dEveRowListViewProController listViewRow = null;
                    try
                    {
                        SceneGraph.ListView listView = node as SceneGraph.ListView;
                        listViewRow = msFactory.CreateRowListView(node.name);
                        // isMapStyle is set here and then set again below to the same value.
                        listViewRow.baseItemRow.isMapStyle = listView.scene.isGuiMapStyle;
                        listViewRow.SetIcon(CreateIconModel(m_resources, listView.icons[0], listView.icons[0]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        listViewRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        listViewRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            listViewRow.baseItemRow.withoutBackground = node.disableCircle;
                        if (node.children.Count > 0)
                        {
                            listViewRow.isArrowSubMenuVisible = true;
                            listViewRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        result = listViewRow;
                        popup = null;
                        listViewRow.text.text = listView.name;
                        listViewMVController controller = new listViewMVController(listView, m_eve, listViewRow, m_resources, _eve_model, this);
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(listViewRow, "ListView", e);
                    }
                    break;
                }
                // Date-picker rows handle width and label the same way as week-timer calendar
                // rows: in list style they are widened to rowList and labelled.
                case SceneGraph.EType.DatePicker:
                {
                    syvelinIGui3dEveRowDatePickerProController datePickerRow = null;
                    try
                    {
                        datePickerRow = msFactory.CreateDatePickerRow(node.name);
                        SceneGraph.DatePicker datePicker = node as SceneGraph.DatePicker;
                        datePickerRow.SetIcon(CreateSingleIconModel(m_resources, datePicker.icons[0]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        datePickerRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        datePickerRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            datePickerRow.baseItemRow.withoutBackground = node.disableCircle;
                        // As in the calendar case, a null rowList in list style throws and ends in
                        // an error row.
                        if (!node.scene.isGuiMapStyle)
                        {
                            datePickerRow.item.size = new Vector3(rowList.item.size.x, datePickerRow.item.size.y, datePickerRow.item.size.z);
                            datePickerRow.text.text = node.name;
                            datePickerRow.text.Update();
                        }
                        if (node.children.Count > 0)
                            datePickerRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        datePickerMVController controller = new datePickerMVController(datePicker, m_eve, datePickerRow, this);
                        mvcListRowList.Add(controller);
                        result = datePickerRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(datePickerRow, "DatePicker", e);
                    }
                    break;
                }
                // Clima rows pass the raw icons[0] entry to their controller as well as building
                // an icon model from it.
                case SceneGraph.EType.Clima:
                {
                    syvelinIGui3dEveRowClimaProController climaRow = null;
                    try
                    {
                        SceneGraph.Clima clima = node as SceneGraph.Clima;
                        climaRow = msFactory.CreateRowClima(node.name);
                        climaRow.baseItemRow.isMapStyle = clima.scene.isGuiMapStyle;
                        climaRow.SetIcon(CreateIconModel(m_resources, clima.icons[0], clima.icons[0]));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        climaRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        climaRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            climaRow.baseItemRow.withoutBackground = node.disableCircle;
                        if (node.children.Count > 0)
                        {
                            climaRow.isArrowSubMenuVisible = true;
                            climaRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        result = climaRow;
                        popup = null;
                        climaRow.text.text = clima.name;
                        climaMVController controller = new climaMVController(clima, m_eve, climaRow, m_resources, clima.icons[0], true, this);
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(climaRow, "Clima", e);
                    }
                    break;
                }
                // Bar-graph rows set no icon. They are not stretched to the row list, and their
                // label is set without text.Update.
                case SceneGraph.EType.BarGraph:
                {
                    syvelinIGui3dEveRowBarGraphProController barGraphRow = null;
                    try
                    {
                        SceneGraph.BarGraph barGraph = node as SceneGraph.BarGraph;
                        barGraphRow = msFactory.CreateBarGraphRow(node.name);
                        barGraphRow.baseItemRow.isMapStyle = barGraph.scene.isGuiMapStyle;
                        bool mapStyle = node.scene.isGuiMapStyle;
                        barGraphRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        barGraphRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            barGraphRow.baseItemRow.withoutBackground = node.disableCircle;
                        if (node.children.Count > 0)
                        {
                            barGraphRow.isArrowSubMenuVisible = true;
                            barGraphRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        result = barGraphRow;
                        popup = null;
                        barGraphRow.text.text = barGraph.name;
                        barGraphMVController controller = new barGraphMVController(barGraph, m_eve, barGraphRow, this);
                        mvcListRowList.Add(controller);
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(barGraphRow, "BarGraph", e);
                    }
                    break;
                }
                // Text-entry rows show an icon only in map style, built from icons[0] with the
                // skin selection tint.
                case SceneGraph.EType.TextEntry:
                {
                    syvelinIGui3dEveInputTextProController inputRow = null;
                    try
                    {
                        inputRow = msFactory.CreateInputText(node.name);
                        SceneGraph.TextEntry textEntry = node as SceneGraph.TextEntry;
                        if (node.scene.isGuiMapStyle)
                            inputRow.SetIcon(CreateUnselectedIconModel(m_resources, textEntry.icons[0], false));
                        bool mapStyle = node.scene.isGuiMapStyle;
                        inputRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        inputRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            inputRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(inputRow);
                        inputRow.text.text = node.name;
                        inputRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            inputRow.isArrowSubMenuVisible = true;
                            inputRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        inputMVController controller = new inputMVController(textEntry, m_eve, inputRow, this);
                        mvcListRowList.Add(controller);
                        result = inputRow;
                    }
                    catch (Exception e)
                    {
                        // Failures here are logged under the kind "Input" rather than the type
                        // name.
                        result = ReplaceWithErrorRow(inputRow, "Input", e);
                    }
                    break;
                }
                // Dynamic rows follow the standard row steps, and their controller also receives
                // the resources manager.
                case SceneGraph.EType.Dynamic:
                {
                    syvelinIGui3dEveDynamicProController dynamicRow = null;
                    try
                    {
                        dynamicRow = msFactory.CreateDynamic(node.name);
                        SceneGraph.Dynamic dynamic = node as SceneGraph.Dynamic;
                        bool mapStyle = node.scene.isGuiMapStyle;
                        dynamicRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        dynamicRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            dynamicRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(dynamicRow);
                        dynamicRow.text.text = node.name;
                        dynamicRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            dynamicRow.isArrowSubMenuVisible = true;
                            dynamicRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        dynamicMVController controller = new dynamicMVController(dynamic, m_eve, dynamicRow, m_resources, this);
                        mvcListRowList.Add(controller);
                        result = dynamicRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(dynamicRow, "Dynamic", e);
                    }
                    break;
                }
                // Seat rows follow the same steps as Dynamic rows, with their own factory call and
                // controller type.
                case SceneGraph.EType.Seat:
                {
                    syvelinIGui3dEveSeatProController seatRow = null;
                    try
                    {
                        seatRow = msFactory.CreateSeat(node.name);
                        SceneGraph.Seat seat = node as SceneGraph.Seat;
                        bool mapStyle = node.scene.isGuiMapStyle;
                        seatRow.item.mesh.color = RowBackgroundColor(mapStyle);
                        seatRow.baseItemRow.isMapStyle = mapStyle;
                        if (mapStyle)
                            seatRow.baseItemRow.withoutBackground = node.disableCircle;
                        FitToRowList(seatRow);
                        seatRow.text.text = node.name;
                        seatRow.text.Update();
                        if (node.children.Count > 0)
                        {
                            seatRow.isArrowSubMenuVisible = true;
                            seatRow.baseItemRow.onClickedCallback += RowClickedHandler(node);
                        }
                        seatMVController controller = new seatMVController(seat, m_eve, seatRow, m_resources, this);
                        mvcListRowList.Add(controller);
                        result = seatRow;
                    }
                    catch (Exception e)
                    {
                        result = ReplaceWithErrorRow(seatRow, "Seat", e);
                    }
                    break;
                }
            }
        }
        catch (Exception e)
        {
            // Only the exception is logged. result keeps whatever it held when the exception was
            // thrown: null for a failed tab bar, or the icon for a main bar whose controller
            // failed.
            Debug.Log(e);
        }
        // Callers must handle null here, because unknown types and the failure paths above can all
        // produce it.
        return result;
    }

    // a row whose node has children opens them (PopulateList: the tab list, the row list or the map page)
    private syvelinGui3dEveRowProEvent RowClickedHandler(SceneModel node)
    {
        // The node is captured when the row is built, so every later click reopens that same node,
        // whichever row raised the event.
        return delegate(syvelinIGui3dEveRowProController sender)
        {
            // Map style is read from the node's scene at click time, not at build time.
            PopulateList(node, resourceManager, node.scene.isGuiMapStyle, false);
        };
    }

    // a main bar / tab bar icon marks itself as the one clicked and opens its node
    private syvelinSelectionCallbacks.syvelinOnClickedCallback IconClickedHandler(SceneModel node, syvelinIGui3dEveIconProController icon)
    {
        // Both the node and the icon are captured, so the handler can check the icon's current
        // selectable state on each click.
        return delegate(syvelinSelectionManager.SelectionData oData)
        {
            // Icons made unselectable when built, such as leaves in list style, do nothing when
            // clicked.
            if (!icon.isSelectable)
                return;
            // In map style the icon ID is recorded in the map navigator, as the main icon for
            // level 0 or the tab icon for level 1. Other levels record nothing.
            if (node.scene.isGuiMapStyle)
            {
                if (node.uiLevel == 0)
                    _mapNavigator.lastMainIconClicked = icon.iconID;
                else if (node.uiLevel == 1)
                    _mapNavigator.lastTabIconClicked = icon.iconID;
            }
            else if (node.uiLevel == 0)
            {
                // Outside map style only level-0 icons update the main list's last-clicked ID.
                mainList.lastIconClicked = icon.iconID;
            }
            // The clicked ID is recorded before PopulateList runs.
            PopulateList(node, resourceManager, node.scene.isGuiMapStyle, false);
        };
    }

    /// <summary>
    /// Toggles rowBkgColorA and returns the colour matching its old value. Starting from true,
    /// successive calls give A, B, A, B.
    /// </summary>
    private Color NextRowBackgroundColor()
    {
        if (rowBkgColorA)
        {
            rowBkgColorA = false;
            return skin.eveBackgroundColorA;
        }
        rowBkgColorA = true;
        return skin.eveBackgroundColorB;
    }

    /// <summary>
    /// Map-style rows always get colour B and reset the flag to true, so the next list-style row
    /// starts again at A. For example, list, map, list gives A, B, A.
    /// </summary>
    private Color RowBackgroundColor(bool isMapStyle)
    {
        if (isMapStyle)
        {
            rowBkgColorA = true;
            return skin.eveBackgroundColorB;
        }
        return NextRowBackgroundColor();
    }

    /// <summary>
    /// Only the width changes. Height and depth keep the row's own values, and with no row list the
    /// size is left untouched.
    /// </summary>
    private void FitToRowList(syvelinIGui3dBaseController row)
    {
        if (rowList != null)
            row.item.size = new Vector3(rowList.item.size.x, row.item.size.y, row.item.size.z);
    }

    /// <summary>
    /// Width and depth come from tabList, and the height is 1.9 times the value CalculateHeightRow
    /// returns for 0. tabList must not be null.
    /// </summary>
    private Vector3 TabItemSize()
    {
        return new Vector3(tabList.item.size.x, msUtility.CalculateHeightRow(0f) * 1.9f, tabList.item.size.z);
    }

    /// <summary>
    /// Destroys whatever part of the failed element exists, logs the failure with its kind and
    /// returns a fresh error row.
    /// </summary>
    private syvelinIGui3dBaseController ReplaceWithErrorRow(syvelinIGui3dBaseController failedRow, string kind, Exception e)
    {
        // failedRow is null when the factory call itself threw, so in that case there is nothing
        // to destroy.
        if (failedRow != null)
            UnityEngine.Object.Destroy(failedRow.item.gameObject);
        // Only the exception message is written, not its stack trace.
        syvelin.Console.WriteLine("exception on CreateGfxComponent [" + kind + "]: " + e.Message);
        syvelinIGui3dBaseController errorRow = msFactory.CreateErrorRow();
        // The error row uses the list alternation even in map style. When the failed row had
        // already taken a colour, the sequence advances twice for this one node.
        errorRow.item.mesh.color = NextRowBackgroundColor();
        return errorRow;
    }

    /// <summary>
    /// Builds a vector from the first two entries of the texture transform's size. Its z component
    /// is 0.
    /// </summary>
    internal static Vector3 IconSize(SceneGraph.Icon icon)
    {
        return new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]);
    }

    /// <summary>
    /// Takes the offset the same way, from the first two entries with z set to 0.
    /// </summary>
    internal static Vector3 IconOffset(SceneGraph.Icon icon)
    {
        return new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]);
    }

    /// <summary>
    /// The icon's own RGBA is used only when enableColors is set. Otherwise the caller's fallback
    /// colour is returned unchanged.
    /// </summary>
    internal static Color32 IconColor(SceneGraph.Icon icon, Color32 fallback)
    {
        if (icon.enableColors)
            return new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a);
        return fallback;
    }

    /// <summary>
    /// Builds a two-state model with separate textures. The normal state falls back to white and
    /// the selected state to the skin selection colour when its icon has colours disabled.
    /// </summary>
    private static IconModel CreateIconModel(ResourcesManager resources, SceneGraph.Icon normal, SceneGraph.Icon selected)
    {
        Texture2D normalTexture = resources.GetTexture2D(normal.srcId);
        Texture2D selectedTexture = resources.GetTexture2D(selected.srcId);
        IconModel model = new IconModel();
        model.Init(normalTexture, IconSize(normal), IconOffset(normal), IconColor(normal, Color.white),
                   selectedTexture, IconSize(selected), IconOffset(selected), IconColor(selected, skin.selectionColor),
                   string.Empty, false, false, -1f, EEditMode.Normal);
        return model;
    }

    /// <summary>
    /// Builds a model with no selected texture, zero selected size and offset, and a clear selected
    /// colour.
    /// </summary>
    private static IconModel CreateSingleIconModel(ResourcesManager resources, SceneGraph.Icon icon)
    {
        IconModel model = new IconModel();
        model.Init(resources.GetTexture2D(icon.srcId), IconSize(icon), IconOffset(icon), IconColor(icon, Color.white),
                   null, Vector3.zero, Vector3.zero, Color.clear,
                   string.Empty, false, false, -1f, EEditMode.Normal);
        return model;
    }

    /// <summary>
    /// Also has no selected texture, but keeps a selection tint. With tintSelection the icon's own
    /// colour is used when enabled, otherwise the skin selection colour.
    /// </summary>
    private static IconModel CreateUnselectedIconModel(ResourcesManager resources, SceneGraph.Icon icon, bool tintSelection)
    {
        Color32 selectionColor = skin.selectionColor;
        if (tintSelection)
            selectionColor = IconColor(icon, selectionColor);
        IconModel model = new IconModel();
        model.Init(resources.GetTexture2D(icon.srcId), IconSize(icon), IconOffset(icon), IconColor(icon, Color.white),
                   null, Vector3.zero, Vector3.zero, selectionColor,
                   string.Empty, false, false, -1f, EEditMode.Normal);
        return model;
    }

    /// <summary>
    /// Both textures come from one icon, the selected one loaded under srcId plus "_selected". The
    /// normal tint is always white, and the selected tint is the icon colour or the skin's eve
    /// selection colour.
    /// </summary>
    private static IconModel CreateShutterIconModel(ResourcesManager resources, SceneGraph.Icon icon)
    {
        IconModel model = new IconModel();
        model.Init(resources.GetTexture2D(icon.srcId), IconSize(icon), IconOffset(icon), Color.white,
                   resources.GetTexture2D(icon.srcId + "_selected"), IconSize(icon), IconOffset(icon), IconColor(icon, skin.eveSelectionColor),
                   string.Empty, false, false, -1f, EEditMode.Normal);
        return model;
    }

    /// <summary>
    /// Both states share one size, offset and colour. Only the texture differs, with the selected
    /// texture loaded under srcId plus "_selected".
    /// </summary>
    private static syvelinIGui3dEveIconProController CreateNodeIcon(ResourcesManager resources, string name, SceneGraph.Icon icon, Color color, int iconId)
    {
        Texture2D texture = resources.GetTexture2D(icon.srcId);
        Texture2D selectedTexture = resources.GetTexture2D(icon.srcId + "_selected");
        Vector2 size = new Vector2(icon.textureTransform.size[0], icon.textureTransform.size[1]);
        Vector2 offset = new Vector2(icon.textureTransform.offset[0], icon.textureTransform.offset[1]);
        // The ID given here is what IconClickedHandler later records as the last clicked icon. -1
        // marks icons outside the counted sequences.
        return msFactory.CreateIcon(name, texture, size, offset, color, selectedTexture, size, offset, color, iconId);
    }

    #endregion
}
