/*
 * Draws a quad over the whole viewport after its camera has rendered, using a material loaded from
 * Resources, with the public alpha field passed to the material's _Alpha property on every frame.
 */
using UnityEngine;

public class syvelinGui3dCameraBlurClearAlpha : MonoBehaviour
{
    private Material m_material;
    public float alpha = 1.0f;

    private void Start()
    {
        m_material = Resources.Load<Material>( "syvelin/materials/syvelin_clear_alpha" );
    }

    private void OnPostRender()
    {
        GL.PushMatrix();
        // LoadOrtho maps 0..1 to the full viewport, so the four vertices below cover the entire
        // render target.
        GL.LoadOrtho();

        m_material.SetFloat( "_Alpha", alpha );
        m_material.SetPass( 0 );

        GL.Begin( GL.QUADS );
        GL.Vertex3( 0, 0, 0.1f );
        GL.Vertex3( 1, 0, 0.1f );
        GL.Vertex3( 1, 1, 0.1f) ;
        GL.Vertex3( 0, 1, 0.1f );
        GL.End();

        GL.PopMatrix();
    }
}
