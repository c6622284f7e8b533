/// <summary>
/// Contract for a component pairing a replaceable icon button with a fixed button and one click
/// callback that passes the sender.
/// </summary>
public delegate void syvelinGui3dEveCustomButtonProEvent(syvelinIGui3dEveCustomButtonProController sender);

public interface syvelinIGui3dEveCustomButtonProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveCustomButtonProEvent onClickedComponent { get; set; }

    syvelinIGui3dButtonProController icon { get; set; }
    syvelinIGui3dButtonProController button { get; }
}
