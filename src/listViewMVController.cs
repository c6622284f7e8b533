/*
 * Binds one scene-graph list-view node to its row graphic and, when that row's popup is clicked,
 * opens a full-screen list of child rows. The constructor wires node callbacks, the global
 * edit-mode event and the graphic's click events. The popup handler builds the list through
 * CreateGfxComponent, which makes one row graphic per supported child component and pairs it with
 * a type-specific MV controller stored in mvcList. When components change while the popup is open,
 * onComponentsChangeCallback runs Clean, clears the popup and rebuilds it. Closing the popup or
 * calling Destroy runs Clean, which destroys those child controllers; Destroy also detaches the
 * node and edit-mode subscriptions.
 */
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds two graphics. _listViewGfx is the compact row passed in by the caller and lives as long as
/// this controller. _listView is the popup list, which exists only from a popup click until its
/// close event. Most per-row work happens in CreateGfxComponent, which shares the background flags
/// and the mvcList collection with the rebuild and cleanup methods.
/// </summary>
public class listViewMVController : IBaseMVController {
    /// <summary>
    /// Source of the popup contents: its components become rows, and its first icon and its name
    /// give the popup header. Destroy sets it to null, after which referenceID reports "-1" and
    /// ListViewNode returns null.
    /// </summary>
    private syvelin.Eden.SceneGraph.ListView _listViewNode;
    /// <summary>
    /// Passed unchanged as the second argument to each child MV controller built in
    /// CreateGfxComponent; Destroy clears it.
    /// </summary>
    private IEveClientController _eve;
    /// <summary>
    /// The row graphic this controller drives. The constructor hooks its popup-click and
    /// component-click events, onChangeEditMode sets its timer mode, and
    /// onGuiBehaviourChangeCallback copies hide and disable flags onto it.
    /// </summary>
    private syvelinIGui3dEveRowListViewProController _listViewGfx;
    /// <summary>
    /// Texture lookup used by the constructor and CreateGfxComponent: each icon's srcId goes
    /// through GetTexture2D to get the texture drawn in a row.
    /// </summary>
    private ResourcesManager _m_resources;

    private syvelin.Eden.SceneGraph.Base _baseNode;

    /// <summary>
    /// First icon of the node, captured once in the constructor. The remote-control,
    /// chronothermostat and RGB-light child controllers receive it as an argument.
    /// </summary>
    private syvelin.Eden.SceneGraph.Icon tmpIcon;

    /// <summary>
    /// The popup list while it is open, otherwise null. The close handler resets it to null, and
    /// onComponentsChangeCallback tests it so rows are rebuilt only when a popup is showing.
    /// </summary>
    private syvelinIGui3dEveListViewProController _listView;

    // Patron de diseño
    private eve_model _eve_model;
    /// <summary>
    /// Optional scene controller. It is passed to combo child controllers, and the remove handler
    /// in onBuildOptions calls RefreshCurrentNode on it only when it is not null.
    /// </summary>
    private msSceneController _msSceneController;

    private int iconIDMainList;
    private int iconIDTabList;

    // Control de color de p. cura.
    private bool rowBkgColorA = true;

    private List<syvelin.Eden.SceneGraph.Base> callbackList = new List<syvelin.Eden.SceneGraph.Base>();

    /// <summary>
    /// Decides the final background colour of each row returned by CreateGfxComponent and flips
    /// after each one. Starting from true, three rows come out A, B, A. onComponentsChangeCallback
    /// sets it back to true before a rebuild, so a rebuilt list starts again with colour A.
    /// </summary>
    private bool bkgColorA = true;
    /// <summary>
    /// Child MV controllers for the rows currently in the popup, one added per row that
    /// CreateGfxComponent builds successfully. Clean destroys each of them and replaces the list
    /// with a new empty one.
    /// </summary>
    private List<IBaseMVController> mvcList = new List<IBaseMVController>();
    /// <summary>
    /// Second controller collection, destroyed and replaced by Clean together with mvcList.
    /// </summary>
    private List<IBaseMVController> mvcListMainBar = new List<IBaseMVController>();

