/*
 * Describes a GUI icon: normal and selected textures, each with a size, offset and tint, plus a
 * label, switch state, repeat time and edit mode. Init fills those fields in one call. The static
 * properties build ready-made models from the shared skin, creating a new IconModel on every read,
 * and OptionIcons assembles the edit-group set according to msUtility flags. defaultIcon builds a
 * scene-graph Icon instead of an IconModel, and barGraphColors exposes a shared static color
 * array.
 */
using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;
using UnityEngine;
using static syvelin.Unity.Gui.System;

public class IconModel
{
    // general variables
    private Vector3 _size;
    /// <summary>
    /// _size, _position and _mapSize have no initializer and stay zero vectors until set through
    /// their properties; neither Init touches them.
    /// </summary>
    private Vector3 _position;
    private Vector3 _mapSize;
    
    private Texture2D _icon;
    private Texture2D _iconSelected;

    private bool _isSwitch = false;
    private bool _switchValue = false;

    private string _srcID = string.Empty;

    /// <summary>
    /// Size defaults to one and offset to zero; the skin.icons-based factories below put the x,y of
    /// an entry into the size and its z,w into the offset.
    /// </summary>
    private Vector3 _iconTextureSize = Vector3.one;
    private Vector3 _iconTextureOffset = Vector3.zero;
    /// <summary>
    /// Default tint is transparent black with every channel 0; each factory below passes its own
    /// colors.
    /// </summary>
    private Color32 _iconTextureColor = new Color32(0, 0, 0, 0);

    private Vector3 _iconSelectedTextureSize = Vector3.one;
    private Vector3 _iconSelectedTextureOffset = Vector3.zero;
    private Color32 _iconSelectedTextureColor = new Color32(0, 0, 0, 0);

    private EEditMode _editMode = EEditMode.Normal;
    /// <summary>
    /// -1 is the value when no repeat time is given, both here and in Init's optional parameter.
    /// </summary>
    private float _repeattime = -1;

    private string _text = string.Empty;
    // general variables


    // constructor
    public IconModel()
    {
        
    }


    #region get set model

    public string srcID
    {
        get { return _srcID; }
        set { _srcID = value; }
    }

    public Vector3 size
    {
        get { return _size; }
        set { _size = value; }
    }


    public Vector3 position
    {
        get { return _position; }
        set { _position = value; }
    }

    public Vector3 mapSize
    {
        get { return _mapSize; }
        set { _mapSize = value; }
    }


    public Texture2D Icon
    {
        get
        {
            return _icon;
        }
        set
        {
            _icon = value;
        }
    }

    public Vector3 IconTextureSize
    {
        get
        {
            return _iconTextureSize; 
        }
        set
        {
            _iconTextureSize = value;
        }
    }

    public Vector3 IconTextureOffset
    {
        get
        {
            return _iconTextureOffset;
        }
        set
        {
            _iconTextureOffset = value;
        }
    }

    public Color32 IconTextureColor
    {
        get
        {
            return _iconTextureColor;
        }
        set
        {
            _iconTextureColor = value;
        }
    }

    public Texture2D IconSelected
    {
        get
        {
            return _iconSelected;
        }
        set
        {
            _iconSelected = value;
        }
    }

    public Vector3 IconSelectedTextureSize
    {
        get
        {
            return _iconSelectedTextureSize; 
        }
        set
        {
            _iconSelectedTextureSize = value;
        }
    }

    public Vector3 IconSelectedTextureOffset
    {
        get
        {
            return _iconSelectedTextureOffset;
        }
        set
        {
            _iconSelectedTextureOffset = value;
        }
    }

    public Color32 IconSelectedTextureColor
    {
        get
        {
            return _iconSelectedTextureColor;
        }
        set
        {
            _iconSelectedTextureColor = value;
        }
    }

    public EEditMode editMode {
        get { return _editMode; } 
        set { _editMode = value; }
    }


    public float repeattime
    {
        get { return _repeattime; }
        set { _repeattime = value; }
    }

    public string text
    {
        get
        {
            return _text;
        }

        set
        {
            _text = value;
        }
    }

    public bool isSwitch
    {
        get
        {
            return _isSwitch;
        }

        set
        {
            _isSwitch = value;
        }
    }

    public bool switchValue
    {
        get
        {
            return _switchValue;
        }

        set
        {
            _switchValue = value;
        }
    }

    #endregion get set model


    #region init Icon Methods

