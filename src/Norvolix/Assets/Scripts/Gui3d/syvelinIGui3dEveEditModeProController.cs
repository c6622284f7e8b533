using System.Collections.Generic;

using syvelin.Eden;
using Gui3d;

public interface syvelinIGui3dEveEditModeProController : syvelinIGui3dBaseController
{
    void setOptions(List<IconModel> icons);

    syvelinGui3dEveEditModeProEvent onCloseCallback { get; set; }
}
