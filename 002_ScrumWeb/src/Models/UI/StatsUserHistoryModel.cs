/*
 * Per-story statistics row shown under a sprint: priority, name, description, the story's own
 * estimate, its task estimate total and its number of tasks, with ids linking back to its status
 * and project.
 */
using System.ComponentModel.DataAnnotations;


namespace Scrum.Web.Models.UI
{
    public class StatsUserHistoryModel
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
        [Display(Name = "Estimació tasques")]
        public decimal TotalTaskEstimation { get; set; }
        [Display(Name = "Número de tasques")]
        public int NumberOfTasks { get; set; }
    }
}
