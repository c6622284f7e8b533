/*
 * Turns a JSON array of device descriptions into a tree of UPnPDevice nodes under one root, each
 * device carrying a list of command objects. Init parses the text with fastJSON, clears the root,
 * then for each qualifying entry builds a UPnPDevice, maps its device_type string to
 * EUPnPDeviceType and its command names to UPnPMethodBase subclasses, and adds the device as a
 * child of the root. Devices are Tree nodes through UPnPBase, while commands derive from
 * UPnPMethodBase, which is not a Tree, so they live only in each device's methods list. Every
 * class reports its kind through an eType override.
 */
using System;
using System.Collections.Generic;
using syvelin;
using fastJSON;

/// <summary>
/// The root Tree is created once and never reassigned: Init empties and refills it, so a reference
/// taken from root before a later Init call still points at the current device list.
/// </summary>
public class UPnPGraph
{
    private Tree m_root = new Tree(); public Tree root { get { return m_root; } }

    /// <summary>
    /// Nothing is parsed here; root stays a fresh Tree until Init is called.
    /// </summary>
    public UPnPGraph() { }
    /// <summary>
    /// Expects the top-level JSON value to be an array of objects, each needing name, udn,
    /// commands, ip and device_type keys; entries lacking any of them, and JSON null entries, are
    /// skipped without error. A second call rebuilds the devices from scratch rather than merging
    /// them with the earlier ones.
    /// </summary>
    public void Init( string json )
    {
        // Parsing runs before the tree is cleared, so if Parse throws, the devices from the
        // previous call stay in place. The as cast yields null when the top-level value is not an
        // array.
        List<object> devices = fastJSON.JSON.Parse( json ) as List<object>;

        m_root.RemoveAllChildren();
        // The foreach casts each element to a dictionary, so a JSON string or number in the array
        // throws InvalidCastException, whereas a JSON null passes the cast and is filtered out by
        // the null check below.
        foreach( Dictionary<string, object> obj in devices )
        {
            // Only the presence of the five keys is checked; extra keys are ignored, and values
            // are turned into strings with ToString, so a number under ip would be stored in its
            // string form.
            if( obj != null &&
                obj.ContainsKey( "name" ) &&
                obj.ContainsKey( "udn" ) &&
                obj.ContainsKey( "commands" ) &&
                obj.ContainsKey( "ip" ) &&
                obj.ContainsKey( "device_type" ) )
            {
                // Icons and model are not read from the JSON, so every device built here keeps an
                // empty icon list and a model descriptor whose name, number and webURL are empty.
                UPnPDevice device = new UPnPDevice();
                device.name = obj[ "name" ].ToString();
                device.udn = obj[ "udn" ].ToString();
                device.ip = obj[ "ip" ].ToString();

                // Matching is exact and case-sensitive, unlike the command names below: "Player"
                // gives Player, while "player" or any other text falls through to Unknown.
                switch( obj[ "device_type" ].ToString() )
                {
                    case "Player": device.deviceType = EUPnPDeviceType.Player; break;
                    case "Server": device.deviceType = EUPnPDeviceType.Server; break;
                    default: device.deviceType = EUPnPDeviceType.Unknown; break;
                }

                // commands must be a JSON array whose items are objects with a "command" key; each
                // item is cast to a dictionary just as the device entries are.
                List<object> methods = obj[ "commands" ] as List<object>;
                foreach( Dictionary<string, object> method in methods )
                {
                    // The key is indexed directly, so an item without "command" throws
                    // KeyNotFoundException and ends the whole Init call; devices added before it
                    // stay in the root, and the current one is never added.
                    string methodName = method[ "command" ].ToString();

                    // Names are lowercased before matching, so "NextTrack", "NEXTTRACK" and
                    // "nexttrack" all yield a UPnPNextTrack. Each occurrence adds a new object, so
                    // a command listed twice appears twice in methods, in list order.
                    switch( methodName.ToLower() )
                    {
                        case "play":
                            UPnPPlay methodPlay = new UPnPPlay();
                            device.methods.Add( methodPlay );
                            break;

                        case "browse":
                            UPnPBrowse methodBrowse = new UPnPBrowse();
                            device.methods.Add( methodBrowse );
                            break;

                        case "pause":
                            UPnPPause methodPause = new UPnPPause();
                            device.methods.Add( methodPause );
                            break;

                        case "stop":
                            UPnPStop methodStop = new UPnPStop();
                            device.methods.Add( methodStop );
                            break;

                        case "nexttrack":
                            UPnPNextTrack methodNextTrack = new UPnPNextTrack();
                            device.methods.Add( methodNextTrack );
                            break;

                        case "previoustrack":
                            UPnPPreviousTrack methodPreviousTrack = new UPnPPreviousTrack();
                            device.methods.Add( methodPreviousTrack );
                            break;

                        case "volume":
                            UPnPVolume methodVolume = new UPnPVolume();
                            device.methods.Add( methodVolume );
                            break;

                        case "mute":
                            UPnPMute methodMute = new UPnPMute();
                            device.methods.Add( methodMute );
                            break;

                        case "thumbsup":
                            UPnPThumbsUp methodThumbsUp = new UPnPThumbsUp();
                            device.methods.Add( methodThumbsUp );
                            break;

                        case "thumbsdown":
                            UPnPThumbsDown methodThumbsDown = new UPnPThumbsDown();
                            device.methods.Add( methodThumbsDown );
                            break;

                        case "bookmark":
                            UPnPBookmark methodBookmark = new UPnPBookmark();
                            device.methods.Add( methodBookmark );
                            break;

                        case "power":
                            UPnPPower methodPower = new UPnPPower();
                            device.methods.Add( methodPower );
                            break;

                        case "volumeup":
                            UPnPVolumeUp methodVolumeUp = new UPnPVolumeUp();
                            device.methods.Add( methodVolumeUp );
                            break;

                        case "volumedown":
                            UPnPVolumeDown methodVolumeDown = new UPnPVolumeDown();
                            device.methods.Add( methodVolumeDown );
                            break;

                        case "preset1":
                            UPnPPreset1 methodPreset1 = new UPnPPreset1();
                            device.methods.Add( methodPreset1 );
                            break;

                        case "preset2":
                            UPnPPreset2 methodPreset2 = new UPnPPreset2();
                            device.methods.Add( methodPreset2 );
                            break;

                        case "preset3":
                            UPnPPreset3 methodPreset3 = new UPnPPreset3();
                            device.methods.Add( methodPreset3 );
                            break;

                        case "preset4":
                            UPnPPreset4 methodPreset4 = new UPnPPreset4();
                            device.methods.Add( methodPreset4 );
                            break;

                        case "preset5":
                            UPnPPreset5 methodPreset5 = new UPnPPreset5();
                            device.methods.Add( methodPreset5 );
                            break;

                        case "preset6":
                            UPnPPreset6 methodPreset6 = new UPnPPreset6();
                            device.methods.Add( methodPreset6 );
                            break;

                        case "auxinput":
                            UPnPAuxInput methodAuxInput = new UPnPAuxInput();
                            device.methods.Add( methodAuxInput );
                            break;

                        case "shuffleoff":
                            UPnPShuffleOff methodShuffleOff = new UPnPShuffleOff();
                            device.methods.Add( methodShuffleOff );
                            break;

                        case "shuffleon":
                            UPnPShuffleOn methodShuffleOn = new UPnPShuffleOn();
                            device.methods.Add( methodShuffleOn );
                            break;

                        case "repeatoff":
                            UPnPRepeatOff methodRepeatOff = new UPnPRepeatOff();
                            device.methods.Add( methodRepeatOff );
                            break;

                        case "repeatone":
                            UPnPRepeatOne methodRepeatOne = new UPnPRepeatOne();
                            device.methods.Add( methodRepeatOne );
                            break;

                        case "repeatall":
                            UPnPRepeatAll methodRepeatAll = new UPnPRepeatAll();
                            device.methods.Add( methodRepeatAll );
                            break;

                        case "playpause":
                            UPnPPlayPause methodPlayPause = new UPnPPlayPause();
                            device.methods.Add( methodPlayPause );
                            break;

                        case "addfavorite":
                            UPnPAddFavorite methodAddFavorite = new UPnPAddFavorite();
                            device.methods.Add( methodAddFavorite );
                            break;

                        case "removefavorite":
                            UPnPRemoveFavorite methodRemoveFavorite = new UPnPRemoveFavorite();
                            device.methods.Add( methodRemoveFavorite );
                            break;

                        case "playmodenormal":
                            UPnPPlayModeNormal methodPlayModeNormal = new UPnPPlayModeNormal();
                            device.methods.Add( methodPlayModeNormal );
                            break;

                        case "playmoderepeatall":
                            UPnPPlayModeRepeatAll methodPlayModeRepeatAll = new UPnPPlayModeRepeatAll();
                            device.methods.Add( methodPlayModeRepeatAll );
                            break;

                        case "playmoderepeatone":
                            UPnPPlayModeRepeatOne methodPlayModeRepeatOne = new UPnPPlayModeRepeatOne();
                            device.methods.Add( methodPlayModeRepeatOne );
                            break;

                        case "playmodeshufflenorepeat":
                            UPnPPlayModeShuffleNoRepeat methodPlayModeShuffleNoRepeat = new UPnPPlayModeShuffleNoRepeat();
                            device.methods.Add( methodPlayModeShuffleNoRepeat );
                            break;

                        case "playmodeshuffle":
                            UPnPPlayModeShuffle methodPlayModeShuffle = new UPnPPlayModeShuffle();
                            device.methods.Add( methodPlayModeShuffle );
                            break;

                        case "playmodeshufflerepeatone":
                            UPnPPlayModeShuffleRepeatOne methodPlayModeShuffleRepeatOne = new UPnPPlayModeShuffleRepeatOne();
                            device.methods.Add( methodPlayModeShuffleRepeatOne );
                            break;

                        case "playurl":
                            UPnPPlayUrl methodPlayUrl = new UPnPPlayUrl();
                            device.methods.Add( methodPlayUrl );
                            break;

                        // Unrecognised command names are dropped silently; the device is still
                        // added with whatever commands matched, possibly none.
                        default: break;
                    }
                }

                // The device joins the tree only after its whole command list has been read, so
                // this loop never leaves a partly filled device in the root.
                m_root.AddChild( device );
            }
        }
    }

