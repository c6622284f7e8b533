/*
 * Captures sets of PNG screenshots at fixed sizes from a dedicated offscreen camera. Awake builds
 * that camera once, and Update maps the keys 1 to 5 to one of five size lists, starting
 * co_TakeResolution with the chosen list. For each entry, the coroutine resizes the game window to
 * a letterboxed fit of the target size and waits a second. It then renders the camera into a
 * texture of the exact target size and writes it to a Screenshots folder under the current
 * directory. screenshotData carries one target's pixel size and output file name.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Mutable record of one capture target: its width and height in pixels, and the file name appended
/// to the output folder.
/// </summary>
public class screenshotData
{
	private int _width =0;
	private int _height =0;
	private string _name = string.Empty;

	public screenshotData(int width, int height, string name)
	{
		_width = width;
		_height = height;
		_name = name;
	}

	public int Width 
	{
		get
		{
			return _width;
		}
		set
		{
			_width = value;
		}
	}

	public int Height 
	{
		get
		{
			return _height;
		}
		set
		{
			_height = value;
		}
	}

	public string Name 
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
		}
	}
}


public class JalrovexScreenshot : MonoBehaviour {
	
	private Camera oCam;
	/// <summary>
	/// Starts as the working directory; co_TakeResolution replaces it with the Screenshots
	/// subfolder before any file is written.
	/// </summary>
	private string path = System.Environment.CurrentDirectory;
	
	// Iphone 3.5 , Iphone 4, Iphone 4.7 Iphone 5.5, Ipad, Ipad Pro
	private List<screenshotData> _firstScene = new List<screenshotData>
	{
		new screenshotData(640, 960, "_3_5_0.png"),
		new screenshotData(640, 1136, "_4_0_0.png"),
		new screenshotData(750, 1334, "_4_7_0.png"),
		new screenshotData(1242, 2208, "_5_5_0.png"),
		new screenshotData(1536, 2008, "_ipad_0.png"),
		new screenshotData(2048, 2732, "_ipad_pro_0.png"),
		new screenshotData(1080, 1920, "_play_store_mobile_0.png"),
		new screenshotData(1269, 2304, "_play_store_tablet_0.png")
	};
	
	/// <summary>
	/// Same eight sizes as the first list; only the trailing digit of each file name differs (1
	/// here, up to 4 below), so each key writes distinct files.
	/// </summary>
	private List<screenshotData> _secondScene = new List<screenshotData>
	{
		new screenshotData(640, 960, "_3_5_1.png"),
		new screenshotData(640, 1136, "_4_0_1.png"),
		new screenshotData(750, 1334, "_4_7_1.png"),
		new screenshotData(1242, 2208, "_5_5_1.png"),
		new screenshotData(1536, 2008, "_ipad_1.png"),
		new screenshotData(2048, 2732, "_ipad_pro_1.png"),
		new screenshotData(1080, 1920, "_play_store_mobile_1.png"),
		new screenshotData(1269, 2304, "_play_store_tablet_1.png")
	};
	
	private List<screenshotData> _thirdScene = new List<screenshotData>
	{
		new screenshotData(640, 960, "_3_5_2.png"),
		new screenshotData(640, 1136, "_4_0_2.png"),
		new screenshotData(750, 1334, "_4_7_2.png"),
		new screenshotData(1242, 2208, "_5_5_2.png"),
		new screenshotData(1536, 2008, "_ipad_2.png"),
		new screenshotData(2048, 2732, "_ipad_pro_2.png"),
		new screenshotData(1080, 1920, "_play_store_mobile_2.png"),
		new screenshotData(1269, 2304, "_play_store_tablet_2.png")
	};
	
	private List<screenshotData> _fourthScene = new List<screenshotData>
	{
		new screenshotData(640, 960, "_3_5_3.png"),
		new screenshotData(640, 1136, "_4_0_3.png"),
		new screenshotData(750, 1334, "_4_7_3.png"),
		new screenshotData(1242, 2208, "_5_5_3.png"),
		new screenshotData(1536, 2008, "_ipad_3.png"),
		new screenshotData(2048, 2732, "_ipad_pro_3.png"),
		new screenshotData(1080, 1920, "_play_store_mobile_3.png"),
		new screenshotData(1269, 2304, "_play_store_tablet_3.png")
	};
	
	private List<screenshotData> _fifthScene = new List<screenshotData>
	{
		new screenshotData(640, 960, "_3_5_4.png"),
		new screenshotData(640, 1136, "_4_0_4.png"),
		new screenshotData(750, 1334, "_4_7_4.png"),
		new screenshotData(1242, 2208, "_5_5_4.png"),
		new screenshotData(1536, 2008, "_ipad_4.png"),
		new screenshotData(2048, 2732, "_ipad_pro_4.png"),
		new screenshotData(1080, 1920, "_play_store_mobile_4.png"),
		new screenshotData(1269, 2304, "_play_store_tablet_4.png")
	};
	
	
	/// <summary>
	/// Creates and configures the capture camera; co_TakeResolution renders through oCam, so this
	/// must run before any hot key is handled.
	/// </summary>
	void Awake()
	{
	oCam = syvelin.Unity.Factory.CreateCamera(null);
	GameObject camGo = oCam.gameObject;
	oCam.transform.position = new Vector3(0, 0, -100); // default place of a camera doesn't matter if we're using orthographic camera
	oCam.orthographic = true;
	oCam.orthographicSize = 1;
	// Clears only the depth buffer, leaving the existing color in place.
	oCam.clearFlags = CameraClearFlags.Depth;
	oCam.backgroundColor = Color.black;
	oCam.rect = new Rect(0, 0, 1, 1);
	oCam.depth = 1000;
	oCam.useOcclusionCulling = false;    
	}
	
	void Update() //hot key
	{
		if (Input.GetKeyDown("1"))
		{
			StartCoroutine("co_TakeResolution", _firstScene);
		}
		else if (Input.GetKeyDown("2"))
		{
			StartCoroutine("co_TakeResolution", _secondScene);
		}
		else if (Input.GetKeyDown("3"))
		{
			StartCoroutine("co_TakeResolution", _thirdScene);
		}
		else if (Input.GetKeyDown("4"))
		{
			StartCoroutine("co_TakeResolution", _fourthScene);
		}
		else if (Input.GetKeyDown("5"))
		{
			StartCoroutine("co_TakeResolution", _fifthScene);
		}
	}
	
	IEnumerator co_TakeResolution(List<screenshotData> dataScene)  //test resolutions
	{
		path = System.Environment.CurrentDirectory + "/Screenshots/";
		Directory.CreateDirectory(path);
		
		foreach(screenshotData data in dataScene)
		{	
			int width = data.Width;
			int height = data.Height;
			
			Resolution screen = Screen.currentResolution;
			// LetterBox is given the monitor resolution and the target size; its x and y are
			// truncated to whole pixels when passed to SetResolution.
			Vector3 realsize = syvelinMathUtility.LetterBox( new Vector3( screen.width,screen.height) ,new Vector3(width, height));
			
			Screen.SetResolution((int)realsize.x, (int)realsize.y, false);//you have to wait a few frames until the resolution has really changed
			// Gives the resolution change time to take effect before the capture renders.
			yield return new WaitForSeconds(1);
			
			// The texture is sized to the target, not the window, so the PNG is exactly width by
			// height (for example 1242 by 2208) whatever window size was reached.
			RenderTexture rt = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32 );
			oCam.targetTexture = rt;
			Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
			
			oCam.Render();
			
			// ReadPixels copies from whatever RenderTexture is active, so rt must be made active
			// first.
			RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0); 
			
			// Both are reset so the camera and later pixel reads go back to the screen instead of
			// rt.
			oCam.targetTexture = null;
			RenderTexture.active = null;
			
			byte[] bytes = screenShot.EncodeToPNG();
			rt.Release();
			Destroy(rt);
			Destroy(screenShot);
			
			// FileMode.Create overwrites an existing file of the same name, so repeating a key
			// replaces that list's earlier shots.
			FileStream stream = File.Open(path  + data.Name, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
			stream.Close();
			stream.Dispose();
			stream = null;
		}
	}


}
