/*
 * Carries a project's id together with its editable short name and name, both required to be
 * non-empty.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProjectEditModel
    {
        /// <summary>
        /// Nullable and marked non-editable in the metadata, so the id is shown beside the fields
        /// rather than offered for input.
        /// </summary>
        [Display(Name = "Id")]
        [Editable(false)]
        public int? ProjectId { get; set; }
        [Display(Name = "Nom curt")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string ShortName { get; set; }
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Nom")]
        public string Name { get; set; }
    }
}