    /// <summary>
    /// The first three members tag the base classes; each later member is returned by the command
    /// class of the same name. Values follow declaration order (Base 0, Device 1, MethodBase 2), so
    /// inserting a member shifts the numeric value of every member after it.
    /// </summary>
    public enum EUPnPType
    {
        Base,
        Device,
        MethodBase,
        Browse,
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
        ShuffleOn,
        ShuffleOff,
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
        PlayUrl,
    }

    /// <summary>
    /// Server is the zero value, so an enum field left at its default would read as Server;
    /// UPnPDevice therefore sets Unknown explicitly in its field initialiser.
    /// </summary>
    public enum EUPnPDeviceType
    {
        Server,
        Player,
        Unknown,
    }

    /// <summary>
    /// Base of the node kinds placed in the Tree; eType lets code walking the tree tell a device
    /// from other nodes without a type test. Init is an empty hook, and UPnPGraph.Init does not
    /// call it.
    /// </summary>
    public class UPnPBase : Tree
    {
        public UPnPBase() { }
        public virtual EUPnPType eType { get { return EUPnPType.Base; } }

        public virtual void Init() { }
    }

    /// <summary>
    /// Every collection and string starts non-null (empty lists, empty strings, an empty model
    /// descriptor), so a freshly built device can be read without null checks unless a setter later
    /// assigns null.
    /// </summary>
    public class UPnPDevice : UPnPBase
    {
        private List<UPnPIconModel> _icons = new List<UPnPIconModel>();
        private UPnPDeviceModelDescriptor _model = new UPnPDeviceModelDescriptor( string.Empty, string.Empty, string.Empty );
        private EUPnPDeviceType _device_type = EUPnPDeviceType.Unknown;
        private List<UPnPMethodBase> _methods = new List<UPnPMethodBase>();

