/*
 * Contract for a list view that accepts any base controller as an item, clears all items, and
 * reports closing.
 */
using UnityEngine;

public delegate void syvelinIGui3dEveListViewProControllerProEvent(syvelinIGui3dEveListViewProController sender);

public interface syvelinIGui3dEveListViewProController : syvelinIGui3dBaseController
{
    void addItemToList(syvelinIGui3dBaseController item);
    void removeAllItemToList();

    syvelinIGui3dEveListViewProControllerProEvent onCloseListView { get; set; }
}
