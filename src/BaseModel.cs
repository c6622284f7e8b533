/// <summary>
/// Base class of the widget models
/// </summary>
public class BaseModel
{
    /// <summary>
    /// Initialization constructor
    /// </summary>
    public BaseModel()
    {
    }
}
