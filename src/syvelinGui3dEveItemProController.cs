/*
 * Builds and lays out a composite item with a non-interactive skinned background, a centered text,
 * a main button covering the full size and a quarter-size notification button at the right edge.
 * onAwake must run first: it creates the base item, the text and both buttons, places each at a
 * smaller local z than the one before, and subscribes to the base item's change events. Screen and
 * size changes and each Update rerun update_presentation, which resizes the children from the base
 * item size. Layer and transparency changes on the base item are copied to every child.
 */
using UnityEngine;

public class syvelinGui3dEveItemProController : syvelinIGui3dEveItemProController, syvelinIGui3dBaseController 
{
	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dButtonProController _mainButton;
	/// <summary>
	/// Local z of the notification button, the deepest child. It is set once in onAwake and
	/// reported as the item's depth.
	/// </summary>
	private float _zHeight;

	private syvelinIGui3dButtonProController _timerNotificationButton;
	/// <summary>
	/// Fraction of the base size given to the notification button on each axis; 0.25 yields a
	/// quarter of the width and height.
	/// </summary>
	private float _relativeNotificationSize = 0.25f;

	#region syvelinIGui3dEveItemPro interface
	public syvelinIGui3dItem item{ get{return _baseItem;} }
	public syvelinIGui3dMeshText text{ get{return _textItem;} }
	public float zHeight{ get{return _zHeight;} }
	public syvelinIGui3dButtonProController mainButton{ get{return _mainButton;} }
	public syvelinIGui3dButtonProController timerNotificationButton{ get{return _timerNotificationButton;} }
	public void Update()
	{
		update_presentation ();
	}
	#endregion

	#region syvelinIGui3dBaseController interface
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		
		var gameObject = _behaviour.gameObject;
		
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init (gameObject, gameObject.GetComponent<BoxCollider>(), this);
		
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		
		_baseItem.isInteractive = false;	// NON INTERACTIVE FROM HERE
		_baseItem.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_baseItem.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

		// Running local offset for stacking children. Each child is placed at th, and th.z is then
		// moved further negative, so later children get smaller z values.
		var th = new Vector3(0f, 0f, -0.001f);

		_textItem = new syvelinGui3dMeshText ();
		_textItem.Init ();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelinGui3dSystem.skin.textColor;
		_textItem.gameObject.transform.parent = gameObject.transform;
		_textItem.gameObject.transform.localPosition = th;
		th.z += -0.001f;	// SORTING EASY

		_mainButton = syvelinGui3dSystem.Create3dButtonPro ().syvelinController;
		_mainButton.item.name = "_mainButton";
		_mainButton.label = string.Empty;
		_mainButton.item.transform.parent = gameObject.transform;
		_mainButton.item.transform.localPosition = th;
		_mainButton.onGfxStateCallback = onMainButtonGfxState;
		// The notification button then sits at -0.002 plus the main button's own zHeight, so it
		// lies past the whole main button stack.
		th.z += _mainButton.zHeight;

		_timerNotificationButton = syvelinGui3dSystem.Create3dButtonPro ().syvelinController;
		_timerNotificationButton.item.name = "_timerNotificationButton";
		_timerNotificationButton.label = string.Empty;
		_timerNotificationButton.item.transform.parent = gameObject.transform;
		_timerNotificationButton.item.transform.localPosition = th;
		_timerNotificationButton.item.isInteractive = false;	// NON INTERACTIVE
		_timerNotificationButton.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
		_timerNotificationButton.item.mesh.texture = null;
		_timerNotificationButton.onGfxStateCallback = onTimerGfxState;
		_zHeight = th.z;
		th.z += -0.002f;	// SORTING EASY
	}
	
	public void onDestroy()
	{
		_baseItem.Term ();
	}
	#endregion
	#region on callbacks
	private void onScreenChanged(float w, float h)
	{
		update_presentation ();
	}
	
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		var textObj = _textItem.gameObject;
		var layer = oObj.layer;
		_timerNotificationButton.item.layer = layer;
		_mainButton.item.layer = layer;
		textObj.layer = layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation ();
	}

	private void onTransparencyChanged(float transparency)
	{
		var text = _textItem;
		_timerNotificationButton.item.transparency = transparency;
		_mainButton.item.transparency = transparency;
		text.transparency = transparency;
	}

	private void onTimerGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{

	}

	private void onMainButtonGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		
	}
	#endregion
	#region internals
	/// <summary>
	/// Resizes the text to the base item and gives the main button the full base size at local x
	/// and y 0. The notification button gets a quarter of the size and an x of the base width minus
	/// its own width; both buttons keep their z. Example: base size (4, 2, 0) gives a notification
	/// size of (1, 0.5, 0) at x = 3.
	/// </summary>
	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update ();

		var s = _baseItem.size;
		var pos = _mainButton.item.transform.localPosition;
		pos.x = 0f;
		pos.y = 0f;
		_mainButton.item.size = s;
		_mainButton.item.transform.localPosition = pos;

		s = _baseItem.size * _relativeNotificationSize;
		pos = _timerNotificationButton.item.transform.localPosition;
		pos.x = _baseItem.size.x - s.x;
		pos.y = 0f;
		_timerNotificationButton.item.size = s;
		_timerNotificationButton.item.transform.localPosition = pos;
	}
	#endregion
}
