/*
 * Holds one GUI skin: materials, a font, icon atlases, textures and colors, all read through
 * getters. Init changes skins in three steps: it unloads the current set, stores the new skin
 * value, then loads again. It does nothing when the requested skin is already active. Term unloads
 * and resets the skin to Unknown, so a later Init always reloads. load_resources first loads the
 * assets shared by every skin, then a switch on the stored skin fills in the per-skin textures and
 * colors. Init, Term and the load, unload and destroy helpers log exceptions to the console
 * instead of throwing them.
 */
using UnityEngine;

/// <summary>
/// Keeps exactly one skin active, tracked in _eSkin. Every getter reads a field that load_resources
/// fills and unload_resources partly clears, so what a caller sees depends on which of those ran
/// last.
/// </summary>
public class syvelinGui3dSkinPro : syvelinIGui3dSkinPro
{
	/// <summary>
	/// Starts at Unknown, so the first Init with any other value passes the change check and loads.
	/// Term sets it back to Unknown.
	/// </summary>
	private syvelinEGui3dSkinPro _eSkin = syvelinEGui3dSkinPro.Unknown;

	/// <summary>
	/// Filled from Resources in load_resources. Of these four, unload_resources destroys and nulls
	/// only _rgbaUvMaterial; the three stencil materials keep their references until the next load
	/// overwrites them.
	/// </summary>
	private Material _rgbaUvMaterial						= null;
	private Material _maskStencil1Material					= null;
	private Material _rgbaUvStencil1Material				= null;
	private Material _fontStencil1Material					= null;

	/// <summary>
	/// Per-skin textures are set inside the switch cases of load_resources. A field that a case
	/// does not assign keeps whatever it held before, which on a fresh instance is null.
	/// </summary>
	private Texture2D _borderTexture						= null;
	private Texture2D _backgroundSceneTexture				= null;
	private Texture2D _backgroundTexture					= null;
	/// <summary>
	/// _font and _fontMaterial both depend on _fontName; _fontMaterial is loaded from a fixed path
	/// and then receives the texture of the material stored under the font path.
	/// </summary>
	private Font _font										= null;
	private Material _fontMaterial							= null;
	private FontStyle _fontStyle							= FontStyle.Normal;
	private Texture2D _itemBackgroundTexture				= null;

	/// <summary>
	/// The same array instance is passed to both general atlas builds and exposed by iconsNames.
	/// unload_resources nulls it.
	/// </summary>
	private string[] _iconsNames								= null;
	private syvelinGui3dAtlas _icons							= null;
	private syvelinGui3dAtlas _iconsSelected					= null;

	// loader
	private Texture2D _loaderTexture						= null;
	/// <summary>
	/// Loaded before the switch in load_resources, so these three are identical for every skin,
	/// including a skin with no case.
	/// </summary>
	private Texture2D _colorMapTexture						= null;
	private Texture2D _listCursorTexture					= null;
	private Texture2D _shadowCircleTexture					= null;

	// JALROVEX
	private Texture2D _eveBackgroundTexture					= null;

	// icons
	private string[] _eveIconsNames							= null;
	/// <summary>
	/// Built with _eveIconsNames the same way as the general atlases. unload_resources destroys
	/// their textures and nulls them.
	/// </summary>
	private syvelinGui3dAtlas _eveIcons							= null;
	private syvelinGui3dAtlas _eveIconsSelected					= null;
	/// <summary>
	/// The textures from here to _radiusSelectedTexture are assigned in the Eve, Daltenia, Bravotro
	/// and GalteNex cases. The Quadera case assigns none of them, and unload_resources never
	/// destroys or nulls them. After switching to Quadera they therefore still hold the previous
	/// skin's textures, or null on a fresh instance.
	/// </summary>
	private Texture2D _eveBarBackground						= null;
	private Texture2D _eveHomeBackground					= null;
	private Texture2D _eveSettingBackground					= null;
	private Texture2D _evePresetTexture						= null;
	private Texture2D _evePresetShadeTexture				= null;
	private Texture2D _eveChronothermostatTexture			= null;
	private Texture2D _eveAxisTexture						= null;
	private Texture2D _eveRemoteTexture						= null;
	private Texture2D _eveSeekerTexture						= null;
	private Texture2D _eveSeekerOnTexture					= null;

	private Texture2D _eveBackgroundgButtonLogin			= null;
	private Texture2D _eveCircleEmptyBackground				= null;
	private Texture2D _eveAxisXTexture						= null;
	private Texture2D _eveAxisYTexture						= null;
	private Texture2D _eveNavigatorTexture					= null;
	private Texture2D _eveErrorTexture						= null;

	private Texture2D _eveInfoTexture						= null;
	private Texture2D _eveCameraTexture						= null;
	private Texture2D _eveSwitchCameraTexture				= null;
	private Texture2D _eveColorChangeTexture				= null;
	private Texture2D _evePinTexture						= null;
	private Texture2D _eveCheckmarkOffTexture				= null;
	private Texture2D _eveCheckmarkOnTexture				= null;
	private Texture2D _eveCheckmarkTexture					= null;
	private Texture2D _eveScreenOrientationTexture			= null;
	private Texture2D _eveMobileTexture						= null;
	private Texture2D _eveTimerTexture						= null;

