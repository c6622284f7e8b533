/*
 * Lays out a grid of preset buttons inside a background item on the owning GameObject. onAwake
 * builds the background item and a centred text mesh, and subscribes to the item's callbacks.
 * CreateMatrix grows or shrinks the button list to columns times rows, and BestFit sizes the
 * background to the grid's proportions. update_presentation divides the background into equal
 * cells and places the buttons row by row. All of these read the shared _matrix counts, and
 * onAwake must run before any of them.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using System.Collections.Generic;
using Assets.ms;


public class syvelinGui3dEveButtonMatrixProController : syvelinIGui3dEveButtonMatrixProController
{
    #region Variable

    MonoBehaviour _behaviour;

    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;

    /// <summary>
    /// Depth of this controller's content (-0.002 after onAwake), the depth of the last button
    /// created, and their sum, which is reported as zHeight.
    /// </summary>
    float _this_zHeight;
    float _button_zHeight;
    float _zHeight;

    /// <summary>
    /// Buttons in row-major order; index i sits in column i % xCount.
    /// </summary>
    List<syvelinIGui3dEveButtonPresetProController> _buttons = new List<syvelinIGui3dEveButtonPresetProController>();

    /// <summary>
    /// Column count at index 0 and row count at index 1; both start at 0.
    /// </summary>
    byte[] _matrix = new byte[2];
    /// <summary>
    /// Fraction of its cell that each button's mesh scale keeps, which leaves a gap between
    /// buttons.
    /// </summary>
    float _offset = .9f;

    #endregion

    #region IControllerMethod

    public List<syvelinIGui3dEveButtonPresetProController> buttons
    {
        get
        {
            return _buttons;
        }
    }

    // base

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    // local

    public int count
    {
        get
        {
            return _buttons.Count;
        }
    }

    public byte xCount
    {
        get
        {
            return _matrix[0];
        }
    }

    public byte yCount
    {
        get
        {
            return _matrix[1];
        }
    }

    /// <summary>
    /// The larger of the column and row counts.
    /// </summary>
    public byte maxCount
    {
        get
        {
            return (byte)Mathf.Max(_matrix[0], _matrix[1]);
        }
    }


    public void Update()
    {
        update_presentation();
    }

    public void BestFit(Vector3 maxSize)
    {
        best_fit(maxSize);
    }

    public void CreateMatrix(byte xCount, byte yCount)
    {
        create_matrix(xCount, yCount);
    }

    /// <summary>
    /// Returns null for any index outside the list instead of throwing.
    /// </summary>
    public syvelinIGui3dEveButtonPresetProController GetButton(int id)
    {
        if (id < 0)
        {
            return null;
        }
        if (id >= _buttons.Count)
        {
            return null;
        }

        return _buttons[id];

    }

    /// <summary>
    /// Returns -1 when the button is not in the list.
    /// </summary>
    public int GetButtonID(syvelinIGui3dEveButtonPresetProController btn)
    {
        return _buttons.IndexOf(btn);
    }

    #endregion

    #region IControllerEvents

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        // Game
        GameObject oGameObject = _behaviour.gameObject;

        // BaseItem
        _baseItem = new syvelinGui3dItem();
        // The base item is built on the owning GameObject and its BoxCollider.
        _baseItem.Init(oGameObject, oGameObject.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;

        // Local
        Vector3 lpos = new Vector3(0, 0, -.001f);

        // text
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.gameObject.transform.parent = oGameObject.transform;
        _textItem.gameObject.transform.localPosition = lpos;

        // Buttons go a further 0.001 back from the text.
        lpos.z += -.001f;


        _this_zHeight = lpos.z;   // save for use after create buttons

        // _button_zHeight is still 0 here, so zHeight equals the content depth.
        _zHeight = _this_zHeight + _button_zHeight;
    }

    public void onDestroy()
    {
        // Local
        _textItem.Term();

        // BaseItem
        _baseItem.Term();
    }

    #endregion

    #region IControllerSpecialEvents

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Local
        _textItem.gameObject.layer = oObj.layer;
        // The new layer goes to the text and to every button; the base item is the source of the
        // change.
        for (int i = 0; i < _buttons.Count; i++)
        {
            _buttons[i].item.layer = oObj.layer;
        }
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        // Local
        _textItem.transparency = transparency;
        for (int i = 0; i < _buttons.Count; i++)
        {
            _buttons[i].item.transparency = transparency;
        }
    }

    #endregion

    #region Methods

    void create_matrix(byte xCount, byte yCount)
    {
        // With the same dimensions nothing is created or destroyed. This also makes a first call
        // with 0 by 0 a no-op.
        if (_matrix[0] == xCount && _matrix[1] == yCount)
        {
            return;
        }

        _matrix[0] = xCount;
        _matrix[1] = yCount;

        // Number of buttons needed; for example, 3 columns by 2 rows needs 6.
        int v = _matrix[0] * _matrix[1];

        // If either count is zero, every button is destroyed and the button depth resets to 0.
        if (v == 0)
        {
            for (int i = 0; i < _buttons.Count; i++)
            {
                syvelinIGui3dEveButtonPresetProController p = _buttons[i];
                GameObject.Destroy(p.item.gameObject);
                _button_zHeight = 0;
            }
            _buttons.Clear();
        }
        else
        {
            Vector3 lpos = new Vector3(0, 0, -.001f);

            // Growing keeps the existing buttons and appends new ones named by index. Each new
            // button inherits the base item's layer and transparency, and the button depth is
            // taken from the newest one.
            if (v > _buttons.Count)
            {
                // create

                for (int i = _buttons.Count; i < v; i++)
                {
                    syvelinIGui3dEveButtonPresetProController p = (msFactory.CreateButtonPreset());
                    p.item.name = i.ToString();
                    p.item.transform.parent = _baseItem.transform;
                    p.item.transform.localPosition = lpos;

                    p.item.layer = _baseItem.layer;
                    p.item.transparency = _baseItem.transparency;
                    _button_zHeight = p.item.zHeight;

                    _buttons.Add(p);
                }
            }

            else
            {
                // destroy
                for (int i = v; i < _buttons.Count; i++)
                {
                    // Shrinking destroys buttons from the end and keeps the button depth. Going
                    // from 3x2 to 2x2 removes indices 4 and 5.
                    syvelinIGui3dEveButtonPresetProController p = _buttons[i];
                    GameObject.Destroy(p.item.gameObject);
                }

                _buttons.RemoveRange(v, _buttons.Count - v);
            }
        }

        // The reported depth is recomputed after any change.
        _zHeight = _this_zHeight + _button_zHeight;
    }

    void best_fit(Vector3 maxSize)
    {
        float x = _matrix[0];
        float y = _matrix[1];
        float m = Mathf.Max(_matrix[0], _matrix[1]);

        // Each axis is scaled by its count over the larger count. For example, 4 columns by 2 rows
        // in (8, 8) gives (8, 4), so each cell is 2 by 2; depth is set to 0.
        _baseItem.size = new Vector3(x / m * maxSize.x, y / m * maxSize.y, 0 * maxSize.z);

        update_presentation();
    }

    void update_presentation()
    {
        Vector3 oSize = _baseItem.size;

        // Local
        _textItem.containerSize = oSize;
        _textItem.Update();

        // Buttons exist only after a matrix with both counts non-zero, so the divisors below are
        // non-zero.
        if (_buttons.Count > 0)
        {

            Vector3 btnScale = Vector3.one;

            Vector3 pos = Vector3.zero;
            pos.z = _this_zHeight;

            oSize.x /= _matrix[0];
            oSize.y /= _matrix[1];

            // diff is the cell's width over its height, and the mesh scale shrinks the longer side
            // by that ratio. A 4 by 2 cell gets x scale 0.5, and a 2 by 4 cell gets y scale 0.5;
            // both are then multiplied by _offset.
            float diff = oSize.x / oSize.y;

            if (diff >= 1)
            {
                btnScale.x /= diff;
            }
            else
            {
                btnScale.y *= diff;
            }

            // pos.y starts one cell up so that the first row lands at 0. Each new row (i divisible
            // by the column count) moves down one cell and resets x to 0, so with 3 columns button
            // 3 goes to (0, -h).
            pos.y = oSize.y;
            for (int i = 0; i < _buttons.Count; i++)
            {
                // position
                if (i % _matrix[0] == 0)
                {
                    pos.y -= oSize.y;
                    pos.x = 0;
                }
                else
                {
                    pos.x += oSize.x;
                }

                _buttons[i].item.mesh.scale = btnScale * _offset;
                _buttons[i].item.size = oSize;
                _buttons[i].item.transform.localPosition = pos;
            }
        }


    }

    #endregion
}
