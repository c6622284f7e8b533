/*
 * Builds a floating menu on top of a base button controller. A draggable pad and a 2x2 button
 * matrix are attached to it. While the pad is dragged, onMove turns the pointer's movement
 * direction into an angle from 0 to 360 degrees. That angle lights the matrix button for its
 * quarter of the circle and is written to the console. onAwake must run before Update, because it
 * creates the pad and matrix that the layout uses.
 */
using UnityEngine;

public interface syvelinIGui3dFloatMenuProController : syvelinIGui3dBaseController {
  // Properties //
  // Methods //
}//syvelinIGui3dFloatMenuProController//
public class syvelinGui3dFloatMenuProController : syvelinIGui3dFloatMenuProController {
  // Variables //
  private syvelinIGui3dButtonProController _pad;
  private syvelinIGui3dButtonMatrixProController _test;
  private float _zHeight;
  /// <summary>
  /// Four sectors of 90 degrees, one for each button in the 2x2 matrix built in onAwake.
  /// </summary>
  private int nOfItems = 4;
  // FIELDS ///////////////////////////////////////////////
  private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
  // PROPERTIES /////////////////////////////////////////////
  public syvelinIGui3dItem item  { get { return _base.item; } }
  public syvelinIGui3dMeshText text  { get { return _base.text; } }
  public float zHeight {
    get {
      // _zHeight already holds the base depth from awake time minus 0.001, so this adds the
      // current base depth on top of it.
      return _base.zHeight + _zHeight;
    }
  }//zHeight//

  // OVERRIDE ///////////////////////////////////////////////
  public void Update () {
    _base.Update();
    update_presentation();
  }//Update//

  public void onAwake ( MonoBehaviour behaviour ) {
    // The base is set up first, so item and text exist before their callbacks are subscribed.
    _base.onAwake( behaviour );
    _base.onGfxStateCallback += onGfxState;

    item.onScreenChangedCallback += onScreenChanged;
    item.onLayerChangedCallback += onLayerChanged;
    item.onSizeChangedCallback += onSizeChanged;
    item.onTransparencyCallback += onTransparencyChanged;

    text.anchor = TextAnchor.MiddleLeft;
    text.Update();
    _pad = syvelin.Unity.Gui.System.CreateButton();
    _pad.item.name = "_bar";
    _pad.item.transform.parent = _base.item.transform;
    _pad.onGfxStateCallback += onGfxState;
    // Being draggable is what makes the selection manager raise onMove for the pad.
    _pad.item.isDraggable = true;
    _pad.item.selectionCallbacks.onMoveCallback += onMove;
    _test = syvelin.Unity.Gui.System.CreateButtonMatrix();
    _test.CreateMatrix( 2, 2 );
    _test.item.name = "_test";
    _test.item.transform.parent = _base.item.transform;
    Vector3 v = Vector3.zero;
    // The depth is computed once here; later changes to the base depth only reach zHeight through
    // its _base.zHeight term.
    v.z = _base.zHeight + -0.001f;
    _zHeight = v.z;
  }//onAwake//
  public void onDestroy () {
    _base.onDestroy();
  }//onDestroy//

  private void onScreenChanged ( float w, float h ) {
    update_presentation();
  }//onScreenChanged//
  private void onLayerChanged ( GameObject oObj, int previousLayer ) {
    _pad.item.layer = _test.item.layer = oObj.layer;
  }//onLayerChanged//
  private void onSizeChanged ( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
    update_presentation();
  }//onSizeChanged//
  private void onTransparencyChanged ( float transparency ) {
    _pad.item.transparency = _test.item.transparency = transparency;
  }//onTransparencyChanged//
  private void onGfxState ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
  }//onGfxState//

  // METHODS ////////////////////////////////////////////////
  private void update_presentation () {
    // The pad is a square one row high. The matrix is a square two rows high. Both are offset by
    // half the leftover size, for example a 200x100 base and a 40 row put the pad at (80, -30).
    // The pad sits at z -0.006 and the matrix at -0.001.
    _pad.item.size = new Vector3( msUtility.CalculateHeightRow( 0f ) , msUtility.CalculateHeightRow( 0f ) );
      _pad.item.transform.localPosition = new Vector3(
      ( _base.item.size.x - _pad.item.size.x ) / 2f, 
      -( _base.item.size.y - _pad.item.size.y ) / 2f, 
      -0.006f );
    _test.item.size = new Vector3( msUtility.CalculateHeightRow( 0f ) * 2, msUtility.CalculateHeightRow( 0f ) * 2 );

    _test.item.transform.localPosition = new Vector3(
      ( _base.item.size.x - _test.item.size.x ) / 2f, 
      -( _base.item.size.y - _test.item.size.y ) / 2f, 
      -0.001f );
  }//update_presentation//

  private void onMove ( syvelinSelectionManager.SelectionData oData ) {
    // The direction of this frame's pointer movement is used. A zero delta normalizes to zero,
    // Atan2(0,0) gives 0, and the first button is lit.
    float angle = Angle( syvelinHIDManager.deltaPosition.normalized );
    syvelin.Console.WriteLine( angle );
  }//onMove//

  /// <summary>
  /// Atan2 returns values from -180 to 180, so after the shift the angle lies in [0, 360). As a
  /// side effect it also recolours the matrix.
  /// </summary>
  private float Angle ( Vector3 rotationVector ) {//funzione di calcolo dell'angolo
    float angle = Mathf.Atan2( rotationVector.y, rotationVector.x ) * Mathf.Rad2Deg;//atan2 restituisce radianti, conversione in gradi
    if ( angle < 0f ) {
      angle += 360f;//se l'angolo è negativo aggiungilo ad un cerchio da 360
    }//if//
    itemSelected( angle );
    return angle;//ritorna angolo//
  }//Angle//
  private float itemSelected ( float angle ) {
    // The value returned is always -1; the visible result is the button colouring.
    float turnBack = -1f;

    //Confronto per colorare i bottoni
    if ( angle > 360f ) {
      return -1f;//return
    } else {
      int actIndex = (int)( ( angle / 360f ) * nOfItems );//indice roulet (exp:120,/(360)*4=1.3333 -> 1)
      int i = 0;
      // The button whose place in enumeration order equals the sector index turns white, and every
      // other button turns black.
      foreach ( syvelinIGui3dButtonProController button in _test.buttons ) {
        if ( i == actIndex ) {
          button.item.mesh.color = Color.white;
        }//if//
        else {
          button.item.mesh.color = Color.black;
        }//else//
        // Each mesh is updated so the new colour shows.
        button.item.mesh.Update();//update dei cambiamenti
        i++;
      }//foreach//
    }//if//
    return turnBack;
  }//itemSelected//
}//syvelinGui3dFloatMenuProController//
