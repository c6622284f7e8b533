/*
 * Holds one widget's GUI settings: view mode, read-only flag, background circle, hide and
 * interactive rules, text formats, saved states and named component objects. SetHideMode and
 * SetInteractiveMode store a rule mode with a watched parameter id and value, then evaluate the
 * rule at once. SetHideData and SetInteractiveData re-evaluate a rule whenever some parameter
 * reports a value; widgets call them from onViewCallback and read isHide and isInteractive back
 * when redrawing. States are produced and stored through the save-current-state callback.
 */
using System.Xml.Schema; 
using UnityEngine;
using System.Collections.Generic;

public class syvelinEdenConponentGui : syvelinIEdenConponentGui
{
	// delegates
	public delegate object syvelinOnSaveCurrentStateCallback(int id);

	private syvelinOnSaveCurrentStateCallback						_onSaveCurrentStateCallback=null;
	private bool												_readOnly=false;
	private bool												_enableCircle=false;
	/// <summary>
	/// Unset until SetHideMode runs, so it holds the enum's default value.
	/// </summary>
	private syvelinEEdenComponentGuiHideMode						_hideMode;
	private uint												_hidePrmID = 0;
	private object												_hidePrmValue = null;
	private bool												_isHide = false;
	private uint												_interactivePrmID = 0;
	private object												_interactivePrmValue = null;

	private syvelinEdenConponentGuiViewCallback						_onViewCallback = null;
	private List<TextFormat>									_textFormats = new List<TextFormat>();
	/// <summary>
	/// Widget is the default; neither widget shown handles it in its click switch, so a click in
	/// this mode opens nothing.
	/// </summary>
	private syvelinEEdenConponentGuiViewMode						_viewMode = syvelinEEdenConponentGuiViewMode.Widget;
	private syvelinEEdenComponentGuiInteractiveMode					_interactiveMode = syvelinEEdenComponentGuiInteractiveMode.Always;
	private bool												_isInteractive = true;
	private Dictionary<int,object>								_states = new Dictionary<int, object>();
	public  Dictionary<string,GameObject>						_components = new Dictionary<string, GameObject>();

	public class TextFormat
	{
		public byte		digits = 0 ;
		public byte		decimals = 0 ;
		public double	divisor = 1;
		public string	suffix = string.Empty;
	};
	// getters

	public syvelinOnSaveCurrentStateCallback	onSaveCurrentStateCallback 
	{ 
		get
		{ return _onSaveCurrentStateCallback; }
		set
		{ _onSaveCurrentStateCallback = value; }
	}
	public List<TextFormat>					textFormats			{ get { return _textFormats; }}
	
	public syvelinEEdenConponentGuiViewMode		viewMode			{ set { _viewMode = value; } get { return _viewMode; }}
	public bool								readOnly			{ set { _readOnly = value; } get { return _readOnly; }}
	public bool								enableCircle		{ set { _enableCircle = value; } get { return _enableCircle; }}
	
	public syvelinEEdenComponentGuiHideMode		hideMode			{ get { return _hideMode; } }
	public bool								isHide				{ get { return _isHide; } }
	public void SetHideMode(syvelinEEdenComponentGuiHideMode eMode,uint prmID = 0,object prmValue = null)
	{ 
		_hideMode = eMode; 
		_hidePrmID = prmID;
		_hidePrmValue = prmValue;
		// The rule is evaluated immediately by comparing the watched value with itself through
		// SimpleLogic.
		SetHideData(prmID,prmValue);
	}
	public void SetHideData(uint prmID = 0,object prmValue = null)
	{ 
		switch(_hideMode)
		{
			case syvelinEEdenComponentGuiHideMode.Always:
				_isHide = true;
				break;
			case syvelinEEdenComponentGuiHideMode.Never:
				_isHide = false;
				break;
			case syvelinEEdenComponentGuiHideMode.Logic:
				// In Logic mode, only data for the watched id updates the flag; reports for other
				// ids leave the previous result.
				if(prmID==_hidePrmID)
					_isHide = syvelin.Eden.SceneMath.SimpleLogic(syvelin.Eden.SceneMath.EOperands.Equal,_hidePrmValue,prmValue);
				break;
		}
	}
	
	
	public syvelinEEdenComponentGuiInteractiveMode	interactiveMode			{ get { return _interactiveMode; } }
	public bool									isInteractive			{ get { return _isInteractive; } }
	public void SetInteractiveMode(syvelinEEdenComponentGuiInteractiveMode eMode, uint prmID = 0,object prmValue = null)
	{ 
		_interactiveMode = eMode; 
		_interactivePrmID = prmID;
		_interactivePrmValue = prmValue;
		SetInteractiveData(prmID,prmValue);
	}
	public void SetInteractiveData(uint prmID = 0,object prmValue = null)
	{ 
		switch(_interactiveMode)
		{
			case syvelinEEdenComponentGuiInteractiveMode.Always:
				_isInteractive = true;
				break;
			case syvelinEEdenComponentGuiInteractiveMode.Never:
				_isInteractive = false;
				break;
			case syvelinEEdenComponentGuiInteractiveMode.Logic:
				if(prmID==_interactivePrmID)
					_isInteractive = !(syvelin.Eden.SceneMath.SimpleLogic(syvelin.Eden.SceneMath.EOperands.Equal,_interactivePrmValue,prmValue));
				break;
		}
	}


	// delegates
	public syvelinEdenConponentGuiViewCallback	onViewCallback
	{
		get
		{ return _onViewCallback; }
		set
		{ _onViewCallback = value; }
	}
	
	// functions
	public object GetState(int id)
	{
		// Returns null both for an unknown id and for an id stored with a null state.
		if(_states.ContainsKey(id))
			return _states[id];
		return null;
	}
	public void	 AddState(int id,object oState)
	{
		// Stores the given state first, then notifies the callback and discards whatever it
		// returns.
		add_state(id,oState);
		if(_onSaveCurrentStateCallback!=null)
			_onSaveCurrentStateCallback(id);
	}
	public void  AddCurrentStateAs(int id)
	{
		// Without a callback nothing is stored; with one, the callback's result becomes the state
		// for that id.
		if(_onSaveCurrentStateCallback!=null)
		{
			object myState = _onSaveCurrentStateCallback(id);
			add_state(id,myState);
		}
	}

	public GameObject GetComponent(string strId)
	{
		if(_components.ContainsKey(strId))
			return _components[strId];
		return null;
	}
	public void	 AddComponent(string strId,GameObject component)
	{
		// Adding an existing key replaces its object instead of throwing, as add_state does for
		// states.
		if(!_components.ContainsKey(strId))
			_components.Add(strId,component);
		else
			_components[strId] = component;
	}
	private void add_state(int id,object oState)
	{
		if(!_states.ContainsKey(id))
			_states.Add(id,oState);
		else
			_states[id] = oState;
	}

}
