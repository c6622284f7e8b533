/*
 * Builds, rebuilds and tears down the scene's three item lists, the map navigator and a
 * full-screen safe button, keeping the lists of MVC controllers in step with the graphics they
 * wrap. Clean tears everything down and nulls the container fields, and the later null checks in
 * UpdateAllComponent and SetMode depend on that. RefreshCurrentNode reads the uiLevel of the first
 * node child to pick which list to rebuild. Before it rebuilds a list, it destroys the matching
 * MVCs and empties the list. Each rebuild path then destroys the safe button, including the one
 * buildRowList may have just created.
 */
using UnityEngine;
using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;

public partial class msSceneController
{
	
        /// <summary>
        /// Static, so it is shared by every controller instance; Clean invokes it before any
        /// teardown, and it is skipped when null.
        /// </summary>
        static mSceneControllerEvent _onReloadScene = null;

		// keep track of all gfx containers
 static Dictionary<syvelinIGui3dBaseController, syvelin.Eden.SceneGraph.Base > controller = new Dictionary<syvelinIGui3dBaseController, syvelin.Eden.SceneGraph.Base >();

	
		/// <summary>
		/// Sets the home state to Normal and fires the reload callback before destroying anything,
		/// so listeners still see the old components. MVCs are destroyed before their containers.
		/// </summary>
		public void Clean()
		{
	msUtility.SetHomeState(EEditMode.Normal);
			if(_onReloadScene != null){
          	  	_onReloadScene();
			}

			foreach( IBaseMVController o in mvcListRowList )
			{
				 o.Destroy();
			}
			
			// A new list is assigned rather than cleared, so any other holder of the old list
			// still sees the destroyed controllers.
			mvcListRowList = new List<IBaseMVController>();
			
			foreach( IBaseMVController o in mvcListMainBar )
			{
				 o.Destroy();
			}
			mvcListMainBar = new List<IBaseMVController>();
			
			InitDictionary();	

			// The popup layer is hidden before the popup's GameObject is destroyed.
			if( popup != null )
			{
				syvelin.Unity.Gui.System.HideLayerPopUp();
				Object.Destroy( popup.item.gameObject );
				popup = null;
			}
			
			if( mainList != null )
			{
				// Items are removed with the flag set to true before the container's GameObject is
				// destroyed.
				mainList.RemoveAllItems(true);
				Object.Destroy( mainList.item.gameObject );
			}
			
			if( tabList != null )
			{
				tabList.RemoveAllItems(true);
				Object.Destroy( tabList.item.gameObject );
			}
			
			if( rowList != null )
			{
				rowList.RemoveAllItems(true);

				Object.Destroy( rowList.item.gameObject );
			}
			
			if( _mapNavigator != null )
			{
				// The navigator is emptied for each of the three component types before it is
				// destroyed.
				_mapNavigator.removeAllItem(EComponentType.DragArea);
				_mapNavigator.removeAllItem(EComponentType.MainList);
				_mapNavigator.removeAllItem(EComponentType.TabList);

				Object.Destroy( _mapNavigator.item.gameObject );
			}


			// These fields are nulled after destruction so the null checks elsewhere skip the dead
			// containers.
			mainList=null;
			tabList=null;
			rowList=null;
			prevModel=null;
			_mapNavigator=null;

			iconIDMainList = 0;
			iconIDMainList = 0;
			
			MediaStreamManager.Clean();
		}
		
     /// <summary>
     /// Creates a graphic for every child but adds only MainBar and Scenario ones. For example,
     /// children [MainBar, Web, Scenario] add two items. mainList must already exist, and it is
     /// updated once after the loop.
     /// </summary>
     private void buildMainList(Base model, syvelin.Unity.ResourcesManager m_resources)
    {                               
		int i;
		for(i=0;i < model.children.Count;i++)
		{
			Base temp = model.children[i] as Base;

            syvelinIGui3dBaseController oGfx = CreateGfxComponent(temp, m_resources);

			if(oGfx != null)
			{
				if(temp.eType == EType.MainBar || temp.eType == EType.Scenario)
					mainList.AddItem(oGfx);
			}	
		}
		
		mainList.Update();

	}
	
	void buildTabList(Base model, syvelin.Unity.ResourcesManager m_resources)
	{
		// MVCs are matched against the current tab items before RemoveAllItems, because nothing
		// would be left to match afterwards.
		foreach( syvelinIGui3dBaseController o in tabList.list.children)
		{
			RemoveItemFromMVCRowList(o);
		}
	
	  if( tabList.list.children.Count > 0 )
		tabList.list.RemoveAllItems(true);
	  
		for( int i=0;i < model.children.Count;++i)
		{
			Base temp = model.children[i] as Base;

            syvelinIGui3dBaseController oGfx = CreateGfxComponent(temp, m_resources);

			if(oGfx != null)
			{
				if(temp.eType == EType.TabBar || temp.eType == EType.Scenario)
				{
					tabList.AddItem(oGfx);
				}
				else if( temp.eType == EType.Web || temp.eType == EType.Browser )
				{
					// Web and Browser items get icon style and are updated before they are added,
					// so the tab list lays out the icon form.
					oGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					oGfx.Update();
					tabList.AddItem(oGfx);
				}
			}			
		}
		tabList.Update();
	}
	
