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
	syvelinGui3dMeshGraphicState GetGraphicState(int id);
	void SaveCurrentGraphicStateAs(int id);
	void SetGraphicState(int id);
	Color alphaColor { get; set; }
	int cornerMask { get; set; }
	Color maskColor { get; set; }
	float maskColorWeight { get; set; }
	syvelinGui3dMeshOnGraphicStateSavedCallback onGraphicStateSaved { get; set; }
	Vector3 size { get; set; }
	RenderTexture textureRender { get; set; }
	WebCamTexture textureWebCam { get; set; }
}

public delegate void syvelinGui3dMeshOnGraphicStateSavedCallback(syvelinIGui3dMesh sender, int id);
