/*
 * Builds a plain panel: a collider-backed base item on the given object and a child text mesh in
 * the font colour. The text is offset -0.01 on local z so it does not share a plane with the base
 * mesh. onAwake must run before item or text are read. onDestroy terminates the base item.
 */
using UnityEngine;

public class syvelinGui3dBackgroundController : syvelinIGui3dBackgroundController
{
    #region Member

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    #endregion

    #region Blur Accessor
    public float zHeight
    {
        get { return 0f; }
    }

    public void Update()
    {
    }
    #endregion

    #region Accessor
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text { get { return _textItem; } }

    #endregion

    #region Function
    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0,0,-0.01f);
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }
    #endregion
}
