using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Conté la informació bàsica d'un usuari i els projectes als que tenen rols assignats.
    /// </summary>
    public class UserRoleListModel
    {
        /// <summary>
        /// Identificador de l'usuari.
        /// </summary>
        [Display(Name = "Id")]
        [Editable(false)]
        public int? UserId { get; set; }

        /// <summary>
        /// Nom de l'usuari.
        /// </summary>
        [Editable(false)]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Nom")]
        public string Name { get; set; }

        /// <summary>
        /// Correu electrònic de l'usuari.
        /// </summary>
        [Display(Name = "Correu electrònic")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        public string Email { get; set; }

        /// <summary>
        /// Llista de rols de propietari de projecte.
        /// </summary>
        public List<UserRoleListModelProject> Owners { get; set; }

        /// <summary>
        /// Llista de rols de mestre d'scrum de projecte.
        /// </summary>
        public List<UserRoleListModelProject> ScrumMasters { get; set; }

        /// <summary>
        /// Llista de rols de desenvolupador de projecte.
        /// </summary>
        public List<UserRoleListModelProject> Developers { get; set; }
    }
}
