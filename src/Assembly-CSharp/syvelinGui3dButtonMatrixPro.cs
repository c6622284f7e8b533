/*
 * Declares an updatable 3D GUI controller contract that exposes its button matrix, a settable grid
 * size and a settable key set.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public interface syvelinIGui3dButtonMatrixProController : syvelinIGui3dBaseController, syvelinIUpdatable
{
    syvelinIGui3dButtonMatrixPro                        controller { get; }
    Vector2                                         gridSize { get; set; }          
    EGui3dButtonMatrixKey                           eKeys   { get; set; }
}