        private string _name = string.Empty;
        private string _ip = string.Empty;
        private string _udn = string.Empty;

        public UPnPDevice() { }

        public override EUPnPType eType { get { return EUPnPType.Device; } }
        public List<UPnPIconModel> icons { get { return _icons; } set { _icons = value; } }
        public UPnPDeviceModelDescriptor model { get { return _model; } set { _model = value; } }
        public EUPnPDeviceType deviceType { get { return _device_type; } set { _device_type = value; } }
        /// <summary>
        /// The setter swaps the list object itself; code still holding the previous list will not
        /// see entries added to the new one.
        /// </summary>
        public List<UPnPMethodBase> methods { get { return _methods; } set { _methods = value; } }

        public string name { get { return _name; } set { _name = value; } }
        public string ip { get { return _ip; } set { _ip = value; } }
        public string udn { get { return _udn; } set { _udn = value; } }

        /// <summary>
        /// Only forwards to UPnPBase.Init, which does nothing.
        /// </summary>
        public override void Init() { base.Init(); }
    }

    /// <summary>
    /// Base for command objects; it does not derive from Tree, so commands are kept in
    /// UPnPDevice.methods rather than as tree children. The command classes carry no data of their
    /// own, only the eType that identifies them.
    /// </summary>
    public class UPnPMethodBase
    {
        public UPnPMethodBase() { }
        public virtual EUPnPType eType { get { return EUPnPType.MethodBase; } }

