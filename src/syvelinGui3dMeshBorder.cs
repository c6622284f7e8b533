/*
 * Builds a border mesh on a GameObject the caller supplies and renders it with the skin material
 * chosen by the stencil value. Init only attaches the filter and renderer and sets up the
 * material; no geometry exists until Update calls update_mesh. update_mesh rebuilds the whole mesh
 * through MeshFactory.CreateBorder from the stored thickness, corner and fade settings and the
 * scaled width and height, then recentres it when the scale is not one. The setters for those
 * settings only store values, so a change shows on the next Update.
 */
using System;
using UnityEngine;
using syvelin;
using syvelin.Unity;

//--------------------------------------------------------------------//
public class syvelinGui3dMeshBorder : syvelinIGui3dMeshBorder
{
        private MeshFilter _meshFilter;
        private MeshRenderer _meshRender;
        /// <summary>
        /// Set by the constructor; Init picks the stencil variant of the skin material for 1 and
        /// the plain one for any other value.
        /// </summary>
        private int _stencil;

        /// <summary>
        /// 15 has the four low bits set; the value goes unchanged to MeshFactory.CreateBorder.
        /// </summary>
        private int _cornersMask = 15;
        private bool _isInner = true;
        private bool _isEmpty;
        
        /// <summary>
        /// Passed to CreateBorder as it is, not multiplied by scale as width and height are.
        /// </summary>
        private float _thickness = 0.05f;
        /// <summary>
        /// Resolution, radius and fade start at 0 and are forwarded untouched to CreateBorder.
        /// </summary>
        private int _cornerResolution;
        private float _cornerRadius;
        private int _fade;

        private Vector3 _size = Vector3.zero;
        private Vector3 _scale = Vector3.one; 


    //--------------------------------------------------------------------//
    public syvelinGui3dMeshBorder(int stencil = 0 )
    {
        _stencil = stencil;
    }
    
    //--------------------------------------------------------------------//
    public GameObject gameObject
    {
        get
        {
            // Reads through the filter, so this is the object given to Init and is valid only
            // after Init.
            return _meshFilter.gameObject;
        }
    }
    
    //--------------------------------------------------------------------//
    public Vector3 size
    {
        get
        {
            return _size;
        }
        
        set
        {
            _size = value;
        }
    }
    
    //--------------------------------------------------------------------//
    public Vector3 scale
    {
        get
        {
            return _scale;
        }

        set
        { 
            _scale = value;           
        }
    }    
  
    //--------------------------------------------------------------------//
    public bool isTrasparent
    {
        get
        {
            // Here transparent means the renderer is disabled, so the getter is the inverse of
            // MeshRenderer.enabled.
            return !_meshRender.enabled;
        }
        
        set
        {      
            _meshRender.enabled = !value;
        } 
    }   
  
    //--------------------------------------------------------------------//
    public bool isEmpty
    {
        get
        {
            return _isEmpty;
        }
        
        set
        { 
            // Only a change triggers update_mesh. Setting false again regenerates the full border,
            // since update_mesh builds the mesh from scratch each time.
            if ( _isEmpty != value )
            {
                _isEmpty = value;
                update_mesh();
            }
        }
    }

    //--------------------------------------------------------------------//
    public Color color
    {
        get
        {
            // Reading Renderer.material gives this renderer its own material instance, so these
            // setters affect only this border.
            return _meshRender.material.color;
        }
        
        set
        { 
            _meshRender.material.color = value;
        }
    }

    //--------------------------------------------------------------------//
    public Color alphaColor
    {
        get
        {
            return _meshRender.material.GetColor("_alphaColor");
        }
        
        set
        {
            _meshRender.material.SetColor("_alphaColor", value);
        }
    }
    
    //--------------------------------------------------------------------//
    public Color maskColor
    {
        get
        {
            return _meshRender.material.GetColor("_maskColor");
        }
        
        set
        {
            _meshRender.material.SetColor("_maskColor", value);
        }
    }
   
    //--------------------------------------------------------------------//
    public float maskColorWeight
    {
        get
        {
            return _meshRender.material.GetFloat("_maskColorWeight");
        }
        
        set
        {
            _meshRender.material.SetFloat("_maskColorWeight", value);
        }
    }  
    
    //--------------------------------------------------------------------//
    public float transparency
    {
        get
        {
            return _meshRender.material.GetFloat("_transparency");
        }
        
        set
        {
            _meshRender.material.SetFloat("_transparency", value);
        }
    }

    //--------------------------------------------------------------------//
    public Vector2[] uv
    {
        get
        {
            return _meshFilter.mesh.uv;
        }
        
        set
        {
            _meshFilter.mesh.uv = value;
        }
    }
    
    //--------------------------------------------------------------------//
    public Vector2[] uv1
    {
        get
        {
            // uv1 is backed by the mesh's second UV channel, uv2.
            return _meshFilter.mesh.uv2;
        }
        
        set
        {
            _meshFilter.mesh.uv2 = value;
        }         
    }
    
    //--------------------------------------------------------------------//
    public Texture2D texture
    {
        get
        {
            // texture, textureWebCam and textureRender share the _Texture0 slot; each getter casts
            // with as and returns null for a texture of another type.
            return _meshRender.material.GetTexture( "_Texture0" ) as Texture2D;
        }
        
        set
        {
            _meshRender.material.SetTexture( "_Texture0" , value );
        }    
    }
    
