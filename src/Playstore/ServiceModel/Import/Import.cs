/*
 * Declares three POST request types for bulk import: a single application, a list of applications,
 * or a list of categories. Each carries an ImportStrategy, a language and an API key and secret in
 * the request itself.
 */
using System.Collections.Generic;
using Playstore.ServiceModel.Types;
using ServiceStack;

namespace Playstore.ServiceModel.Import
{
    [Route("/import/application", "POST")]
    public class ImportApplication : IReturnVoid
    {
        public virtual ApplicationDetails Application { get; set; }
        public virtual ImportStrategy ImportStrategy { get; set; }
        public virtual string Lang { get; set; }
        public virtual string ApiKey { get; set; }
        public virtual string ApiSecret { get; set; }
    }

    [Route("/import/applications", "POST")]
    public class ImportApplications : IReturnVoid
    {
        /// <summary>
        /// The list starts empty, so a request built in code can have items added without a null
        /// check. ImportCategories does the same for its list.
        /// </summary>
        public ImportApplications()
        {
            Applications = new List<ApplicationDetails>();
        }

        public virtual List<ApplicationDetails> Applications { get; set; }
        public virtual ImportStrategy ImportStrategy { get; set; }
        public virtual string Lang { get; set; }
        public virtual string ApiKey { get; set; }
        public virtual string ApiSecret { get; set; }
    }

    [Route("/import/categories", "POST")]
    public class ImportCategories : IReturnVoid
    {
        public ImportCategories()
        {
            Categories = new List<Category>();
        }

        public virtual List<Category> Categories { get; set; }
        public virtual ImportStrategy ImportStrategy { get; set; }
        public virtual string Lang { get; set; }
        public virtual string ApiKey { get; set; }
        public virtual string ApiSecret { get; set; }
    }
}
