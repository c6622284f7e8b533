/*
 * Draws a flat rectangle, optionally with rounded corners, on a GameObject the caller supplies.
 * Init attaches a filter and renderer and picks a skin material from the stencil value.
 * update_mesh rebuilds the geometry through syvelin.Unity.MeshFactory at size times scale, shifts
 * the vertices, and reapplies the accumulated UV rotation. Graphic states snapshot the material's
 * color and texture settings under an integer id, so SetGraphicState can restore them later; the
 * callback is notified after each save. Term clears the saved states and destroys the mesh and the
 * material.
 */
using UnityEngine;
using System.Collections.Generic;

/// Rendering a rectangle mesh
public class syvelinGui3dMesh : syvelinIGui3dMesh {

    private MeshFilter                              _meshFilter;            // the mesh
    private MeshRenderer                            _meshRender;            // the renderer

    private Dictionary<int,syvelinGui3dMeshGraphicState> _mapStates = null;       // texture states mapping

    private float                                   _uvEulerRotation = 0;       // rotation in euler degree
    private int                                     _stencil = 0;
    private bool                                    _isEmpty = false;           // no mesh
    private bool                                    _isColored = false;
    private int                                     _cornersMask = 15;
    private int                                     _cornerResolution = 0;
    private float                                   _cornerRadius = 0.0f;

    private syvelinGui3dMeshOnGraphicStateSavedCallback _onGraphicStateSaved = null;

    private Vector3                                 _size = Vector3.zero;       // size
    private Vector3                                 _scale = Vector3.one;       // scale

    //-------------------------------------------------------------------
    // propeties

    public syvelinGui3dMesh( int stencil = 0 ) {
        // Read only in Init: -1 selects the mask stencil material, 1 the stencil RGBA material,
        // and any other value the plain RGBA material. It must therefore be chosen before Init.
        _stencil = stencil;
    }

    public GameObject gameObject {
        get { return _meshFilter.gameObject; }
    }

    public Vector3 size {
        get { return _size; }
        set { _size = value; }
    }

    public Vector3 scale {
        get { return _scale; }
        set { _scale = value; }
    }

    /// <summary>
    /// The renderer's bounds are a world-space box, so they include the transform.
    /// </summary>
    public Bounds bounds {
        get { return _meshRender.bounds; }
    }

    public bool isTrasparent {
        get { return _meshRender.enabled == false; }
        set { _meshRender.enabled = value == false; }
    }

    public bool isEmpty {
        get { return _isEmpty; }
        // The mesh is cleared or rebuilt at once, but only when the value actually changes, so
        // this needs Init to have run.
        set {
            if( _isEmpty != value ) {
                _isEmpty = value;
                update_mesh();
            }
        }
    }

    /// <summary>
    /// Only stored here; no rendering code reads it. It travels with saved graphic states.
    /// </summary>
    public bool isColored {
        get { return _isColored; }
        set { 	_isColored = value; }
    }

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

    public Vector2[] uv {
        get { return _meshFilter.mesh.uv; }
        set { 
            _meshFilter.mesh.uv = value;
        }
    }

    public Vector2[] uv1 {
        get { return _meshFilter.mesh.uv2; }
        set { _meshFilter.mesh.uv2 = value; }
    }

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

    /// <summary>
    /// Passed unchanged to MeshFactory.CreateRectangle when rounding is active. Like the other
    /// corner settings, it takes effect at the next Update.
    /// </summary>
    public int cornerMask {
        set { _cornersMask = value; } get { return _cornersMask;} 
    }
    public int cornerResolution {
        set { _cornerResolution = value; } get { return _cornerResolution;} 
    }
    /// <summary>
    /// Rounded geometry is built only when cornerRadius is above zero and cornerResolution is above
    /// zero; otherwise a plain rectangle is built.
    /// </summary>
    public float cornerRadius {
        set { _cornerRadius = value; } get { return _cornerRadius;} 
    }

    //-------------------------------------------------------------------
    // methods

