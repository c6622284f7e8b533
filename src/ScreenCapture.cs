/*
 * Renders the GUI system's main camera once into a screen-sized RenderTexture and returns the
 * pixels as a new Texture2D, which the caller then owns.
 */
using UnityEngine;

public class ScreenCapture : MonoBehaviour {

		[System.Obsolete("This method assigns properties of the main camera !!")]
        public Texture2D GetScreenshot(CaptureMethod method)
        {
		           
			// Only RenderToTex_Synch is handled; any other method returns null.
			if(method == CaptureMethod.RenderToTex_Synch) 
			{
				RenderTexture _ScreenCaptureTexture = new RenderTexture(Screen.width, Screen.height, 24);
				Texture2D _CaptureImg = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
				syvelin.Unity.Gui.System.mainCamera.camera.targetTexture = _ScreenCaptureTexture;
				syvelin.Unity.Gui.System.mainCamera.camera.Render();
				syvelin.Unity.Gui.System.mainCamera.camera.targetTexture = null;
				RenderTexture.active = _ScreenCaptureTexture;
				_CaptureImg.ReadPixels(new Rect(0,0,Screen.width, Screen.height), 0, 0);
				Camera.main.targetTexture = null;
				RenderTexture.active = null;
				// Only the temporary RenderTexture is destroyed; the returned texture stays alive.
				Destroy (_ScreenCaptureTexture);
				return _CaptureImg;
			}                      
            return null;
        }
}
