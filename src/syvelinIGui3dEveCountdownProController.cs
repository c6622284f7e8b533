/*
 * Contract for a countdown with a TimeSpan time, a view mode and an end-time callback; setTime
 * also takes whether to start.
 */
using System;

public delegate void syvelinGui3dEveRowCountdownProEvent(syvelinIGui3dEveCountdownProController sender);

public interface syvelinIGui3dEveCountdownProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowCountdownProEvent onEndTime { get; set; }

    void setTime(TimeSpan time, bool start);

    ECountdownType viewMode { get; set; }

    TimeSpan time { get ; set ; }
}
