/*
 * Lists pin, unpin, sync and policy operations; every member but None has a Description holding a
 * slash-prefixed switch string, and None, the zero default, has no switch.
 */
using System.ComponentModel;

namespace Common.Objects
{
    public enum PinAction
    {
        None,
        [Description("/pintb")]
        PinToTaskbar,
        [Description("/unpintb")]
        UnpinFromTaskbar,
        [Description("/pinsm")]
        PinToStartMenu,
        [Description("/unpinsm")]
        UnpinFromStartMenu,
        [Description("/sync")]
        Sync,
        [Description("/pinall")]
        PinAll,
        [Description("/unpinall")]
        UnpinAll,
        [Description("/reglgp")]
        RegPolicy,
        [Description("/unreglgp")]
        UnregPolicy
    }
}
