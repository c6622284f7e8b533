/*
 * Drives one row of a 3D login list: a non-interactive base item with a text label, a swipeable
 * main button carrying a shadow and a favourite star, and a red edit button with an icon. onAwake
 * must run before anything else, since it creates every child and wires their callbacks that the
 * other members use. Screen and size changes on the base item feed update_presentation, which lays
 * the children out from the base size. A left swipe enters edit mode and starts co_open on the
 * host behaviour; a right swipe, or a click while in edit mode, starts co_close, and a click
 * outside edit mode reports a login.
 */
using UnityEngine;


using syvelinButton = syvelinGui3dButtonController;

public class syvelinGui3dLogin2ItemController : syvelinIGui3dLogin2ItemController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Starts at -1 until a caller assigns an ID.
	/// </summary>
	public int ID
	{
		get { return _ID; }
		set { _ID = value; }
	}

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}

	public float zHeight
	{
		get { return 0.0f; }
	}

	/// <summary>
	/// Recomputes the whole layout on every call, not only when the size or screen changes.
	/// </summary>
	public void Update()
	{
		update_presentation();
	}

	public bool isInEditMode
	{
		get { return _isInEditMode; }
	}

	public syvelinIGui3dButtonController slideItem
	{
		get { return _slideItem; }
	}

	public syvelinIGui3dButtonController favoriteItem
	{
		get { return _favoriteItem; }
	}

	public syvelinIGui3dButtonController editItem
	{
		get { return _editItem; }
	}

	public syvelinLogin2ItemProperties properties
	{
		get { return _properties; }
		// Assigning pushes colour, texture, name and favourite state onto the children at once, so
		// it needs onAwake to have created them first.
		set { _properties = value; set_properties(); }
	}

	public syvelinIGui3dLogin2Controller loginItem
	{
		get { return _loginItemRef; }
		set { _loginItemRef = value; }
	}

	public syvelinLogin2ItemOnLoginCallback onLoginCallback
	{
		get { return _onLoginCallback; }
		set { _onLoginCallback = value; }
	}

	public syvelinLogin2ItemOnLoginCallback onStartEditMode
	{
		get { return _onStartEditMode; }
		set { _onStartEditMode = value; }
	}

	public syvelinLogin2ItemOnLoginCallback onEditClickedCallback
	{
		get { return _onEditClickedCallback; }
		set { _onEditClickedCallback = value; }
	}

	/// <summary>
	/// Stopping every coroutine first keeps an opening animation from running alongside the closing
	/// one; the close only starts while the base object is active in the hierarchy, because Unity
	/// cannot start a coroutine on an inactive object.
	/// </summary>
	public void ExitFromEditMode()
	{
		_behaviour.StopAllCoroutines();
		if (_baseItem.isActiveInHierarchy)
			_behaviour.StartCoroutine("co_close");
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		// init behaviour
		_behaviour = behaviour;

		// init gui3d item
		var go = _behaviour.gameObject;
		// Children sit at small negative z steps so they stack in depth; this offset drops by
		// another 0.01 after the text is placed, so the slide and favourite buttons sit at -0.02
		// locally.
		var offsetText = new Vector3(0.0f, 0.0f, -0.01f);

		// init item
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(go, go.GetComponent<BoxCollider>(), this, 0);

		// assign callbacks
		_baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		_baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
		_baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);

		// _baseItem Startup
		_baseItem.isInteractive = false;
		_baseItem.mesh.isTrasparent = true;
		_baseItem.mesh.Update();

		// _textItem Startup
		_textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.editable = false;
		_textItem.gameObject.transform.parent = go.transform;
		_textItem.gameObject.transform.localPosition = offsetText;

		offsetText.z -= 0.01f;

		// 3d item button
		_slideItem = syvelinGui3dSystem.Create3dButton().syvelinController;
		_slideItem.item.gameObject.name = "_slideItem";
		_slideItem.item.isGesturable = true;
		
		_slideItem.item.onGestureCallback += new syvelinOnGestureCallback(onMainGesture);
		// Set so a drag on the main button is meant to end as a lost click rather than a click,
		// keeping a swipe from also logging in.
		_slideItem.item.selectionCallbacks.lostClickIfDragged = true;
		_slideItem.item.selectionCallbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback(onMainDown);
		_slideItem.item.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(onMainUp);
		_slideItem.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onMainClicked);
		_slideItem.item.selectionCallbacks.onLostClickCallback += new syvelinSelectionCallbacks.syvelinOnLostClickCallback(onMainLost);
		_slideItem.item.selectionCallbacks.onMoveCallback += new syvelinSelectionCallbacks.syvelinOnMoveCallback((oData) => { });
		_slideItem.item.gameObject.transform.parent = go.transform;
		_slideItem.item.gameObject.transform.localPosition = offsetText;

		_slideItem.text.editable = false;
		// The name label is bold, centred and 1.5 times the system font size.
		_slideItem.text.fontSize = syvelinGui3dSystem.fontSize * 1.5f;
		_slideItem.text.anchor = TextAnchor.MiddleCenter;
		_slideItem.text.color = syvelinGui3dSystem.fontColor;
		_slideItem.text.fontStyle = FontStyle.Bold;
		_slideItem.text.Update();		

		//
		// shadow under slideItem
		_shadow = syvelinGui3dSystem.Create3dBackground().syvelinController;
		_shadow.item.gameObject.name = "_shadow";
		_shadow.item.isInteractive = false;
		_shadow.item.mesh.color = Color.black;
		_shadow.item.mesh.texture = syvelinGui3dSystem.defaultCircleShadowTexture;
		_shadow.item.mesh.Update();
		_shadow.text.gameObject.SetActive(false);
		// Parented to the slide button, so the shadow follows it wherever it moves.
		_shadow.item.gameObject.transform.parent = _slideItem.item.transform;
		_shadow.item.gameObject.transform.localPosition = new Vector3(offsetText.x, offsetText.y, -0.011f);

		//
		// favorite button
		_favoriteItem = syvelinGui3dSystem.Create3dButton().syvelinController;
		_favoriteItem.item.gameObject.name = "_favoriteItem";
		_favoriteItem.item.mesh.color = Color.white;
		_favoriteItem.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;

		// The star shows the skin's selection colour while held and returns to white on release.
		_favoriteItem.onUpCallback += new syvelinButtonOnUpCallback((oBtn) =>
		{
			_favoriteItem.item.mesh.color = Color.white;
		});

		_favoriteItem.onDownCallback += new syvelinButtonOnDownCallback((oBtn) =>
		{
			_favoriteItem.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
		});

		// Get packs the icon's atlas rectangle into a Vector4: size in x and y, offset in z and w.
		var v4 = syvelinGui3dSystem.skin.icons.Get("starred");
		_favoriteItem.item.mesh.textureSize = new Vector2(v4.x, v4.y);
		_favoriteItem.item.mesh.textureOffset = new Vector2(v4.z, v4.w);

		_favoriteItem.texture = syvelinGui3dSystem.skin.icons.texture;
		_favoriteItem.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;		

		_favoriteItem.item.selectionCallbacks.lostClickIfDragged = true;
		_favoriteItem.onClickedCallback += new syvelinButtonOnClickedCallback(onFavoriteCliecked);
		// As a child of the slide button the star moves with it; parentNotify lets its selection
		// reach the slide button's child notifications.
		_favoriteItem.item.gameObject.transform.parent = _slideItem.item.gameObject.transform;
		_favoriteItem.item.gameObject.transform.localPosition = offsetText;
		_favoriteItem.item.selectable.parentNotify = true;

		//
		// callback _baseItem if _slideItem is pressed
		_slideItem.item.selectable.onChildrenNotify += new syvelinSelectable.syvelinOnChildrenNotify((oData) =>
		{
			// Relays child notifications from the slide button, including the star's, to whatever
			// is subscribed on the base item; the null check skips the call when nobody is.
			if (_baseItem.selectable.onChildrenNotify != null)
				_baseItem.selectable.onChildrenNotify(oData);
		});

		//
		// edit button
		_editItem = syvelinGui3dSystem.Create3dButton().syvelinController;
		_editItem.item.gameObject.name = "_editItem";
		// Parented to the base object rather than the slide button, so it stays put while the
		// slide button moves; z -0.015 puts it between the text and the slide button in depth.
		_editItem.item.gameObject.transform.parent = go.transform;
		_editItem.item.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.015f);

		// The edit icon shows its selected texture only while the edit button is held.
		_editItem.onUpCallback += new syvelinButtonOnUpCallback((oBtn) =>
		{
			_editIcon.selected = false;
			_editIcon.Update();
		});

		_editItem.onDownCallback += new syvelinButtonOnDownCallback((oBtn) =>
		{
			_editIcon.selected = true;
			_editIcon.Update();
		});

		_editItem.onClickedCallback += new syvelinButtonOnClickedCallback(onEditClicked);
		_editItem.item.mesh.color = Color.red;
		_editItem.text.color = Color.white;

		_editIcon = syvelinGui3dSystem.Create3dButton().syvelinController;
		_editIcon.item.gameObject.name = "_editIcon";
		_editIcon.item.gameObject.transform.parent = _editItem.item.transform;
		_editIcon.item.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
		// The icon takes no input itself; the edit button's down and up handlers toggle its
		// selected state.
		_editIcon.item.isInteractive = false;
		_editIcon.texture = syvelinGui3dSystem.skin.icons.texture;
		_editIcon.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
		v4 = syvelinGui3dSystem.skin.icons.Get("edit");
		_editIcon.item.mesh.textureSize = new Vector3(v4.x, v4.y);
		_editIcon.item.mesh.textureOffset = new Vector3(v4.z, v4.w);
		_editIcon.Update();
	}

	public void onDestroy()
	{
		_baseItem.Term();
	}

	public void onStartEditModeCallback()
	{
		// The callback runs before the flag is set, so subscribers still see isInEditMode as
		// false.
		if (onStartEditMode != null)
			onStartEditMode(this);
		_isInEditMode = true;
	}

	public void onEndEditModeCallback()
	{
		_isInEditMode = false;
	}

	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Copies the host object's new layer onto the shadow, the buttons, the icon and the text
	/// object, so all of them render and are picked under the same layer settings.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		var go = _textItem.gameObject;
		var layer = oObj.layer;
		_shadow.item.layer = layer;
						layer = layer;
		_editIcon.item.layer = layer;
						layer = layer;
		_editItem.item.layer = layer;
						layer = layer;
		_favoriteItem.item.layer = layer;
						layer = layer;
		_slideItem.item.layer = layer;
		go.layer = layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	void onMainDown(syvelinSelectionManager.SelectionData oData)
	{
		// Alpha is forced to 1 so a translucent skin colour still fully tints the button and label
		// while pressed.
		var color = syvelinGui3dSystem.skin.selectionColor;
		color.a = 1.0f;

		_slideItem.item.mesh.color = _slideItem.text.color = color;
		_slideItem.text.Update();
	}

	void onMainUp(syvelinSelectionManager.SelectionData oData)
	{
		// Release restores the colours stored in properties; onMainLost does the same when a press
		// ends without a click.
		_slideItem.item.mesh.color = _properties.color;
		_slideItem.text.color = _properties.nameColor;
		_slideItem.text.Update();
	}

	void onMainClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Outside edit mode a click is a login request; inside edit mode the same click closes the
		// row instead.
		if (_isInEditMode == false)
		{			
			if (_onLoginCallback != null)
				_onLoginCallback(this);
		}
		else
		{
			_behaviour.StopAllCoroutines();
			if (_baseItem.isActiveInHierarchy)
				_behaviour.StartCoroutine("co_close");
		}
	}

	void onMainLost(syvelinSelectionManager.SelectionData oData)
	{
		_slideItem.item.mesh.color = _properties.color;
		_slideItem.text.color = _properties.nameColor;
		_slideItem.text.Update();
	}

	void onMainGesture(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
	{
		switch (eGesture)
		{
			case (syvelinGestureCallbacks.EGesture.Left):
			{
				// The flag is set even when the base object is inactive and no opening coroutine
				// starts; a right swipe does not clear it, only onEndEditModeCallback does.
				_isInEditMode = true;
				_behaviour.StopAllCoroutines();
				if (_baseItem.isActiveInHierarchy)
					_behaviour.StartCoroutine("co_open");
				break;
			}
			case (syvelinGestureCallbacks.EGesture.Right):
			{
				_behaviour.StopAllCoroutines();
				if (_baseItem.isActiveInHierarchy)
					_behaviour.StartCoroutine("co_close");
				break;
			}
		}
	}

	void onFavoriteCliecked(syvelinIGui3dButtonController oFavorite)
	{
		// The star is toggled first, and properties and the login controller are only touched when
		// the new state differs from the stored favourite.
		oFavorite.selected = !oFavorite.selected;
		oFavorite.Update();

		if (_properties.favorite != oFavorite.selected)
		{
			_properties.favorite = oFavorite.selected;
			_loginItemRef.SetLoginFavorite(this);
		}
	}

	void onEditClicked(syvelinIGui3dButtonController oEdit)
	{
		// Showing the shared item view and notifying the edit-click subscriber are independent;
		// either can happen without the other.
		if (_loginItemRef != null)
			_loginItemRef.sharedItemView.Show(this);

		if (_onEditClickedCallback != null)
			_onEditClickedCallback(this);
	}

	void set_properties()
	{
		_slideItem.item.mesh.maskColor = _slideItem.item.mesh.color = _properties.color;
		// The mask colour matches the main colour and its weight is zero, so the mask changes
		// nothing at first.
		_slideItem.item.mesh.maskColorWeight = 0.0f;
		_slideItem.item.mesh.texture = _properties.texture;
		_slideItem.text.text = _properties.name;
		_slideItem.text.color = _properties.nameColor;
		_slideItem.text.Update();
		_favoriteItem.selected = _properties.favorite;
		_favoriteItem.Update();
	}

	/// <summary>
	/// Worked example with a base size of 400 by 100: the star becomes 40 by 40 at x 360, the edit
	/// button 100 by 100 at x 300, and its icon 25 by 25 at local (37.5, -37.5).
	/// </summary>
	void update_presentation()
	{
		//
		// main
		_baseItem.mesh.Update();
		_textItem.containerSize = _baseItem.size;
		// The label fills the base and is inset right and down by the mesh corner radius.
		_textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0.0f);
		_textItem.Update();

		//
		// button
		_slideItem.item.size = _baseItem.size;
		_shadow.item.size = _baseItem.size;
		
		//
		// children
		var localPositionTarget = Vector3.zero;

		var favoriteSize = _slideItem.item.size;
		favoriteSize.x *= 0.1f;
		favoriteSize.y = favoriteSize.x;
		_favoriteItem.item.size = favoriteSize;
		localPositionTarget = _favoriteItem.item.transform.localPosition;
		// Offsets the star vertically by minus half the gap between the slide button's size and
		// its scaled mesh height.
		localPositionTarget.y = (_slideItem.item.size.y - _slideItem.item.mesh.size.y * slideItem.item.mesh.scale.y) * -0.5f;
		localPositionTarget.x = _slideItem.item.size.x - favoriteSize.x;
		_favoriteItem.item.transform.localPosition = localPositionTarget;

		//
		// edit
		var editSize = _baseItem.size;
		editSize.x *= 0.25f;
		_editItem.item.size = editSize;

		var editIconSize = editSize;
		// The icon is made square from the edit button's height, then the whole vector, z
		// included, is scaled by a quarter.
		editIconSize.x = editIconSize.y;
		editIconSize	*= 0.25f;
		_editIcon.item.size = editIconSize;
		var editIconLocalPosition = _editIcon.item.transform.localPosition;
		// Places the icon in the edit button's lower-right quarter: half the button minus half the
		// icon on x, and the same amount negated on y.
		editIconLocalPosition.x = (editSize.x * 0.5f) - (editIconSize.x * 0.5f);
		editIconLocalPosition.y = -((editSize.y * 0.5f) - (editIconSize.y * 0.5f));
		_editIcon.item.transform.localPosition = editIconLocalPosition;

		localPositionTarget = _editItem.item.transform.localPosition;
		localPositionTarget.x = _baseItem.size.x - editSize.x;
		_editItem.item.transform.localPosition = localPositionTarget;
	}

	private int _ID = -1;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dBackgroundController _shadow;
	private syvelinIGui3dLogin2Controller _loginItemRef;
	private syvelinIGui3dButtonController _slideItem;
	private syvelinIGui3dButtonController _favoriteItem;
	private syvelinIGui3dButtonController _editItem;
	private syvelinIGui3dButtonController _editIcon;

	private syvelinLogin2ItemProperties _properties = new syvelinLogin2ItemProperties();
	private bool _isInEditMode = false;

	private MonoBehaviour _behaviour;
	private syvelinLogin2ItemOnLoginCallback _onLoginCallback;
	private syvelinLogin2ItemOnLoginCallback _onStartEditMode;
	private syvelinLogin2ItemOnLoginCallback _onEditClickedCallback;
}
