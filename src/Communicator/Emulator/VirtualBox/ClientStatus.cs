/*
 * Tracks the client's lifecycle as stages from NonInited through the play store, several with a
 * success and a failure value, plus LoginWindowClosedByUser and GeneralError; values are implicit,
 * so inserting a member renumbers those after it.
 */
namespace Communicator.Emulator.VirtualBox
{
    public enum ClientStatus
    {
        NonInited,
        Inited,
        PlayerStarting,
        PlayerStarted,
        /// <summary>
        /// This mirrors ElranexPlayerStates.StartPlayerFailedHyperVEnabled and keeps the HyperV cause
        /// separate.
        /// </summary>
        PlayerStartingFailedHyperVEnabled,
        PlayerStartingFailed,
        PlayerShown,
        PlayerShownFailed,
        PlayerStopped,
        PlayerStoppedFailed,
        ApplicationStarting,
        LoginWindowShown,
        ApplicationStarted,
        ApplicationStartFailed,
        PlayStoreStarting,
        PlayStoreStarted,
        PlayStoreFailed,
        LoginWindowClosedByUser,
        GeneralError
    }
}
