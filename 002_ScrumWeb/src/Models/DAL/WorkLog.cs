/*
 * Entity recording time a user spent on a task within a sprint, with navigation properties to the
 * sprint, task and user matching its three foreign keys.
 */
using System;

namespace Scrum.Web.Models.DAL
{
    public class WorkLog : IEntity
    {
        public long WorkLogId { get; set; }
        public int UserId { get; set; }
        public long TaskId { get; set; }
        public long SprintId { get; set; }
        public decimal TimeSpent { get; set; }
        public System.DateTime DateInserted { get; set; }
        public virtual Sprint Sprint { get; set; }
        public virtual Task Task { get; set; }
        public virtual User User { get; set; }
    }
}
