/*
 * Mouse and keyboard input actions; Unknown comes first, so it is the default value 0 of the enum.
 */
using UnityEngine;

using syvelin;
using syvelin.Eden;

using static syvelin.Eden.SceneGraph;


namespace syvelin.Eden
{
    /// <summary>
    /// e device input action.
    /// </summary>
    public enum EDeviceInputAction
    {
        Unknown,

        MouseRightClick,
        MouseLeftDown,
        MouseLeftUp,
        MouseLeftClick,
        MouseLeftDoubleClick,
        MouseMove,
        MouseScroll,

        KeyboardString,
        KeyboardVirtualKey,
    }
}
