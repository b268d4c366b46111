using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Conté la informació d'un projecte amb el que un usuari relaciona amb un rol.
    /// </summary>
    public class UserRoleListModelProject
    {
        /// <summary>
        /// Identificador del projecte.
        /// </summary>
        [Display(Name = "Identificador")]
        public int ProjectId { get; set; }

        /// <summary>
        /// Nom curt del projecte.
        /// </summary>
        [Display(Name = "Nom curt")]
        public string ShortName { get; set; }

        /// <summary>
        /// Nom del projecte.
        /// </summary>
        [Display(Name = "Nom")]
        public string Name { get; set; }

        /// <summary>
        /// Identificador del perfil (rol):
        /// </summary>
        [Display(Name = "Identificador perfil")]
        public int ProfileId { get; set; }

        /// <summary>
        /// Indica si té permís per editar el projecte.
        /// </summary>
        [Display(Name = "Permís")]
        public bool HasAccess { get; set; }
    }
}
