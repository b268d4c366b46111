/*
 * Carries an existing backlog user story through an edit form, keyed by UserHistoryId, with the
 * same rules as the create model. ProjectName and UserHistoryStatusDescription are marked
 * non-editable and sit beside the editable fields for display.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProductBackLogEditModel
    {
        /// <summary>
        /// Identifies the story being edited; it has no validation attribute, so nothing checks
        /// that a form posted it.
        /// </summary>
        public long UserHistoryId { get; set; }
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Estat")]
        public int UserHistoryStatusId { get; set; }
        [Display(Name = "Prioritat")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public int Priority { get; set; }
        [Display(Name = "Nom")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Name { get; set; }
        [StringLength(2000)]
        [Display(Name = "Descripció")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Description { get; set; }
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Estimació")]
        public decimal Estimation { get; set; }
        public int ProjectId { get; set; }
        [Editable(false)]
        [Display(Name = "Nom projecte")]
        public string ProjectName { get; set; }
        [Display(Name = "Estat")]
        [Editable(false)]
        public string UserHistoryStatusDescription { get; set; }
    }
}
