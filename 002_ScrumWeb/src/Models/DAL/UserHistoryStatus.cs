/*
 * Status lookup entity that user stories and sprint backlog entries refer to, reached from here
 * through two navigation collections.
 */
using System;
using System.Collections.Generic;

namespace Scrum.Web.Models.DAL
{
    public class UserHistoryStatus : IEntity
    {
        public UserHistoryStatus()
        {
            // Both collections start as empty sets, so a new status can take related rows without
            // a null check.
            this.SprintBackLogUserHistory = new HashSet<SprintBackLogUserHistory>();
            this.UserHistory = new HashSet<UserHistory>();
        }

        public int UserHistoryStatusId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Sort { get; set; }
        public virtual ICollection<SprintBackLogUserHistory> SprintBackLogUserHistory { get; set; }
        public virtual ICollection<UserHistory> UserHistory { get; set; }
    }
}
