using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Conté la informació bàsica d'un usuari.
    /// </summary>
    public class UserDetailModel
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
        [Editable(false)]
        public string Name { get; set; }

        /// <summary>
        /// Correu electrònic de l'usuari.
        /// </summary>
        [Display(Name = "Correu electrònic")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        public string Email { get; set; }

        /// <summary>
        /// Indica si és administrador.
        /// </summary>
        [Display(Name = "Administrador")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        public bool IsAdmin { get; set; }
    }
}
