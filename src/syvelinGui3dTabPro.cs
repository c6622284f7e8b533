/*
 * Unity component and controller for a tab widget whose content pages can be switched by clicking,
 * dragging or swiping. The component creates the controller and forwards Awake and OnDestroy to
 * it. The controller builds a background item, a centred text item and left and right navigation
 * buttons, and adds tab buttons that form a selection strip along the bottom. Tab changes run
 * through the clamped currentID setter. Drag and gesture handlers fill two-slot arrays, one slot
 * for the current page and one for its neighbour, with tab index, blend delta, x position and
 * rotation. They pass these arrays to the interact callbacks so a receiver can animate pages
 * sliding (Translate) or turning about y (Rotate).
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The controller is built in the field initializer, so syvelinController returns an object before
/// Awake, but its items stay null until onAwake runs.
/// </summary>
public class syvelinGui3dTabPro : MonoBehaviour
{
	private syvelinGui3dTabProController _controller = new syvelinGui3dTabProController();

	public syvelinIGui3dTabProController syvelinController { get { return _controller; } }

	void Awake()
	{
		// Turns off Unity's GUILayout pass for this behaviour.
		useGUILayout = false;
		_controller.onAwake( this );
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}
}

public class syvelinGui3dTabProController: syvelinIGui3dTabProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Set in onAwake to the local z offset of the text and navigation buttons, -0.001.
	/// </summary>
	private float _zHeight;

	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dButtonProController _nextButton;
	private syvelinIGui3dButtonProController _prevButton;
	/// <summary>
	/// Defaults to Translate, the first enum member.
	/// </summary>
	private syvelinGui3dTabProController.EMode _mode;

	#region -= events =-

	/// <summary>
	/// onChangedCallback fires from the currentID setter; the other three receive the four visible
	/// arrays at drag or gesture start, during a drag, and at commit.
	/// </summary>
	private syvelinGui3dTabProEvent _onChangedCallback;
	private syvelinGui3dTabProChangeEvent _onInteractStartCallback;
	private syvelinGui3dTabProChangeEvent _onInteractCallback;
	private syvelinGui3dTabProChangeEvent _onInteractEndCallback;
	
	#endregion
	
	/// <summary>
	/// List position is the tab index used by currentID, previousID and the visible arrays.
	/// </summary>
	private List<syvelinIGui3dButtonProController> _tabs = new List<syvelinIGui3dButtonProController>();
	/// <summary>
	/// -1 means no tab.
	/// </summary>
	private int _previousID = -1;
	private int _currentID = -1;
	/// <summary>
	/// Height of the tab strip; layout and visibleSize derive from it.
	/// </summary>
	private float _tab_selection_height = 0.025f;
	/// <summary>
	/// _resourceID and _shadowID are slot indices (0 and 1) into the visible arrays. A committed
	/// change swaps them, so the slot that showed the incoming page becomes the resource slot.
	/// </summary>
	private int _resourceID;
	/// <summary>
	/// Pointer position as a fraction of the width from the item's x, captured at drag start.
	/// </summary>
	private float _startPosition;
	/// <summary>
	/// World x distance from pointer to item, so a dragged page keeps its grab point under the
	/// pointer.
	/// </summary>
	private float _offsetPosition;

	#region -= visible variables =-
	
	/// <summary>
	/// The same array instances go to every callback and are overwritten afterwards, so a receiver
	/// that keeps them sees later values.
	/// </summary>
	private int[] _visibleIndices = new int[] { -1, -1 };
	private float[] _visiblePositions = new float[] { 0.0f, 0.0f };
	private Quaternion[] _visibleQuaternions = new Quaternion[] { Quaternion.identity, Quaternion.identity };
	private float[] _visibleDeltas = new float[] { 0, 0 };
	private int _shadowID = 1;

	#endregion

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return _zHeight; } }
	public syvelinGui3dTabProController.EMode mode { get { return _mode; } set { _mode = value; } }
	public syvelinGui3dTabProEvent onChangedCallback { get { return _onChangedCallback; } set { _onChangedCallback = value; } }
	public syvelinGui3dTabProChangeEvent onInteractStartCallback { get { return _onInteractStartCallback; } set { _onInteractStartCallback = value; } }
	public syvelinGui3dTabProChangeEvent onInteractCallback { get { return _onInteractCallback; } set { _onInteractCallback = value; } }
	public syvelinGui3dTabProChangeEvent onInteractEndCallback { get { return _onInteractEndCallback; } set { _onInteractEndCallback = value; } }
	public int currentID
	{
		get { return _currentID; }
		set
		{
			// Clamps to 0..Count-1: with 3 tabs, 5 becomes 2 and -1 becomes 0. With no tabs the
			// value ends as -1.
			int oChangedID = value;
			if( oChangedID < 0 )
			{
				oChangedID = 0;
			}

			if( oChangedID > _tabs.Count - 1 )
			{
				oChangedID = _tabs.Count - 1;
			}

			// Only a real change records the previous index, refreshes selection flags and fires
			// onChangedCallback.
			if( _currentID != oChangedID )
			{
				_previousID = _currentID;
				_currentID = oChangedID;

				update_tabs_selection();

				if( _onChangedCallback != null )
				{
					_onChangedCallback( this );
				}
			}
		}
	}
	public int previousID { get { return _previousID; } }
	public int tabsCount { get { return _tabs.Count; } }

	public Vector3 visibleSize
	{
		get
		{
			// Subtracts three strip heights: a height of 1.0 leaves 0.925.
			Vector3 oResult = _baseItem.size;
			oResult.y -= _tab_selection_height * 3;
			return oResult;
		}
	}

	public syvelinIGui3dButtonProController AddTab( string name )
	{
		// The new tab is parented to the base item at the text's local position; it gets its strip
		// size and position only when update_presentation next runs.
		syvelinIGui3dButtonProController oButton = syvelin.Unity.Gui.System.CreateButton();
		oButton.item.name = name;
		oButton.item.transform.parent = _baseItem.transform;
		oButton.item.transform.localPosition = _textItem.transform.localPosition;
		oButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		oButton.onGfxStateCallback += onGfxTab;
		oButton.toggle = true;
		oButton.label = string.Empty;
		// Tabs are indicators only; their selection is driven from currentID.
		oButton.item.isInteractive = false;
		
		_tabs.Add( oButton );
		
		return oButton;
	}

	public void ClearAllTabs()
	{
		// Destroys every tab's game object, then empties the list; _currentID and _previousID keep
		// their values.
		for( int i = 0; i < _tabs.Count; ++i )
		{
			GameObject.Destroy( _tabs[ i ].item.gameObject );
		}

		_tabs.Clear();
	}

	public string GetTabName( int id )
	{
		// Out-of-range ids, including -1, return an empty string.
		if( id > -1 && id < _tabs.Count )
		{
			return _tabs[ id ].item.name;
		}

		return string.Empty;
	}

	/// <summary>
	/// Runs layout, then selection flags, then content. update_tabs_content fires
	/// onInteractStartCallback on every call.
	/// </summary>
	public void Update()
	{
		update_presentation();
		update_tabs_selection();
		update_tabs_content();
	}

	#region -= syvelinIGui3dBaseController interface =-

	/// <summary>
	/// Wraps the behaviour's game object and its BoxCollider in the base item and hooks screen,
	/// layer, size, transparency, drag and gesture handlers.
	/// </summary>
	public void onAwake( MonoBehaviour behaviour )
	{
		_behaviour = behaviour;

		// create base item
		GameObject oObject = _behaviour.gameObject;
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObject, oObject.GetComponent< BoxCollider >(), this, 0 );
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.selectionCallbacks.onDragStartCallback += onDragStart;
		_baseItem.selectionCallbacks.onDragCallback += onDrag;
		_baseItem.selectionCallbacks.onDragEndCallback += onDragEnd;
		_baseItem.isGesturable = true;
		_baseItem.onGestureCallback += onGesture;
		// Selection data reported by child objects is parsed as selection of the base item.
		_baseItem.selectable.onChildrenNotify += delegate( syvelinSelectionManager.SelectionData oData ) { _baseItem.selectionCallbacks.Parse( oData, _baseItem.gameObject ); return; };
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
		// Text and navigation buttons sit at this small local z offset from the background.
		Vector3 offset = new Vector3( 0.0f, 0.0f, -0.001f );

		// create text item
		_textItem = new syvelinGui3dMeshText( 0 );
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObject.transform;
		_textItem.gameObject.transform.localPosition = offset;

		// create buttons navigation
		_prevButton = syvelin.Unity.Gui.System.CreateButton();
		_prevButton.item.name = "_prevButton";
		_prevButton.label = string.Empty;
		_prevButton.toggle = false;
		// - initialize icon
		Vector4 icon = syvelin.Unity.Gui.System.skin.icons.Get( "arrow_left" );
		_prevButton.item.mesh.textureSize = new Vector3( icon.x, icon.y );
		_prevButton.item.mesh.textureOffset = new Vector3( icon.z, icon.w );
		_prevButton.item.mesh.scale = new Vector3( 0.5f, 0.5f, 0.0f );

		_prevButton.onGfxStateCallback += onGfxButtonsNavigation;
		// The setter clamps at 0, so clicking on the first tab changes nothing; the refresh then
		// resets the visible slots and fires onInteractStartCallback.
		_prevButton.onClickedCallback += delegate( syvelinIGui3dButtonProController sender )
		{
			currentID--;
			update_tabs_selection();
			update_tabs_content();
			return;
		};
		_prevButton.item.transform.parent = oObject.transform;
		_prevButton.item.transform.localPosition = offset;

		_nextButton = syvelin.Unity.Gui.System.CreateButton();
		_nextButton.item.name = "_nextButton";
		_nextButton.label = string.Empty;
		_nextButton.toggle = false;
		// - initialize icon
		icon = syvelin.Unity.Gui.System.skin.icons.Get( "arrow_right" );
		_nextButton.item.mesh.textureSize = new Vector3( icon.x, icon.y );
		_nextButton.item.mesh.textureOffset = new Vector3( icon.z, icon.w );
		_nextButton.item.mesh.scale = new Vector3( 0.5f, 0.5f, 0.0f );

		_nextButton.onGfxStateCallback += onGfxButtonsNavigation;
		// Mirror of the previous button; the setter clamps at the last tab.
		_nextButton.onClickedCallback += delegate( syvelinIGui3dButtonProController sender )
		{
			currentID++;
			update_tabs_selection();
			update_tabs_content();
			return;
		};
		_nextButton.item.transform.parent = oObject.transform;
		_nextButton.item.transform.localPosition = offset;

		_zHeight = offset.z;
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged( float width, float height )
	{
		update_presentation();
	}
	
	/// <summary>
	/// Copies the base object's new layer to every tab, both navigation buttons and the text.
	/// </summary>
	private void onLayerChanged( GameObject gameObject, int previousLayer )
	{
		for( int i = 0; i < _tabs.Count; ++i )
		{
			_tabs[ i ].item.layer = gameObject.layer;
		}

		_prevButton.item.layer = _textItem.gameObject.layer = _nextButton.item.layer = gameObject.layer;
	}

	private void onSizeChanged( syvelinIGui3dItem sender, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}

	/// <summary>
	/// Applies the same transparency to every tab, both navigation buttons and the text.
	/// </summary>
	private void onTransparencyChanged( float transparency )
	{
		for( int i = 0; i < _tabs.Count; ++i )
		{
			_tabs[ i ].item.transparency = transparency;
		}

		_prevButton.item.transparency = _textItem.transparency = _nextButton.item.transparency = transparency;
	}

	/// <summary>
	/// Projects the pointer at the item's screen depth to get a world x. Example: item x 0, width
	/// 2, pointer at 0.5 gives _startPosition 0.25 and _offsetPosition -0.5. Slots are then reset:
	/// current page at item x, previous page one width to the left, deltas 0 and 1.
	/// </summary>
	private void onDragStart( syvelinSelectionManager.SelectionData oData )
	{
		Vector3 startObject = oData.camera.WorldToScreenPoint( _baseItem.transform.position );
		Vector3 newObject = oData.camera.ScreenToWorldPoint( new Vector3( syvelinHIDManager.position.x, syvelinHIDManager.position.y, startObject.z ) );
		_startPosition = ( newObject.x - _baseItem.transform.position.x ) / _baseItem.size.x;
		_offsetPosition = _baseItem.transform.position.x - newObject.x;

		_visibleIndices[ _resourceID ] = _currentID;
		_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;
		_visibleQuaternions[ _resourceID ] = Quaternion.identity;

		_visibleIndices[ _shadowID ] = _previousID;
		_visiblePositions[ _shadowID ] = _baseItem.transform.position.x - _baseItem.size.x;
		_visibleQuaternions[ _shadowID ] = Quaternion.identity;

		_visibleDeltas[ _resourceID ] = 0;
		_visibleDeltas[ _shadowID ] = 1;

		if( _onInteractStartCallback != null )
		{
			_onInteractStartCallback( this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions );
		}
	}

	private void onDrag( syvelinSelectionManager.SelectionData oData )
	{
		Vector3 startObject = oData.camera.WorldToScreenPoint( _baseItem.transform.position );
		Vector3 newObject = oData.camera.ScreenToWorldPoint( new Vector3( syvelinHIDManager.position.x, syvelinHIDManager.position.y, startObject.z ) );
		// Positive glide means the pointer moved left. Example: start 0.25, pointer now at -0.25
		// with width 2 gives -0.125, so glide is 0.375.
		float glide = _startPosition - ( newObject.x - _baseItem.transform.position.x ) / _baseItem.size.x;

		int newIndex = _currentID;
		
		// lets see how we drive this drag, left or right
		_visibleIndices[ _resourceID ] = _currentID;
		// Resource delta is the distance fraction and shadow delta its complement, e.g. 0.375 and
		// 0.625.
		_visibleDeltas[ _resourceID ] = ( glide < 0 ) ? -glide : glide;
		_visibleDeltas[ _shadowID ] = 1.0f - _visibleDeltas[ _resourceID ];

		// Leftward drag brings in the next higher index.
		if( glide > 0 )
		{
			// previous
			++newIndex;
			// On the last tab there is no neighbour: shadow index is -1 and the delta is damped.
			// Lerp(0.5, 0, 0.625) gives 0.1875. In Translate the page moves only a quarter of the
			// way toward the pointer.
			if( _currentID == _tabs.Count - 1 )
			{
				_visibleDeltas[ _resourceID ] = Mathf.Lerp( 0.5f, 0.0f, _visibleDeltas[ _shadowID ] );
				if( mode == EMode.Translate )
				{
					_visiblePositions[ _resourceID ] = Mathf.Lerp( _baseItem.transform.position.x, _offsetPosition + newObject.x, 0.25f );
				}
				else
				{
					_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;
				}
				_visibleIndices[ _shadowID ] = -1;
			}
			else
			{
				if( mode == EMode.Translate )
				{
					_visiblePositions[ _resourceID ] = _offsetPosition + newObject.x;
				}
				_visibleIndices[ _shadowID ] = newIndex;
			}

			if( mode == EMode.Translate )
			{
				// Neighbour sits one width to the right of the dragged page.
				_visiblePositions[ _shadowID ] = _visiblePositions[ _resourceID ] + _baseItem.size.x;
			}
			else
			{
				// Rotate keeps the page at item x and turns it up to 90 degrees about y by its
				// delta. rotatedSize is the size projected onto the turned x axis, so delta 0
				// gives size.x.
				_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;
				_visibleQuaternions[ _resourceID ] = Quaternion.Lerp(
					Quaternion.identity,
					Quaternion.Euler( new Vector3( 0, 90, 0 ) ),
					_visibleDeltas[ _resourceID ] );
				float angle = _visibleQuaternions[ _resourceID ].eulerAngles.y * Mathf.Deg2Rad;
				Vector3 rotatedSizeVector3 = new Vector3( Mathf.Cos( angle ), 0.0f, Mathf.Sin( angle ) ).normalized;
				float rotatedSize = Vector3.Dot( _baseItem.size, rotatedSizeVector3 );

				_visiblePositions[ _shadowID ] = _baseItem.transform.position.x + rotatedSize;
				// Neighbour angle is asin(-current) + 90 degrees: current 0 gives 90 and current
				// 0.5 gives 60. At current 1 or more it stays 0.
				float current = ( ( _baseItem.size.x - rotatedSize ) / _baseItem.size.x );
				float angle2 = 0.0f;
				if( current < 1 )
				{
					angle2 = Mathf.Asin( -current ) * Mathf.Rad2Deg + 90;
				}
				_visibleQuaternions[ _shadowID ] = Quaternion.Euler( new Vector3( 0, angle2, 0 ) );
			}

			// Once the drag covers half the width, the item's gesture tracking is invalidated.
			if( glide >= 0.5f )
			{
				_baseItem.InvalidateGesture();
			}
		}
		else if( glide < 0 )
		{
			// next
			--newIndex;
			if( _currentID == 0 )
			{
				_visibleDeltas[ _resourceID ] = Mathf.Lerp( 0.5f, 0.0f, _visibleDeltas[ _shadowID ] );
				if( mode == EMode.Translate )
				{
					_visiblePositions[ _resourceID ] = Mathf.Lerp( _baseItem.transform.position.x, _offsetPosition + newObject.x, 0.25f );
				}
				else
				{
					_visiblePositions[ _resourceID ] = Mathf.Lerp( _baseItem.transform.position.x, _offsetPosition + newObject.x, 0.25f );
				}
				_visibleIndices[ _shadowID ] = -1;
			}
			else
			{
				if( mode == EMode.Translate )
				{
					_visiblePositions[ _resourceID ] = _offsetPosition + newObject.x;
				}
				else
				{
					_visiblePositions[ _resourceID ] = _offsetPosition + newObject.x;
				}
				_visibleIndices[ _shadowID ] = newIndex;
			}

			if( mode == EMode.Translate )
			{
				_visiblePositions[ _shadowID ] = _visiblePositions[ _resourceID ] - _baseItem.size.x;
			}
			else
			{
				// Angle comes from how far the page has moved. Width 2, moved 0.5: rotatedSize
				// 1.5, current 0.75, angle about 41.4 degrees.
				float rotatedSize = _baseItem.size.x - ( _visiblePositions[ _resourceID ] - _baseItem.transform.position.x );
				float current = ( rotatedSize / _baseItem.size.x );
				float angle = 0.0f;
				if( current < 1 )
				{
					angle = Mathf.Asin( -current ) * Mathf.Rad2Deg + 90;
				}
				_visibleQuaternions[ _resourceID ] = Quaternion.Euler( new Vector3( 0, angle, 0 ) );

				_visiblePositions[ _shadowID ] = _baseItem.transform.position.x;
				rotatedSize = _baseItem.size.x * _visibleDeltas[ _resourceID ];
				current = ( rotatedSize / _baseItem.size.x );
				angle = 0.0f;
				if( current < 1 )
				{
					angle = Mathf.Asin( -current ) * Mathf.Rad2Deg + 90;
				}
				_visibleQuaternions[ _shadowID ] = Quaternion.Euler( new Vector3( 0, angle, 0 ) );
			}

			if( glide <= -0.5f )
			{
				_baseItem.InvalidateGesture();
			}
		}
		else
		{
			// Zero glide shows no neighbour.
			_visibleIndices[ _shadowID ] = -1;
		}

		// Fires on every drag event, with or without a pending change.
		if( _onInteractCallback != null )
		{
			_onInteractCallback( this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions );
		}
	}

	private void onDragEnd( syvelinSelectionManager.SelectionData oData )
	{
		Vector3 startObject = oData.camera.WorldToScreenPoint( _baseItem.transform.position );
		Vector3 newObject = oData.camera.ScreenToWorldPoint( new Vector3( syvelinHIDManager.position.x, syvelinHIDManager.position.y, startObject.z ) );
		// Same glide measure as onDrag; half a width commits the change.
		float glide = _startPosition - ( newObject.x - _baseItem.transform.position.x ) / _baseItem.size.x;

		int newIndex = _currentID;

		if( glide > 0 )
		{
			if( glide >= 0.5f )
			{
				// On the last tab the index stays and the slots are not swapped. Otherwise, e.g.
				// glide 0.6 on tab 1 of 3, the index becomes 2.
				if( _currentID != _tabs.Count - 1 )
				{
					// previous
					++newIndex;
					int temp = _resourceID; _resourceID = _shadowID; _shadowID = temp;
				}

				// move current to left hand side - selected going out
				if( mode == EMode.Translate )
				{
					_visiblePositions[ _shadowID ] = _baseItem.transform.position.x - _baseItem.size.x;
				}
				else
				{
					_visiblePositions[ _shadowID ] = _baseItem.transform.position.x;
				}
				_baseItem.InvalidateGesture();
			}
			else
			{
				// move next to right hand side - selected coming in
				_visiblePositions[ _shadowID ] = _baseItem.transform.position.x + _baseItem.size.x;
			}
		}
		else if( glide < 0 )
		{
			if( glide <= -0.5f )
			{
				if( _currentID != 0 )
				{
					// next
					--newIndex;
					int temp = _resourceID; _resourceID = _shadowID; _shadowID = temp;
				}
				// move current to right hand side - selected going out
				_visiblePositions[ _shadowID ] = _baseItem.transform.position.x + _baseItem.size.x;
				_baseItem.InvalidateGesture();
			}
			else
			{
				if( mode == EMode.Translate )
				{
					// move next to left hand side - selected coming in
					_visiblePositions[ _shadowID ] = _baseItem.transform.position.x - _baseItem.size.x;
				}
				else
				{
					_visiblePositions[ _shadowID ] = _baseItem.transform.position.x;
				}
			}
		}

		// set our new current ID
		currentID = newIndex;
		_visibleIndices[ _resourceID ] = _currentID;
		_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;
		_visibleDeltas[ _resourceID ] = 0;
		_visibleDeltas[ _shadowID ] = 1;

		// Rotate rests the current page flat and the other turned 90 degrees.
		if( mode == EMode.Rotate )
		{
			_visibleQuaternions[ _resourceID ] = Quaternion.identity;
			_visibleQuaternions[ _shadowID ] = Quaternion.Euler( new Vector3( 0, 90, 0 ) );
		}

		if( _onInteractEndCallback != null )
		{
			_onInteractEndCallback( this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions );
		}
	}

	/// <summary>
	/// Only gestures of duration 0.1 or less act. Left moves to the higher index and Right to the
	/// lower, committing like onDragEnd. At either end no change is committed and no callback
	/// fires.
	/// </summary>
	private void onGesture( syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture gestureCallback )
	{
		int newIndex = _currentID;

		if( sender.duration <= 0.1f )
		{
			switch( gestureCallback )
			{
			case syvelinGestureCallbacks.EGesture.Left:
				_visibleIndices[ _resourceID ] = _currentID;
				_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;

				_visibleIndices[ _shadowID ] = _previousID;
				if( _currentID == _tabs.Count - 1 )
				{
					_visiblePositions[ _shadowID ] = -1;
				}
				else
				{
					// previous
					++newIndex;
					int temp = _resourceID; _resourceID = _shadowID; _shadowID = temp;

					// move next to right hand side - selected coming in
					if( mode == EMode.Translate )
					{
						_visiblePositions[ _shadowID ] = _baseItem.transform.position.x - _baseItem.size.x;
					}
					else
					{
						_visiblePositions[ _shadowID ] = _baseItem.transform.position.x;
					}

					// set our new current ID
					currentID = newIndex;
					_visibleIndices[ _resourceID ] = _currentID;
					_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;
					_visibleDeltas[ _resourceID ] = 0;
					_visibleDeltas[ _shadowID ] = 1;

					if( mode == EMode.Rotate )
					{
						_visibleQuaternions[ _resourceID ] = Quaternion.identity;
						_visibleQuaternions[ _shadowID ] = Quaternion.Euler( new Vector3( 0, 90, 0 ) );
					}

					if( _onInteractEndCallback != null )
					{
						_onInteractEndCallback( this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions );
					}
				}
				break;
			case syvelinGestureCallbacks.EGesture.Right:
				_visibleIndices[ _resourceID ] = _currentID;
				_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;

				_visibleIndices[ _shadowID ] = _previousID;
				_visiblePositions[ _shadowID ] = _baseItem.transform.position.x - _baseItem.size.x;
				if( _currentID == 0 )
				{
					_visiblePositions[ _shadowID ] = -1;
				}
				else
				{
					// next
					--newIndex;
					int temp = _resourceID; _resourceID = _shadowID; _shadowID = temp;

					// move next to right hand side - selected coming in
					_visiblePositions[ _shadowID ] = _baseItem.transform.position.x + _baseItem.size.x;

					// set our new current ID
					currentID = newIndex;
					_visibleIndices[ _resourceID ] = _currentID;
					_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;
					_visibleDeltas[ _resourceID ] = 0;
					_visibleDeltas[ _shadowID ] = 1;

					if( mode == EMode.Rotate )
					{
						_visibleQuaternions[ _resourceID ] = Quaternion.identity;
						_visibleQuaternions[ _shadowID ] = Quaternion.Euler( new Vector3( 0, 90, 0 ) );
					}

					if( _onInteractEndCallback != null )
					{
						_onInteractEndCallback( this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions );
					}
				}
				break;
			}
		}
	}

	#endregion

	#region -= private =-

	/// <summary>
	/// Selected tab is opaque white, others half grey at 0.3 alpha; eState is ignored.
	/// </summary>
	private void onGfxTab( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
	{
		if( sender.selected )
		{
			sender.item.mesh.color = new Color( 1, 1, 1, 1 );
		}
		else
		{
			sender.item.mesh.color = new Color( .5f, .5f, .5f, 0.3f );
		}
	}
	
	/// <summary>
	/// Colours and icon texture follow the button state. LongDown halves the background and text
	/// colours and refreshes the label; states not listed leave the button unchanged.
	/// </summary>
	private void onGfxButtonsNavigation( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
	{
		switch( eState )
		{
		case syvelinGui3dButtonProController.EGfxState.Selected:
			{
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
			}
			break;
		case syvelinGui3dButtonProController.EGfxState.LongDown:
			{
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
				sender.text.Update();
			}
			break;
		case syvelinGui3dButtonProController.EGfxState.NotSelected:
			{
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor * 0.5f;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			}
			break;
		case syvelinGui3dButtonProController.EGfxState.Disable:
			{
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			}
			break;
		}
	}

	/// <summary>
	/// Resets the slots to the resting layout used at drag start, current at item x and previous
	/// one width left, and reports them through onInteractStartCallback.
	/// </summary>
	private void update_tabs_content()
	{
		_visibleIndices[ _resourceID ] = _currentID;
		_visiblePositions[ _resourceID ] = _baseItem.transform.position.x;
		_visibleQuaternions[ _resourceID ] = Quaternion.identity;

		_visibleIndices[ _shadowID ] = _previousID;
		_visiblePositions[ _shadowID ] = _baseItem.transform.position.x - _baseItem.size.x;
		_visibleQuaternions[ _shadowID ] = Quaternion.identity;

		_visibleDeltas[ _resourceID ] = 0;
		_visibleDeltas[ _shadowID ] = 1;

		if( _onInteractStartCallback != null )
		{
			_onInteractStartCallback( this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions );
		}
	}
	
	private void update_tabs_selection()
	{
		// Sets only the current tab on and the previous tab off; indices out of range, such as -1,
		// are skipped.
		if( _currentID >= 0 && _currentID < _tabs.Count )
		{
			_tabs[ _currentID ].selected = true;
		}

		if( _previousID >= 0 && _previousID < _tabs.Count )
		{
			_tabs[ _previousID ].selected = false;
		}
	}

	/// <summary>
	/// Text fills the base item. Tabs split the width equally: width 1.2 with 3 tabs gives 0.4 by
	/// 0.025 cells at x 0, 0.4 and 0.8, near the bottom. The 16:1 aspect gives mesh scale x 1/16.
	/// </summary>
	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		
		Vector3 scale = Vector3.one;
		Vector3 size = _baseItem.size;
		Vector3 offset = _textItem.transform.localPosition;
		
		if( _tabs.Count > 0 )
		{
			size.x = size.x / _tabs.Count;
			size.y = _tab_selection_height;
			
			offset.y = -( _baseItem.size.y - _tab_selection_height * 2.0f );

			float aspectRatio = size.x / size.y;
			if( aspectRatio >= 1.0f )
			{
				scale.x /= aspectRatio;
			}
			else
			{
				scale.y *= aspectRatio;
			}

			for( int i = 0; i < _tabs.Count; i++ )
			{
				offset.x = i * size.x;
				_tabs[ i ].item.mesh.scale = scale;
				_tabs[ i ].item.size = size;
				_tabs[ i ].item.transform.localPosition = offset;
			}
		}
		
		scale = new Vector3( 0.3f, 0.3f, 0.0f );
		size = _baseItem.size;
		// Navigation buttons are squares as tall as the base: previous at x 0, next at its right
		// edge.
		size.x = size.y = _baseItem.size.y;
		
		_prevButton.item.mesh.scale = scale;
		_prevButton.item.size = size;
		offset = _prevButton.item.transform.localPosition;
		offset.x = 0;
		offset.y = 0;
		_prevButton.item.transform.localPosition = offset;
		
		_nextButton.item.mesh.scale = scale;
		_nextButton.item.size = size;
		offset.x = _baseItem.size.x - size.x;
		_nextButton.item.transform.localPosition = offset;
	}

	#endregion

	/// <summary>
	/// Translate slides pages sideways; Rotate turns them about the y axis.
	/// </summary>
	public enum EMode
	{
		Translate,
		Rotate,
	}
}
