/*
 * Shares one live camera feed per URL across every camera view that asks for it.
 * MediaStreamManager keeps a static URL-to-VideoStreaming map. GetTexture adds the calling
 * controller to the entry for its URL, creating the entry on first use. Its per-frame Update
 * drives each entry, removing and destroying entries that no controller still uses. VideoStreaming
 * opens an MJPEG or single-image source lazily on its first Update, loads dequeued frames into one
 * Texture2D, hands it to its controllers and clears their loader and error displays; controllers
 * leave through their onDestroyCamera event, which is how an entry's count reaches zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using static syvelin.Eden.SceneGraph;
using syvelin;
using syvelin.Video;

/// <summary>
/// This script used to manage video streaming.
/// it create and destroy Jpeg texture and Mjpeg texure 
/// For Unity Script Reference
/// 1- http://docs.unity3d.com/ScriptReference/Texture2D.html
/// 2- http://docs.unity3d.com/ScriptReference/MonoBehaviour.html
/// 
/// </summary>
public class MediaStreamManager : MonoBehaviour
{
    private DateTime initTime;
    private DateTime endTime;

    /// <summary>
    /// It is equal to AddressFamily.InterNetworkV6 if IPv6 else AddressFamily.InterNetwork if IPv4
    /// <see cref="http://msdn.microsoft.com/en-us/library/system.net.sockets.addressfamily.aspx"/>"
    /// </summary>
    public static AddressFamily AddressFamily
    {
        get { return MediaStreamManager._addressFamily; }
        set { MediaStreamManager._addressFamily = value; }
    }

    /// <summary>
    /// These statics are shared by every manager instance and by the static methods. Each
    /// VideoStreaming captures the address family when it is created, so changing it later affects
    /// only URLs not yet in the map.
    /// </summary>
    private static AddressFamily _addressFamily = AddressFamily.InterNetwork;
    private static Dictionary<string, VideoStreaming> streaming = new Dictionary<string, VideoStreaming>();

    /// <summary>
    /// it used to create a new texture according to a given arguments. 
    /// and it bind the texture to the associated plane in 3D scene
    /// </summary>
    /// <param name="url">IP Camera source url</param>
    /// <param name="eFormat">Format of streaming video (Mjpeg, Jpeg)</param>
    /// <param name="item">camera controller that shows the texture</param>
    /// <returns></returns>
    public static Texture2D GetTexture(string url, EIPCameraFormat eFormat, syvelinIGui3dEveIPCameraProController item)
    {
        if (url != string.Empty)
        {
            if (streaming == null)
            {
                streaming = new Dictionary<string, VideoStreaming>();
            }
            VideoStreaming vs;
            bool isFound = streaming.TryGetValue(url, out vs);
            if (isFound)
            {
                vs.addItem(item);
                return vs.Texture;
            }

            vs = new VideoStreaming(eFormat, url, _addressFamily);
            streaming.Add(url, vs);
            vs.addItem(item);
            return vs.Texture;
        }
        return null;
    }

    // Update is called once per frame
    // it is important to call the update function in all mjpegStream instances in this method.
    void Update()
    {
        if (streaming == null)
        {
            streaming = new Dictionary<string, VideoStreaming>();
        }
        VideoStreaming[] list = new VideoStreaming[streaming.Values.Count];
        streaming.Values.CopyTo(list, 0);
        foreach (VideoStreaming item in list)
        {
            if (item.itemsCount == 0)
            {
                streaming.Remove(item.url);
                item.Destroy();
            }
            else
            {
                item.Update();
            }
        }
    }
   
    private static bool _stopUpdate = false;
    private static bool bestFrame = false;
    /// <summary>
    /// Stops every source but keeps the entries, their textures and controllers. Hide nulls the
    /// stream objects, so the next Update of an entry that still has controllers opens a new
    /// connection and the feed resumes.
    /// </summary>
    public static void OnHideRow()
    {
        VideoStreaming[] list = new VideoStreaming[streaming.Values.Count];
        streaming.Values.CopyTo(list, 0);
        foreach (VideoStreaming item in list)
        {
            item.Hide();
        }
        _stopUpdate = false;
        bestFrame = false;
    }
    /// <summary>
    /// Full teardown: every entry is destroyed and the map emptied, so later GetTexture calls start
    /// new streams with new textures.
    /// </summary>
    public static void Clean()
    {
        _stopUpdate = false;
        bestFrame = false;
        OnDestroy();
    }
    /// <summary>
    /// Destroys from a copy of the values and then clears the map, so no destroyed entry, whose
    /// controller list is null afterwards, stays reachable from Update.
    /// </summary>
    private static void OnDestroy()
    {
        _stopUpdate = false;
        bestFrame = false;
        VideoStreaming[] list = new VideoStreaming[streaming.Values.Count];
        streaming.Values.CopyTo(list, 0);
        foreach (VideoStreaming item in list)
        {
            item.Destroy();
        }
        streaming.Clear();
    }
    public static void StopAllActiveStreaming()
    {
    }
    
    public static void RestartAllActiveStreaming()
    {
    }
}

// this class used to manage video streaming source :
// 1- each source mapped to single texture
// 2- it controlled by reference counter.
// 3- it automatically call Start and Stop function in Mjpeg and image Stream object
// 4- it automatically Create Texture when first frame comming and update it with another frames.

public class VideoStreaming
{
    private AddressFamily _addressFamily = AddressFamily.InterNetwork;
    private string _url = string.Empty;
    private EIPCameraFormat _eFormat = EIPCameraFormat.Unknown;
    private int numeberOfItems = 0;
    private MjpegStream _mjpeg = null;
    private ImageStream _imageStream = null;
    private Texture2D texture = null;
    private bool _isActive = false;

    private string
       _strAuthInfo = string.Empty,
       _strUrlNoAuth = string.Empty,
       _strHost = string.Empty,
       _strUrl = string.Empty,
       _strUser = string.Empty,
       _strPassword = string.Empty;
    private ushort _usPort = 80;
    /// <summary>
    /// Controllers currently showing this feed; its Count is the reference count the manager checks
    /// each frame.
    /// </summary>
    private List<syvelinIGui3dEveIPCameraProController> items = new List<syvelinIGui3dEveIPCameraProController>(0);

    public VideoStreaming(EIPCameraFormat eFormat, string url, AddressFamily addressFamily)
    {
        items = new List<syvelinIGui3dEveIPCameraProController>(0);
        this._url = url;
        this.EFormat = eFormat;
        this._addressFamily = addressFamily;
    }
    public int itemsCount
    {
        get
        {
            return items.Count;
        }
    }
    public bool isActive
    {
        get
        {
            return this._isActive;
        }
        set
        {
            this._isActive = value;
        }
    }
    void mjpeg_onError(IMjpegStream sender, object info)
    {
        Debug.Log("error: " + info);
    }
    void jpeg_onError(IImageStream sender, object info)
    {
        Debug.Log("error: " + info);
    }
    /// <summary>
    /// Each call appends the controller and subscribes one more handler to its onDestroyCamera. A
    /// controller added twice therefore appears twice, and one firing of its event runs both
    /// handlers, each removing one occurrence. The entry is not freed here; the manager's Update
    /// sees itemsCount at zero and destroys it on the next frame.
    /// </summary>
    public void addItem(syvelinIGui3dEveIPCameraProController item)
    {
        this.items.Add(item);
        this.numeberOfItems++;
        item.onDestroyCamera += (syvelinIGui3dEveIPCameraProController sender) =>
        {
            this.items.Remove(sender);
            numeberOfItems--;
            if (this.numeberOfItems == 0)
            {
                this.items = new List<syvelinIGui3dEveIPCameraProController>(0);
            }
        };
    }
    public Texture2D Texture
    {
        get { return this.texture; }
    }
    public MjpegStream Stream
    {
        get { return this._mjpeg; }
    }
    public EIPCameraFormat EFormat
    {
        get
        {
            return _eFormat;
        }
        set
        {
            _eFormat = value;
        }
    }
    public string url
    {
        get
        {
            return this._url;
        }
        set
        {
            this._strUrl = value;
        }
    }
    /// <summary>
    /// Opens the source on the first call, or again after Hide, using the address family captured
    /// at construction, and then takes at most one frame per call.
    /// </summary>
    public void Update()
    {
        switch (this.EFormat)
        {
            case EIPCameraFormat.Mjpeg:
                if (this._mjpeg == null)
                {
                    this._mjpeg = new MjpegStream();
                    this._mjpeg.onErrorCallback = this.mjpeg_onError;
                    this._mjpeg.source = this._url;
                    this._mjpeg.Start(_addressFamily);
                }

                byte[] buffer = this._mjpeg.DequeueFrame();
                if (buffer != null)
                {
                    // A 1x1 texture is enough because LoadImage resizes it to the decoded image.
                    // Later frames reload the same Texture2D in place, so controllers that hold it
                    // see new frames without being rebound.
                    if (this.texture == null)
                    {
                        this.texture = new Texture2D(1, 1);
                    }
                    this.texture.LoadImage(buffer);

                    // A frame must decode to more than 16 pixels each way: 640x480 passes, 16x16
                    // does not. Otherwise the reference is dropped and the next good frame creates
                    // a new texture. Controllers that already hold a texture do not get the new
                    // one, because refreshTexures binds only views without one.
                    if (this.texture.width > 16 && this.texture.height > 16)
                    {
                        this.refreshTexures();
                    }
                    else
                    {
                        this.texture = null;
                    }
                    buffer = null;
                    // In MJPEG mode leftover frames are discarded only after a frame was taken; in
                    // JPEG mode below, DeleteAllFrames runs on every call.
                    this._mjpeg.DeleteAllFrames();
                }
                break;
            case EIPCameraFormat.Jpeg:
                if (this._imageStream == null)
                {
                    this._imageStream = new ImageStream();
                    this._imageStream.onErrorCallback = this.jpeg_onError;
                    this._imageStream.source = this._url;
                    this._imageStream.Start(_addressFamily);
                }
                byte[] buffer1 = this._imageStream.DequeueFrame();
                if (buffer1 != null)
                {
                    if (this.texture == null)
                    {
                        this.texture = new Texture2D(1, 1);
                    }
                    this.texture.LoadImage(buffer1);
                    if (this.texture.width > 16 && this.texture.height > 16)
                    {
                        this.refreshTexures();
                    }
                    else
                    {
                        this.texture = null;
                    }
                    buffer1 = null;
                }
                this._imageStream.DeleteAllFrames();
                break;
        }
    }
    /// <summary>
    /// Stops both sources and destroys the texture that all controllers share. Assigning null to
    /// each controller's onDestroyCamera removes every handler on that event, not only those added
    /// here. items becomes null, so itemsCount and addItem throw afterwards; the manager takes the
    /// entry out of its map before calling this.
    /// </summary>
    public void Destroy()
    {
        if (this._mjpeg != null)
        {
            this._mjpeg.Stop();
            this._mjpeg = null;
        }
        if (this._imageStream != null)
        {
            this._imageStream.Stop();
            this._imageStream = null;
        }
        UnityEngine.Object.Destroy(this.texture);
        this.texture = null;
        foreach (syvelinIGui3dEveIPCameraProController item in items)
        {
            item.onDestroyCamera = null;
        }
        this.items.Clear();
        this.items = null;
    }
    /// <summary>
    /// Stops the sources but keeps the texture and controllers, so a later Update can restart the
    /// feed; exceptions from Stop are logged and swallowed.
    /// </summary>
    public void Hide()
    {
        try
        {
            if (this._mjpeg != null)
            {
                this._mjpeg.Stop();
                this._mjpeg = null;
            }
            if (this._imageStream != null)
            {
                this._imageStream.Stop();
                this._imageStream = null;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Hide err : " + e.Message);
        }
       
    }
    /// <summary>
    /// For controllers whose loader is still visible, binds the texture if they have none and then
    /// hides the loader; once the loader is hidden they are not touched again. Any visible load
    /// error is hidden on every good frame.
    /// </summary>
    private void refreshTexures()
    {
        foreach (syvelinIGui3dEveIPCameraProController item in items)
        {
            if (!item.loaderIsHide)
            {
                if (item.cameraTexture == null)
                {
                    item.setImage(this.texture);

                }
                item.HideLoader();
            }
            if (item.errorOnLoadCamera)
            {
                item.HideError();
            }
           
        }
    }
    private void build_http_get(string strSource)
    {
        try
        {
            this._strAuthInfo = string.Empty;
            this._strUrlNoAuth = string.Empty;
            this._strHost = string.Empty;
            this._usPort = 80;
            this._strUrl = string.Empty;
            this._strUser = string.Empty;
            this._strPassword = string.Empty;

            string strURLPart = @"http://";
            int iBeginURLPos = strSource.IndexOf(strURLPart, System.StringComparison.OrdinalIgnoreCase);

            if (iBeginURLPos == -1)
                return;

            string strHostPart = strSource.Substring(iBeginURLPos + strURLPart.Length);

            iBeginURLPos = strHostPart.IndexOf('/');

            if (iBeginURLPos == -1)
            {
                this._strUrl = "/";
                this._strHost = strHostPart;
            }
            else
            {
                this._strUrl = strHostPart.Substring(iBeginURLPos);
                this._strHost = strHostPart.Substring(0, iBeginURLPos);
            }
            int iBeginLoginPos = this._strHost.IndexOf('@');

            if (iBeginLoginPos != -1)
            {
                iBeginURLPos = this._strHost.IndexOf(':');
                this._strUser = this._strHost.Substring(0, iBeginURLPos);
                this._strPassword = this._strHost.Substring(iBeginURLPos + 1, iBeginLoginPos - iBeginURLPos - 1);
                this._strHost = this._strHost.Substring(iBeginLoginPos + 1);
            }

            iBeginURLPos = this._strHost.IndexOf(':');

            if (iBeginURLPos != -1)
            {
                if (!ushort.TryParse(this._strHost.Substring(iBeginURLPos + 1), out this._usPort))
                    this._usPort = 80;

                this._strHost = this._strHost.Substring(0, iBeginURLPos);
            }
            else
                this._usPort = 80;

            if (!string.IsNullOrEmpty(_strUser) && !string.IsNullOrEmpty(_strPassword))
            {
                this._strAuthInfo = string.Format("{0}:{1}", this._strUser, this._strPassword);
                this._strAuthInfo = Convert.ToBase64String(Globals.encoding.GetBytes(this._strAuthInfo));

                this._strUrlNoAuth = strSource.Replace(this._strUser + ":" + this._strPassword + "@", string.Empty);
            }
            else
                this._strUrlNoAuth = strSource;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }
    
}
