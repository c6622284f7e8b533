using UnityEngine;

public interface syvelinIGui3dMeshBarGraph
{
	void Rebuild(int nBars, EBarGraphVisual eMode = EBarGraphVisual.Square, EBarGraphOrientation eOrientation = EBarGraphOrientation.Horizontal);
	void SetAlpha(float min, float max);
	void SetColor(Color color, int startBar);
	void Update();
	int barsCount { get; }
	EBarGraphVisual eMode { get; }
	Vector3 scale { get; set; }
	Vector3 size { get; set; }
	void SetDefaultColors();
}