    public void RotateUV( float eulerAngle ) {
        // check
        if( _isEmpty == true ) return;
        // store
        _uvEulerRotation += eulerAngle;
        // The delta is applied to the current UVs now, and the running total is kept so each
        // rebuild can reapply it.
        rotate_uv( eulerAngle );
    }

    public void Update() {
        // update
        update_mesh();
    }

    //-------------------------------------------------------------------
    // graphic states

    public void SaveCurrentGraphicStateAs( int id ) {
        // create mapping
        if( _mapStates == null )
            _mapStates = new Dictionary<int, syvelinGui3dMeshGraphicState>();
        // save states
        syvelinGui3dMeshGraphicState state = new syvelinGui3dMeshGraphicState();
        // Each save creates a new object, so later changes to the mesh leave it untouched.
        // Textures are stored by reference, and saving under an existing id replaces the earlier
        // state before the callback runs.
        state.isColored = this.isColored;
        state.color = this.color;
        state.alphaColor = this.alphaColor;
        state.maskColor = this.maskColor;
        state.maskColorWeight = this.maskColorWeight;
        state.texture = this.texture;
        state.textureWebCam = this.textureWebCam;
        state.textureRender = this.textureRender;
        state.textureOffset = this.textureOffset;
        state.textureSize = this.textureSize;
        // accumulate with the id
        _mapStates[id] = state;
        // check call back
        if( _onGraphicStateSaved != null )
            _onGraphicStateSaved( this, id );
    }

    /// <summary>
    /// Does nothing when no states exist or the id is unknown.
    /// </summary>
    public void SetGraphicState( int id ) {
        // check mapping
        if(_mapStates != null && _mapStates.ContainsKey(id) == true ) {
            syvelinGui3dMeshGraphicState state = _mapStates[id];
            // set it
            this.isColored = state.isColored;
            this.color = state.color;
            this.alphaColor = state.alphaColor;
            this.maskColor = state.maskColor;
            this.maskColorWeight = state.maskColorWeight;
            // Texture is assigned even when null, then each non-null texture overrides it in turn,
            // because all three share "_Texture0". For example, a state saved while a
            // RenderTexture was bound has a null texture and a non-null textureRender, so the
            // RenderTexture ends up bound.
            this.texture = state.texture;
            // texture2d
            if( state.texture != null ) this.texture = state.texture;
            // webcam
            if( state.textureWebCam != null ) this.textureWebCam = state.textureWebCam;
            // render
            if( state.textureRender != null ) this.textureRender = state.textureRender;
            // uv
            this.textureOffset = state.textureOffset;
            // Update then rebuilds the geometry with the restored settings.
            this.textureSize = state.textureSize;
            // update
            this.Update();
        }
    }

    public syvelinGui3dMeshGraphicState GetGraphicState( int id ) {
        // Returns the stored object itself, or null when there is none. Editing the result
        // therefore changes what SetGraphicState will restore.
        syvelinGui3dMeshGraphicState result = null;
        // check mapping
        if( _mapStates == null )
            return result;
        // check id
        if( _mapStates.ContainsKey( id ) == true ) {
            result = _mapStates[id];
        }
        // report
        return result;
    }

    //-------------------------------------------------------------------
    // callback

    public syvelinGui3dMeshOnGraphicStateSavedCallback onGraphicStateSaved {
        // Called with this mesh and the id after each SaveCurrentGraphicStateAs has stored its
        // state.
        get { return _onGraphicStateSaved; }
        set { _onGraphicStateSaved = value; }
    }

    //-------------------------------------------------------------------
    // init

