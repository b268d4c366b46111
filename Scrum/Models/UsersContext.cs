/*
 * Entity Framework context on the "DefaultConnection" connection string, exposing UserProfile rows
 * as UserProfiles.
 */
using System.Data.Entity;
using System.Web;

namespace Scrum.Models
{
    public class UsersContext : DbContext
    {
        public UsersContext()
            : base("DefaultConnection")
        {
        }

        public DbSet<UserProfile> UserProfiles { get; set; }
    }
}
