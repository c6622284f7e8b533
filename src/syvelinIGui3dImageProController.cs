using UnityEngine;

public interface syvelinIGui3dImageProController : syvelinIGui3dBaseController
{
	Color backgroundColor { get; set; }
	Texture2D image { get; set; }
	Color imageColor { get; set; }
	Vector3 imageLetterBoxSize { get; }
	float imageRotation { get; set; }
	Vector3 imageScale { get; set; }
	Vector3 imageTextureOffset { get; set; }
	Vector3 imageTextureSize { get; set; }
	WebCamTexture imageWebCam { get; set; }
	bool letterBox { get; set; }
	EImageLetterBoxAnchor letterBoxAnchor { get; set; }
	Vector2 letterBoxContentSize { get; set; }
}
