/*
 * Wraps a Unity GameObject with a MeshFilter and MeshRenderer and turns stored chart data into a
 * mesh for one of four chart types. Callers construct it with a stencil choice and call Init to
 * create the object and material. They then store data through the Set* methods and call Update to
 * rebuild the mesh from the data that matches eType. The Set* methods only store data, so nothing
 * changes on screen until Update runs or isEmpty changes. Column data is kept as per-bar arrays
 * plus flat per-step arrays that the bar editing methods keep sized to the total step count, and
 * GetChartValueAtDelta reads the same data to report values at an x position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dMeshChart : syvelinIGui3dMeshChart {
    private GameObject _obj;
    private Transform _transform;
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRender;
    private Vector3 _size=Vector3.zero;
    private Vector3 _canvasSize=Vector3.one;
    /// <summary>
    /// Read by Init: 1 selects the stencil material, and any other value selects the plain one.
    /// </summary>
    private int _stencil;
    /// <summary>
    /// When true, update_mesh empties the mesh and GetChartValueAtDelta returns no values, but the
    /// stored data is kept.
    /// </summary>
    private bool _isEmpty;
    private EChartType _eType;

    //EChartType.Line, EChartType.MixedLine
    private Vector3[] _linePointsPosition=new Vector3[0];
    private Color[] _lineColors=new Color[0];
    //EChartType.AreaLine
    private Vector3[] _areaLinePosition=new Vector3[0];
    private Color _areaLineColor=Color.white;
    //EChartType.Column
    private int _barsCount;
    /// <summary>
    /// Sum of _barsSteps over all bars, and the length the bar editing methods give
    /// _barsStepsHeight and _barsStepsColors.
    /// </summary>
    private int _barsStepsCount;
    private int[] _barsSteps=new int[0];
    private float[] _barsSpacesBetweenBars=new float[0];
    private float[] _barsWidth=new float[0];
    /// <summary>
    /// Flat per-step arrays hold the steps of bar 0 first, then those of bar 1, and so on; with
    /// steps {2,3,1}, bar 1 uses entries 2 to 4 and bar 2 uses entry 5.
    /// </summary>
    private float[] _barsStepsHeight=new float[0];
    private Color[] _barsStepsColors=new Color[0];
    private float _maxWidth;

    public syvelinGui3dMeshChart(int stencil = 0) {
        _stencil=stencil;
    }
    public GameObject gameObject {get{return _obj;}}
    public string name {get{return _obj.name;}}
    public Transform  transform {get{return _transform;}}
    /// <summary>
    /// Reports the bounds of the current mesh, and the setter discards its value, so size follows
    /// the data and canvasSize.
    /// </summary>
    public Vector3 size {get{return _meshFilter.mesh.bounds.size;} set{}}
    /// <summary>
    /// Passed to every MeshFactory builder in update_mesh, so a change takes effect only on the
    /// next Update.
    /// </summary>
    public Vector3 canvasSize {
        get {
            return _canvasSize;
        }
        set{
            _canvasSize=value;
        }
    }
    /// <summary>
    /// Hides the chart by disabling the renderer, so the mesh and the data stay in place.
    /// </summary>
    public bool isTrasparent {
        get {
            return !_meshRender.enabled;
        }
        set {
            _meshRender.enabled=(value==true?false:true);
        }
    }
    /// <summary>
    /// Only an actual change triggers update_mesh, so assigning the current value again causes no
    /// rebuild.
    /// </summary>
    public bool isEmpty {get{return _isEmpty;} set {
            if(_isEmpty!=value) {
                _isEmpty=value;
                update_mesh();
            }
        }
    }
    /// <summary>
    /// This property and the following material properties go straight to the renderer's material,
    /// so they work only after Init assigns one and before Term destroys it.
    /// </summary>
    public float transparency {get{return _meshRender.material.GetFloat("_transparency");} set {_meshRender.material.SetFloat("_transparency",value);}}
    public Color color {get{return _meshRender.material.color;} set {_meshRender.material.color=value;}}
    public Color alphaColor {get{return _meshRender.material.GetColor("_alphaColor");} set {_meshRender.material.SetColor("_alphaColor",value);}}
    public Color maskColor {get{return _meshRender.material.GetColor("_maskColor");} set {_meshRender.material.SetColor("_maskColor",value);}}
    public float maskColorWeight {get{return _meshRender.material.GetFloat("_maskColorWeight");} set{_meshRender.material.SetFloat("_maskColorWeight",value);}}
    public Vector2[] uv {get{return _meshFilter.mesh.uv;} set{ _meshFilter.mesh.uv=value;}}
    public Vector2[] uv1 {get{return _meshFilter.mesh.uv2;}set{ _meshFilter.mesh.uv2=value;}}
    /// <summary>
    /// The three texture properties share the "_Texture0" slot, and because each getter uses an as
    /// cast, it returns null when the slot holds a texture of another kind.
    /// </summary>
    public Texture2D texture {get{return _meshRender.material.GetTexture("_Texture0") as Texture2D;}set{_meshRender.material.SetTexture("_Texture0",value);}}
    public WebCamTexture textureWebCam {get{return _meshRender.material.GetTexture("_Texture0") as WebCamTexture;}set{_meshRender.material.SetTexture("_Texture0",value);}}
    public RenderTexture textureRender {get{return _meshRender.material.GetTexture("_Texture0") as RenderTexture;}set{_meshRender.material.SetTexture("_Texture0",value);}}
    public Vector2 textureSize {get{return _meshRender.material.GetTextureScale("_Texture0");}set{_meshRender.material.SetTextureScale("_Texture0",value);}}
    public Vector2 textureOffset {get{return _meshRender.material.GetTextureOffset("_Texture0");}set{_meshRender.material.SetTextureOffset("_Texture0",value);}}
    public Mesh mesh {get{return _meshFilter.mesh;}}
    public EChartType eType {
        get {
            return _eType;
        }
        set {
            _eType=value;
        }
    }
   
    public void SetLine(Vector3[] positions, Color[] colors) {
        _linePointsPosition=positions;
        _lineColors=colors;
    }
    /// <summary>
    /// Stores into the same fields as SetLine; only eType decides whether update_mesh builds a line
    /// or a mixed line from them.
    /// </summary>
    public void SetMixedLine(Vector3[] positions, Color[] colors) {
        _linePointsPosition=positions;
        _lineColors=colors;
    }

    public void SetAreaLine(Vector3[] positions, Color color) {
        _areaLinePosition=positions;
        _areaLineColor=color;
    }

    /// <summary>
    /// Keeps the caller's arrays by reference and rewrites any zero in barsSteps to 1 in the
    /// caller's own array, so every bar has at least one step. For example, barsSteps {2,0,3}
    /// becomes {2,1,3} and _barsStepsCount becomes 6. barsCount must not exceed barsSteps.Length.
    /// </summary>
    public void SetColumn(int barsCount,int[] barsSteps,float[] spacesBetweenBars,float[] widthBars,float[] barsStepsHeight,Color[] barsStepsColors) {
        _barsCount=barsCount;
        _barsSteps=barsSteps;
        _barsSpacesBetweenBars=spacesBetweenBars;
        _barsWidth=widthBars;
        _barsStepsHeight=barsStepsHeight;
        _barsStepsColors=barsStepsColors;

        _barsStepsCount=0;
        for(int i=0;i<_barsCount;i++) {
            if(_barsSteps[i]==0) {
                _barsSteps[i]=1;
            }
            _barsStepsCount+=_barsSteps[i];
        }
    }
    /// <summary>
    /// Resizes the per-bar arrays to nBars, keeping existing entries and adding zero entries, which
    /// then become one step each. The flat step arrays are resized to the new total, so entries are
    /// added or dropped only at their end.
    /// </summary>
    public void SetBars(int nBars) {
        _barsCount=nBars;

        Array.Resize(ref _barsSteps,_barsCount);
        Array.Resize(ref _barsSpacesBetweenBars,_barsCount);
        Array.Resize(ref _barsWidth,_barsCount);


        _barsStepsCount=0;
        for(int i=0;i<_barsCount;i++) {
            if(_barsSteps[i]==0) {
                _barsSteps[i]=1;
            }
            _barsStepsCount+=_barsSteps[i];
        }
        Array.Resize(ref _barsStepsHeight,_barsStepsCount);
        Array.Resize(ref _barsStepsColors,_barsStepsCount);

    }
    /// <summary>
    /// Changes the step total by the difference between the new and the old step count of the bar;
    /// for example, raising a bar from 2 to 5 steps adds 3. It then resizes the flat arrays to
    /// match at their end. An out-of-range idBar leaves everything unchanged.
    /// </summary>
    public void SetBarProperties(int idBar,float width,float space,int steps) {
        if(steps==0) {
            steps=1;
        }
        if(idBar>=0 && idBar<_barsCount) {
            int d=_barsSteps[idBar];
            if(steps>d) {
                _barsStepsCount+=steps-d;
            } else {
                _barsStepsCount-=d-steps;
            }
            _barsSpacesBetweenBars[idBar]=space;
            _barsWidth[idBar]=width;
            _barsSteps[idBar]=steps;

            Array.Resize(ref _barsStepsHeight,_barsStepsCount);
            Array.Resize(ref _barsStepsColors,_barsStepsCount);
        }
    }
    /// <summary>
    /// Turns (idBar, idStep) into a flat index by adding the step counts of all earlier bars; with
    /// steps {2,3,1}, bar 2 step 0 maps to 0+2+3=5. Out-of-range pairs are ignored.
    /// </summary>
    public void SetBarStepProperties(int idBar,int idStep,float height,Color color) {
        if(idBar>=0 && idBar<_barsCount && idStep>=0 && idStep<_barsSteps[idBar]) {

            int d=idStep;
            for(int i=0;i<idBar;i++) {
                d+=_barsSteps[i];
            }
            _barsStepsHeight[d]=height;
            _barsStepsColors[d]=color;
        }
    }


#region get chart value
    /// <summary>
    /// Returns the stored values nearest to x position delta for the current eType. The list is
    /// empty when isEmpty is set or the type is MixedLine.
    /// </summary>
    public List<syvelinGui3dMeshChartData> GetChartValueAtDelta(float delta) {
        List<syvelinGui3dMeshChartData> list=new List<syvelinGui3dMeshChartData>();
        if(!_isEmpty) {
            switch(_eType) {
                case EChartType.Column:
                {
                    Vector2 xy=Vector2.zero;

                    // Flat index of the first step of bar i, advanced by each bar's step count.
                    int last=0;

                    for(int i=0;i<_barsCount;i++) {
                        
                        float space=_barsSpacesBetweenBars[i];
                        float width=_barsWidth[i];
                        int idsNum=_barsSteps[i];
                        
                        // Compares delta with this bar's own space and width, excluding both
                        // bounds; the first matching bar yields one entry per step, and the loop
                        // then stops.
                        if(delta>space && delta<space+width) {
                            xy.x=delta;
                            for(int j=0;j<idsNum;j++) {
                                xy.y=_barsStepsHeight[last+j];
                                syvelinGui3dMeshChartData data=new syvelinGui3dMeshChartData();
                                data.name=name;
                                data.color=_barsStepsColors[last+j];
                                data.x=xy.x;
                                data.y=xy.y;
                                list.Add(data);
                            }
                            break;
                        }

                        last+=idsNum;
                    }
                }
                break;
                case EChartType.AreaLine:
                {
                    Vector2 xy=Vector2.zero;
                    // Index of the last point whose x is at or below delta; points are read in
                    // order, so their x values are expected to rise.
                    int ant=0;
                    for(int i=0;i<_areaLinePosition.Length;i++) {
                        xy.y=_areaLinePosition[i].y;
                        xy.x=_areaLinePosition[i].x;
                        if(delta>=_areaLinePosition[i].x) {
                            ant=i;
                        } else {
                            // d is the distance from delta to the next point as a share of the
                            // interval, and 0.5 or more means delta is nearer the previous point,
                            // which is then reported. With points at x 2 and 4, delta 2.5 gives d
                            // 0.75 and reports x 2, while delta 3.5 gives 0.25 and reports x 4. If
                            // delta lies below the first point, the interval is zero, float
                            // division gives infinity, and the first point is reported.
                            float d=(_areaLinePosition[i].x-delta)/(_areaLinePosition[i].x-_areaLinePosition[ant].x);
                            if(d>=0.5f) {
                                xy.x=_areaLinePosition[ant].x;
                                xy.y=_areaLinePosition[ant].y;
                            }
                            break;
                        }
                    }
                    // If delta lies past the last point, xy still holds that last point; with no
                    // points it stays at (0,0). The reported color is the material color, not
                    // _areaLineColor.
                    syvelinGui3dMeshChartData data=new syvelinGui3dMeshChartData();
                    data.name=name;
                    data.color=color;
                    data.x=xy.x;
                    data.y=xy.y;
                    list.Add(data);
                }
                break;
                case EChartType.Line:
                {
                    Vector2 xy=Vector2.zero;
                    int ant=0;
                    for(int i=0;i<_linePointsPosition.Length;i++) {
                        xy.x=_linePointsPosition[i].x;
                        xy.y=_linePointsPosition[i].y;
                        if(delta>=_linePointsPosition[i].x) {
                            ant=i;
                        } else {
                            // Same nearest-point choice as AreaLine, applied to the line points.
                            float d=(_linePointsPosition[i].x-delta)/(_linePointsPosition[i].x-_linePointsPosition[ant].x);
                            if(d>=0.5f) {
                                xy.x=_linePointsPosition[ant].x;
                                xy.y=_linePointsPosition[ant].y;
                            }
                            break;
                        }
                    }
                    syvelinGui3dMeshChartData data=new syvelinGui3dMeshChartData();
                    data.name=name;
                    // The material color is reported here as well, not an entry of _lineColors.
                    data.color=color;
                    data.x=xy.x;
                    data.y=xy.y;
                    list.Add(data);
                }
                break;
                case EChartType.MixedLine:
                break;
            }
        }
        return list;
    }
#endregion

#region public methods
    /// <summary>
    /// Drops all chart data and empties the mesh, while eType, isEmpty and the material settings
    /// are kept.
    /// </summary>
    public void Clear() {
        clear_data();
    }
    public void Update() {
        update_mesh();
    }
    #endregion

#region override
    /// <summary>
    /// Must run before any other member that reads the mesh, renderer or material, since those
    /// fields are set only here.
    /// </summary>
    public void Init() {
        _obj=new GameObject("syvelinGui3dMeshChart");
        _transform=_obj.transform;

        _meshFilter=_obj.AddComponent<MeshFilter>() as MeshFilter;
        _meshRender=_obj.AddComponent<MeshRenderer>() as MeshRenderer;
        _meshRender.shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows=false;
        _meshRender.useLightProbes=false;
        _meshRender.reflectionProbeUsage=UnityEngine.Rendering.ReflectionProbeUsage.Off;
        _meshRender.enabled=true;
        switch (_stencil)
        {
            case 1:
                _meshRender.material=syvelin.Unity.Gui.System.skin.rgbaUvStencil1Material;
                break;
            default:
            _meshRender.material=syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
            break;
        }

        // Clears the texture slot so the chart starts with no texture.
        _meshRender.material.SetTexture("_Texture0",null);
    }
    /// <summary>
    /// Empties and destroys the mesh and the renderer's material, after which the material
    /// properties can no longer be used; the GameObject itself is left in place.
    /// </summary>
    public void Term() {
        _meshFilter.mesh.Clear();
        _meshFilter.mesh.RecalculateBounds();
        UnityEngine.Object.Destroy(_meshFilter.mesh);
        UnityEngine.Object.Destroy(_meshRender.material);
        _meshRender.material=null;
    }
#endregion
    
    private void clear_data() {
        _barsCount=0;
        _barsStepsCount=0;
        _barsSteps=new int[0];
        _barsSpacesBetweenBars=new float[0];
        _barsWidth=new float[0];
        _barsStepsHeight=new float[0];
        _barsStepsColors=new Color[0];
        _areaLinePosition=new Vector3[0];
        _areaLineColor=Color.white;
        _linePointsPosition=new Vector3[0];
        _lineColors=new Color[0];
        _meshFilter.mesh.Clear();
        _meshFilter.mesh.RecalculateBounds();
    }

    /// <summary>
    /// Passes the existing mesh to the MeshFactory builder for the current eType and keeps the mesh
    /// it returns. When isEmpty is set, the mesh is emptied instead and the data is kept.
    /// </summary>
    private void update_mesh() {
        if(!_isEmpty) {
            switch(_eType) {
                case EChartType.Column:
                    _meshFilter.mesh=syvelin.Unity.MeshFactory.CreateChartColumn2(_barsCount,_barsSpacesBetweenBars,_barsWidth,_barsSteps,_barsStepsHeight,_barsStepsColors,_canvasSize,_meshFilter.mesh);
                break;
                case EChartType.AreaLine:
                    _meshFilter.mesh=syvelin.Unity.MeshFactory.CreateChartAreaLine(_areaLinePosition,_areaLineColor,_canvasSize,_meshFilter.mesh);
                break;
                case EChartType.Line:
                    _meshFilter.mesh=syvelin.Unity.MeshFactory.CreateChartLine(_linePointsPosition,_lineColors,_canvasSize,_meshFilter.mesh);
                break;
                case EChartType.MixedLine:
                    _meshFilter.mesh=syvelin.Unity.MeshFactory.CreateChartMixedLine(_linePointsPosition,_lineColors,_canvasSize,_meshFilter.mesh);
                break;
            }
        } else {
            _meshFilter.mesh.Clear();
            _meshFilter.mesh.RecalculateBounds();
        }
    }
}
