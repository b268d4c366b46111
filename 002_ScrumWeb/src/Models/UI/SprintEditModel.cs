/*
 * Shows a user story within a sprint, with the story's own fields marked non-editable and its task
 * rows in Tasks. The Required attributes still run during validation, because Editable(false) only
 * marks the fields as read-only in the metadata.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class SprintEditModel
    {
        public long UserHistoryId { get; set; }
        /// <summary>
        /// Required on this int, and on Priority and Estimation, is met by any bound value, since a
        /// non-nullable number is never null.
        /// </summary>
        [Editable(false)]
        [Display(Name = "Estat")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public int UserHistoryStatusId { get; set; }
        [Editable(false)]
        [Display(Name = "Prioritat")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public int Priority { get; set; }
        [Display(Name = "Nom")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        public string Name { get; set; }
        [StringLength(2000)]
        [Display(Name = "Descripció")]
        [Editable(false)]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Description { get; set; }
        [Display(Name = "Estimació")]
        [Editable(false)]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public decimal Estimation { get; set; }
        public int ProjectId { get; set; }
        [Display(Name = "Nom projecte")]
        [Editable(false)]
        public string ProjectName { get; set; }
        [Editable(false)]
        [Display(Name = "Estat")]
        public string UserHistoryStatusDescription { get; set; }
        /// <summary>
        /// Holds the story's task rows; no attribute checks it, so it may be null.
        /// </summary>
        public List<SprintTaskModel> Tasks { get; set; }
    }
}
