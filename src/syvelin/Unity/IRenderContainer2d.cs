namespace syvelin.Unity {
    /// <summary>
    /// A container that renders 2d content.
    /// </summary>
    public interface IRenderContainer2d {
    }
}
