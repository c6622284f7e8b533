/*
 * Hosts the lock-row controller on a GameObject, passing Awake and OnDestroy to it. co_BlinkError
 * fades the lock icon in red until its alpha has been seen below 0.1 twice. It then restores the
 * icon variant that matches the controller's current value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
///	Class:		syvelinGui3dEveRowLockPro
///////////////////////////////////////////////////////////////////////////////
public class syvelinGui3dEveRowLockPro : MonoBehaviour
{
    private syvelinGui3dEveRowLockProController _controller = new syvelinGui3dEveRowLockProController();


    #region public

    public syvelinIGui3dEveRowLockProController syvelinController
    {
        get { return _controller; }
    }

    #endregion

    #region unity internal
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    IEnumerator co_BlinkError()
    {
        Color32 cl = Color.red;
        // i counts detections of alpha below 0.1, each of which restarts the red alpha at 255.
        // Alpha drops 10 per step of at least 0.01 s, so 255 reaches 25 (about 0.098) after 23
        // steps. The second detection ends the loop after one more step.
        for (int i = 0; i < 2; )
        {
            if (_controller.lockMesh.color.a < 0.1f)
            {
                i++;
                cl.a = 255;
            }
            _controller.lockMesh.color = new Color32(cl.r, cl.g, cl.b, cl.a -= 10);
            yield return new WaitForSeconds(0.01f);
        }
        // Selected icon when the value is true, normal icon otherwise.
        if (_controller.GetValue())
        {
            _controller.lockMesh.texture = _controller.GetIcon().IconSelected;
            _controller.lockMesh.textureSize = _controller.GetIcon().IconSelectedTextureSize;
            _controller.lockMesh.textureOffset = _controller.GetIcon().IconSelectedTextureOffset;
            _controller.lockMesh.color = _controller.GetIcon().IconSelectedTextureColor;
            _controller.lockMesh.Update();
        }
        else
        {
            _controller.lockMesh.texture = _controller.GetIcon().Icon;
            _controller.lockMesh.textureSize = _controller.GetIcon().IconTextureSize;
            _controller.lockMesh.textureOffset = _controller.GetIcon().IconTextureOffset;
            _controller.lockMesh.color = _controller.GetIcon().IconTextureColor;
            _controller.lockMesh.Update();
        }
    }

    #endregion
}
