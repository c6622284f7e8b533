/*
 * Wraps a Unity GameObject carrying a MeshFilter and MeshRenderer, and exposes the renderer's
 * material settings ("_Texture0", "_alphaColor", "_maskColor", "_maskColorWeight",
 * "_transparency") and the mesh UV channels as properties. Init must run before any property or
 * Update is used, because they all read the components it creates; Term destroys the mesh and the
 * material afterwards. Update runs update_mesh, which clears the mesh when it is flagged empty.
 * Otherwise it lets a subclass fill the mesh through onMeshUpdate, shifts the vertices when scale
 * is not one, and reapplies the stored UV rotation. syvelinGui3dMeshGraphicState is a plain holder
 * for color and texture settings.
 */
using UnityEngine;

public class syvelinGui3dBaseMesh : syvelinIGui3dBaseMesh {

    /// <summary>
    /// Created by Init and used only to reach its transform and attach components.
    /// </summary>
    private GameObject      _obj = null;
    private Transform       _transform = null;

    private MeshFilter      _meshFilter;            // the mesh
    private MeshRenderer    _meshRender;            // the renderer

    private float           _uvEulerRotation = 0;       // rotation in euler degree
    private bool            _isEmpty = false;           // no mesh
    private Vector3         _size = Vector3.zero;       // size
    private Vector3         _scale = Vector3.one;       // scale

    /// <summary>
    /// Read through the filter, so this throws until Init has attached the components.
    /// </summary>
    public GameObject gameObject {
        get { return _meshFilter.gameObject; }
    }

    public Transform transform {
        get { return _transform; }
    }

    public Vector3 size {
        get { return _size; }
        set { _size = value; }
    }

    public Vector3 scale {
        get { return _scale; }
        set { _scale = value; }
    }

    public bool isEmpty {
        get { return _isEmpty; }
        set { _isEmpty = value; }
    }

    /// <summary>
    /// True disables the renderer, so the mesh is hidden outright rather than blended.
    /// </summary>
    public bool isTrasparent {
        get { return _meshRender.enabled == false; }
        set { _meshRender.enabled = value == false; }
    }

    /// <summary>
    /// In Unity, reading renderer.material gives this renderer its own material instance, so these
    /// setters leave other meshes that use the skin material unchanged.
    /// </summary>
    public Color color {
        get { return _meshRender.material.color; }
        set { _meshRender.material.color = value; }
    }

    public Color alphaColor {
        get { return _meshRender.material.GetColor("_alphaColor"); }
        set { _meshRender.material.SetColor("_alphaColor", value); }
    }

    public Color maskColor {
        get { return _meshRender.material.GetColor("_maskColor"); }
        set { _meshRender.material.SetColor("_maskColor", value); }
    }

    public float maskColorWeight {
        get { return _meshRender.material.GetFloat("_maskColorWeight"); }
        set { _meshRender.material.SetFloat("_maskColorWeight", value); }
    }

    public float transparency {
        get { return _meshRender.material.GetFloat("_transparency"); }
        set { _meshRender.material.SetFloat("_transparency", value); }
    }

    /// <summary>
    /// Mesh.uv hands back a copy in Unity, so editing the returned array has no effect until it is
    /// assigned back.
    /// </summary>
    public Vector2[] uv {
        get { return _meshFilter.mesh.uv; }
        set { _meshFilter.mesh.uv = value; }
    }

    /// <summary>
    /// Maps to the mesh's second UV channel, uv2.
    /// </summary>
    public Vector2[] uv1 {
        get { return _meshFilter.mesh.uv2; }
        set { _meshFilter.mesh.uv2 = value; }
    }

    /// <summary>
    /// Texture2D, WebCamTexture and RenderTexture all share the single "_Texture0" slot. Setting
    /// one replaces the others, and a getter returns null when the slot holds a different type.
    /// </summary>
    public Texture2D texture {
        get { return _meshRender.material.GetTexture("_Texture0") as Texture2D; }
        set { _meshRender.material.SetTexture("_Texture0", value); }
    }

    public WebCamTexture textureWebCam {
        get { return _meshRender.material.GetTexture("_Texture0") as WebCamTexture; }
        set { _meshRender.material.SetTexture("_Texture0", value); }
    }

    public RenderTexture textureRender {
        get { return _meshRender.material.GetTexture("_Texture0") as RenderTexture; }
        set { _meshRender.material.SetTexture("_Texture0", value); }
    }

    /// <summary>
    /// These are the material's tiling scale and offset for "_Texture0", not pixel dimensions.
    /// </summary>
    public Vector2 textureSize {
        get { return _meshRender.material.GetTextureScale("_Texture0"); }
        set { _meshRender.material.SetTextureScale("_Texture0", value); }
	}

    public Vector2 textureOffset {
        get { return _meshRender.material.GetTextureOffset("_Texture0"); }
        set { _meshRender.material.SetTextureOffset("_Texture0", value); }
	}

    public Mesh mesh {
        get { return _meshFilter.mesh; }
    }

    //-------------------------------------------------------------------
    // methods

    public void RotateUV( float eulerAngle ) {
        // check
        if( _isEmpty == true ) return;
        // store
        _uvEulerRotation += eulerAngle;
        // The delta is applied to the UVs now, and the running total is kept for update_mesh. For
        // example, RotateUV(30) then RotateUV(15) stores 45.
        rotate_uv( eulerAngle );
    }