	/// <summary>
	/// Loaded by the Eve, Daltenia, Bravotro and GalteNex cases, but not by the Quadera case.
	/// </summary>
	private Texture2D _logoTexture							= null;
	private Texture2D _trashTexture 						= null;
	private Texture2D _zWaveTexture 						= null;
	private Texture2D _accessSchedulingTexture 				= null;
	private Texture2D _accessZoneTexture 					= null;
	private Texture2D _calendarTexture 						= null;
	private Texture2D _radiusTexture 						= null;
	private Texture2D _radiusSelectedTexture 				= null;

	/// <summary>
	/// Every one of the five cases loads this texture from the same path.
	/// </summary>
	private Texture2D _notificationDefaultTexture 			= null;

	/// <summary>
	/// These initializers match the values the Eve case assigns. They apply before any load and
	/// stay in effect for a skin that has no case in the switch.
	/// </summary>
	private Color _alertColor				= Color.red;
	/// <summary>
	/// A Color32 becomes a Color by dividing each channel by 255. Here 0x66 is 102, and 102/255
	/// gives 0.4, so this is (1.0, 0.4, 0.0, 1.0).
	/// </summary>
	private Color _warningColor				= new Color32(0xFF, 0x66, 0x00, 0xFF);
	/// <summary>
	/// Converts to about (0.169, 0.702, 1.0, 0.784); alpha 200/255 leaves the selection partly
	/// transparent.
	/// </summary>
	private Color _selectionColor			= new Color32(43, 179, 255, 200); 

	private Color _backgroundSceneColor		= Color.white;
	private Color _backgroundColor			= new Color32(20, 20, 20, 255);
	private Color _backgroundSelectedColor  = Color.white;
	private Color _backgroundDisabledColor	= Color.gray;
	private Color _textColor				= Color.white;
	/// <summary>
	/// Bravotro and GalteNex overwrite this field and _textDisabledColor. The other cases do not
	/// reassign them, so after leaving one of those two skins both keep the dark value.
	/// </summary>
	private Color _textSelectedColor		= Color.black;
	/// <summary>
	/// Each channel is 100/255, about 0.392. This initializer is the only value these fields get
	/// unless Bravotro or GalteNex loads.
	/// </summary>
	private Color _textDisabledColor		= new Color32(100, 100, 100, 255);

	/// <summary>
	/// Used in two Resources paths under the fonts folder: one to load the Font and one to load a
	/// Material whose texture feeds both text materials.
	/// </summary>
	private string _fontName				= "Helvetica";
	private char _fontPasswordChar			= '●';
	
	/// <summary>
	/// Black at alpha 0.8. Every case reassigns the same value.
	/// </summary>
	private Color _itemBackgroundColor		= new Color(0.0f, 0.0f, 0.0f, 0.8f);
	private Color _lineColor				= new Color32(40, 40, 40, 255);

