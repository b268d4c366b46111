/*
 * Carries the short name and name of a new project, both required to be non-empty.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProjectCreateModel
    {
        /// <summary>
        /// Nullable, so it can stay null while the project has no id yet.
        /// </summary>
        [Editable(false)]
        [Display(Name = "Id")]
        public int? ProjectId { get; set; }
        [Display(Name = "Nom curt")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string ShortName { get; set; }
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Nom")]
        public string Name { get; set; }
    }
}
