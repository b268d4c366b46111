using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Model de dades per mostrar el detall d'un projecte.
    /// </summary>
    public class ProjectDetailModel
    {
        /// <summary>
        /// Identificador del projecte que s'està mostrant.
        /// </summary>
        [Editable(false)]
        [Display(Name = "Id")]
        public int? ProjectId { get; set; }

        /// <summary>
        /// Nom curt del projecte.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        [Display(Name = "Nom curt")]
        public string ShortName { get; set; }

        /// <summary>
        /// Nom del projecte.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        [Display(Name = "Nom")]
        public string Name { get; set; }
    }
}
