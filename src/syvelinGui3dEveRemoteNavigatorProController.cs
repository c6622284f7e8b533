/*
 * Builds and runs an on-screen remote navigator. It has a draggable joystick image over an axis
 * graphic, framed by ten image buttons, all under the GameObject of a host MonoBehaviour. onAwake
 * must run first: it creates the child controls, subscribes to the root item's screen, layer, size
 * and transparency callbacks, and wires the joystick's and buttons' press, release and click
 * events to the three command callbacks, recording each fired command in lastCommand. Dragging the
 * joystick past maxX or maxY clamps it and starts the host's "co_SendCommand" coroutine once per
 * excursion, gated by sendCommand; releasing it stops that coroutine and starts "co_InitPose".
 * update_presentation derives every child's size and position from the root's size. Callers can
 * also store per-command times, set button icons and switch states, and enable or disable each
 * joystick direction.
 */
using System;
using UnityEngine;

public class syvelinGui3dEveRemoteNavigatorProController : syvelinIGui3dEveRemoteNavigatorProController, syvelinIGui3dBaseController
{
    #region	private variables	
    /// <summary>
    /// Host behaviour, null until onAwake. Its GameObject holds every child, and it runs the
    /// coroutines that onUp and co_Manager start and stop by name, so the guards on it skip
    /// coroutine work before onAwake.
    /// </summary>
    private MonoBehaviour _behaviour;
    /// <summary>
    /// Root item wrapping the host GameObject and its BoxCollider. Its size is the single input to
    /// the layout in update_presentation, and its callbacks drive relayout, layer and transparency
    /// changes for all children.
    /// </summary>
    private syvelinGui3dItem _baseItem;	

    //
    // Controller de imagem do joystick
    private syvelinIGui3dImageProController _joystick;  

    /// <summary>
    /// Used only as the backdrop graphic behind the joystick. setAxis swaps its texture to show
    /// which directions are enabled, and update_presentation sizes it at eight times maxX by eight
    /// times maxY.
    /// </summary>
    private syvelinIGui3dButtonProController _axis;

    /// <summary>
    /// The ten slots map to commands in one fixed order everywhere in this class: indices 0-3 are
    /// function0..function3 and 4-9 are preset0..preset5. The array length drives the creation and
    /// sizing loops, but the handlers and switches use literal indices up to 9.
    /// </summary>
    private syvelinIGui3dEveImageProController[] _functionButton = new syvelinIGui3dEveImageProController[10];

    //
    // Controller de texto
    private syvelinGui3dMeshText _textItem;

    /// <summary>
    /// Holds the text child's z offset, -0.001 once onAwake finishes; zHeight returns it.
    /// </summary>
    private float _zHeight;
    
    //
    //maximum axis left-right
    private float maxX;
    //
    //maximum axis up-down
    private float maxY;

    private syvelinGui3dEveRemoteNavigatorEvent _onEndDrag;
    /// <summary>
    /// Reported from the clicked handlers of the joystick (as click) and of each function button.
    /// The down and up variants below fire from the matching press and release handlers.
    /// </summary>
    private syvelinGui3dEveRemoteNavigatorCommandEvent _onCommandCallback;
    /// <summary>
    /// Called with the command of whatever was pressed. When it is null, the press handlers also
    /// leave lastCommand unchanged.
    /// </summary>
    private syvelinGui3dEveRemoteNavigatorCommandEvent _onCommandDownCallback;
    /// <summary>
    /// Called with the command of whatever was released. When it is null, the release handlers also
    /// leave lastCommand unchanged.
    /// </summary>
    private syvelinGui3dEveRemoteNavigatorCommandEvent _onCommandUpCallback;
    
    /// <summary>
    /// True from each press until the joystick moves more than 0.04 from its origin on either axis,
    /// or until every direction is disabled. While it is true, onMove keeps re-choosing the single
    /// drag axis from the drag direction.
    /// </summary>
    private bool first = true;
    
    /// <summary>
    /// Latch that lets onMove start at most one direction command per excursion past a limit.
    /// onMove clears it after sending; onDown and a return inside both limits set it again.
    /// </summary>
    private bool sendCommand = true;
    
    /// <summary>
    /// Direction enables, changed through setAxis and all true at start. onMove uses them to
    /// restrict the drag axes, and setAxis uses them to pick the axis texture.
    /// </summary>
    private bool _leftAxis = true;
    private bool _rightAxis = true;
    private bool _upAxis = true;
    private bool _downAxis = true;
    
	/// <summary>
	/// Starts as unknow. It is overwritten only right after a command callback has actually been
	/// invoked, so it reflects the last reported command, not the last touched control.
	/// </summary>
	private ENavigatorCommand _lastCommand = ENavigatorCommand.unknow ;
	
	//tempo de acionamento dos botoes
	private float upTime = -1;
	/// <summary>
	/// Together with upTime above and the fields below, holds one time per command for
	/// setCommandTime and getCommandTime. -1 marks a slot that was never set. Preset commands have
	/// no slot.
	/// </summary>
	private float downTime = -1;
	private float leftTime = -1;
	private float rigthTime = -1;
	private float function0Time = -1;
	private float function1Time = -1;
	private float function2Time = -1;
	private float function3Time = -1;
	private float clickTime = -1;

    #endregion	

    #region	public variables
    /// <summary>
    /// Stored and returned only; no method in this class invokes it.
    /// </summary>
    public syvelinGui3dEveRemoteNavigatorEvent onEndDrag {
        get { return _onEndDrag;}
        set { _onEndDrag = value; }
    }

    public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandCallback {
        get { return _onCommandCallback;}
        set { _onCommandCallback = value; }
    }

    public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandDownCallback {
        get { return _onCommandDownCallback;}
        set { _onCommandDownCallback = value; }
    }

    public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandUpCallback {
        get { return _onCommandUpCallback;}
        set { _onCommandUpCallback = value; }
    }

