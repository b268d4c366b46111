using System.Data.Entity;
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Scrum.Web.Models
{
    /// <summary>
    /// Model pel canvi de contrasenya
    /// </summary>
    public class PasswordModel
    {
        /// <summary>
        /// Id de l'usuari
        /// </summary>
        [Editable(false)]
        [Display(Name = "Id")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public int UserId { get; set; }

        /// <summary>
        /// Nova contrasenya
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [StringLength(100, ErrorMessage = "El número de caracteres de {0} debe ser al menos {2}.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "Nueva contraseña")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Confirmació de la nova contrasenya
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "Confirmar la nueva contraseña")]
        [System.ComponentModel.DataAnnotations.Compare("NewPassword", ErrorMessage = "La nueva contraseña y la contraseña de confirmación no coinciden.")]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Nom de l'usuari
        /// </summary>
        [Display(Name = "Nombre de Usuario")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Model d'edició de dades personals
    /// </summary>
    public class PersonalDataEditModel
    {
        /// <summary>
        /// Id de l'usuari
        /// </summary>
        [Editable(false)]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Id")]
        public int UserId { get; set; }

        /// <summary>
        /// Nom complet de l'usuari
        /// </summary>
        [Editable(false)]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Nom")]
        public string Name { get; set; }

        /// <summary>
        /// Correu electrònic de l'usuari
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Correu electrònic")]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }

        /// <summary>
        /// Nova contrasenya de l'usuari
        /// </summary>
        [StringLength(100, ErrorMessage = "El número de caràcters de {0} ha de ser com a mínim de {2}.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "Nova contrasenya")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Confirmació de la nova contrasenya de l'usuari
        /// </summary>
        [Compare("NewPassword", ErrorMessage = "La nova contrasenya i la contrasenya de confirmació no coincideixen.")]
        [DataType(DataType.Password)]
        [Display(Name = "Confirmar la nova contrasenya")]
        public string ConfirmPassword { get; set; }
    }

    /// <summary>
    /// Model del l'accès al lloc
    /// </summary>
    public class LoginModel
    {
        /// <summary>
        /// Usuari d'accès
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Usuari")]
        public string UserName { get; set; }

        /// <summary>
        /// Contrasenya
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [DataType(DataType.Password)]
        [Display(Name = "Contrasenya")]
        public string Password { get; set; }

        /// <summary>
        /// Cert si es recorden les credencials d'accès
        /// </summary>
        [Display(Name = "Recordar credencials en aquest equip")]
        public bool RememberMe { get; set; }
    }

    /// <summary>
    /// Model del registre
    /// </summary>
    public class RegisterModel
    {
        /// <summary>
        /// Nom de l'usuari
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Usuari")]
        public string UserName { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [StringLength(100, ErrorMessage = "El número de caràcters de {0} debe ser al menos {2}.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "Contrasenya")]
        public string Password { get; set; }

        /// <summary>
        /// Confirmació de Password
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "Confirmar contrasenya")]
        [Compare("Password", ErrorMessage = "La contrasenya i la contrasenya de confirmació no coincideixen.")]
        public string ConfirmPassword { get; set; }
    }
}
