using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Conté la informació d'un element en el llistat d'usuaris.
    /// </summary>
    public class UserListModel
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

        /// <summary>
        /// Indica si és administrador.
        /// </summary>
        [Display(Name = "Administrador")]
        public bool IsAdmin { get; set; }
    }
}
