namespace Scrum.Models
{
    using System.Collections.Generic;
    
    public partial class UserHistoryStatus
    {
        public UserHistoryStatus()
        {
            // Empty sets keep both navigation collections non-null on a newly created status.
            this.SprintBackLogUserHistory = new HashSet<SprintBackLogUserHistory>();
            this.UserHistory = new HashSet<UserHistory>();
        }
    
        public int UserHistoryStatusId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Sort gives statuses an explicit order that does not depend on their Id.
        /// </summary>
        public int Sort { get; set; }
    
        public virtual ICollection<SprintBackLogUserHistory> SprintBackLogUserHistory { get; set; }
        public virtual ICollection<UserHistory> UserHistory { get; set; }
    }
}
