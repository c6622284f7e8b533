/*
 * Declares a media player contract with a browse list and a player list, each filled one name at a
 * time. Four delegates report button clicks.
 */
using UnityEngine;

public interface syvelinIGui3dEveRemotePlayerProController : syvelinIGui3dBaseController {
	syvelinGui3dEveRemotePlayerProEvent 		onPlayerButtonClicked { get; set; }
	syvelinGui3dEveRemotePlayerProEvent 		onBrowseButtonClicked { get; set; }
	syvelinGui3dEveRemotePlayerProEvent 		onBrowseBackButtonClicked { get; set; }
	syvelinGui3dEveRemotePlayerProEvent 		onMediaControlButtonClicked { get; set; }
	
	void AddItemInBrowseList( string name );
	void AddItemInPlayerList( string name );
}
