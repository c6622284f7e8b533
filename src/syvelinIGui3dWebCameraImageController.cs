using UnityEngine;

public interface syvelinIGui3dWebCameraImageController : syvelinIGui3dBaseController
{
	Texture2D CreateTexture2D(bool bVisibleArea = true);
	void Play();
	void Resize(int w, int h, int fps = 15);
	void Stop();
	Color colorBars { get; set; }
	Vector2 visibleArea { get; set; }
}
