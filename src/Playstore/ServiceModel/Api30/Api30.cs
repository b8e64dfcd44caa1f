/*
 * Declares two api30 GET request types: one fetches a single category by id, the other lists the
 * categories under a parent id.
 */
using Playstore.ServiceModel.Types;
using ServiceStack;
using System.Collections.Generic;

namespace Playstore.ServiceModel.Api30
{
    [Route("/api30/getCategory", "GET")]
    public class GetCategory30 : IReturn<Category>
    {
        public virtual string CategoryId { get; set; }
    }

    [Route("/api30/getSubcategories", "GET")]
    public class GetSubcategories30 : IReturn<List<Category>>
    {
        public virtual string ParentCategoryId { get; set; }
    }
}
