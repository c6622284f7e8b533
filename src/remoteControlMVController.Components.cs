/*
 * Turns one scene-graph node into a row of a remote-control list and pairs that row with a
 * model-view controller bound to the same node. CreateGfxComponent switches on the node's eType
 * across twenty node types. For each it asks msFactory for the matching row, builds IconModels
 * from the node's icon list with textures fetched by srcId, styles and labels the row, then
 * constructs the per-type controller and appends it to mvcList. A failure inside a case destroys
 * the half-built row and substitutes an error row, so every handled type still yields exactly one
 * row. Two flags alternate the background colours: rowBkgColorA while a case styles its row, and
 * bkgColorA in a final step that sets the colour the returned row actually keeps.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;

public partial class remoteControlMVController : IBaseMVController
    {
        /// <summary>
        /// Collects the child controller built for each row that was completed. A controller is
        /// added only after its constructor returns, and in every case that add is the last step
        /// that can throw, so a row destroyed by a catch block never has a controller here. Nothing
        /// in this method removes entries, so each successful call appends exactly one controller
        /// and failed or unhandled calls append none.
        /// </summary>
        private List<IBaseMVController> mvcList = new List<IBaseMVController>();
        /// <summary>
        /// Parity flag for the final background colour of returned rows: true gives
        /// eveBackgroundColorA, false gives eveBackgroundColorB. It flips once for every non-null
        /// row returned, including error rows, so successive calls alternate A, B, A. A call that
        /// returns null leaves it untouched, so the next real row continues the stripe pattern as
        /// if the skipped node were not there.
        /// </summary>
        private bool bkgColorA = true;

        /// <summary>
        /// Builds and returns the row for node, or null when node.eType has no case here or the
        /// outer catch runs before any row was assigned. Each case follows roughly the same order:
        /// create the row from node.name, as-cast node to the matching SceneGraph type, build
        /// icons, choose background and map-style flags, set and refresh the label, then create the
        /// controller and add it to mvcList. The m_resources argument resolves icon srcIds to
        /// textures and is also handed to several of the controllers.
        /// </summary>
        private syvelinIGui3dBaseController CreateGfxComponent(syvelin.Eden.SceneGraph.Base node, ResourcesManager m_resources)
        {
            // Stays null unless some case assigns a row; both the final colouring block and the
            // return value depend on whether it is still null after the switch.
            syvelinIGui3dBaseController item = null;
            // Outer guard around the whole switch. It receives exceptions thrown outside the
            // per-case try blocks, such as reading eType from a null node, and exceptions thrown
            // from inside a per-case catch block, for example if creating the error row itself
            // fails.
            try
            {
                // Dispatches on the node's type tag. The as-casts in the cases rely on that tag
                // matching the node's runtime class; when they disagree the cast yields null, and
                // the first member access on it throws into that case's catch, giving an error row
                // instead of a typed row.
                switch (node.eType)
                {
                    case syvelin.Eden.SceneGraph.EType.Combo:
                        {
                            // Declared before the try so the catch can tell whether the factory
                            // had already produced a row that now has to be destroyed; it stays
                            // null if the factory call itself threw.
                            syvelinIGui3dEveRowDropDownProController iGui3dEveRowDropDownProController = null;
                            try
                            {
                                // The factory call is the first thing that can fail. If it throws,
                                // the local is still null, the catch skips the Destroy and only
                                // builds an error row.
                                iGui3dEveRowDropDownProController = msFactory.CreateDropDown(node.name);
                                // Every case except Clima sets ignoreOptions on its row right
                                // after creation, before any icon or colour is applied.
                                iGui3dEveRowDropDownProController.baseItemRow.ignoreOptions = true;
                                // If node is not really a Combo this is null. Nothing in this case
                                // dereferences it, so a mismatched node does not reach the catch
                                // here; the null is handed to the comboMVController constructor
                                // instead.
                                syvelin.Eden.SceneGraph.Combo combo = node as syvelin.Eden.SceneGraph.Combo;
                                // Chooses between list style and map style. In list style the row
                                // alternates between the two skin background colours using
                                // rowBkgColorA and isMapStyle is cleared; in map style it always
                                // gets colour B, isMapStyle is set, and withoutBackground follows
                                // node.disableCircle.
                                if (!node.scene.isGuiMapStyle)
                                {
                                    // Read-then-flip alternation: a true flag paints this row A
                                    // and leaves false for the next row, a false flag paints B and
                                    // leaves true. Starting from true, three list-style rows built
                                    // one after another come out A, B, A.
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowDropDownProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowDropDownProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowDropDownProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    // Map-style rows always take colour B from the skin, whatever
                                    // the current parity is.
                                    iGui3dEveRowDropDownProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    // Resetting to true means the first list-style row built after
                                    // any map-style row starts again with colour A. Example: list,
                                    // map, list gives A, B, A rather than A, B, B.
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowDropDownProController.baseItemRow.isMapStyle = true;
                                    // disableCircle is copied to withoutBackground only in the
                                    // map-style branch; in list style the row keeps whatever
                                    // withoutBackground the factory gave it.
                                    iGui3dEveRowDropDownProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowDropDownProController.text.text = node.name;
                                // Update is called after assigning the string so the text
                                // component rebuilds with the node's name; the name is the same
                                // one already passed to the factory.
                                iGui3dEveRowDropDownProController.text.Update();
                                // The row is assigned to item before the controller is built. If
                                // the constructor below throws, the catch overwrites item with an
                                // error row, so the caller never receives this partly wired row.
                                item = iGui3dEveRowDropDownProController;
                                // The controller receives the typed node, this._eve, the row and
                                // the resource manager, plus a null and a false. Adding it to
                                // mvcList is the last step of the case, so a controller is
                                // recorded only when everything before it succeeded.
                                comboMVController comboMVController = new comboMVController(combo, this._eve, iGui3dEveRowDropDownProController, m_resources, null, false);
                                this.mvcList.Add(comboMVController);
                            }
                            catch (Exception ex)
                            {
                                // Only a row that the factory actually created is destroyed.
                                // Destroying its GameObject also removes the children below it,
                                // and Unity carries out the destruction at the end of the current
                                // frame, so the partly configured row does not remain in the scene
                                // next to the error row.
                                if (iGui3dEveRowDropDownProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowDropDownProController.item.gameObject);
                                    iGui3dEveRowDropDownProController = null;
                                }
                                // Logs only the exception message through syvelin.Console; the
                                // exception does not propagate past this catch, so the caller
                                // still gets a row.
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Combo]: " + ex.Message);
                                // The error row takes the failed row's place, so the list keeps
                                // one entry for this node even though the node could not be
                                // displayed as its own type.
                                item = msFactory.CreateErrorRow();
                                // The error row consumes a step of the rowBkgColorA alternation in
                                // the same way as a list-style row. This branch does not look at
                                // isGuiMapStyle, so a failure in a map-style scene still flips the
                                // flag instead of resetting it.
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.InfoColor:
                        {
                            syvelinIGui3dEveRowInfoColorProController iGui3dEveRowInfoColorProController = null;
                            try
                            {
                                // After this call succeeds the local is non-null, so any later
                                // throw in this case sends the row to Destroy in the catch before
                                // the error row is made.
                                iGui3dEveRowInfoColorProController = msFactory.CreateInfoColor(node.name);
                                // A null result here is dereferenced immediately at icons[0]
                                // below, so a node whose class does not match its InfoColor tag
                                // ends in the catch and produces an error row.
                                syvelin.Eden.SceneGraph.InfoColor infoColor = node as syvelin.Eden.SceneGraph.InfoColor;
                                iGui3dEveRowInfoColorProController.baseItemRow.ignoreOptions = true;
                                IconModel iconModel = new IconModel();
                                // Normal and selected textures are both looked up from icons[0],
                                // so the two states show the same image and can differ only in
                                // tint. The lookup runs twice with the same srcId.
                                Texture2D texture = m_resources.GetTexture2D(infoColor.icons[0].srcId);
                                Texture2D selectedTexture = m_resources.GetTexture2D(infoColor.icons[0].srcId);
                                // Only two components of size and offset are read; the
                                // two-argument Vector3 constructor sets z to 0, so a size of {32,
                                // 16} becomes (32, 16, 0). A size or offset with fewer than two
                                // entries throws and yields an error row.
                                Vector3 size = new Vector3((float)infoColor.icons[0].textureTransform.size[0], (float)infoColor.icons[0].textureTransform.size[1]);
                                Vector3 offset = new Vector3((float)infoColor.icons[0].textureTransform.offset[0], (float)infoColor.icons[0].textureTransform.offset[1]);
                                // Selected size and offset repeat the icons[0] values, matching
                                // the reuse of the same texture for the selected state.
                                Vector3 selectedSize = new Vector3((float)infoColor.icons[0].textureTransform.size[0], (float)infoColor.icons[0].textureTransform.size[1]);
                                Vector3 selectedOffset = new Vector3((float)infoColor.icons[0].textureTransform.offset[0], (float)infoColor.icons[0].textureTransform.offset[1]);
                                // Defaults used when the icon does not enable its own colours: a
                                // white tint for the normal state and the skin's selectionColor
                                // for the selected state.
                                UnityEngine.Color32 color = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor = syvelin.Unity.Gui.System.skin.selectionColor;
                                // With enableColors the icon's colour replaces both defaults, so
                                // the selected state takes the same tint as the normal one instead
                                // of selectionColor; without it the two states differ only by the
                                // skin's selection tint.
                                if (infoColor.icons[0].enableColors)
                                {
                                        // Each component is narrowed with an explicit byte cast,
                                        // which does not clamp, so components are expected to lie
                                        // in 0 to 255 already.
                                        color = new UnityEngine.Color32((byte)infoColor.icons[0].color.r, (byte)infoColor.icons[0].color.g, (byte)infoColor.icons[0].color.b, (byte)infoColor.icons[0].color.a);
                                        selectedColor = new UnityEngine.Color32((byte)infoColor.icons[0].color.r, (byte)infoColor.icons[0].color.g, (byte)infoColor.icons[0].color.b, (byte)infoColor.icons[0].color.a);
                                }
                                // The trailing arguments, an empty string, two false flags, -1 and
                                // EEditMode.Normal, are identical in every IconModel.Init call in
                                // this method; only textures, geometry and tints vary between node
                                // types.
                                iconModel.Init(texture, size, offset, color, selectedTexture, selectedSize, selectedOffset, selectedColor, "", false, false, -1f, EEditMode.Normal);
                                // The icon is attached before the background is styled; if SetIcon
                                // throws, the row already exists and is destroyed in the catch.
                                iGui3dEveRowInfoColorProController.SetIcon(iconModel);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowInfoColorProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowInfoColorProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowInfoColorProController.baseItemRow.isMapStyle = false;
                                    iGui3dEveRowInfoColorProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                else
                                {
                                    iGui3dEveRowInfoColorProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowInfoColorProController.baseItemRow.isMapStyle = true;
                                }
                                iGui3dEveRowInfoColorProController.text.text = node.name;
                                iGui3dEveRowInfoColorProController.text.Update();
                                // This controller receives only the node, this._eve, the row and a
                                // null; no resource manager is passed for InfoColor rows.
                                infoColorMVController item2 = new infoColorMVController(infoColor, this._eve, iGui3dEveRowInfoColorProController, null);
                                this.mvcList.Add(item2);
                                item = iGui3dEveRowInfoColorProController;
                            }
                            catch (Exception ex2)
                            {
                                if (iGui3dEveRowInfoColorProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowInfoColorProController.item.gameObject);
                                    iGui3dEveRowInfoColorProController = null;
                                }
                                // The bracketed tag in each log message names the case that
                                // failed; the message text is the only other detail recorded.
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoColor]: " + ex2.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.InfoText:
                        {
                            syvelinIGui3dEveRowInfoColorTextProController iGui3dEveRowInfoColorTextProController = null;
                            try
                            {
                                // InfoText nodes get the coloured-text row type, and no IconModel
                                // is built for them here, so only the background, map-style flags
                                // and label are configured.
                                iGui3dEveRowInfoColorTextProController = msFactory.CreateInfoColorText(node.name);
                                // Not dereferenced in this case, so a node whose class does not
                                // match its tag passes a null to infoTextMVController instead of
                                // landing in the catch.
                                syvelin.Eden.SceneGraph.InfoText infoText = node as syvelin.Eden.SceneGraph.InfoText;
                                iGui3dEveRowInfoColorTextProController.baseItemRow.ignoreOptions = true;
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowInfoColorTextProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowInfoColorTextProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowInfoColorTextProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowInfoColorTextProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowInfoColorTextProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowInfoColorTextProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowInfoColorTextProController.text.text = node.name;
                                iGui3dEveRowInfoColorTextProController.text.Update();
                                // The controller is built after the label so that it receives a
                                // row whose text already shows the node name.
                                infoTextMVController item3 = new infoTextMVController(infoText, this._eve, iGui3dEveRowInfoColorTextProController, null);
                                this.mvcList.Add(item3);
                                item = iGui3dEveRowInfoColorTextProController;
                            }
                            catch (Exception ex3)
                            {
                                if (iGui3dEveRowInfoColorTextProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowInfoColorTextProController.item.gameObject);
                                    iGui3dEveRowInfoColorTextProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoText]: " + ex3.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Info:
                        {
                            syvelinIGui3dEveRowInfoProController iGui3dEveRowInfoProController = null;
                            try
                            {
                                // Plain info rows carry only a label and background; like
                                // InfoText, no icon is configured in this case.
                                iGui3dEveRowInfoProController = msFactory.CreateInfo(node.name);
                                // As with InfoText and Combo, the cast result is only handed to
                                // the controller, so a mismatched node is not caught by this
                                // case's catch on that account.
                                syvelin.Eden.SceneGraph.Info info = node as syvelin.Eden.SceneGraph.Info;
                                iGui3dEveRowInfoProController.baseItemRow.ignoreOptions = true;
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowInfoProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowInfoProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowInfoProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowInfoProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowInfoProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowInfoProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowInfoProController.text.text = node.name;
                                iGui3dEveRowInfoProController.text.Update();
                                // infoMVController gets the same four kinds of argument as the
                                // InfoText controller: typed node, _eve, row and a trailing null.
                                infoMVController item4 = new infoMVController(info, this._eve, iGui3dEveRowInfoProController, null);
                                this.mvcList.Add(item4);
                                item = iGui3dEveRowInfoProController;
                            }
                            catch (Exception ex4)
                            {
                                if (iGui3dEveRowInfoProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowInfoProController.item.gameObject);
                                    iGui3dEveRowInfoProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Info]: " + ex4.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Lock:
                        {
                            syvelinIGui3dEveRowLockProController iGui3dEveRowLockProController = null;
                            try
                            {
                                // Lock rows need at least two icons: icons[0] for the normal state
                                // and icons[1] for the selected state. A node with fewer than two
                                // icons throws at the index and gets an error row.
                                iGui3dEveRowLockProController = msFactory.CreateLock(node.name);
                                // The @ prefix lets the C# keyword lock serve as the variable
                                // name; the same applies to @switch further down.
                                syvelin.Eden.SceneGraph.Lock @lock = node as syvelin.Eden.SceneGraph.Lock;
                                iGui3dEveRowLockProController.baseItemRow.ignoreOptions = true;
                                IconModel iconModel2 = new IconModel();
                                Texture2D texture2 = m_resources.GetTexture2D(@lock.icons[0].srcId);
                                // Unlike InfoColor and Scenario, the selected texture comes from a
                                // second icon, so the locked and unlocked states can show
                                // different images.
                                Texture2D selectedTexture2 = m_resources.GetTexture2D(@lock.icons[1].srcId);
                                Vector3 size2 = new Vector3((float)@lock.icons[0].textureTransform.size[0], (float)@lock.icons[0].textureTransform.size[1]);
                                Vector3 offset2 = new Vector3((float)@lock.icons[0].textureTransform.offset[0], (float)@lock.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color2 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor2 = syvelin.Unity.Gui.System.skin.selectionColor;
                                // Each icon's enableColors decides its own tint independently:
                                // icons[0] controls the normal tint, icons[1] the selected tint.
                                // If only icons[1] enables colours, the normal state stays white
                                // while the selected state uses icons[1]'s colour.
                                if (@lock.icons[0].enableColors)
                                {
                                    color2 = new UnityEngine.Color32((byte)@lock.icons[0].color.r, (byte)@lock.icons[0].color.g, (byte)@lock.icons[0].color.b, (byte)@lock.icons[0].color.a);
                                }
                                // Selected geometry is read from icons[1] so it matches the
                                // texture loaded from that same icon.
                                Vector3 selectedSize = new Vector3((float)@lock.icons[1].textureTransform.size[0], (float)@lock.icons[1].textureTransform.size[1]);
                                Vector3 selectedOffset = new Vector3((float)@lock.icons[1].textureTransform.offset[0], (float)@lock.icons[1].textureTransform.offset[1]);
                                if (@lock.icons[1].enableColors)
                                {
                                    selectedColor2 = new UnityEngine.Color32((byte)@lock.icons[1].color.r, ((byte)@lock.icons[1].color.g), ((byte)@lock.icons[1].color.b), ((byte)@lock.icons[1].color.a));
                                }
                                // One model carries both states: normal values from icons[0] and
                                // selected values from icons[1].
                                iconModel2.Init(texture2, size2, offset2, color2, selectedTexture2, selectedSize, selectedOffset, selectedColor2, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowLockProController.SetIcon(iconModel2);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowLockProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowLockProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowLockProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowLockProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowLockProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowLockProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowLockProController.text.Update();
                                // The controller is bound to the typed Lock node; no resource
                                // manager or extra icon is passed to it.
                                lockMVController item5 = new lockMVController(@lock, this._eve, iGui3dEveRowLockProController, null);
                                this.mvcList.Add(item5);
                                item = iGui3dEveRowLockProController;
                            }
                            catch (Exception ex5)
                            {
                                if (iGui3dEveRowLockProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowLockProController.item.gameObject);
                                    iGui3dEveRowLockProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Lock]: " + ex5.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Pulse:
                        {
                            syvelinIGui3dEveRowPulseProController iGui3dEveRowPulseProController = null;
                            try
                            {
                                // Pulse rows use the same two-icon layout as Lock: normal image
                                // from icons[0], selected image from icons[1], so at least two
                                // icons must exist.
                                iGui3dEveRowPulseProController = msFactory.CreatePulse(node.name);
                                iGui3dEveRowPulseProController.baseItemRow.ignoreOptions = true;
                                // The cast comes after the factory call, so a mismatched node
                                // still gets a row created and then destroyed in the catch once
                                // icons is read on null.
                                syvelin.Eden.SceneGraph.Pulse pulse = node as syvelin.Eden.SceneGraph.Pulse;
                                IconModel iconModel3 = new IconModel();
                                Texture2D texture3 = m_resources.GetTexture2D(pulse.icons[0].srcId);
                                Texture2D selectedTexture3 = m_resources.GetTexture2D(pulse.icons[1].srcId);
                                Vector3 size3 = new Vector3((float)pulse.icons[0].textureTransform.size[0], (float)pulse.icons[0].textureTransform.size[1]);
                                Vector3 offset3 = new Vector3((float)pulse.icons[0].textureTransform.offset[0], (float)pulse.icons[0].textureTransform.offset[1]);
                                Vector3 selectedSize2 = new Vector3((float)pulse.icons[1].textureTransform.size[0], (float)pulse.icons[1].textureTransform.size[1]);
                                Vector3 selectedOffset2 = new Vector3((float)pulse.icons[1].textureTransform.offset[0], (float)pulse.icons[1].textureTransform.offset[1]);
                                UnityEngine.Color32 color3 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor3 = syvelin.Unity.Gui.System.skin.selectionColor;
                                // Tints are chosen per icon. For example icons[0] with
                                // enableColors false and icons[1] with it true give a white normal
                                // tint and icons[1]'s own colour when selected.
                                if (pulse.icons[0].enableColors)
                                {
                                    color3 = new UnityEngine.Color32((byte)pulse.icons[0].color.r, (byte)pulse.icons[0].color.g, (byte)pulse.icons[0].color.b, (byte)pulse.icons[0].color.a);
                                }
                                if (pulse.icons[1].enableColors)
                                {
                                    selectedColor3 = new UnityEngine.Color32((byte)pulse.icons[1].color.r, (byte)pulse.icons[1].color.g, (byte)pulse.icons[1].color.b, (byte)pulse.icons[1].color.a);
                                }
                                iconModel3.Init(texture3, size3, offset3, color3, selectedTexture3, selectedSize2, selectedOffset2, selectedColor3, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowPulseProController.SetIcon(iconModel3);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowPulseProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowPulseProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowPulseProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowPulseProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowPulseProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowPulseProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowPulseProController.text.text = node.name;
                                iGui3dEveRowPulseProController.text.Update();
                                // The controller is created only after SetIcon and the label
                                // succeeded, so pulseMVController always starts with a fully
                                // configured row.
                                pulseMVController item6 = new pulseMVController(pulse, this._eve, iGui3dEveRowPulseProController, null);
                                this.mvcList.Add(item6);
                                item = iGui3dEveRowPulseProController;
                            }
                            catch (Exception ex6)
                            {
                                if (iGui3dEveRowPulseProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowPulseProController.item.gameObject);
                                    iGui3dEveRowPulseProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Pulse]: " + ex6.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Scenario:
                        {
                            syvelinIGui3dEveRowScenarioProController iGui3dEveRowScenarioProController = null;
                            try
                            {
                                // Scenario rows use a single icon for both states, so only
                                // icons[0] has to exist.
                                iGui3dEveRowScenarioProController = msFactory.CreateScenario(node.name);
                                iGui3dEveRowScenarioProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.Scenario scenario = node as syvelin.Eden.SceneGraph.Scenario;
                                IconModel iconModel4 = new IconModel();
                                Texture2D texture4 = m_resources.GetTexture2D(scenario.icons[0].srcId);
                                // Same srcId as the normal texture, so selecting a scenario
                                // changes only the tint.
                                Texture2D selectedTexture4 = m_resources.GetTexture2D(scenario.icons[0].srcId);
                                Vector3 size4 = new Vector3((float)scenario.icons[0].textureTransform.size[0], (float)scenario.icons[0].textureTransform.size[1]);
                                Vector3 offset4 = new Vector3((float)scenario.icons[0].textureTransform.offset[0], (float)scenario.icons[0].textureTransform.offset[1]);
                                Vector3 selectedSize3 = new Vector3((float)scenario.icons[0].textureTransform.size[0], (float)scenario.icons[0].textureTransform.size[1]);
                                Vector3 selectedOffset3 = new Vector3((float)scenario.icons[0].textureTransform.offset[0], (float)scenario.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color4 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor4 = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (scenario.icons[0].enableColors)
                                {
                                    color4 = new UnityEngine.Color32((byte)scenario.icons[0].color.r, (byte)scenario.icons[0].color.g, (byte)scenario.icons[0].color.b, (byte)scenario.icons[0].color.a);
                                    // Copying the colour into selectedColor4 as well means a
                                    // scenario icon with its own colour keeps that tint when
                                    // selected; without enableColors the selected state falls back
                                    // to selectionColor.
                                    selectedColor4 = new UnityEngine.Color32((byte)scenario.icons[0].color.r, (byte)scenario.icons[0].color.g, (byte)scenario.icons[0].color.b, (byte)scenario.icons[0].color.a);
                                }
                                iconModel4.Init(texture4, size4, offset4, color4, selectedTexture4, selectedSize3, selectedOffset3, selectedColor4, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowScenarioProController.SetIcon(iconModel4);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowScenarioProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowScenarioProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowScenarioProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowScenarioProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowScenarioProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowScenarioProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowScenarioProController.text.text = node.name;
                                iGui3dEveRowScenarioProController.text.Update();
                                // scenarioMVController takes two trailing null arguments where
                                // most other controllers here take one.
                                scenarioMVController item7 = new scenarioMVController(scenario, this._eve, iGui3dEveRowScenarioProController, null, null);
                                this.mvcList.Add(item7);
                                item = iGui3dEveRowScenarioProController;
                            }
                            catch (Exception ex7)
                            {
                                if (iGui3dEveRowScenarioProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowScenarioProController.item.gameObject);
                                    iGui3dEveRowScenarioProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Scenario]: " + ex7.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Seeker:
                        {
                            syvelinIGui3dEveRowSeekerProController iGui3dEveRowSeekerProController = null;
                            try
                            {
                                iGui3dEveRowSeekerProController = msFactory.CreateSeeker(node.name);
                                // Seeker rows show two separate icons, so two IconModels are
                                // built: one from icons[0] and one from icons[1]; at least two
                                // icons must exist.
                                iGui3dEveRowSeekerProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.Seeker seeker = node as syvelin.Eden.SceneGraph.Seeker;
                                IconModel iconModel5 = new IconModel();
                                IconModel iconModel6 = new IconModel();
                                // Each seeker icon uses its own texture for both its normal and
                                // its selected state, as in Scenario, so selection changes only
                                // the tint.
                                Texture2D texture5 = m_resources.GetTexture2D(seeker.icons[0].srcId);
                                Texture2D selectedTexture5 = m_resources.GetTexture2D(seeker.icons[0].srcId);
                                Vector3 size5 = new Vector3((float)seeker.icons[0].textureTransform.size[0], (float)seeker.icons[0].textureTransform.size[1]);
                                Vector3 offset5 = new Vector3((float)seeker.icons[0].textureTransform.offset[0], (float)seeker.icons[0].textureTransform.offset[1]);
                                Vector3 selectedSize4 = new Vector3((float)seeker.icons[0].textureTransform.size[0], (float)seeker.icons[0].textureTransform.size[1]);
                                Vector3 selectedOffset4 = new Vector3((float)seeker.icons[0].textureTransform.offset[0], (float)seeker.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color5 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor5 = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (seeker.icons[0].enableColors)
                                {
                                    color5 = new UnityEngine.Color32((byte)seeker.icons[0].color.r, (byte)seeker.icons[0].color.g, (byte)seeker.icons[0].color.b, (byte)seeker.icons[0].color.a);
                                    selectedColor5 = new UnityEngine.Color32((byte)seeker.icons[0].color.r, (byte)seeker.icons[0].color.g, (byte)seeker.icons[0].color.b, (byte)seeker.icons[0].color.a);
                                }
                                // The first model is initialised before the second icon is read,
                                // so the shared colour locals can be reused below.
                                iconModel5.Init(texture5, size5, offset5, color5, selectedTexture5, selectedSize4, selectedOffset4, selectedColor5, "", false, false, -1f, EEditMode.Normal);
                                Texture2D texture6 = m_resources.GetTexture2D(seeker.icons[1].srcId);
                                Texture2D selectedTexture6 = m_resources.GetTexture2D(seeker.icons[1].srcId);
                                Vector3 size6 = new Vector3((float)seeker.icons[1].textureTransform.size[0], (float)seeker.icons[1].textureTransform.size[1]);
                                Vector3 offset6 = new Vector3((float)seeker.icons[1].textureTransform.offset[0], (float)seeker.icons[1].textureTransform.offset[1]);
                                Vector3 selectedSize5 = new Vector3((float)seeker.icons[1].textureTransform.size[0], (float)seeker.icons[1].textureTransform.size[1]);
                                Vector3 selectedOffset5 = new Vector3((float)seeker.icons[1].textureTransform.offset[0], (float)seeker.icons[1].textureTransform.offset[1]);
                                // color5 and selectedColor5 are reset to the defaults before the
                                // second icon is examined, so an icons[1] without enableColors
                                // gets white and selectionColor instead of inheriting icons[0]'s
                                // colours.
                                color5 = UnityEngine.Color.white;
                                selectedColor5 = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (seeker.icons[1].enableColors)
                                {
                                    color5 = new UnityEngine.Color32((byte)seeker.icons[1].color.r, (byte)seeker.icons[1].color.g, (byte)seeker.icons[1].color.b, (byte)seeker.icons[1].color.a);
                                    selectedColor5 = new UnityEngine.Color32((byte)seeker.icons[1].color.r, (byte)seeker.icons[1].color.g, (byte)seeker.icons[1].color.b, (byte)seeker.icons[1].color.a);
                                }
                                iconModel6.Init(texture6, size6, offset6, color5, selectedTexture6, selectedSize5, selectedOffset5, selectedColor5, "", false, false, -1f, EEditMode.Normal);
                                // Both models go to the row in one call, in icon order: icons[0]
                                // first, icons[1] second.
                                iGui3dEveRowSeekerProController.SetIcon(iconModel5, iconModel6);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowSeekerProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowSeekerProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowSeekerProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowSeekerProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowSeekerProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowSeekerProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowSeekerProController.text.text = node.name;
                                iGui3dEveRowSeekerProController.text.Update();
                                // The seeker controller receives the node, _eve, the row and a
                                // null; it does not get the resource manager.
                                seekerMVController item8 = new seekerMVController(seeker, this._eve, iGui3dEveRowSeekerProController, null);
                                this.mvcList.Add(item8);
                                item = iGui3dEveRowSeekerProController;
                            }
                            catch (Exception ex8)
                            {
                                if (iGui3dEveRowSeekerProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowSeekerProController.item.gameObject);
                                    iGui3dEveRowSeekerProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Seeker]: " + ex8.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Shutter:
                        {
                            syvelinIGui3dEveRowShutterProController iGui3dEveRowShutterProController = null;
                            try
                            {
                                // Shutter rows hold up to three icons that the row switches
                                // between according to its state.
                                iGui3dEveRowShutterProController = msFactory.CreateShutter(node.name);
                                iGui3dEveRowShutterProController.baseItemRow.ignoreOptions = true;
                                // The three models start null. An index that the node's icon list
                                // does not reach leaves its model null, and that null is still
                                // passed to SetIcons below.
                                IconModel iconModel7 = null;
                                IconModel iconModel8 = null;
                                IconModel iconModel9 = null;
                                syvelin.Eden.SceneGraph.Shutter shutter = node as syvelin.Eden.SceneGraph.Shutter;
                                // Only indexes 0, 1 and 2 are used; any further icons are visited
                                // by the loop and ignored.
                                List<Icon> icons = shutter.icons;
                                // Looping over Count instead of indexing directly means a shutter
                                // with fewer than three icons does not throw here, unlike the
                                // fixed-index cases such as Lock or TimedThermostat.
                                for (int j = 0; j < icons.Count; j++)
                                {
                                    // Index mapping: icons[0] goes to iconModel7, icons[1] to
                                    // iconModel9 and icons[2] to iconModel8. SetIcons receives
                                    // them as 7, 9, 8, which restores icon order 0, 1, 2.
                                    if (j == 0)
                                    {
                                        iconModel7 = new IconModel();
                                        // The normal tint is always white for shutter icons;
                                        // enableColors only changes the selected tint, which
                                        // becomes the icon's own colour.
                                        if (icons[j].enableColors)
                                        {
                                            // The selected texture is fetched by appending
                                            // "_selected" to the srcId, so srcId "up" loads
                                            // "up_selected". Size and offset are shared between
                                            // the two states.
                                            iconModel7.Init(m_resources.GetTexture2D(icons[j].srcId), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), UnityEngine.Color.white, m_resources.GetTexture2D(icons[j].srcId + "_selected"), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), new UnityEngine.Color32((byte)icons[j].color.r, (byte)icons[j].color.g, (byte)icons[j].color.b, (byte)icons[j].color.a), "", false, false, -1f, EEditMode.Normal);
                                        }
                                        else
                                        {
                                            // Without enableColors the selected tint is the skin's
                                            // eveSelectionColor, not the selectionColor default
                                            // that the other cases use.
                                            iconModel7.Init(m_resources.GetTexture2D(icons[j].srcId), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), UnityEngine.Color.white, m_resources.GetTexture2D(icons[j].srcId + "_selected"), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor, "", false, false, -1f, EEditMode.Normal);
                                        }
                                    }
                                    else if (j == 2)
                                    {
                                        // Index 2 is tested before index 1; the order has no
                                        // effect because each loop iteration matches exactly one
                                        // index.
                                        iconModel8 = new IconModel();
                                        if (icons[j].enableColors)
                                        {
                                            iconModel8.Init(m_resources.GetTexture2D(icons[j].srcId), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), UnityEngine.Color.white, m_resources.GetTexture2D(icons[j].srcId + "_selected"), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), new UnityEngine.Color32((byte)icons[j].color.r, (byte)icons[j].color.g, (byte)icons[j].color.b, (byte)icons[j].color.a), "", false, false, -1f, EEditMode.Normal);
                                        }
                                        else
                                        {
                                            iconModel8.Init(m_resources.GetTexture2D(icons[j].srcId), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), UnityEngine.Color.white, m_resources.GetTexture2D(icons[j].srcId + "_selected"), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor, "", false, false, -1f, EEditMode.Normal);
                                        }
                                    }
                                    else if (j == 1)
                                    {
                                        // Index 1 fills iconModel9, which SetIcons takes as its
                                        // second icon.
                                        iconModel9 = new IconModel();
                                        if (icons[j].enableColors)
                                        {
                                            iconModel9.Init(m_resources.GetTexture2D(icons[j].srcId), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), UnityEngine.Color.white, m_resources.GetTexture2D(icons[j].srcId + "_selected"), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), new UnityEngine.Color32((byte)icons[j].color.r, (byte)icons[j].color.g, (byte)icons[j].color.b, (byte)icons[j].color.a), "", false, false, -1f, EEditMode.Normal);
                                        }
                                        else
                                        {
                                            iconModel9.Init(m_resources.GetTexture2D(icons[j].srcId), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), UnityEngine.Color.white, m_resources.GetTexture2D(icons[j].srcId + "_selected"), new Vector3((float)icons[j].textureTransform.size[0], (float)icons[j].textureTransform.size[1]), new Vector3((float)icons[j].textureTransform.offset[0], (float)icons[j].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor, "", false, false, -1f, EEditMode.Normal);
                                        }
                                    }
                                }
                                // The node's current value picks the starting state: Stop gives
                                // center, Close gives left and Open gives right. For any other
                                // value no SetIcons call is made, so the row receives no icons at
                                // all.
                                if (shutter.value == syvelin.Eden.SceneGraph.EShutterValue.Stop)
                                {
                                    iGui3dEveRowShutterProController.SetIcons(iconModel7, iconModel9, iconModel8, EShutterState.center);
                                }
                                else if (shutter.value == syvelin.Eden.SceneGraph.EShutterValue.Close)
                                {
                                    iGui3dEveRowShutterProController.SetIcons(iconModel7, iconModel9, iconModel8, EShutterState.left);
                                }
                                else if (shutter.value == syvelin.Eden.SceneGraph.EShutterValue.Open)
                                {
                                    iGui3dEveRowShutterProController.SetIcons(iconModel7, iconModel9, iconModel8, EShutterState.right);
                                }
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowShutterProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowShutterProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowShutterProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowShutterProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowShutterProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowShutterProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowShutterProController.text.text = node.name;
                                iGui3dEveRowShutterProController.text.Update();
                                // The shutter controller is constructed after the initial state
                                // has been applied to the row.
                                shutterMVController item9 = new shutterMVController(shutter, this._eve, iGui3dEveRowShutterProController, null);
                                this.mvcList.Add(item9);
                                item = iGui3dEveRowShutterProController;
                            }
                            catch (Exception ex9)
                            {
                                if (iGui3dEveRowShutterProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowShutterProController.item.gameObject);
                                    iGui3dEveRowShutterProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Shutter]: " + ex9.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Slider:
                        {
                            syvelinIGui3dEveRowSliderProController iGui3dEveRowSliderProController = null;
                            try
                            {
                                // Slider rows need no icon; only background, map-style flags and
                                // label are configured here.
                                iGui3dEveRowSliderProController = msFactory.CreateSlider(node.name);
                                // Not dereferenced in this case; the result goes straight to
                                // sliderMVController, so a mismatched node passes null there.
                                syvelin.Eden.SceneGraph.Slider slider = node as syvelin.Eden.SceneGraph.Slider;
                                iGui3dEveRowSliderProController.baseItemRow.ignoreOptions = true;
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowSliderProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowSliderProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowSliderProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowSliderProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowSliderProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowSliderProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowSliderProController.text.text = node.name;
                                iGui3dEveRowSliderProController.text.Update();
                                // This controller receives the instance field _m_resources, not
                                // the m_resources argument used for textures in the other cases,
                                // so a caller passing a different manager does not change what the
                                // slider gets.
                                sliderMVController item10 = new sliderMVController(slider, this._eve, iGui3dEveRowSliderProController, this._m_resources, null);
                                this.mvcList.Add(item10);
                                item = iGui3dEveRowSliderProController;
                            }
                            catch (Exception ex10)
                            {
                                if (iGui3dEveRowSliderProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowSliderProController.item.gameObject);
                                    iGui3dEveRowSliderProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Slider]: " + ex10.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Switch:
                        {
                            syvelinIGui3dEveRowSwitchProController iGui3dEveRowSwitchProController = null;
                            try
                            {
                                // Switch rows need at least two icons; both are read by fixed
                                // index.
                                iGui3dEveRowSwitchProController = msFactory.CreateSwitch(node.name);
                                iGui3dEveRowSwitchProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.Switch @switch = node as syvelin.Eden.SceneGraph.Switch;
                                // Two models are built from the same pair of icons: iconModel10
                                // shows icons[0] with icons[1] as its selected image, and
                                // iconModel11 shows icons[1] as its normal image.
                                IconModel iconModel10 = new IconModel();
                                IconModel iconModel11 = new IconModel();
                                Texture2D texture7 = m_resources.GetTexture2D(@switch.icons[0].srcId);
                                Texture2D selectedTexture7 = m_resources.GetTexture2D(@switch.icons[1].srcId);
                                Vector3 size7 = new Vector3((float)@switch.icons[0].textureTransform.size[0], (float)@switch.icons[0].textureTransform.size[1]);
                                Vector3 offset7 = new Vector3((float)@switch.icons[0].textureTransform.offset[0], (float)@switch.icons[0].textureTransform.offset[1]);
                                Vector3 selectedSize6 = new Vector3((float)@switch.icons[1].textureTransform.size[0], (float)@switch.icons[1].textureTransform.size[1]);
                                Vector3 selectedOffset6 = new Vector3((float)@switch.icons[1].textureTransform.offset[0], (float)@switch.icons[1].textureTransform.offset[1]);
                                UnityEngine.Color32 color6 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor6 = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (@switch.icons[0].enableColors)
                                {
                                    color6 = new UnityEngine.Color32((byte)@switch.icons[0].color.r, (byte)@switch.icons[0].color.g, (byte)@switch.icons[0].color.b, (byte)@switch.icons[0].color.a);
                                }
                                // As in Lock, icons[1]'s enableColors controls only the selected
                                // tint, which iconModel11 then reuses as its normal tint.
                                if (@switch.icons[1].enableColors)
                                {
                                    selectedColor6 = new UnityEngine.Color32((byte)@switch.icons[1].color.r, (byte)@switch.icons[1].color.g, (byte)@switch.icons[1].color.b, (byte)@switch.icons[1].color.a);
                                }
                                iconModel10.Init(texture7, size7, offset7, color6, selectedTexture7, selectedSize6, selectedOffset6, selectedColor6, "", false, false, -1f, EEditMode.Normal);
                                // The second model has no selected state: null texture, unit size,
                                // zero offset and a clear colour. Its normal tint is
                                // selectedColor6, so it matches the selected look of the first
                                // model.
                                iconModel11.Init(selectedTexture7, selectedSize6, selectedOffset6, selectedColor6, null, Vector3.one, Vector3.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                // The row receives both models together, the two-state icon first.
                                iGui3dEveRowSwitchProController.SetIcon(iconModel10, iconModel11);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowSwitchProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowSwitchProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowSwitchProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowSwitchProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowSwitchProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowSwitchProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowSwitchProController.text.text = node.name;
                                iGui3dEveRowSwitchProController.text.Update();
                                // The controller is bound to the typed Switch node and gets no
                                // resource manager.
                                switchMVController item11 = new switchMVController(@switch, this._eve, iGui3dEveRowSwitchProController, null);
                                this.mvcList.Add(item11);
                                item = iGui3dEveRowSwitchProController;
                            }
                            catch (Exception ex11)
                            {
                                if (iGui3dEveRowSwitchProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowSwitchProController.item.gameObject);
                                    iGui3dEveRowSwitchProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Switch]: " + ex11.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Browser:
                        {
                            syvelinIGui3dEveRowBrowserProController iGui3dEveRowBrowserProController = null;
                            try
                            {
                                // Browser rows use one icon with no selected variant, so only
                                // icons[0] is read.
                                iGui3dEveRowBrowserProController = msFactory.CreateBrowser(node.name);
                                iGui3dEveRowBrowserProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.Browser browser = node as syvelin.Eden.SceneGraph.Browser;
                                IconModel iconModel12 = new IconModel();
                                Texture2D texture8 = m_resources.GetTexture2D(browser.icons[0].srcId);
                                Vector3 size8 = new Vector3((float)browser.icons[0].textureTransform.size[0], (float)browser.icons[0].textureTransform.size[1]);
                                Vector3 offset8 = new Vector3((float)browser.icons[0].textureTransform.offset[0], (float)browser.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color7 = UnityEngine.Color.white;
                                if (browser.icons[0].enableColors)
                                {
                                    color7 = new UnityEngine.Color32((byte)browser.icons[0].color.r, (byte)browser.icons[0].color.g, (byte)browser.icons[0].color.b, (byte)browser.icons[0].color.a);
                                }
                                // Unity converts implicitly between Vector2 and Vector3, so
                                // Vector2.zero gives a zero selected size and offset. With a null
                                // selected texture and a clear colour, the icon has no selected
                                // appearance of its own.
                                iconModel12.Init(texture8, size8, offset8, color7, null, Vector2.zero, Vector2.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowBrowserProController.SetIcon(iconModel12);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowBrowserProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowBrowserProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowBrowserProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowBrowserProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowBrowserProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowBrowserProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowBrowserProController.text.text = node.name;
                                iGui3dEveRowBrowserProController.text.Update();
                                // browserMVController gets the node, _eve, the row and a null,
                                // with no resource manager.
                                browserMVController item12 = new browserMVController(browser, this._eve, iGui3dEveRowBrowserProController, null);
                                this.mvcList.Add(item12);
                                item = iGui3dEveRowBrowserProController;
                            }
                            catch (Exception ex12)
                            {
                                if (iGui3dEveRowBrowserProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowBrowserProController.item.gameObject);
                                    iGui3dEveRowBrowserProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Browser]: " + ex12.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Web:
                        {
                            syvelinIGui3dEveRowBrowserProController iGui3dEveRowBrowserProController2 = null;
                            try
                            {
                                // Web nodes reuse the browser row type and its single-icon setup;
                                // they differ from Browser only in the controller built at the
                                // end.
                                iGui3dEveRowBrowserProController2 = msFactory.CreateBrowser(node.name);
                                iGui3dEveRowBrowserProController2.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.Web web = node as syvelin.Eden.SceneGraph.Web;
                                IconModel iconModel13 = new IconModel();
                                Texture2D texture9 = m_resources.GetTexture2D(web.icons[0].srcId);
                                Vector3 size9 = new Vector3((float)web.icons[0].textureTransform.size[0], (float)web.icons[0].textureTransform.size[1]);
                                Vector3 offset9 = new Vector3((float)web.icons[0].textureTransform.offset[0], (float)web.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color8 = UnityEngine.Color.white;
                                if (web.icons[0].enableColors)
                                {
                                    color8 = new UnityEngine.Color32((byte)web.icons[0].color.r, (byte)web.icons[0].color.g, (byte)web.icons[0].color.b, (byte)web.icons[0].color.a);
                                }
                                iconModel13.Init(texture9, size9, offset9, color8, null, Vector2.zero, Vector2.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowBrowserProController2.SetIcon(iconModel13);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowBrowserProController2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowBrowserProController2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowBrowserProController2.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowBrowserProController2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowBrowserProController2.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowBrowserProController2.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowBrowserProController2.text.text = node.name;
                                iGui3dEveRowBrowserProController2.text.Update();
                                // GetComponent is called on _eve_model. Unity returns null when no
                                // WebPageManager is attached, and that null is passed on to
                                // webMVController rather than raising an error in this case.
                                WebPageManager pageManager = this._eve_model.GetComponent<WebPageManager>();
                                // Unlike the browser controller, the web controller also receives
                                // the page manager found above.
                                webMVController item14 = new webMVController(web, this._eve, iGui3dEveRowBrowserProController2, pageManager, null);
                                this.mvcList.Add(item14);
                                item = iGui3dEveRowBrowserProController2;
                            }
                            catch (Exception ex13)
                            {
                                if (iGui3dEveRowBrowserProController2 != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowBrowserProController2.item.gameObject);
                                    iGui3dEveRowBrowserProController2 = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Web]: " + ex13.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Thermostat:
                        {
                            syvelinIGui3dEveRowTunerProController iGui3dEveRowTunerProController = null;
                            try
                            {
                                // The cast comes before the factory call because the tuner row
                                // needs min, max and step at creation. A null cast throws before
                                // any row exists, so the catch only builds an error row.
                                syvelin.Eden.SceneGraph.Thermostat thermostat = node as syvelin.Eden.SceneGraph.Thermostat;
                                // Thermostat rows are fixed to one digit and a °C suffix, while
                                // Tuner rows read digits and suffix from the node; both use the
                                // same factory method and row type.
                                iGui3dEveRowTunerProController = msFactory.CreateTuner(node.name, thermostat.min, thermostat.max, thermostat.step, 1, "°C");
                                iGui3dEveRowTunerProController.baseItemRow.ignoreOptions = true;
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowTunerProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowTunerProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowTunerProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowTunerProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowTunerProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowTunerProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowTunerProController.text.text = node.name;
                                iGui3dEveRowTunerProController.text.Update();
                                // The thermostat controller gets the same row type as the tuner
                                // controller but is bound to the Thermostat node.
                                thermostatMVController item15 = new thermostatMVController(thermostat, this._eve, iGui3dEveRowTunerProController, null);
                                this.mvcList.Add(item15);
                                item = iGui3dEveRowTunerProController;
                            }
                            catch (Exception ex14)
                            {
                                if (iGui3dEveRowTunerProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowTunerProController.item.gameObject);
                                    iGui3dEveRowTunerProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Thermostat]: " + ex14.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Tuner:
                        {
                            // Holds the tuner row while the case runs; the outer item is assigned
                            // from it only after the controller has been added.
                            syvelinIGui3dEveRowTunerProController item17 = null;
                            try
                            {
                                syvelin.Eden.SceneGraph.Tuner tuner = node as syvelin.Eden.SceneGraph.Tuner;
                                // min, max, step, digits and suffix all come from the node, so for
                                // example digits 2 and suffix "%" give a two-decimal percentage
                                // tuner.
                                item17 = msFactory.CreateTuner(node.name, tuner.min, tuner.max, tuner.step, tuner.digits, tuner.suffix);
                                item17.baseItemRow.ignoreOptions = true;
                                // Only Tuner rows set zHeigthNumericPad, to -1; Thermostat rows
                                // made by the same factory method keep the factory's value.
                                item17.zHeigthNumericPad = -1f;
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        item17.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        item17.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    item17.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    item17.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    item17.baseItemRow.isMapStyle = true;
                                    item17.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                item17.text.text = node.name;
                                item17.text.Update();
                                // The tuner controller receives the node, _eve, the row and a
                                // null.
                                tunerMVController item18 = new tunerMVController(tuner, this._eve, item17, null);
                                this.mvcList.Add(item18);
                                item = item17;
                            }
                            catch (Exception ex15)
                            {
                                if (item17 != null)
                                {
                                    UnityEngine.Object.Destroy(item17.item.gameObject);
                                    item17 = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Tuner]: " + ex15.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.TimedThermostat:
                        {
                            syvelinIGui3dEveRowChronothermostatProController iGui3dEveRowChronothermostatProController = null;
                            try
                            {
                                // Timed thermostat rows use their own row type and need at least
                                // five icons, all read by fixed index.
                                iGui3dEveRowChronothermostatProController = msFactory.CreateChronotermostatRow(node.name);
                                iGui3dEveRowChronothermostatProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.TimedThermostat timedThermostat = node as syvelin.Eden.SceneGraph.TimedThermostat;
                                // The label comes from the cast node's name rather than node.name,
                                // so a mismatched node throws here, right after the row is
                                // created, and the row is destroyed in the catch.
                                iGui3dEveRowChronothermostatProController.text.text = timedThermostat.name;
                                IconModel iconModel14 = new IconModel();
                                // The row icon pairs icons[0] for the normal state with icons[1]
                                // for the selected state, each with its own colour rule as in
                                // Lock.
                                Texture2D texture10 = m_resources.GetTexture2D(timedThermostat.icons[0].srcId);
                                Texture2D selectedTexture8 = m_resources.GetTexture2D(timedThermostat.icons[1].srcId);
                                Vector3 size10 = new Vector3((float)timedThermostat.icons[0].textureTransform.size[0], (float)timedThermostat.icons[0].textureTransform.size[1]);
                                Vector3 offset10 = new Vector3((float)timedThermostat.icons[0].textureTransform.offset[0], (float)timedThermostat.icons[0].textureTransform.offset[1]);
                                Vector3 selectedSize7 = new Vector3((float)timedThermostat.icons[1].textureTransform.size[0], (float)timedThermostat.icons[1].textureTransform.size[1]);
                                Vector3 selectedOffset7 = new Vector3((float)timedThermostat.icons[1].textureTransform.offset[0], (float)timedThermostat.icons[1].textureTransform.offset[1]);
                                UnityEngine.Color32 color9 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor7 = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (timedThermostat.icons[0].enableColors)
                                {
                                    color9 = new UnityEngine.Color32((byte)timedThermostat.icons[0].color.r, (byte)timedThermostat.icons[0].color.g, (byte)timedThermostat.icons[0].color.b, (byte)timedThermostat.icons[0].color.a);
                                }
                                if (timedThermostat.icons[1].enableColors)
                                {
                                    selectedColor7 = new UnityEngine.Color32((byte)timedThermostat.icons[1].color.r, (byte)timedThermostat.icons[1].color.g, (byte)timedThermostat.icons[1].color.b, (byte)timedThermostat.icons[1].color.a);
                                }
                                iconModel14.Init(texture10, size10, offset10, color9, selectedTexture8, selectedSize7, selectedOffset7, selectedColor7, "", false, false, -1f, EEditMode.Normal);
                                IconModel iconModel15 = new IconModel();
                                // icons[2], icons[3] and icons[4] are each read into a model
                                // without a selected state, so this node type needs at least five
                                // icons; fewer throws an index exception and yields an error row.
                                Texture2D texture11 = m_resources.GetTexture2D(timedThermostat.icons[2].srcId);
                                Vector3 size11 = new Vector3((float)timedThermostat.icons[2].textureTransform.size[0], (float)timedThermostat.icons[2].textureTransform.size[1]);
                                Vector3 offset11 = new Vector3((float)timedThermostat.icons[2].textureTransform.offset[0], (float)timedThermostat.icons[2].textureTransform.offset[1]);
                                UnityEngine.Color32 color10 = UnityEngine.Color.white;
                                if (timedThermostat.icons[2].enableColors)
                                {
                                    color10 = new UnityEngine.Color32((byte)timedThermostat.icons[2].color.r, (byte)timedThermostat.icons[2].color.g, (byte)timedThermostat.icons[2].color.b, (byte)timedThermostat.icons[2].color.a);
                                }
                                iconModel15.Init(texture11, size11, offset11, color10, null, Vector3.zero, Vector3.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                IconModel iconModel16 = new IconModel();
                                Texture2D texture12 = m_resources.GetTexture2D(timedThermostat.icons[3].srcId);
                                Vector3 size12 = new Vector3((float)timedThermostat.icons[3].textureTransform.size[0], (float)timedThermostat.icons[3].textureTransform.size[1]);
                                Vector3 offset12 = new Vector3((float)timedThermostat.icons[3].textureTransform.offset[0], (float)timedThermostat.icons[3].textureTransform.offset[1]);
                                UnityEngine.Color32 color11 = UnityEngine.Color.white;
                                if (timedThermostat.icons[3].enableColors)
                                {
                                    color11 = new UnityEngine.Color32((byte)timedThermostat.icons[3].color.r, (byte)timedThermostat.icons[3].color.g, (byte)timedThermostat.icons[3].color.b, (byte)timedThermostat.icons[3].color.a);
                                }
                                iconModel16.Init(texture12, size12, offset12, color11, null, Vector3.zero, Vector3.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                IconModel iconModel17 = new IconModel();
                                Texture2D texture13 = m_resources.GetTexture2D(timedThermostat.icons[4].srcId);
                                Vector3 size13 = new Vector3((float)timedThermostat.icons[4].textureTransform.size[0], (float)timedThermostat.icons[4].textureTransform.size[1]);
                                Vector3 offset13 = new Vector3((float)timedThermostat.icons[4].textureTransform.offset[0], (float)timedThermostat.icons[4].textureTransform.offset[1]);
                                UnityEngine.Color32 color12 = UnityEngine.Color.white;
                                if (timedThermostat.icons[4].enableColors)
                                {
                                    color12 = new UnityEngine.Color32((byte)timedThermostat.icons[4].color.r, (byte)timedThermostat.icons[4].color.g, (byte)timedThermostat.icons[4].color.b, (byte)timedThermostat.icons[4].color.a);
                                }
                                iconModel17.Init(texture13, size13, offset13, color12, null, Vector3.zero, Vector3.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                // Only iconModel14 is attached to the row; the same model is later
                                // handed to the controller.
                                iGui3dEveRowChronothermostatProController.SetIcon(iconModel14);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowChronothermostatProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowChronothermostatProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowChronothermostatProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowChronothermostatProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowChronothermostatProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowChronothermostatProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                // The controller receives the resource manager, this.tmpIcon, the
                                // row's icon model and a true flag, in addition to the node, _eve
                                // and row.
                                chronothermostatMVController item19 = new chronothermostatMVController(timedThermostat, this._eve, iGui3dEveRowChronothermostatProController, m_resources, this.tmpIcon, iconModel14, true, null);
                                this.mvcList.Add(item19);
                                item = iGui3dEveRowChronothermostatProController;
                            }
                            catch (Exception ex16)
                            {
                                if (iGui3dEveRowChronothermostatProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowChronothermostatProController.item.gameObject);
                                    iGui3dEveRowChronothermostatProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [TimedThermostat]: " + ex16.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.RGBLight:
                        {
                            syvelinIGui3dEveRowRGBProController iGui3dEveRowRGBProController = null;
                            try
                            {
                                // RGB light rows get their own row type with the same two-icon
                                // normal and selected layout as Lock and Pulse.
                                iGui3dEveRowRGBProController = msFactory.CreateRGBRow(node.name);
                                iGui3dEveRowRGBProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.RGBLight rGBLight = node as syvelin.Eden.SceneGraph.RGBLight;
                                IconModel iconModel18 = new IconModel();
                                // Reading icons[1] requires at least two icons; a shorter list
                                // throws and gives an error row.
                                Texture2D texture14 = m_resources.GetTexture2D(rGBLight.icons[0].srcId);
                                Texture2D selectedTexture9 = m_resources.GetTexture2D(rGBLight.icons[1].srcId);
                                Vector3 size14 = new Vector3((float)rGBLight.icons[0].textureTransform.size[0], (float)rGBLight.icons[0].textureTransform.size[1]);
                                Vector3 offset14 = new Vector3((float)rGBLight.icons[0].textureTransform.offset[0], (float)rGBLight.icons[0].textureTransform.offset[1]);
                                Vector3 selectedSize8 = new Vector3((float)rGBLight.icons[1].textureTransform.size[0], (float)rGBLight.icons[1].textureTransform.size[1]);
                                Vector3 selectedOffset8 = new Vector3((float)rGBLight.icons[1].textureTransform.offset[0], (float)rGBLight.icons[1].textureTransform.offset[1]);
                                UnityEngine.Color32 color13 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor8 = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (rGBLight.icons[0].enableColors)
                                {
                                    color13 = new UnityEngine.Color32((byte)rGBLight.icons[0].color.r, (byte)rGBLight.icons[0].color.g, (byte)rGBLight.icons[0].color.b, (byte)rGBLight.icons[0].color.a);
                                }
                                // The selected tint is taken from icons[1] only when that icon
                                // enables colours; otherwise the skin's selectionColor stays.
                                if (rGBLight.icons[1].enableColors)
                                {
                                    selectedColor8 = new UnityEngine.Color32((byte)rGBLight.icons[1].color.r, (byte)rGBLight.icons[1].color.g, (byte)rGBLight.icons[1].color.b, (byte)rGBLight.icons[1].color.a);
                                }
                                iconModel18.Init(texture14, size14, offset14, color13, selectedTexture9, selectedSize8, selectedOffset8, selectedColor8, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowRGBProController.SetIcon(iconModel18);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowRGBProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowRGBProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowRGBProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowRGBProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowRGBProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowRGBProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                // rgbLightMVController also gets m_resources and this.tmpIcon with
                                // a true flag, like the TimedThermostat controller.
                                rgbLightMVController item20 = new rgbLightMVController(rGBLight, this._eve, iGui3dEveRowRGBProController, m_resources, this.tmpIcon, true, null);
                                this.mvcList.Add(item20);
                                item = iGui3dEveRowRGBProController;
                            }
                            catch (Exception ex17)
                            {
                                if (iGui3dEveRowRGBProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowRGBProController.item.gameObject);
                                    iGui3dEveRowRGBProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [RGBLight]: " + ex17.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Chart:
                        {
                            syvelinIGui3dEveRowChartProController iGui3dEveRowChartProController = null;
                            try
                            {
                                // Chart rows use one icon without a selected variant, built the
                                // same way as the Browser icon.
                                iGui3dEveRowChartProController = msFactory.CreateChartRow(node.name);
                                iGui3dEveRowChartProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.Chart chart = node as syvelin.Eden.SceneGraph.Chart;
                                IconModel iconModel19 = new IconModel();
                                Texture2D texture15 = m_resources.GetTexture2D(chart.icons[0].srcId);
                                Vector3 size15 = new Vector3((float)chart.icons[0].textureTransform.size[0], (float)chart.icons[0].textureTransform.size[1]);
                                Vector3 offset15 = new Vector3((float)chart.icons[0].textureTransform.offset[0], (float)chart.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color14 = UnityEngine.Color.white;
                                if (chart.icons[0].enableColors)
                                {
                                    color14 = new UnityEngine.Color32((byte)chart.icons[0].color.r, (byte)chart.icons[0].color.g, (byte)chart.icons[0].color.b, (byte)chart.icons[0].color.a);
                                }
                                // A null selected texture, zero selected geometry and a clear
                                // selected colour leave the chart icon with only its normal
                                // appearance.
                                iconModel19.Init(texture15, size15, offset15, color14, null, Vector2.zero, Vector2.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowChartProController.SetIcon(iconModel19);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowChartProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowChartProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowChartProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowChartProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowChartProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowChartProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowChartProController.text.text = node.name;
                                iGui3dEveRowChartProController.text.Update();
                                // chartMVController takes the resource manager followed by two
                                // nulls.
                                chartMVController item21 = new chartMVController(chart, this._eve, iGui3dEveRowChartProController, m_resources, null, null);
                                this.mvcList.Add(item21);
                                item = iGui3dEveRowChartProController;
                            }
                            catch (Exception ex18)
                            {
                                if (iGui3dEveRowChartProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowChartProController.item.gameObject);
                                    iGui3dEveRowChartProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Chart]: " + ex18.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.WeekTimerCalendar:
                        {
                            syvelinIGui3dEveRowWeekTimerCalendarProController iGui3dEveRowWeekTimerCalendarProController = null;
                            try
                            {
                                // Week timer rows also use a single icon with no selected state.
                                iGui3dEveRowWeekTimerCalendarProController = msFactory.CreateWeekTimerCalendarRow(node.name);
                                iGui3dEveRowWeekTimerCalendarProController.baseItemRow.ignoreOptions = true;
                                syvelin.Eden.SceneGraph.WeekTimerCalendar weekTimerCalendar = node as syvelin.Eden.SceneGraph.WeekTimerCalendar;
                                IconModel iconModel20 = new IconModel();
                                Texture2D texture16 = m_resources.GetTexture2D(weekTimerCalendar.icons[0].srcId);
                                Vector3 size16 = new Vector3((float)weekTimerCalendar.icons[0].textureTransform.size[0], (float)weekTimerCalendar.icons[0].textureTransform.size[1]);
                                Vector3 offset16 = new Vector3((float)weekTimerCalendar.icons[0].textureTransform.offset[0], (float)weekTimerCalendar.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color15 = UnityEngine.Color.white;
                                if (weekTimerCalendar.icons[0].enableColors)
                                {
                                    color15 = new UnityEngine.Color32((byte)weekTimerCalendar.icons[0].color.r, ((byte)weekTimerCalendar.icons[0].color.g), ((byte)weekTimerCalendar.icons[0].color.b), ((byte)weekTimerCalendar.icons[0].color.a));
                                }
                                // As in Chart and Browser, only the normal texture, size, offset
                                // and tint are meaningful in this model.
                                iconModel20.Init(texture16, size16, offset16, color15, null, Vector2.zero, Vector2.zero, UnityEngine.Color.clear, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowWeekTimerCalendarProController.SetIcon(iconModel20);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowWeekTimerCalendarProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowWeekTimerCalendarProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowWeekTimerCalendarProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowWeekTimerCalendarProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowWeekTimerCalendarProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowWeekTimerCalendarProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                iGui3dEveRowWeekTimerCalendarProController.text.text = node.name;
                                iGui3dEveRowWeekTimerCalendarProController.text.Update();
                                // The week timer controller receives the resource manager and a
                                // trailing null.
                                weekTimerCalendarMVController item22 = new weekTimerCalendarMVController(weekTimerCalendar, this._eve, iGui3dEveRowWeekTimerCalendarProController, m_resources, null);
                                this.mvcList.Add(item22);
                                item = iGui3dEveRowWeekTimerCalendarProController;
                            }
                            catch (Exception ex19)
                            {
                                if (iGui3dEveRowWeekTimerCalendarProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowWeekTimerCalendarProController.item.gameObject);
                                    iGui3dEveRowWeekTimerCalendarProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [WeekTimerCalendar]: " + ex19.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                    case syvelin.Eden.SceneGraph.EType.Clima:
                        {
                            syvelinIGui3dEveRowClimaProController iGui3dEveRowClimaProController = null;
                            try
                            {
                                // The cast is taken first, but the result is only dereferenced at
                                // icons[0] after the row exists, so a mismatched node creates a
                                // row that the catch then destroys.
                                syvelin.Eden.SceneGraph.Clima clima = node as syvelin.Eden.SceneGraph.Clima;
                                // Clima is the only case that does not set ignoreOptions on its
                                // row.
                                iGui3dEveRowClimaProController = msFactory.CreateRowClima(node.name);
                                IconModel iconModel21 = new IconModel();
                                // One icon serves both states, as in Scenario and Seeker, so only
                                // icons[0] must exist.
                                Texture2D texture17 = m_resources.GetTexture2D(clima.icons[0].srcId);
                                Texture2D selectedTexture10 = m_resources.GetTexture2D(clima.icons[0].srcId);
                                Vector3 size17 = new Vector3((float)clima.icons[0].textureTransform.size[0], (float)clima.icons[0].textureTransform.size[1]);
                                Vector3 offset17 = new Vector3((float)clima.icons[0].textureTransform.offset[0], (float)clima.icons[0].textureTransform.offset[1]);
                                Vector3 selectedSize9 = new Vector3((float)clima.icons[0].textureTransform.size[0], (float)clima.icons[0].textureTransform.size[1]);
                                Vector3 selectedOffset9 = new Vector3((float)clima.icons[0].textureTransform.offset[0], (float)clima.icons[0].textureTransform.offset[1]);
                                UnityEngine.Color32 color16 = UnityEngine.Color.white;
                                UnityEngine.Color32 selectedColor9 = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (clima.icons[0].enableColors)
                                {
                                    color16 = new UnityEngine.Color32((byte)clima.icons[0].color.r, (byte)clima.icons[0].color.g, (byte)clima.icons[0].color.b, (byte)clima.icons[0].color.a);
                                    // With enableColors the selected tint equals the normal tint;
                                    // without it the selected state uses selectionColor.
                                    selectedColor9 = new UnityEngine.Color32((byte)clima.icons[0].color.r, (byte)clima.icons[0].color.g, (byte)clima.icons[0].color.b, (byte)clima.icons[0].color.a);
                                }
                                iconModel21.Init(texture17, size17, offset17, color16, selectedTexture10, selectedSize9, selectedOffset9, selectedColor9, "", false, false, -1f, EEditMode.Normal);
                                iGui3dEveRowClimaProController.SetIcon(iconModel21);
                                if (!node.scene.isGuiMapStyle)
                                {
                                    if (this.rowBkgColorA)
                                    {
                                        iGui3dEveRowClimaProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                        this.rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        iGui3dEveRowClimaProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                        this.rowBkgColorA = true;
                                    }
                                    iGui3dEveRowClimaProController.baseItemRow.isMapStyle = false;
                                }
                                else
                                {
                                    iGui3dEveRowClimaProController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                    iGui3dEveRowClimaProController.baseItemRow.isMapStyle = true;
                                    iGui3dEveRowClimaProController.baseItemRow.withoutBackground = node.disableCircle;
                                }
                                // Shows the sub-menu arrow only when the node has children; a null
                                // children list throws here and produces an error row.
                                if (node.children.Count > 0)
                                {
                                    iGui3dEveRowClimaProController.isArrowSubMenuVisible = true;
                                }
                                // item is assigned before the label and controller are set up; a
                                // throw from either still replaces it with an error row in the
                                // catch.
                                item = iGui3dEveRowClimaProController;
                                iGui3dEveRowClimaProController.text.text = clima.name;
                                // Passes this.tmpIcon with a false flag, where the RGBLight and
                                // TimedThermostat cases pass true.
                                climaMVController item23 = new climaMVController(clima, this._eve, iGui3dEveRowClimaProController, m_resources, this.tmpIcon, false, null);
                                this.mvcList.Add(item23);
                                // This break leaves the switch from inside the try on success; the
                                // break after the catch is reached only after an exception.
                                break;
                            }
                            catch (Exception ex20)
                            {
                                if (iGui3dEveRowClimaProController != null)
                                {
                                    UnityEngine.Object.Destroy(iGui3dEveRowClimaProController.item.gameObject);
                                    iGui3dEveRowClimaProController = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Clima]: " + ex20.Message);
                                item = msFactory.CreateErrorRow();
                                if (this.rowBkgColorA)
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    this.rowBkgColorA = false;
                                }
                                else
                                {
                                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    this.rowBkgColorA = true;
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex21)
            {
                // Logs the whole exception through Unity's Debug.Log and carries on. item keeps
                // whatever value it held when the exception was thrown, which may be null.
                Debug.Log(ex21);
            }
            // Final styling applies to every returned row, error rows included; a null item skips
            // it and leaves bkgColorA unchanged.
            if (item != null)
            {
                // Every returned row gets the skin's background texture, whatever style the case
                // chose.
                item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
                // This colour replaces whatever the case set from rowBkgColorA, map-style colour B
                // included, so the returned row's colour depends on bkgColorA alone. Example:
                // starting with bkgColorA true, a Switch, a failed Lock and a Slider come back A,
                // B, A.
                if (this.bkgColorA)
                {
                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                }
                // Flipped only after a row was actually styled, so unhandled node types do not
                // disturb the alternation.
                this.bkgColorA = !this.bkgColorA;
            }
            // A null return means no row was built for this node.
            return item;
        }
    }
