/*
 * Exposes a slider controller and sets an informational message string.
 */
using UnityEngine;

public interface syvelinIGui3dEveLoginLoaderProController : syvelinIGui3dBaseController
{
    void setInfo(string message);

    syvelinIGui3dSliderProController Slider { get; }
}
