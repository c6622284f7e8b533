using syvelin;
using Gui3d;
using UnityEngine;

public interface syvelinIGui3dEveChronothermostatProController : syvelinIGui3dBaseController
{
    // Public Properties
    float valueMin { get; set; }
    float valueMax { get; set; }
    float valueStep { get; set; }


    void SetValue(float[] value);
    void SetValue(bool newState);

    float[] GetTemperaturesValue();
    bool GetStateValue();

    syvelinGui3dEveChronothermostatTemperaturesChangeProEvent onTemperaturesChangeCallback { get; set; }
    syvelinGui3dEveChronothermostatTemperatureChangeProEvent onTemperatureChangeCallback { get; set; }
    syvelinGui3dEveChronothermostatStateChangeProEvent onStateChangeCallback { get; set; }

    // Public Methods
    void SetIcon(IconModel iconEdit, IconModel iconCopy, IconModel iconPaste, IconModel iconSwitch);
}
