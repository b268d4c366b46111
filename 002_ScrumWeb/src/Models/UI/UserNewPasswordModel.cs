using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Conté la informació d'un usuari per actualitzar la seva contrasenya.
    /// </summary>
    public class UserNewPasswordModel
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
        [Editable(false)]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Name { get; set; }

        /// <summary>
        /// Contrasenya de l'usuari.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [DataType(DataType.Password)]
        [StringLength(100, ErrorMessage = "El número de caràcters de {0} ha de ser com a mínim de {2}.", MinimumLength = 6)]
        [Display(Name = "Contrasenya")]
        public string Password { get; set; }

        /// <summary>
        /// Confirmació de la contrasenya de l'usuari.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "Confirmar contrasenya")]
        [Compare("Password", ErrorMessage = "La  contrasenya i la contrasenya de confirmació no coincideixen.")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string ConfirmPassword { get; set; }
    }
}
