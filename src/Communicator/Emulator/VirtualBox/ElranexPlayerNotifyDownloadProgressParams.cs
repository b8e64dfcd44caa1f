/*
 * Carries an app's download counters, sent unchanged by ElranexPlayerClient.UpdateProgress.
 */
namespace Communicator.Emulator.VirtualBox
{
    public class ElranexPlayerNotifyDownloadProgressParams : ElranexPlayerParams
    {        
        public string AppId { get; set; }

        public long Total { get; set; }

        public long Progress { get; set; }
    }
}
