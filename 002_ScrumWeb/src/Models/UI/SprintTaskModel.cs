/*
 * Display model for one sprint task. It carries the status id with its readable name, the assigned
 * user's id with their name, the estimate beside the logged time, and the developers who could
 * take the task.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Scrum.Web.Models.UI
{
    public class SprintTaskModel
    {
        public long TaskId { get; set; }
        [Display(Name = "Codi història usuari")]
        public long UserHistoryId { get; set; }
        [Display(Name = "Estat")]
        public int TaskStatusId { get;set;}
        [Display(Name="Estat")]
        public string TaskStatus{get;set;}
        
        [Display(Name="Assignació")]
        public int? AssignedUserId{get;set;}
        [Display(Name="Assignat")]
        public string AssignedUserName{get;set;} 

        [Display(Name="Nom")]
        [Required(ErrorMessage="El camp {0} és obligatori.")]
        public string Name{get;set;}

        [Display(Name="Descripció")]
        [StringLength(2000)]
        [Required(ErrorMessage="El camp {0} és obligatori.")]
        public string Description{get;set;}

        [Display(Name="Estimació")]
        public decimal Estimation{get;set;}
        [Display(Name="Temps invertit")]
        public decimal TotalWorkLog{ get; set;}
        
        [Display(Name="Història d'usuari")]
        [Editable(false)]
        public string UserHistoryName{get;set;}
        public int ProjectId{get;set;}

        public List<SprintUserModel> Developers { get; set; }
    }
}
