namespace syvelin.Unity {
    /// <summary>
    /// The controller of an EveScene (the Eve SDK sample scene).
    /// </summary>
    public interface IEveSceneController {
    }
}
