/*
 * Entity Framework context tied to the ScrumEntities connection string, exposing one set per
 * table; Repository's parameterless constructor creates one.
 */
namespace Scrum.Web.Models.DAL
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    using Scrum.Web.Models.DAL;
    
    public class ScrumEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework take this entry from configuration and fail if
        /// it is absent.
        /// </summary>
        public ScrumEntities()
            : base("name=ScrumEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing stops Entity Framework from building the model by convention, so it must
            // come from connection-string metadata.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Repository reaches these same sets through Set&lt;TModel&gt;() rather than these
        /// properties.
        /// </summary>
        public DbSet<Permission> Permission { get; set; }
        public DbSet<Profile> Profile { get; set; }
        public DbSet<Project> Project { get; set; }
        public DbSet<Sprint> Sprint { get; set; }
        public DbSet<SprintBackLogUserHistory> SprintBackLogUserHistory { get; set; }
        public DbSet<Task> Task { get; set; }
        public DbSet<TaskStatus> TaskStatus { get; set; }
        public DbSet<User> User { get; set; }
        public DbSet<UserHistory> UserHistory { get; set; }
        public DbSet<UserHistoryStatus> UserHistoryStatus { get; set; }
        public DbSet<WorkLog> WorkLog { get; set; }
    }
}
