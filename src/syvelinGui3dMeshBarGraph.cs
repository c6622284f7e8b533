/*
 * Draws a bar graph as one Unity mesh made of four-vertex quads, one quad per bar, and shows a
 * fill level by giving the bars below a threshold a higher vertex alpha. Init creates the
 * GameObject, renderer and material, then calls Rebuild to generate the quads through MeshFactory
 * and SetDefaultColors to tint them from green, yellow, orange and red gradient stops. SetAlpha,
 * SetColor and SetPosition treat bar i as vertices 4i to 4i+3 of the colour array. SetAlpha and
 * SetPosition share _lastIndex as the count of bars at full alpha. update_mesh moves the existing
 * vertices and UVs for the chosen mode, size and scale but leaves colours alone, so colour state
 * survives Update calls.
 */
using System;
using UnityEngine;
using syvelin;
using syvelin.Unity;


//--------------------------------------------------------------------//
public class syvelinGui3dMeshBarGraph : syvelinIGui3dMeshBarGraph
{
        private GameObject _obj;
        private Transform _transform;
        private MeshFilter _meshFilter;
        private MeshRenderer _meshRender;
        /// <summary>
        /// Set by the constructor; Init picks the stencil variant of the skin material for 1 and
        /// the plain one for any other value.
        /// </summary>
        private int _stencil;
        
        /// <summary>
        /// Mode and orientation change only through Rebuild; update_mesh picks its layout from
        /// them, and orientation is consulted only in Square mode.
        /// </summary>
        private EBarGraphVisual _eMode = EBarGraphVisual.Square;
        private EBarGraphOrientation _eOrientation;
        private int _barsCount;
        /// <summary>
        /// Unscaled extent; geometry runs from the origin rightwards along +x and downwards, so y
        /// spans 0 to -size.y.
        /// </summary>
        private Vector3 _size = Vector3.zero;
        /// <summary>
        /// Multiplies size in update_mesh; any value other than one also centres the scaled graph
        /// inside the unscaled rectangle.
        /// </summary>
        private Vector3 _scale = Vector3.one; 
        /// <summary>
        /// Vertex alpha for unlit and lit bars; both stay 0 until SetAlpha changes them.
        /// </summary>
        private float _minAlpha;
        private float _maxAlpha;
        /// <summary>
        /// Number of bars, counted from bar 0, currently at _maxAlpha; SetPosition compares the new
        /// index with it and repaints only the bars in between.
        /// </summary>
        private int _lastIndex;
        private float _lastPosition;
        
        /// <summary>
        /// While true the mesh is kept cleared and the colour methods return early.
        /// </summary>
        private bool _isEmpty;
        

    //--------------------------------------------------------------------//
    public syvelinGui3dMeshBarGraph(int stencil = 0)
    {
        _stencil = stencil;
    }
    
    //--------------------------------------------------------------------//
    public GameObject gameObject
    {
        get
        {
            return _obj;
        }
    }
    