	/// <summary>
	/// Does not empty rowList itself; RefreshCurrentNode does that first. Adds every child except
	/// TabBar and MainBar, and creates a Normal safe button if none exists.
	/// </summary>
	void buildRowList(Base model, syvelin.Unity.ResourcesManager m_resources)
	{
		int i;
		CreateSafeButton(ESafeButtonMode.Normal);
		
		List<ColorPreset> tempColor = model.scene.colorPresets;
		if( tempColor != null )
		{
			for( i=0;i < tempColor.Count;++i)
			{
				// Clears the value-change callback on each of the scene's color presets before new
				// row components are created.
				tempColor[i].onValueChangeCallback = null;
			}
		}

		
		for(i=0;i < model.children.Count;i++)
		{
			Base temp = model.children[i] as Base;

			if( temp.eType != EType.TabBar && temp.eType != EType.MainBar )
			{
                syvelinIGui3dBaseController oGfx = CreateGfxComponent(temp, m_resources);

				if( oGfx != null )
				{

					rowList.AddItem(oGfx);
				}
			}
		}
				
		rowList.Update();
    }
	
	/// <summary>
	/// Does nothing if a button already exists, so a later call with a different mode does not
	/// change an existing button's mode or handlers.
	/// </summary>
	private void CreateSafeButton(ESafeButtonMode eMode)
	{
		if( _safeButton == null )
		{

	_safeButton = msFactory.CreateSafeButton("safeButton");
	_safeButton.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
	_safeButton.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
	// Keeps the x and y set by the centering and only sets z to -90.
	_safeButton.item.transform.localPosition = new Vector3( _safeButton.item.transform.localPosition.x, _safeButton.item.transform.localPosition.y, -90f );
	_safeButton.text.text = string.Empty;
	_safeButton.text.Update();
			
			_safeButton.mode = eMode;
			
			if( eMode == ESafeButtonMode.Normal )
			{
				_safeButton.haveBlur = msUtility.useFX;
				
				_safeButton.onLogoutCallback +=  delegate(syvelinIGui3dEveSafeButtonProController sender)
					{
						if( eve_model != null )
						{
							// The button is destroyed before Logout runs, and only when eve_model
							// is set; otherwise the click does nothing.
							DestroySafeButton();
							
							eve_model.Logout();
						}
					};
			}
					
			_safeButton.Update();
			
			_safeButton.item.onScreenChangedCallback = delegate(float w, float h) 
					{
						// The field is checked because DestroySafeButton may already have nulled
						// it when the screen changes.
						if( _safeButton != null )
						{
					        _safeButton.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
							_safeButton.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
							_safeButton.item.transform.localPosition = new Vector3( _safeButton.item.transform.localPosition.x, _safeButton.item.transform.localPosition.y, -90f );
						}
					}; 
		}
	}
	
	/// <summary>
	/// Can be called repeatedly: once the field is null, it does nothing.
	/// </summary>
	private void DestroySafeButton()
	{
		if( _safeButton != null )
		{
		  Object.Destroy( _safeButton.item.gameObject);
		  _safeButton = null;
		}
	}
	