    /// initialize this mesh with a game object
    public void Init( GameObject oObj ) {
        // handle mesh
        _meshFilter = oObj.AddComponent<MeshFilter>();
        // The components go onto the caller's object, and this class never destroys that object.
        _meshRender = oObj.AddComponent<MeshRenderer>();
        // init
        _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows = false;
        _meshRender.useLightProbes = false;
        _meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        // enable renderer
        _meshRender.enabled = true;
        // load material
        switch( _stencil )
        {
        // Each case reads the material from the skin; because renderer.material is read
        // afterwards, the renderer works on its own instance of it.
        case -1: _meshRender.material = syvelin.Unity.Gui.System.skin.maskStencil1Material; break;
        case  1: _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvStencil1Material; break;
        default: _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial; break;
        }
        // Starts with no texture bound, so the mesh shows only material color until a texture is
        // set.
        _meshRender.material.SetTexture( "_Texture0", null );
    }

    /// <summary>
    /// Saved states are dropped first. After that, the mesh is cleared and destroyed, then the
    /// material, leaving _meshFilter null so later property access throws until Init runs again.
    /// </summary>
    public void Term() {
        // clear
        if( _mapStates != null )
            _mapStates.Clear();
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

    //-------------------------------------------------------------------
    // internals

    private void rotate_uv(float eulerAngle) {
        // check
        if( _isEmpty )
            return;
        // get uvs
        Vector2[] uvs = _meshFilter.mesh.uv;
        // Rotation happens around the UV centre (0.5, 0.5). For example, at 90 degrees (1, 0.5)
        // becomes (0.5, 1).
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
            // Mesh.uv is a copy in Unity, so the rotated array has to be written back.
            _meshFilter.mesh.uv = uvs;
        }
    }

    /// <summary>
    /// This is the single rebuild path, called from Update, SetGraphicState and isEmpty changes.
    /// Empty clears the mesh; otherwise the rectangle is rebuilt, shifted when scaled, and its UVs
    /// rotated.
    /// </summary>
    private void update_mesh() {
        // check empty
        if( _isEmpty == true ) {
            // Clears the geometry and collapses the bounds; the corner and size settings are left
            // untouched for the next rebuild.
            _meshFilter.mesh.Clear();
            _meshFilter.mesh.RecalculateBounds();
        }
        else {
            // The rectangle is built at the scaled size. The current mesh is handed to the
            // factory, and whatever it returns becomes the filter's mesh.
            float x = _size.x * _scale.x;
            float y = _size.y * _scale.y;
            // check cornering
            if( _cornerRadius > 0.0f && _cornerResolution > 0 ) {
                // make a new mesh
                _meshFilter.mesh = syvelin.Unity.MeshFactory.CreateRectangle( x, y, _cornerRadius, _cornerResolution, _cornersMask, _meshFilter.mesh );
            }
            else {
                // make a new mesh
                _meshFilter.mesh = syvelin.Unity.MeshFactory.Rectangle( x, y, _meshFilter.mesh );
            }
            // check scaling
            if( _scale != Vector3.one ) {
                // adjust the position
                float tx = 0.0f;
                float ty = 0.0f;
                if( x != _size.x ) {
                    // For a size of (200, 100) and a scale of 0.5, x is 100 and y is 50. The shift
                    // is then tx = 50 and ty = -25, moving every vertex right by 50 and down by
                    // 25.
                    tx = (_size.x - x) * 0.5f;
                }
                if( y != _size.y ) {
                    ty = (_size.y - y) * -0.5f;
                }
                // move the position
                Vector3[] _v = _meshFilter.mesh.vertices;
                // Mesh.vertices is a copy, so the loop edits the array and the result is assigned
                // back.
                for( int index = 0; index < _v.Length; index++ ) {
                    _v[index].x += tx;
                    _v[index].y += ty;
                }
                _meshFilter.mesh.vertices = _v;
                // Bounds are recalculated after the shift so the renderer's bounds match the moved
                // vertices.
                _meshFilter.mesh.RecalculateBounds();
            }
            // check rotation of uv
            if( _uvEulerRotation != 0.0f ) {
                // Applies the whole stored angle, not the last delta, to the UVs the rebuilt mesh
                // carries. For example, RotateUV(90) followed by Update turns those UVs by 90
                // degrees.
                rotate_uv( _uvEulerRotation );
            }
        }
    }

    //-------------------------------------------------------------------
    // end-of syvelinGui3dMesh
    
}
