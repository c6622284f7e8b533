/*
 * Contract for an edit-mode chooser filled with a list of IconModel options, whose close callback
 * carries an EEditMode value.
 */
using System.Collections.Generic;

using syvelin.Eden;

public delegate void syvelinGui3dEveEditModeProEvent(syvelinIGui3dEveEditModeProController sender, EEditMode value);

public interface syvelinIGui3dEveEditModeProController : syvelinIGui3dBaseController
{
    void setOptions(List<IconModel> icons);

    syvelinGui3dEveEditModeProEvent onCloseCallback { get; set; }
}
