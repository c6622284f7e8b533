using UnityEngine;

public interface syvelinIGui3dMesh
{
	GameObject gameObject { get; }
	Color color { get; set; }
	float cornerRadius { get; set; }
	int cornerResolution { get; set; }
	bool isEmpty { get; set; }
	bool isTrasparent { get; set; }
	Vector3 scale { get; set; }
	Texture2D texture { get; set; }
	Vector2 textureOffset { get; set; }
	Vector2 textureSize { get; set; }
	float transparency { get; set; }
	void Update();
}

public delegate void syvelinGui3dMeshOnGraphicStateSavedCallback(syvelinIGui3dMesh sender, int id);
