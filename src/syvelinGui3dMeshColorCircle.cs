/*
 * Builds ring meshes for GUI elements on top of syvelinGui3dBaseMesh. The color circle creates a
 * line mesh of paired inner and outer vertices once, colors it with a full hue sweep, and then
 * refits the vertex positions to the current size on each mesh update. A small class holds a text
 * together with its color.
 */
using UnityEngine;

public class syvelinGui3dMeshCircle : syvelinGui3dBaseMesh, syvelinIGui3dMeshCircle {
    public syvelinGui3dMeshCircle() : base() {}
    public override void Update() {
        base.Update();
    }
    public override void Init() {
        base.Init();
    }
    public override void Term() {
        base.Term();
    }
    
    /// <summary>
    /// Passes the given mesh to MeshFactory.CreateQuad with the current width and height.
    /// </summary>
    public override void onMeshUpdate(Mesh mesh) {
        mesh=syvelin.Unity.MeshFactory.CreateQuad(size.x,size.y,mesh);
    }
}

public class syvelinGui3dMeshColorCircle : syvelinGui3dBaseMesh, syvelinIGui3dMeshColorCircle {
    /// <summary>
    /// The mesh holds steps+1 vertex pairs, and onMeshUpdate indexes by that count, so call Rebuild
    /// after changing steps.
    /// </summary>
    private ushort _steps=40;
    /// <summary>
    /// Share of the radius removed for the inner edge; 0.1 puts the inner vertices at 90% of the
    /// outer radius.
    /// </summary>
    private float _thickness=0.1f;

    public syvelinGui3dMeshColorCircle() : base() {}
    public ushort steps {get{return _steps;} set{_steps=value;}}
    public float thickness {get{return _thickness;}set{_thickness=value;}}

    public void Rebuild() {
        rebuild(1,1);
    }
    public override void Update() {
        base.Update();
    }
    public override void Init() {
        base.Init();
        rebuild(1,1);
    }
    public override void Term() {
        base.Term();
    }
    
    /// <summary>
    /// Repeats rebuild's vertex layout at the current size and keeps the colors. Pair i sits at
    /// angle 2π·i/steps, so the last pair closes the ring on the first, and the shift by the radius
    /// places the ring's box from x 0 to size.x and from y -size.y to 0.
    /// </summary>
    public override void onMeshUpdate(Mesh mesh) {
        int v_steps=_steps+1;
        Vector3[] data=mesh.vertices;
        
        float r=2.0f*Mathf.PI/_steps;
        Vector2 radius=new Vector2(size.x*0.5f,size.y*0.5f);

        float some=1.0f-_thickness;
        int k=0;
        for(int i=0;i<v_steps;i++) {
            Vector3 vect=new Vector3(Mathf.Cos(r*i)*radius.x,Mathf.Sin(r*i)*radius.y,data[k].z);
            data[k]=vect*some;
            data[k+1]=vect;
            
            data[k   ].x+=radius.x; data[k+1].x+=radius.x;
            data[k   ].y-=radius.y; data[k+1].y-=radius.y;
            k+=2;
        }
        mesh.vertices=data;
    }

    /// <summary>
    /// Both vertices of a pair get the same color, with hue falling from 1 to 0 across the pairs;
    /// with 40 steps, pair 20 has hue 0.5.
    /// </summary>
    private void rebuild(float w, float h) {
        int _v_steps=_steps+1;
        syvelin.Unity.MeshFactory.CreateLine(w,h,_v_steps,mesh);
        Color []_v_colors=mesh.colors;
        float cc=0.0f;
        int k=0;
        for(int i=0;i<_v_steps;i++) {
            cc=(((float)i/(_v_steps-1)));
            _v_colors[k]=_v_colors[k+1]=HSBColor.ToColor(new HSBColor(1.0f-cc,1.0f,1.0f,1.0f));
            k+=2;
        }
        mesh.colors=_v_colors;	
        Vector3[] data=mesh.vertices;
        
        float r=2.0f*Mathf.PI/_steps;
        Vector2 radius=new Vector2(w*0.5f,h*0.5f);

        float some=1.0f-_thickness;
        k=0;
        for(int i=0;i<_v_steps;i++) {
            Vector3 vect=new Vector3(Mathf.Cos(r*i)*radius.x,Mathf.Sin(r*i)*radius.y,data[k].z);
            data[k]=vect*some;
            data[k+1]=vect;
            
            data[k   ].x+=radius.x; data[k+1].x+=radius.x;
            data[k   ].y-=radius.y; data[k+1].y-=radius.y;
            k+=2;
        }
        mesh.vertices=data;
    }
}


public class syvelinGui3dMeshTextGraphicState {
    public Color color=Color.clear;
    public string text=string.Empty;
}
