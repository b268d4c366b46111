/*
 * Holds a user's id and required name, both marked non-editable, for showing a user within a
 * sprint.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class SprintUserModel
    {
        [Editable(false)]
        [Display(Name = "Id")]
        public int? UserId { get; set; }
        [Display(Name = "Nom")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        public string Name { get; set; }
    }
}
