/*
 * Row model for choosing which user stories enter a sprint, pairing the story's own estimate with
 * the total estimate of its tasks.
 */
using System.ComponentModel.DataAnnotations;


namespace Scrum.Web.Models.UI
{
    public class SprintUserHistoryModel 
    {
        public long UserHistoryId { get; set; }
        public int UserHistoryStatusId { get; set; }
        [Display(Name = "Prioritat")]
        public int Priority { get; set; }
        [Display(Name = "Nom")]
        public string Name { get; set; }
        [Display(Name = "Descripció")]
        [StringLength(2000)]
        public string Description { get; set; }
        [Display(Name = "Estimació història usuari")]
        public decimal Estimation { get; set; }
        public int ProjectId { get; set; }
        [Display(Name = "Entra al esprint?")]
        public bool Selected { get; set; }
        [Display(Name = "Estimació tasques")]
        public decimal TotalTaskEstimation { get; set; }
    }
}
