/*
 * Builds a scrolling log panel: a row of three equal-width buttons (pause, clear, autoscroll) sits
 * above a vertical list of text rows. onAwake must run first, because it creates the list and the
 * buttons that every handler and layout step uses. Screen and size changes of the base item
 * trigger update_presentation, which recomputes every child's size and position. Layer and
 * transparency changes are copied to the children. addLogToList appends rows with alternating
 * background colours, trims the list when it reaches 100 rows and lays everything out again, while
 * the pause toggle raises onPause or onResume.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveMonitorProController : syvelinIGui3dEveMonitorProController, syvelinIGui3dBaseController
{
	#region Private Variables
	
	private syvelinIGui3dButtonProController _pauseButton;
    private syvelinIGui3dButtonProController _clearButton;
    private syvelinIGui3dButtonProController _autoScroll;
    private syvelinIGui3dTextProController _searchText;

    private syvelinIGui3dListProController _list;
	/// <summary>
	/// Inner button controller that owns the real item, mesh and text; item, text and zHeight all
	/// delegate to it, and this class only adds child controls around it.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Counter that gives each log row its own name; it starts at -1 so the first row is named
    /// logRow_0.
    /// </summary>
    private double lastIndex = -1;
    /// <summary>
    /// Flips after every added row, so rows alternate between background colours A and B, starting
    /// with A.
    /// </summary>
    private bool bkgColorA = true;
	private float _zHeight;
    private syvelinGui3dEveMonitorProEvent _onPause;
    private syvelinGui3dEveMonitorProEvent _onResume;
	#endregion
	
	#region Public Properties
	public syvelinIGui3dItem 		item 		{ get { return _base.item;} }
	public syvelinIGui3dMeshText 	text 		{ get { return _base.text;} }
	/// <summary>
	/// The local offset already contains the base depth (see onAwake), so a base zHeight of 0.5
	/// reports 0.5 + 0.499 = 0.999.
	/// </summary>
	public float 				zHeight		{ get { return _base.zHeight + _zHeight; } }
	#endregion	
	
	#region Public Methods

	/// <summary>
	/// Per-frame refresh: the base updates first, then all children are laid out again, so the
	/// layout follows the latest base size.
	/// </summary>
	public void Update()
	{
		_base.Update();
		
		update_presentation();
	}
	
    public syvelinGui3dEveMonitorProEvent onPause
    {
        set { _onPause = value; }
        get { return _onPause; }
    }

    public syvelinGui3dEveMonitorProEvent onResume
    {
        set { _onResume = value; }
        get { return _onResume; }
    }

	
	/// <summary>
	/// Must be called once before any other member. It wires the base item's change callbacks, then
	/// creates the list and the three buttons that the handlers and update_presentation assume
	/// exist.
	/// </summary>
	public void onAwake( MonoBehaviour behaviour)
	{
		_base.onAwake( behaviour );
		_base.onGfxStateCallback += onGfxState;
		
		_base.item.mesh.texture 	= syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_base.item.mesh.color 	= syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        
		
		item.onScreenChangedCallback 		+= onScreenChanged;
		item.onLayerChangedCallback 		+= onLayerChanged;
		item.onSizeChangedCallback 			+= onSizeChanged;
		item.onTransparencyCallback 		+= onTransparencyChanged;

		text.anchor	= TextAnchor.MiddleLeft;
		text.text 	= string.Empty;

		text.Update();

        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.name = "_list";
        _list.item.transform.parent = _base.item.transform;
        _list.horizontal = false;
        _list.scrollable = true;
        // The scroll bar is forced active so rows below the visible height can be reached.
        _list.scrollBar.item.isActive = true;
        _list.border.isEmpty = true;

        _pauseButton = syvelin.Unity.Gui.System.CreateButton();
        _pauseButton.item.name = "_pauseButton";
        _pauseButton.item.transform.parent = _base.item.transform;
        // The selected state shows the selection colour and any other state restores colour C; the
        // clear and autoscroll buttons repeat this pattern.
        _pauseButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _pauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                _pauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
        };
        _pauseButton.item.mesh.texture = null;
        _pauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _pauseButton.text.text = msUtility.Translate("PAUSE");
        _pauseButton.text.Update();
        _pauseButton.toggle = true;
        // Reads sender.selected to choose the event: when selected it raises onPause, when cleared
        // it raises onResume, and a null event is skipped.
        _pauseButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (sender.selected)
            {
                if (_onPause != null) _onPause(this);
            }
            else
            {
                if (_onResume != null) _onResume(this);
            }
        };

        _clearButton = syvelin.Unity.Gui.System.CreateButton();
        _clearButton.item.name = "_clearButton";
        _clearButton.item.transform.parent = _base.item.transform;
        _clearButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _clearButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                _clearButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
        };
        _clearButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            // Removes every row; lastIndex and bkgColorA keep their values, so row names and
            // colour alternation carry on from where they were.
            _list.RemoveAllItems(true);
        };
        _clearButton.item.mesh.texture = null;
        _clearButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _clearButton.text.text = msUtility.Translate("CLEAR");
        _clearButton.text.Update();


        _autoScroll = syvelin.Unity.Gui.System.CreateButton();
        _autoScroll.item.name = "_autoScroll";
        _autoScroll.item.transform.parent = _base.item.transform;
        _autoScroll.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _autoScroll.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                _autoScroll.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
        };
        _autoScroll.item.mesh.texture = null;
        _autoScroll.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _autoScroll.toggle = true;
        _autoScroll.text.text = msUtility.Translate("AUTOSCROLL");
        _autoScroll.text.Update();
        
        Vector3 mypos = new Vector3();
        // The depth offset sits 0.001 in front of the base zHeight; the zHeight property adds the
        // base value again.
        mypos.z = _base.zHeight + (-0.001f);
        _zHeight = mypos.z;
    }
    public void onDestroy()
	{
		_base.onDestroy();
	}
	
	#endregion
	
	#region Private Methods
	
	private void onScreenChanged( float w, float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged( GameObject oObj, int previousLayer )
	{
        // A layer change on the base item is copied to all four children so they render together.
        _autoScroll.item.layer = _list.item.layer = _pauseButton.item.layer = _clearButton.item.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
        _autoScroll.item.transparency = _list.item.transparency = _pauseButton.item.transparency = _clearButton.item.transparency = transparency;
	}
	
	private void onGfxState(	syvelinIGui3dButtonProController sender,
								syvelinGui3dButtonProController.EGfxState eState )
	{

	}
	
	/// <summary>
	/// Lays out children in local coordinates, with positions further down given as negative y. For
	/// example, with a size of 3×4 and a row height of 0.5, each button is 1×0.5 at x 0, 1 and 2,
	/// and the list is 3×3.5 at y -0.5. Rows are 3×0.75, stacked at y 0, -0.75, -1.5 and so on.
	/// </summary>
	private void update_presentation()
	{
		// The texture size is (1, height / row height), for example 8 for a height of 4 and a row
		// height of 0.5, so the texture scale stays tied to the row height.
		item.mesh.textureSize 	= new Vector2( 1, item.size.y / msUtility.CalculateHeightRow() );

		item.mesh.Update();

        _pauseButton.item.size = new Vector3(item.size.x/3f, msUtility.CalculateHeightRow());
        _pauseButton.item.transform.localPosition = new Vector3(0, 0, -0.1f);
        
        _clearButton.item.size = _pauseButton.item.size;
        _clearButton.item.transform.localPosition = new Vector3(_pauseButton.item.size.x, 0, -0.1f);

        _autoScroll.item.size = _pauseButton.item.size;
        _autoScroll.item.transform.localPosition = new Vector3(_pauseButton.item.size.x * 2f, 0, -0.1f);


        _list.item.size = new Vector3(item.size.x, item.size.y - _pauseButton.item.size.y);
        // The x term is always 0 because the list is exactly as wide as the item; y places the
        // list just below the button row.
        _list.item.transform.localPosition = new Vector3((item.size.x - _list.item.size.x) / 2f, (-_pauseButton.item.size.y), -0.005f);
        // Starts at -1 because it is incremented before use, so the first row lands at y 0.
        int i = -1;
        foreach (syvelinIGui3dBaseController control in _list.children)
        {
            i++;
            control.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow() * 1.5f);
            control.item.transform.localPosition = new Vector3(0, -( control.item.size.y ) * i, -0.001f);
        }
        _list.Update();
	}

    /// <summary>
    /// Does nothing until onAwake has created the list. Each call builds a text row named logRow_
    /// plus the counter, colours it from the alternating flag, adds it to the list and lays
    /// everything out again.
    /// </summary>
    public void addLogToList(string text, ELogType logType)
    {
        if (_list != null)
        {
            try
            {
                lastIndex++;
            }
            catch
            {
                lastIndex = 0;
            }
            // The test is exact equality with 100. When it matches, RemoveItem is called on
            // indices 0 to 9 and the list is reordered before the new row is added.
            if (_list.children.Count == 100)
            { 
                //Ok. Entonces sacamos los primeros 10 elementos
                List<syvelinIGui3dBaseController> deleteControls = _list.children;
                for (int i = 0; i < 10; i++)
                {
                    _list.RemoveItem(deleteControls[i], true);
                }
                _list.Reorder(false);
            }
            syvelinIGui3dEveRowUserProController control = msFactory.CreateRowUser("logRow_" + lastIndex);
            control.text.overflow = false;
            control.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
            control.text.text = text;
            control.text.Update();

            // Uses the full item width, which is the same width update_presentation later gives
            // the list and its rows.
            control.item.size = new Vector3(item.size.x, msUtility.CalculateHeightRow() * 1.5f);

            // The row is 1.5 row heights tall, so the texture size y comes out as 1.5.
            control.item.mesh.textureSize = new Vector2(1, control.item.size.y / msUtility.CalculateHeightRow());
            control.item.mesh.Update();
            if (bkgColorA)
            {
                control.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            else
            {
                control.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            }
            bkgColorA = !bkgColorA;
            _list.AddItem(control);

            update_presentation();
        }
    }
	#endregion
}
