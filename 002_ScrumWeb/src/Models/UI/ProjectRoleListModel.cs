using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Model de dades utilitzat per mostrar la llista de rols de persones d'un projecte.
    /// </summary>
    public class ProjectRoleListModel
    {
        /// <summary>
        /// Identificador del projecte.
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

        /// <summary>
        /// Llista de persones amb rol de propietari.
        /// </summary>
        public IEnumerable<ProjectRoleListModelUser> Owners { get; set; }

        /// <summary>
        /// Llista de persones amb rol de mestre d'scrum.
        /// </summary>
        public IEnumerable<ProjectRoleListModelUser> ScrumMasters { get; set; }

        /// <summary>
        /// Llista de persones amb rol de desenvolupador.
        /// </summary>
        public IEnumerable<ProjectRoleListModelUser> Developers { get; set; }
    }
}
