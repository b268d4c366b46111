/*
 * Form model for assigning a sprint task to a developer. The task's name, description, estimate
 * and story name are marked not editable, while the status and assigned user can change. The
 * candidates for assignment are listed in Developers.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;


namespace Scrum.Web.Models.UI
{
    public class SprintAssignTaskModel
    {
        public long TaskId { get; set; }
        public long UserHistoryId { get; set; }
        [Display(Name = "Estat")]
        public int TaskStatusId { get;set;}
        [Display(Name = "Assignació")]
        [Required(ErrorMessage="El camp {0} és obligatori.")]
        public int? AssignedUserId{get;set;}

        [Display(Name="Nom")]
        [Editable(false)]
        [Required(ErrorMessage="El camp {0} és obligatori.")]
        public string Name{get;set;}

        [Display(Name="Descripció")]
        [StringLength(2000)]
        [Required(ErrorMessage="El camp {0} és obligatori.")]
        [Editable(false)]
        public string Description{get;set;}
        [Editable(false)]
        [Display(Name = "Estimació")]
        public decimal Estimation { get; set; }
        
        [Display(Name="Història d'usuari")]
        [Editable(false)]
        public string UserHistoryName{get;set;}
        public int ProjectId{get;set;}
        public long SprintId{ get; set;}

        public List<SprintUserModel> Developers { get; set; }

    }
}
