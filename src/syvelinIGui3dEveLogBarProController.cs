/*
 * Contract for a bar with two colours and an animation flag.
 */
using UnityEngine;

public interface syvelinIGui3dEveLogBarProController : syvelinIGui3dBaseController
{
    Color colorA { get; set ; }
    Color colorB { get; set ; }

    bool isAnimated { get; set ; }
}
