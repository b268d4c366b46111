using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Model de dades per a la pàgina de creació d'un usuari.
    /// </summary>
    public class UserCreateModel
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
        /// Contrasenya de l'usuari.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [DataType(DataType.Password)]
        [Display(Name = "Contrasenya")]
        [StringLength(100, ErrorMessage = "El número de caràcters de {0} ha de ser com a mínim de {2}.", MinimumLength = 6)]
        public string Password { get; set; }

        /// <summary>
        /// Confirmació de la contrasenya de l'usuari.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "Confirmar contrasenya")]
        [Compare("Password", ErrorMessage = "La  contrasenya i la contrasenya de confirmació no coincideixen.")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string ConfirmPassword { get; set; }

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
