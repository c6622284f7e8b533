/*
 * Contract for a list with a replaceable list controller, an icon mesh, a read-only title text and
 * a bar height. It has an option icon set through SetIconOption and callbacks for back and option
 * clicks.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;

public delegate void syvelinGui3dEveBarProEvent(syvelinIGui3dEveListProController sender);

public interface syvelinIGui3dEveListProController : syvelinIGui3dBaseController
{
    // Public Properties
    syvelinIGui3dListProController list { get; set; }
    syvelinGui3dMesh icon { get; set; }
    syvelinIGui3dMeshText title { get ; }

    syvelinGui3dEveBarProEvent onBackCallback { get; set; }
    syvelinGui3dEveBarProEvent onOptionClickCallback { get; set; }

    float barHeight { get; }

    bool showOption { get; set ; }

    IconModel iconOption { get; }

    void SetIconOption(IconModel icon);
}
