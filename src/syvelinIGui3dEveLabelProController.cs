/// <summary>
/// Contract for a label with hide and disable flags.
/// </summary>
public interface syvelinIGui3dEveLabelProController : syvelinIGui3dBaseController
{
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
}
