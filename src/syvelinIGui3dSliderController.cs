using UnityEngine;

/// <summary>
/// slider controller interface...
/// </summary>
public interface syvelinIGui3dSliderController : syvelinIGui3dBaseController {
    // properties...
    syvelinIGui3dItem slider { get; }
    float min { get; set; }
    float max { get; set; }
    float step { get; set; }
    float value { get; set; }
    string suffix { get; set; }
    bool moveInfoWithSlider { get; set; }

    // callbacks...
    syvelinSliderFormatInfoCallback onFormatInfoCallback { get; set; }
    syvelinSliderOnChangedCallback onChangedCallback { get; set; }

    // methods...
    float GetNormalizedValue();
    void SetFromNormalizedValue(float value);
    void SetValueFromRayCast(RaycastHit hit);
}
