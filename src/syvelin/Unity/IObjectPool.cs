namespace syvelin.Unity {
    /// <summary>
    /// I object pool.
    /// </summary>
    public interface IObjectPool {
    }
}