        public virtual void Init() { }
    }

    /// <summary>
    /// Created for the "browse" command name; like every command class below, it differs from the
    /// others only in the EUPnPType value its eType returns, and its Init just calls the empty base
    /// Init.
    /// </summary>
    public class UPnPBrowse : UPnPMethodBase
    {
        public UPnPBrowse() { }
        public override EUPnPType eType { get { return EUPnPType.Browse; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPlay : UPnPMethodBase
    {
        public UPnPPlay() { }
        public override EUPnPType eType { get { return EUPnPType.Play; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPause : UPnPMethodBase
    {
        public UPnPPause() { }
        public override EUPnPType eType { get { return EUPnPType.Pause; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPStop : UPnPMethodBase
    {
        public UPnPStop() { }
        public override EUPnPType eType { get { return EUPnPType.Stop; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPNextTrack : UPnPMethodBase
    {
        public UPnPNextTrack() { }
        public override EUPnPType eType { get { return EUPnPType.NextTrack; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPreviousTrack : UPnPMethodBase
    {
        public UPnPPreviousTrack() { }
        public override EUPnPType eType { get { return EUPnPType.PreviousTrack; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPVolume : UPnPMethodBase
    {
        public UPnPVolume() { }
        public override EUPnPType eType { get { return EUPnPType.Volume; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPMute : UPnPMethodBase
    {
        public UPnPMute() { }
        public override EUPnPType eType { get { return EUPnPType.Mute; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPThumbsUp : UPnPMethodBase
    {
        public UPnPThumbsUp() { }
        public override EUPnPType eType { get { return EUPnPType.ThumbsUp; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPThumbsDown : UPnPMethodBase
    {
        public UPnPThumbsDown() { }
        public override EUPnPType eType { get { return EUPnPType.ThumbsDown; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPBookmark : UPnPMethodBase
    {
        public UPnPBookmark() { }
        public override EUPnPType eType { get { return EUPnPType.Bookmark; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPower : UPnPMethodBase
    {
        public UPnPPower() { }
        public override EUPnPType eType { get { return EUPnPType.Power; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPVolumeUp : UPnPMethodBase
    {
        public UPnPVolumeUp() { }
        public override EUPnPType eType { get { return EUPnPType.VolumeUp; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPVolumeDown : UPnPMethodBase
    {
        public UPnPVolumeDown() { }
        public override EUPnPType eType { get { return EUPnPType.VolumeDown; } }

        public override void Init() { base.Init(); }
    }

    /// <summary>
    /// The six preset classes map one-to-one from "preset1" through "preset6" to Preset1 through
    /// Preset6 in EUPnPType.
    /// </summary>
    public class UPnPPreset1 : UPnPMethodBase
    {
        public UPnPPreset1() { }
        public override EUPnPType eType { get { return EUPnPType.Preset1; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPreset2 : UPnPMethodBase
    {
        public UPnPPreset2() { }
        public override EUPnPType eType { get { return EUPnPType.Preset2; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPreset3 : UPnPMethodBase
    {
        public UPnPPreset3() { }
        public override EUPnPType eType { get { return EUPnPType.Preset3; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPreset4 : UPnPMethodBase
    {
        public UPnPPreset4() { }
        public override EUPnPType eType { get { return EUPnPType.Preset4; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPreset5 : UPnPMethodBase
    {
        public UPnPPreset5() { }
        public override EUPnPType eType { get { return EUPnPType.Preset5; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPreset6 : UPnPMethodBase
    {
        public UPnPPreset6() { }
        public override EUPnPType eType { get { return EUPnPType.Preset6; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPAuxInput : UPnPMethodBase
    {
        public UPnPAuxInput() { }
        public override EUPnPType eType { get { return EUPnPType.AuxInput; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPShuffleOn : UPnPMethodBase
    {
        public UPnPShuffleOn() { }
        public override EUPnPType eType { get { return EUPnPType.ShuffleOn; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPShuffleOff : UPnPMethodBase
    {
        public UPnPShuffleOff() { }
        public override EUPnPType eType { get { return EUPnPType.ShuffleOff; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPRepeatOff : UPnPMethodBase
    {
        public UPnPRepeatOff() { }
        public override EUPnPType eType { get { return EUPnPType.RepeatOff; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPRepeatOne : UPnPMethodBase
    {
        public UPnPRepeatOne() { }
        public override EUPnPType eType { get { return EUPnPType.RepeatOne; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPRepeatAll : UPnPMethodBase
    {
        public UPnPRepeatAll() { }
        public override EUPnPType eType { get { return EUPnPType.RepeatAll; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPlayPause : UPnPMethodBase
    {
        public UPnPPlayPause() { }
        public override EUPnPType eType { get { return EUPnPType.PlayPause; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPAddFavorite : UPnPMethodBase
    {
        public UPnPAddFavorite() { }
        public override EUPnPType eType { get { return EUPnPType.AddFavorite; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPRemoveFavorite : UPnPMethodBase
    {
        public UPnPRemoveFavorite() { }
        public override EUPnPType eType { get { return EUPnPType.RemoveFavorite; } }

        public override void Init() { base.Init(); }
    }

    /// <summary>
    /// The PlayMode classes are separate from the Shuffle and Repeat classes above:
    /// "playmoderepeatall" yields UPnPPlayModeRepeatAll while "repeatall" yields UPnPRepeatAll,
    /// each with its own EUPnPType member.
    /// </summary>
    public class UPnPPlayModeNormal : UPnPMethodBase
    {
        public UPnPPlayModeNormal() { }
        public override EUPnPType eType { get { return EUPnPType.PlayModeNormal; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPlayModeRepeatAll : UPnPMethodBase
    {
        public UPnPPlayModeRepeatAll() { }
        public override EUPnPType eType { get { return EUPnPType.PlayModeRepeatAll; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPlayModeRepeatOne : UPnPMethodBase
    {
        public UPnPPlayModeRepeatOne() { }
        public override EUPnPType eType { get { return EUPnPType.PlayModeRepeatOne; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPlayModeShuffleNoRepeat : UPnPMethodBase
    {
        public UPnPPlayModeShuffleNoRepeat() { }
        public override EUPnPType eType { get { return EUPnPType.PlayModeShuffleNoRepeat; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPlayModeShuffle : UPnPMethodBase
    {
        public UPnPPlayModeShuffle() { }
        public override EUPnPType eType { get { return EUPnPType.PlayModeShuffle; } }

        public override void Init() { base.Init(); }
    }

    public class UPnPPlayModeShuffleRepeatOne : UPnPMethodBase
    {
        public UPnPPlayModeShuffleRepeatOne() { }
        public override EUPnPType eType { get { return EUPnPType.PlayModeShuffleRepeatOne; } }

        public override void Init() { base.Init(); }
    }

    /// <summary>
    /// Mapped from "playurl"; it holds no URL or other argument, only its eType.
    /// </summary>
    public class UPnPPlayUrl : UPnPMethodBase
    {
        public UPnPPlayUrl() { }
        public override EUPnPType eType { get { return EUPnPType.PlayUrl; } }

        public override void Init() { base.Init(); }
    }
}
