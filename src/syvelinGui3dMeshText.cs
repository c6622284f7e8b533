/*
 * Wraps a Unity TextMesh and MeshRenderer on a GameObject that Init creates, and keeps text,
 * colours, sizes and layout settings in fields that reach the mesh only when Update runs. Update
 * turns the world font size into a pixel size and character size from the screen height. It shows
 * either the text (masked in password mode) or the placeholder, fits it to the container when
 * overflow is off, reshapes it for Arabic when the static flag is set, and places the transform by
 * anchor. Measuring methods swap the mesh text for a moment to read renderer bounds, and saved
 * graphic states restore colour and text by integer id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using syvelin.Unity;
using syvelin.Unity.Gui;
using ArabicSupport;

public class syvelinGui3dMeshText : syvelinIGui3dMeshText { 

  /// <summary>
  /// Chooses how update_owerflow fits text wider than the container: Continue, which is the default
  /// branch, cuts the text and adds an ellipsis; AddNewLine breaks at characters;
  /// AddNewLineWithoutBreak breaks between space-separated words.
  /// </summary>
  public enum EOverFlow {

		Continue = 0,
		AddNewLine = 1,
		AddNewLineWithoutBreak = 2,
	}

	private GameObject _obj;
	/// <summary>
	/// Static, so one setting covers every instance; when true and rich text is off, Update
	/// reshapes the shown string with ArabicFixer.Fix.
	/// </summary>
	public static bool isArabic {

    get { return _isArabic; }
		set { _isArabic = value; }
	}
	public static string locale {

	  get { return _locale; }
		set { _locale = value; }
	}

	private Transform _transform;
	private TextMesh _meshText;
	private MeshRenderer _meshRender;

	/// <summary>
	/// Set by the constructor and read only by Init: 1 picks the stencil font material, and any
	/// other value picks the normal font material.
	/// </summary>
	private int _stencil;
	/// <summary>
	/// Created on the first save, so null means no state has been saved yet.
	/// </summary>
	private Dictionary<int , syvelinGui3dMeshTextGraphicState> _mapStates;

	private static string _locale = "en-US";
	private static bool _isArabic;
	
	/// <summary>
	/// Update cuts text of this length or more to _maxChar-3 characters plus "...": a
	/// 2500-character text shows as 1997 characters and "...", 2000 in all.
	/// </summary>
	private int _maxChar = 2000;
	/// <summary>
	/// Box the text sits in; its x and y set the anchor position and the overflow width and height,
	/// with y growing downward (positions are negative y).
	/// </summary>
	private Vector3 _containerSize = Vector3.zero;
	private Vector3 _textOffset = Vector3.zero;
	private Color _textColor = Color.white;

	private Color _placeholderColor = Color.white;

	/// <summary>
	/// True lets text run past the container; false makes Update call update_owerflow on the shown
	/// string.
	/// </summary>
	private bool _overflow = true;
	private syvelinGui3dMeshText.EOverFlow _eOverflow;
	private Vector3 _overflowScale = Vector3.one; 

	private string _placeholderText = string.Empty;
	private string _text = string.Empty;

    /// <summary>
    /// Size in world units; Update turns it into TextMesh fontSize and characterSize.
    /// </summary>
    private float _fontSize = 0.05f;
	/// <summary>
	/// Multiplies screen height when the pixel font size is computed, so a higher value gives more
	/// pixels per glyph while characterSize shrinks to match.
	/// </summary>
	private float _resolution = 0.5f;
	private bool _bEditable = false;
	private bool _bPassword = false;
  private FontStyle _fontStyle = FontStyle.Normal;
	private FontStyle _placeholderFontStyle = FontStyle.Italic;

	private syvelinGui3dMeshTextOnGraphicStateSavedCallback _onGraphicStateSaved;
	
	/// <summary>
	/// Stores only the stencil choice; Init must run before any member that touches the mesh or
	/// renderer.
	/// </summary>
	public syvelinGui3dMeshText(int stencil = 0) {

		_stencil = stencil;
	}

	public GameObject gameObject { 
	    
		get { return _obj; }
	}

  // -------------------------------------------------------------------------
  public Transform transform {
	    
		get { return _transform; }
	}
	
  // -------------------------------------------------------------------------
	public Vector3 containerSize {
	    
		set { _containerSize = value; }
		get { return _containerSize; }
	}

	/// <summary>
	/// Renderer bounds follow the text last written to the mesh, so call Update first to measure
	/// the current text.
	/// </summary>
	public Bounds textBounds {

	   get { return _meshRender.bounds; }
	}
	
  // -------------------------------------------------------------------------
	public Vector3 offset {
	    
		set { _textOffset = value; }
		get { return _textOffset; }
	}
	
  // -------------------------------------------------------------------------
	public Color color {
	    
		// Stored only; the mesh colour changes on the next Update, as with most properties here.
		set { _textColor = value; }
		get { return _textColor; }
	}

	public Color colorPlaceholder {

		set { _placeholderColor = value; }
		get { return _placeholderColor; }
	}
	
  // -------------------------------------------------------------------------
	public bool overflow {
	    
		set { _overflow = value; }
		get { return _overflow; }
	}

 	public EOverFlow eOverflow {

		set { _eOverflow = value; }
		get { return _eOverflow; }
	}
	
  // -------------------------------------------------------------------------
	public Vector3 overflowScale {
	    
		set { _overflowScale = value; }
		get { return _overflowScale; }
	}
	
  // -------------------------------------------------------------------------
	public bool editable {
	    
		set { _bEditable = value; }
		get { return _bEditable; }
	}
	
  // -------------------------------------------------------------------------
	public bool password {
	    
		set { _bPassword = value; }
		get { return _bPassword; }
	}
	
  // -------------------------------------------------------------------------
	public string textPlaceholder {
	    
		set { _placeholderText = value; }
		get { return _placeholderText; }
	}
	
  // -------------------------------------------------------------------------
	public string text {
	    
		// Setting text does not redraw; SetGraphicState and callers follow it with Update.
		set { _text = value;}
		get { return _text; }
	}

	// -------------------------------------------------------------------------
	public bool richText {

		// Writes through to the TextMesh at once; when true, Update also skips Arabic reshaping.
		set { _meshText.richText = value; }
		get { return _meshText.richText; }
	}
	
	// -------------------------------------------------------------------------
	public float fontSize {
	    
		set { _fontSize = value; }
		get { return _fontSize; }
	}
	
  // -------------------------------------------------------------------------
	public float lineSpacing {
	    
		set { _meshText.lineSpacing = value; }
		get { return _meshText.lineSpacing; }
	}
	

  // -------------------------------------------------------------------------
	public float fontResolution {
	    
		set { _resolution = value; }
		get { return _resolution; }
	}
	

  // -------------------------------------------------------------------------
	public FontStyle fontStyle {
	    
		set { _fontStyle = value; }
		get { return _fontStyle; }
	}

	public FontStyle fontStylePlaceholder {

		set { _placeholderFontStyle = value; }
		get { return _placeholderFontStyle; }
	}
	
	// -------------------------------------------------------------------------
	public TextAnchor anchor {
	    
		// Writes through at once, and Update also reads it to choose the local position.
		set { _meshText.anchor = value; }
		get { return _meshText.anchor; }
	}

  // -------------------------------------------------------------------------
	public TextAlignment alignment {
	    
		set { _meshText.alignment = value; }
		get { return _meshText.alignment; }
	}
	
  // -------------------------------------------------------------------------
	public Vector3 MeasureText(string text) {

		// Sets the probe text, reads the renderer bounds size, then puts the old text back; the
		// size uses the current font settings, without password masking or overflow fitting.
		string prevText = _meshText.text;

		_meshText.text = text;
		Vector3 size = _meshRender.bounds.size;
		_meshText.text = prevText;

		return size;
	}

 	public Bounds MeasureTextBounds(string text) {

	    string prevText = _meshText.text;

	    _meshText.text = text;
	    Bounds size = _meshRender.bounds;
	    _meshText.text = prevText;

	    return size;
	}
	
  // -------------------------------------------------------------------------
	public float transparency {
	    
		set {

		    // The value goes to the shader float "_transparency" on the renderer's own material
		    // instance, which Term destroys.
		    _meshRender.material.SetFloat("_transparency", value);
		}
		get {
		    
			return _meshRender.material.GetFloat("_transparency");
		}
	}
	
  // -------------------------------------------------------------------------
	public float MeasureSpace() {

		// Space width is the width of "a a" minus twice the width of "a": 0.08 and 0.03 give 0.02.
		string prevText = _meshText.text;

		_meshText.text = "a";
		float sizea = _meshRender.bounds.size.x;

		_meshText.text = "a a";
		float size = _meshRender.bounds.size.x - sizea * 2.0f;

		_meshText.text = prevText;

		return size;
	}

  // -------------------------------------------------------------------------
	public void Update() {

		_update_text_mesh();
	}

  // -------------------------------------------------------------------------
	public void SaveCurrentGraphicStateAs(int id) {
	    
		// Lazy creation; a repeated id overwrites its earlier state.
		if(_mapStates == null) _mapStates = new Dictionary<int , syvelinGui3dMeshTextGraphicState>();

		// Only colour and text are captured; styles, placeholder and layout are not.
		syvelinGui3dMeshTextGraphicState oState = new syvelinGui3dMeshTextGraphicState();
		oState.color = color;
		oState.text = text;

		_mapStates[id] = oState;

		// Runs after the state is stored, so the handler can already read it back through
		// GetGraphicState.
		if(_onGraphicStateSaved != null)
		   _onGraphicStateSaved(this , id);
	}
	
  // -------------------------------------------------------------------------
	public void SetGraphicState(int id) {
	    
	    // An unknown id, or no saved states, leaves everything unchanged and skips Update.
	    if(_mapStates != null)
		if(_mapStates.ContainsKey(id)){

		    syvelinGui3dMeshTextGraphicState oState = _mapStates[id];
			color = oState.color;
			text = oState.text;

			Update();
		}
	}
	
  // -------------------------------------------------------------------------
	public syvelinGui3dMeshTextGraphicState GetGraphicState(int id) {
	    
	    // Returns null when nothing is stored under the id.
	    syvelinGui3dMeshTextGraphicState oState = null;
	    
		if(_mapStates == null)
		   return oState;
		
		if(_mapStates.ContainsKey(id))
		   oState = _mapStates[id]; 
		 
	   return oState;   
	}
	
  // -------------------------------------------------------------------------
	public syvelinGui3dMeshTextOnGraphicStateSavedCallback onGraphicStateSaved {
		 
		set { _onGraphicStateSaved = value; }
		get { return _onGraphicStateSaved; }
	}
	
  // -------------------------------------------------------------------------
	public void Init() {
	    
	    // The object starts with no parent; callers re-parent it, as the message box does.
	    _obj = new GameObject("syvelinGui3dMeshText");
		_transform = _obj.transform;

		_meshRender = _obj.AddComponent<MeshRenderer>();
		_meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows = false;
		_meshRender.useLightProbes = false;
		_meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		_meshRender.enabled = true;

		switch(_stencil)
		{
		    case 1: _meshRender.material = syvelin.Unity.Gui.System.skin.fontStencil1Material; break;
		    default: _meshRender.material = syvelin.Unity.Gui.System.skin.fontMaterial; break;
		}

		// Defaults: rich text off, left alignment and MiddleLeft anchor, which callers may change
		// afterwards.
		_meshText = _obj.AddComponent<TextMesh>();
		_meshText.font = syvelin.Unity.Gui.System.skin.font;
		_meshText.richText = false;
		_meshText.alignment = TextAlignment.Left;
		_meshText.anchor = TextAnchor.MiddleLeft;
	}
	
  // -------------------------------------------------------------------------
	public void Term() {
	    
		// Destroys only the material instance, not the GameObject.
		UnityEngine.Object.Destroy(_meshRender.material);
		_meshRender.material = null;
	}

  // -------------------------------------------------------------------------
	private void _update_text_mesh() {
	    
		// Example: fontSize 0.05, height 1080 and resolution 0.5 give 27 px, and ch = 0.5/27 ≈
		// 0.0185. ch is computed before the clamps, so it uses the unclamped pixel size.
		int iSize = (int)(_fontSize * syvelinSystem.height * _resolution);
		float ch = _fontSize * 10.0f / iSize;

		if(iSize > 300 ) iSize = 300;
		if(iSize < 0 ) iSize = 0;
		if(ch < 0.01f ) ch = 0.01f;

		// Assigns only on a change, so a steady size leaves the TextMesh font values alone.
		if(iSize != _meshText.fontSize || ch != _meshText.characterSize)
		{
	        _meshText.fontSize = iSize;
	        _meshText.characterSize = ch;
		}

		string strText = _text;
		if(strText.Length >= _maxChar)
		   {
		     strText = strText.Substring(0, _maxChar-3);
		     strText += "...";
		   }

		// An empty text shows the placeholder in its own colour and style, and the placeholder is
		// also fitted when overflow is off.
		if(string.IsNullOrEmpty(strText))
		{
		    _meshText.color = _placeholderColor;
		    _meshText.fontStyle = _placeholderFontStyle;
			_meshText.text = _placeholderText;
			if (!_overflow)
				update_owerflow( _placeholderText );

			// Reshaping comes after fitting, so wrapping and truncation are measured on the
			// unshaped string.
			if (isArabic && !_meshText.richText)
				_meshText.text = ArabicFixer.Fix(_meshText.text, true, false);
		}else
		{	
		    _meshText.color = _textColor;
		    _meshText.fontStyle = _fontStyle;
			
			if(_bPassword)
			{
			    // One skin password character per character of the possibly truncated text; masked
			    // text is never reshaped.
			    _meshText.text = new string(syvelin.Unity.Gui.System.skin.fontPasswordChar, strText.Length);
				
				if(!_overflow)
				   update_owerflow(_meshText.text);
			}
			else
			{     
				// Written before update_owerflow because that method first reads renderer bounds
				// of the current mesh text to decide whether to act.
				_meshText.text = strText;

				if(!_overflow)
				   update_owerflow(strText);

			    if(isArabic && !_meshText.richText)
				    _meshText.text = ArabicFixer.Fix(_meshText.text, true, false);
			}
		}
		

		// Origin is the container's top-left with y downward: a container of (2, 1) with
		// MiddleCenter gives (1, -0.5), and z keeps its old value.
		Vector3 pos = _transform.localPosition;
		switch(_meshText.anchor)
		{
		    case TextAnchor.UpperLeft: pos.x = 0.0f;					       	pos.y = 0.0f; break;	   
		    case TextAnchor.UpperCenter: pos.x = _containerSize.x * 0.5f; 		pos.y = 0.0f; break;   
		    case TextAnchor.UpperRight: pos.x = _containerSize.x;		  		pos.y = 0.0f; break;   
		    case TextAnchor.MiddleLeft: pos.x = 0.0f;	   					  	pos.y = _containerSize.y * -0.5f; break;   
		    case TextAnchor.MiddleCenter: pos.x = _containerSize.x * 0.5f;		pos.y = _containerSize.y * -0.5f; break;   
		    case TextAnchor.MiddleRight: pos.x = _containerSize.x; 				pos.y = _containerSize.y * -0.5f; break;   
		    case TextAnchor.LowerLeft: pos.x = 0.0f; 							pos.y = -_containerSize.y; break;   
		    case TextAnchor.LowerCenter: pos.x = _containerSize.x * 0.5f;		pos.y = -_containerSize.y; break;   
		    case TextAnchor.LowerRight: pos.x = _containerSize.x; 				pos.y = -_containerSize.y; break;   
		}
		// Offset x and y shift the position, while offset z goes to TextMesh.offsetZ.
		pos += new Vector3(_textOffset.x, _textOffset.y, 0.0f);

		_transform.localPosition = pos; 
		_meshText.offsetZ = _textOffset.z;
	}

	private void update_owerflow(string strText)
	{
		// Example: container x 2, offset x 0.2 and scale 0.9 give width 1.62; a width or height of
		// zero or less clears the text.
		float width = (_containerSize.x - _textOffset.x) * _overflowScale.x;
		float height = (_containerSize.y - _textOffset.y) * _overflowScale.y;

		if (width <= 0.0f)
		{
			_meshText.text = string.Empty;
			return;
		}

		if (height <= 0.0f)
		{
			_meshText.text = string.Empty;
			return;
		}

		switch (_eOverflow)
		{
			// Appends characters one by one and checks the width before each append, so a line
			// closes only once it reaches the width. That line then loses its last character, and
			// the next line starts with that character and the current one.
			case EOverFlow.AddNewLine:
				if (_meshRender.bounds.size.x > width)
				{
					_meshText.text = string.Empty;

					string totalString = string.Empty;
					
					for (int i = 0; i < strText.Length; i++)
					{
						if (_meshRender.bounds.size.x < width)
						{
							_meshText.text += strText[i];
						}
						else
						{
							totalString += _meshText.text.Substring(0, _meshText.text.Length - 1) + '\n';
							_meshText.text = strText[i - 1] + string.Empty + strText[i];
						}
					}

					totalString += _meshText.text;
					_meshText.text = totalString;
				}
				break;
			// Splits on single spaces and appends each word with a trailing space; a word that
			// pushes past the width is moved after a newline. Once the bounds are no longer under
			// the width, each later word goes on a new line with no trailing space.
			case EOverFlow.AddNewLineWithoutBreak:
				if (_meshRender.bounds.size.x > width)
				{
					string[] strWords = strText.Split(' ');

					_meshText.text = string.Empty;

					string totalString = string.Empty;

					for (int i = 0; i < strWords.Length; i++)
					{
						if (_meshRender.bounds.size.x < width)
						{
							string prevString = _meshText.text;
							_meshText.text += strWords[i] + ' ';
							if (_meshRender.bounds.size.x > width)
							{
								_meshText.text = prevString + '\n' + strWords[i] + ' ';
							}

						}else
						{
							_meshText.text += '\n' + strWords[i];
						}

					}

					totalString += _meshText.text;
					_meshText.text = totalString;
				}
				break;
		    default:

				// Continue: adds characters until the bounds reach the width, then replaces the
				// last three of the fitted ones with "..."; if 10 fit, 7 remain plus "...", and
				// fewer than 3 leave ".".
				if (_meshRender.bounds.size.x > width)
				{
					_meshText.text = string.Empty;
					
					int index = 0;
					for (index = 0; index < strText.Length; index++)
					{
						if (_meshRender.bounds.size.x < width)
						{
							_meshText.text += strText[index];
						}
						else
						{
							break;
						}
					}

					if (index >= 3)
					{
						_meshText.text = _meshText.text.Substring(0, index - 3) + "...";
					}
					else
					{
						_meshText.text = ".";
					}
				}
				break;
		}

	}

}