    //--------------------------------------------------------------------//
    public WebCamTexture textureWebCam
    {
        get
        {
            return _meshRender.material.GetTexture( "_Texture0" ) as WebCamTexture;
        }
        
        set
        {
            _meshRender.material.SetTexture( "_Texture0" , value );
        }    
    }
    
    //--------------------------------------------------------------------//
    public RenderTexture textureRender
    {
        get
        {
            return _meshRender.material.GetTexture( "_Texture0" ) as RenderTexture;
        }
        
        set
        {
            _meshRender.material.SetTexture( "_Texture0" , value );
        }    
    }
        
        
    //--------------------------------------------------------------------//
    public Vector2 textureSize 
    {
        get
        {
            return _meshRender.material.GetTextureScale( "_Texture0" );
        }
        
        set
        {
            _meshRender.material.SetTextureScale( "_Texture0" , value );
        }
    }
    
    //--------------------------------------------------------------------//
    public Vector2 textureOffset
    {
        get
        {
            return _meshRender.material.GetTextureOffset( "_Texture0" );
        }
        
        set
        {
            _meshRender.material.SetTextureOffset( "_Texture0" , value );
        }
    }
    
    //--------------------------------------------------------------------//
    public Mesh mesh
    {
        get
        {
            return _meshFilter.mesh;
        }
    }
    
    //--------------------------------------------------------------------//
    public int cornerMask
    {
        get
        {
            return _cornersMask;
        }
        
        set
        {
            // Like the other geometry setters this only stores the value; Update rebuilds the mesh
            // with it.
            _cornersMask = value;
        }
    }
    
    //--------------------------------------------------------------------//
    public int cornerResolution
    {
        get
        {
            return _cornerResolution;
        }
        
        set
        {
            _cornerResolution = value;
        }
    }
    
    //--------------------------------------------------------------------//
    public float cornerRadius
    {
        get
        {
            return _cornerRadius;
        }
        
        set
        {
            _cornerRadius = value;
        }
    }
    
    //--------------------------------------------------------------------//
    public bool isInner
    {
        get
        {
            return _isInner;
        }
        
        set
        {
            _isInner = value;
        }
    }
    
    //--------------------------------------------------------------------//
    public float thickness
    {
        get
        {
            return _thickness;
        }
        
        set
        {
            _thickness = value;
        }
    }
    
    //--------------------------------------------------------------------//
    public int fade
    {
        get
        {
            return _fade;
        }
        
        set
        {
            _fade = value;
        }
    }

    //--------------------------------------------------------------------//
    public void Update() 
    {
         update_mesh(); 
    }

    //--------------------------------------------------------------------//
    public void Init( GameObject oObj )
    {
        // Attaches the filter and renderer to the caller's object instead of creating one; no mesh
        // is built here, so nothing is drawn until Update.
        _meshFilter = oObj.AddComponent<MeshFilter>();
        _meshRender = oObj.AddComponent<MeshRenderer>();
        _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows = false;
        _meshRender.useLightProbes = false;    
        _meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

        _meshRender.enabled = true;
        switch ( _stencil )
        {
            case 1:
                _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvStencil1Material;       
                break;
            default:
                _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;     
                break;
        }

        _meshRender.material.SetTexture( "_Texture0" , null ); 
        
    }

    //--------------------------------------------------------------------//
    public void Term()
    {  
        // Frees the mesh and material instances obtained through MeshFilter.mesh and
        // Renderer.material; afterwards the material properties must not be used.
        _meshFilter.mesh.Clear();
        _meshFilter.mesh.RecalculateBounds();
        UnityEngine.Object.Destroy( _meshFilter.mesh );  
        UnityEngine.Object.Destroy( _meshRender.material );       
        _meshRender.material = null;                           
    }  

    //--------------------------------------------------------------------//
    private void update_mesh()
    {
         // An empty border clears the mesh and skips CreateBorder.
         if ( _isEmpty )
         {
             _meshFilter.mesh.Clear();
             _meshFilter.mesh.RecalculateBounds();
             return;
         }
        
         float sizeX = _size.x * _scale.x;
         float sizeY = _size.y * _scale.y;
        // The current mesh is handed to CreateBorder and its result assigned back to the filter,
        // so each Update replaces the geometry.
        _meshFilter.mesh = MeshFactory.CreateBorder( sizeX , sizeY , _thickness , _isInner ,  
              _cornerRadius , _cornerResolution , _cornersMask , _fade , _meshFilter.mesh );
        
         // Centres the scaled border in the unscaled rectangle: size 4 by 2 at scale 0.5 gives
         // sizeX 2 and sizeY 1, so dx 1 and dy -0.5.
         if ( _scale != Vector3.one )
         {
             float dx = 0;
             float dy = 0;
             if ( sizeX != size.x )
             {
                 dx = ( size.x - sizeX ) * 0.5f;
             }
             if ( sizeY != size.y )
             {
                 dy = -( size.y - sizeY ) * 0.5f;
             }
             // vertices returns a copy, so the shifted array is assigned back.
             Vector3[] arV = _meshFilter.mesh.vertices;
             for ( int i = 0 ; i < arV.Length ; i++ )
             {
                 arV[ i ].x += dx;
                 arV[ i ].y += dy;
             }
             _meshFilter.mesh.vertices = arV;
         }
    }
}
