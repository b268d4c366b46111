/*
 * Carries one sprint task through a finishing form. Its status, assignment and time worked are
 * open to change, while name, description, estimation and story name are marked non-editable.
 * TaskId, UserHistoryId, ProjectId and SprintId locate the task and carry no validation.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class SprintFinnishTaskModel
    {
        public long TaskId { get; set; }
        public long UserHistoryId { get; set; }
        [Display(Name = "Estat")]
        public int TaskStatusId { get; set; }
        [Display(Name = "Assignació")]
        public int? AssignedUserId { get; set; }
        [Display(Name = "Assignació")]
        [Editable(false)]
        public string AssignedUserName { get; set; }
        [Display(Name = "Nom")]
        [Editable(false)]
        public string Name { get; set; }
        [Display(Name = "Descripció")]
        [Editable(false)]
        [StringLength(2000)]
        public string Description { get; set; }
        [Editable(false)]
        [Display(Name = "Estimació")]
        public decimal Estimation { get; set; }
        [Editable(false)]
        [Display(Name = "Història d'usuari")]
        public string UserHistoryName { get; set; }
        [Display(Name = "Temps invertit")]
        public decimal WorkLogItem { get; set; }
        public int ProjectId { get; set; }
        public long SprintId { get; set; }
    }
}
