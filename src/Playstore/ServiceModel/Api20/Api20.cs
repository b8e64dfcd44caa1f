/*
 * Declares the ServiceStack request types for the api20 catalog endpoints. These cover app JSON,
 * app lists by category, app details, subcategories and search, with responses wrapped in
 * PlaystoreResult.
 */
using Playstore.ServiceModel.Types;
using ServiceStack;
using System.Collections.Generic;

namespace Playstore.ServiceModel.Api20
{
    [Route("/api20/getAppJsonUrl", "GET")]
    public class GetAppJsonUrl : IReturn<string>
    {
        public virtual string AppId { get; set; }
    }

    /// <summary>
    /// Lang and AppId come from the path segments, while ImgWidth and ImgHeight come from the
    /// query. With no IReturn marker, typed clients get no declared response type.
    /// </summary>
    [Route("/api20/getAppJson/{Lang}/{AppId}", "GET")]
    public class GetAppJson
    {
        public virtual string AppId { get; set; }

        public virtual string Lang { get; set; }

        public virtual int ImgWidth { get; set; }

        public virtual int ImgHeight { get; set; }
    }

    [Route("/api20/getAppsByCategory", "GET")]
    public class GetAppsByCategory : IReturn<PlaystoreResult<ApplicationsResponse>>, ILimitedRequest
    {
        public virtual string SubcategoryId { get; set; }

        public virtual int Limit { get; set; }

        /// <summary>
        /// Nullable, so a request with no offset can be told apart from an offset of zero. The same
        /// holds in SearchApps.
        /// </summary>
        public virtual int? Offset { get; set; }

        public virtual string Lang { get; set; }
    }

    [Route("/api20/getAppDetails", "GET")]
    public class GetAppDetails : IReturn<PlaystoreResult<ApplicationDetails>>
    {
        public virtual string PackageName { get; set; }

        public virtual string Lang { get; set; }
    }

    [Route("/api20/getBulkAppDetails", "GET")]
    public class GetBulkAppDetails : IReturn<PlaystoreResult<ApplicationsResponse>>
    {
        public GetBulkAppDetails()
        {
            // Starts as an empty list, so a request built in code without package names has an
            // empty list rather than null.
            PackageNames = new List<string>();
        }

        public virtual List<string> PackageNames { get; set; }
    }

    [Route("/api20/getSubcategoriesList", "GET")]
    public class GetSubcategoriesList : IReturn<PlaystoreResult<CategoriesResponse>>
    {
        public virtual string CategoryId { get; set; }
    }

    [Route("/api20/searchApps", "GET")]
    public class SearchApps : IReturn<PlaystoreResult<ApplicationsResponse>>, ILimitedRequest
    {
        public virtual string SearchText { get; set; }

        public virtual string Lang { get; set; }

        public virtual int Limit { get; set; }

        public virtual int? Offset { get; set; }
    }
}
