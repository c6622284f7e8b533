/*
 * Builds a loader panel on top of a button controller. onAwake sets up the base background and
 * text from the skin, then parents a slider under the base item. The slider's meshes are marked
 * empty and its handler is not interactive. Screen changes, size changes and Update all run the
 * same layout routine. That routine places the text near the top and the slider in the bottom
 * half. Layer and transparency changes are copied to the slider. onAwake must run before Update or
 * any callback, because those use the slider it creates.
 */
using UnityEngine;

public class syvelinGui3dEveLoginLoaderProController : syvelinIGui3dEveLoginLoaderProController, syvelinIGui3dBaseController {

    #region Private Fields
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dSliderProController _slider;
    /// <summary>
    /// Holds the base zHeight at awake time minus 0.001. The zHeight property adds the current base
    /// zHeight to it. For example, with a base zHeight of 0 the property returns -0.001.
    /// </summary>
    private float _zHeight;

    private syvelinIGui3dEveListViewProControllerProEvent _onCloseListView;
    #endregion

    #region Properties
    public syvelinIGui3dSliderProController Slider {
        get { return _slider; }
    }
    #endregion

    #region syvelinIGui3dEveLoginLoaderProController
    #region Properties
    public syvelinIGui3dItem item {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text {
        get { return _base.text; }
    }

    public float zHeight {
        get { return _base.zHeight + _zHeight; }
    }

    public string label {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }
    #endregion
    /// <summary>
    /// Updates the base button first, then redoes the text and slider layout so it follows any size
    /// the base has just applied.
    /// </summary>
    public void Update() {
        _base.Update();
        update_presentation();
    }

    public syvelinIGui3dEveListViewProControllerProEvent onCloseListView {
        get { return _onCloseListView; }
        set { _onCloseListView = value; }
    }

    #endregion

    #region syvelinIGui3dBaseController
    public void onAwake(MonoBehaviour behaviour) {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;

        // The panel's colour and texture come from the global skin, so this needs the GUI system
        // to be set up before Awake.
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _base.text.overflow = false;
        _base.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _base.text.Update();

		// item returns _base.item, so these subscriptions only work after _base.onAwake above.
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;
        
        text.anchor = TextAnchor.UpperCenter;
        text.text = string.Empty;
        text.Update();

        Vector3 localPosition = Vector3.zero;
        // Only the z of this vector is used, and it becomes the stored _zHeight below.
        localPosition.z = _base.zHeight + (-0.001f);

        _slider = syvelin.Unity.Gui.System.CreateSlider();
        // Parenting under the base item makes the slider's position in update_presentation
        // relative to the panel.
        _slider.item.transform.parent = _base.item.transform;
        // Marks the slider's track and handler meshes as empty and turns off handler interaction.
        _slider.handler.item.mesh.isEmpty = true;
        _slider.item.mesh.isEmpty = true;
        _slider.handler.item.isInteractive = false;
        _zHeight = localPosition.z;
    }
    
    public void onDestroy() {
        _base.onDestroy();
    }
    #endregion

    private void onScreenChanged( float w, float h ) {
        update_presentation();
    }

    private void onLayerChanged( GameObject oObj, int previousLayer ) {
        // Keeps the slider on the same render layer as the panel when the panel's layer changes.
        _slider.item.layer = oObj.layer;
    }

    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
        update_presentation();
    }

	private void onTransparencyChanged( float transparency ) {
        _slider.item.transparency = transparency;
    }
    #region States
    private void onGfxState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
      
    }
    #endregion

    #region Private Functions
    private void update_presentation() {
        // The font size follows the height of row 0 from msUtility rather than the panel's own
        // size.
        _base.text.fontSize = msUtility.CalculateHeightRow(0) * 0.2f;
        // Moves the text down by a sixteenth of the panel height. For example, a height of 160
        // gives an offset of -10.
        _base.text.offset = new Vector3( 0f, -_base.item.size.y/16f );
        
        // The slider spans the full panel width and half its height.
        _slider.item.size = new Vector3(_base.item.size.x, _base.item.size.y/2); 
        // The x term is always 0 because both widths are equal. The y term puts the slider in the
        // lower half: with a panel height of 100 the slider is 50 high at y -50. A z of -0.001
        // keeps it just in front of the panel.
        _slider.item.transform.localPosition = new Vector3((_base.item.size.x - _slider.item.size.x ) / 2, -(_base.item.size.y - _slider.item.size.y), -0.001f);

    }
    #endregion
    #region Functions
    /// <summary>
    /// Unlike the label setter, this also calls Update on the text so the new message is rebuilt at
    /// once.
    /// </summary>
    public void setInfo(string message) {
        _base.text.text = message;
        _base.text.Update();
    }

    #endregion
    
}
