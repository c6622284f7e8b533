/*
 * Fits a camera's viewport rectangle to the screen area covered by a world-space box, so that
 * camera draws only there. syvelinUpdateViewport projects the box's min and max corners through
 * the main GUI camera and builds a bit code of which projected edges fall inside the 0..1 viewport
 * range. Edges that are off screen are clamped to the screen border. It then writes the rect,
 * moves this camera to the rect's centre in world space and sets orthographicSize through
 * computerSize. Awake caches the Camera component that every accessor and update relies on, so it
 * must run before any of them.
 */
using UnityEngine;

public class garvoVanViewport : MonoBehaviour
{
    #region Member

    /// <summary>
    /// Edge flags read by syvelinUpdateViewport: BOTTOM means the projected max.y lies in [0,1],
    /// TOP means min.y does, RIGHT means max.x does, and LEFT means min.x does.
    /// </summary>
    private const int POINT_BOTTOM  = 1;
    private const int POINT_TOP     = 2;
    private const int POINT_RIGHT   = 4;
    private const int POINT_LEFT    = 8;
    /// <summary>
    /// Starting value of the code, cleared as soon as any edge flag is set. If it survives, no edge
    /// was on screen. Its bits do not overlap the four edge flags, so clearing it leaves them
    /// intact.
    /// </summary>
    private const int POINT_INSIDE  = 24576;
    
    private Camera   _camera;

    private Rect     _rect = new Rect();
    
    #endregion

    #region Blur Accessor

