/*
 * Declares the states and failure reasons the player reports; both enums use implicit numbering,
 * so a member's value is its position and UnknownError, the first reason, is the default.
 */
namespace Communicator.Emulator.VirtualBox
{
    public enum ElranexPlayerStates
    {
        PlayerStarted,
        StartPlayerFailedHyperVEnabled,
        StartPlayerFailed,
        PlayerStopped,
        StopPlayerFailed,
        LoginWindowShown,
        ApplicationStarted,
        StartApplicationFailed,
        ApplicationInstalled,
        ApplicationReinstalled,
        PlayerWindowShown,
        ShowPlayerWindowFailed,
        JsonFormatError,
        PlayStoreStarted,
        PlayStoreFailed,
        LoginWindowClosedByUser
    }

    public enum ElranexPlayerReason
    {
        UnknownError,
        HyperVEnabled,
        PowerSaverEnabled,
        BackendTemporaryProblem
    }
}
