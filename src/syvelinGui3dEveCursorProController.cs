/*
 * Holds the state of the blinking cursor and drives it through a wrapped button controller whose
 * item and text it exposes. onAwake must run first: it stores the MonoBehaviour, hides the item
 * (alpha 0, no texture, empty text, inactive) and subscribes to the item's screen, layer, size and
 * transparency callbacks. Start shows the item in colorA and starts the blink coroutine matching
 * blinkMode on that behaviour. Stop makes the mesh opaque and stops the coroutines, and Hide stops
 * and then restores colorA and deactivates the item. The running flag that Start sets and Stop
 * clears is what the MonoBehaviour's OnEnable reads through GetValue to decide whether to resume
 * blinking.
 */
using UnityEngine;

public class syvelinGui3dEveCursorProController : syvelinIGui3dEveCursorProController, syvelinIGui3dBaseController
{
	private MonoBehaviour _behaviour;
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	private Color32 _colorA = Color.white;
	
	private bool _isOnAnimation;
	private EBlinkType _blinkMode;

	public syvelinGui3dEveCursorProController() {}
	//=====================================================

	public Color32 colorA {
		get { return _colorA; }
		set { _colorA = value; }
	} //Fim do Get e Set colorA

	public EBlinkType blinkMode {
		get { return _blinkMode; }
		set { _blinkMode = value; }
	} // Get e Set blinkMode

	public Texture2D cursorTexture {
		get { return _base.item.mesh.texture; }
		// Calls mesh.Update right after the assignment, the same pattern these controllers follow
		// whenever a mesh setting changes.
		set {
			_base.item.mesh.texture = value;
			_base.item.mesh.Update ();
		}
	} //Fim do Get e Set cursorTexture


	public syvelinIGui3dItem item {
		get { return _base.item; }
	} //Fim do Get item


	public syvelinIGui3dMeshText text {
		get { return _base.text; }
	} //Fim do Get text


	/// <summary>
	/// Set to 0 in onAwake and not changed afterwards, so zHeight equals the wrapped controller's
	/// zHeight.
	/// </summary>
	private float _zHeight;
	public float zHeight {
		get { return _base.zHeight + _zHeight; }
	}






	public void Update() {
		_base.Update();
		update_presentation();
	}

	
	public void onAwake(MonoBehaviour behaviour) {
		_behaviour=behaviour;
		
		// --------------------------------- //
		_base.onAwake (behaviour);
		// The wrapped controller is awakened before its item, text and callbacks are used below.
		_base.onGfxStateCallback += onGfxState;

		_base.item.mesh.color = new Color (255.0f, 255.0f, 255.0f, 0.0f);
		_base.item.mesh.texture = null;

		_base.text.text = string.Empty;
		_base.text.Update();

		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;

		_base.item.isActive = false;
		
		Vector3 oPos = Vector3.zero;
		_zHeight = oPos.z;
	} //Fim do onAwake()




	public void onDestroy() {
		_base.onDestroy ();
	} //Fim do onDestroy()




	private void onScreenChanged(float w, float h) {
		update_presentation ();
	} //Fim do onScreenChanged()




	/// <summary>
	/// Copies the layer of the object that reported the change onto the item.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer) {
		_base.item.layer = oObj.layer;
	} //Fim do onLayerChanged()




	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation ();
	} //Fim do onSizeChanged()




	private void onTransparencyChanged(float transparency) {
		_base.item.transparency = transparency;
	} //Fim do onTransparencyChanged()





	private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
	} //Fim do onGfxState()



	
	private void update_presentation() {
	} //Fim do update_presentation()




	public void Start() {
		// Without a behaviour stored by onAwake, co_Manager does nothing, yet the item still
		// becomes visible and the running flag is still set.
		_base.item.mesh.color = _colorA;
		_base.item.isActive = true;

		co_Manager (true);

		_isOnAnimation = true;
	} //Fim do Start()


	public void Stop() {
		// Forces full opacity before co_Manager runs, so the cursor ends visible even when no
		// behaviour was stored and co_Manager skips its work.
		_base.item.mesh.color = new Color (_base.item.mesh.color.r, _base.item.mesh.color.g, _base.item.mesh.color.b, 1f);
		co_Manager (false);

		_isOnAnimation = false;
	} //Fim do Stop()


	public void Hide() {
		Stop ();

		// Once Stop has made it opaque, the color goes back to colorA and the item is deactivated.
		_base.item.mesh.color = _colorA;
		_base.item.isActive = false;
	} //Fim do Hide()


	public bool GetValue() {
		return _isOnAnimation;
	} //Fim do GetValue()




	/// <summary>
	/// Starts or stops the blink coroutines by method name on the stored behaviour, so that
	/// behaviour must define co_BlinkNormal and co_BlinkFade. With start true it picks the period
	/// from blinkMode: 0.5, 0.3 or 1 s for the normal modes, and 0.07, 0.04 or 0.09 s per fade
	/// step. With start false it stops every coroutine on that behaviour and sets alpha to 255.
	/// </summary>
	private void co_Manager (bool start)
	{
		if (_behaviour != null) {
			
			if (start == true) {
				
				switch (_blinkMode) {
				case EBlinkType.Normal: 
					_behaviour.StopAllCoroutines ();
					_behaviour.StartCoroutine ("co_BlinkNormal", 0.5f); 
					break;
                
				case EBlinkType.NormalRapid: 
					_behaviour.StopAllCoroutines ();
					_behaviour.StartCoroutine ("co_BlinkNormal", 0.3f); 
					break;
                
				case EBlinkType.NormalSlow: 
					_behaviour.StopAllCoroutines ();
					_behaviour.StartCoroutine ("co_BlinkNormal", 1f); 
					break;
                
				case EBlinkType.Fade: 
					_behaviour.StopAllCoroutines (); 
					_behaviour.StartCoroutine ("co_BlinkFade", 0.07f); 
					break;
                
				case EBlinkType.FadeRapid: 
					_behaviour.StopAllCoroutines (); 
					_behaviour.StartCoroutine ("co_BlinkFade", 0.04f); 
					break;
                
				case EBlinkType.FadeSlow: 
					_behaviour.StopAllCoroutines (); 
					_behaviour.StartCoroutine ("co_BlinkFade", 0.09f); 
					break;
                
				}
			} else {
				// The color is read before stopping so that its RGB carries into the opaque color
				// written afterwards.
				Color32 cl = (Color32)_base.item.mesh.color; 
				_behaviour.StopAllCoroutines ();
				_base.item.mesh.color = new Color32 (cl.r, cl.g, cl.b, (byte)255);
			}
		}
	} //Fim do co_Manager()
}
