/*
 * Keeps this scene controller's references to its GUI list, pop-up and navigator controllers, the
 * client controller, the model and the current and previous scene-graph nodes, and exposes them
 * through properties. A static dictionary maps GUI controllers to scene-graph nodes:
 * InitDictionary installs an empty one, Add registers a button with its node, and Get looks a
 * sender up.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin.Eden;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;

public partial class msSceneController {

	// BASE
	private syvelin.Unity.IEveClientController m_eve;
	private syvelinIGui3dEveMainListProController mainList;
	private syvelinIGui3dEveTabListProController tabList;
	private syvelinIGui3dEveRowListProController rowList;
	private syvelinIGui3dEvePopUpProController popup;
	private syvelinIGui3dEveSafeButtonProController _safeButton;
	private syvelinIGui3dEveMapNavigatorProController _mapNavigator;
	private syvelinIGui3dEvePopUpProController editUIPopUp;
	private syvelinIGui3dEvePopUpProController editUISubPopUp;
	private int iconIDMainList;
	private int iconIDTabList;
	private syvelin.Eden.SceneGraph.Base prevModel;
	private syvelin.Eden.SceneGraph.Icon tmpIcon;
	private eve_model _eve_model;
	//callback
	private msButtonProEvent _onClickedCallback;
	//animation's boolean
	private bool animationIsDone = true;
	
	//eden object
	private syvelin.Eden.SceneGraph.Base _glnode;
	
	//fullEveScene object
	private syvelin.Unity.ResourcesManager resourceManager;
	
	//mvc's list
	private List<IBaseMVController> mvcListRowList = new List<IBaseMVController>();
	private List<IBaseMVController> mvcListMainBar = new List<IBaseMVController>();
	
	private bool rowBkgColorA = true;

	public msSceneController () {

	}

	//ACCESSORS
	public syvelinIGui3dEveMainListProController MainList {
		get{return mainList;}
	}
	
	public syvelinIGui3dEveTabListProController TabList {
		get{return tabList;}
	}

	public syvelinIGui3dEveRowListProController RowList {
		get{return rowList;}
	}

	public syvelinIGui3dEvePopUpProController PopUp {
		get {return popup;}
		set {popup = value;}
	}
	
	public syvelinIGui3dEveMapNavigatorProController MapNavigator {
		get {return _mapNavigator;}
	}

	public syvelinIGui3dEvePopUpProController EditUIPopUp {
		get {return editUIPopUp;}
		set {editUIPopUp = value;}
	}

	public syvelinIGui3dEvePopUpProController EditUISubPopUp {
		get {return editUISubPopUp;}
		set {editUISubPopUp = value;}
	}

	public eve_model eve_model {
		get{return _eve_model;}
		set{_eve_model = value;}
	}

	public static mSceneControllerEvent onReloadScene {
		get {return _onReloadScene; }
		set {_onReloadScene = value;}
	}

	public syvelin.Unity.IEveClientController EveController {
		get {return m_eve;}
		set {m_eve = value;}
	}

	/// <summary>
	/// Read-only here: callers see the node in _glnode but cannot replace it through this property.
	/// </summary>
	public syvelin.Eden.SceneGraph.Base CurrentNode {
		get{return _glnode;}
	}

	public syvelin.Eden.SceneGraph.Base PreviousNode {
		get{return prevModel;}
	}

	/// <summary>
	/// TryGetValue leaves model null on a miss, so an unregistered sender returns null instead of
	/// throwing. Add registers only button controllers, so a sender of another controller type is
	/// found only if some other code put it in the dictionary.
	/// </summary>
	public static  syvelin.Eden.SceneGraph.Base Get(syvelinIGui3dBaseController sender) {
		syvelin.Eden.SceneGraph.Base model = null;
		if(controller.ContainsKey(sender)){
			controller.TryGetValue(sender, out model);
		}
		
		return model;
	}
	
	/// <summary>
	/// Assigns a new empty dictionary, so calling it again discards every pairing registered
	/// before.
	/// </summary>
	public static  void InitDictionary () {
		controller = new Dictionary<syvelinIGui3dBaseController,syvelin.Eden.SceneGraph.Base>();
	}
	
	/// <summary>
	/// Dictionary.Add throws ArgumentException when the key is already present, so a button can be
	/// registered only once until InitDictionary resets the dictionary.
	/// </summary>
	public static  void Add( syvelinIGui3dButtonProController key , syvelin.Eden.SceneGraph.Base value) {

		controller.Add(key,value);
	}

	public msButtonProEvent onClickedCallback {
		get {return _onClickedCallback;}
		set {_onClickedCallback = value;}
	}

}