	// JALROVEX
	private float _showFadeTime = 0.15f;
	/// <summary>
	/// This value and _showFadeTime above are never reassigned by load_resources, so every skin
	/// shares them.
	/// </summary>
	private float _titelBarHeight = 0.15f;
	/// <summary>
	/// Exposed through the eveSelectionColor property; the field name and the property name differ.
	/// </summary>
	private Color _eveSelectedColor = new Color32(78, 201, 255, 255);
	private Color _eveLineColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);

	/// <summary>
	/// Three descending greys: 48, 32 and 24 over 255 give about 0.188, 0.125 and 0.094 per
	/// channel. No case changes them.
	/// </summary>
	private Color _eveBackgroundColorA = new Color32(48, 48, 48, 255);
	private Color _eveBackgroundColorB = new Color32(32, 32, 32, 255);
	private Color _eveBackgroundColorC = new Color32(24, 24, 24, 255);

	private Color _eveFeedbackColor = new Color32(232, 197, 97, 255);
	/// <summary>
	/// Alpha 200/255 is about 0.784, so this background is partly transparent over what lies
	/// beneath it.
	/// </summary>
	private Color _eveListBackgroundColor = new Color32(32, 32, 32, 200);
	private Color _eveRedJalrovex = new Color32(154, 0, 0, 255);

	private Color _eveRecordingModeColor = Color.red;
	private Color _eveTimerModeColor = new Color32(254, 173, 82, 255);
	/// <summary>
	/// The grey initializer (99/255, about 0.388) is replaced with white by the Eve, Quadera,
	/// Daltenia and Bravotro cases. GalteNex assigns the same grey explicitly, so switching to
	/// GalteNex restores it.
	/// </summary>
	private Color _eveItemLoginRow = new Color32(99, 99, 99, 255);

	private Color _eveNotificationBackgroundColor = new Color32(48, 48, 48, 255);
	
	/// <summary>
	/// Unknown before the first effective Init and after Term.
	/// </summary>
	public syvelinEGui3dSkinPro eSkin				{ get { return _eSkin; } }

	/// <summary>
	/// Material getters return null until load_resources has assigned the field. _rgbaUvMaterial
	/// and _fontMaterial also return null again after unload_resources.
	/// </summary>
	public Material rgbaUvMaterial				{ get { return _rgbaUvMaterial; } }
	public Material maskStencil1Material		{ get { return _maskStencil1Material; } }
	public Material rgbaUvStencil1Material		{ get { return _rgbaUvStencil1Material; } }
	public Material fontStencil1Material		{ get { return _fontStencil1Material; } }
	public Material fontMaterial				{ get { return _fontMaterial; } }

	public Color alertColor						{ get { return _alertColor; } }
	public Color warningColor					{ get { return _warningColor; } }
	public Color selectionColor					{ get { return _selectionColor; } }

	/// <summary>
	/// Returns null before a load, after unload_resources, and whenever the active skin's case did
	/// not assign the field.
	/// </summary>
	public Texture2D borderTexture				{ get { return _borderTexture; } }
	
	public Color eveRedJalrovex 					{get{ return _eveRedJalrovex;}}

	public Texture2D backgroundSceneTexture		{ get { return _backgroundSceneTexture; } }
	public Color backgroundSceneColor			{ get { return _backgroundSceneColor; } }

	public Texture2D backgroundTexture			{ get { return _backgroundTexture; } }
	public Color backgroundColor				{ get { return _backgroundColor; } }
	public Color backgroundSelectedColor		{ get { return _backgroundSelectedColor; } }
	public Color backgroundDisabledColor		{ get { return _backgroundDisabledColor; } }

	public Color textColor						{ get { return _textColor; } }
	public Color textSelectedColor				{ get { return _textSelectedColor; } }
	public Color textDisabledColor				{ get { return _textDisabledColor; } }

	public Font font							{ get { return _font; } }
	public FontStyle fontStyle					{ get { return _fontStyle; } }
	public char fontPasswordChar				{ get { return _fontPasswordChar; } }
	
	public Texture2D itemBackgroundTexture		{ get { return _itemBackgroundTexture; } }
	public Color itemBackgroundColor			{ get { return _itemBackgroundColor; } }
	public Color lineColor						{ get { return _lineColor; } }

	/// <summary>
	/// Returns the array instance itself, not a copy, so a change made through it changes the names
	/// this class holds. It is null after unload_resources.
	/// </summary>
	public string[] iconsNames					{ get { return _iconsNames; } }
	/// <summary>
	/// Both atlas getters return null before the first load and after unload_resources.
	/// </summary>
	public syvelinGui3dAtlas icons					{ get { return _icons; } }
	public syvelinGui3dAtlas iconsSelected			{ get { return _iconsSelected; } }

	// loader
	public Texture2D loaderTexture				{ get { return _loaderTexture; } }
	public Texture2D colorMapTexture			{ get { return _colorMapTexture; } }
	public Texture2D listCursorTexture			{ get { return _listCursorTexture; } }
	public Texture2D shadowCircleTexture		{ get { return _shadowCircleTexture; } }

	//JALROVEX
	public float showFadeTime					{ get { return _showFadeTime; } }
	/// <summary>
	/// Returns the constant 0.15 set by the field initializer, whatever the skin.
	/// </summary>
	public float titelBarHeight					{ get { return _titelBarHeight; } }
	public Texture2D eveBackgroundTexture		{ get { return _eveBackgroundTexture; } }
	public Texture2D eveBarBackground			{ get { return _eveBarBackground; } }
	public Texture2D eveHomeBackground			{ get { return _eveHomeBackground; } }
	public Texture2D eveSettingBackground		{ get { return _eveSettingBackground; } }
	public Texture2D evePresetTexture			{ get { return _evePresetTexture; } }
	public Texture2D evePresetShadeTexture		{ get { return _evePresetShadeTexture; } }
	public Texture2D eveChronothermostatTexture	{ get { return _eveChronothermostatTexture; } }
	public Texture2D eveAxisTexture				{ get { return _eveAxisTexture; } }
	public Texture2D eveRemoteTexture			{ get { return _eveRemoteTexture; } }
	public Texture2D eveSeekerTexture			{ get { return _eveSeekerTexture; } }
	public Texture2D eveSeekerOnTexture			{ get { return _eveSeekerOnTexture; } }

	public Texture2D eveBackgroundgButtonLogin	{ get { return _eveBackgroundgButtonLogin; } }
	public Texture2D eveCircleEmptyBackground	{ get { return _eveCircleEmptyBackground; } }
	public Texture2D eveAxisXTexture			{ get { return _eveAxisXTexture; } }
	public Texture2D eveAxisYTexture			{ get { return _eveAxisYTexture; } }
	public Texture2D eveNavigatorTexture		{ get { return _eveNavigatorTexture; } }
	public Texture2D eveErrorTexture			{ get { return _eveErrorTexture; } }

	public Texture2D eveInfoTexture				{ get { return _eveInfoTexture; } }
	public Texture2D eveCameraTexture			{ get { return _eveCameraTexture; } }
	public Texture2D eveSwitchCameraTexture		{ get { return _eveSwitchCameraTexture; } }
	public Texture2D eveColorChangeTexture		{ get { return _eveColorChangeTexture; } }
	public Texture2D evePinTexture				{ get { return _evePinTexture; } }
	public Texture2D eveCheckmarkOffTexture		{ get { return _eveCheckmarkOffTexture; } }
	public Texture2D eveCheckmarkOnTexture		{ get { return _eveCheckmarkOnTexture; } }
	public Texture2D eveCheckmarkTexture		{ get { return _eveCheckmarkTexture; } }
	public Texture2D eveScreenOrientationTexture{ get { return _eveScreenOrientationTexture; } }
	public Texture2D eveTimerTexture			{ get { return _eveTimerTexture; } }
	public Texture2D eveMobileTexture			{ get { return _eveMobileTexture; } }

	public Texture2D logoTexture				{ get { return _logoTexture; } }
	public Texture2D trashTexture				{ get { return _trashTexture; } }
	public Texture2D zWaveTexture				{ get { return _zWaveTexture; } }
	public Texture2D accessSchedulingTexture	{ get { return _accessSchedulingTexture; } }
	public Texture2D accessZoneTexture			{ get { return _accessZoneTexture; } }
	public Texture2D calendarTexture			{ get { return _calendarTexture; } }
	public Texture2D radiusTexture				{ get { return _radiusTexture; } }
	public Texture2D notificationDefaultTexture { get { return _notificationDefaultTexture; } }
	public Texture2D radiusSelectedTexture		{ get { return _radiusSelectedTexture; } }
	
	/// <summary>
	/// Reads _eveSelectedColor; no case reassigns it, so it is the same for every skin.
	/// </summary>
	public Color eveSelectionColor				{ get { return _eveSelectedColor; } }
	
	public Color eveBackgroundColorA			{ get { return _eveBackgroundColorA; } }
	public Color eveBackgroundColorB			{ get { return _eveBackgroundColorB; } }
	public Color eveBackgroundColorC			{ get { return _eveBackgroundColorC; } }
	
	public Color eveLineColor					{ get { return _eveLineColor; } }
	
	public Color eveFeedbackColor				{ get { return _eveFeedbackColor; } }
	public Color eveListBackgroundColor			{ get { return _eveListBackgroundColor; } }
	public Color eveRecordingModeColor			{ get { return _eveRecordingModeColor; } }
	public Color eveTimerModeColor				{ get { return _eveTimerModeColor; } }

	public Color eveItemLoginRow				{ get { return _eveItemLoginRow; } }
	public Color eveNotificationBackgroundColor	{ get { return _eveNotificationBackgroundColor; } }

	/// <summary>
	/// Same lifecycle as iconsNames: this is the live array, and it is null after unload_resources.
	/// </summary>
	public string[] eveIconsNames				{ get { return _eveIconsNames; } }
	public syvelinGui3dAtlas eveIcons				{ get { return _eveIcons; } }
	public syvelinGui3dAtlas eveIconsSelected		{ get { return _eveIconsSelected; } }

	// ----------------------------------------------------------------------------
	// ----------------------------------------------------------------------------
	public void Init(syvelinEGui3dSkinPro eSkin)
	{
		// unload_resources and load_resources catch their own exceptions, so this catch sees
		// almost nothing. A load that fails partway still leaves _eSkin set to the new value, and
		// a later Init with that same skin will not retry.
		try
		{
			// Requesting the active skin again is a no-op. On a fresh instance, Init(Unknown) also
			// does nothing, because Unknown is already stored.
			if(_eSkin != eSkin)
			{
				// Clears the previous skin's atlases and shared textures before the new ones are
				// assigned. Skipping this step would leave the old atlas textures undestroyed once
				// their fields are overwritten.
				unload_resources();
				// Must be stored before load_resources runs, because its switch reads _eSkin to
				// pick the per-skin branch.
				_eSkin = eSkin;
				load_resources();
			}
		}
		catch(System.Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}
	/// <summary>
	/// Releases the loaded assets and forgets the skin. Resetting to Unknown is what lets a
	/// following Init reload even the skin that was active before.
	/// </summary>
	public void Term()
	{
		try
		{
			// unload_resources does not touch _eSkin; the assignment on the next line is what
			// clears it.
			unload_resources();
			_eSkin = syvelinEGui3dSkinPro.Unknown;
		}
		catch(System.Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}
	// ----------------------------------------------------------------------------
	// ----------------------------------------------------------------------------
	private void load_resources()
	{
		// One try block covers the whole load. An exception at any step skips every later
		// assignment, including the per-skin switch, while fields assigned before the fault keep
		// their new values. The failure is only logged.
		try
		{
			// general
			_iconsNames	= new string[]
			{
				"logo",
				"add",
				"remove",
				"delete",
				"starred",
				"setting",
				"duplicate",
				"menu",
				"back_to",
				"arrow_left",
				"arrow_right",
				"arrow_up",
				"arrow_down",
				"edit",
				"save",
				"saved",
				"rotate_left",
				"rotate_right",
				"more",
				"search",
				"about",
				"help",
				"camera",
				"player",
			};

			// The general and selected atlases use the same 128×128 cell size and the same name
			// array. Each is built from its own sheet loaded from Resources.
			_icons = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/general_icons"), new Vector2(128,128), _iconsNames);
			_iconsSelected = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/general_icons_selected"), new Vector2(128,128), _iconsNames);

			// These four materials are loaded once here for every skin. The stencil variants get
			// no per-skin changes.
			_rgbaUvMaterial = Resources.Load<Material>("syvelin/materials/syvelin_cg_rgba_uv");
			_maskStencil1Material = Resources.Load<Material>("syvelin/materials/stencil/syvelin_cg_mask_layer_1");
			_rgbaUvStencil1Material = Resources.Load<Material>("syvelin/materials/stencil/syvelin_cg_rgba_uv_layer_1");
			_fontStencil1Material = Resources.Load<Material>("syvelin/materials/stencil/syvelin_cg_text_layer_1");

			// With the default _fontName, this loads the font asset stored under that name in the
			// fonts folder.
			_font = Resources.Load<Font>("syvelin/fonts/" + _fontName);

			_fontMaterial = Resources.Load<Material>("syvelin/materials/syvelin_cg_text");
			// A Material is loaded from the same path as the Font. If this load returns null,
			// reading mainTexture throws, and everything after it (colour map, cursor, shadow,
			// icon atlases and the whole switch) stays unassigned for this skin.
			var fontMaterial = Resources.Load<Material>("syvelin/fonts/" + _fontName);
			// Both text materials need _fontStencil1Material and _fontMaterial to be loaded
			// already; they are, at the two earlier loads. They receive the same texture under the
			// "_Texture0" property.
			_fontMaterial.SetTexture("_Texture0", fontMaterial.mainTexture);
			_fontStencil1Material.SetTexture("_Texture0", fontMaterial.mainTexture);

			// loader
			_colorMapTexture		= Resources.Load<Texture2D>("syvelin/textures/rgb");
			// Loaded before the switch, so every skin gets the same list cursor and circle shadow.
			_listCursorTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/cursor_01");
			_shadowCircleTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_shadow");

			// Shared by all skins. unload_resources destroys and nulls it.
			_eveBackgroundTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eve_item_background");

			// Name list for the second atlas pair, built the same way as the general icons with
			// 128×128 cells.
			_eveIconsNames	= new string[]
			{
				"plus",
				"less",
				"hand",
				"circle",
				"arrow",
				"sphere",
				"perimeter",
				"square",
				"lock",
				"star",
			};

			// The eve atlases are built before the switch, so every skin, Quadera included, gets
			// them.
			_eveIcons = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eve_list_icon"), new Vector2(128,128), _eveIconsNames);
			_eveIconsSelected = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eve_list_icon_selected"), new Vector2(128,128), _eveIconsNames);

			// There is no default branch. For Unknown, or any value without a case, only the
			// shared resources above are loaded, and every per-skin field keeps its current value.
			switch(_eSkin)
			{
				// The Eve case sets the widest set of per-skin fields: all five colors it touches
				// match the field initializers, plus every eve, access, calendar, radius and
				// notification texture and the logo.
				case syvelinEGui3dSkinPro.Eve:
				{
					_alertColor				= Color.red;
					_warningColor			= new Color32(0xFF, 0x66, 0x00, 0xFF);
					// Same value as the initializer, about (0.169, 0.702, 1.0, 0.784) once
					// converted.
					_selectionColor			= new Color32(43, 179, 255, 200);

					_borderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/border");

					_backgroundSceneTexture	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_01");
					_backgroundSceneColor	= Color.white;

					_fontStyle				= FontStyle.Normal;

					_backgroundTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_background");
					_backgroundColor		= new Color32(20, 20, 20, 255);

					_itemBackgroundTexture  = Resources.Load<Texture2D>("jalrovex/current_app/gui_items/item_background");
					_itemBackgroundColor	= new Color( 0.0f, 0.0f, 0.0f, 0.8f );


					// loader
					_loaderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/loader");
					
					// icons
					_eveBarBackground		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/bar_background");
					_eveHomeBackground		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/home");
					_eveSettingBackground	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/setting");
					_evePresetTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_background");
					_evePresetShadeTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_shade");
					_eveChronothermostatTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/chronothermostat");
					_eveAxisTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axis");
					_eveRemoteTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/remoteIcon");
					_eveSeekerTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seeker");
					_eveSeekerOnTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seekerOn");

					_eveBackgroundgButtonLogin	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_button_login");
					_eveCircleEmptyBackground	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_empty_background");
					_eveAxisXTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisX");
					_eveAxisYTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisY");
					_eveNavigatorTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveNavigator");
					_eveErrorTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveError");

					_eveInfoTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/info");
					_eveCameraTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/camera");
					_eveSwitchCameraTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/switch_camera");
					_eveColorChangeTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/color_change");
					_evePinTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/pin");
					_eveCheckmarkOffTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_off");
					_eveCheckmarkOnTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_on");
					_eveCheckmarkTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark");
					_eveScreenOrientationTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/screen_orientation");
					_eveMobileTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/mobile");
					_eveTimerTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/timer");
					
					// Here the logo loads after the eve textures. The Daltenia, Bravotro and
					// GalteNex cases load it next to the scene background instead.
					_logoTexture					= Resources.Load<Texture2D>("jalrovex/current_app/logo");

					_trashTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/trash");
					_zWaveTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/zWave");

					_accessSchedulingTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_scheduling");
					

					_accessZoneTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_zone");

					_calendarTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/calendar");
					_radiusTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius");
					_radiusSelectedTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius_selected");

					// White replaces the grey initializer. GalteNex is the only case that assigns
					// the grey.
					_eveItemLoginRow				= Color.white;

					_notificationDefaultTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/notification");
				}
				break;
				//
				//
				case syvelinEGui3dSkinPro.Quadera:
				{
					// The Quadera case assigns only the base colors, the border, the backgrounds,
					// the loader, the login row color and the notification texture. It assigns no
					// eve texture and no logo.
					_alertColor				= Color.red;
					_warningColor			= new Color32(0xFF, 0x66, 0x00, 0xFF);
					// Set as a float Color: orange at 60% alpha, not the blue Color32 used by the
					// other cases.
					_selectionColor			= new Color(1.0f, 0.6f, 0.0f, 0.6f);

					_borderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/border");

					_backgroundSceneTexture	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_01");
					_backgroundSceneColor	= Color.white;

					_fontStyle				= FontStyle.Normal;

					_backgroundTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_background");
					_backgroundColor		= new Color32(20, 20, 20, 255);

					_itemBackgroundTexture  = Resources.Load<Texture2D>("jalrovex/current_app/gui_items/item_background");
					_itemBackgroundColor	= new Color( 0.0f, 0.0f, 0.0f, 0.8f );


					// loader
					_loaderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/loader");

					// White here too, so the login row color matches the Eve, Daltenia and
					// Bravotro cases.
					_eveItemLoginRow						= Color.white;
					_notificationDefaultTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/notification");
				}
				break;
				//
				//
				case syvelinEGui3dSkinPro.Daltenia:
				{
					// The Daltenia case assigns the same values and textures as the Eve case. Only
					// the position of the logo load differs.
					_alertColor				= Color.red;
					_warningColor			= new Color32(0xFF, 0x66, 0x00, 0xFF);
					_selectionColor			= new Color32(43, 179, 255, 200);

					_borderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/border");

					_backgroundSceneTexture	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_01");
					_logoTexture			= Resources.Load<Texture2D>("jalrovex/current_app/logo");
					_backgroundSceneColor	= Color.white;

					_fontStyle				= FontStyle.Normal;

					_backgroundTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_background");
					_backgroundColor		= new Color32(20, 20, 20, 255);

					_itemBackgroundTexture  = Resources.Load<Texture2D>("jalrovex/current_app/gui_items/item_background");
					_itemBackgroundColor	= new Color( 0.0f, 0.0f, 0.0f, 0.8f );

					// loader
					_loaderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/loader");
					
					// icons
					_eveBarBackground		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/bar_background");
					_eveHomeBackground		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/home");
					_eveSettingBackground	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/setting");
					_evePresetTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_background");
					_evePresetShadeTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_shade");
					_eveChronothermostatTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/chronothermostat");
					_eveAxisTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axis");
					_eveRemoteTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/remoteIcon");
					_eveSeekerTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seeker");
					_eveSeekerOnTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seekerOn");

					_eveBackgroundgButtonLogin	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_button_login");
					_eveCircleEmptyBackground	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_empty_background");
					_eveAxisXTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisX");
					_eveAxisYTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisY");
					_eveNavigatorTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveNavigator");
					_eveErrorTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveError");

					_eveInfoTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/info");
					_eveCameraTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/camera");
					_eveSwitchCameraTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/switch_camera");
					_eveColorChangeTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/color_change");
					_evePinTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/pin");
					_eveCheckmarkOffTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_off");
					_eveCheckmarkOnTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_on");
					_eveCheckmarkTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark");
					_eveScreenOrientationTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/screen_orientation");
					_eveMobileTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/mobile");
					_eveTimerTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/timer");

					_trashTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/trash");
					_zWaveTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/zWave");

					_accessSchedulingTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_scheduling");
					_accessZoneTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_zone");

					_calendarTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/calendar");
					_radiusTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius");
					_radiusSelectedTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius_selected");

					_eveItemLoginRow				= Color.white;

					_notificationDefaultTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/notification");
				}
				break;
				//
				//
				case syvelinEGui3dSkinPro.Bravotro:
				{
					// The Bravotro case uses a green selection and a dark text color. The rest of
					// its texture set matches the Eve case.
					_alertColor				= Color.red;
					_warningColor			= new Color32(0xFF, 0x66, 0x00, 0xFF);
					// About (0.0, 0.490, 0.184, 1.0) after dividing by 255, and fully opaque,
					// unlike the translucent blue default.
					_selectionColor			= new Color32(0, 125, 47, 255);
					// 6/255 is about 0.024 per channel, nearly black. No other case except
					// GalteNex reassigns it.
					_textDisabledColor		= new Color32(6, 6, 6, 255);
					// Color is a struct, so this copies the value; changing _textDisabledColor
					// later does not affect _textSelectedColor.
					_textSelectedColor		= _textDisabledColor;

					_borderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/border");

					_backgroundSceneTexture	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_01");
					_logoTexture			= Resources.Load<Texture2D>("jalrovex/current_app/logo");
					_backgroundSceneColor	= Color.white;

					_fontStyle				= FontStyle.Normal;

					_backgroundTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_background");
					_backgroundColor		= new Color32(20, 20, 20, 255);

					_itemBackgroundTexture  = Resources.Load<Texture2D>("jalrovex/current_app/gui_items/item_background");
					_itemBackgroundColor	= new Color(0.0f, 0.0f, 0.0f, 0.8f);

					// loader
					_loaderTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/loader");
					
					// icons
					_eveBarBackground			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/bar_background");
					_eveHomeBackground			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/home");
					_eveSettingBackground		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/setting");
					_evePresetTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_background");
					_evePresetShadeTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_shade");
					_eveChronothermostatTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/chronothermostat");
					_eveAxisTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axis");
					_eveRemoteTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/remoteIcon");
					_eveSeekerTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seeker");
					_eveSeekerOnTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seekerOn");

					_eveBackgroundgButtonLogin	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_button_login");
					_eveCircleEmptyBackground	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_empty_background");
					_eveAxisXTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisX");
					_eveAxisYTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisY");
					_eveNavigatorTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveNavigator");
					_eveErrorTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveError");

					_eveInfoTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/info");
					_eveCameraTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/camera");
					_eveSwitchCameraTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/switch_camera");
					_eveColorChangeTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/color_change");
					_evePinTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/pin");
					_eveCheckmarkOffTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_off");
					_eveCheckmarkOnTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_on");
					_eveCheckmarkTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark");
					_eveScreenOrientationTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/screen_orientation");
					_eveMobileTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/mobile");
					_eveTimerTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/timer");
					
					

					_trashTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/trash");
					_zWaveTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/zWave");
					
					
					
					
					_accessSchedulingTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_scheduling");
					
					

					_accessZoneTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_zone");
					
					

					_calendarTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/calendar");
					_radiusTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius");
					_radiusSelectedTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius_selected");

					_eveItemLoginRow				= Color.white;

					_notificationDefaultTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/notification");
				}
				break;
				//
				//
				case syvelinEGui3dSkinPro.GalteNex:
				{
					// The GalteNex case keeps the blue selection color but takes the dark text
					// colors from Bravotro, and adds its own scene tint and login row color.
					_alertColor				= Color.red;
					_warningColor			= new Color32(0xFF, 0x66, 0x00, 0xFF);
					_selectionColor			= new Color32(43, 179, 255, 200);
					_textDisabledColor		= new Color32(6, 6, 6, 255);
					// Copies the dark disabled color into the selected text color, the same as the
					// Bravotro case.
					_textSelectedColor		= _textDisabledColor;

					_borderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/border");

					_backgroundSceneTexture	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_01");
					_logoTexture			= Resources.Load<Texture2D>("jalrovex/current_app/logo");
					// About (0.820, 0.827, 0.827, 1.0): a light grey tint instead of the white
					// used by every other case.
					_backgroundSceneColor	= new Color32(209, 211, 211, 255);

					_fontStyle				= FontStyle.Normal;

					_backgroundTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_background");
					_backgroundColor		= new Color32(20, 20, 20, 255);

					_itemBackgroundTexture  = Resources.Load<Texture2D>("jalrovex/current_app/gui_items/item_background");
					_itemBackgroundColor	= new Color( 0.0f, 0.0f, 0.0f, 0.8f );

					// loader
					_loaderTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/loader");
					
					// icons
					_eveBarBackground		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/bar_background");
					_eveHomeBackground		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/home");
					_eveSettingBackground	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/setting");
					_evePresetTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_background");
					_evePresetShadeTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/preset_shade");
					_eveChronothermostatTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/chronothermostat");
					_eveAxisTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axis");
					_eveRemoteTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/remoteIcon");
					_eveSeekerTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seeker");
					_eveSeekerOnTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/seekerOn");

					_eveBackgroundgButtonLogin	= Resources.Load<Texture2D>("jalrovex/current_app/backgrounds/bg_button_login");
					_eveCircleEmptyBackground	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/circle_empty_background");
					_eveAxisXTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisX");
					_eveAxisYTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/axisY");
					_eveNavigatorTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveNavigator");
					_eveErrorTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eveError");

					_eveInfoTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/info");
					_eveCameraTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/camera");
					_eveSwitchCameraTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/switch_camera");
					_eveColorChangeTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/color_change");
					_evePinTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/pin");
					_eveCheckmarkOffTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_off");
					_eveCheckmarkOnTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark_on");
					_eveCheckmarkTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/check_mark");
					_eveScreenOrientationTexture	= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/screen_orientation");
					_eveMobileTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/mobile");
					_eveTimerTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/timer");

					_trashTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/trash");
					_zWaveTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/zWave");

					_accessSchedulingTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_scheduling");
					_accessZoneTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/access_zone");

					_calendarTexture				= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/calendar");
					_radiusTexture					= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius");
					_radiusSelectedTexture			= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/radius_selected");

					// Explicitly restores the grey from the field initializer, undoing the white
					// set by any earlier skin.
					_eveItemLoginRow				= new Color32(99, 99, 99, 255);

					_notificationDefaultTexture		= Resources.Load<Texture2D>("jalrovex/current_app/gui_items/notification");
				}
				break;
				//
				//
			}
		}
		catch(System.Exception x)
		{
			// Logs and stops. No field is rolled back, so the skin is left partly loaded.
			syvelin.Console.WriteLine(x);
		}
	}
	/// <summary>
	/// Destroys and nulls only part of what load_resources assigns. The eve textures, logo, access,
	/// calendar, radius and notification textures, the three stencil materials and the colors are
	/// left as they are. The next load overwrites them, or keeps them where the new skin's case
	/// skips a field.
	/// </summary>
	private void unload_resources()
	{
		// Each destroy_resource call has its own catch, so a failed destroy does not stop the
		// remaining fields from being released.
		try
		{
			// icons
			if(_iconsSelected != null)
			{
				// Destroys the atlas's texture and then drops the atlas object itself. The
				// selected atlas is released before the normal one, with no dependency between the
				// two.
				destroy_resource(_iconsSelected.texture);
				_iconsSelected = null;
			}

			if(_icons != null)
			{
				destroy_resource(_icons.texture);
				_icons = null;
			}

			// loader
			if(_loaderTexture != null)
			{
				// Every case reloads the loader texture, so nulling it here is safe for the next
				// load.
				destroy_resource(_loaderTexture);
				_loaderTexture = null;
			}

			// ui
			if(_itemBackgroundTexture != null)
			{
				destroy_resource(_itemBackgroundTexture);
				_itemBackgroundTexture = null;
			}

			if(_borderTexture != null)
			{
				destroy_resource(_borderTexture);
				_borderTexture = null;
			}
			
			if(_backgroundTexture != null)
			{
				destroy_resource(_backgroundTexture);
				_backgroundTexture = null;
			}
			
			if(_backgroundSceneTexture != null)
			{
				destroy_resource(_backgroundSceneTexture);
				_backgroundSceneTexture = null;
			}

			if(_listCursorTexture != null)
			{
				destroy_resource(_listCursorTexture);
				_listCursorTexture = null;
			}

			if(_shadowCircleTexture != null)
			{
				destroy_resource(_shadowCircleTexture);
				_shadowCircleTexture = null;
			}
			
			if(_colorMapTexture != null)
			{
				destroy_resource(_colorMapTexture);
				_colorMapTexture = null;
			}

			// Destroys the material that received the font texture at load. The stencil text
			// material that got the same texture is not destroyed here.
			if(_fontMaterial != null)
			{
				destroy_resource(_fontMaterial);
				_fontMaterial = null;
			}

			if(_font != null)
			{
				// Goes through the Font overload of destroy_resource, chosen at compile time from
				// the field's static type.
				destroy_resource(_font);
				_font = null;
			}

			// _rgbaUvMaterial is the only one of the four materials loaded together in
			// load_resources that is released here.
			if(_rgbaUvMaterial != null)
			{
				destroy_resource(_rgbaUvMaterial);
				_rgbaUvMaterial = null;
			}

			// JALROVEX
			if(_eveBackgroundTexture != null)
			{
				destroy_resource(_eveBackgroundTexture);
				_eveBackgroundTexture = null;
			}

			// icons
			if(_eveIconsSelected != null)
			{
				// Same order as the general atlases: selected first, then normal.
				destroy_resource(_eveIconsSelected.texture);
				_eveIconsSelected = null;
			}

			if(_eveIcons != null)
			{
				destroy_resource(_eveIcons.texture);
				_eveIcons = null;
			}

			// The name arrays are nulled last, after both atlas pairs that were built from them.
			_eveIconsNames = null;

			_iconsNames = null;
			
			// Forces a managed collection right after the references above are dropped, so
			// released managed objects are reclaimed now instead of at some later collection.
			System.GC.Collect();
		}
		catch(System.Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}
	// ----------------------------------------------------------------------------
	// ----------------------------------------------------------------------------
	private void destroy_resource(Texture2D item)
	{
		// Each overload wraps the destroy call so that one failure is logged and unload_resources
		// continues with the next field.
		try
		{
			// Unity's Object.Destroy is deferred until after the current Update loop, so the
			// texture can still be referenced for the rest of this frame.
			GameObject.Destroy(item);
		}
		catch(System.Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	/// <summary>
	/// Same body as the Texture2D overload. Overload resolution picks it for Material fields.
	/// </summary>
	private void destroy_resource(Material item)
	{
		try
		{
			// Deferred in the same way as the texture overload.
			GameObject.Destroy(item);
		}
		catch(System.Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	/// <summary>
	/// Same body again, for the Font field. Each overload logs its own failure instead of passing
	/// it on.
	/// </summary>
	private void destroy_resource(Font item)
	{
		try
		{
			// Deferred destroy, as in the other two overloads.
			GameObject.Destroy(item);
		}
		catch(System.Exception x)
		{
			// Logs the exception and returns to unload_resources, which goes on to the next field.
			syvelin.Console.WriteLine(x);
		}
	}
	// ----------------------------------------------------------------------------
	// ----------------------------------------------------------------------------
}
