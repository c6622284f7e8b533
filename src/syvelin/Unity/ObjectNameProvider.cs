namespace syvelin.Unity
{
    /// <summary>
    /// Object name provider.
    /// </summary>
    public class ObjectNameProvider
    {
    }
}
