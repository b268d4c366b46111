/*
 * Holds one user story row of a backlog list, with display labels and a length limit but no
 * Required rules.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProductBackLogUserHistoryModel
    {
        public long UserHistoryId { get; set; }
        public int UserHistoryStatusId { get; set; }
        [Display(Name = "Prioritat")]
        public int Priority { get; set; }
        [Display(Name = "Nom")]
        public string Name { get; set; }
        [StringLength(2000)]
        [Display(Name = "Descripció")]
        public string Description { get; set; }
        [Display(Name = "Estimació")]
        public decimal Estimation { get; set; }
        public int ProjectId { get; set; }
        /// <summary>
        /// Per-row flag stating whether this story may be deleted.
        /// </summary>
        public bool CanDelete { get; set; }
    }
}
