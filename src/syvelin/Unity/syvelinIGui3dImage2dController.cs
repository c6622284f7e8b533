namespace syvelin.Unity {
    /// <summary>
    /// syvelin gui3d image 2d controller: the image shown by a syvelinGui3dImage2dController.
    /// </summary>
    public interface syvelinIGui3dImage2dController {
        void Destroy();
    }
}
