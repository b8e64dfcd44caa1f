/*
 * Declares the ServiceStack request types for the admin HTTP API. Each class binds one route and
 * verb, its properties carry the request fields, and the IReturn or IReturnVoid marker tells typed
 * clients what response comes back.
 */
using Playstore.ServiceModel.Types;
using Playstore.ServiceModel.Types.Admin;
using ServiceStack;
using System.Collections.Generic;

namespace Playstore.ServiceModel.Admin
{
    [Route("/admin/applications", "GET")]
    public class GetApplications : IReturn<List<Application>>
    {
    }

    [Route("/admin/application", "GET")]
    public class GetApplication : IReturn<Application>
    {
        /// <summary>
        /// Carries both a numeric Id and a string AppId. Which one the handler uses is not decided
        /// in this type.
        /// </summary>
        public virtual long Id { get; set; }

        public virtual string AppId { get; set; }
    }

    [Route("/admin/application", "DELETE")]
    public class DeleteApplication : IReturnVoid
    {
        public virtual long Id { get; set; }
    }

    /// <summary>
    /// POST and PUT on the same path both bind to this type and carry the whole Application in the
    /// body.
    /// </summary>
    [Route("/admin/application", "POST,PUT")]
    public class ManageApplication : IReturn<Application>
    {
        public virtual Application Application { get; set; }
    }

    [Route("/admin/users", "GET")]
    public class GetUsers : IReturn<List<User>>
    {
    }

    [Route("/admin/user", "GET")]
    public class GetUser : IReturn<User>
    {
        public virtual long Id { get; set; }
    }

    [Route("/admin/user", "DELETE")]
    public class DeleteUser : IReturnVoid
    {
        public virtual long Id { get; set; }
    }

    /// <summary>
    /// Uses the same route-per-verb scheme as applications: GET reads one user by Id, DELETE
    /// removes one, and POST or PUT sends a whole User.
    /// </summary>
    [Route("/admin/user", "POST,PUT")]
    public class ManageUsers : IReturn<User>
    {
        public virtual User User { get; set; }
    }

    [Route("/admin/categories", "GET")]
    public class GetCategories : IReturn<List<Category>>
    {
    }

    [Route("/admin/category", "GET")]
    public class GetCategory : IReturn<Category>
    {
        public virtual string Id { get; set; }
    }

    [Route("/admin/category", "POST,PUT")]
    public class ManageCategory : IReturn<Category>
    {
        public virtual Category Category { get; set; }
    }

    /// <summary>
    /// Carries two category ids: the one being moved and AfterCategoryId. The response is a
    /// Category.
    /// </summary>
    [Route("/admin/category/reorder", "POST")]
    public class ReorderCategory : IReturn<Category>
    {
        public virtual string Id { get; set; }

        public virtual string AfterCategoryId { get; set; }
    }

    [Route("/admin/category/toggle-active", "POST")]
    public class ToggleActiveCategory : IReturnVoid
    {
        public virtual string Id { get; set; }

        public virtual bool IsActive { get; set; }
    }

    /// <summary>
    /// Carries the username with the old and new password. The service answers with a bool.
    /// </summary>
    [Route("/admin/password", "POST")]
    public class SetPassword : IReturn<bool>
    {
        public virtual string Username { get; set; }
        public virtual string OldPassword { get; set; }
        public virtual string NewPassword { get; set; }
    }
}
