namespace Communicator.Emulator.VirtualBox
{
    public class ElranexPlayerNotifyDownloadStatusParams : ElranexPlayerParams
    {
        public string AppId { get; set; }

        /// <summary>
        /// ElranexPlayerClient only ever sends "FINISHED".
        /// </summary>
        public string Status { get; set; }

        public string Message { get; set; }
    }
}