    /// <summary>
    /// msSceneController defaults to null. The node, graphic and model are stored before any event
    /// is wired, so every handler below finds its fields set. Both the node and the row graphic
    /// must be non-null for the popup and component events to be connected; otherwise only the
    /// edit-mode subscription is made.
    /// </summary>
    public listViewMVController(syvelin.Eden.SceneGraph.ListView listViewNode, IEveClientController eve, syvelinIGui3dEveRowListViewProController listViewGfx, ResourcesManager m_resources, eve_model eveModel, msSceneController msSceneController = null) {
        _listViewNode = listViewNode;
        _eve = eve;
        _listViewGfx = listViewGfx;
        _m_resources = m_resources;
        _eve_model = eveModel;
        // This runs before the null check below, so the constructor needs a non-null node whose
        // icon list has at least one entry; otherwise the indexer throws here.
        tmpIcon = listViewNode.icons[0];
        _msSceneController = msSceneController;

        // Applies the current edit mode once before subscribing, so isTimerMode on the row graphic
        // is correct even if no mode change is ever raised.
        onChangeEditMode(msUtility.editMode);
        // msUtility is used through its type name, so this is a static event. The delegate keeps
        // this instance reachable until Destroy removes it.
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_listViewNode != null && _listViewGfx != null) {
            // Both node callbacks are removed again in Destroy. The first mirrors visibility and
            // enabled state onto the row graphic, and the second rebuilds the popup rows.
            _listViewNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _listViewNode.onComponentsChangeCallback += onComponentsChangeCallback;

            // Popup-click handler. It builds a ListViewModel from the node, creates and sizes the
            // popup list, hooks its close, screen and layer events, and then fills it with rows
            // from CreateGfxComponent. The sender argument is not read; everything comes from
            // _listViewNode.
            _listViewGfx.onListViewPopUpClick += delegate (syvelinIGui3dEveRowListViewProController sender) {
                // With no components nothing is created, so clicking an empty list view opens no
                // popup.
                if (_listViewNode.components.Count > 0) {
                    #region Main List
                    // Header icon of the model, taken from the node's first icon. Size and offset
                    // use the x and y of the icon's texture transform; z stays 0 because the
                    // two-argument Vector3 constructor is used.
                    IconModel mainframeIcon = new IconModel();
                    mainframeIcon.Icon = m_resources.GetTexture2D(_listViewNode.icons[0].srcId);
                    mainframeIcon.IconTextureSize = new Vector3(_listViewNode.icons[0].textureTransform.size[0], _listViewNode.icons[0].textureTransform.size[1]);
                    mainframeIcon.IconTextureOffset = new Vector3(_listViewNode.icons[0].textureTransform.offset[0], _listViewNode.icons[0].textureTransform.offset[1]);
                    // When the icon has colours disabled, the header tint falls back to white
                    // instead of the stored colour.
                    if(_listViewNode.icons[0].enableColors) {
                        mainframeIcon.IconTextureColor = new Color32(_listViewNode.icons[0].color.r, _listViewNode.icons[0].color.g, _listViewNode.icons[0].color.b, _listViewNode.icons[0].color.a);
                    } else {
                        mainframeIcon.IconTextureColor = Color.white;
                    }
                    mainframeIcon.text = _listViewNode.name;

                    // mainList gets one scene-graph entry and one component entry per non-ListView
                    // child, in component order.
                    ListViewModel mainList = new ListViewModel(mainframeIcon);

                    // Loops over the direct components only. Nested ListView components are passed
                    // over here and also produce no row in CreateGfxComponent, because its switch
                    // has no case for them.
                    foreach(var item in _listViewNode.components) {
                        if(item.eType != EType.ListView) {
                            Texture2D icon;
                            Texture2D iconSelected;
                            Vector3 iconSize;
                            Vector3 iconSelectedSize;
                            Vector3 iconOffset;
                            Vector3 iconSelectedOffset;
                            Color32 iconCenter;
                            Color32 iconSelectedCenter;
                            // iconText, isSwitch and switchValue start at empty and false, so the
                            // single-icon branch and non-switch items keep those values.
                            string iconText = string.Empty;
                            bool isSwitch = false;
                            bool switchValue = false;

                            if(item != null) {
                                // With two or more icons, icon 0 is the normal state and icon 1
                                // the selected state, and only this branch copies the item's name
                                // into iconText. With exactly one icon, the selected texture is
                                // null, the selected size and offset are zero, the selected colour
                                // is fully transparent (0,0,0,0) and the text stays empty. The
                                // else branch reads icons[0], so each item reaching it needs at
                                // least one icon.
                                if(item.icons.Count > 1) {
                                    icon = m_resources.GetTexture2D(item.icons[0].srcId);
                                    iconSelected = m_resources.GetTexture2D(item.icons[1].srcId);
                                    iconSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                    iconSelectedSize = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                    iconOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                    iconSelectedOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);
                                    if(item.icons[0].enableColors) {
                                        iconCenter = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                    } else {
                                        iconCenter = Color.white;
                                    }
                                    if(item.icons[1].enableColors) {
                                        iconSelectedCenter = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);
                                    } else {
                                        iconSelectedCenter = Color.white;
                                    }
                                    iconText = item.name;
                                } else {
                                    icon = m_resources.GetTexture2D(item.icons[0].srcId);
                                    iconSelected = null;
                                    iconSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                    iconSelectedSize = Vector3.zero;
                                    iconOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                    iconSelectedOffset = Vector3.zero;
                                    if(item.icons[0].enableColors) {
                                        iconCenter = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                    } else {
                                        iconCenter = Color.white;
                                    }
                                    iconSelectedCenter = new Color32(0, 0, 0, 0);
                                }

                                // A Switch maps its numeric value to a boolean: 0 gives false, and
                                // any other value, for example 2 or -1, gives true. Other
                                // component types leave switchValue false.
                                if(item is syvelin.Eden.SceneGraph.Switch) {
                                    isSwitch = true;
                                    if((item as syvelin.Eden.SceneGraph.Switch).value == 0) {
                                        switchValue = false;
                                    } else {
                                        switchValue = true;
                                    }
                                }
                                else {
                                    isSwitch = false;
                                }
                                
                                // The scene-graph entry is added before the display entry for the
                                // same item, so both collections in the model grow by one per item
                                // and share positions.
                                mainList.AddComponentSceneGraph(item);
                                mainList.AddComponent(icon, iconSize, iconOffset, iconCenter, iconSelected, iconSelectedSize, iconSelectedOffset, iconSelectedCenter, iconText, isSwitch, switchValue);
                            } else {
                                // The placeholder path adds a null scene-graph entry together with
                                // an empty component, which keeps the two collections in the model
                                // the same length.
                                mainList.AddComponentSceneGraph(null);
                                mainList.AddComponent(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false);
                            }
                        }
                    }

                    // The popup is created by the factory and titled with the node's name. It is
                    // stored in _listView, which the other handlers test.
                    _listView = msFactory.CreateListView(_listViewNode.name);
                    #endregion

                    #region Synchronize lists
                    // Close handler. Clean destroys the child controllers first, then the popup's
                    // GameObject is destroyed. Setting _listView to null makes
                    // onComponentsChangeCallback skip rebuilding and lets the next popup click
                    // create a fresh list.
                    _listView.onCloseListView += delegate (syvelinIGui3dEveListViewProController senders) {
                        Clean();
                        GameObject.Destroy(_listView.item.gameObject);
                        _listView = null;
                    };

                    // The popup is sized to the main camera's world view width and the application
                    // height, then centred. Depth is set to -0.4 after AlignToScreen, keeping the
                    // aligned x and y and replacing only z.
                    _listView.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _listView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    _listView.item.transform.localPosition = new Vector3(_listView.item.transform.localPosition.x, _listView.item.transform.localPosition.y, -0.4f);

                    // Repeats the sizing on screen changes. The new size comes from the camera and
                    // msScreen, not from the w and h arguments.
                    _listView.item.onScreenChangedCallback += delegate (float w, float h) {
                        _listView.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                        _listView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        _listView.item.transform.localPosition = new Vector3(_listView.item.transform.localPosition.x, _listView.item.transform.localPosition.y, -0.4f);
                    };

                    // Keeps the popup's layer equal to the layer of the object that reported the
                    // change.
                    _listView.item.onLayerChangedCallback += delegate (GameObject oObj, int previousLayer) {
                        _listView.item.layer = oObj.layer;
                    };
                    #endregion

                    // Rows are added in component order. CreateGfxComponent returns null for
                    // component types without a case, and those are left out.
                    foreach (var multicomponent in _listViewNode.components) {
                        syvelinIGui3dBaseController row = CreateGfxComponent(multicomponent, _m_resources);
                        if (row != null) {
                            _listView.addItemToList(row);
                        }
                    }
                }
            };

            // A click on the row graphic goes to onBuildOptions, which acts only in the EditUI
            // edit mode.
            _listViewGfx.onClickComponentCallback += onBuildOptions;
        }
    }

    public syvelin.Eden.SceneGraph.ListView ListViewNode {
        get {
            return _listViewNode;
        }
    }
    public IEveClientController Eve {
        get {
            return _eve;
        }
    }
    public syvelinIGui3dEveRowListViewProController ListViewGfx {
        get {
            return _listViewGfx;
        }
    }
    /// <summary>
    /// Exposes the same row graphic as ListViewGfx, typed as the shared base controller interface.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx {
        get {
            return _listViewGfx;
        }
    }
    /// <summary>
    /// The node's reference string, or "-1" when there is no node, for example after Destroy has
    /// cleared it.
    /// </summary>
    public string referenceID {
        get {
            if (_listViewNode != null) {
                return _listViewNode.reference;
            } else {
                return "-1";
            }
        }
    }

    /// <summary>
    /// Removes the edit-mode and node subscriptions before clearing fields. A later mode change or
    /// node event then cannot reach this instance with nulled references. Clean then destroys the
    /// child controllers, and the last three fields are set to null.
    /// </summary>
    public void Destroy() {
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_listViewNode != null) {
            _listViewNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _listViewNode.onComponentsChangeCallback -= onComponentsChangeCallback;
        }

        Clean();

        _eve = null;
        _listViewNode = null;
        _listViewGfx = null;
    }

    /// <summary>
    /// Forwards a presentation update to the row graphic. After Destroy the graphic is null and
    /// this does nothing.
    /// </summary>
    public void UpdatePresentation() {
        if (_listViewGfx != null) {
            _listViewGfx.Update();
        }
    }

    #region BASIC COMPONENTS
    /// <summary>
    /// Copies the sender's hide and disable flags straight onto the row graphic. It reads the
    /// sender, not _listViewNode.
    /// </summary>
    private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
        _listViewGfx.IsHide = sender.isHide;
        _listViewGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// Builds one popup row for a component and returns it, or returns null when the type has no
    /// case or an error escapes the inner handlers. Each case creates the row through msFactory,
    /// usually sets ignoreOptions, builds IconModels from the node's icons, picks a background
    /// colour from rowBkgColorA and the scene's map style, sets the label and adds a typed child
    /// controller to mvcList. If a case throws, the partly built row is destroyed and an error row
    /// from msFactory is returned in its place. The block after the switch then replaces the
    /// texture and colour from bkgColorA.
    /// </summary>
    private syvelinIGui3dBaseController CreateGfxComponent(syvelin.Eden.SceneGraph.Base node, ResourcesManager m_resources) {
        syvelinIGui3dBaseController rowToAdd = null;
        try {
            // Each case casts the node with "as" to the type named by eType, so the concrete class
            // has to match eType.
            switch (node.eType) {
                case EType.Combo:
                    syvelinIGui3dEveRowDropDownProController combo = null;
                    #region Combo
                    try {
                        combo = msFactory.CreateDropDown(node.name);
                        // ignoreOptions is set on almost every row type; the remote-control and
                        // IP-camera rows do not set it.
                        combo.baseItemRow.ignoreOptions = true;

                        Combo tmpComboNode = node as Combo;

                        // Outside map style the row takes colour A or B from rowBkgColorA and
                        // flips it, so consecutive rows alternate. Map style uses colour B and
                        // resets the flag to true, so the next non-map row starts at A. For
                        // example, map, non-map, non-map gives B, A, B. The final block of this
                        // method then overwrites this colour.
                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                combo.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                combo.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            combo.baseItemRow.isMapStyle = false;
                        } else {
                            combo.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            combo.baseItemRow.isMapStyle = true;
                            // In this case withoutBackground follows the node's disableCircle only
                            // when the scene uses map style.
                            combo.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        combo.text.text = node.name;
                        // Update is called after the label text is assigned, so the text mesh
                        // shows the node name.
                        combo.text.Update();

                        rowToAdd = combo;

                        // The combo controller is the only child controller here that receives the
                        // scene controller, plus a trailing true. It is added to mvcList so Clean
                        // can destroy it later.
                        comboMVController tmpComboMVController = new comboMVController(tmpComboNode, _eve, combo, m_resources, _msSceneController, true);
                        mvcList.Add(tmpComboMVController);
                    } catch (Exception e) {
                        if (combo != null) {
                            GameObject.Destroy(combo.item.gameObject);
                            combo = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Combo]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.InfoColor:
                    syvelinIGui3dEveRowInfoColorProController infoColor = null;
                    #region InfoColor
                    try {
                        // Info-colour rows read only icons[0], so a node without icons throws and
                        // falls back to the error row.
                        infoColor = msFactory.CreateInfoColor(node.name);

                        InfoColor tmpInfoColorNode = node as InfoColor;

                        infoColor.baseItemRow.ignoreOptions = true;
                        IconModel infoIcon = new IconModel();
                        Texture2D infoIconBk = m_resources.GetTexture2D(tmpInfoColorNode.icons[0].srcId);
                        // The same texture, size and offset serve both the normal and selected
                        // states. With colours enabled both tints equal the icon colour; otherwise
                        // the normal tint is white and the selected tint is the skin's selection
                        // colour.
                        Texture2D infoIconSelected = m_resources.GetTexture2D(tmpInfoColorNode.icons[0].srcId);
                        Vector3 infoIconColorSize = new Vector3(tmpInfoColorNode.icons[0].textureTransform.size[0], tmpInfoColorNode.icons[0].textureTransform.size[1]);
                        Vector3 infoIconColorOffset = new Vector3(tmpInfoColorNode.icons[0].textureTransform.offset[0], tmpInfoColorNode.icons[0].textureTransform.offset[1]);
                        Vector3 infoIconSelectedSize = new Vector3(tmpInfoColorNode.icons[0].textureTransform.size[0], tmpInfoColorNode.icons[0].textureTransform.size[1]);
                        Vector3 infoIconSelectedOffset = new Vector3(tmpInfoColorNode.icons[0].textureTransform.offset[0], tmpInfoColorNode.icons[0].textureTransform.offset[1]);
                        Color32 infoIconColor = Color.white;
                        Color32 infoIconColor2 = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmpInfoColorNode.icons[0].enableColors) {
                            infoIconColor = new Color32(tmpInfoColorNode.icons[0].color.r, tmpInfoColorNode.icons[0].color.g, tmpInfoColorNode.icons[0].color.b, tmpInfoColorNode.icons[0].color.a);
                            infoIconColor2 = new Color32(tmpInfoColorNode.icons[0].color.r, tmpInfoColorNode.icons[0].color.g, tmpInfoColorNode.icons[0].color.b, tmpInfoColorNode.icons[0].color.a);
                        }
                        // The trailing empty text, two false flags and -1 are the same IconModel
                        // defaults used by every icon built in this method.
                        infoIcon.Init(infoIconBk, infoIconColorSize, infoIconColorOffset, infoIconColor, infoIconSelected, infoIconSelectedSize, infoIconSelectedOffset, infoIconColor2, string.Empty, false, false, -1f);
                        infoColor.SetIcon(infoIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                infoColor.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                infoColor.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            infoColor.baseItemRow.isMapStyle = false;
                            // Unlike Combo, this case sets withoutBackground from disableCircle in
                            // the non-map branch and not in the map branch.
                            infoColor.baseItemRow.withoutBackground = node.disableCircle;
                        } else {
                            infoColor.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            infoColor.baseItemRow.isMapStyle = true;
                        }
                        infoColor.text.text = node.name;
                        infoColor.text.Update();

                        rowToAdd = infoColor;

                        // Info-colour, info-text, info, lock and several other child controllers
                        // get null as their final argument, where the combo controller gets
                        // _msSceneController.
                        infoColorMVController tmpInfoColorMVController = new infoColorMVController(tmpInfoColorNode, _eve, infoColor, null);
                        mvcList.Add(tmpInfoColorMVController);
                    } catch (Exception e) {
                        if (infoColor != null) {
                            GameObject.Destroy(infoColor.item.gameObject);
                            infoColor = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoColor]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.InfoText:
                    syvelinIGui3dEveRowInfoColorTextProController infoText = null;
                    #region InfoText
                    try {
                        // Info-text rows get no icon; they have only a background, a style and the
                        // node name.
                        infoText = msFactory.CreateInfoColorText(node.name);

                        InfoText tmpInfoTextNode = node as InfoText;

                        infoText.baseItemRow.ignoreOptions = true;
                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                infoText.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                infoText.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            infoText.baseItemRow.isMapStyle = false;
                        } else {
                            infoText.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            infoText.baseItemRow.isMapStyle = true;
                            infoText.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        infoText.text.text = node.name;
                        infoText.text.Update();

                        rowToAdd = infoText;

                        infoTextMVController tmpInfoTextMVController = new infoTextMVController(tmpInfoTextNode, _eve, infoText, null);
                        mvcList.Add(tmpInfoTextMVController);
                    } catch (Exception e) {
                        if (infoText != null) {
                            GameObject.Destroy(infoText.item.gameObject);
                            infoText = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoText]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Info:
                    syvelinIGui3dEveRowInfoProController infoRow = null;
                    #region Info
                    try {
                        // Plain info rows are set up like info-text rows: no icon, with
                        // withoutBackground applied only in map style.
                        infoRow = msFactory.CreateInfo(node.name);

                        Info tmpInfoNode = node as Info;

                        infoRow.baseItemRow.ignoreOptions = true;
                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                infoRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                infoRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            infoRow.baseItemRow.isMapStyle = false;
                        } else {
                            infoRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            infoRow.baseItemRow.isMapStyle = true;
                            infoRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        infoRow.text.text = node.name;
                        infoRow.text.Update();

                        rowToAdd = infoRow;

                        infoMVController tmpInfoMVController = new infoMVController(tmpInfoNode, _eve, infoRow, null);
                        mvcList.Add(tmpInfoMVController);
                    } catch (Exception e) {
                        if (infoRow != null) {
                            GameObject.Destroy(infoRow.item.gameObject);
                            infoRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Info]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Lock:
                    syvelinIGui3dEveRowLockProController lockRow = null;
                    #region Lock
                    try {
                        // Lock rows read icons[0] and icons[1], so the node needs at least two
                        // icons. The first is the background state and the second the selected
                        // state.
                        lockRow = msFactory.CreateLock(node.name);

                        Lock tmpLockNode = node as Lock;

                        lockRow.baseItemRow.ignoreOptions = true;
                        IconModel lockIcon = new IconModel();
                        // Each (node as Lock) refers to the same object as tmpLockNode, so these
                        // reads and the node passed to lockMVController are the same instance.
                        Texture2D lockIconBk = m_resources.GetTexture2D((node as Lock).icons[0].srcId);
                        Texture2D lockIconSelected = m_resources.GetTexture2D((node as Lock).icons[1].srcId);
                        Vector3 lockIconBkSize = new Vector3((node as Lock).icons[0].textureTransform.size[0], (node as Lock).icons[0].textureTransform.size[1]);
                        Vector3 lockIconBkOffset = new Vector3((node as Lock).icons[0].textureTransform.offset[0], (node as Lock).icons[0].textureTransform.offset[1]);
                        Vector3 lockIconSelectedSize = new Vector3((node as Lock).icons[1].textureTransform.size[0], (node as Lock).icons[1].textureTransform.size[1]);
                        Vector3 lockIconSelectedOffset = new Vector3((node as Lock).icons[1].textureTransform.offset[0], (node as Lock).icons[1].textureTransform.offset[1]);
                        Color32 lockIconBkColor = Color.white;
                        // The selected tint defaults to the skin's selection colour and changes
                        // only when icon 1 has colours enabled. The background tint defaults to
                        // white.
                        Color32 lockIconSelectedColor = syvelin.Unity.Gui.System.skin.selectionColor;
                        if ((node as Lock).icons[0].enableColors) {
                            lockIconBkColor = new Color32((node as Lock).icons[0].color.r, (node as Lock).icons[0].color.g, (node as Lock).icons[0].color.b, (node as Lock).icons[0].color.a);
                        }
                        if ((node as Lock).icons[1].enableColors) {
                            lockIconSelectedColor = new Color32((node as Lock).icons[1].color.r, (node as Lock).icons[1].color.g, (node as Lock).icons[1].color.b, (node as Lock).icons[1].color.a);
                        }
                        lockIcon.Init(lockIconBk, lockIconBkSize, lockIconBkOffset, lockIconBkColor, lockIconSelected, lockIconSelectedSize, lockIconSelectedOffset, lockIconSelectedColor, string.Empty, false, false, -1f);


                        lockRow.SetIcon(lockIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                lockRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                lockRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            lockRow.baseItemRow.isMapStyle = false;
                        } else {
                            lockRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            lockRow.baseItemRow.isMapStyle = true;
                            lockRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        lockRow.text.Update();

                        rowToAdd = lockRow;

                        lockMVController tmpLockMVController = new lockMVController(tmpLockNode, _eve, lockRow, null);
                        mvcList.Add(tmpLockMVController);
                    } catch (Exception e) {
                        if (lockRow != null) {
                            GameObject.Destroy(lockRow.item.gameObject);
                            lockRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Lock]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Pulse:
                    syvelinIGui3dEveRowPulseProController pulse = null;
                    #region Pulse
                    try {
                        // Pulse rows follow the Lock layout: icon 0 for the normal state, icon 1
                        // for the selected state, and each tint is taken from its own icon only
                        // when that icon enables colours.
                        pulse = msFactory.CreatePulse(node.name);
                        pulse.baseItemRow.ignoreOptions = true;

                        Pulse tmpPulseNode = node as Pulse;

                        IconModel pulseIcon = new IconModel();
                        Texture2D pulseIconBk = m_resources.GetTexture2D(tmpPulseNode.icons[0].srcId);
                        Texture2D pulseIconSelected = m_resources.GetTexture2D(tmpPulseNode.icons[1].srcId);
                        Vector3 pulseIconBkSize = new Vector3(tmpPulseNode.icons[0].textureTransform.size[0], tmpPulseNode.icons[0].textureTransform.size[1]);
                        Vector3 pulseIconBkOffset = new Vector3(tmpPulseNode.icons[0].textureTransform.offset[0], tmpPulseNode.icons[0].textureTransform.offset[1]);
                        Vector3 pulseIconSelectedSize = new Vector3(tmpPulseNode.icons[1].textureTransform.size[0], tmpPulseNode.icons[1].textureTransform.size[1]);
                        Vector3 pulseIconSelectedOffset = new Vector3(tmpPulseNode.icons[1].textureTransform.offset[0], tmpPulseNode.icons[1].textureTransform.offset[1]);
                        Color32 pulseIconBkColor = Color.white;
                        Color32 pulseIconSelectedColor = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmpPulseNode.icons[0].enableColors) {
                            pulseIconBkColor = new Color32(tmpPulseNode.icons[0].color.r, tmpPulseNode.icons[0].color.g, tmpPulseNode.icons[0].color.b, tmpPulseNode.icons[0].color.a);
                        }
                        if (tmpPulseNode.icons[1].enableColors) {
                            pulseIconSelectedColor = new Color32(tmpPulseNode.icons[1].color.r, tmpPulseNode.icons[1].color.g, tmpPulseNode.icons[1].color.b, tmpPulseNode.icons[1].color.a);
                        }

                        pulseIcon.Init(pulseIconBk, pulseIconBkSize, pulseIconBkOffset, pulseIconBkColor, pulseIconSelected, pulseIconSelectedSize, pulseIconSelectedOffset, pulseIconSelectedColor, string.Empty, false, false, -1f);

                        pulse.SetIcon(pulseIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                pulse.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                pulse.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            pulse.baseItemRow.isMapStyle = false;
                        } else {
                            pulse.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            pulse.baseItemRow.isMapStyle = true;
                            pulse.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        pulse.text.text = node.name;
                        pulse.text.Update();

                        rowToAdd = pulse;

                        pulseMVController tmpPulseMVController = new pulseMVController(tmpPulseNode, _eve, pulse, null);
                        mvcList.Add(tmpPulseMVController);
                    } catch (Exception e) {
                        if (pulse != null) {
                            GameObject.Destroy(pulse.item.gameObject);
                            pulse = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Pulse]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Scenario:
                    syvelinIGui3dEveRowScenarioProController scenario = null;
                    #region Scenario
                    try {
                        // Scenario rows use one icon for both states, like InfoColor. Its
                        // controller takes two trailing null arguments.
                        scenario = msFactory.CreateScenario(node.name);
                        scenario.baseItemRow.ignoreOptions = true;

                        Scenario tmpScenarioNode = node as Scenario;

                        IconModel scenarioIcon = new IconModel();
                        Texture2D scenarioIconBk = m_resources.GetTexture2D(tmpScenarioNode.icons[0].srcId);
                        Texture2D scenarioIconSelected = m_resources.GetTexture2D(tmpScenarioNode.icons[0].srcId);
                        Vector3 scenarioIconColorSize = new Vector3(tmpScenarioNode.icons[0].textureTransform.size[0], tmpScenarioNode.icons[0].textureTransform.size[1]);
                        Vector3 scenarioIconColorOffset = new Vector3(tmpScenarioNode.icons[0].textureTransform.offset[0], tmpScenarioNode.icons[0].textureTransform.offset[1]);
                        Vector3 scenarioIconSelectedSize = new Vector3(tmpScenarioNode.icons[0].textureTransform.size[0], tmpScenarioNode.icons[0].textureTransform.size[1]);
                        Vector3 scenarioIconSelectedOffset = new Vector3(tmpScenarioNode.icons[0].textureTransform.offset[0], tmpScenarioNode.icons[0].textureTransform.offset[1]);
                        Color32 scenarioIconColor = Color.white;
                        Color32 scenarioIconColor2 = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmpScenarioNode.icons[0].enableColors) {
                            scenarioIconColor = new Color32(tmpScenarioNode.icons[0].color.r, tmpScenarioNode.icons[0].color.g, tmpScenarioNode.icons[0].color.b, tmpScenarioNode.icons[0].color.a);
                            scenarioIconColor2 = new Color32(tmpScenarioNode.icons[0].color.r, tmpScenarioNode.icons[0].color.g, tmpScenarioNode.icons[0].color.b, tmpScenarioNode.icons[0].color.a);
                        }
                        scenarioIcon.Init(scenarioIconBk, scenarioIconColorSize, scenarioIconColorOffset, scenarioIconColor, scenarioIconSelected, scenarioIconSelectedSize, scenarioIconSelectedOffset, scenarioIconColor2, string.Empty, false, false, -1f);
                        scenario.SetIcon(scenarioIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                scenario.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                scenario.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            scenario.baseItemRow.isMapStyle = false;
                        } else {
                            scenario.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            scenario.baseItemRow.isMapStyle = true;
                            scenario.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        scenario.text.text = node.name;
                        scenario.text.Update();

                        rowToAdd = scenario;

                        scenarioMVController tmpScenreioMVController = new scenarioMVController(tmpScenarioNode, _eve, scenario, null, null);
                        mvcList.Add(tmpScenreioMVController);
                    } catch (Exception e) {
                        if (scenario != null) {
                            GameObject.Destroy(scenario.item.gameObject);
                            scenario = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Scenario]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Seeker:
                    syvelinIGui3dEveRowSeekerProController seeker = null;
                    #region Seeker
                    try {
                        // Seeker rows need two icons: icon 0 builds the up model and icon 1 the
                        // down model. Each model uses its own texture for both normal and selected
                        // states.
                        seeker = msFactory.CreateSeeker(node.name);
                        seeker.baseItemRow.ignoreOptions = true;

                        Seeker tmpSeekerNode = node as Seeker;

                        IconModel seekerUp = new IconModel();
                        Texture2D seekerUpIcon = m_resources.GetTexture2D(tmpSeekerNode.icons[0].srcId);
                        Texture2D seekerUpIconSelected = m_resources.GetTexture2D(tmpSeekerNode.icons[0].srcId);
                        Vector3 seekerUpSize = new Vector3(tmpSeekerNode.icons[0].textureTransform.size[0], tmpSeekerNode.icons[0].textureTransform.size[1]);
                        Vector3 seekerUpOffset = new Vector3(tmpSeekerNode.icons[0].textureTransform.offset[0], tmpSeekerNode.icons[0].textureTransform.offset[1]);
                        Vector3 seekerUpSelectedSize = new Vector3(tmpSeekerNode.icons[0].textureTransform.size[0], tmpSeekerNode.icons[0].textureTransform.size[1]);
                        Vector3 seekerUpSelectedOffset = new Vector3(tmpSeekerNode.icons[0].textureTransform.offset[0], tmpSeekerNode.icons[0].textureTransform.offset[1]);
                        Color32 seekerUpColor = Color.white;
                        Color32 seekerUpColor2 = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmpSeekerNode.icons[0].enableColors) {
                            seekerUpColor = new Color32(tmpSeekerNode.icons[0].color.r, tmpSeekerNode.icons[0].color.g, tmpSeekerNode.icons[0].color.b, tmpSeekerNode.icons[0].color.a);
                            seekerUpColor2 = new Color32(tmpSeekerNode.icons[0].color.r, tmpSeekerNode.icons[0].color.g, tmpSeekerNode.icons[0].color.b, tmpSeekerNode.icons[0].color.a);
                        }
                        seekerUp.Init(seekerUpIcon, seekerUpSize, seekerUpOffset, seekerUpColor, seekerUpIconSelected, seekerUpSelectedSize, seekerUpSelectedOffset, seekerUpColor2, string.Empty, false, false, -1f);

                        IconModel seekerDown = new IconModel();
                        Texture2D seekerDownIcon = m_resources.GetTexture2D(tmpSeekerNode.icons[1].srcId);
                        Texture2D seekerDownIconSelected = m_resources.GetTexture2D(tmpSeekerNode.icons[1].srcId);
                        Vector3 seekerDownSize = new Vector3(tmpSeekerNode.icons[1].textureTransform.size[0], tmpSeekerNode.icons[1].textureTransform.size[1]);
                        Vector3 seekerDownOffset = new Vector3(tmpSeekerNode.icons[1].textureTransform.offset[0], tmpSeekerNode.icons[1].textureTransform.offset[1]);
                        Vector3 seekerDownSelectedSize = new Vector3(tmpSeekerNode.icons[1].textureTransform.size[0], tmpSeekerNode.icons[1].textureTransform.size[1]);
                        Vector3 seekerDownSelectedOffset = new Vector3(tmpSeekerNode.icons[1].textureTransform.offset[0], tmpSeekerNode.icons[1].textureTransform.offset[1]);
                        // The two colour variables are reused for the down icon. Resetting them to
                        // white and the selection colour first keeps icon 0's colours from
                        // carrying over when icon 1 has colours disabled.
                        seekerUpColor = Color.white;
                        seekerUpColor2 = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmpSeekerNode.icons[1].enableColors) {
                            seekerUpColor = new Color32(tmpSeekerNode.icons[1].color.r, tmpSeekerNode.icons[1].color.g, tmpSeekerNode.icons[1].color.b, tmpSeekerNode.icons[1].color.a);
                            seekerUpColor2 = new Color32(tmpSeekerNode.icons[1].color.r, tmpSeekerNode.icons[1].color.g, tmpSeekerNode.icons[1].color.b, tmpSeekerNode.icons[1].color.a);
                        }
                        seekerDown.Init(seekerDownIcon, seekerDownSize, seekerDownOffset, seekerUpColor, seekerDownIconSelected, seekerDownSelectedSize, seekerDownSelectedOffset, seekerUpColor2, string.Empty, false, false, -1f);

                        // Up and down models are set together in one call, up first.
                        seeker.SetIcon(seekerUp, seekerDown);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                seeker.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                seeker.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            seeker.baseItemRow.isMapStyle = false;
                        } else {
                            seeker.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            seeker.baseItemRow.isMapStyle = true;
                            seeker.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        seeker.text.text = node.name;
                        seeker.text.Update();

                        rowToAdd = seeker;

                        seekerMVController tmpSeekerMVController = new seekerMVController(tmpSeekerNode, _eve, seeker, null);
                        mvcList.Add(tmpSeekerMVController);
                    } catch (Exception e) {
                        if (seeker != null) {
                            GameObject.Destroy(seeker.item.gameObject);
                            seeker = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Seeker]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Shutter:
                    syvelinIGui3dEveRowShutterProController shutterRow = null;
                    #region Shutter
                    try {
                        // Shutter icons are placed by index: 0 becomes the left model, 1 the stop
                        // model and 2 the right model. Indexes from 3 on are skipped, and with
                        // fewer than three icons the missing models stay null when SetIcons is
                        // called.
                        shutterRow = msFactory.CreateShutter(node.name);
                        shutterRow.baseItemRow.ignoreOptions = true;

                        IconModel shutterLeft = null;
                        IconModel shutterStop = null;
                        IconModel shutterRight = null;

                        Shutter tmpShutterNode = node as Shutter;

                        #region Build Icons
                        List<Icon> shutterIcon = tmpShutterNode.icons;
                        for (int i = 0; i < shutterIcon.Count; i++) {
                            if (i == 0) {
                                shutterLeft = new IconModel();
                                if(shutterIcon[i].enableColors) {
                                    // The selected texture is looked up under the icon's srcId
                                    // with "_selected" appended. The normal tint is white in both
                                    // branches. The selected tint is the icon colour when colours
                                    // are enabled, otherwise the skin's eveSelectionColor, which
                                    // is a different skin field from the selectionColor used by
                                    // other cases.
                                    shutterLeft.Init(m_resources.GetTexture2D(shutterIcon[i].srcId), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(shutterIcon[i].srcId + "_selected"), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), new Color32(shutterIcon[i].color.r, shutterIcon[i].color.g, shutterIcon[i].color.b, shutterIcon[i].color.a), string.Empty, false, false, -1f);
                                } else {
                                    shutterLeft.Init(m_resources.GetTexture2D(shutterIcon[i].srcId), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(shutterIcon[i].srcId + "_selected"), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor, string.Empty, false, false, -1f);
                                }
                                
                            } else if (i == 2) {
                                shutterRight = new IconModel();
                                if(shutterIcon[i].enableColors) {
                                    shutterRight.Init(m_resources.GetTexture2D(shutterIcon[i].srcId), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(shutterIcon[i].srcId + "_selected"), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), new Color32(shutterIcon[i].color.r, shutterIcon[i].color.g, shutterIcon[i].color.b, shutterIcon[i].color.a), string.Empty, false, false, -1f);
                                } else {
                                    shutterRight.Init(m_resources.GetTexture2D(shutterIcon[i].srcId), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(shutterIcon[i].srcId + "_selected"), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor, string.Empty, false, false, -1f);
                                }
                            } else if (i == 1) {
                                shutterStop = new IconModel();
                                if(shutterIcon[i].enableColors) {
                                    shutterStop.Init(m_resources.GetTexture2D(shutterIcon[i].srcId), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(shutterIcon[i].srcId + "_selected"), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), new Color32(shutterIcon[i].color.r, shutterIcon[i].color.g, shutterIcon[i].color.b, shutterIcon[i].color.a), string.Empty, false, false, -1f);
                                } else {
                                    shutterStop.Init(m_resources.GetTexture2D(shutterIcon[i].srcId), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(shutterIcon[i].srcId + "_selected"), new Vector3(shutterIcon[i].textureTransform.size[0], shutterIcon[i].textureTransform.size[1]), new Vector3(shutterIcon[i].textureTransform.offset[0], shutterIcon[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor, string.Empty, false, false, -1f);
                                }
                            }
                        }

                        // The shutter value picks the initial state: Stop shows the centre, Close
                        // the left and Open the right. Any other value skips SetIcons, and the row
                        // keeps whatever icons the factory gave it.
                        if ((node as Shutter).value == EShutterValue.Stop) {
                            shutterRow.SetIcons(shutterLeft, shutterStop, shutterRight, EShutterState.center);
                        } else if ((node as Shutter).value == EShutterValue.Close) {
                            shutterRow.SetIcons(shutterLeft, shutterStop, shutterRight, EShutterState.left);
                        } else if ((node as Shutter).value == EShutterValue.Open) {
                            shutterRow.SetIcons(shutterLeft, shutterStop, shutterRight, EShutterState.right);
                        }
                        #endregion

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                shutterRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                shutterRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            shutterRow.baseItemRow.isMapStyle = false;
                        } else {
                            shutterRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            shutterRow.baseItemRow.isMapStyle = true;
                            shutterRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        shutterRow.text.text = node.name;
                        shutterRow.text.Update();

                        rowToAdd = shutterRow;

                        shutterMVController tmpShutterMVController = new shutterMVController(tmpShutterNode, _eve, shutterRow, null);
                        mvcList.Add(tmpShutterMVController);
                    } catch (Exception e) {
                        if (shutterRow != null) {
                            GameObject.Destroy(shutterRow.item.gameObject);
                            shutterRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Shutter]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Slider:
                    syvelinIGui3dEveRowSliderProController slider = null;
                    #region Slider
                    try {
                        // Slider rows have no icons; their controller also gets the resource
                        // manager, presumably to look up textures itself.
                        slider = msFactory.CreateSlider(node.name);

                        Slider tmpSliderNode = node as Slider;

                        slider.baseItemRow.ignoreOptions = true;
                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                slider.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                slider.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            slider.baseItemRow.isMapStyle = false;
                        } else {
                            slider.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            slider.baseItemRow.isMapStyle = true;
                            slider.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        slider.text.text = node.name;
                        slider.text.Update();

                        rowToAdd = slider;

                        sliderMVController tmpSliderMVController = new sliderMVController(tmpSliderNode, _eve, slider, _m_resources, null);
                        mvcList.Add(tmpSliderMVController);
                    } catch (Exception e) {
                        if (slider != null) {
                            GameObject.Destroy(slider.item.gameObject);
                            slider = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Slider]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Switch:
                    syvelinIGui3dEveRowSwitchProController toggle = null;
                    #region Switch
                    try {
                        // Switch rows need two icons: icon 0 is the on state and icon 1 the off
                        // state. The off tint defaults to the skin's selection colour.
                        toggle = msFactory.CreateSwitch(node.name);
                        toggle.baseItemRow.ignoreOptions = true;

                        Switch tmpSwitchNode = node as Switch;
                        
                        IconModel switchOn = new IconModel();
                        IconModel switchOff = new IconModel();
                        Texture2D switchOnIconTexture = m_resources.GetTexture2D((node as Switch).icons[0].srcId);
                        Texture2D switchOffIconTexture = m_resources.GetTexture2D((node as Switch).icons[1].srcId);
                        Vector3 switchOnIconSize = new Vector3((node as Switch).icons[0].textureTransform.size[0], (node as Switch).icons[0].textureTransform.size[1]);
                        Vector3 switchOnIconOffset = new Vector3((node as Switch).icons[0].textureTransform.offset[0], (node as Switch).icons[0].textureTransform.offset[1]);
                        Vector3 switchOffIconSize = new Vector3((node as Switch).icons[1].textureTransform.size[0], (node as Switch).icons[1].textureTransform.size[1]);
                        Vector3 switchOffIconOffset = new Vector3((node as Switch).icons[1].textureTransform.offset[0], (node as Switch).icons[1].textureTransform.offset[1]);
                        Color32 switchOnIconColor = Color.white;
                        Color32 switchOffIconColor = syvelin.Unity.Gui.System.skin.selectionColor;
                        if((node as Switch).icons[0].enableColors) {
                            switchOnIconColor = new Color32((node as Switch).icons[0].color.r, (node as Switch).icons[0].color.g, (node as Switch).icons[0].color.b, (node as Switch).icons[0].color.a);
                        }
                        if((node as Switch).icons[1].enableColors) {
                            switchOffIconColor = new Color32((node as Switch).icons[1].color.r, (node as Switch).icons[1].color.g, (node as Switch).icons[1].color.b, (node as Switch).icons[1].color.a);
                        }
                        // Neither switch model has a selected texture. The selected slot gets
                        // null, a unit size, zero offset and a clear colour, and the two models
                        // are passed on/off in that order.
                        switchOn.Init(switchOnIconTexture, switchOnIconSize, switchOnIconOffset, switchOnIconColor, null, Vector3.one, Vector3.zero, Color.clear, string.Empty, false, false, -1f);
                        switchOff.Init(switchOffIconTexture, switchOffIconSize, switchOffIconOffset, switchOffIconColor, null, Vector3.one, Vector3.zero, Color.clear, string.Empty, false, false, -1f);
                        toggle.SetIcon(switchOn, switchOff);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                toggle.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                toggle.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            toggle.baseItemRow.isMapStyle = false;
                        } else {
                            toggle.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            toggle.baseItemRow.isMapStyle = true;
                            toggle.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        toggle.text.text = node.name;
                        toggle.text.Update();

                        rowToAdd = toggle;

                        switchMVController tmpSwitchMVController = new switchMVController(tmpSwitchNode, _eve, toggle, null);
                        mvcList.Add(tmpSwitchMVController);
                    } catch (Exception e) {
                        if (toggle != null) {
                            GameObject.Destroy(toggle.item.gameObject);
                            toggle = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Switch]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.RemoteControl:
                    syvelinIGui3dEveRowRemoteControlProController remoteControlRow = null;
                    #region RC
                    try {
                        // Remote-control rows are created without setting ignoreOptions and
                        // without building any icon here. The node's first icon reaches the
                        // controller as tmpIcon, together with the model.
                        remoteControlRow = msFactory.CreateRemoteControlRow( node.name);
                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                remoteControlRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                remoteControlRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            remoteControlRow.baseItemRow.isMapStyle = false;
                        } else {
                            remoteControlRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            remoteControlRow.baseItemRow.isMapStyle = true;
                            remoteControlRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        // A submenu arrow is shown when the node has at least one child; with no
                        // children the factory default is left unchanged.
                        if (node.children.Count > 0) {
                            remoteControlRow.isArrowSubMenuVisible = true;
                        }
                        rowToAdd = remoteControlRow;
                        RemoteControl tmpRCNode = node as RemoteControl;
                        // The label is set from the cast node, which is the same object as node.
                        // Update is not called on the text in this case.
                        remoteControlRow.text.text = tmpRCNode.name;
                        remoteControlMVController tmpRCMVController = new remoteControlMVController(tmpRCNode, _eve, remoteControlRow, m_resources, tmpIcon, _eve_model, null);
                        mvcList.Add(tmpRCMVController);
                    } catch (Exception e) {
                        if (remoteControlRow != null) {
                            GameObject.Destroy(remoteControlRow.item.gameObject);
                            remoteControlRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [RemoteControl]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.RemoteScenario:
                    syvelinIGui3dEveRowRemoteScenarioProController remoteScenarioRow = null;
                    #region Remote Scenario
                    try {
                        remoteScenarioRow = msFactory.CreateRemoteScenario(node.name);
                        remoteScenarioRow.baseItemRow.ignoreOptions = true;

                        RemoteScenario tmpRemoteScenarioNode = node as RemoteScenario;

                        IconModel remoteScenarioIcon = new IconModel();
                        // Remote-scenario rows use one icon with no selected state: null texture,
                        // zero size and offset, and a fully transparent colour.
                        Texture2D remoteScenarioIconText = m_resources.GetTexture2D(tmpRemoteScenarioNode.icons[0].srcId);
                        Vector3 remoteScenarioIconColorSize = new Vector3(tmpRemoteScenarioNode.icons[0].textureTransform.size[0], tmpRemoteScenarioNode.icons[0].textureTransform.size[1]);
                        Vector3 remoteScenarioIconColorOffset = new Vector3(tmpRemoteScenarioNode.icons[0].textureTransform.offset[0], tmpRemoteScenarioNode.icons[0].textureTransform.offset[1]);
                        Color32 remoteScenarioIconColor = Color.white;

                        if (tmpRemoteScenarioNode.icons[0].enableColors) {
                            remoteScenarioIconColor = new Color32(tmpRemoteScenarioNode.icons[0].color.r, tmpRemoteScenarioNode.icons[0].color.g, tmpRemoteScenarioNode.icons[0].color.b, tmpRemoteScenarioNode.icons[0].color.a);
                        }
                        remoteScenarioIcon.Init(remoteScenarioIconText, remoteScenarioIconColorSize, remoteScenarioIconColorOffset, remoteScenarioIconColor, null, Vector2.zero, Vector2.zero, new Color(0f, 0f, 0f, 0f), string.Empty, false, false, -1f);
                        remoteScenarioRow.SetIcon(remoteScenarioIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                remoteScenarioRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                remoteScenarioRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            remoteScenarioRow.baseItemRow.isMapStyle = false;
                        } else {
                            remoteScenarioRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            remoteScenarioRow.baseItemRow.isMapStyle = false;
                            remoteScenarioRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        remoteScenarioRow.text.text = node.name;
                        remoteScenarioRow.text.Update();

                        rowToAdd = remoteScenarioRow;

                        remoteScenarioMVController tmpRemoteScenarioMVController = new remoteScenarioMVController(tmpRemoteScenarioNode, _eve, remoteScenarioRow, null);
                        mvcList.Add(tmpRemoteScenarioMVController);
                    } catch (Exception e) {
                        if (remoteScenarioRow != null) {
                            GameObject.Destroy(remoteScenarioRow.item.gameObject);
                            remoteScenarioRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [RemoteScenario]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Browser:
                    syvelinIGui3dEveRowBrowserProController browserRow = null;
                    #region Browser
                    try {
                        browserRow = msFactory.CreateBrowser(node.name);
                        browserRow.baseItemRow.ignoreOptions = true;

                        Browser tmpBrowserNode = node as Browser;

                        IconModel browserIcon = new IconModel();
                        // Browser rows take one icon with no selected state, the same way as
                        // RemoteScenario.
                        Texture2D browserIconText = m_resources.GetTexture2D(tmpBrowserNode.icons[0].srcId);
                        Vector3 browserIconColorSize = new Vector3(tmpBrowserNode.icons[0].textureTransform.size[0], tmpBrowserNode.icons[0].textureTransform.size[1]);
                        Vector3 browserIconColorOffset = new Vector3(tmpBrowserNode.icons[0].textureTransform.offset[0], tmpBrowserNode.icons[0].textureTransform.offset[1]);
                        Color32 infoIconColor = Color.white;

                        if (tmpBrowserNode.icons[0].enableColors) {
                            infoIconColor = new Color32(tmpBrowserNode.icons[0].color.r, tmpBrowserNode.icons[0].color.g, tmpBrowserNode.icons[0].color.b, tmpBrowserNode.icons[0].color.a);
                        }
                        browserIcon.Init(browserIconText, browserIconColorSize, browserIconColorOffset, infoIconColor, null, Vector2.zero, Vector2.zero, Color.clear, string.Empty, false, false, -1f);
                        browserRow.SetIcon(browserIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                browserRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                browserRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            browserRow.baseItemRow.isMapStyle = false;
                        } else {
                            browserRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            browserRow.baseItemRow.isMapStyle = true;
                            browserRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        browserRow.text.text = node.name;
                        browserRow.text.Update();

                        rowToAdd = browserRow;

                        browserMVController tmpBrowserMVController = new browserMVController(tmpBrowserNode, _eve, browserRow, null);
                        mvcList.Add(tmpBrowserMVController);
                    } catch (Exception e) {
                        if (browserRow != null) {
                            GameObject.Destroy(browserRow.item.gameObject);
                            browserRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Browser]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Web:
                    syvelinIGui3dEveRowBrowserProController webRow = null;
                    #region Web
                    try {
                        // Web nodes reuse the browser row graphic. Only the controller differs,
                        // and it takes the WebPageManager from the model.
                        webRow = msFactory.CreateBrowser(node.name);
                        webRow.baseItemRow.ignoreOptions = true;

                        Web tmpWebNode = node as Web;

                        IconModel webIcon = new IconModel();
                        Texture2D webIconText = m_resources.GetTexture2D(tmpWebNode.icons[0].srcId);
                        Vector3 webIconColorSize = new Vector3(tmpWebNode.icons[0].textureTransform.size[0], tmpWebNode.icons[0].textureTransform.size[1]);
                        Vector3 webIconColorOffset = new Vector3(tmpWebNode.icons[0].textureTransform.offset[0], tmpWebNode.icons[0].textureTransform.offset[1]);
                        Color32 webIconColor = Color.white;

                        if (tmpWebNode.icons[0].enableColors) {
                            webIconColor = new Color32(tmpWebNode.icons[0].color.r, tmpWebNode.icons[0].color.g, tmpWebNode.icons[0].color.b, tmpWebNode.icons[0].color.a);
                        }
                        webIcon.Init(webIconText, webIconColorSize, webIconColorOffset, webIconColor, null, Vector2.zero, Vector2.zero, Color.clear, string.Empty, false, false, -1f);
                        webRow.SetIcon(webIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                webRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                webRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            webRow.baseItemRow.isMapStyle = false;
                        } else {
                            webRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            webRow.baseItemRow.isMapStyle = true;
                            webRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        webRow.text.text = node.name;
                        webRow.text.Update();

                        rowToAdd = webRow;

                        // In Unity, GetComponent returns null when the model has no
                        // WebPageManager, and that null would then be passed to the controller.
                        WebPageManager webPageManager = _eve_model.GetComponent<WebPageManager>();
                        webMVController tmpWebMVController = new webMVController(tmpWebNode, _eve, webRow, webPageManager, null);
                        mvcList.Add(tmpWebMVController);
                    } catch (Exception e) {
                        if (webRow != null) {
                            GameObject.Destroy(webRow.item.gameObject);
                            webRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Web]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Thermostat:
                    syvelinIGui3dEveRowTunerProController termostat = null;
                    #region Thermostat
                    try {
                        Thermostat tmpThermostatNode = node as Thermostat;

                        // A thermostat is shown as a tuner with the node's min, max and step, a
                        // fixed 1 as the digits argument and a Celsius suffix. It does not check
                        // the scene's map style: the background alternates and isMapStyle is
                        // false.
                        termostat = msFactory.CreateTuner(node.name, tmpThermostatNode.min, tmpThermostatNode.max, tmpThermostatNode.step, 1, "°C");
                        termostat.baseItemRow.ignoreOptions = true;

                        if (rowBkgColorA) {
                            termostat.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            termostat.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                        termostat.baseItemRow.isMapStyle = false;

                        termostat.text.text = node.name;
                        termostat.text.Update();
                        rowToAdd = termostat;

                        thermostatMVController tmpThermostatMVController = new thermostatMVController(tmpThermostatNode, _eve, termostat, null);
                        mvcList.Add(tmpThermostatMVController);
                    } catch (Exception e) {
                        if (termostat != null) {
                            GameObject.Destroy(termostat.item.gameObject);
                            termostat = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Thermostat]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Tuner:
                    syvelinIGui3dEveRowTunerProController tuner = null;
                    #region Tuner
                    try {
                        Tuner tmpTunerNode = node as Tuner;

                        // Tuner rows take min, max, step, digits and suffix from the node. The
                        // numeric pad depth is set to -1.0, and like Thermostat the row ignores
                        // map style.
                        tuner = msFactory.CreateTuner(node.name, tmpTunerNode.min, tmpTunerNode.max, tmpTunerNode.step, tmpTunerNode.digits, tmpTunerNode.suffix);
                        tuner.baseItemRow.ignoreOptions = true;
                        tuner.zHeigthNumericPad = -1.0f;

                        if (rowBkgColorA) {
                            tuner.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            tuner.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                        tuner.baseItemRow.isMapStyle = false;

                        tuner.text.text = node.name;
                        tuner.text.Update();
                        rowToAdd = tuner;

                        tunerMVController tmpTunerMVController = new tunerMVController(tmpTunerNode, _eve, tuner, null);
                        mvcList.Add(tmpTunerMVController);
                    } catch (Exception e) {
                        if (tuner != null) {
                            GameObject.Destroy(tuner.item.gameObject);
                            tuner = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Tuner]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.TimedThermostat:
                    syvelinIGui3dEveRowChronothermostatProController chronothermostatRow = null;
                    #region TimedThermostat
                    try {
                        // The timed thermostat reads icons 0 to 4, so the node needs at least five
                        // icons; fewer raise an exception and the error row is used instead. Icons
                        // 0 and 1 form the play/pause model, with 0 the paused state and 1 the
                        // play state.
                        chronothermostatRow = msFactory.CreateChronotermostatRow(node.name);
                        chronothermostatRow.baseItemRow.ignoreOptions = true;

                        TimedThermostat tmpTimedThermostat = node as TimedThermostat;

                        chronothermostatRow.text.text = tmpTimedThermostat.name;
                        IconModel playPause = new IconModel();
                        Texture2D pausedModeText = m_resources.GetTexture2D(tmpTimedThermostat.icons[0].srcId);
                        Texture2D playModeText = m_resources.GetTexture2D(tmpTimedThermostat.icons[1].srcId);
                        Vector3 pausedModeTextSize = new Vector3(tmpTimedThermostat.icons[0].textureTransform.size[0], tmpTimedThermostat.icons[0].textureTransform.size[1]);
                        Vector3 pausedModeTextOffset = new Vector3(tmpTimedThermostat.icons[0].textureTransform.offset[0], tmpTimedThermostat.icons[0].textureTransform.offset[1]);
                        Vector3 playModeTextSize = new Vector3(tmpTimedThermostat.icons[1].textureTransform.size[0], tmpTimedThermostat.icons[1].textureTransform.size[1]);
                        Vector3 playModeTextOffset = new Vector3(tmpTimedThermostat.icons[1].textureTransform.offset[0], tmpTimedThermostat.icons[1].textureTransform.offset[1]);
                        Color32 pausedModeTextColor = Color.white;
                        Color32 playModeTextColor = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmpTimedThermostat.icons[0].enableColors) {
                            pausedModeTextColor = new Color32(tmpTimedThermostat.icons[0].color.r, tmpTimedThermostat.icons[0].color.g, tmpTimedThermostat.icons[0].color.b, tmpTimedThermostat.icons[0].color.a);
                        }
                        if (tmpTimedThermostat.icons[1].enableColors) {
                            playModeTextColor = new Color32(tmpTimedThermostat.icons[1].color.r, tmpTimedThermostat.icons[1].color.g, tmpTimedThermostat.icons[1].color.b, tmpTimedThermostat.icons[1].color.a);
                        }

                        playPause.Init(pausedModeText, pausedModeTextSize, pausedModeTextOffset, pausedModeTextColor, playModeText, playModeTextSize, playModeTextOffset, playModeTextColor, string.Empty, false, false, -1f);

                        IconModel tempIcon = new IconModel();
                        Texture2D tempIconText = m_resources.GetTexture2D(tmpTimedThermostat.icons[2].srcId);
                        Vector3 tempIconSize = new Vector3(tmpTimedThermostat.icons[2].textureTransform.size[0], tmpTimedThermostat.icons[2].textureTransform.size[1]);
                        Vector3 tempIconOffset = new Vector3(tmpTimedThermostat.icons[2].textureTransform.offset[0], tmpTimedThermostat.icons[2].textureTransform.offset[1]);
                        Color32 tempIconColor = Color.white;
                        if (tmpTimedThermostat.icons[2].enableColors) {
                            tempIconColor = new Color32(tmpTimedThermostat.icons[2].color.r, tmpTimedThermostat.icons[2].color.g, tmpTimedThermostat.icons[2].color.b, tmpTimedThermostat.icons[2].color.a);
                        }
                        tempIcon.Init(tempIconText, tempIconSize, tempIconOffset, tempIconColor, null, Vector3.zero, Vector3.zero, Color.clear, string.Empty, false, false, -1f);

                        IconModel progIcon = new IconModel();
                        Texture2D progIconText = m_resources.GetTexture2D(tmpTimedThermostat.icons[3].srcId);
                        Vector3 progIconSize = new Vector3(tmpTimedThermostat.icons[3].textureTransform.size[0], tmpTimedThermostat.icons[3].textureTransform.size[1]);
                        Vector3 progIconOffset = new Vector3(tmpTimedThermostat.icons[3].textureTransform.offset[0], tmpTimedThermostat.icons[3].textureTransform.offset[1]);
                        Color32 progIconColor = Color.white;
                        if (tmpTimedThermostat.icons[3].enableColors) {
                            progIconColor = new Color32(tmpTimedThermostat.icons[3].color.r, tmpTimedThermostat.icons[3].color.g, tmpTimedThermostat.icons[3].color.b, tmpTimedThermostat.icons[3].color.a);
                        }
                        progIcon.Init(progIconText, progIconSize, progIconOffset, progIconColor, null, Vector3.zero, Vector3.zero, Color.clear, string.Empty, false, false, -1f);

                        IconModel useTimeIcon = new IconModel();
                        Texture2D useTimeIconText = m_resources.GetTexture2D(tmpTimedThermostat.icons[4].srcId);
                        Vector3 useTimeIconSize = new Vector3(tmpTimedThermostat.icons[4].textureTransform.size[0], tmpTimedThermostat.icons[4].textureTransform.size[1]);
                        Vector3 useTimeIconOffset = new Vector3(tmpTimedThermostat.icons[4].textureTransform.offset[0], tmpTimedThermostat.icons[4].textureTransform.offset[1]);
                        Color32 useTimeIconColor = Color.white;
                        if (tmpTimedThermostat.icons[4].enableColors) {
                            useTimeIconColor = new Color32(tmpTimedThermostat.icons[4].color.r, tmpTimedThermostat.icons[4].color.g, tmpTimedThermostat.icons[4].color.b, tmpTimedThermostat.icons[4].color.a);
                        }
                        useTimeIcon.Init(useTimeIconText, useTimeIconSize, useTimeIconOffset, useTimeIconColor, null, Vector3.zero, Vector3.zero, Color.clear, string.Empty, false, false, -1f);

                        // The play/pause model is set on the row and passed to the controller
                        // along with tmpIcon and a true flag.
                        chronothermostatRow.SetIcon(playPause);
                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                chronothermostatRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                chronothermostatRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            chronothermostatRow.baseItemRow.isMapStyle = false;
                        } else {
                            chronothermostatRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            chronothermostatRow.baseItemRow.isMapStyle = true;
                            chronothermostatRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        rowToAdd = chronothermostatRow;

                        chronothermostatMVController tmpChronothermostatMVController = new chronothermostatMVController(tmpTimedThermostat, _eve, chronothermostatRow, _m_resources, tmpIcon, playPause, true, null);
                        mvcList.Add(tmpChronothermostatMVController);
                    } catch (Exception e) {
                        if (chronothermostatRow != null) {
                            GameObject.Destroy(chronothermostatRow.item.gameObject);
                            chronothermostatRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [TimedThermostat]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.IPCamera:
                    syvelinIGui3dEveIPCameraProController camera = null;
                    #region IPCamera
                    try {
                        // The IP camera case sets no background, style or label here, and does not
                        // flip rowBkgColorA when it succeeds. The final block of this method still
                        // gives it a background texture and colour.
                        IPCamera tmpBBDDIPCamera = node as IPCamera;
                        camera = msFactory.CreateIPCamera(node.name);

                        ipCameraMVController tmpIPCameraMVController = new ipCameraMVController(tmpBBDDIPCamera, _eve, camera, m_resources, null);
                        mvcList.Add(tmpIPCameraMVController);
                        rowToAdd = camera;
                    } catch (Exception e) {
                        if (camera != null) {
                            GameObject.Destroy(camera.item.gameObject);
                            camera = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [IPCamera]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.RGBLight:
                    syvelinIGui3dEveRowRGBProController rgbRow = null;
                    #region RGB
                    try {
                        // RGB rows swap the order used by TimedThermostat: icon 0 is the play
                        // state and icon 1 the paused state. Their controller gets a false flag
                        // where the timed thermostat gets true.
                        rgbRow = msFactory.CreateRGBRow(node.name);
                        rgbRow.baseItemRow.ignoreOptions = true;

                        RGBLight tmpRGBLightNode = node as RGBLight;
                        IconModel playPause = new IconModel();
                        Texture2D playModeText = m_resources.GetTexture2D(tmpRGBLightNode.icons[0].srcId);
                        Texture2D pausedModeText = m_resources.GetTexture2D(tmpRGBLightNode.icons[1].srcId);
                        Vector3 playModeTextSize = new Vector3(tmpRGBLightNode.icons[0].textureTransform.size[0], tmpRGBLightNode.icons[0].textureTransform.size[1]);
                        Vector3 playModeTextOffset = new Vector3(tmpRGBLightNode.icons[0].textureTransform.offset[0], tmpRGBLightNode.icons[0].textureTransform.offset[1]);
                        Vector3 pausedModeTextSize = new Vector3(tmpRGBLightNode.icons[1].textureTransform.size[0], tmpRGBLightNode.icons[1].textureTransform.size[1]);
                        Vector3 pausedModeTextOffset = new Vector3(tmpRGBLightNode.icons[1].textureTransform.offset[0], tmpRGBLightNode.icons[1].textureTransform.offset[1]);
                        Color32 playModeTextColor = Color.white;
                        Color32 pausedModeTextColor = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmpRGBLightNode.icons[0].enableColors) {
                            playModeTextColor = new Color32(tmpRGBLightNode.icons[0].color.r, tmpRGBLightNode.icons[0].color.g, tmpRGBLightNode.icons[0].color.b, tmpRGBLightNode.icons[0].color.a);
                        }
                        if (tmpRGBLightNode.icons[1].enableColors) {
                            pausedModeTextColor = new Color32(tmpRGBLightNode.icons[1].color.r, tmpRGBLightNode.icons[1].color.g, tmpRGBLightNode.icons[1].color.b, tmpRGBLightNode.icons[1].color.a);
                        }
                        playPause.Init(playModeText, playModeTextSize, playModeTextOffset, playModeTextColor, pausedModeText, pausedModeTextSize, pausedModeTextOffset, pausedModeTextColor, string.Empty, false, false, -1f);

                        rgbRow.SetIcon(playPause);
                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                rgbRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                rgbRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            rgbRow.baseItemRow.isMapStyle = false;
                        } else {
                            rgbRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            rgbRow.baseItemRow.isMapStyle = true;
                            rgbRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        rowToAdd = rgbRow;

                        rgbLightMVController tmpRGBLightMVController = new rgbLightMVController(tmpRGBLightNode, _eve, rgbRow, _m_resources, tmpIcon, false, null);
                        mvcList.Add(tmpRGBLightMVController);
                    } catch (Exception e) {
                        if (rgbRow != null) {
                            GameObject.Destroy(rgbRow.item.gameObject);
                            rgbRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [RGBLight]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.Chart:
                    syvelinIGui3dEveRowChartProController chartRow = null;
                    #region Chart
                    try {
                        // Chart rows use one icon with no selected state. Their controller also
                        // takes the resource manager and two trailing nulls.
                        chartRow = msFactory.CreateChartRow(node.name);
                        chartRow.baseItemRow.ignoreOptions = true;

                        Chart tmpChartNode = node as Chart;

                        IconModel chartIcon = new IconModel();
                        Texture2D chartIconText = m_resources.GetTexture2D(tmpChartNode.icons[0].srcId);
                        Vector3 chartIconColorSize = new Vector3(tmpChartNode.icons[0].textureTransform.size[0], tmpChartNode.icons[0].textureTransform.size[1]);
                        Vector3 chartIconColorOffset = new Vector3(tmpChartNode.icons[0].textureTransform.offset[0], tmpChartNode.icons[0].textureTransform.offset[1]);
                        Color32 chartIconColor = Color.white;

                        if (tmpChartNode.icons[0].enableColors) {
                            chartIconColor = new Color32(tmpChartNode.icons[0].color.r, tmpChartNode.icons[0].color.g, tmpChartNode.icons[0].color.b, tmpChartNode.icons[0].color.a);
                        }
                        chartIcon.Init(chartIconText, chartIconColorSize, chartIconColorOffset, chartIconColor, null, Vector2.zero, Vector2.zero, Color.clear, string.Empty, false, false, -1f);
                        chartRow.SetIcon(chartIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                chartRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                chartRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            chartRow.baseItemRow.isMapStyle = false;
                        } else {
                            chartRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            chartRow.baseItemRow.isMapStyle = true;
                            chartRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        chartRow.text.text = node.name;
                        chartRow.text.Update();

                        rowToAdd = chartRow;

                        chartMVController tmpChartMVController = new chartMVController(tmpChartNode, _eve, chartRow, _m_resources, null, null);
                        mvcList.Add(tmpChartMVController);
                    } catch (Exception e) {
                        if (chartRow != null) {
                            GameObject.Destroy(chartRow.item.gameObject);
                            chartRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Chart]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
                case EType.WeekTimerCalendar:
                    syvelinIGui3dEveRowWeekTimerCalendarProController weekTimerCalendarRow = null;
                    #region WeekTimerCalendar
                    try {
                        // Week-timer calendar rows use one icon with no selected state, as Chart
                        // does.
                        weekTimerCalendarRow = msFactory.CreateWeekTimerCalendarRow(node.name);
                        weekTimerCalendarRow.baseItemRow.ignoreOptions = true;

                        WeekTimerCalendar tmpWeekTimerCalendarNode = node as WeekTimerCalendar;

                        IconModel weekTimerCalendarIcon = new IconModel();
                        Texture2D weekTimerCalendarIconText = m_resources.GetTexture2D(tmpWeekTimerCalendarNode.icons[0].srcId);
                        Vector3 weekTimerCalendarIconColorSize = new Vector3(tmpWeekTimerCalendarNode.icons[0].textureTransform.size[0], tmpWeekTimerCalendarNode.icons[0].textureTransform.size[1]);
                        Vector3 weekTimerCalendarIconColorOffset = new Vector3(tmpWeekTimerCalendarNode.icons[0].textureTransform.offset[0], tmpWeekTimerCalendarNode.icons[0].textureTransform.offset[1]);
                        Color32 weekTimerCalendarIconColor = Color.white;

                        if (tmpWeekTimerCalendarNode.icons[0].enableColors) {
                            weekTimerCalendarIconColor = new Color32(tmpWeekTimerCalendarNode.icons[0].color.r, tmpWeekTimerCalendarNode.icons[0].color.g, tmpWeekTimerCalendarNode.icons[0].color.b, tmpWeekTimerCalendarNode.icons[0].color.a);
                        }
                        weekTimerCalendarIcon.Init(weekTimerCalendarIconText, weekTimerCalendarIconColorSize, weekTimerCalendarIconColorOffset, weekTimerCalendarIconColor, null, Vector2.zero, Vector2.zero, Color.clear, string.Empty, false, false, -1f);
                        weekTimerCalendarRow.SetIcon(weekTimerCalendarIcon);

                        if (!node.scene.isGuiMapStyle) {
                            if (rowBkgColorA) {
                                weekTimerCalendarRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            } else {
                                weekTimerCalendarRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            weekTimerCalendarRow.baseItemRow.isMapStyle = false;
                        } else {
                            weekTimerCalendarRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            weekTimerCalendarRow.baseItemRow.isMapStyle = true;
                            weekTimerCalendarRow.baseItemRow.withoutBackground = node.disableCircle;
                        }
                        weekTimerCalendarRow.text.text = node.name;
                        weekTimerCalendarRow.text.Update();

                        rowToAdd = weekTimerCalendarRow;

                        weekTimerCalendarMVController tmpChartMVController = new weekTimerCalendarMVController(tmpWeekTimerCalendarNode, _eve, weekTimerCalendarRow, _m_resources, null);
                        mvcList.Add(tmpChartMVController);
                    } catch (Exception e) {
                        if (weekTimerCalendarRow != null) {
                            GameObject.Destroy(weekTimerCalendarRow.item.gameObject);
                            weekTimerCalendarRow = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [WeekTimerCalendar]: " + e.Message);
                        rowToAdd = msFactory.CreateErrorRow();
                        if (rowBkgColorA) {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        } else {
                            rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    }
                    #endregion
                    break;
            }
        } catch (Exception ex) {
            Debug.Log(ex);
        }
        // Applies to every non-null row, error rows included. It sets the shared background
        // texture and replaces whatever colour the case chose with A or B from bkgColorA, then
        // flips bkgColorA. For example, Switch, error row, Slider come out A, B, A, whatever
        // rowBkgColorA was doing.
        if (rowToAdd != null) {
            rowToAdd.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
            if (bkgColorA) {
                rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            } else {
                rowToAdd.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            }
            bkgColorA = !bkgColorA;
        }
        return rowToAdd;
    }

    /// <summary>
    /// Calls Destroy on each controller in both collections and then replaces both with new empty
    /// lists. Rows added after that start from an empty mvcList. The row GameObjects themselves are
    /// not touched here; the callers remove or destroy them.
    /// </summary>
    private void Clean() {
        if (mvcList != null) {
            foreach (var item in mvcList) {
                item.Destroy();
            }
        }

        if(mvcListMainBar != null) {
            foreach(var item in mvcListMainBar) {
                item.Destroy();
            }
        }

        mvcListMainBar = new List<IBaseMVController>();
        mvcList = new List<IBaseMVController>();
    }
    #endregion

    #region LISTVIEW COMPONENTS

    /// <summary>
    /// Timer and EditUI turn the row graphic's timer mode on. Info, Normal and Recording turn it
    /// off. Any other mode leaves it unchanged. Every branch skips the update when the graphic is
    /// null, as it is after Destroy.
    /// </summary>
    private void onChangeEditMode(EEditMode mode) {
        switch (mode) {
            case EEditMode.Info:
                if (_listViewGfx != null) {
                    _listViewGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Normal:
                if (_listViewGfx != null) {
                    _listViewGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Recording:
                if (_listViewGfx != null) {
                    _listViewGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Timer:
                if (_listViewGfx != null) {
                    _listViewGfx.isTimerMode = true;
                }
                break;

            case EEditMode.EditUI:
                if (_listViewGfx != null) {
                    _listViewGfx.isTimerMode = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs only while the popup is open. It resets bkgColorA so the rebuilt list starts with
    /// colour A, destroys the old child controllers, removes the old rows and builds new ones from
    /// the sender's current components. rowBkgColorA is not reset, but the final block of
    /// CreateGfxComponent overrides its colours anyway.
    /// </summary>
    private void onComponentsChangeCallback(syvelin.Eden.SceneGraph.ListView sender) {
        if (_listView != null) {
            bkgColorA = true;
            Clean();
            _listView.removeAllItemToList();
            foreach (var multicomponent in sender.components) {
                syvelinIGui3dBaseController multiNode = CreateGfxComponent(multicomponent, _m_resources);
                if (multiNode != null) {
                    _listView.addItemToList(multiNode);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Timer mode explicitly does nothing, and modes without a case also do nothing. In EditUI a
    /// new edit controller is made for this node and its row graphic.
    /// </summary>
    private void onBuildOptions() {
        switch (msUtility.editMode) {
            case EEditMode.Timer:
                break;

            case EEditMode.EditUI:
                editUIMVController tmpNodeEdictUIController = new editUIMVController(_listViewNode, _listViewGfx, true);
                tmpNodeEdictUIController.onRemoveClicked += delegate (editUIMVController sender) {
                    // Remove detaches this node from its parent in the scene graph and, when a
                    // scene controller was supplied, asks it to refresh the current node so the
                    // removal is shown.
                    _listViewNode.parent.RemoveChild(_listViewNode);
                    if(_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
        }
    }
}
