/*
 * Declares the contract for a navigator that holds child controllers grouped by EComponentType.
 * addItem puts an item into a group, getComponents returns one group as a list, and removeAllItem
 * empties one group. Layout is set through bar sizes and positions, colours, a tab image and a
 * zoomable area size. Show, Hide, Animate and SetMainView change what is visible. The delegate
 * properties report home and exit clicks, the cleaning of a group and the start and end of
 * animations.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void syvelinIGui3dEveMapNavigatorProEvent 		  ( syvelinIGui3dEveMapNavigatorProController sender );
/// <summary>
/// The bool carries the show flag, so one delegate type serves both showing and hiding.
/// </summary>
public delegate void syvelinIGui3dEveMapNavigatorAnimationProEvent( syvelinIGui3dEveMapNavigatorProController sender, bool show );
/// <summary>
/// eType names the component group that was cleaned.
/// </summary>
public delegate void syvelinIGui3dEveMapNavigatorCleanProEvent	  ( syvelinIGui3dEveMapNavigatorProController sender, EComponentType eType );

public interface syvelinIGui3dEveMapNavigatorProController : syvelinIGui3dBaseController
{
	void addItem(syvelinIGui3dBaseController item, EComponentType eType);
	void addItem(syvelinIGui3dBaseController item, EComponentType eType, Vector3 position, Vector2 size);
	List<syvelinIGui3dBaseController> getComponents(EComponentType eType);
	
	float        mainBarWidth { get; set; }
	float        tabBarHeight { get; set; }
	Color32      barsColor { get; set; }
	Color32      backgroundColor { get; set; }
	Texture2D	 tabImage { get; set; }
	Vector2		 zoomableAreaSize { get; set; }
	syvelinIGui3dEveMapNavigatorProEvent		onExitIconClicked { get; set; }
	syvelinIGui3dEveMapNavigatorProEvent		onLongDownHome { get; set; }
	syvelinIGui3dEveMapNavigatorProEvent		onClickHome { get; set; }
	syvelinIGui3dEveMapNavigatorCleanProEvent	onClean { get; set; }
	syvelinIGui3dEveMapNavigatorAnimationProEvent onStartAnimation { get; set; }
	syvelinIGui3dEveMapNavigatorAnimationProEvent onEndAnimation { get; set; }
	syvelinIGui3dEveMapNavigatorAnimationProEvent onHideLogoutIcon { get; set; }
	
	void		 Hide( bool dispatchEvent = true );
	void		 Show( bool dispatchEvent = true );
	void removeAllItem(EComponentType eType);
	void Animate( bool show );
	void SetMainView( bool show );
	
	float mainBarFontSize { get; set; }
	int lastMainIconClicked { get; set; }
	int lastTabIconClicked { get; set; }
	bool isZoomableAreaGesturable { get; set; }
	bool isHide { get; } 
	bool isInMainView { get; }
	EMainBarPosition mainBarPosition { get; set; }
	ETabBarPosition  tabBarPosition { get; set; }	
	syvelinIGui3dImageProController homeButton { get; }
	
};
