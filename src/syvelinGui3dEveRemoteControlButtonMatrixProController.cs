using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin;

/*!
@brief This class, implements the \ref syvelinIGui3dEveRemoteControlButtonMatrixProController and
holds the underlying syvelinGui3dItem, syvelinGui3dMeshText and syvelinIGui3dEveImageProController buttons.
@details This class is not aware of the MonoBehavior system. Its a pure 'C#' class which is composed of a
syvelinGui3dItem.
*/
public class syvelinGui3dEveRemoteControlButtonMatrixProController : syvelinIGui3dEveRemoteControlButtonMatrixProController, syvelinIGui3dBaseController
{
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

    float _this_zHeight;
    float _button_zHeight;

    float _zHeight;

    List<syvelinIGui3dEveImageProController> _buttons = new List<syvelinIGui3dEveImageProController>();


    /// <summary>
    /// Holds xCount at index 0 and yCount at index 1. Both start at 0, so CreateMatrix(0, 0) on a
    /// fresh controller returns early.
    /// </summary>
    byte[] _matrix = new byte[2];
    float _offset = 0.9f;


    public List<syvelinIGui3dEveImageProController> buttons { get { return _buttons; } }

    /*!
       * @brief This method is used to return the underlying 'Gui' item.
       */
    public syvelinIGui3dItem item { get { return _baseItem; } }


    public syvelinIGui3dMeshText text { get { return _textItem; } }



    /*!
        * @brief Holds the 'Gui' object z height.
        */
    public float zHeight { get { return _zHeight; } }


    public int count { get { return _buttons.Count; } }


    public byte xCount { get { return _matrix[0]; } }


    public byte yCount { get { return _matrix[1]; } }


    /// <summary>
    /// The larger of two bytes always fits back into a byte, so this cast cannot truncate.
    /// </summary>
    public byte maxCount { get { return (byte)Mathf.Max(_matrix[0], _matrix[1]); } }



    /*!
		 * @brief This method is called from the syvelinGui3dEveRemoteControlButtonMatrixPro.
		 */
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
    /// Out-of-range ids, negative or at least count, give null instead of throwing.
    /// </summary>
    public syvelinIGui3dEveImageProController GetButton(int id)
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


    public int GetButtonID(syvelinIGui3dEveImageProController btn)
    {
        // List.IndexOf gives -1 for a button that is not in this matrix.
        return _buttons.IndexOf(btn);
    }


    /*!
      * @brief This method is called from the MonoBehavior AWAKE method.
      * @details Used to perform any initialisation that must be
      * carried out after the program thread has resumed, for example to obtain
      * any required resources.
      */
    public void onAwake(MonoBehaviour behaviour)
    {
        //---
        _behaviour = behaviour;
        GameObject oObj = _behaviour.gameObject;
        //--

        // create 'Base' plane
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;


        // to avoid overlapping of _base.item & text, generate a 1mm offset...
        Vector3 this_offset = new Vector3(0, 0, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = this_offset;
        this_offset.z += -0.001f;

        // Two 1mm steps leave _this_zHeight at -0.002. _zHeight adds the button height, which
        // stays 0 until CreateMatrix creates buttons.
        _this_zHeight = this_offset.z;
        _zHeight = _this_zHeight + _button_zHeight;
    }


    /*!
		 * @brief This method is called from the MonoBehavior ON DESTROY method.
		 */
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }


    /*!
		 * @brief This method is called from the syvelinItem when a screen size change event is detected.
		 */
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }


    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        int layer = oObj.layer;

        _textItem.gameObject.layer = layer;

        for (int n = 0; n < _buttons.Count; ++n)
        {
            _buttons[n].item.layer = layer;
        }
    }


    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }


    void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;

        for (int n = 0; n < _buttons.Count; ++n)
        {
            _buttons[n].item.transparency = transparency;
        }
    }


    // creates matrix of Sector's buttons	
    void create_matrix(byte xCount, byte yCount)
    {
        // Unchanged dimensions return early, so existing buttons and their state are kept.
        if (_matrix[0] == xCount && _matrix[1] == yCount)
        {
            return;
        }

        _matrix[0] = xCount;
        _matrix[1] = yCount;
        // The byte operands are promoted to int, so 255 x 255 gives 65025 without overflow.
        int newCount = _matrix[0] * _matrix[1];
        if (newCount == 0)
        {
            for (int n = 0; n < _buttons.Count; ++n)
            {
                syvelinIGui3dEveImageProController btn = _buttons[n];
                UnityEngine.Object.Destroy(btn.item.gameObject);
                _button_zHeight = 0;
            }
            _buttons.Clear();
        }
        else
        {
            Vector3 this_offset = new Vector3(0, 0, -0.001f);

            // add new entry(ies)
            if (newCount > _buttons.Count)
            {
                // Growing keeps the existing buttons and appends new ones, each named by its
                // index.
                for (int n = _buttons.Count; n < newCount; n++)
                {
                    syvelinIGui3dEveImageProController btn = msFactory.CreateImage();
                    btn.item.name = n.ToString();

                    btn.item.transform.parent = _baseItem.transform;
                    btn.item.transform.localPosition = this_offset;
                    btn.item.layer = _baseItem.layer;
                    btn.item.transparency = _baseItem.transparency;

                    _button_zHeight = btn.item.zHeight;

                    _buttons.Add(btn);
                }
            }
            // shrink...
            else
            {
                // Shrinking removes from the tail, so the remaining buttons keep their ids.
                // Destroy takes effect at the end of the frame, but the list drops them now.
                for (int n = newCount; n < _buttons.Count; ++n)
                {
                    syvelinIGui3dEveImageProController btn = _buttons[n];
                    UnityEngine.Object.Destroy(btn.item.gameObject);
                }
                _buttons.RemoveRange(newCount, _buttons.Count - newCount);
            }
        }

        _zHeight = _this_zHeight + _button_zHeight;
    }

    void best_fit(Vector3 maxSize)
    {
        float fX = _matrix[0];
        float fY = _matrix[1];
        float fMax = Mathf.Max(_matrix[0], _matrix[1]);
        // Keeps the matrix aspect within maxSize: a 4 x 2 matrix with maxSize (8, 8) gives a base
        // size of (8, 4, 0). At least one count must be nonzero, since fMax is a divisor.
        _baseItem.size = new Vector3(fX / fMax * maxSize.x, fY / fMax * maxSize.y, 0.0f * maxSize.z);

        update_presentation();
    }


    void update_presentation()
    {
        Vector3 size = _baseItem.size;

        _textItem.containerSize = size;
        _textItem.Update();

        if (_buttons.Count > 0)
        {
            // button scale:
            Vector3 scale = Vector3.one;

            // position base fine
            Vector3 curPos = Vector3.zero;
            // Buttons sit at _this_zHeight, one step beyond the text's offset.
            curPos.z = _this_zHeight;

            size.x /= _matrix[0];
            size.y /= _matrix[1];
            // Each cell is the base size divided by the counts. A base of (8, 4) with 4 x 2 gives
            // cells of (2, 2) and a ratio of 1.
            float ratio = size.x / size.y;

            // set squared scale!
            if (ratio >= 1.0f)
            {
                scale.x /= ratio;
            }
            else
            {
                scale.y *= ratio;
            }

            // matrix of xCount x yCount
            curPos.y = size.y;
            for (int n = 0; n < _buttons.Count; n++)
            {
                // A new row starts every xCount buttons, for example at 0, 3 and 6 when xCount is
                // 3.
                if (n % _matrix[0] == 0)
                {
                    curPos.y -= size.y;
                    curPos.x = 0;
                }
                else
                {
                    curPos.x += size.x;
                }

                // update presentation
                _buttons[n].item.mesh.scale = (scale * _offset);
                _buttons[n].item.size = size;
                _buttons[n].item.transform.localPosition = curPos;

                _buttons[n].imageScale = (scale * _offset);
                _buttons[n].Update();
            }
        }
    }
}
