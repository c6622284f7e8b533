/*
 * Contract for a chronothermostat that holds an array of temperatures bounded by a min, a max and
 * a step, plus an on/off state. Two SetValue overloads write these, separate getters read them
 * back, and callbacks report state, single-value and all-values changes.
 */
using syvelin;
using UnityEngine;

public delegate void syvelinGui3dEveChronothermostatStateChangeProEvent(syvelinIGui3dEveChronothermostatProController sender);
/// <summary>
/// The single-value callback identifies the changed slot by day and hour and passes the new float
/// value.
/// </summary>
public delegate void syvelinGui3dEveChronothermostatTemperatureChangeProEvent(syvelinIGui3dEveChronothermostatProController sender, int day, int hour, float value);
public delegate void syvelinGui3dEveChronothermostatTemperaturesChangeProEvent(syvelinIGui3dEveChronothermostatProController sender);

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
