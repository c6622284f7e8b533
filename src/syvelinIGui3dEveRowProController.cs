/*
 * Declares the base row contract, whose events all pass the row as sender. Delegates report a
 * click, a long press, the showing and hiding of options, and the index of a clicked option
 * element. Option icons are set from a list, and a set of flags controls background, lines, timer
 * style, map style, font and the feedback bar.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////
//Event call backs
////////////////////////////////////////
public delegate void syvelinGui3dEveRowProEvent( syvelinIGui3dEveRowProController sender );
/// <summary>
/// itemIndex tells which option element was clicked.
/// </summary>
public delegate void syvelinGui3dEveRowProSwipeEvent( syvelinIGui3dEveRowProController sender, int itemIndex);

public interface syvelinIGui3dEveRowProController : syvelinIGui3dBaseController
{
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	/// <summary>
	/// A float region size that callers can read and write; its range is set by the implementing
	/// row.
	/// </summary>
	float PercentualAreaRegion { get; set; }
	
	syvelinGui3dEveRowProEvent 		onClickedCallback { get; set; }
	syvelinGui3dEveRowProEvent 		onLongDownCallback { get; set; }
	syvelinGui3dEveRowProEvent 		onShowOptions { get; set; }
	syvelinGui3dEveRowProEvent 		onHideOptions { get; set; }		
	syvelinGui3dEveRowProSwipeEvent 		onOptionElementClicked { get; set; }	
	
	Vector3  			overflowScale { get; set; }
	bool				customFont { get; set; }
	bool				isTimed { get; set; }
	bool				isMapStyle { get; set; }
	
	void SetOptions( List<IconModel> icons);		
	bool ignoreTextOffset { get; set; }
	bool ignoreOptions { get; set; }
	bool withoutBackground { get; set; }
	bool withTimerBackground { get; set; }
	bool forceCircleBackground { get; set; }
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool LetterBoxFeedbackBar { get; set; }
	bool disableLines { get; set; }
	bool enableLongDown { get; set; }
	
	Color32 backgroundColor { get; set; }
};