	/// <summary>
	/// Writable from outside. The next reported command overwrites whatever a caller puts here.
	/// </summary>
	public ENavigatorCommand lastCommand{
		get { return _lastCommand ;}
		set { _lastCommand = value ;}
	}

    /// <summary>
    /// Read-only access to the joystick child; null until onAwake creates it.
    /// </summary>
    public syvelinIGui3dImageProController joystick {
        get { return _joystick; }
    }

    public syvelinIGui3dItem item {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text {
        get { return _textItem ; }
    }
    
     /// <summary>
     /// 0 before onAwake and -1/1000 after it, the same z offset applied to the text child.
     /// </summary>
     public float zHeight  
    {
     get {return _zHeight;}

    }
    #endregion		

    #region public functions
    /// <summary>
    /// Must be called once before Update, onDestroy or any setter, because those dereference the
    /// children created here. Order: root item and its callbacks, text, joystick, axis, the ten
    /// buttons, then thirty anonymous handlers (down, up and click for each button). Calling it
    /// again would build a second set of children.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour) 
    {
        _behaviour = behaviour;

        GameObject oObj = _behaviour.gameObject;

        // The root is created first so that the joystick can be parented to its transform and its
        // callbacks can be hooked before any layout happens.
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj,oObj.GetComponent<BoxCollider>(), this, 0);

        // These four subscriptions keep layout, layer and transparency of every child in step with
        // the root. The handlers are private methods of this instance.
        _baseItem.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.onTransparencyCallback  += this.onTransparencyChanged;

        // The root draws nothing: fully transparent and without texture, so only its children are
        // visible.
        _baseItem.mesh.color = new Color(0,0,0,0);
        _baseItem.mesh.texture = null;

        //
        // Text
        //
        Vector3 oZFix = new Vector3(0,0,-0.001f);

        // The text child starts empty and centred, and is placed just in front of the root's plane
        // by oZFix.
        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;

        _textItem.gameObject.transform.parent = oObj.transform;

        // Offset by -0.001 in z from the host, the same value stored in _zHeight at the end of
        // this method.
        _textItem.gameObject.transform.localPosition = oZFix;

        //
        // Joystick
        //	
        
        _joystick = syvelin.Unity.Gui.System.CreateImage();

		_joystick.letterBox = true ;

        // The joystick hangs under the root item's transform, while the text, axis and buttons
        // hang under the host GameObject's transform.
        _joystick.item.transform.parent = _baseItem.transform;
        _joystick.item.name = "_remoteControllerButton";
        _joystick.item.mesh.texture = null;
        _joystick.item.mesh.color = Color.white;

		// Multicast delegates run in subscription order. On a press onDown runs before
		// onDownJoystick, so the drag state is reset before the down callback fires. On a release
		// onUpJoystick runs before onUp, so the up callback fires before the command coroutine is
		// stopped.
		_joystick.item.selectionCallbacks.onDownCallback += this.onDown;
		_joystick.item.selectionCallbacks.onClickedCallback += this.onClicked;
        _joystick.item.selectionCallbacks.onUpCallback += this.onUpJoystick;
        _joystick.item.selectionCallbacks.onDownCallback += this.onDownJoystick;

		_joystick.item.selectionCallbacks.onUpCallback += this.onUp;

        // Drag events go to onMove. onDown sets isDraggable again on every press.
        _joystick.item.isDraggable = true;
        _joystick.item.selectionCallbacks.onDragCallback += this.onMove;

        // The joystick's mesh is hidden; only its image, the skin's navigator texture at 0.4
        // scale, is drawn.
        _joystick.item.mesh.color = new Color(0,0,0,0);
        _joystick.image = syvelin.Unity.Gui.System.skin.eveNavigatorTexture;
        _joystick.imageScale = new Vector3(0.4f,0.4f);
        _joystick.text.text = string.Empty;
        _joystick.text.Update();
        //
        // Button
        //	
        _axis = syvelin.Unity.Gui.System.CreateButton();

        // The axis button sits under the host transform. It has no label and starts with the full
        // two-axis texture, the same one setAxis picks when all directions are enabled.
        _axis.item.name = "_axis";
        _axis.item.gameObject.transform.parent = oObj.transform;
        _axis.text.text = string.Empty;
        _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisTexture;
        _axis.item.mesh.color = new Color32(186, 186, 186, 255);
        // Empty gfx-state handler: the axis button's visual state changes trigger nothing here.
        _axis.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){
            
        };
        
        // Scale 0.9 applies to the mesh. The item's size is set later in update_presentation to
        // eight times maxX by eight times maxY.
        _axis.item.mesh.scale = new Vector3(0.9f,0.9f);
        
        _axis.item.mesh.Update();
        
     
        // Each button starts with the skin's item background image at half scale, no letterbox,
        // and a transparent mesh without texture. setFunctionButton later replaces the image and
        // adds highlight handlers.
        for(int i=0;i<_functionButton.Length;i++)
        {
            _functionButton[i] = msFactory.CreateImage();
            _functionButton[i].item.gameObject.transform.parent = oObj.transform;
            _functionButton[i].text.text = string.Empty;
            _functionButton[i].item.name = "_functionButton"+i;
            _functionButton[i].image = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            _functionButton[i].item.mesh.color = new Color32(0,0,0,0);
            _functionButton[i].item.mesh.texture = null;
            _functionButton[i].imageScale = new Vector3(0.5f,0.5f);
            _functionButton[i].item.mesh.Update();
            _functionButton[i].letterBox = false ;
        }

