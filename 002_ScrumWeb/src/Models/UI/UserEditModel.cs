using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Conté la informació d'un usuari per editar-la, amb dades bàsiques de l'usuari.
    /// </summary>
    public class UserEditModel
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
        [Display(Name = "Nom")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Name { get; set; }

        /// <summary>
        /// Correu electrònic de l'usuari.
        /// </summary>
        [Display(Name = "Correu electrònic")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Email { get; set; }

        /// <summary>
        /// Indica si és administrador.
        /// </summary>
        [Display(Name = "Administrador")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public bool IsAdmin { get; set; }
    }
}
