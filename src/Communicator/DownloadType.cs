/*
 * Names the kinds of downloaded item, app and store JSON and icons, APK, Obb and split files, each
 * with a readable Description label.
 */
using System.ComponentModel;

namespace Communicator
{
    public enum DownloadType
    {
        [Description("Application JSON")]
        ApplicationJson,
        [Description("Application Icon")]
        ApplicationIcon,
        [Description("Playstore JSON")]
        PlaystoreJson,
        [Description("Playstore Icon")]
        PlaystoreIcon,
        [Description("APK")]
        Apk,
        [Description("Obb")]
        Obb,
        [Description("Split File")]
        SplitFile
    }
}
