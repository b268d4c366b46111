/*
 * Plain entity classes for a Scrum tracker: projects hold user stories (UserHistory) and sprints,
 * stories break into tasks, and users reach projects through Permission rows that carry a Profile.
 * Each link is held twice, as an id property and as a virtual navigation property, and nothing in
 * these classes keeps the two in step. Classes on the "one" side start with empty HashSet
 * collections for their children. No class here validates its values or overrides Equals.
 */
namespace Scrum.Web.Models.DAL {
    using System;
    
    
    /// <summary>
    /// Joins one User to one Project under one Profile. Nothing here stops two rows from having the
    /// same user and project.
    /// </summary>
    public class Permission : IEntity {
        public int PermissionId { get; set; }
        public int ProjectId { get; set; }
        public int UserId { get; set; }
        public int ProfileId { get; set; }
        public virtual Profile Profile { get; set; }
        public virtual Project Project { get; set; }
        public virtual User User { get; set; }
    }
    
    public class Profile : IEntity {
        /// <summary>
        /// The set starts empty, so callers can add to it without a null check. The set compares by
        /// reference, so two Permission objects with equal ids both fit.
        /// </summary>
        public Profile() {
            this.Permission = new System.Collections.Generic.HashSet<Permission>();
        }
    
        public int ProfileId { get; set; }
        public string Name { get; set; }
        public virtual System.Collections.Generic.ICollection<Permission> Permission { get; set; }
    }
    
    public class Project : IEntity 
    {
        public Project() {
            this.Permission = new System.Collections.Generic.HashSet<Permission>();
            this.Sprint = new System.Collections.Generic.HashSet<Sprint>();
            this.UserHistory = new System.Collections.Generic.HashSet<UserHistory>();
        }
    
        public int ProjectId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Both dates may be null, and nothing in this class fills them in.
        /// </summary>
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }
        public string ShortName { get; set; }
        public virtual System.Collections.Generic.ICollection<Permission> Permission { get; set; }
        public virtual System.Collections.Generic.ICollection<Sprint> Sprint { get; set; }
        public virtual System.Collections.Generic.ICollection<UserHistory> UserHistory { get; set; }
    }

    
    public class Sprint : IEntity {
        public Sprint() {
            this.SprintBackLogUserHistory = new System.Collections.Generic.HashSet<SprintBackLogUserHistory>();
            this.WorkLog = new System.Collections.Generic.HashSet<WorkLog>();
        }
    
        /// <summary>
        /// Sprint and story keys are long while project and user keys are int, so code that copies
        /// keys between them must match these widths.
        /// </summary>
        public long SprintId { get; set; }
        public int ProjectId { get; set; }
        public System.DateTime BeginDate { get; set; }
        /// <summary>
        /// Nothing checks that BeginDate is earlier than FinnishDate.
        /// </summary>
        public System.DateTime FinnishDate { get; set; }
        public virtual Project Project { get; set; }
        public virtual System.Collections.Generic.ICollection<SprintBackLogUserHistory> SprintBackLogUserHistory { get; set; }
        public virtual System.Collections.Generic.ICollection<WorkLog> WorkLog { get; set; }
    }
    
    /// <summary>
    /// Places a story in a sprint with its own status and timestamp. The same story can sit in
    /// several sprints with a different status in each, apart from UserHistory.UserHistoryStatusId.
    /// </summary>
    public class SprintBackLogUserHistory : IEntity {
        public long SprintBackLogUserHistoryId { get; set; }
        public long SprintId { get; set; }
        public long UserHistoryId { get; set; }
        public int UserHistoryStatusId { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public virtual Sprint Sprint { get; set; }
        public virtual UserHistory UserHistory { get; set; }
        public virtual UserHistoryStatus UserHistoryStatus { get; set; }
    }
    
    public class Task : IEntity {
        public Task() {
            this.WorkLog = new System.Collections.Generic.HashSet<WorkLog>();
        }
    
        public long TaskId { get; set; }
        public long UserHistoryId { get; set; }
        public int TaskStatusId { get; set; }
        /// <summary>
        /// A null AssignedUserId means the task has no assignee, and the User navigation property
        /// is then expected to be null too.
        /// </summary>
        public Nullable<int> AssignedUserId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A task's estimate is stored on its own and is not summed into the story's Estimation.
        /// </summary>
        public decimal Estimation { get; set; }
        public virtual TaskStatus TaskStatus { get; set; }
        public virtual User User { get; set; }
        public virtual UserHistory UserHistory { get; set; }
        public virtual System.Collections.Generic.ICollection<WorkLog> WorkLog { get; set; }
    }
    
    public class TaskStatus : IEntity {
        public TaskStatus() {
            this.Task = new System.Collections.Generic.HashSet<Task>();
        }
    
        public int TaskStatusId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Sort is a plain integer order key, and nothing here keeps its values unique.
        /// </summary>
        public int Sort { get; set; }
        public virtual System.Collections.Generic.ICollection<Task> Task { get; set; }
    }

    public class User : IEntity {
        public User() {
            this.Permission = new System.Collections.Generic.HashSet<Permission>();
            this.Task = new System.Collections.Generic.HashSet<Task>();
            this.WorkLog = new System.Collections.Generic.HashSet<WorkLog>();
        }
    
        public int UserId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// IsAdmin is a byte rather than a bool, so any value from 0 to 255 can be stored here.
        /// </summary>
        public byte IsAdmin { get; set; }
        public virtual System.Collections.Generic.ICollection<Permission> Permission { get; set; }
        public virtual System.Collections.Generic.ICollection<Task> Task { get; set; }
        public virtual System.Collections.Generic.ICollection<WorkLog> WorkLog { get; set; }
    }

    public class UserHistory : IEntity {
        public UserHistory() {
            this.SprintBackLogUserHistory = new System.Collections.Generic.HashSet<SprintBackLogUserHistory>();
            this.Task = new System.Collections.Generic.HashSet<Task>();
        }
    
        public long UserHistoryId { get; set; }
        public int UserHistoryStatusId { get; set; }
        /// <summary>
        /// Priority is an unchecked int, and nothing here sets its range or which end ranks
        /// highest.
        /// </summary>
        public int Priority { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal Estimation { get; set; }
        public int ProjectId { get; set; }
        public virtual System.Collections.Generic.ICollection<SprintBackLogUserHistory> SprintBackLogUserHistory { get; set; }
        public virtual System.Collections.Generic.ICollection<Task> Task { get; set; }
        public virtual UserHistoryStatus UserHistoryStatus { get; set; }
        public virtual Project Project { get; set; }
    }
}
