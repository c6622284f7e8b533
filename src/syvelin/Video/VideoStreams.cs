/*
 * Matching contracts for an image stream and an MJPEG stream: connection details, error and data
 * callbacks, and frame dequeue, peek and clear.
 */
namespace syvelin.Video
{
    /// <summary>
    /// i image stream.
    /// </summary>
    public interface IImageStream
    {
        string host { get; }
        ushort port { get; }
        /// <summary>
        /// source is the only settable connection value; host, port, url, user and password are
        /// get-only.
        /// </summary>
        string source { get; set; }
        string url { get; }
        string user { get; }
        string password { get; }
        ImageStream.PtrOnErrorCallback onErrorCallback { get; set; }
        ImageStream.PtrOnDataCallback onDataCallback { get; set; }
        byte[] DequeueFrame();
        byte[] PeekFrame();
        void DeleteAllFrames();
        string Dump();
    }

    /// <summary>
    /// i mjpeg stream.
    /// </summary>
    public interface IMjpegStream
    {
        string host { get; }
        ushort port { get; }
        string source { get; set; }
        string url { get; }
        string user { get; }
        string password { get; }
        /// <summary>
        /// These delegate types belong to MjpegStream, not ImageStream, so a handler typed for one
        /// interface is not directly assignable to the other.
        /// </summary>
        MjpegStream.PtrOnErrorCallback onErrorCallback { get; set; }
        MjpegStream.PtrOnDataCallback onDataCallback { get; set; }
        byte[] DequeueFrame();
        byte[] PeekFrame();
        void DeleteAllFrames();
        string Dump();
    }
}