    /// <summary>
    /// Virtual so subclasses can extend the rebuild; the base version only calls update_mesh.
    /// </summary>
    public virtual void Update() {
        update_mesh();
    }

    /// <summary>
    /// Each call creates a new GameObject and new components.
    /// </summary>
    public virtual void Init() {
        // gameobject
        _obj = new GameObject("syvelin.Unity.Mesh");
        // handle mesh
        _transform = _obj.transform;
        _meshFilter = _obj.AddComponent<MeshFilter>();
        _meshRender = _obj.AddComponent<MeshRenderer>();
        // init
        _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        // Shadows, light probes and reflection probes are switched off for this flat GUI geometry.
        _meshRender.receiveShadows = false;
        _meshRender.useLightProbes = false;
        _meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        // enable renderer
        _meshRender.enabled = true;
        // load material
        _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
        // Starts with no texture bound, so the mesh shows only material color until a texture
        // property is set.
        _meshRender.material.SetTexture( "_Texture0", null );
    }

    /// <summary>
    /// The mesh is destroyed before _meshFilter is nulled, because afterwards it can no longer be
    /// reached. After Term, members that read _meshFilter throw until Init runs again.
    /// </summary>
    public virtual void Term() {
        // dispose a unity's mesh
        _meshFilter.mesh.Clear();
        _meshFilter.mesh.RecalculateBounds();
        // Destroy the mesh we previously generated
        UnityEngine.Object.Destroy(_meshFilter.mesh);
        // dispose components
        _meshFilter = null;
        // Destroy the material we previously generated
        UnityEngine.Object.Destroy(_meshRender.material);
        // dispose the material
        _meshRender.material = null;
    }

    /// <summary>
    /// Hook called from update_mesh with the filter's mesh. The base body is empty, so the base
    /// class builds no geometry itself.
    /// </summary>
    public virtual void onMeshUpdate( Mesh mesh ) {
    }

    //-------------------------------------------------------------------
    // internals

    private void rotate_uv(float eulerAngle) {
        // check
        if( _isEmpty )
            return;
        
        // get uvs
        Vector2[] uvs = _meshFilter.mesh.uv;
        // The rotation happens around the UV centre (0.5, 0.5). For example, at 90 degrees the UV
        // (1, 0.5) becomes offset (0.5, 0), rotates to (0, 0.5), and lands at (0.5, 1).
        if( uvs != null ) {
            // create matrix rotation
            Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0,0,eulerAngle), Vector3.one );
            // create new uv
            for( int index = 0; index < uvs.Length; index++ ) {
                // zero the position
                Vector3 newuv = matrix.MultiplyPoint3x4( new Vector3( uvs[index].x-0.5f, uvs[index].y-0.5f, 0.0f ) );
                // accumulate
                uvs[index].x = newuv.x+0.5f;
                uvs[index].y = newuv.y+0.5f;
            }
            // Writes the rotated copy back, since changes to the array returned by Mesh.uv do not
            // reach the mesh.
            _meshFilter.mesh.uv = uvs;
        }
    }

    /// <summary>
    /// The order matters: the subclass fills the mesh first, then the vertices are shifted, then
    /// the UVs are rotated.
    /// </summary>
    private void update_mesh() {
        // check empty
        if( _isEmpty == true ) {
            // An empty mesh drops all geometry and gets zero-size bounds. No hook, shift or
            // rotation runs.
            _meshFilter.mesh.Clear();
            _meshFilter.mesh.RecalculateBounds();
        }
        else {
            // custom update - virtual
            onMeshUpdate( _meshFilter.mesh );
            // check scaling
            if( _scale != Vector3.one ) {
                // This only translates the existing vertices; it does not resize them.
                float x = _size.x * _scale.x;
                float y = _size.y * _scale.y;
                // adjust the position
                float tx = 0.0f;
                float ty = 0.0f;
                if( x != _size.x ) {
                    // For a size of (100, 40) and a scale of 0.5, x is 50 and y is 20. The shift
                    // is then tx = 25 and ty = -10, moving the vertices right by 25 and down by
                    // 10.
                    tx = (_size.x - x) * 0.5f;
                }
                if( y != _size.y ) {
                    ty = (_size.y - y) * -0.5f;
                }
                // move the position
                Vector3[] _v = _meshFilter.mesh.vertices;
                for( int index = 0; index < _v.Length; index++ ) {
                    _v[index].x += tx;
                    _v[index].y += ty;
                }
                _meshFilter.mesh.vertices = _v;
            }
            // check rotation of uv
            if( _uvEulerRotation != 0.0f ) {
                // Applies the whole accumulated angle, not the last delta, to whatever UVs the
                // mesh holds after onMeshUpdate.
                rotate_uv( _uvEulerRotation );
            }
        }
    }

    //-------------------------------------------------------------------
    // end-of syvelinGui3dBaseMesh

}

//-------------------------------------------------------------------
// helper classes

public class syvelinGui3dMeshGraphicState {

    /// <summary>
    /// Defaults are clear colors, zero weight, null textures and zero vectors.
    /// </summary>
    public Color        color = Color.clear;
    public Color        alphaColor = Color.clear;
    public Color        maskColor = Color.clear;
    public bool         isColored = false;
    public float        maskColorWeight = 0.0f;

    public Texture2D    texture = null;
    public WebCamTexture textureWebCam = null;
    public RenderTexture textureRender = null;

    public Vector2      textureOffset = Vector2.zero;
    public Vector2      textureSize = Vector2.zero;

}
