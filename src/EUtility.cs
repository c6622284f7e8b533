/*
 * Declares the enums shared across the program as plain named value sets. msScreen and
 * msSceneController read EMsScreenOrientation, ESafeButtonMode, EEditMode and EComponentType to
 * choose what they do.
 */
using UnityEngine;

public enum CaptureMethod
{
	RenderToTex_Synch
}

public enum ECommandTuner
{
	MouseDownPlus,
	MouseDownMinus,
	MouseUpPlus,
	MouseUpMinus
}

public enum EGesture
{
	up,
	down,
	left,
	right,
	unknow
}

public enum EKeyPadType
{
	KeyPadLeft,
	KeyPadRight
}

public enum ELogType
{
	Error,
	Info,
	Warning
}

public enum EChartOrientation
{
	Horizontal,
	Vertical
}

public enum EBlinkType
{	
	Normal,
	NormalRapid,
	NormalSlow,
	Fade,
	FadeRapid,
	FadeSlow
}

public enum EGfxSwitchMode
{
	Normal,
	SendOnlyOn,
	SendOnlyOff
}


public enum EChartType
{
	Column,
	AreaLine,
	Line,
	MixedLine,
	Unknown
}


/// <summary>
/// Only this enum sets explicit values, starting at 1, so default(EBarGraphVisual), which is 0,
/// matches none of its named members.
/// </summary>
public enum EBarGraphVisual
{
	Square 	= 1,
	SquareIncrease = 2,
	SquareDecrease = 3,
	Circle= 4
}

public enum EBarGraphOrientation
{
	Horizontal, 
	Vertical
}

public enum EImageLetterBoxAnchor
{
	UpperLeft,
	UpperCenter,
	UpperRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	LowerLeft,
	LowerCenter,
	LowerRight
}

public enum EEveSystemInfoEnum
{
	EveRemoteVersion,
	EveServerVersion,
	ConnectionName,
	EveServerSerial,
	HostAddress,
	LicenseID,
	TimeStamp,
	ClientPriority,
	LocalAddress,
	RemoteAddress,
	CurrentAddress,
	ScreenHeight,
	ScreenWidth
}

public enum EEVECommand
{
	Play,
	Pause,
	Stop,
	NextTrack,
	PreviousTrack,
	Volume,
	Mute,
	ThumbsUp,
	ThumbsDown,
	Bookmark,
	Power,
	VolumeUp,
	VolumeDown,
	Preset1,
	Preset2,
	Preset3,
	Preset4,
	Preset5,
	Preset6,
	AuxInput,
	ShuffleOff,
	ShuffleOn,
	RepeatOff,
	RepeatOne,
	RepeatAll,
	PlayPause,
	AddFavorite,
	RemoveFavorite,
	PlayModeNormal,
	PlayModeRepeatAll,
	PlayModeRepeatOne,
	PlayModeShuffleNoRepeat,
	PlayModeShuffle,
	PlayModeShuffleRepeatOne,
	PlayUrl
}

public enum EEditMode
{
	Timer,
	Info,
	Normal,
	Recording,
	Zwave,
	EditUI
}

public enum EComponentType
{
	MainList,
	TabList,
	DragArea
}

public enum ECountdownType
{
	hh_mm_ss,
	mm_ss,
	ss
}

public enum EEditLoginRow
{
	Title,
	IpAddress,
	Username,
	Password,
	ColorImage,
	ColorText,
	Photo,
	Pin,
	DeleteLogin,
	ScreenOrientation,
	AutoSearch,
	Unknown,
	AlwaysOnScreen,
	AutoLogoutOnUpToBackground,
	AppVersion,
	UseFX,
	Name,
	Surname,
	AccessScheduling,
	AccessZones,
	ZwaveInclusion,
	ZwaveExclusion,
	ZwaveReset,
	ZwaveDevices,
	AddComponent,
	AddIcon,
	PowerConsumption,
	ScaleSize,
	IsArabic,
	AutoResolveIP
}

/// <summary>
/// In CreateSafeButton, only Normal turns on blur and a logout handler; ShowConnectingUI uses
/// Reload, which leaves both off.
/// </summary>
public enum ESafeButtonMode
{
    Normal,
    Reload,
}

public enum ETabBarPosition
{
    Up,
    Down,
}

public enum EMainBarPosition
{
    Left,
    Right,
}

public enum EShutterState
{
    unknown,
    left,
    center,
    right,
}

public enum EScrollBarOrientation
{
    LeftVertical,
    RightVertical,
    TopHorizontal,
    BottomHorizontal,
}

public enum ELogin2TitelBarMode
{
    Normal,
    Edit,
    Back,
}

public enum ESelectionRowItemType
{
    RadiusOnly,
    InputOnly,
    RadiusAndInput,
}

/// <summary>
/// Members are used as written; their numeric values follow declaration order from unknow = 0, so
/// inserting a member shifts all later values.
/// </summary>
public enum ENavigatorCommand
{
    unknow,
    up,
    down,
    left,
    rigth,
    click,
    preset,
    preset0,
    preset1,
    preset2,
    preset3,
    preset4,
    preset5,
    function0,
    function1,
    function2,
    function3,
}

/// <summary>
/// msScreen.SetOrientation gives Eve its own rule: both portrait directions, no landscape.
/// ToUnityScreenOrientation maps Eve, like Unknown, to ScreenOrientation.Unknown.
/// </summary>
public enum EMsScreenOrientation
{
    Unknown,
    Portrait,
    PortraitUpsideDown,
    LandscapeLeft,
    LandscapeRight,
    AutoRotation,
    Eve,
}