	/// <summary>
	/// Calls each container's onScreenChangedCallback directly with the current camera view size,
	/// then updates the container. Each non-null container must have that callback set, since
	/// invoking a null delegate throws. Finally, every row and main-bar MVC refreshes its
	/// presentation.
	/// </summary>
	public void UpdateAllComponent()
	{
		if( mainList != null )
		{
			mainList.item.onScreenChangedCallback(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
			mainList.Update();
		}
		
		if( rowList != null )
		{
			rowList.item.onScreenChangedCallback(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
			rowList.Update();
		}
		
		if( tabList != null )
		{
			tabList.item.onScreenChangedCallback(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
			tabList.Update();
		}
		
		if( _mapNavigator != null )
		{
			_mapNavigator.item.onScreenChangedCallback(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
			_mapNavigator.Update();
		}
		
		foreach( IBaseMVController a in mvcListRowList )
		{
			if( a != null )
			a.UpdatePresentation();
		}
		
		foreach( IBaseMVController a in mvcListMainBar )
		{
			if( a != null )
			a.UpdatePresentation();
		}		
	}
	
	/// <summary>
	/// Collects the referenceID of each row MVC, skipping "-1", and asks m_eve for those values,
	/// then asks for all parameters. An empty list is still passed.
	/// </summary>
	public void RefreshParameters()
	{
		List<string> listOfParam = new List<string>();
		
		foreach( IBaseMVController a in mvcListRowList )
		{
			if( a != null )
			{
				if( a.referenceID != "-1" )
				{
					listOfParam.Add(  a.referenceID );
				}
			}
		}

		m_eve.QueryParametesValue(listOfParam);
		m_eve.QueryAllParametersValue();
	}
	
	public void ShowConnectingUI()
	{
			// Reload mode adds no logout handler; if a button already exists, it is kept
			// unchanged.
			CreateSafeButton(ESafeButtonMode.Reload);			
	}
	
	public void HideConnectingUI()
	{
		DestroySafeButton();
	}
	

	/// <summary>
	/// The list entry is removed after the loop because changing mvcListRowList inside the foreach
	/// would throw.
	/// </summary>
	private void RemoveItemFromMVCRowList( syvelinIGui3dBaseController itemToRemove )
	{
		IBaseMVController itemToDelete = null;
		
		foreach( IBaseMVController mvc in mvcListRowList )
		{
			if( itemToRemove == mvc.baseGfx )
			{
				itemToDelete = mvc;
				mvc.Destroy();
			}
		}
		
		if( itemToDelete != null )
		mvcListRowList.Remove(itemToDelete);
	}
	
	private void RemoveItemFromMVCListMainBar( syvelinIGui3dBaseController itemToRemove )
	{
		IBaseMVController itemToDelete = null;
		
		foreach( IBaseMVController mvc in mvcListMainBar )
		{
			if( itemToRemove == mvc.baseGfx )
			{
				itemToDelete = mvc;
				mvc.Destroy();
			}
		}
		
		if( itemToDelete != null )
		mvcListMainBar.Remove(itemToDelete);
	}

	/// <summary>
	/// Only EditUI and Normal change anything; any other mode leaves the lists as they are.
	/// </summary>
	public void SetMode( EEditMode mode )
	{
		if( mode == EEditMode.EditUI )
		{
			if( rowList != null )
			{
				rowList.setOptionIcon(IconModel.AddIcon);
				rowList.showOption = true;
			}
			
			if( mainList != null )
			{
				mainList.isEditable = true;
			}
			
			if( tabList!= null )
			{
				tabList.isEditable = true;
			}
		}
		
		if( mode == EEditMode.Normal )
		{
			if( rowList != null )
			{
				rowList.showOption = false;
			}
			
			if( mainList != null )
			{
				mainList.isEditable = false;
			}
			
			if( tabList!= null )
			{
				tabList.isEditable = false;
			}
		}
	}
	
	/// <summary>
	/// Needs both CurrentNode and resourceManager. In non-map style, a first child with uiLevel 0
	/// rebuilds the main list from CurrentNode.scene, and uiLevel 1 rebuilds the tab list. Any
	/// other level, or no children at all, rebuilds the row list. Map style goes through
	/// PopulateList instead.
	/// </summary>
	public void RefreshCurrentNode()
	{
		if( CurrentNode != null &&  resourceManager != null )
		{
			if( !CurrentNode.scene.isGuiMapStyle )
			{
				if(  _glnode.children.Count > 0 && (_glnode.children[0] as Base).uiLevel == 0 )
				{
					foreach( syvelinIGui3dBaseController o in  mainList.list.children)
					{
						RemoveItemFromMVCListMainBar(o);
					}
					
				  if( mainList.list.children.Count > 0 )
					mainList.list.RemoveAllItems(true);
					
					buildMainList( CurrentNode.scene, resourceManager );
					DestroySafeButton();
				}
				else if( _glnode.children.Count > 0 && (_glnode.children[0] as Base).uiLevel == 1 )
				{
					foreach( syvelinIGui3dBaseController o in  tabList.list.children)
					{
						RemoveItemFromMVCRowList(o);
					}
					
				 if( tabList.list.children.Count > 0 )
					tabList.list.RemoveAllItems(true);
					
					buildTabList( CurrentNode,  resourceManager );
					DestroySafeButton();
				}
				else
				{
					rowBkgColorA = true;
					
					foreach( syvelinIGui3dBaseController o in  rowList.list.children)
					{
						RemoveItemFromMVCRowList(o);
					}

					if( rowList.list.children.Count > 0 )
					rowList.list.RemoveAllItems(true);

					buildRowList( CurrentNode, resourceManager );
					// buildRowList may have just created a Normal safe button; this removes it
					// again.
					DestroySafeButton();
				}
			}
			else
			{
				PopulateList( CurrentNode, resourceManager,  true,
												false,
												-1,-1 );
			}
		}
	}
		
	private void LoadResources(string id)
	{
	}
	
	private void DestroyResources(string id)
	{
	}
 }
