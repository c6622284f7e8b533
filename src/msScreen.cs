/*
 * Keeps static screen state. Init records the pixel size, orientation, forced flag and camera view
 * size, and subscribes to screen changes. That handler recomputes the orientation and the app
 * height and raises onAppHeigthChange. SetOrientation turns an EMsScreenOrientation into Unity
 * autorotate flags, and IsMapStyle overrides its argument, so IsMapStyle must be set before Init.
 */
using UnityEngine;

public static class msScreen
{
  
	public static float AppHeight
    {
		get
		{
			return 2f;
		}
    }
	
	public static void SetAppHeight(float value , bool refresh = true)
    {
	}
	
	/// <summary>
	/// Raised only from the screen-change handler that Init installs, with the newly computed app
	/// height.
	/// </summary>
	static msScreenAppHeigthChange _onAppHeigthChange = null;
	public static msScreenAppHeigthChange onAppHeigthChange
	{
		get
		{
			return _onAppHeigthChange;
		}
		set
		{
			_onAppHeigthChange = value;
		}
	}
	
	/// <summary>
	/// Each call adds one more screen-change handler with +=, so calling Init twice makes every
	/// change run the handler twice.
	/// </summary>
	public static void Init(EMsScreenOrientation orientation , bool isForced)
	{
		_height = Screen.height;
		_width = Screen.width;
		_eOrientation = orientation;
		_isForced = isForced;
		
		// Snapshot taken once; Delta returns it on handheld devices, and no other code here
		// refreshes it.
		_delta = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
		
		
		syvelin.Unity.syvelinSystem.onScreenChangedCallback += delegate()
		{
		  _eOrientation = ToEMsScreenOrientation(Screen.orientation);
		  
		  // When the log bar is active, its height is subtracted. For example, a view height of 2
		  // with a 0.2 bar gives 1.8.
		  if( syvelin.Unity.Gui.System.logBar.item.isActive )
		  {
			_appHeight = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y - syvelin.Unity.Gui.System.logBar.item.size.y;
		  }
		  else
		  {
			_appHeight = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y;
		  }
		  
		  if( onAppHeigthChange != null )
		  	onAppHeigthChange(_appHeight);
		};
		
		SetOrientation(_eOrientation);
	}
	
	private static Vector2 _delta = Vector2.zero;
	/// <summary>
	/// Starts at 2 and changes only in the screen-change handler.
	/// </summary>
	private static float _appHeight = 2f;
	
	public static EMsScreenOrientation orientation
	{
		get
		{
			return _eOrientation;
		}
	}
	
	public static int Height
	{
		get
		{
			return _height;
		}
	}
	
	public static int Width
	{
		get
		{
			return _width;
		}
	}
	
	/// <summary>
	/// Off handheld devices, this reads the live camera view size; on handheld devices, it returns
	/// the Init snapshot, which is zero before Init.
	/// </summary>
	public static Vector2 Delta
	{
		get
		{
		  if( SystemInfo.deviceType != DeviceType.Handheld )
		  {
			return syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
		  }
		  else
		  {
			return _delta;
		  }
		}
	}
	
	/// <summary>
	/// Any Unity value not listed maps to Unknown.
	/// </summary>
	public static EMsScreenOrientation ToEMsScreenOrientation( ScreenOrientation orientation )
	{
		switch( orientation )
		{
		case ScreenOrientation.AutoRotation:
			return EMsScreenOrientation.AutoRotation;
		case ScreenOrientation.LandscapeLeft:
			return EMsScreenOrientation.LandscapeLeft;
		case ScreenOrientation.LandscapeRight:
			return EMsScreenOrientation.LandscapeRight;
		case ScreenOrientation.Portrait:
			return EMsScreenOrientation.Portrait;			
		case ScreenOrientation.PortraitUpsideDown:
			return EMsScreenOrientation.PortraitUpsideDown;
		}
		
		return EMsScreenOrientation.Unknown;
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive, so "portrait" or null returns Unknown.
	/// </summary>
	public static EMsScreenOrientation ToEMsScreenOrientation( string orientation )
	{		
		switch( orientation )
		{
		case "AutoRotation":
			return EMsScreenOrientation.AutoRotation;
		case "LandscapeLeft":
			return EMsScreenOrientation.LandscapeLeft;
		case "LandscapeRight":
			return EMsScreenOrientation.LandscapeRight;
		case "Portrait":
			return EMsScreenOrientation.Portrait;
		case "PortraitUpsideDown":
			return EMsScreenOrientation.PortraitUpsideDown;
		}
		
		return EMsScreenOrientation.Unknown;
	}
	
	
	public static ScreenOrientation ToUnityScreenOrientation( EMsScreenOrientation orientation )
	{
		switch( orientation )
		{
		case EMsScreenOrientation.AutoRotation:
			return ScreenOrientation.AutoRotation;
		case EMsScreenOrientation.LandscapeLeft:
			return ScreenOrientation.LandscapeLeft;
		case EMsScreenOrientation.LandscapeRight:
			return ScreenOrientation.LandscapeRight;
		case EMsScreenOrientation.Portrait:
			return ScreenOrientation.Portrait;			
		case EMsScreenOrientation.PortraitUpsideDown:
			return ScreenOrientation.PortraitUpsideDown;
		}
		
		return ScreenOrientation.Unknown;
	}
	
	/// <summary>
	/// In map style, the argument is ignored and all four directions are enabled. Each fixed
	/// orientation enables only its own autorotate flag. Unknown matches no case and leaves the
	/// Screen settings unchanged.
	/// </summary>
	public static void SetOrientation( EMsScreenOrientation orientation )
	{
		if( !IsMapStyle )
		{
			switch( orientation )
			{
			case EMsScreenOrientation.AutoRotation:
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.orientation = ScreenOrientation.AutoRotation;
				break;
			case EMsScreenOrientation.LandscapeLeft:
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = false;
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				break;
			case EMsScreenOrientation.LandscapeRight:
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = true;
				Screen.orientation = ScreenOrientation.LandscapeRight;
				break;
			case EMsScreenOrientation.Portrait:
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = false;
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			case EMsScreenOrientation.PortraitUpsideDown:
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				break;		
			case EMsScreenOrientation.Eve:
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.orientation = ScreenOrientation.AutoRotation;
				break;					
			}
		}
		else
		{
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
	}

  private static bool _isForced = false;
  
  public static bool IsForced
  {
	get
	{
		return _isForced;
	}
  }

	/// <summary>
	/// Read only when SetOrientation runs; changing it later does not reapply the orientation.
	/// </summary>
	static bool _isMapStyle = false;
	public static bool IsMapStyle
	{
		get
		{
			return _isMapStyle;
		}
		set
		{
			_isMapStyle =  value;
		}
	}

	/// <summary>
	/// Set only in Init; the screen-change handler does not refresh them.
	/// </summary>
	static int _height;
	static int _width;
	static EMsScreenOrientation _eOrientation;
}