    //--------------------------------------------------------------------//
    public Transform transform
    {
        get
        {
            return _transform;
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
            // Only a change triggers update_mesh. Going back to false does not restore bars: the
            // earlier Clear left no vertices, so update_mesh sees a vertex count of zero until
            // Rebuild regenerates the quads.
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
            // setters affect only this graph.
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
            // texture, textureWebCam and textureRender share the one _Texture0 slot; each getter
            // casts with as, so it returns null when the stored texture is of another type.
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
    public EBarGraphVisual eMode
    {
        get
        {
            return _eMode;
        }
    }
    
    //--------------------------------------------------------------------//
    public EBarGraphOrientation eOrientation
    {
        get
        {
            return _eOrientation;
        }
    }
    
    //--------------------------------------------------------------------//
    public int barsCount
    {
        get
        {
            return _barsCount;
        }
    }
    
    public Mesh mesh
    {
        get
        {
            return _meshFilter.mesh;
        }
    }    
    
    //--------------------------------------------------------------------//
    public void Rebuild( int nBars , EBarGraphVisual eMode = EBarGraphVisual.Square , 
          EBarGraphOrientation eOrientation = EBarGraphOrientation.Horizontal )
    {   
        // Resetting _lastIndex counts every bar as unlit without touching colours. Because the
        // index is already 0, the SetPosition(0) at the end returns at its equality check after
        // storing the position.
        _lastIndex = 0;
        _barsCount = nBars;
        _eMode = eMode;
        _eOrientation = eOrientation;
  
        if ( _isEmpty )
        {
            _meshFilter.mesh.Clear();
            _meshFilter.mesh.RecalculateBounds();
        }
        else
        {
            // The gap passed is size.x / (2n), e.g. 0.25 for width 10 and 20 bars. Size is used
            // unscaled here; update_mesh later edits these vertices in place for mode and scale
            // and relies on this call for the vertex count.
            _meshFilter.mesh = MeshFactory.CreateBarGraph( _size.x , _size.y , _barsCount , _size.x/(_barsCount *2) , _meshFilter.mesh );
            _meshFilter.mesh.RecalculateBounds();
        }

        SetPosition( 0 ); 
    }  

    //--------------------------------------------------------------------//
    public void SetAlpha( float min , float max )
    {
        // The new limits are stored even when the graph is empty; the rewrite is skipped only when
        // both are unchanged.
        bool needUpdate = false;        
        
        if ( _minAlpha != min )
        {
            _minAlpha = min;
            needUpdate = true;
        }    

        if ( _maxAlpha != max )
        {
            _maxAlpha = max;
            needUpdate = true;
        }       

        if ( _isEmpty || !needUpdate )
        {
            return;
        }
        
        // Mesh.colors hands out a copy, so the edited array is assigned back at the end to reach
        // the mesh.
        var arColors = _meshFilter.mesh.colors;
        
        // Every bar is repainted: bars below _lastIndex get the lit alpha, the rest the unlit
        // alpha, and RGB is kept.
        for ( int i = 0 ; i < _barsCount ; i++ )
        {
            int start = i *4;
            
            if ( i < _lastIndex )
            {
                arColors[ start + 0 ].a = arColors[ start + 1 ].a = arColors[ start + 2 ].a = arColors[ start + 3 ].a = _maxAlpha;
            }
            else
            {
                arColors[ start + 0 ].a = arColors[ start + 1 ].a = arColors[ start + 2 ].a = arColors[ start + 3 ].a = _minAlpha;
            }
        }
        
        _meshFilter.mesh.colors = arColors;        
    }       
    
    //--------------------------------------------------------------------//
    public void SetColor( Color color , int startBar )
    {  
        if ( _isEmpty )
        {
            return;
        }        
        
        var arColors = _meshFilter.mesh.colors;
        
        // Recolours every bar from startBar to the last, not startBar alone; with 20 bars
        // SetColor(c, 5) changes bars 5 to 19. Those bars get _minAlpha whatever _lastIndex says,
        // and _lastIndex stays as it is.
        for ( int i = startBar ; i < _barsCount ; i++ )
        {
            int start = i *4;

            arColors[ start + 0 ].r = arColors[ start + 1 ].r = arColors[ start + 2 ].r = arColors[ start + 3 ].r = color.r;
            arColors[ start + 0 ].g = arColors[ start + 1 ].g = arColors[ start + 2 ].g = arColors[ start + 3 ].g = color.g;
            arColors[ start + 0 ].b = arColors[ start + 1 ].b = arColors[ start + 2 ].b = arColors[ start + 3 ].b = color.b;
            
            arColors[ start + 0 ].a = arColors[ start + 1 ].a = arColors[ start + 2 ].a = arColors[ start + 3 ].a = _minAlpha;
        }
        
        _meshFilter.mesh.colors = arColors;
    }
    
    //--------------------------------------------------------------------//
    public void SetPosition( float position )
    {
        // Position is a fill fraction clamped to 0..1.
        if ( position > 1 ) position = 1;
        if ( position < 0 ) position = 0;
        _lastPosition = position;
        
        // Truncates to the number of lit bars: with 20 bars, 0.37 gives 7.4 and so 7, lighting
        // bars 0 to 6; only 1.0 lights all 20.
        int currIndex = (int) ( position * _barsCount );
        
        int start = 0;
        int end = _barsCount;
        

        // Only bars between the old and new index change. Rising from 3 to 7 walks bars 3 to 6,
        // all below 7, giving _maxAlpha; falling from 7 to 3 walks the same bars, all at or above
        // 3, giving _minAlpha. An unchanged index leaves the mesh untouched.
        if ( currIndex > _lastIndex )
        {
            start = _lastIndex;
            end = currIndex;
        }
        else if ( currIndex < _lastIndex )
        {
            start =  currIndex;
            end = _lastIndex;
        }
        else
        {
            return;
        }
        
        var arColors = _meshFilter.mesh.colors;
        for ( int i = start ; i < end ; i++ )
        {
            int s = i *4;
            
            if ( i < currIndex )
            {
                arColors[ s + 0 ].a = arColors[ s + 1 ].a = arColors[ s + 2 ].a = arColors[ s + 3 ].a = _maxAlpha;
            }
            else
            {
                arColors[ s + 0 ].a = arColors[ s + 1 ].a = arColors[ s + 2 ].a = arColors[ s + 3 ].a = _minAlpha;
            }
        }
        
        _meshFilter.mesh.colors = arColors;
        
        // Stored after the write so the next call compares against what the mesh now shows.
        _lastIndex = currIndex;
    }

    //--------------------------------------------------------------------//
    public void SetDefaultColors()
    {
        int count = _barsCount;
        
        // Unlit 0.2 and lit 1; the SetColor calls below then give every bar alpha 0.2.
        SetAlpha( 0.2f , 1 );
        
        Color colorOrange = new Color32( 255 , 165 , 0 , 255 );
        // Colours pair by index with the positions in arf, from green at 0 to red at 1; the
        // blending between them is left to syvelinMathUtility.Gradient.
        Color[] ar = new Color[]{ Color.green , Color.yellow , Color.yellow , colorOrange ,colorOrange , Color.red }; 
        float[] arf = new float[]{ 0 , 0.6f , 0.6f , 0.85f , 0.85f , 1 };
        // Spreads bars over 0..1 so bar 0 gets 0 and the last gets exactly 1; with 20 bars the
        // step is 1/19, about 0.0526. This needs at least two bars.
        float delta = 1.0f / ( count -1 );
        
        for ( int i = 0 ; i < count ; i++ )
        {
            float position = delta *i;
            
            // Each call recolours from bar i to the end, so later iterations overwrite the tail
            // and each bar ends with its own gradient colour.
            SetColor( syvelinMathUtility.Gradient( ar , arf , position ) , i );        
        }        
    }
    
    //--------------------------------------------------------------------//
    public void Update() 
    {  
        update_mesh(); 
    }

    //--------------------------------------------------------------------//
    public void Init()
    {
        // The material, mesh and colour members all go through the filter and renderer created
        // here, so Init must run before them.
        _obj = new GameObject ( "syvelinIGui3dMeshBarGraph" );
        _transform = _obj.transform;
        _meshFilter = _obj.AddComponent<MeshFilter>();
        _meshRender = _obj.AddComponent<MeshRenderer>();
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
        
        // Builds 20 horizontal square bars from the current _size, which is zero unless size was
        // set before Init; update_mesh later moves these vertices to the real size.
        Rebuild( 20 , EBarGraphVisual.Square , EBarGraphOrientation.Horizontal );
        SetDefaultColors();
    }

    //--------------------------------------------------------------------//
    public void Term()
    {  
        // Frees the mesh and material instances obtained through MeshFilter.mesh and
        // Renderer.material; afterwards the renderer has no material, so the material properties
        // must not be used.
        _meshFilter.mesh.Clear();
        _meshFilter.mesh.RecalculateBounds();
        UnityEngine.Object.Destroy( _meshFilter.mesh );  
        UnityEngine.Object.Destroy( _meshRender.material );       
        _meshRender.material = null;                           
    }  

    //--------------------------------------------------------------------//
    private void update_mesh()
    {
        // Works only on vertices already in the mesh: it reads the current arrays and count and
        // rewrites positions and UVs in place. The vertex count must be a multiple of four, one
        // quad per bar.
        if ( _isEmpty )
        {
            _meshFilter.mesh.Clear();
            _meshFilter.mesh.RecalculateBounds();
            return;
        }
        
        Vector3 sizeScaled = new Vector3( _size.x * _scale.x , _size.y * _scale.y , 1 ); 
        
        Vector3[] arVert = _meshFilter.mesh.vertices;
        Vector2[] arUV = _meshFilter.mesh.uv;
        int count = _meshFilter.mesh.vertexCount;
        int k = 0;
        
        switch ( _eMode )
        {
            case EBarGraphVisual.Square:
                switch ( _eOrientation )
                {
                    // Gap W/(2n) and pitch maxW = W/n + gap/n make n pitches minus one gap equal W
                    // exactly. With W 10 and 20 bars: gap 0.25, pitch 0.5125, bar width 0.2625;
                    // bar 19 starts at 9.7375 and ends at 10.0.
                    case EBarGraphOrientation.Horizontal:
                        float gap = sizeScaled.x / ( _barsCount *2 ); // start-end / 2n
                        float maxW = sizeScaled.x / _barsCount + gap / _barsCount;
                        float singleW = maxW - gap;
                        // Per quad, vertices 0 and 1 are the top corners at y 0 and 2 and 3 the
                        // bottom corners at -height; u is x over the width and v runs from 0 at
                        // the top to -1 at the bottom.
                        for ( int i = 0 ; i < count ; i+=4 )
                        {
                            float x = maxW *k;
                            arUV[ i + 0 ] = new Vector2( x/sizeScaled.x , 0 );
                            arUV[ i + 2 ] = new Vector2( arUV[ i + 0 ].x , -1 );

                            arVert[ i + 0 ] = new Vector3( x , 0 );
                            arVert[ i + 2 ] = new Vector3( x , - sizeScaled.y  );
                            
                            x += singleW;
                            arUV[ i + 1 ] = new Vector2( x/sizeScaled.x , 0 );
                            arUV[ i + 3 ] = new Vector2( arUV[ i + 1 ].x , -1 );
                            
                            arVert[ i + 1 ] = new Vector3( x , 0 );
                            arVert[ i + 3 ] = new Vector3( x , - sizeScaled.y  );
                            
                            k++;
                        }
                        break;
                    case EBarGraphOrientation.Vertical:
                        // Same spacing along y with start -H + pitch*k, so bar 0 begins at -H at
                        // the bottom and the last bar ends at 0. Vertices 0 and 1 sit on the left
                        // edge, 2 and 3 on the right, and v is y over H.
                        float gap2 = sizeScaled.y / ( _barsCount *2 ); 
                        float maxH2 = sizeScaled.y / _barsCount + gap2 / _barsCount;
                        float singleH2 = maxH2 - gap2;
                        for ( int i = 0 ; i < count ; i+=4 )
                        {
                            float x = - sizeScaled.y - maxH2* -k;
                            arUV[ i + 0 ] = new Vector2( 0 , x/sizeScaled.y );
                            arUV[ i + 2 ] = new Vector2( 1 , arUV[ i + 0 ].y );

                            arVert[ i + 0 ] = new Vector3( 0 , x );
                            arVert[ i + 2 ] = new Vector3( sizeScaled.x , x );
                            
                            x += singleH2;
                            arUV[ i + 1 ] = new Vector2( 0 , x/sizeScaled.y );
                            arUV[ i + 3 ] = new Vector2( 1 , arUV[ i + 1 ].y );
                            
                            arVert[ i + 1 ] = new Vector3( 0 , x );
                            arVert[ i + 3 ] = new Vector3( sizeScaled.x , x );
                            
                            k++;
                        }
                        break;
                }
                break;
            
            case EBarGraphVisual.SquareIncrease:
                // A gap of W/(4n) gives wider bars that still end at W. count is the vertex total
                // 4n, so the top edge -H + H(i+3)/(4n) rises bar by bar: with 20 bars and H 1 the
                // first bar is 0.0375 tall and the last 0.9875.
                float gap3 = sizeScaled.x / ( _barsCount *4 );
                float maxW3 = sizeScaled.x / _barsCount + gap3 / _barsCount;
                float singleW3 = maxW3 - gap3;
                
                float maxH3 = sizeScaled.y / -count;
                float singleH3 = 0;
                
                for ( int i = 0 ; i < count ; i+=4 )
                {
                    float x = maxW3 *k;
                    singleH3 = -sizeScaled.y - maxH3 * ( i +3 );
                    arUV[ i + 0 ] = new Vector2( x/sizeScaled.x , singleH3 / sizeScaled.y );
                    arUV[ i + 2 ] = new Vector2( arUV[ i + 0 ].x , -1 );
                    
                    arVert[ i + 0 ] = new Vector3( x , singleH3 );
                    arVert[ i + 2 ] = new Vector3( x , - sizeScaled.y  );

                    x += singleW3;
                    arUV[ i + 1 ] = new Vector2( x/sizeScaled.x , arUV[ i + 0 ].y );
                    arUV[ i + 3 ] = new Vector2( arUV[ i + 1 ].x , -1 );
                    
                    arVert[ i + 1 ] = new Vector3( x , singleH3 );
                    arVert[ i + 3 ] = new Vector3( x , - sizeScaled.y  );
                    
                    k++;
                }
                break;  
                
            case EBarGraphVisual.SquareDecrease:
                // Gap and pitch as in the horizontal layout; the top edge -H*i/(4n) drops bar by
                // bar, so with 20 bars and H 1 bar 0 is full height and bar 19 is 0.05 tall.
                float gap4 = sizeScaled.x / ( _barsCount *2 ); // start-end / 2n
                float maxW4 = sizeScaled.x / _barsCount + gap4 / _barsCount;
                float singleW4 = maxW4 - gap4;
                
                float maxH4 = sizeScaled.y / -count;
                float singleH4 = 0;
                
                for ( int i = 0 ; i < count ; i+=4 )
                {
                    float x = maxW4 *k;
                    singleH4 = maxH4 *i;
                    arUV[ i + 0 ] = new Vector2( x/sizeScaled.x , singleH4 / sizeScaled.y );
                    arUV[ i + 2 ] = new Vector2( arUV[ i + 0 ].x , -1 );
                    
                    arVert[ i + 0 ] = new Vector3( x , singleH4 );
                    arVert[ i + 2 ] = new Vector3( x , - sizeScaled.y  );

                    x += singleW4;
                    arUV[ i + 1 ] = new Vector2( x/sizeScaled.x , arUV[ i + 0 ].y );
                    arUV[ i + 3 ] = new Vector2( arUV[ i + 1 ].x , -1 );
                    
                    arVert[ i + 1 ] = new Vector3( x , singleH4 );
                    arVert[ i + 3 ] = new Vector3( x , - sizeScaled.y  );
                    
                    k++;
                }
                break;   
                
            case EBarGraphVisual.Circle:
                // Uses half extents so the ring is an ellipse inside the W by H rectangle: points
                // are scaled by the half size, then moved right and down by it to the rectangle's
                // centre.
                sizeScaled *= 0.5f;
                float gap5 = sizeScaled.x / ( _barsCount *2 ); // start-end / 2n
                float maxW5 = sizeScaled.x / _barsCount + gap5 / _barsCount;
                float singleW5 = maxW5 - gap5;
                // The ring spans 2π minus π/2, i.e. 270 degrees; with 20 bars each step is 13.5
                // degrees and each bar fills 80 percent of it, 10.8 degrees.
                float fullCircle = Mathf.PI *2;
                fullCircle -= Mathf.PI *0.5f;
                float times2Max = fullCircle / _barsCount;
                float times2 = Mathf.PI *0.25f;
                
                singleW5 = times2Max *0.8f;
                
                Vector2 ptCur = Vector2.zero;
                for ( int i = 0 ; i < count ; i+=4 )
                {
                    // Angles start at π + π/4 and points are (sin, cos), so bar 0 begins at the
                    // lower left and later bars go up over the top and down to the lower right,
                    // leaving the opening at the bottom. Outer vertices 0 and 1 lie on the unit
                    // circle, inner 2 and 3 at 0.7 of that radius; UVs are kept as they were.
                    float curDelta = k *times2Max + (float)Math.PI + times2;
                    
                    ptCur.x = Mathf.Sin( curDelta );
                    ptCur.y = Mathf.Cos( curDelta );
                    arVert[ i + 0 ] = ptCur;
                    arVert[ i + 2 ] = ptCur * 0.7f;

                    ptCur.x = Mathf.Sin( curDelta + singleW5 );
                    ptCur.y = Mathf.Cos( curDelta + singleW5 );
                    arVert[ i + 1 ] = ptCur;
                    arVert[ i + 3 ] = ptCur * 0.7f;
                    
                    arVert[ i + 0 ].x *= sizeScaled.x;
                    arVert[ i + 0 ].y *= sizeScaled.y;
                    arVert[ i + 1 ].x *= sizeScaled.x;
                    arVert[ i + 1 ].y *= sizeScaled.y;
                    arVert[ i + 2 ].x *= sizeScaled.x;
                    arVert[ i + 2 ].y *= sizeScaled.y;
                    arVert[ i + 3 ].x *= sizeScaled.x;
                    arVert[ i + 3 ].y *= sizeScaled.y;

                    arVert[ i + 0 ].x += sizeScaled.x;
                    arVert[ i + 0 ].y -= sizeScaled.y;
                    arVert[ i + 1 ].x += sizeScaled.x;
                    arVert[ i + 1 ].y -= sizeScaled.y;
                    arVert[ i + 2 ].x += sizeScaled.x;
                    arVert[ i + 2 ].y -= sizeScaled.y;
                    arVert[ i + 3 ].x += sizeScaled.x;
                    arVert[ i + 3 ].y -= sizeScaled.y;
                    
                    k++;
                }
                break;
        }
        
         // With any scale other than one, every vertex shifts by half the size lost on each axis
         // to centre the graph: size 10 by 2 at scale 0.5 gives dx 2.5 and dy -0.5. In Circle mode
         // sizeScaled is already halved, so the shift comes from those half extents.
         if ( _scale != Vector3.one )
         {
             float dx = 0;
             float dy = 0;
             if ( sizeScaled.x != size.x )
             {
                 dx = ( size.x - sizeScaled.x ) * 0.5f;
             }
             if ( sizeScaled.y != size.y )
             {
                 dy = -( size.y - sizeScaled.y ) * 0.5f;
             }
             for ( int i = 0 ; i < arVert.Length ; i++ )
             {
                 arVert[ i ].x += dx;
                 arVert[ i ].y += dy;
             }
         }
        
        // The arrays are copies, so assigning them back is what moves the mesh.
        _meshFilter.mesh.vertices = arVert;
        _meshFilter.mesh.uv = arUV;
        _meshFilter.mesh.RecalculateBounds(); 
    }
}
