namespace syvelinEden.Gui
{
    /// <summary>
    /// On / off state of a component (as its value byte).
    /// </summary>
    public enum EOnOffState
    {
        Off,
        On,
    }

    /// <summary>
    /// Selection state of a component's mode (as its value byte).
    /// </summary>
    public enum ESelectableState
    {
        Unselected,
        Selected,
    }

    /// <summary>
    /// Graphic state of a thermostat's icon.
    /// </summary>
    public enum EHotColdState
    {
        Hot,
        Cold,
    }

    /// <summary>
    /// Graphic state of an increment / decrement icon.
    /// </summary>
    public enum EIncDecrement
    {
        Inc,
        Dec,
    }
}
