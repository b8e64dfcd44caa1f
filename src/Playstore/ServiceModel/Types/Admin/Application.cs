/*
 * Holds the admin view of an application. One record has the language-neutral data: version,
 * rating, installs, APK link and size, SDK level and extra files. It holds a list of
 * localizations, each with the per-language title, icon, publisher, descriptions, size,
 * screenshots, videos and split files. The category appears both as an id and as a full Category
 * object. Each constructor creates its lists empty, so code that builds these in memory can add to
 * them at once.
 */
using System.Collections.Generic;

namespace Playstore.ServiceModel.Types.Admin
{
    public class Application
    {
        public Application()
        {
            Localizations = new List<ApplicationLocalization>();
            AdditionalFiles = new List<AdditionalFileDetails>();
        }

        public virtual long Id { get; set; }

        public virtual string AppId { get; set; }

        public virtual string CategoryId { get; set; }

        public virtual Category Category { get; set; }

        public virtual List<ApplicationLocalization> Localizations { get; set; }

        public virtual decimal Rating { get; set; }

        public virtual int VersionCode { get; set; }

        public virtual string VersionName { get; set; }

        public virtual long InstallsCount { get; set; }

        public virtual string ApkDownloadUrl { get; set; }

        public virtual long ApkDownloadSize { get; set; }
        
        public virtual int SdkVersion { get; set; }
        
        public virtual List<AdditionalFileDetails> AdditionalFiles { get; set; }
    }

    public class ApplicationLocalization
    {
        public ApplicationLocalization()
        {
            Screenshots = new List<string>();
            Videos = new List<string>();
            SplitFiles = new List<SplitFileDetails>();
        }

        public virtual long Id { get; set; }

        /// <summary>
        /// Holds a numeric id next to this localization's own Id. Nothing in this type links it to
        /// a particular Application.
        /// </summary>
        public virtual long ApplicationModelId { get; set; }

        public virtual string Language { get; set; }

        public virtual string Title { get; set; }

        public virtual string IconUrl { get; set; }

        public virtual string Publisher { get; set; }

        public virtual string PublisherId { get; set; }

        public virtual string ShortDescription { get; set; }

        public virtual string Description { get; set; }

        public virtual long Size { get; set; }

        public virtual List<string> Screenshots { get; set; }

        public virtual List<string> Videos { get; set; }
        
        public virtual List<SplitFileDetails> SplitFiles { get; set; }
    }
}