        // Press handlers: each index reports its fixed command through onCommandDownCallback. The
        // anonymous methods capture this, so they read the callback field when the event fires; a
        // callback assigned after onAwake is still used.
        _functionButton[0].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.function0);
				_lastCommand = ENavigatorCommand.function0 ;
            }
        };
        
        _functionButton[1].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.function1);
				_lastCommand = ENavigatorCommand.function1 ;
            }
        };
        
        _functionButton[2].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.function2);
				_lastCommand = ENavigatorCommand.function2 ;
            }
        };
        
        _functionButton[3].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.function3);
				_lastCommand = ENavigatorCommand.function3 ;
            }
        };

        _functionButton[4].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.preset0);
				_lastCommand = ENavigatorCommand.preset0 ;
            }
        };
        
        _functionButton[5].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.preset1);
				_lastCommand = ENavigatorCommand.preset1 ;
            }
        };
        
        _functionButton[6].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.preset2);
				_lastCommand = ENavigatorCommand.preset2 ;
            }
        };

        _functionButton[7].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.preset3);
				_lastCommand = ENavigatorCommand.preset3 ;
            }
        };

        _functionButton[8].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.preset4);
				_lastCommand = ENavigatorCommand.preset4 ;
            }
        };

        _functionButton[9].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandDownCallback != null)
            {
                _onCommandDownCallback(this,ENavigatorCommand.preset5);
				_lastCommand = ENavigatorCommand.preset5 ;
            }
        };
        
        // Release handlers mirror the press ones through onCommandUpCallback. A full press and
        // release therefore reports the same command twice, once to each callback, when both are
        // set.
        _functionButton[0].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.function0);
				_lastCommand = ENavigatorCommand.function0 ;
            }
        };
        
        _functionButton[1].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.function1);
				_lastCommand = ENavigatorCommand.function1 ;
            }
        };
        
        _functionButton[2].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.function2);
				_lastCommand = ENavigatorCommand.function2 ;
            }
        };
        
        _functionButton[3].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.function3);
				_lastCommand = ENavigatorCommand.function3 ;
            }
        };

        _functionButton[4].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.preset0);
				_lastCommand = ENavigatorCommand.preset0 ;
            }
        };
        
        _functionButton[5].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.preset1);
				_lastCommand = ENavigatorCommand.preset1 ;
            }
        };
        
        _functionButton[6].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.preset2);
				_lastCommand = ENavigatorCommand.preset2 ;
            }
        };

        _functionButton[7].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.preset3);
				_lastCommand = ENavigatorCommand.preset3 ;
            }
        };

        _functionButton[8].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.preset4);
				_lastCommand = ENavigatorCommand.preset4 ;
            }
        };

        _functionButton[9].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandUpCallback != null)
            {
                _onCommandUpCallback(this,ENavigatorCommand.preset5);
				_lastCommand = ENavigatorCommand.preset5 ;
            }
        };
        
        // Click handlers report through onCommandCallback. For button 4, a tap that raises down,
        // up and clicked delivers preset0 to each of the three callbacks in turn, and lastCommand
        // stays preset0.
        _functionButton[0].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.function0);
				_lastCommand = ENavigatorCommand.function0 ;
            }
        };
        
        _functionButton[1].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.function1);
				_lastCommand = ENavigatorCommand.function1 ;
            }
        };
        
        _functionButton[2].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.function2);
				_lastCommand = ENavigatorCommand.function2 ;
            }
        };
        
        _functionButton[3].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.function3);
				_lastCommand = ENavigatorCommand.function3 ;
            }
        };

        _functionButton[4].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.preset0);
				_lastCommand = ENavigatorCommand.preset0 ;
            }
        };
        
        _functionButton[5].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.preset1);
				_lastCommand = ENavigatorCommand.preset1 ;
            }
        };
        
        _functionButton[6].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.preset2);
				_lastCommand = ENavigatorCommand.preset2 ;
            }
        };

        _functionButton[7].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.preset3);
				_lastCommand = ENavigatorCommand.preset3 ;
            }
        };

        _functionButton[8].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.preset4);
				_lastCommand = ENavigatorCommand.preset4 ;
            }
        };

        _functionButton[9].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if(_onCommandCallback != null)
            {
                _onCommandCallback(this,ENavigatorCommand.preset5);
				_lastCommand = ENavigatorCommand.preset5 ;
            }
        };

        // Set last, after every child exists; before this point zHeight still returns 0.
        _zHeight = oZFix.z;
    }

    /// <summary>
    /// Recomputes the whole layout on every call, including the joystick's position, not only when
    /// the root's size changes.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Only the text and the root item, the two objects built with new in onAwake, are given Term
    /// here; the factory-made joystick, axis and buttons are not touched.
    /// </summary>
    public void onDestroy() 
    {
        _textItem.Term();
        _baseItem.Term();
    }    
    #endregion	

    #region	private functions	
    /// <summary>
    /// The new screen width and height are not read; the layout depends only on the root's size.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the root's new layer to the root item and every child so all parts stay on one layer.
    /// previousLayer is not read.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer ) 
    {
        _axis.item.layer      = oObj.layer;
        _textItem.gameObject.layer  = oObj.layer;
        _baseItem.layer = oObj.layer;
        _joystick.item.layer = oObj.layer;
        
        foreach(syvelinIGui3dEveImageProController button in _functionButton)
        {
            button.item.layer = oObj.layer;
        }
    }

    /// <summary>
    /// Both size arguments are ignored; update_presentation reads the root's current size directly.
    /// </summary>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) 
    {
        update_presentation();
    }

    /// <summary>
    /// Pushes one transparency value to the root and to every child, so the whole control fades
    /// together.
    /// </summary>
    private void onTransparencyChanged(float transparency) 
    {
        _axis.item.transparency = transparency;
        _textItem.transparency  = transparency;
        _baseItem.transparency = transparency ;
        _joystick.item.transparency = transparency;
        
        foreach(syvelinIGui3dEveImageProController button in _functionButton)
        {
            button.item.transparency = transparency;
        }

    }

	/// <summary>
	/// A joystick tap reports click through onCommandCallback. The same click command also goes to
	/// the down and up callbacks from onDownJoystick and onUpJoystick.
	/// </summary>
	private void onClicked(syvelinSelectionManager.SelectionData oData)
	{
		if(_onCommandCallback != null)
		{
			_onCommandCallback(this,ENavigatorCommand.click);
			_lastCommand = ENavigatorCommand.click ;
		}
	}

    /// <summary>
    /// Runs on joystick release, before onUp because it was subscribed first. It reports click to
    /// the up callback.
    /// </summary>
    private void onUpJoystick(syvelinSelectionManager.SelectionData oData)
    {
        if(_onCommandUpCallback != null)
        {
            _onCommandUpCallback(this,ENavigatorCommand.click);
            _lastCommand = ENavigatorCommand.click ;
        }
    }

    /// <summary>
    /// Runs on joystick press, after onDown because it was subscribed later. It reports click to
    /// the down callback.
    /// </summary>
    private void onDownJoystick(syvelinSelectionManager.SelectionData oData)
    {
        if(_onCommandDownCallback != null)
        {
            _onCommandDownCallback(this,ENavigatorCommand.click);
            _lastCommand = ENavigatorCommand.click ;
        }
    }

    /// <summary>
    /// Press resets the gesture state. first lets onMove choose a drag axis again, and sendCommand
    /// allows one new direction command on the next limit crossing.
    /// </summary>
    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        first = true;
        _joystick.item.isDraggable = true;
        
        sendCommand = true;
    }
    

    /// <summary>
    /// Release re-enables all drag axes and stops the repeating coroutine that co_Manager started.
    /// Unity's StopCoroutine with a string stops only coroutines started with that same string. It
    /// then starts co_InitPose on the host; both coroutines are looked up by name on the host
    /// behaviour.
    /// </summary>
    private void onUp(syvelinSelectionManager.SelectionData oData) {
               
        //
        // enable axis drag
        _joystick.item.SetDragAxes(true,true,true);
        
        // Skipped when onAwake has not set the host, so no coroutine is started or stopped.
        if(_behaviour != null)
        {
            _behaviour.StopCoroutine("co_SendCommand");
            _behaviour.StartCoroutine("co_InitPose");
        }
    }

    /// <summary>
    /// Runs for each drag step in two phases. First, while first is true, it restricts the drag
    /// axes. Then it clamps the joystick's local position to plus or minus maxX and maxY and sends
    /// a direction command when a limit is crossed. Example with maxX = 0.1: a step to x = 0.13
    /// clamps x to 0.1 and, if sendCommand is set, starts co_SendCommand with rigth and clears the
    /// latch. Later steps past the limit send nothing until the joystick comes back inside both
    /// limits.
    /// </summary>
    private void onMove(syvelinSelectionManager.SelectionData oData) 
    {
        // With every direction disabled, the axis-choosing block is skipped and only the third
        // drag flag stays on, so the joystick cannot move in x or y and the clamps below never
        // trigger a command.
        if(!_upAxis && !_downAxis && !_leftAxis && !_rightAxis)
        {
            first = false;
            _joystick.item.SetDragAxes(false,false,true);
        }
        
        if(first)
        {
            // The classification uses syvelinHIDManager.deltaPosition, the pointer delta, not the
            // joystick's position. A vertical gesture leaves only the second drag flag on, a
            // horizontal one only the first.
            EGesture eGesture = this.Angle( syvelinHIDManager.deltaPosition.normalized );
            
            if(eGesture == EGesture.down || eGesture == EGesture.up)
            {
                _joystick.item.SetDragAxes(false,true,true);
            }
            else
            if(eGesture == EGesture.left || eGesture == EGesture.right)
            {
                _joystick.item.SetDragAxes(true,false,true);            
            }
            
            // Once the joystick is more than 0.04 from the origin on either axis, the chosen axis
            // is kept for the rest of the drag. Example: at x = 0.03 the next step can still
            // switch to vertical; at x = 0.05 first clears and the choice stays.
            if(Math.Abs(_joystick.item.transform.localPosition.x) > 0.04f || Math.Abs(_joystick.item.transform.localPosition.y) > 0.04f)
            {
                first = false;
            }
            
            // Disabled directions win over the gesture: with up and down both off only horizontal
            // drag is allowed, and with left and right both off only vertical. A single disabled
            // direction does not restrict dragging.
            if(!_upAxis && !_downAxis)
            {
                _joystick.item.SetDragAxes(true,false,true);            
            }
            
            if(!_leftAxis && !_rightAxis)
            {
                _joystick.item.SetDragAxes(false,true,true);            
            
            }
        }
            // 
            // constrain
            int mask = 0;
            
            // mask gains 1 when x is within plus or minus maxX and 2 when y is within plus or
            // minus maxY, so 3 means the joystick is back inside both limits.
            Vector3 localPosition = _joystick.item.transform.localPosition;

            ///axis left-right
            if (localPosition.x > maxX) 
            {
                localPosition.x = maxX;
                // Only the first crossing of an excursion sends. A drag that clamps on both axes
                // in one step, e.g. (0.15, -0.2) with maxX = maxY = 0.1, starts only rigth,
                // because the x branch clears sendCommand before the y branch is reached.
                if(sendCommand)
                {
                    co_Manager(ENavigatorCommand.rigth);
                    sendCommand = false;
                }
            }
            else if (localPosition.x < -maxX) 
            {
                localPosition.x = -maxX;
                if(sendCommand)
                {
                    co_Manager(ENavigatorCommand.left);
                    sendCommand = false;
                }
            }
            else
            {
                mask += 1;
            }
            
            //
            //axis up-down
            if (localPosition.y > maxY) 
            {
                localPosition.y = maxY;
                if(sendCommand)
                {
                    co_Manager(ENavigatorCommand.up);
                    sendCommand = false;
                }
            }
            else if (localPosition.y < -maxY) 
            {
                // Clamped to the lower limit. A down command starts only if no other command was
                // sent during this excursion.
                localPosition.y = -maxY;
                if(sendCommand)
                {
                    _joystick.item.transform.localPosition = new Vector3(0,-maxY,_joystick.item.transform.localPosition.z);
                    co_Manager(ENavigatorCommand.down);
                    sendCommand = false;
                }
            }
            else
            {
                mask += 2;
            }
            
            // Back inside both limits: every coroutine on the host is stopped, not only
            // co_SendCommand, and the latch reopens so the next crossing sends again.
            if(mask == 3)
            {
                if(_behaviour != null)
                    _behaviour.StopAllCoroutines();
                
                sendCommand = true;
            }
            
            // Writes the clamped position back. Without this line the joystick could be dragged
            // arbitrarily far past maxX and maxY.
            _joystick.item.transform.localPosition = localPosition;
    }

    //
    //return up,down,right,left
    private EGesture Angle(Vector3 rotationVector) 
    {
        // Maps a direction vector to one of four gestures, each covering a 90-degree sector
        // centred on an axis.
        float deltaAngle;

        // Atan2 gives -180..180 degrees, and negative values are shifted by 360 to 0..360.
        // Example: (1,1) gives 45, which falls in the right sector because 0..45 inclusive counts
        // as right; (-1,1) gives 135, which is up; (0,-1) gives -90, shifted to 270, which is
        // down. A zero vector stays zero when normalized, Atan2(0,0) is 0, and so it counts as
        // right.
        deltaAngle = Mathf.Atan2(rotationVector.y, rotationVector.x) * Mathf.Rad2Deg;

    		if (deltaAngle < 0) {
       		deltaAngle += 360;
    		}

	    	if (deltaAngle > 45 && deltaAngle <= 135) {
	        return EGesture.up;
	    	} else if (deltaAngle > 135 && deltaAngle <= 225) {
	        return EGesture.left;
	    	} else if (deltaAngle > 225 && deltaAngle <= 315) {
	        return EGesture.down;
	    	} else if (deltaAngle > 315 && deltaAngle < 365) {
	        return EGesture.right;
	    	}else if (deltaAngle >= 0 && deltaAngle <= 45) {
	        return EGesture.right;
	    	}
	    	         		    
	    	// Reached only when no sector test passes, for example for a NaN angle, since every
	    	// comparison with NaN is false. The angle is logged and unknow is returned.
	    	Debug.Log(deltaAngle);
	    	
	    	return EGesture.unknow;
    }

    /// <summary>
    /// Derives every child's size and position from the root's size W by H. Depths: the axis sits
    /// 0.001 and the joystick 0.002 below the root's z, and each button 0.001 below the joystick.
    /// Because the joystick takes the root's size, its x and y offsets compute to 0, and this rest
    /// point is the origin that onMove clamps around.
    /// </summary>
    private void update_presentation() 
    {
        _joystick.item.size = _baseItem.size;
        _joystick.item.transform.localPosition   = new Vector3(
            ( _baseItem.size.x - _joystick.item.size.x ) / 2,
            -( _baseItem.size.y - _joystick.item.size.y ) / 2,
            _baseItem.transform.localPosition.z - 0.002f);
        
        // The drag limit is one ninth of the shorter side. Example for a 2 by 1 root: maxX = maxY
        // ≈ 0.111. The axis becomes about 0.889 square, placed at about (0.556, -0.056).
        if(_baseItem.size.x >= _baseItem.size.y)
        {
            maxX = maxY = _baseItem.size.y/9;
        }else
        {
            maxX = maxY = _baseItem.size.x/9;
        }

        _axis.item.size = new Vector3(maxX*8f,maxY*8f);
        _axis.item.transform.localPosition = new Vector3((_baseItem.size.x - _axis.item.size.x)/2,-(_baseItem.size.y - _axis.item.size.y)/2,
            _baseItem.transform.localPosition.z - 0.001f);

        // Buttons are squares with one fifth of the shorter side, 0.2 for a 2 by 1 root. This loop
        // uses a strict comparison where the limit code uses >=, but square roots give the same
        // size either way.
        for(int i=0;i<_functionButton.Length;i++)
        {
            if(_baseItem.size.x > _baseItem.size.y)
            {
                _functionButton[i].item.size = new Vector3(_baseItem.size.y/5,_baseItem.size.y/5);
            }else
            {
                _functionButton[i].item.size = new Vector3(_baseItem.size.x/5,_baseItem.size.x/5);
            }
        }
        
        float iSepX = (_baseItem.size.x - _functionButton[0].item.size.x)/6;

        // Buttons 0-3 take the four corners. For a 2 by 1 root they sit at (0,0), (1.8,0),
        // (0,-0.8) and (1.8,-0.8).
        _functionButton[0].item.transform.localPosition =   new Vector3(0,
                                                                    0,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);

        _functionButton[1].item.transform.localPosition =   new Vector3(_baseItem.size.x - _functionButton[1].item.size.x,
                                                                    0,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);

        _functionButton[2].item.transform.localPosition =   new Vector3(0,
                                                                    -_baseItem.size.y + _functionButton[2].item.size.y,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);
        
        _functionButton[3].item.transform.localPosition =   new Vector3(_baseItem.size.x - _functionButton[3].item.size.x,
                                                                    -_baseItem.size.y + _functionButton[2].item.size.y,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);
        
        // Buttons 4-6 form the top row: centred in the left half, the whole width and the right
        // half. For a 2 by 1 root their x values are 0.4, 0.9 and 1.4.
        _functionButton[4].item.transform.localPosition =   new Vector3((_baseItem.size.x/2 - _functionButton[4].item.size.x)/2,
                                                                    0,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);

        _functionButton[5].item.transform.localPosition =   new Vector3((_baseItem.size.x - _functionButton[5].item.size.x)/2,
                                                                    0,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);
        
        _functionButton[6].item.transform.localPosition =   new Vector3((_baseItem.size.x/2 - _functionButton[6].item.size.x)/2 + _baseItem.size.x/2,
                                                                    0,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);
        
        // Buttons 7-9 repeat the x values of 4-6 on the bottom row, at button 2's y, so button 2
        // must be positioned before them.
        _functionButton[7].item.transform.localPosition =   new Vector3((_baseItem.size.x/2 - _functionButton[7].item.size.x)/2,
                                                                    _functionButton[2].item.transform.localPosition.y,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);

        _functionButton[8].item.transform.localPosition =   new Vector3((_baseItem.size.x - _functionButton[8].item.size.x)/2,
                                                                    _functionButton[2].item.transform.localPosition.y,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);

        _functionButton[9].item.transform.localPosition =   new Vector3((_baseItem.size.x/2 - _functionButton[9].item.size.x)/2 + _baseItem.size.x/2,
                                                                    _functionButton[2].item.transform.localPosition.y,
                                                                    _joystick.item.transform.localPosition.z - 0.001f);
    }
    #endregion	

    #region overridden functions
    #endregion


	/// <summary>
	/// Stores a time for one of nine commands: click, the four directions and function0..function3.
	/// Preset commands and any other value match no case and change nothing.
	/// </summary>
	public void setCommandTime(float value , ENavigatorCommand command)
	{		
		switch(command)
		{
			case ENavigatorCommand.click:
				clickTime = value ;
			break ;
			
			case ENavigatorCommand.down:
				downTime = value ;
			break ;
			
			case ENavigatorCommand.function0:
				function0Time = value ;
			break ;
			
			case ENavigatorCommand.function1:
				function1Time = value ;
			break ;
			
			case ENavigatorCommand.function2:
				function2Time = value ;
			break ;
			
			case ENavigatorCommand.function3:
				function3Time = value ;
			break ;
			
			case ENavigatorCommand.left:
				leftTime = value ;
			break ;
			
			case ENavigatorCommand.rigth:
				rigthTime = value ;
			break ;
			
			case ENavigatorCommand.up:
				upTime = value ;
			break ;
		}
		
	}
	
	/// <summary>
	/// Returns the stored time. The result is -1 both for a slot that was never set and for
	/// commands that have no slot, such as the presets or unknow.
	/// </summary>
	public float getCommandTime(ENavigatorCommand command)
	{
		// Default result for commands the switch does not list.
		float returnTime = -1 ;
	
		switch(command)
		{
			case ENavigatorCommand.click:
				returnTime = clickTime ;
			break ;
			
			case ENavigatorCommand.down:
				returnTime = downTime ;
			break ;
			
			case ENavigatorCommand.function0:
				returnTime = function0Time ;
			break ;
			
			case ENavigatorCommand.function1:
				returnTime = function1Time ;
			break ;
			
			case ENavigatorCommand.function2:
				returnTime = function2Time ;
			break ;
			
			case ENavigatorCommand.function3:
				returnTime = function3Time ;
			break ;
			
			case ENavigatorCommand.left:
				returnTime = leftTime ;
			break ;
			
			case ENavigatorCommand.rigth:
				returnTime = rigthTime ;
			break ;
			
			case ENavigatorCommand.up:
				returnTime = upTime ;
			break ;
		}
		
		return returnTime ;
	}

	/// <summary>
	/// Maps the command to a button index the same way the onAwake handlers do; other commands do
	/// nothing. It sets the normal and selected image properties and the switch flag, then adds
	/// press and release handlers that show the skin's selection circle while the button is held.
	/// These handlers are only ever added, so calling this again for the same command attaches
	/// another pair.
	/// </summary>
	public void setFunctionButton(Texture2D icon,Color32 color,Vector2 iconOffset,Vector2 iconSize,Texture2D iconSelected,Color32 colorSelected,Vector2 iconSelectedOffset,Vector2 iconSelectedSize,ENavigatorCommand command,bool isSwitch,bool switchState = false)
	{
	   //ENavigatorCommand.function0 : Up-Left
	   //ENavigatorCommand.function1 : Up-Right
	   //ENavigatorCommand.function2 : Low-Left
	   //ENavigatorCommand.function3 : Low-Right
	   //ENavigatorCommand.preset   : central axles
	   
	   switch(command)
	   {
	       case ENavigatorCommand.function0:    
                // The slot is null only before onAwake has filled the array.
                if(_functionButton[0] != null)
                {
                    _functionButton[0].image = icon;
                    _functionButton[0].imageColor = color;
                    _functionButton[0].imageTextureOffset = iconOffset;
                    _functionButton[0].imageTextureSize = iconSize;
                    
                    _functionButton[0].imageSelected = iconSelected;
                    _functionButton[0].imageSelectedColor = colorSelected;
                    _functionButton[0].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[0].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[0].isSwitch = isSwitch;
                    
                    // The highlight shows only while an icon is set. The delegate captures this
                    // and reads the array slot when the event fires, so it sees later image
                    // changes.
                    _functionButton[0].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[0].image != null)
                        {
                            _functionButton[0].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[0].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    // Release restores the transparent, untextured mesh set up in onAwake.
                    _functionButton[0].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[0].image != null)
                        {
                            _functionButton[0].item.mesh.texture = null;
                            _functionButton[0].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    // Applied after isSwitch is set. When isSwitch is false, switchState has no
                    // effect.
                    if(isSwitch)
                    {
                        _functionButton[0].SetSwitchState(switchState);
                    }
                }
	       break;
	       
	       // Same steps for index 1, the top-right corner in update_presentation.
	       case ENavigatorCommand.function1:    
                if(_functionButton[1] != null)
                {
                    _functionButton[1].image = icon;
                    _functionButton[1].imageColor = color;
                    _functionButton[1].imageTextureOffset = iconOffset;
                    _functionButton[1].imageTextureSize = iconSize;
                    
                    _functionButton[1].imageSelected = iconSelected;
                    _functionButton[1].imageSelectedColor = colorSelected;
                    _functionButton[1].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[1].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[1].isSwitch = isSwitch;
                    
                    _functionButton[1].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[1].image != null)
                        {
                            _functionButton[1].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[1].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[1].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[1].image != null)
                        {
                            _functionButton[1].item.mesh.texture = null;
                            _functionButton[1].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[1].SetSwitchState(switchState);
                    }
                }
	       break;
	   
	       // Index 2 is the bottom-left corner; its size and y also serve as the bottom-row
	       // reference in update_presentation.
	       case ENavigatorCommand.function2:  
                if(_functionButton[2] != null)
                {
                    _functionButton[2].image = icon;
                    _functionButton[2].imageColor = color;
                    _functionButton[2].imageTextureOffset = iconOffset;
                    _functionButton[2].imageTextureSize = iconSize;
                    
                    _functionButton[2].imageSelected = iconSelected;
                    _functionButton[2].imageSelectedColor = colorSelected;
                    _functionButton[2].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[2].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[2].isSwitch = isSwitch;
                    
                    _functionButton[2].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[2].image != null)
                        {
                            _functionButton[2].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[2].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[2].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[2].image != null)
                        {
                            _functionButton[2].item.mesh.texture = null;
                            _functionButton[2].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[2].SetSwitchState(switchState);
                    }
                }
	       break;
	       
	       // Index 3, the bottom-right corner.
	       case ENavigatorCommand.function3:    
                if(_functionButton[3] != null)
                {
                    _functionButton[3].image = icon;
                    _functionButton[3].imageColor = color;
                    _functionButton[3].imageTextureOffset = iconOffset;
                    _functionButton[3].imageTextureSize = iconSize;
                    
                    _functionButton[3].imageSelected = iconSelected;
                    _functionButton[3].imageSelectedColor = colorSelected;
                    _functionButton[3].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[3].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[3].isSwitch = isSwitch;
                    
                    _functionButton[3].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[3].image != null)
                        {
                            _functionButton[3].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[3].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[3].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[3].image != null)
                        {
                            _functionButton[3].item.mesh.texture = null;
                            _functionButton[3].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[3].SetSwitchState(switchState);
                    }
                }
	       break;

	       // preset0 maps to index 4, the top-row button centred in the left half.
	       case ENavigatorCommand.preset0:      
                if(_functionButton[4] != null)
                {
                    _functionButton[4].image = icon;
                    _functionButton[4].imageColor = color;
                    _functionButton[4].imageTextureOffset = iconOffset;
                    _functionButton[4].imageTextureSize = iconSize;
                    
                    _functionButton[4].imageSelected = iconSelected;
                    _functionButton[4].imageSelectedColor = colorSelected;
                    _functionButton[4].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[4].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[4].isSwitch = isSwitch;
                    
                    _functionButton[4].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[4].image != null)
                        {
                            _functionButton[4].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[4].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[4].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[4].image != null)
                        {
                            _functionButton[4].item.mesh.texture = null;
                            _functionButton[4].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[4].SetSwitchState(switchState);
                    }
                }
	       break;
	       
	       // preset1 maps to index 5, centred across the full width on the top row.
	       case ENavigatorCommand.preset1:      
                if(_functionButton[5] != null)
                {
                    _functionButton[5].image = icon;
                    _functionButton[5].imageColor = color;
                    _functionButton[5].imageTextureOffset = iconOffset;
                    _functionButton[5].imageTextureSize = iconSize;
                    
                    _functionButton[5].imageSelected = iconSelected;
                    _functionButton[5].imageSelectedColor = colorSelected;
                    _functionButton[5].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[5].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[5].isSwitch = isSwitch;
                    
                    _functionButton[5].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[5].image != null)
                        {
                            _functionButton[5].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[5].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[5].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[5].image != null)
                        {
                            _functionButton[5].item.mesh.texture = null;
                            _functionButton[5].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[5].SetSwitchState(switchState);
                    }
                }
	       break;
	       
	       // preset2 maps to index 6, the top-row button centred in the right half.
	       case ENavigatorCommand.preset2:      
                if(_functionButton[6] != null)
                {
                    _functionButton[6].image = icon;
                    _functionButton[6].imageColor = color;
                    _functionButton[6].imageTextureOffset = iconOffset;
                    _functionButton[6].imageTextureSize = iconSize;
                    
                    _functionButton[6].imageSelected = iconSelected;
                    _functionButton[6].imageSelectedColor = colorSelected;
                    _functionButton[6].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[6].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[6].isSwitch = isSwitch;
                    
                    _functionButton[6].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[6].image != null)
                        {
                            _functionButton[6].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[6].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[6].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[6].image != null)
                        {
                            _functionButton[6].item.mesh.texture = null;
                            _functionButton[6].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[6].SetSwitchState(switchState);
                    }
                }
	       break;
	       
	       // preset3 maps to index 7, the bottom-row button centred in the left half.
	       case ENavigatorCommand.preset3:      
                if(_functionButton[7] != null)
                {
                    _functionButton[7].image = icon;
                    _functionButton[7].imageColor = color;
                    _functionButton[7].imageTextureOffset = iconOffset;
                    _functionButton[7].imageTextureSize = iconSize;
                    
                    _functionButton[7].imageSelected = iconSelected;
                    _functionButton[7].imageSelectedColor = colorSelected;
                    _functionButton[7].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[7].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[7].isSwitch = isSwitch;
                    
                    _functionButton[7].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[7].image != null)
                        {
                            _functionButton[7].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[7].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[7].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[7].image != null)
                        {
                            _functionButton[7].item.mesh.texture = null;
                            _functionButton[7].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[7].SetSwitchState(switchState);
                    }
                }
	       break;
	       
	       // preset4 maps to index 8, centred across the full width on the bottom row.
	       case ENavigatorCommand.preset4:        
                if(_functionButton[8] != null)
                {
                    _functionButton[8].image = icon;
                    _functionButton[8].imageColor = color;
                    _functionButton[8].imageTextureOffset = iconOffset;
                    _functionButton[8].imageTextureSize = iconSize;
                    
                    _functionButton[8].imageSelected = iconSelected;
                    _functionButton[8].imageSelectedColor = colorSelected;
                    _functionButton[8].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[8].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[8].isSwitch = isSwitch;
                    
                    _functionButton[8].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[8].image != null)
                        {
                            _functionButton[8].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[8].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[8].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[8].image != null)
                        {
                            _functionButton[8].item.mesh.texture = null;
                            _functionButton[8].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[8].SetSwitchState(switchState);
                    }
                }
	       break;
	       
	       // preset5 maps to index 9, the bottom-row button centred in the right half.
	       case ENavigatorCommand.preset5:      
                if(_functionButton[9] != null)
                {
                    _functionButton[9].image = icon;
                    _functionButton[9].imageColor = color;
                    _functionButton[9].imageTextureOffset = iconOffset;
                    _functionButton[9].imageTextureSize = iconSize;
                    
                    _functionButton[9].imageSelected = iconSelected;
                    _functionButton[9].imageSelectedColor = colorSelected;
                    _functionButton[9].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[9].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[9].isSwitch = isSwitch;
                    
                    _functionButton[9].item.selectionCallbacks.onDownCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[9].image != null)
                        {
                            _functionButton[9].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[9].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    
                    _functionButton[9].item.selectionCallbacks.onUpCallback +=  delegate (syvelinSelectionManager.SelectionData oData) 
                    { 
                        if(_functionButton[9].image != null)
                        {
                            _functionButton[9].item.mesh.texture = null;
                            _functionButton[9].item.mesh.color = new Color32(0,0,0,0);
                        }
                    };
                    
                    if(isSwitch)
                    {
                        _functionButton[9].SetSwitchState(switchState);
                    }
                }
	       break;

	   }
	}
	
    /// <summary>
    /// Updates one direction flag; gestures other than the four directions change no flag but still
    /// refresh the texture. The texture is then chosen from all four flags. Example: disabling only
    /// up keeps the full cross texture, and onMove still allows vertical drag because down stays
    /// enabled.
    /// </summary>
    public void setAxis(EGesture gesture , bool value)
    {
        switch(gesture)
        {
        case EGesture.up: _upAxis = value; break;
        case EGesture.down: _downAxis = value; break;
        case EGesture.left: _leftAxis = value; break;
        case EGesture.right: _rightAxis = value; break;
        }

        // The all-off case is tested first, so it wins over the two partial cases below and hides
        // the axis graphic entirely.
        if(!_upAxis && !_downAxis && !_leftAxis && !_rightAxis)
        {
            _axis.item.mesh.texture = null;
            _axis.item.mesh.color = new Color32(0,0,0,0);
        }
        else
        if(!_upAxis && !_downAxis)
        {
            _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisXTexture;
            _axis.item.mesh.color = new Color32(186, 186, 186, 255);
        }
        else
        if(!_leftAxis && !_rightAxis)
        {
            _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisYTexture;
            _axis.item.mesh.color = new Color32(186, 186, 186, 255);
        }else
        {
            _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisTexture;
            _axis.item.mesh.color = new Color32(186, 186, 186, 255);
        }
    }

    /// <summary>
    /// Changes the state only of buttons already configured as switches through setFunctionButton;
    /// other commands are ignored. Requires onAwake to have run, because each slot is dereferenced
    /// directly.
    /// </summary>
    public void setValue(bool value, ENavigatorCommand command)
    {
        switch(command)
        {
        case ENavigatorCommand.function0:
            if(_functionButton[0].isSwitch)
            {
                _functionButton[0].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.function1:
            if(_functionButton[1].isSwitch)
            {
                _functionButton[1].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.function2:
            if(_functionButton[2].isSwitch)
            {
                _functionButton[2].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.function3:
            if(_functionButton[3].isSwitch)
            {
                _functionButton[3].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.preset0:
            if(_functionButton[4].isSwitch)
            {
                _functionButton[4].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.preset1:
            if(_functionButton[5].isSwitch)
            {
                _functionButton[5].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.preset2:
            if(_functionButton[6].isSwitch)
            {
                _functionButton[6].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.preset3:
            if(_functionButton[7].isSwitch)
            {
                _functionButton[7].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.preset4:
            if(_functionButton[8].isSwitch)
            {
                _functionButton[8].SetSwitchState(value);
            }
        break;
        
        case ENavigatorCommand.preset5:
            if(_functionButton[9].isSwitch)
            {
                _functionButton[9].SetSwitchState(value);
            }
        break;
        
        }
    }

    /// <summary>
    /// Starts the host's co_SendCommand coroutine with one of the four direction commands; other
    /// commands, or a missing host, start nothing. onUp stops it by the same name, and onMove stops
    /// all host coroutines once the joystick is back inside both limits.
    /// </summary>
    private void co_Manager(ENavigatorCommand eCommand)
    {
        if(_behaviour != null)
        {
            switch(eCommand)
            {
                case ENavigatorCommand.up:
                    // Unity's string form of StartCoroutine passes the command as the coroutine's
                    // single argument. StopCoroutine in onUp finds it only because the same name
                    // string is used there.
                    _behaviour.StartCoroutine("co_SendCommand",ENavigatorCommand.up);
                break;
    
                case ENavigatorCommand.down:
                    _behaviour.StartCoroutine("co_SendCommand",ENavigatorCommand.down);
                break;
            
                case ENavigatorCommand.left:
                    _behaviour.StartCoroutine("co_SendCommand",ENavigatorCommand.left);
                break;
    
                case ENavigatorCommand.rigth:
                    _behaviour.StartCoroutine("co_SendCommand",ENavigatorCommand.rigth);
                break;
            }
        }
    }
}
