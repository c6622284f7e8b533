/*
 * Builds and drives a message box on the host GameObject: a background item, centred text, a
 * clickable selection area sized to the camera's world view, a hidden border and four button slots
 * along the bottom. onAwake creates the children and hooks the item's screen, layer, size and
 * transparency callbacks, so update_presentation re-lays everything out when the box or screen
 * changes. SetButtons fills slots, and ExpandFromText and FitToText size the box around measured
 * text with a 0.2 strip for buttons. Each click records lastButtonID (-1 for the selection area)
 * before the matching callback runs.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dMessageBoxProController : syvelinIGui3dMessageBoxProController, syvelinIGui3dBaseController {
 
   /// <summary>
   /// Host behaviour, set in onAwake; its GameObject becomes the parent of every child.
   /// </summary>
   private MonoBehaviour _behaviour;

   private syvelinGui3dItem _baseItem;
   private syvelinGui3dMeshText _textItem;
   
   private syvelinIGui3dButtonProController _itemSelectionArea;
   private syvelinIGui3dButtonProController[] _buttons;
   private syvelinIGui3dLineBorderProController _border;
   
   /// <summary>
   /// Number of slots filled by the last SetButtons; update_presentation lays out only these.
   /// </summary>
   private int _bntCount;
   
   private Color _selectionAreaColor = Color.black;
   /// <summary>
   /// Stays -1 until a button is clicked, and returns to -1 on a selection area click; a button
   /// click sets it to that button's slot, 0 to 3.
   /// </summary>
   private int _lastButtonID = -1;

   private syvelinGui3dMessageBoxProControllerEvent _onSelectionAreaCallback;
   private syvelinGui3dMessageBoxProControllerEvent _onButtonCallback;

   // -------------------------------------------------------------------------
   public syvelinIGui3dItem item {

      get { return _baseItem; } 
   }	 

   public syvelinIGui3dMeshText text {

	 get { return _textItem; }  
   }	

   /// <summary>
   /// Always 0.
   /// </summary>
   public float zHeight { get { return 0.0f; } }
   // -------------------------------------------------------------------------
   public string message { 
  
   	   get {   return _textItem.text; }
   	   set {
   
   			// Redraws only when the value actually changes.
   			if(_textItem.text != value)
   			{
   			    _textItem.text = value;
   			    _textItem.Update();
   		   	}
   		}
   }

       
   // -------------------------------------------------------------------------
   public Color selectionAreaColor {
       
   		get { return _selectionAreaColor; }
   		// Stored only; the area picks it up on the next Update or graphic-state callback.
   		set { _selectionAreaColor = value; }
   }
   
   public int lastButtonID { get { return _lastButtonID; } }

 	public bool enableBorder { 

	    // The border starts hidden after onAwake.
	    set { _border.item.isActive = value; }
		get { return _border.item.isActive; }
	}
	  
   
   // -------------------------------------------------------------------------
   public syvelinIGui3dButtonProController GetButton(int id) {

	 // Clamps into the slot range: -2 gives slot 0, and 7 gives slot 3.
	 if(id < 0) id = 0;
	 if(id >= _buttons.Length) id = _buttons.Length - 1;
   	
     return _buttons[id];
  }
   
   // -------------------------------------------------------------------------
   public void SetButtons(bool enable0 = false, string name0 = "0", 
   						  bool enable1 = false, string name1 = "1", 
   						  bool enable2 = false, string name2 = "2", 
   						  bool enable3 = false, string name3 = "3") {

      // Enabled entries take the next free slot in order, while a disabled entry hides the slot
      // with its own index. If only enable1 and enable3 are set, name1 and name3 go to slots 0 and
      // 1, and a click on the second reports lastButtonID 1.
      _bntCount = 0;

      if(enable0)
      {
          _buttons[_bntCount].item.isActive = true;
	      _buttons[_bntCount].text.text = name0;
	      _buttons[_bntCount].text.Update();
	      _bntCount ++;   
	   }else
	   _buttons[0].item.isActive = false;
   
      if(enable1)
      {
          _buttons[_bntCount].item.isActive = true;
	      _buttons[_bntCount].text.text = name1;
	      _buttons[_bntCount].text.Update();
	      _bntCount ++;   
	   }else
	   _buttons[1].item.isActive = false;

      if(enable2)
      {
          _buttons[_bntCount].item.isActive = true;
	      _buttons[_bntCount].text.text = name2;
	      _buttons[_bntCount].text.Update();
	      _bntCount ++;   
	   }else
	   _buttons[2].item.isActive = false;


      if(enable3)
      {
          _buttons[_bntCount].item.isActive = true;
	      _buttons[_bntCount].text.text = name3;
	      _buttons[_bntCount].text.Update();
	      _bntCount ++;   
	   }else
	   _buttons[3].item.isActive = false;

  }
  
  // -------------------------------------------------------------------------
  public void ExpandFromText() {
   
  	 // Only grows the box, with a 0.1 margin: base (1, 0.5), text (1.4, 0.6) and two buttons give
  	 // (1.5, 0.9), and the text moves up by 0.1. The text offset changes only when the height
  	 // grows.
  	 _textItem.Update();
     Vector3 size = _textItem.textBounds.size;
     Vector3 bsize = _baseItem.size;
       
     if(size.x > bsize.x) { bsize.x = size.x + 0.1f; }
     if(size.y > bsize.y) {
       
       		bsize.y  = size.y + 0.1f;
            
            if(_bntCount > 0)
            { bsize.y += 0.2f; _textItem.offset = new Vector3(0.0f, 0.1f, 0.0f); }
            else
            _textItem.offset = Vector3.zero;
       }
       
       // Setting size fires onSizeChanged, which re-lays out the children.
       _baseItem.size = bsize;
   }
  
   // -------------------------------------------------------------------------
   public void FitToText() {
      
   	   // Sets the size from the text even when that shrinks the box: text (0.8, 0.3) with no
   	   // buttons gives (0.9, 0.4) and a zero offset.
   	   _textItem.Update();
       Vector3 size = _textItem.textBounds.size;

       size.x += 0.1f;
       size.y += 0.1f;

       if(_bntCount > 0)
       { size.y += 0.2f; _textItem.offset = new Vector3(0.0f, 0.1f, 0.0f); }
       else
       _textItem.offset = Vector3.zero;

       _baseItem.size = size; 
   }
   
   // -------------------------------------------------------------------------
   public void Update() {
       
   	   // Reapplies the selection colour to the area before laying out.
   	   onSelectionAreaGfx(_itemSelectionArea, syvelinGui3dButtonProController.EGfxState.Selected);
   	   update_presentation();   
   }
   
   // -------------------------------------------------------------------------
   public syvelinGui3dMessageBoxProControllerEvent onSelectionAreaCallback {

   	   set { _onSelectionAreaCallback = value;}
   	   get { return _onSelectionAreaCallback; }
   }
   
   // -------------------------------------------------------------------------
   public syvelinGui3dMessageBoxProControllerEvent  onButtonCallback {

   	   set { _onButtonCallback = value;}
   	   get { return _onButtonCallback; }
   }
   

   // -------------------------------------------------------------------------
	public syvelinIGui3dMesh selectionAreaMesh {

	   get { return _itemSelectionArea.item.mesh;}  
    
   }


   // -------------------------------------------------------------------------
   public void onAwake(MonoBehaviour behaviour) {
      
   	   _behaviour = behaviour;
   	   _baseItem = new syvelinGui3dItem();
   
	   GameObject newObject = _behaviour.gameObject;
	   // The host's BoxCollider, if any, goes to the base item, and the controller passes itself
	   // as owner.
	   _baseItem.Init(newObject, newObject.GetComponent<BoxCollider>(), this, 0);
	   _baseItem.onScreenChangedCallback += onScreenChanged;
	   _baseItem.onLayerChangedCallback += onLayerChanged;
	   _baseItem.onSizeChangedCallback += onSizeChanged;
	   _baseItem.onTransparencyCallback += onTransparencyChanged;

	   _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
	   _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
  
		// Depth offsets: text and buttons at -0.01, border at -0.001 and selection area at 0.001.
		Vector3 posz = new Vector3(0.0f, 0.0f, -0.01f);

  		_textItem = new syvelinGui3dMeshText();
  		_textItem.Init();
  		_textItem.gameObject.name = "_textItem";
  		_textItem.text = string.Empty;
  		_textItem.anchor = TextAnchor.MiddleCenter;
  		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
  		_textItem.gameObject.transform.parent = newObject.transform;
  		_textItem.gameObject.transform.localPosition = posz;

   
  		_itemSelectionArea = syvelin.Unity.Gui.System.CreateButton();
  		_itemSelectionArea.item.gameObject.name = "_itemSelectionArea";
  		_itemSelectionArea.item.gameObject.transform.parent = newObject.transform;
  		_itemSelectionArea.item.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.001f);
  		// The red is temporary: Update's graphic-state call sets _selectionAreaColor.
  		_itemSelectionArea.item.mesh.color = Color.red;
		_itemSelectionArea.label = string.Empty;

		_itemSelectionArea.onClickedCallback += onSelectionAreaClicked;
  		_itemSelectionArea.onGfxStateCallback += onSelectionAreaGfx;

  		_border = syvelin.Unity.Gui.System.CreateLineBorder();
    	_border.item.transform.parent = _baseItem.transform;

		_border.item.name = "_border";
    	_border.lineColor = (Color32)Color.white;
		_border.item.isActive = false;
    	_border.radius = 0.0f;

  		_selectionAreaColor = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;

		// Four slots named and labelled "0" to "3", hidden until SetButtons enables them.
		_buttons = new syvelinIGui3dButtonProController[4];
  		for(int i = 0; i < _buttons.Length; i++)
  		{
	  	   syvelinIGui3dButtonProController button = syvelin.Unity.Gui.System.CreateButton();
  		   button.item.gameObject.name = i.ToString();
  		   button.item.gameObject.transform.parent = newObject.transform;
  		   button.item.gameObject.transform.localPosition = posz;
  		   button.label = button.item.gameObject.name;
  		   button.item.isActive = false;
  		
  		   // Each lambda records a literal index instead of capturing i, because a for-loop
  		   // variable is shared by all closures and would read 4 after the loop.
  		   switch(i)
  		   {
  		      case 0: button.onClickedCallback += (syvelinIGui3dButtonProController sender) => { _lastButtonID = 0; if(_onButtonCallback != null) { _onButtonCallback(this); } }; break;
  		      case 1: button.onClickedCallback += (syvelinIGui3dButtonProController sender) => { _lastButtonID = 1; if(_onButtonCallback != null) { _onButtonCallback(this); } }; break;
  		      case 2: button.onClickedCallback += (syvelinIGui3dButtonProController sender) => { _lastButtonID = 2; if(_onButtonCallback != null) { _onButtonCallback(this); } }; break;
  		      case 3: button.onClickedCallback += (syvelinIGui3dButtonProController sender) => { _lastButtonID = 3; if(_onButtonCallback != null) { _onButtonCallback(this); } }; break;
  		   }

  		   _buttons[i] = button;
  		}

   }
   
   // -------------------------------------------------------------------------
   public void onDestroy() {
   
   	   // Term destroys the text's material instance.
   	   _textItem.Term();
       _baseItem.Term();
   }

   // -------------------------------------------------------------------------
   private void onScreenChanged(float w, float h) {
   
   	   update_presentation();
   }
   
   // -------------------------------------------------------------------------
   private void onLayerChanged(GameObject oObj, int previousLayer){
   
  		// Copies the new layer to every child so they all render with the box.
  		_border.item.layer = oObj.layer;
		for(int i = 0; i < _buttons.Length; i++)
  		    _buttons[i].item.layer = oObj.layer;

    	_textItem.gameObject.layer = oObj.layer;
    	_itemSelectionArea.item.layer = oObj.layer;
   }
   
   // -------------------------------------------------------------------------
   private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
   
   	   update_presentation();
   }
   
   // -------------------------------------------------------------------------
   private void onTransparencyChanged(float transparency) {
   
   	   _border.item.transparency = transparency;
		for(int i = 0; i < _buttons.Length; i++)
   	        _buttons[i].item.transparency = transparency;
   	   
   	   // Chained assignment sets the selection area and the text to the same value.
   	   _itemSelectionArea.item.transparency = _textItem.transparency = transparency;
   }
   
   // -------------------------------------------------------------------------
   private void onSelectionAreaClicked(syvelinIGui3dButtonProController sender) {
   
   	   // -1 tells callback users that the selection area, not a button, was clicked.
   	   _lastButtonID = -1;
   	   if(_onSelectionAreaCallback != null)
   	      _onSelectionAreaCallback(this);
   }
   
   // -------------------------------------------------------------------------
   private void onSelectionAreaGfx(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
       
   switch(eState) {
       
   		case syvelinGui3dButtonProController.EGfxState.Selected:
   		  sender.item.mesh.color = _selectionAreaColor;
   		break;
   
   		case syvelinGui3dButtonProController.EGfxState.LongDown:
   		  // Color times a float also scales alpha, so LongDown dims and fades both the mesh and
   		  // the text.
   		  sender.item.mesh.color = _selectionAreaColor * 0.5f;
   		  sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
   		  sender.text.Update();
   		break;
   
   		case syvelinGui3dButtonProController.EGfxState.NotSelected:
   		  sender.item.mesh.color = _selectionAreaColor;
   		break;
   
   		case syvelinGui3dButtonProController.EGfxState.Disable:
   		  sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
   		break;
   }
   
   }
   
   // -------------------------------------------------------------------------
   private void update_presentation() {
   
       // With the MiddleCenter anchor, this centres the text inside the box.
       _textItem.containerSize = _baseItem.size;
       _textItem.Update();

		Vector3 scale = Vector3.one;
		Vector3 size = _baseItem.size;
		Vector3 posz = _textItem.transform.localPosition;
		// The button row sits in the bottom 0.2 of the box: width 1.5 and three buttons give
		// 0.5-wide buttons at x 0, 0.5 and 1.0.
		posz.y = -(size.y - 0.2f);
		
		size.y = 0.2f;

	   if(_buttons != null && _bntCount > 0) {
  		 
  		  size.x /= _bntCount;
  		  float rtio = size.x / size.y;
  		  
  		  if(rtio >= 1.0f) scale.x /= rtio; else scale.y *= rtio;
  		  // Leaves about 0.01 of gap on each side: a width of 0.5 gives 0.96, and the 0.2 height
  		  // gives 0.9.
  		  scale.x = 1.0f - 0.02f / size.x;
  		  scale.y = 1.0f - 0.02f / size.y;

  		  for(int i = 0; i < _bntCount; i++)
  		  {
  		     posz.x = i * size.x;
  		     _buttons[i].item.mesh.scale = scale;
  		     _buttons[i].item.size = size;
  		     _buttons[i].item.transform.localPosition = posz;
  		  }
   }
	  // The area covers the camera's world view and is centred on screen, and onScreenChanged
	  // keeps it in step.
	  _itemSelectionArea.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x , syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, 0.0f);
	  _itemSelectionArea.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
     
      // The border always matches the box size, just in front of it.
      _border.item.size = _baseItem.size;
      _border.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
	}
}
