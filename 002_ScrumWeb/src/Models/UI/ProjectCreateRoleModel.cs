using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Scrum.Web.Models.UI
{
    /// <summary>
    /// Model de dades per a la pàgina de creació d'un nou rol d'una persona amb relació a un projecte.
    /// </summary>
    public class ProjectCreateRoleModel
    {
        /// <summary>
        /// Identificador del projecte.
        /// </summary>
        [Display(Name = "Identificador del projecte")]
        [Editable(false)]
        public int ProjectId { get; set; }

        /// <summary>
        /// Nom curt del projecte.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        [Display(Name = "Nom curt del projecte")]
        public string ProjectShortName { get; set; }

        /// <summary>
        /// Nom del projecte.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        [Display(Name = "Nom del projecte")]
        public string ProjectName { get; set; }

        /// <summary>
        /// Identificador del perfil.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Identificador del perfil")]
        [Editable(false)]
        public int ProfileId { get; set; }

        /// <summary>
        /// Nom del perfil.
        /// </summary>
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Editable(false)]
        [Display(Name = "Nom del perfil")]
        public string ProfileName { get; set; }

        /// <summary>
        /// LListat d'usuaris.
        /// </summary>
        public IEnumerable<ProjectRoleListModelUser> Users { get; set; }

        /// <summary>
        /// Identificador de l'usuari que s'ha seleccionat en el llistat.
        /// </summary>
        [Required(ErrorMessage = "El camp Usuari és obligatori")]
        [Display(Name = "Usuari")]
        public int SelectedUserId { get; set; }
    }
}
