using UnityEngine;

public class syvelinGui3dEveLabelProController : syvelinIGui3dEveLabelProController, syvelinIGui3dBaseController
{
    private syvelinGui3dEveRowProController _base = new syvelinGui3dEveRowProController();

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight; } }

    public bool IsHide
    {
        get { return _base.IsHide; }
        set
        {
            if (_base.IsHide != value)
            {
                _base.IsHide = value;
                _base.Update();
            }
        }
    }

    public bool IsDisable
    {
        get { return _base.IsDisable; }
        set
        {
            if (_base.IsDisable != value)
            {
                _base.IsDisable = value;
                _base.Update();
            }
        }
    }

    public void Update()
    {
        _base.Update();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.item.name = "label";
        _base.text.text = string.Empty;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }
}