    public bool syvelinIsEnable {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value);}
    }
    
    public float syvelinDepth 
    { 
        get { return _camera.depth; } 
        set { _camera.depth = value;} 
    }

    public Camera syvelinCamera
    {
        get { return _camera; }
    }

    public void syvelinSetLayer(int layerID)
    {
        if (layerID > -1)
        {
            gameObject.layer    = layerID;
            // The culling mask holds only this one layer, so the camera renders nothing else. Any
            // id below 0 leaves both the layer and the mask unchanged.
            _camera.cullingMask = (1 << layerID);
        }
    }

    public void syvelinSetRect(Rect oRect)
    {
        _camera.rect        = oRect;
    }
    #endregion

    #region Accessor

    #endregion

    #region Function

    public void syvelinUpdateViewport(Vector3 min, Vector3 max, float worldZ = 0f)
    {
        Vector3 screenPos = Vector3.zero;
        // Both corners are projected through the main GUI camera, not through this viewport's own
        // camera. Viewport coordinates run 0..1 across the screen, so a value outside that range
        // means that edge is off screen.
        Vector3 vMin = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().WorldToViewportPoint(min);
        Vector3 vMax = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().WorldToViewportPoint(max);

        int codeOutside = POINT_INSIDE;

        if (vMax.y >= 0f && vMax.y <= 1f)
        {
            codeOutside |= POINT_BOTTOM;
            codeOutside &= ~POINT_INSIDE;

        }
        if (vMin.y >= 0f && vMin.y <= 1f)
        {
            codeOutside |= POINT_TOP;
            codeOutside &= ~POINT_INSIDE;
        }
        if (vMax.x >= 0f && vMax.x <= 1f)
        {
            codeOutside |= POINT_RIGHT;
            codeOutside &= ~POINT_INSIDE;
        }
        if (vMin.x >= 0f && vMin.x <= 1f)
        {
            codeOutside |= POINT_LEFT;
            codeOutside &= ~POINT_INSIDE;
        }

        // Both vertical edges are on screen, so the rect spans from min.y to max.y. For example,
        // vMin.y = 0.2 and vMax.y = 0.6 give y = 0.2 and height = 0.4.
        if ((codeOutside & (POINT_BOTTOM | POINT_TOP)) == (POINT_BOTTOM | POINT_TOP))
        {
            // check : is minY preceed maxY ?
            _rect.height    = vMax.y - vMin.y;
            _rect.y         = vMin.y;
        }
        else if ((codeOutside & POINT_BOTTOM) == POINT_BOTTOM)
        {
            // limit : in case maxY appear betwwen 0 and 1
            _rect.y         = 0f;
            // Only max.y is on screen, so the rect starts at the bottom border. For example,
            // vMax.y = 0.3 gives y = 0 and height = 0.3.
            _rect.height    = vMax.y;
        }
        else if ((codeOutside & POINT_TOP) == POINT_TOP)
        {
            // limit : in case minY appear betwwen 0 and 1
            _rect.y         = vMin.y;
            // Only min.y is on screen, so the rect runs to the top border. For example, vMin.y =
            // 0.7 gives height = 0.3.
            _rect.height    = 1f - vMin.y;
        }
        else
        {
            // Neither vertical edge is in range, which includes a box spanning past both borders,
            // so the rect takes the full height.
            _rect.y         = 0f;
            _rect.height    = 1f;
        }




        // The horizontal axis follows the same four cases as the vertical one, using the RIGHT and
        // LEFT flags.
        if ((codeOutside & (POINT_RIGHT | POINT_LEFT)) == (POINT_RIGHT | POINT_LEFT))
        {
            // check : is minX preceed maxX ?
            _rect.width     = vMax.x - vMin.x;
            _rect.x         = vMin.x;

        }
        else if ((codeOutside & (POINT_RIGHT)) == (POINT_RIGHT))
        {
            // limit : in case maxX appear betwwen 0 and 1
            _rect.x         = 0f;
            _rect.width     = vMax.x;
        }
        else if ((codeOutside & (POINT_LEFT)) == (POINT_LEFT))
        {
            // limit : in case minX appear betwwen 0 and 1
            _rect.x         = vMin.x;
            _rect.width     = 1f - vMin.x;
        }
        else
        {
            _rect.x         = 0f;
            _rect.width     = 1f;
        }

        // the volume is out of the screen
        if ((codeOutside & POINT_INSIDE) == POINT_INSIDE)
        {
            // No edge is on screen, so the rect collapses to zero and screenPos stays
            // Vector3.zero, which moves the camera to the world origin.
            _rect.height = _rect.width = _rect.y = _rect.x = 0f;
        }
        else
        {
            // The rect centre is mapped back to world space through the main camera. Its z is
            // replaced by worldZ, so the caller picks the depth the viewport camera sits at.
            screenPos = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(_rect.x + _rect.width * 0.5f, _rect.y + _rect.height * 0.5f, 0f));
            screenPos.z = worldZ;
        }

        _camera.rect            = _rect;
        _camera.transform.position =screenPos;
        _camera.orthographicSize    = computerSize();
    }


    /// <summary>
    /// The orthographic size equals the rect height in the normal case, e.g. 0.4 gives 0.4. When
    /// the rect hangs below 0 or above 1, the size is lerped from the height toward 0 by the
    /// overhanging fraction. For example, y = -0.1 and height = 0.4 give t = 0.25 and a size of
    /// 0.3.
    /// </summary>
    float computerSize()
    {
        float result = 1f;
        if (_rect.y < 0f)
        {
            result = Mathf.Lerp(_rect.height, 0f, -_rect.y / _rect.height);
        }
        else if(_rect.y + _rect.height > 1f)
        {
            result = Mathf.Lerp(_rect.height, 0f, (_rect.y - (1f - _rect.height)) / _rect.height);
        }
        else
        {
            result = _rect.height;
        }
        return result;
    }


    /// <summary>
    /// Shifts a perspective frustum by perspectiveOffset while keeping its size at the near plane.
    /// vecX and vecY are the near-plane width and height recovered from m00 and m11. The local
    /// named top is the lower bound and passes into the bottom parameter, so the bounds stay
    /// ordered.
    /// </summary>
    static void SetVanishingPoint(Camera oCam, Vector2 perspectiveOffset)
    {
        Matrix4x4 persp = oCam.projectionMatrix;
        float vecX       = 2f * oCam.nearClipPlane / persp.m00;
        float vecY       = 2f * oCam.nearClipPlane / persp.m11;

        float left      = -vecX / 2 - perspectiveOffset.x;
        float right     = left + vecX;
        float top       = -vecY / 2 - perspectiveOffset.y;
        float bottom    = top + vecY;

        oCam.projectionMatrix   = PerspectiveOffCenter(left, right, top, bottom, oCam.nearClipPlane, oCam.farClipPlane);

    }

    /// <summary>
    /// Builds an OpenGL-style off-centre perspective matrix. x and y scale the frustum, a and b
    /// shift its centre, c and d map the near..far range to clip depth, and e = -1 copies -z into w
    /// for the perspective divide.
    /// </summary>
    static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
    {
        float x     = (2.0f * near) / (right - left);
        float y     = (2.0f * near) / (top - bottom);
        float a     = (right + left) / (right - left);
        float b     = (top + bottom) / (top - bottom);
        float c     = -(far + near) / (far - near);
        float d     = -(2.0f * far * near) / (far - near);
        float e     = -1.0f;
        Matrix4x4 m = new Matrix4x4();
        m[0, 0]     = x;
        m[0, 1]     = 0;
        m[0, 2]     = a;
        m[0, 3]     = 0;
        m[1, 0]     =0;
        m[1, 1]     = y;
        m[1, 2]     = b;
        m[1, 3]     = 0;
        m[2, 0]     = 0;
        m[2, 1]     = 0;
        m[2, 2]     = c;
        m[2, 3]     = d;
        m[3, 0]     = 0;
        m[3, 1]     = 0;
        m[3, 2]     = e;
        m[3, 3]     = 0;
        return m;
    }

    #endregion

    #region Messages

    void Awake()
    {
        // Every accessor and syvelinUpdateViewport dereference this cached camera. The rect starts
        // as the full screen.
        _camera = GetComponent<Camera>();

        // init rect
        _rect.x         = 0f;
        _rect.y         = 0f;
        _rect.width     = 1;
        _rect.height    = 1f;
    
    }

	#endregion
}
