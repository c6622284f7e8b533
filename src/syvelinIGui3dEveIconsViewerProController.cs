/*
 * Contract for an icon viewer with an id view mode, whose selection callback reports a new source
 * id, size, position, map size and id.
 */
using UnityEngine;

public delegate void syvelinGui3dEveIconsViewerProEvent(syvelinIGui3dEveIconsViewerProController sender, string newSrcID, Vector3 size, Vector3 position, Vector3 mapSize, int id);


public interface syvelinIGui3dEveIconsViewerProController : syvelinIGui3dBaseController
{
    void showId();

    bool isInIdView { get; set; }

    syvelinGui3dEveIconsViewerProEvent onIconSelected { get; set; }
}
