/*
 * Shows one level of a tree as a scrollable vertical list of rows in a 3D GUI, wrapping a button
 * controller that supplies the background mesh, text and events. setTree fills the list from a
 * node's children. Clicking a row whose child has children calls setTree again on that child, so
 * the user drills down one level at a time. Clicking a leaf raises onElementClicked instead.
 * onAwake must run before Update or setTree, because it creates the inner list they use.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// obj is the clicked child cast to Base, so it is null when that child is not a Base.
/// </summary>
public delegate void syvelinIGui3dEveTreeNavigatorProEvent ( syvelinIGui3dEveTreeNavigatorProController sender, syvelin.Eden.SceneGraph.Base obj );
public interface syvelinIGui3dEveTreeNavigatorProController : syvelinIGui3dBaseController {
  // Properties //
  syvelin.Tree currentNode { get; }
  syvelinIGui3dEveTreeNavigatorProEvent onElementClicked { get; set; }
  // Methods //
	void setTree(syvelin.Tree tree, syvelin.Unity.ResourcesManager resources, msUtility.EInterfaceLayer interfaceLayer);
}//syvelinIGui3dEveTreeNavigatorProController//


public class syvelinGui3dEveTreeNavigatorProController : syvelinIGui3dEveTreeNavigatorProController {
  // Variables //
  private syvelinIGui3dListProController _list;
  /// <summary>
  /// Set in onAwake to the base height minus 0.001, so zHeight returns base plus this offset; with
  /// a base height of 0.01 that gives 0.019.
  /// </summary>
  private float _zHeight;
  /// <summary>
  /// Replaced only when setTree receives a node with at least one child.
  /// </summary>
  private syvelin.Tree _currentNode;
  private syvelinIGui3dEveTreeNavigatorProEvent _onElementClicked;

  // FIELDS ///////////////////////////////////////////////
  private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
  // PROPERTIES /////////////////////////////////////////////
  public syvelinIGui3dItem item  { get { return _base.item; } }
  public syvelinIGui3dMeshText text  { get { return _base.text; } }
  public float zHeight {
    get {
      return _base.zHeight + _zHeight;
    }
  }//zHeight//

  public syvelin.Tree currentNode {
    get { return _currentNode; }
  }//currentNode//
  public syvelinIGui3dEveTreeNavigatorProEvent onElementClicked {
    get { return _onElementClicked; }
    set { _onElementClicked = value; }
  }//onElementClicked//

  // OVERRIDE ///////////////////////////////////////////////
  public void Update () {
    _base.Update();
    // Runs every frame, so row striping and layout are reapplied even when nothing changed.
    update_presentation();
  }//Update//

  public void onAwake ( MonoBehaviour behaviour ) {
    _base.onAwake( behaviour );
    // The handler is empty, so this subscription has no visible effect.
    _base.onGfxStateCallback += onGfxState;

    _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

    // These callbacks keep the inner list's size, layer and transparency in step with the
    // background item.
    item.onScreenChangedCallback += onScreenChanged;
    item.onLayerChangedCallback += onLayerChanged;
    item.onSizeChangedCallback += onSizeChanged;
    item.onTransparencyCallback += onTransparencyChanged;

    text.anchor = TextAnchor.MiddleLeft;
    text.text = string.Empty;
    text.Update();

    Vector3 v = Vector3.zero;
    v.z = _base.zHeight + -0.001f;

    _list = syvelin.Unity.Gui.System.CreateList();
    // Parenting to the background transform makes the list follow it; its own mesh is made fully
    // transparent so only the rows show.
    _list.item.transform.parent = _base.item.transform;
    _list.item.mesh.texture = null;
    _list.item.mesh.color = new Color(0,0,0,0);
    _list.item.name = "_list";
    _list.horizontal = false;
    _list.scrollBar.item.isActive = true;
    _list.outline = false;
    _list.centerItems = false;
    _list.scrollable = true;

    _zHeight = v.z;
  }//onAwake//
  public void onDestroy () {
    _base.onDestroy();
  }//onDestroy//

  private void onScreenChanged ( float w, float h ) {
    update_presentation();
  }//onScreenChanged//
  private void onLayerChanged ( GameObject oObj, int previousLayer ) {
    _list.item.layer = oObj.layer;
  }//onLayerChanged//
  private void onSizeChanged ( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
    update_presentation();
  }//onSizeChanged//
  private void onTransparencyChanged ( float transparency ) {
    _list.item.transparency = transparency;
  }//onTransparencyChanged//
  private void onGfxState ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
  }//onGfxState//

  // METHODS ////////////////////////////////////////////////
  private void update_presentation () {
    // Dividing the height by one row's height tiles the background texture once per row; a height
    // of three rows gives a vertical tiling of 3.
    _base.item.mesh.textureSize = new Vector2( 1f, _base.item.size.y / msUtility.CalculateHeightRow( 0f ) );

    _list.item.size = _base.item.size;

    // The list is given the same size as the background just above, so the x and y offsets come
    // out as zero and only the -0.001 z moves it in front.
    _list.item.transform.localPosition = new Vector3(
      ( _base.item.size.x - _list.item.size.x ) / 2f,
      -( _base.item.size.y - _list.item.size.y ) / 2f,
      -0.001f
    );
    // The first row gets colour A and the rows then alternate A, B, A, and so on.
    bool isColorA = true;
    foreach ( syvelinIGui3dBaseController child in _list.children ) {
      if ( isColorA ) {
        child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
      } else {
        child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
      }//if//
      isColorA = !isColorA;
    }//foreach//
    _list.Reorder( false );
    _list.Update();
  }//update_presentation//

  public void setTree ( syvelin.Tree tree, syvelin.Unity.ResourcesManager resources, msUtility.EInterfaceLayer interfaceLayer ) {

    // id is the child's index in tree.children. It is stored as a string in the row data and
    // parsed back in the click handlers to fetch the child with GetChildByIndex.
    int id = 0;//use for callbacks
    // Restituisce gli elementi in contenuti nell'albero in esame
    if ( tree == null || tree.children.Count == 0 ) {
      //alcune volte capita che questa sezione venga chiamta erroneamente per cui si è resa necessaria l'aggiunta di un controllo aggiuntivo
      return;
    } else {
      _currentNode = tree;
      // Clears the previous level's rows, so only the new node's children are shown.
      _list.RemoveAllItems( true );
      foreach ( syvelin.Tree child in tree.children ) {
        syvelinIGui3dEveRowUserProController rowUser = msFactory.CreateRowUser( "test" );
        rowUser.data = new CheckInUserModel( );
        rowUser.data.id = id.ToString();
        // A child that is not a Base still gets a row, but with no name, icon or disabled state.
        if ( child is syvelin.Eden.SceneGraph.Base ) {
          syvelin.Eden.SceneGraph.Base sceneGraph = child as syvelin.Eden.SceneGraph.Base;
          rowUser.item.name = sceneGraph.name;
          rowUser.text.text = sceneGraph.name;
          // An icon is added only when the node has at least one icon and has children; the first
          // icon is used, tinted white unless enableColors is set.
          if ( sceneGraph.icons.Count > 0 && child.children.Count > 0 ) {
            IconModel oIconData = new IconModel();
            Texture2D oTexture = resources.GetTexture2D( sceneGraph.icons[0].srcId );
            Vector3 size = new Vector3( sceneGraph.icons[0].textureTransform.size[0], sceneGraph.icons[0].textureTransform.size[1] );
            Vector3 offset = new Vector3( sceneGraph.icons[0].textureTransform.offset[0], sceneGraph.icons[0].textureTransform.offset[1] );
            Color32 color = Color.white;
            if ( sceneGraph.icons[0].enableColors ) {
              color = new Color32( sceneGraph.icons[0].color.r, sceneGraph.icons[0].color.g, sceneGraph.icons[0].color.b, sceneGraph.icons[0].color.a );
            }//if//
            oIconData.Init( oTexture, size, offset, color, oTexture, size, offset, color );//inserimento icona
            rowUser.SetIcon( oIconData );
          }//if//
          rowUser.text.Update();
          msUtility.EInterfaceType type = msUtility.EInterfaceType.List;
          if ( sceneGraph.scene.isGuiMapStyle ) {
            type = msUtility.EInterfaceType.Map;
          }//if//
          // Whether a row is disabled depends on the node type, on whether its scene uses map
          // style, and on the requested interface layer.
          rowUser.IsDisable = !msUtility.IsDrawable( sceneGraph.eType, type, interfaceLayer );
        }//if//
        if ( child.children.Count > 0 ) {
          rowUser.baseItemRow.isArrowSubMenuVisible = true;
        }//if//
        rowUser.baseItemRow.Update();
        _list.AddItem( rowUser, null );

        // The handlers capture tree, the node being listed, not the child. Branch rows navigate
        // even when disabled, while disabled leaf rows do nothing when clicked.
        if ( child.children.Count > 0 ) {
          rowUser.onClickedCallback = delegate ( syvelinIGui3dEveRowUserProController sender ) {
            setTree( tree.GetChildByIndex( int.Parse(sender.data.id) ), resources, interfaceLayer );
          };
        } else {
          rowUser.onClickedCallback = delegate ( syvelinIGui3dEveRowUserProController sender ) {
            if ( !sender.IsDisable && _onElementClicked != null ) {
              _onElementClicked( this, tree.GetChildByIndex( int.Parse(sender.data.id) ) as syvelin.Eden.SceneGraph.Base );
            }//if//
          };
        }//if//

        id++;
      }//foreach//
    }//if//
    // This line is reached only after a successful fill, because the early return above skips it.
    update_presentation();
  }//SetTree//
}//syvelinGui3dEveTreeNavigatorProController//
