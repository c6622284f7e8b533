/*
 * Declares a monitor contract that takes typed log lines through addLogToList and reports pause
 * and resume through two delegate properties.
 */
using UnityEngine;

public delegate void syvelinGui3dEveMonitorProEvent( syvelinIGui3dEveMonitorProController sender );

public interface syvelinIGui3dEveMonitorProController : syvelinIGui3dBaseController {
	void addLogToList(string text, ELogType logType);
	syvelinGui3dEveMonitorProEvent 		onPause { get; set; }
	syvelinGui3dEveMonitorProEvent 		onResume { get; set; }	
}
