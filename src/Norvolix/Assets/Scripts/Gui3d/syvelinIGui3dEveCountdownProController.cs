using System;
using Gui3d;

public interface syvelinIGui3dEveCountdownProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowCountdownProEvent onEndTime { get; set; }

    void setTime(TimeSpan time, bool start);

    ECountdownType viewMode { get; set; }

    TimeSpan time { get ; set ; }
}
