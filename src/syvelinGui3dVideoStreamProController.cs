/*
 * Shows a network JPEG or MJPEG stream inside a letterboxed image view. The selected stream object
 * queues raw frames. On each update the controller decodes one of them into a shared texture,
 * discards the rest and refreshes the wrapped image controller. Enabling creates the texture
 * before starting the stream, and disabling releases it. Start always stops any running stream
 * first, so url or format changes apply on the next Start.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using syvelin.Video;

public class syvelinGui3dVideoStreamProController : syvelinIGui3dVideoStreamProController, syvelinIGui3dBaseController {
    syvelinGui3dImageProController _image;
    float _zHeight = 0.0f;
    /// <summary>
    /// Set once a frame has been decoded after a Start; Stop resets it.
    /// </summary>
    bool _bFirstFrameDone = false;

    MjpegStream _mjpegStream;
    ImageStream _imageStream;
    Texture2D _canvas;

    string _url = string.Empty;
    string _format = string.Empty;

    //
    //
    // syvelinIGui3dVideoStreamProController
    //
    //
    public syvelinIGui3dItem item { get { return _image.item; } }
    public syvelinIGui3dMeshText text { get { return _image.text; } }
    public float zHeight { get { return _zHeight; } }
    public void Update() { update_presentation(); }
    
    public string url { get { return _url; } set { _url = value; } }
    public string format { get { return _format; } set { _format = value; } }
    
    public void Start() {
    
        // Stopping first halts the previous stream before a new source is assigned and started.
        Stop();

        if(_url == null)
            return;

        // Any format other than "jpeg" or "mjpeg" starts nothing, which leaves both streams
        // stopped.
        if(_format == "jpeg") {
    
            if(_imageStream == null) {
            
                _imageStream = new ImageStream();
                _imageStream.onErrorCallback = new ImageStream.PtrOnErrorCallback(onImageError);
            }
            // Dropping the MJPEG stream makes onUpdate, which checks it first, poll the image
            // stream instead; a later mjpeg Start builds a fresh one.
            _mjpegStream = null;
            _imageStream.source = _url;
            _imageStream.Start(AddressFamily.InterNetwork);
        }
        else if(_format == "mjpeg") {
    
            if(_mjpegStream == null) {
            
                _mjpegStream = new MjpegStream();
                _mjpegStream.onErrorCallback = new MjpegStream.PtrOnErrorCallback(onMjpegError);
            }
            _mjpegStream.source = _url;
            _mjpegStream.Start(AddressFamily.InterNetwork);
        }
    }
    public void Stop() {

        _bFirstFrameDone = false;

        if(_mjpegStream != null) {
            _mjpegStream.Stop();
        }
    
        if(_imageStream != null) {
            _imageStream.Stop();
        }
    }
    
    //
    //
    // syvelinIGui3dBaseController
    //
    //
    public void onAwake(MonoBehaviour behaviour) {
        _image = new syvelinGui3dImageProController();
        _image.onAwake(behaviour);
        _image.letterBox = true;
        _image.backgroundColor = Color.black;
        _zHeight = _image.zHeight;
    }
	public void onStart() {
	}
    public void onUpdate() {
		
        if(_mjpegStream != null) {
            
            byte[] frame = _mjpegStream.DequeueFrame();
            if(frame != null) {
            
                // LoadImage replaces the placeholder texture's contents and dimensions with the
                // decoded frame, so the canvas takes on each frame's size.
                _canvas.LoadImage(frame);
                update_presentation();
	            frame = null;
                
                if(_bFirstFrameDone == false)
                    _bFirstFrameDone = true;
            }

            // remove all frames, because we only need the last frame
            _mjpegStream.DeleteAllFrames();

        }
        else if(_imageStream != null) {
            
            byte[] frame = _imageStream.DequeueFrame();
            if(frame != null) {
            
                _canvas.LoadImage(frame);
                update_presentation();
	            frame = null;
                
                if(_bFirstFrameDone == false)
                    _bFirstFrameDone = true;
            }

            // remove all frames, because we only need the last frame
            _imageStream.DeleteAllFrames();

        }

    }
    public void onDestroy() {

        Stop();

        destroy_resource();

        _image.onDestroy();
        _image = null;
    }

    public void onEnable() {
        create_resource();
        Start();
    }
    public void onDisable() {
        destroy_resource();
        Stop();
    }

    //
    //
    // Callback methods
    //
    //
    void onMjpegError(IMjpegStream sender, object info) {

    }
    void onImageError(IImageStream sender, object info) {

    }


    //
    // Internal Methods
    //
    void create_resource() {

        // A 0x0 texture is only a placeholder that the first decoded frame resizes. The image
        // controller keeps this reference, so it shows every later frame without reassignment.
        _canvas = new Texture2D(0, 0, TextureFormat.RGB24, false);
        _image.image = _canvas;
    }
    void destroy_resource() {
        
        // Detaching the texture before destroying it keeps the image controller from holding a
        // destroyed object.
        _image.image = null;

        UnityEngine.Object.Destroy(_canvas);
        
        if(_mjpegStream != null) {
            _mjpegStream.DeleteAllFrames();
        }
    }

    void update_presentation() {

        _image.Update();
    }
}
