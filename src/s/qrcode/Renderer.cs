namespace s.qrcode
{
    
    /// <summary>
    /// The Renderer interface defines a helpful rendering routine that converts a BitMatrix into
    /// an in memory image.
    /// </summary>
    public interface Renderer
    {
	}
}