    /// <summary>
    /// Sets every texture, label, switch, repeat-time and edit-mode field; size, position and
    /// mapSize are left as they were.
    /// </summary>
    public void Init(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor, Texture2D iconSelected, Vector3 iconSelectedSize, Vector3 iconSelectedOffset, Color32 iconSelectedColor, string text, bool isSwitch = false, bool switchValue = false, float repeattime = -1,  EEditMode editMode = EEditMode.Normal) {
        _icon = icon;
        _iconTextureSize = iconSize;
        _iconTextureOffset = iconOffset;
        _iconTextureColor = iconColor;
        _text = text;

        _iconSelected = iconSelected;
        _iconSelectedTextureSize = iconSelectedSize;
        _iconSelectedTextureOffset = iconSelectedOffset;
        _iconSelectedTextureColor = iconSelectedColor;

        _isSwitch = isSwitch;
        _switchValue = switchValue;
        _repeattime = repeattime;
        _editMode = editMode;
    }

    /// <summary>
    /// Takes no text, switch or repeat parameters, so those four fields are assigned from the
    /// model's own properties and keep their current values. On a new IconModel these are an empty
    /// text, false, false and -1.
    /// </summary>
    public void Init(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor, Texture2D iconSelected, Vector3 iconSelectedSize, Vector3 iconSelectedOffset, Color32 iconSelectedColor, EEditMode editMode = EEditMode.Normal)
    {
        _icon = icon;
        _iconTextureSize = iconSize;
        _iconTextureOffset = iconOffset;
        _iconTextureColor = iconColor;
        _text = text;

        _iconSelected = iconSelected;
        _iconSelectedTextureSize = iconSelectedSize;
        _iconSelectedTextureOffset = iconSelectedOffset;
        _iconSelectedTextureColor = iconSelectedColor;

        _isSwitch = isSwitch;
        _switchValue = switchValue;
        _repeattime = repeattime;
        _editMode = editMode;
    }
    #endregion init Icon Methods



    #region tool icons

    /// <summary>
    /// Uses edit mode Timer, a null selected texture, zero selected size and offset, and
    /// skin.eveRedJalrovex as the selected color.
    /// </summary>
    public static IconModel TimerIcon {
        get {
            IconModel iconModel = new IconModel();
            iconModel.Init(skin.eveTimerTexture, Vector3.one, Vector3.zero, Color.white, null, Vector3.zero, Vector3.zero, skin.eveRedJalrovex, EEditMode.Timer);
            return iconModel;
        } 
    }

    public static IconModel AddIcon
    {
        get
        {
            IconModel iconModel = new IconModel();
            // Looked up once and reused for both states, since the normal and selected coordinates
            // are the same. Its x,y become the size and z,w the offset, with z set to 0 by the
            // two-argument Vector3 constructor.
            Vector4 texPos = skin.icons.Get("add");
            iconModel.Init(skin.icons.texture, new Vector3(texPos.x, texPos.y), new Vector3(texPos.z, texPos.w), Color.white, skin.iconsSelected.texture, new Vector3(texPos.x, texPos.y), new Vector3(texPos.z, texPos.w), Color.white, EEditMode.Normal);
            return iconModel;
        }
    }

    public static IconModel DeleteIcon
    {
        get
        {
            IconModel iconModel = new IconModel();
            // The Vector2 arguments convert implicitly to Vector3 with a z of 0, giving size
            // (1,1,0) and a zero offset; the same trash texture serves both states.
            iconModel.Init(skin.trashTexture, Vector2.one, Vector2.zero, Color.white, skin.trashTexture, Vector2.one, Vector2.zero, Color.white, EEditMode.Normal);
            return iconModel;
        }
    }

    public static IconModel NotificationDefaultIcon
    {
        get
        {
            IconModel iconModel = new IconModel();
            iconModel.Init(skin.notificationDefaultTexture, Vector2.one, Vector2.zero, Color.white, skin.notificationDefaultTexture, Vector2.one, Vector2.zero, Color.white, EEditMode.Normal);
            return iconModel;
        }
    }

    public static IconModel InfoIcon
    {
        get
        {
            IconModel iconModel = new IconModel();
            // Same layout as AddIcon, using the "about" entry and skin.icons.texture for both
            // states.
            iconModel.Init(skin.icons.texture, new Vector3(skin.icons.Get("about").x, skin.icons.Get("about").y), new Vector3(skin.icons.Get("about").z, skin.icons.Get("about").w), Color.white, skin.icons.texture, new Vector3(skin.icons.Get("about").x, skin.icons.Get("about").y), new Vector3(skin.icons.Get("about").z, skin.icons.Get("about").w), Color.white, EEditMode.Normal);
            return iconModel;
        }
    }

