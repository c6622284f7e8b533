/*
 * Holds one chart point: its x and y values, a name and a colour defaulting to white.
 */
using UnityEngine;
using syvelin;
using syvelin.Unity;


//--------------------------------------------------------------------//
public class syvelinGui3dMeshChartData
{
        public float x;
        public float y;
        public string name = string.Empty;
        public Color color = Color.white;
}
