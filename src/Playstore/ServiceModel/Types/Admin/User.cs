/*
 * Holds the admin view of a user account: id, username, names and an admin flag, with no password
 * field.
 */
namespace Playstore.ServiceModel.Types.Admin
{
    public class User
    {
        public virtual long Id { get; set; }

        public virtual string Username { get; set; }

        public virtual string FirstName { get; set; }

        public virtual string LastName { get; set; }

        public virtual bool IsAdmin { get; set; }
    }
}
