using System;
using Gui3d;

public interface syvelinIGui3dEveDatePickerProController : syvelinIGui3dBaseController
{
    // Public Methods
    void SetValue(DateTime date);
    DateTime GetValue();

    syvelinGui3dEveDatePickerProEvent onBackCallback { get; set; }
}