    public static IconModel SelectedIcon
    {
        get
        {
            IconModel iconModel = new IconModel();
            // SelectedIcon and DeselectedIcon differ only in texture: radiusSelectedTexture versus
            // radiusTexture, each used for both states.
            iconModel.Init(skin.radiusSelectedTexture, Vector2.one, Vector2.zero, Color.white, skin.radiusSelectedTexture, Vector2.one, Vector2.zero, Color.white, EEditMode.Normal);
            return iconModel;
        }
    }

    public static IconModel DeselectedIcon
    {

        get
        {
            IconModel iconModel = new IconModel();
            iconModel.Init(skin.radiusTexture, Vector2.one, Vector2.zero, Color.white, skin.radiusTexture, Vector2.one, Vector2.zero, Color.white, EEditMode.Normal);
            return iconModel;
        }
    }

    #endregion tool icons


    #region edit group icons
    /// <summary>
    /// Built anew on each read, in a fixed order: timer, Z-Wave, info, edit. Info is always added,
    /// so the list holds one to four icons; for example, isTimed and isUIEditable true with isZWave
    /// false gives timer, info, edit.
    /// </summary>
    public static List<IconModel> OptionIcons
    {
        get
        {
            List<IconModel> icons = new List<IconModel>();

            if (msUtility.isTimed)
            {
                IconModel timerIcon = new IconModel();
                // Same settings as TimerIcon, except the selected color comes from
                // skin.eveTimerModeColor.
                timerIcon.Init(skin.eveTimerTexture, Vector3.one, Vector3.zero, Color.white, null, Vector3.zero, Vector3.zero, skin.eveTimerModeColor, EEditMode.Timer);
                icons.Add(timerIcon);
            }

            if (msUtility.isZWave)
            {
                IconModel zwave = new IconModel();
                // This Init overload defaults editMode to Normal, so the mode is set right after
                // the call; the info and edit icons follow the same two-step pattern.
                zwave.Init(skin.zWaveTexture, Vector3.one, Vector3.zero, Color.white, null, Vector3.zero, Vector3.one, skin.selectionColor);
                zwave.editMode = EEditMode.Zwave;
                icons.Add(zwave);
            }



            IconModel infoIcon = new IconModel();
            Vector4 texPos1 = skin.icons.Get("about");
            infoIcon.Init(skin.icons.texture, new Vector3(texPos1.x, texPos1.y), new Vector3(texPos1.z, texPos1.w), Color.white, null, Vector3.zero, Vector3.one, skin.selectionColor);
            infoIcon.editMode = EEditMode.Info;
            icons.Add(infoIcon);

            if (msUtility.isUIEditable)
            {
                IconModel editIcon = new IconModel();
                Vector4 texPos2 = skin.icons.Get("edit");
                editIcon.Init(skin.icons.texture, new Vector3(texPos2.x, texPos2.y), new Vector3(texPos2.z, texPos2.w), Color.white, null, Vector3.zero, Vector3.one, skin.selectionColor);
                editIcon.editMode = EEditMode.EditUI;
                icons.Add(editIcon);
            }


            return icons;
        }
    }
    #endregion edit group icons


    // DEFAULT icon
    public static Icon defaultIcon
    {
        get
        {
            // Returns a new scene-graph Icon on each read, resolved through the static import of
            // syvelin.Eden.SceneGraph; ComputeTextureTransform runs only after all of its fields
            // are written.
            var defaultIcon = new syvelin.Eden.SceneGraph.Icon();

            defaultIcon.canvasSize.w = 1000;
            defaultIcon.canvasSize.h = 2000;

            defaultIcon.color.r = 255;
            defaultIcon.color.g = 255;
            defaultIcon.color.b = 255;
            defaultIcon.color.a = 255;

            defaultIcon.enableColors = false;
            defaultIcon.name = "";

            defaultIcon.position.x = -600;
            defaultIcon.position.y = -1428;

            defaultIcon.scaleFactor = 1;

            defaultIcon.size.w = 100;
            defaultIcon.size.h = 102;


            defaultIcon.srcId = "EVEIcons";

            defaultIcon.status = 0;

            syvelin.Eden.SceneGraph.Icon.ComputeTextureTransform(defaultIcon);

            return defaultIcon;
        }
    }


    /// <summary>
    /// Six entries, with green and yellow each repeated; the array is static and so shared by every
    /// caller.
    /// </summary>
    private static Color[] colors = new Color[]{
        Color.blue,
        Color.green,
        Color.green,
        Color.yellow,
        Color.yellow,
        Color.red
    };

    /// <summary>
    /// The getter returns the same array, so an element changed by one caller is seen by all; the
    /// setter replaces the array for everyone.
    /// </summary>
    public static Color[] barGraphColors { get { return colors; } set { colors = value; } }
}
