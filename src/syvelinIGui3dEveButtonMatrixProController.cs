/*
 * Contract for a button grid built from byte x and y counts and fitted into a maximum size. Its
 * buttons can be looked up by id, read as a list, and mapped back to an id.
 */
using UnityEngine;

using System.Collections.Generic;

public interface syvelinIGui3dEveButtonMatrixProController : syvelinIGui3dBaseController
{
    // Public Properties
    int count { get; }
    byte xCount { get; }
    byte yCount { get; }
    byte maxCount { get; }

    syvelinIGui3dEveButtonPresetProController GetButton(int id);
    int GetButtonID(syvelinIGui3dEveButtonPresetProController btn);

    void CreateMatrix(byte xCount, byte yCount);

    void BestFit(Vector3 maxSize);

    List<syvelinIGui3dEveButtonPresetProController> buttons { get; }
}
