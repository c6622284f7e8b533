/*
 * Builds or refreshes the navigation UI for one scene-graph node, in one of two layouts chosen by
 * isMapStyle. In list style, a main list, a tab list and a row list are each created once on first
 * use. Each gets an edit popup that can add components or new bars to the tree. The lists are then
 * hidden, shown or animated according to the uiLevel of the node's first child, and the matching
 * build method fills the visible one. In map style, a single map navigator is created once,
 * configured from the scene, and filled according to whether the node is the scene, a main bar or
 * a tab bar. Both layouts share the _glnode, tmpIcon and popup fields, and the navigator's
 * end-of-animation handler reads _glnode to draw the chosen tab's contents.
 */
using syvelin;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using static syvelin.Unity.Gui.System;
using System.Collections.Generic;
using UnityEngine;

public partial class msSceneController
{
    /// <summary>
    /// Entry point for showing a node. model is the node whose children are displayed, m_resources
    /// supplies textures, and isMapStyle picks the layout. isGoToCallback and the 1-based
    /// pos_x/pos_y (main bar index and tab index, -1 when unused) only matter in the map-style
    /// TabBar branch. Handlers attached here capture model and m_resources from the call that
    /// created them, so later calls do not change what those closures see unless they are
    /// reassigned.
    /// </summary>
    public void PopulateList(syvelin.Eden.SceneGraph.Base model, ResourcesManager m_resources, bool isMapStyle, bool isGoToCallback, int pos_x = -1, int pos_y = -1)
    {
        // Stored before the null check, so the field is updated even when model is null and
        // nothing else runs.
        resourceManager = m_resources;
        if (model != null)
        {
            // List-style layout with three separate lists.
            if (isMapStyle == false)
            {
                // When rowList already exists, its onStartShow closure was built in an earlier
                // call and captured that call's model. Rebinding it here makes the next show of
                // the row list build from the current model instead.
                if (rowList != null)
                {
                    rowList.onStartShow = delegate()
                    {
                        buildRowList(model, m_resources);
                    };
                }



                // Full rebuild path. It runs when the lists have never been created, or when the
                // main list already holds items and the node's first child sits below main-bar
                // level (uiLevel not 0). Otherwise the else branch only shows the main list.
                // Example: a populated main list with a first child at uiLevel 2 enters here,
                // while a first child at uiLevel 0 goes straight to Show().
                if (mainList == null || (mainList.ChildCount != 0 && model.children.Count > 0 && (model.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel != 0))
                {



                    // tmpIcon is the icon later drawn in the row list header. It is replaced by
                    // the opened node's first icon only when a previous model exists and the
                    // node's siblings are main or tab bars (uiLevel 0 or 1). Descending further
                    // keeps the icon picked at that level.
                    if (prevModel != null)
                    {
                        if ((model.parent.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel == 0 || (model.parent.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel == 1)
                        {
                            tmpIcon = model.icons[0];
                        }
                    }

                    // _glnode records the node being displayed; the add-icon actions below add new
                    // bars relative to it.
                    _glnode = model;
                    // Shared alternation flag, reset before lists are rebuilt, as the row
                    // add-component action also does before buildRowList.
                    rowBkgColorA = true;
                    // Any exception in the rebuild is caught below and logged, leaving the lists
                    // in whatever state they had reached. This includes reading children[0] of a
                    // node that has no children.
                    try
                    {
                        /***************************************************
                         * MainList
                         ***************************************************/
                        if (model.children.Count > 0)
                        {
                            // Created only once; later calls reuse the same main list and change
                            // only its contents.
                            if (mainList == null)
                            {
                                mainList = msFactory.CreateMainList();
                                // Sized to the full camera view width with height 2. z is set to
                                // -0.001 while x and y keep the factory's values.
                                mainList.item.size = new Vector3(mainCamera.worldViewDelta.x, 2f, 0f);
                                mainList.item.transform.localPosition = new Vector3(mainList.item.transform.localPosition.x, mainList.item.transform.localPosition.y, -0.001f);
                                // A safe button exists while the list animates: it is created when
                                // the animation starts and destroyed when it ends. The popup
                                // actions also destroy it once an edit finishes.
                                mainList.onStartAnimation = delegate(syvelinIGui3dEveMainListProController sender)
                                {
                                    CreateSafeButton(ESafeButtonMode.Normal);
                                };
                                mainList.onEndAnimation = delegate(syvelinIGui3dEveMainListProController sender)
                                {
                                    DestroySafeButton();
                                };
                                // Each option click builds a new "Edit" popup and stores it in the
                                // shared editUIPopUp field, replacing any earlier reference. The
                                // popup fills the camera view, is centred at z -0.005, and is
                                // resized and re-centred on every screen change.
                                mainList.onOptionClickedCallback = delegate(syvelinIGui3dEveMainListProController sender)
                                {
                                    editUIPopUp = msFactory.CreatePopUp();
                                    editUIPopUp.item.name = "editUIPopUp";
                                    editUIPopUp.iconTexture = null;
                                    editUIPopUp.iconColor = new Color32(0, 0, 0, 0);
                                    editUIPopUp.title = msUtility.Translate("Edit");
                                    editUIPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                    editUIPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                    editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                    // The handler is attached to this popup instance's item, so
                                    // each new popup gets its own resize handler.
                                    editUIPopUp.item.onScreenChangedCallback += delegate(float width, float height)
                                    {
                                        editUIPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                        editUIPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                        editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                    };
                                    // The edit popup holds several rows and uses oneItem false;
                                    // the sub popup further down uses true and holds only the tree
                                    // navigator.
                                    editUIPopUp.oneItem = false;
                                    // Two actions at main-bar level: add a component from the
                                    // scene's components folder, or add a new empty main bar.
                                    EEditLoginRow[] rows = new EEditLoginRow[]
								{
									EEditLoginRow.AddComponent,
									EEditLoginRow.AddIcon
								};
                                    // Local alternation: the first row gets background colour A
                                    // and the second colour B, flipping after each row.
                                    bool bkgColorA = true;
                                    foreach (EEditLoginRow rt in rows)
                                    {
                                        // Each row's identifier is the enum name, so the two rows
                                        // are "AddComponent" and "AddIcon".
                                        syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow(rt.ToString());
                                        row.rowType = rt;
                                        row.item.size = new Vector3(editUIPopUp.item.size.x, msUtility.CalculateHeightRow(0f));
                                        if (bkgColorA)
                                        {
                                            row.item.mesh.color = skin.eveBackgroundColorA;
                                        }
                                        else
                                        {
                                            row.item.mesh.color = skin.eveBackgroundColorB;
                                        }
                                        switch (rt)
                                        {
                                            case EEditLoginRow.AddComponent:
                                                // A read-only, non-password row with a submenu arrow
                                                // and a non-clickable component icon; a click
                                                // anywhere on the row opens the sub popup.
                                                row.text.text = msUtility.Translate("Add component");
                                                row.isTextEditable = false;
                                                row.isPassword = false;
                                                row.isArrowSubMenuVisible = true;
                                                row.isComponentClickable = false;
                                                row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController senders)
                                                {
                                                    // The sub popup is built like the edit popup but
                                                    // sits at z -0.02, a different depth from the edit
                                                    // popup's -0.005. Its resize handler keeps that
                                                    // depth.
                                                    editUISubPopUp = msFactory.CreatePopUp();
                                                    editUISubPopUp.item.name = "editUISubPopUp";
                                                    editUISubPopUp.iconTexture = null;
                                                    editUISubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                    editUISubPopUp.title = msUtility.Translate("Add component");
                                                    editUISubPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                                    editUISubPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                                    editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                    editUISubPopUp.item.onScreenChangedCallback += delegate(float width, float height)
                                                    {
                                                        editUISubPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                                        editUISubPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                                        editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                    };
                                                    editUISubPopUp.oneItem = true;
                                                    editUISubPopUp.Update();
                                                    // closeOnClick is turned off; the sub popup is
                                                    // closed explicitly by the element handler and by
                                                    // the back handler at the tree root.
                                                    editUISubPopUp.closeOnClick = false;
                                                    // The navigator browses the scene's
                                                    // componentsFolder. It only receives a tree and a
                                                    // click handler when m_eve and its scene exist;
                                                    // otherwise it is added to the popup empty.
                                                    syvelinIGui3dEveTreeNavigatorProController _navigator = msFactory.CreateTreeNavigator();
                                                    _navigator.item.name = "_navigator";
                                                    if (m_eve != null)
                                                    {
                                                        if (m_eve.scene != null)
                                                        {
                                                            _navigator.setTree(m_eve.scene.componentsFolder, m_resources, msUtility.EInterfaceLayer.MainBar);
                                                            _navigator.onElementClicked = delegate(syvelinIGui3dEveTreeNavigatorProController senderTreeNavi, syvelin.Eden.SceneGraph.Base node)
                                                            {
                                                                // Only nodes that IsDrawable accepts for a list on
                                                                // the main-bar layer are inserted. Existing main
                                                                // list items are first released from the MVC
                                                                // bookkeeping one by one, and the list is cleared
                                                                // only if items remain. The node is then marked as
                                                                // an icon at uiLevel 0, attached under the current
                                                                // node's scene, and the main list is rebuilt from
                                                                // that scene.
                                                                if (msUtility.IsDrawable(node.eType, msUtility.EInterfaceType.List, msUtility.EInterfaceLayer.MainBar))
                                                                {
                                                                    foreach (syvelinIGui3dBaseController item in mainList.list.children)
                                                                    {
                                                                        RemoveItemFromMVCListMainBar(item);
                                                                    }
                                                                    if (mainList.list.children.Count > 0)
                                                                    {
                                                                        mainList.list.RemoveAllItems(true);
                                                                    }
                                                                    node.eGfxStyle = EGfxStyle.Icon;
                                                                    node.uiLevel = 0;
                                                                    CurrentNode.scene.AddChild(node);
                                                                    buildMainList(CurrentNode.scene, m_resources);
                                                                }
                                                                // Whether or not the node was accepted, both popups
                                                                // are closed, their fields cleared and the safe
                                                                // button destroyed, which ends the edit.
                                                                editUISubPopUp.ClosePopUp();
                                                                editUIPopUp.ClosePopUp();
                                                                editUISubPopUp = null;
                                                                editUIPopUp = null;
                                                                DestroySafeButton();
                                                            };
                                                        }
                                                    }
                                                    // Back moves the navigator up one folder. At the
                                                    // root (no parent) it detaches itself and closes
                                                    // only the sub popup, leaving the edit popup open.
                                                    editUISubPopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController senderTreePopUp)
                                                    {
                                                        if (_navigator.currentNode.parent == null)
                                                        {
                                                            editUISubPopUp.onClickBack = null;
                                                            editUISubPopUp.ClosePopUp();
                                                        }
                                                        else
                                                        {
                                                            _navigator.setTree(_navigator.currentNode.parent, m_resources, msUtility.EInterfaceLayer.MainBar);
                                                        }
                                                    };
                                                    // The navigator is updated, added to the popup list,
                                                    // the popup is laid out again with its content, and
                                                    // only then shown as a layer popup.
                                                    _navigator.Update();
                                                    editUISubPopUp.list.AddItem(_navigator);
                                                    editUISubPopUp.Update();
                                                    syvelin.Unity.Gui.System.ShowLayerPopUp(editUISubPopUp);
                                                    // The main list enters its editable state once the
                                                    // sub popup is on screen.
                                                    mainList.isEditable = true;
                                                };
                                                // Placeholder for the row's component icon: no
                                                // texture, transparent colour, unit size and zero
                                                // offset.
                                                IconModel componentIcon = new IconModel();
                                                componentIcon.Icon = null;
                                                componentIcon.IconTextureColor = Color.clear;
                                                componentIcon.IconTextureSize = Vector2.one;
                                                componentIcon.IconTextureOffset = Vector2.zero;
                                                row.setComponentIcon(componentIcon, 0.75f);
                                                break;
                                            case EEditLoginRow.AddIcon:
                                                row.text.text = msUtility.Translate("Add icon");
                                                row.isTextEditable = false;
                                                row.isPassword = false;
                                                row.isArrowSubMenuVisible = true;
                                                row.isComponentClickable = false;
                                                row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController senders)
                                                {
                                                    // Creates a main bar named "Untitled" with the
                                                    // default icon and a reference taken from
                                                    // CreateRandom(1000, 5000) as text. Main bars go
                                                    // under the scene, not under _glnode itself. _glnode
                                                    // is then moved to the scene before
                                                    // RefreshCurrentNode redraws.
                                                    MainBar mainBar = new MainBar(model.scene);
                                                    mainBar.name = "Untitled";
                                                    mainBar.reference = syvelinMathUtility.CreateRandom(1000, 5000).ToString();
                                                    mainBar.icons.Add(IconModel.defaultIcon);
                                                    _glnode.scene.AddChild(mainBar);
                                                    _glnode = _glnode.scene;
                                                    RefreshCurrentNode();
                                                    editUIPopUp.ClosePopUp();
                                                    editUIPopUp = null;
                                                    DestroySafeButton();
                                                };
                                                IconModel addIcon = new IconModel();
                                                addIcon.Icon = null;
                                                addIcon.IconTextureColor = Color.clear;
                                                addIcon.IconTextureSize = Vector2.one;
                                                addIcon.IconTextureOffset = Vector2.zero;
                                                row.setComponentIcon(addIcon, 0.75f);
                                                break;
                                        }
                                        // Flipped after every row so the backgrounds alternate A,
                                        // B, A and so on.
                                        bkgColorA = !bkgColorA;
                                        row.text.Update();
                                        row.Update();
                                        // Text is laid out first, then the row, before the row is
                                        // added to the popup list.
                                        editUIPopUp.list.AddItem(row);
                                    }
                                    // The close handler is attached after showing; closing the
                                    // edit popup hides the popup layer.
                                    syvelin.Unity.Gui.System.ShowLayerPopUp(editUIPopUp);
                                    editUIPopUp.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s)
                                    {
                                        syvelin.Unity.Gui.System.HideLayerPopUp();
                                    };
                                };
                            }
                            /***************************************************
                             * TabList
                             ***************************************************/
                            if (tabList == null)
                            {
                                // Created once. Its screen-change handler does nothing while an
                                // animation runs, so it does not overwrite an animated position.
                                // In both states the width is the view width minus one row height
                                // and the height is the app height. When hidden the list sits at y
                                // 5; when shown it sits at worldViewMin.y plus its own height.
                                tabList = msFactory.CreateTabList();
                                tabList.item.onScreenChangedCallback += delegate(float w, float h)
                                {
                                    if (!tabList.isOnAnimation)
                                    {
                                        if (tabList.isHide)
                                        {
                                            tabList.item.size = new Vector3(mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0f), msScreen.AppHeight);
                                            tabList.item.transform.localPosition = new Vector3(mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0f), 5f, tabList.item.transform.localPosition.z);
                                        }
                                        else
                                        {
                                            tabList.item.size = new Vector3(mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0f), msScreen.AppHeight);
                                            tabList.item.transform.localPosition = new Vector3(mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0f), mainCamera.worldViewMin.y + tabList.item.size.y, tabList.item.transform.localPosition.z);
                                        }
                                    }
                                };
                                tabList.onStartAnimation = delegate()
                                {
                                    CreateSafeButton(ESafeButtonMode.Normal);
                                };
                                tabList.onEndAnimation = delegate()
                                {
                                    DestroySafeButton();
                                };
                                // Same edit popup as the main list, but both actions work on the
                                // tab-bar layer.
                                tabList.onOptionClickedCallback = delegate(syvelinIGui3dEveTabListProController sender)
                                {
                                    editUIPopUp = msFactory.CreatePopUp();
                                    editUIPopUp.item.name = "editUIPopUp";
                                    editUIPopUp.iconTexture = null;
                                    editUIPopUp.iconColor = new Color32(0, 0, 0, 0);
                                    editUIPopUp.title = msUtility.Translate("Edit");
                                    editUIPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                    editUIPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                    editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                    editUIPopUp.item.onScreenChangedCallback += delegate(float width, float height)
                                    {
                                        editUIPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                        editUIPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                        editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                    };
                                    editUIPopUp.oneItem = false;
                                    EEditLoginRow[] rows = new EEditLoginRow[]
								{
									EEditLoginRow.AddComponent,
									EEditLoginRow.AddIcon
								};
                                    bool bkgColorA = true;
                                    foreach (EEditLoginRow rt in rows)
                                    {
                                        syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow(rt.ToString());
                                        row.rowType = rt;
                                        row.item.size = new Vector3(editUIPopUp.item.size.x, msUtility.CalculateHeightRow(0f));
                                        if (bkgColorA)
                                        {
                                            row.item.mesh.color = skin.eveBackgroundColorA;
                                        }
                                        else
                                        {
                                            row.item.mesh.color = skin.eveBackgroundColorB;
                                        }
                                        switch (rt)
                                        {
                                            case EEditLoginRow.AddComponent:
                                                row.text.text = msUtility.Translate("Add component");
                                                row.isTextEditable = false;
                                                row.isPassword = false;
                                                row.isArrowSubMenuVisible = true;
                                                row.isComponentClickable = false;
                                                row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController senders)
                                                {
                                                    editUISubPopUp = msFactory.CreatePopUp();
                                                    editUISubPopUp.item.name = "editUISubPopUp";
                                                    editUISubPopUp.iconTexture = null;
                                                    editUISubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                    editUISubPopUp.title = msUtility.Translate("Add component");
                                                    editUISubPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                                    editUISubPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                                    editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                    editUISubPopUp.item.onScreenChangedCallback += delegate(float width, float height)
                                                    {
                                                        editUISubPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                                        editUISubPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                                        editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                    };
                                                    editUISubPopUp.oneItem = true;
                                                    editUISubPopUp.Update();
                                                    editUISubPopUp.closeOnClick = false;
                                                    syvelinIGui3dEveTreeNavigatorProController _navigator = msFactory.CreateTreeNavigator();
                                                    _navigator.item.name = "_navigator";
                                                    if (m_eve != null)
                                                    {
                                                        if (m_eve.scene != null)
                                                        {
                                                            // The navigator here filters and lays out for the
                                                            // TabBar layer.
                                                            _navigator.setTree(m_eve.scene.componentsFolder, m_resources, msUtility.EInterfaceLayer.TabBar);
                                                            _navigator.onElementClicked = delegate(syvelinIGui3dEveTreeNavigatorProController senderTreeNavi, syvelin.Eden.SceneGraph.Base node)
                                                            {
                                                                // Accepted nodes become icons at uiLevel 1 and are
                                                                // added directly under CurrentNode, not under its
                                                                // scene. The tab list is rebuilt from CurrentNode.
                                                                // Tab items are released with
                                                                // RemoveItemFromMVCRowList.
                                                                if (msUtility.IsDrawable(node.eType, msUtility.EInterfaceType.List, msUtility.EInterfaceLayer.TabBar))
                                                                {
                                                                    foreach (syvelinIGui3dBaseController item in tabList.list.children)
                                                                    {
                                                                        RemoveItemFromMVCRowList(item);
                                                                    }
                                                                    if (tabList.list.children.Count > 0)
                                                                    {
                                                                        tabList.list.RemoveAllItems(true);
                                                                    }
                                                                    node.eGfxStyle = EGfxStyle.Icon;
                                                                    node.uiLevel = 1;
                                                                    CurrentNode.AddChild(node);
                                                                    buildTabList(CurrentNode, m_resources);
                                                                }
                                                                editUISubPopUp.ClosePopUp();
                                                                editUIPopUp.ClosePopUp();
                                                                editUISubPopUp = null;
                                                                editUIPopUp = null;
                                                                DestroySafeButton();
                                                            };
                                                        }
                                                    }
                                                    editUISubPopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController senderTreePopUp)
                                                    {
                                                        if (_navigator.currentNode.parent == null)
                                                        {
                                                            editUISubPopUp.onClickBack = null;
                                                            editUISubPopUp.ClosePopUp();
                                                        }
                                                        else
                                                        {
                                                            _navigator.setTree(_navigator.currentNode.parent, m_resources, msUtility.EInterfaceLayer.TabBar);
                                                        }
                                                    };
                                                    _navigator.Update();
                                                    editUISubPopUp.list.AddItem(_navigator);
                                                    editUISubPopUp.Update();
                                                    syvelin.Unity.Gui.System.ShowLayerPopUp(editUISubPopUp);
                                                    // As with the main list, the tab list becomes
                                                    // editable once the sub popup is shown.
                                                    tabList.isEditable = true;
                                                };
                                                IconModel componentIcon = new IconModel();
                                                componentIcon.Icon = null;
                                                componentIcon.IconTextureColor = Color.clear;
                                                componentIcon.IconTextureSize = Vector2.one;
                                                componentIcon.IconTextureOffset = Vector2.zero;
                                                row.setComponentIcon(componentIcon, 0.75f);
                                                break;
                                            case EEditLoginRow.AddIcon:
                                                row.text.text = msUtility.Translate("Add icon");
                                                row.isTextEditable = false;
                                                row.isPassword = false;
                                                row.isArrowSubMenuVisible = true;
                                                row.isComponentClickable = false;
                                                row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController senders)
                                                {
                                                    // New tab bar named "Untitled" with the default
                                                    // icon, added as a child of _glnode itself. Unlike
                                                    // the main-bar action, it gets no reference and
                                                    // _glnode is left unchanged.
                                                    TabBar tabBar = new TabBar(model.scene);
                                                    tabBar.name = "Untitled";
                                                    tabBar.icons.Add(IconModel.defaultIcon);
                                                    _glnode.AddChild(tabBar);
                                                    RefreshCurrentNode();
                                                    editUIPopUp.ClosePopUp();
                                                    editUIPopUp = null;
                                                    DestroySafeButton();
                                                };
                                                IconModel addIcon = new IconModel();
                                                addIcon.Icon = null;
                                                addIcon.IconTextureColor = Color.clear;
                                                addIcon.IconTextureSize = Vector2.one;
                                                addIcon.IconTextureOffset = Vector2.zero;
                                                row.setComponentIcon(addIcon, 0.75f);
                                                break;
                                        }
                                        bkgColorA = !bkgColorA;
                                        row.text.Update();
                                        row.Update();
                                        editUIPopUp.list.AddItem(row);
                                    }
                                    syvelin.Unity.Gui.System.ShowLayerPopUp(editUIPopUp);
                                    editUIPopUp.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s)
                                    {
                                        syvelin.Unity.Gui.System.HideLayerPopUp();
                                    };
                                };
                            }
                            /***************************************************
                             * RowList
                             ***************************************************/
                            if (rowList == null)
                            {
                                // Created once as a vertical list with no scroll bar and no
                                // outline. It starts parked at the right edge of the view
                                // (worldViewMax.x), one row height narrower than the view.
                                rowList = msFactory.CreateRowList();
                                rowList.list.horizontal = false;
                                rowList.item.size = new Vector3(mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0f), msScreen.AppHeight, 0f);
                                rowList.item.transform.localPosition = new Vector3(mainCamera.worldViewMax.x, 1f, 0.5f);
                                // The width is recomputed on every screen change. The position
                                // depends on visibility: worldViewMax.x while hidden, and
                                // worldViewMin.x plus one row height while shown.
                                rowList.item.onScreenChangedCallback += delegate(float w, float h)
                                {
                                    rowList.item.size = new Vector3(mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0f), msScreen.AppHeight, 0f);
                                    if (!rowList.isHide)
                                    {
                                        rowList.item.transform.localPosition = new Vector3(mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0f), 1f, rowList.item.transform.localPosition.z);
                                    }
                                    else
                                    {
                                        rowList.item.transform.localPosition = new Vector3(mainCamera.worldViewMax.x, 1f, rowList.item.transform.localPosition.z);
                                    }
                                };
                                rowList.list.scrollBar.item.isActive = false;
                                rowList.list.outline = false;
                                rowList.item.name = "rowList";
                                // Rows are built when the list starts showing. This closure
                                // captures the current model, and the rebinding at the top of the
                                // list-style path replaces it on later calls.
                                rowList.onStartShow = delegate()
                                {
                                    buildRowList(model, m_resources);
                                };
                                rowList.onEndAnimation = delegate()
                                {
                                    DestroySafeButton();
                                };
                                // After hiding, each row item is released from the MVC
                                // bookkeeping, the list is emptied if items remain, and the media
                                // stream manager is told the row is hidden.
                                rowList.onEndHide = delegate()
                                {
                                    foreach (syvelinIGui3dBaseController item in rowList.list.children)
                                    {
                                        RemoveItemFromMVCRowList(item);
                                    }
                                    if (rowList.list.children.Count > 0)
                                    {
                                        rowList.list.RemoveAllItems(true);
                                    }
                                    MediaStreamManager.OnHideRow();
                                };
                                // The row-level edit popup offers a single action, add component;
                                // there is no add-icon entry at this level.
                                rowList.onOptionClickedCallback = delegate(syvelinIGui3dEveRowListProController sender)
                                {
                                    editUIPopUp = msFactory.CreatePopUp();
                                    editUIPopUp.item.name = "editUIPopUp";
                                    editUIPopUp.iconTexture = null;
                                    editUIPopUp.iconColor = new Color32(0, 0, 0, 0);
                                    editUIPopUp.title = msUtility.Translate("Edit");
                                    editUIPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                    editUIPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                    editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                    editUIPopUp.item.onScreenChangedCallback += delegate(float width, float height)
                                    {
                                        editUIPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                        editUIPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                        editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                    };
                                    editUIPopUp.oneItem = false;
                                    EEditLoginRow[] rows = new EEditLoginRow[]
								{
									EEditLoginRow.AddComponent
								};
                                    bool bkgColorA = true;
                                    foreach (EEditLoginRow rt in rows)
                                    {
                                        syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow(rt.ToString());
                                        row.rowType = rt;
                                        row.item.size = new Vector3(editUIPopUp.item.size.x, msUtility.CalculateHeightRow(0f));
                                        if (bkgColorA)
                                        {
                                            row.item.mesh.color = skin.eveBackgroundColorA;
                                        }
                                        else
                                        {
                                            row.item.mesh.color = skin.eveBackgroundColorB;
                                        }
                                        // An if takes the place of the switch because only one row
                                        // type is offered.
                                        if (rt == EEditLoginRow.AddComponent)
                                        {
                                            row.text.text = msUtility.Translate("Add component");
                                            row.isTextEditable = false;
                                            row.isPassword = false;
                                            row.isArrowSubMenuVisible = true;
                                            row.isComponentClickable = false;
                                            row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController senders)
                                            {
                                                editUISubPopUp = msFactory.CreatePopUp();
                                                editUISubPopUp.item.name = "editUISubPopUp";
                                                editUISubPopUp.iconTexture = null;
                                                editUISubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                editUISubPopUp.title = msUtility.Translate("Add component");
                                                editUISubPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                                editUISubPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                                editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                editUISubPopUp.item.onScreenChangedCallback += delegate(float width, float height)
                                                {
                                                    editUISubPopUp.item.size = new Vector3(mainCamera.worldViewDelta.x, mainCamera.worldViewDelta.y);
                                                    editUISubPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                                                    editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                };
                                                editUISubPopUp.oneItem = true;
                                                editUISubPopUp.Update();
                                                editUISubPopUp.closeOnClick = false;
                                                syvelinIGui3dEveTreeNavigatorProController _navigator = msFactory.CreateTreeNavigator();
                                                _navigator.item.name = "_navigator";
                                                if (m_eve != null)
                                                {
                                                    if (m_eve.scene != null)
                                                    {
                                                        // The navigator here filters and lays out for the
                                                        // Row layer.
                                                        _navigator.setTree(m_eve.scene.componentsFolder, m_resources, msUtility.EInterfaceLayer.Row);
                                                        _navigator.onElementClicked = delegate(syvelinIGui3dEveTreeNavigatorProController senderTreeNavi, syvelin.Eden.SceneGraph.Base node)
                                                        {
                                                            // Accepted nodes are added to CurrentNode unchanged,
                                                            // with no style or uiLevel set. The alternation flag
                                                            // is reset and the row list cleared before
                                                            // buildRowList rebuilds it from CurrentNode.
                                                            if (msUtility.IsDrawable(node.eType, msUtility.EInterfaceType.List, msUtility.EInterfaceLayer.Row))
                                                            {
                                                                rowBkgColorA = true;
                                                                foreach (syvelinIGui3dBaseController item in rowList.list.children)
                                                                {
                                                                    RemoveItemFromMVCRowList(item);
                                                                }
                                                                if (rowList.list.children.Count > 0)
                                                                {
                                                                    rowList.list.RemoveAllItems(true);
                                                                }
                                                                CurrentNode.AddChild(node);
                                                                buildRowList(CurrentNode, m_resources);
                                                            }
                                                            editUISubPopUp.ClosePopUp();
                                                            editUIPopUp.ClosePopUp();
                                                            editUISubPopUp = null;
                                                            editUIPopUp = null;
                                                            DestroySafeButton();
                                                        };
                                                    }
                                                }
                                                editUISubPopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController senderTreePopUp)
                                                {
                                                    if (_navigator.currentNode.parent == null)
                                                    {
                                                        editUISubPopUp.onClickBack = null;
                                                        editUISubPopUp.ClosePopUp();
                                                    }
                                                    else
                                                    {
                                                        _navigator.setTree(_navigator.currentNode.parent, m_resources, msUtility.EInterfaceLayer.Row);
                                                    }
                                                };
                                                _navigator.Update();
                                                editUISubPopUp.list.AddItem(_navigator);
                                                editUISubPopUp.Update();
                                                // Unlike the main and tab actions, this one does not
                                                // switch the row list to editable.
                                                syvelin.Unity.Gui.System.ShowLayerPopUp(editUISubPopUp);
                                            };
                                            IconModel componentIcon = new IconModel();
                                            componentIcon.Icon = null;
                                            componentIcon.IconTextureColor = Color.clear;
                                            componentIcon.IconTextureSize = Vector2.one;
                                            componentIcon.IconTextureOffset = Vector2.zero;
                                            row.setComponentIcon(componentIcon, 0.75f);
                                        }
                                        bkgColorA = !bkgColorA;
                                        row.text.Update();
                                        row.Update();
                                        editUIPopUp.list.AddItem(row);
                                    }
                                    syvelin.Unity.Gui.System.ShowLayerPopUp(editUIPopUp);
                                    editUIPopUp.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s)
                                    {
                                        syvelin.Unity.Gui.System.HideLayerPopUp();
                                    };
                                };
                            }
                            // Tear-down step, chosen by the first child's level. Level 0 empties
                            // the main and tab lists. Level 1 runs the tab list's Animate(false).
                            // Deeper levels run the row list's Animate(false) and hide the tab
                            // list.
                            switch ((model.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel)
                            {
                                case 0: // EType.MainBar
                                    mainList.RemoveAllItems(true);
                                    tabList.RemoveAllItems(true);
                                    break;
                                case 1: // EType.TabBar
                                    tabList.Animate(false);
                                    break;
                                default: // EType.Row
                                    rowList.Animate(false);
                                    tabList.Hide();
                                    break;
                            }
                        }
                        // Recorded before children[0] is read below, so it is updated even when a
                        // childless node throws there.
                        prevModel = model;
                        // Display step. Levels above 1 animate the row list in and hide the main
                        // list. Level 1 hides the row and main lists and animates the tab list in.
                        // Level 0 takes neither branch and is built by buildMainList below.
                        // Example: rows at uiLevel 2 get Animate(false) above and then
                        // Animate(true) here on the same row list.
                        if ((model.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel > 1)
                        {
                            rowList.Animate(true);
                            mainList.Hide();
                        }
                        else if ((model.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel == 1)
                        {
                            rowList.Hide();
                            tabList.Animate(true);
                            mainList.Hide();
                        }
                        // Row list header: the texture is looked up by tmpIcon.srcId, and offset
                        // and size come from the first two entries of its texture transform. The
                        // colour is the icon's own when enableColors is set, otherwise white. The
                        // title is the node's name.
                        if ((model.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel > 1)
                        {
                            rowList.icon.texture = m_resources.GetTexture2D(tmpIcon.srcId);
                            rowList.icon.textureOffset = new Vector2(tmpIcon.textureTransform.offset[0], tmpIcon.textureTransform.offset[1]);
                            rowList.icon.textureSize = new Vector2(tmpIcon.textureTransform.size[0], tmpIcon.textureTransform.size[1]);
                            if (tmpIcon.enableColors)
                            {
                                rowList.icon.color = new Color32(tmpIcon.color.r, tmpIcon.color.g, tmpIcon.color.b, tmpIcon.color.a);
                            }
                            else
                            {
                                rowList.icon.color = Color.white;
                            }
                            rowList.titleList = model.name;
                        }
                        // Only levels 0 and 1 are built here; row content comes from the row
                        // list's onStartShow handler.
                        if ((model.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel == 0) // EType.MainBar
                        {
                            buildMainList(model, m_resources);
                        }
                        else if ((model.children[0] as syvelin.Eden.SceneGraph.Base).uiLevel == 1) // EType.TabBar
                        {
                            buildTabList(model, m_resources);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // Errors are only logged; nothing is rethrown to the caller.
                        Console.WriteLine(exception);
                    }
                }
                else
                {
                    // The lists exist and no rebuild is needed, so the main list is shown as it
                    // is.
                    mainList.Show();
                }

            }
            else
            {
                // Map style. The navigator is created once, and the scene-dependent settings below
                // are read from the model passed on that first call.
                if (_mapNavigator == null)
                {
                    _mapNavigator = msFactory.CreateMapNavigator("_mapNavigator");
                    // The home button returns the navigator to its main view.
                    _mapNavigator.onClickHome = delegate(syvelinIGui3dEveMapNavigatorProController sender)
                    {
                        _mapNavigator.SetMainView(true);
                    };
                    // Bar sizes are stored as fractions of the canvas. A mainBarWidth of 120 on a
                    // canvas 960 wide gives 0.125, and tabBarHeight is divided by the canvas
                    // height the same way. Font size is (mainBarFontSize + 4) * 0.002, so 12 gives
                    // 0.032.
                    _mapNavigator.mainBarWidth = (float)model.scene.mainBarWidth / (float)model.scene.canvas.w;
                    _mapNavigator.tabBarHeight = (float)model.scene.tabBarHeight / (float)model.scene.canvas.h;
                    _mapNavigator.mainBarFontSize = ((float)model.scene.mainBarFontSize + 4f) * 0.002f;
                    // Runs at the end of navigator animations. When a hide ends (show false), it
                    // draws the tab stored in _glnode and shows the navigator again; the branches
                    // below set _glnode before calling Hide(true). When a show ends, it only
                    // destroys the safe button.
                    _mapNavigator.onEndAnimation = delegate(syvelinIGui3dEveMapNavigatorProController sender, bool show)
                    {
                        if (!show)
                        {
                            MediaStreamManager.OnHideRow();
                            // tmpIcon takes the tab's first icon when it has one, and keeps its
                            // previous value otherwise.
                            if (_glnode.icons != null)
                            {
                                if (_glnode.icons.Count > 0)
                                {
                                    tmpIcon = _glnode.icons[0];
                                }
                            }
                            // _glnode is read as a TabBar here. Its colour is used with alpha
                            // forced to 255, unless the bar is transparent, in which case the
                            // background is cleared.
                            TabBar tabBar = _glnode as TabBar;
                            if (!tabBar.isTransparent)
                            {
                                ColorByte barColor = tabBar.color;
                                _mapNavigator.backgroundColor = new Color32(barColor.r, barColor.g, barColor.b, 255);
                            }
                            else
                            {
                                _mapNavigator.backgroundColor = Color.clear;
                            }
                            // The previous tab image's texture is destroyed through its resource
                            // key before the new one is looked up, so each tab change replaces the
                            // texture.
                            if (_mapNavigator.tabImage != null)
                            {
                                m_resources.DestoryTexture2D(m_resources.GetTexture2DKey(_mapNavigator.tabImage));
                            }
                            Texture2D tabImage = null;
                            // An empty background id leaves the tab image null.
                            if (tabBar.background.id != string.Empty)
                            {
                                tabImage = m_resources.GetOrCreateTexture2D(tabBar.background.id, tabBar.background.data);
                            }
                            _mapNavigator.tabImage = tabImage;
                            _mapNavigator.Update();
                            // Drag-area components are cleared and rebuilt from the tab's children
                            // every time a hide ends.
                            _mapNavigator.removeAllItem(EComponentType.DragArea);
                            foreach (syvelin.Eden.SceneGraph.Base child in _glnode.children)
                            {
                                // Images sit at z -0.01 and every other component at -0.02.
                                float z = -0.02f;
                                if (child.eType == EType.Image)
                                {
                                    z = -0.01f;
                                }
                                // Position and size are normalised to the canvas. A child at x 240
                                // on a canvas 960 wide gets 0.25. Drag size is icon size over
                                // canvas size times scaleSize, all times scaleFactor: an icon 96
                                // wide with scaleSize.w 1 and scaleFactor 2 on 960 gives 0.1 * 2 =
                                // 0.2. Each child must have at least one icon, since icons[0] is
                                // read.
                                Vector3 localPosition = new Vector3((float)child.position.x / (float)child.scene.canvas.w, (float)child.position.y / (float)child.scene.canvas.h, z);
                                Vector2 dragSize = new Vector2((float)child.icons[0].size.w / (float)child.scene.canvas.w * child.scaleSize.w, (float)child.icons[0].size.h / (float)child.scene.canvas.h * child.scaleSize.h) * child.scaleFactor;
                                syvelinIGui3dBaseController component = CreateGfxComponent(child, m_resources);
                                // Added through sender, the navigator that raised the event.
                                sender.addItem(component, EComponentType.DragArea, localPosition, dragSize);
                            }
                            _mapNavigator.Show(true);
                        }
                        else
                        {
                            DestroySafeButton();
                        }
                    };
                    // A long press on home toggles edit mode. From Normal it asks eve_model to
                    // create edit mode; from any other mode it returns to Normal and resets the
                    // home state to match.
                    _mapNavigator.onLongDownHome = delegate(syvelinIGui3dEveMapNavigatorProController sender)
                        {
                            if (msUtility.editMode == EEditMode.Normal)
                            {
                                this.eve_model.CreateEditMode();
                            }
                            else
                            {
                                msUtility.editMode = EEditMode.Normal;
                                msUtility.SetHomeState(EEditMode.Normal);
                            }
                        };
                    // Forwards the show flag to _eve_model when that field is set; nothing happens
                    // otherwise.
                    _mapNavigator.onHideLogoutIcon = delegate(syvelinIGui3dEveMapNavigatorProController sender, bool show)
                        {
                            if (_eve_model != null)
                            {
                                if (show)
                                {
                                    _eve_model.ShowLogoutIcon();
                                }
                                else
                                {
                                    _eve_model.HideLogoutIcon();
                                }
                            }
                        };
                    // Cleanup hook. Main list components are released with
                    // RemoveItemFromMVCListMainBar and the handler returns early; components of
                    // any other type go through RemoveItemFromMVCRowList.
                    _mapNavigator.onClean = delegate(syvelinIGui3dEveMapNavigatorProController sender, EComponentType eType)
                        {
                            List<syvelinIGui3dBaseController> components = _mapNavigator.getComponents(eType);
                            if (eType == EComponentType.MainList)
                            {
                                foreach (syvelinIGui3dBaseController component in components)
                                {
                                    RemoveItemFromMVCListMainBar(component);
                                }
                                return;
                            }
                            foreach (syvelinIGui3dBaseController item in components)
                            {
                                RemoveItemFromMVCRowList(item);
                            }
                        };
                    // Scene flags move the main bar from left to right and the tab bar from top to
                    // bottom.
                    if (model.scene.isMainBarFlipped)
                    {
                        _mapNavigator.mainBarPosition = EMainBarPosition.Right;
                    }
                    else
                    {
                        _mapNavigator.mainBarPosition = EMainBarPosition.Left;
                    }
                    if (model.scene.isTabBarFlipped)
                    {
                        _mapNavigator.tabBarPosition = ETabBarPosition.Down;
                    }
                    else
                    {
                        _mapNavigator.tabBarPosition = ETabBarPosition.Up;
                    }

                    // The bar colour keeps the scene's own alpha, unlike the tab background, which
                    // forces 255.
                    ColorByte colorBar = model.scene.barsColors;
                    _mapNavigator.barsColor = new Color32(colorBar.r, colorBar.g, colorBar.b, colorBar.a);
                    _mapNavigator.Update();
                    // The zoomable area is measured in canvas units, matching the divisors used
                    // for positions. The navigator spans the view width and app height from the
                    // left view edge at y 1, z -0.001. The resize handler repeats this and
                    // recomputes the font size on every screen change.
                    _mapNavigator.zoomableAreaSize = new Vector2(model.scene.canvas.w, model.scene.canvas.h);
                    _mapNavigator.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _mapNavigator.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x, 1f, -0.001f);
                    _mapNavigator.item.onScreenChangedCallback += delegate(float w, float h)
                    {
                        _mapNavigator.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                        _mapNavigator.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x, 1f, -0.001f);
                        _mapNavigator.mainBarFontSize = ((float)model.scene.mainBarFontSize + 4f) * 0.002f;
                    };
                }
                // Scene node: its children are main bars and fill the main list. The first child
                // is the base node unless defaultLocaltion gives both a 1-based main index x and
                // tab index y greater than 0.
                if (model.eType == EType.Scene)
                {
                    // The shared icon counters are reset before the lists are refilled.
                    iconIDTabList = 0;
                    iconIDMainList = 0;
                    syvelin.Eden.SceneGraph.Base baseNode = null;
                    // The camera background changes only when the scene has a background image
                    // with a non-empty id; its colour has alpha forced to 255.
                    if (model.scene.sceneBackgroundImage != null && model.scene.sceneBackgroundImage.id != string.Empty)
                    {
                        syvelin.Unity.Gui.System.mainCamera.background.image = (m_resources.GetOrCreateTexture2D(model.scene.sceneBackgroundImage.id, model.scene.sceneBackgroundImage.data));
                        syvelin.Unity.Gui.System.mainCamera.background.imageColor = Color.white;
                        syvelin.Unity.Gui.System.mainCamera.background.letterBox = model.scene.sceneBackgroundImageLetterBox;
                        syvelin.Unity.Gui.System.mainCamera.background.backgroundColor = new Color32(model.scene.sceneBackgroundColor.r, model.scene.sceneBackgroundColor.g, model.scene.sceneBackgroundColor.b, 255);
                        syvelin.Unity.Gui.System.mainCamera.background.Update();
                    }
                    // All three component sets are cleared before repopulating.
                    _mapNavigator.removeAllItem(EComponentType.MainList);
                    _mapNavigator.removeAllItem(EComponentType.TabList);
                    _mapNavigator.removeAllItem(EComponentType.DragArea);
                    for (int i = 0; i < model.children.Count; i++)
                    {
                        if (i == 0)
                        {
                            baseNode = (model.children[i] as syvelin.Eden.SceneGraph.Base);
                        }
                        syvelinIGui3dBaseController component = CreateGfxComponent(model.children[i] as syvelin.Eden.SceneGraph.Base, m_resources);
                        _mapNavigator.addItem(component, EComponentType.MainList);
                    }
                    // Example: defaultLocaltion (2, 3) picks the child at index 1 as base node and
                    // its tab at index 2 as _glnode, then records main 1 and tab 2 as last
                    // clicked. A location with either coordinate 0 or below is ignored.
                    if (model.scene.defaultLocaltion.x > 0 && model.scene.defaultLocaltion.y > 0)
                    {
                        baseNode = (model.GetChildByIndex(model.scene.defaultLocaltion.x - 1) as syvelin.Eden.SceneGraph.Base);
                    }
                    if (baseNode != null)
                    {
                        if (baseNode.children.Count > 0)
                        {
                            // The gesture setting comes from the base node's first child, read as
                            // a TabBar.
                            _mapNavigator.isZoomableAreaGesturable = (baseNode.children[0] as TabBar).isGesturable;
                        }
                    }
                    // The base node's children fill the tab list; the loop ends at once when there
                    // is no base node.
                    for (int j = 0; baseNode != null && j < baseNode.children.Count; j++)
                    {
                        syvelinIGui3dBaseController component = CreateGfxComponent(baseNode.children[j] as syvelin.Eden.SceneGraph.Base, m_resources);
                        _mapNavigator.addItem(component, EComponentType.TabList);
                    }
                    // Tab selection starts at the first tab and is overwritten below when a
                    // default location is set.
                    _mapNavigator.lastTabIconClicked = 0;
                    // _glnode becomes the default tab, or the first tab when no default location
                    // is set. It is left unchanged when the base node has no children.
                    if (baseNode != null && model.scene.defaultLocaltion.x > 0 && model.scene.defaultLocaltion.y > 0)
                    {
                        _glnode = (baseNode.children[model.scene.defaultLocaltion.y - 1] as syvelin.Eden.SceneGraph.Base);
                    }
                    else if (baseNode != null && baseNode.children.Count > 0)
                    {
                        _glnode = (baseNode.children[0] as syvelin.Eden.SceneGraph.Base);
                    }
                    // Update then Hide(true); the hide-end handler draws _glnode. With a default
                    // location the navigator leaves its main view with the 0-based indices
                    // recorded; otherwise lastMainIconClicked is -1 and the main view is shown.
                    _mapNavigator.Update();
                    _mapNavigator.Hide(true);
                    if (model.scene.defaultLocaltion.x > 0 && model.scene.defaultLocaltion.y > 0)
                    {
                        _mapNavigator.lastMainIconClicked = model.scene.defaultLocaltion.x - 1;
                        _mapNavigator.lastTabIconClicked = model.scene.defaultLocaltion.y - 1;
                        _mapNavigator.SetMainView(false);
                    }
                    else
                    {
                        _mapNavigator.lastMainIconClicked = -1;
                        _mapNavigator.SetMainView(true);
                    }
                }
                else
                {
                    // Every non-scene node leaves the main view first.
                    _mapNavigator.SetMainView(false);
                    // Main bar: the tab list is refilled from its children and the first tab is
                    // chosen for the hide-end handler to draw.
                    if (model.eType == EType.MainBar)
                    {
                        iconIDTabList = 0;
                        _mapNavigator.removeAllItem(EComponentType.TabList);
                        if (model.children.Count > 0)
                        {
                            _mapNavigator.isZoomableAreaGesturable = (model.children[0] as TabBar).isGesturable;
                        }
                        // Null when there are no children or the first child is not a TabBar; in
                        // both cases the background is cleared.
                        TabBar tabBar = model.children.Count > 0 ? model.children[0] as TabBar : null;
                        if (tabBar != null && !tabBar.isTransparent)
                        {
                            ColorByte barColor = tabBar.color;
                            _mapNavigator.backgroundColor = new Color32(barColor.r, barColor.g, barColor.b, 255);
                        }
                        else
                        {
                            _mapNavigator.backgroundColor = Color.clear;
                        }
                        for (int i = 0; i < model.children.Count; i++)
                        {
                            syvelinIGui3dBaseController component = CreateGfxComponent(model.children[i] as syvelin.Eden.SceneGraph.Base, m_resources);
                            _mapNavigator.addItem(component, EComponentType.TabList);
                        }
                        _mapNavigator.lastTabIconClicked = 0;
                        if (model.children.Count > 0)
                        {
                            _glnode = (model.children[0] as syvelin.Eden.SceneGraph.Base);
                        }
                        // Created before the hide-and-show sequence; the handler that runs when
                        // the show ends destroys it.
                        CreateSafeButton(ESafeButtonMode.Normal);
                        _mapNavigator.Update();
                        _mapNavigator.Hide(true);
                    }
                    else
                    {
                        // Nodes that are neither scene, main bar nor tab bar get only the
                        // main-view change and the final Update.
                        if (model.eType == EType.TabBar)
                        {
                            // Opening a tab while in the main view first repopulates from a main
                            // bar: the child of the tab's grandparent at pos_x - 1, or at index 0
                            // when pos_x is not positive. Example: pos_x 3 uses children[2].
                            if (_mapNavigator.isInMainView)
                            {
                                _mapNavigator.SetMainView(false);
                                if (model.parent.children.Count > 0)
                                {
                                    if (pos_x > 0)
                                    {
                                        PopulateList(model.parent.parent.children[pos_x - 1] as syvelin.Eden.SceneGraph.Base, m_resources, isMapStyle, isGoToCallback, pos_x, pos_y);
                                    }
                                    else
                                    {
                                        PopulateList(model.parent.parent.children[0] as syvelin.Eden.SceneGraph.Base, m_resources, isMapStyle, isGoToCallback, pos_x, pos_y);
                                    }
                                }
                            }
                            // Also repopulates when pos_x names a different main bar than the last
                            // one clicked. Example: lastMainIconClicked 0 and pos_x 2 call with
                            // children[1]. The nested calls pass the same arguments; when the node
                            // they receive is a MainBar, they take the MainBar branch and do not
                            // recurse.
                            if (pos_x > 0 && _mapNavigator.lastMainIconClicked != pos_x - 1)
                            {
                                PopulateList(model.parent.parent.children[pos_x - 1] as syvelin.Eden.SceneGraph.Base, m_resources, isMapStyle, isGoToCallback, pos_x, pos_y);
                            }
                            // With isGoToCallback, the tab list is rebuilt from this tab's
                            // siblings, replacing whatever a nested call put there.
                            if (isGoToCallback)
                            {
                                iconIDTabList = 0;
                                _mapNavigator.removeAllItem(EComponentType.TabList);
                                for (int i = 0; i < model.parent.children.Count; i++)
                                {
                                    syvelinIGui3dBaseController component = CreateGfxComponent(model.parent.children[i] as syvelin.Eden.SceneGraph.Base, m_resources);
                                    _mapNavigator.addItem(component, EComponentType.TabList);
                                }
                            }
                            // Selection indices are recorded only when both positions are given,
                            // converted from 1-based to 0-based.
                            if (pos_x > 0 && pos_y > 0)
                            {
                                _mapNavigator.lastMainIconClicked = pos_x - 1;
                                _mapNavigator.lastTabIconClicked = pos_y - 1;
                            }
                            // _glnode becomes this tab, so the hide-end handler draws its contents
                            // after Hide(true).
                            _mapNavigator.isZoomableAreaGesturable = (model as TabBar).isGesturable;
                            _glnode = model;
                            CreateSafeButton(ESafeButtonMode.Normal);
                            _mapNavigator.Update();
                            _mapNavigator.Hide(true);
                        }
                    }
                }
                // Final Update applies the settings made by whichever branch ran, and also runs
                // when model is some other type.
                _mapNavigator.Update();
            }
        }
    }
}
