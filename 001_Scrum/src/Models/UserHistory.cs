namespace Scrum.Models
{
    using System.Collections.Generic;
    
    public partial class UserHistory
    {
        public UserHistory()
        {
            // Collections start empty so a new story can take sprint links and tasks before saving
            // without null checks.
            this.SprintBackLogUserHistory = new HashSet<SprintBackLogUserHistory>();
            this.Task = new HashSet<Task>();
        }
    
        public long UserHistoryId { get; set; }
        public int UserHistoryStatusId { get; set; }
        public int ProductBackLogId { get; set; }
        public int Priority { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal Estimation { get; set; }
    
        /// <summary>
        /// Virtual navigation properties let Entity Framework load related rows on first access.
        /// </summary>
        public virtual ProductBackLog ProductBackLog { get; set; }
        public virtual ICollection<SprintBackLogUserHistory> SprintBackLogUserHistory { get; set; }
        public virtual ICollection<Task> Task { get; set; }
        public virtual UserHistoryStatus UserHistoryStatus { get; set; }
    }
}
