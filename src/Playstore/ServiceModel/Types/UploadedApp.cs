/*
 * Holds an uploaded app build: appId, language, version code, SDK level, APK link, and lists of
 * additional and split file strings. The constructor starts both lists empty.
 */
using System.Collections.Generic;

namespace Playstore.ServiceModel.Types
{
    public class UploadedApp
    {
        public UploadedApp()
        {
            AdditionalFiles = new List<string>();
            SplitFiles = new List<string>();
        }

        public virtual string AppId { get; set; }
        public virtual string Language { get; set; }
        public virtual int VersionCode { get; set; }
        public virtual int SdkVersion { get; set; }
        public virtual string ApkUrl { get; set; }
        public virtual List<string> AdditionalFiles { get; set; }
        public virtual List<string> SplitFiles { get; set; }
    }
}
