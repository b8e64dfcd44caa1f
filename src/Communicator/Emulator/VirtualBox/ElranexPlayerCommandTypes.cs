/*
 * Numbers the player command kinds explicitly from 0 to 7, so reordering members keeps each
 * number.
 */
namespace Communicator.Emulator.VirtualBox
{
    public enum ElranexPlayerCommandTypes
    {
        StartPlayer = 0,
        StopPlayer = 1,
        StartApplication = 2,
        StartApplicationByPackageName = 3,
        ShowPlayerWindow = 4,
        StartPlayStore = 5,
        NotifyDownloadProgress = 6,
        NotifyDownloadStatus = 7
    }
}
