using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Conté la informació d'un usuari en relació a un projecte (en aquest cas per mostrar el llistat
    /// d'usuaris que tenen rols assignats al projecte).
    /// </summary>
    public class ProjectRoleListModelUser
    {
        /// <summary>
        /// Identificador de l'usuari.
        /// </summary>
        [Display(Name = "Identificador")]
        public int UserId { get; set; }

        /// <summary>
        /// Nom de l'usuari.
        /// </summary>
        [Display(Name = "Nom")]
        public string Name { get; set; }

        /// <summary>
        /// Correu electrònic de l'usuari.
        /// </summary>
        [Display(Name = "Correu electrònic")]
        public string Email { get; set; }
    }
}
