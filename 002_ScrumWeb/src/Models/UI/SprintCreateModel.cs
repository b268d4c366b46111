/*
 * Carries the dates and chosen user stories for a new sprint of a project, with the project's name
 * shown read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class SprintCreateModel
    {
        public int ProjectId { get; set; }
        [Display(Name = "Nom projecte")]
        [Editable(false)]
        public string Name { get; set; }
        /// <summary>
        /// Nullable dates let Required reject an empty field, which a plain DateTime, defaulting to
        /// its minimum value, could not.
        /// </summary>
        [DataType(DataType.DateTime)]
        [Display(Name = "Data inici")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public DateTime? BeginDate { get; set; }
        [DataType(DataType.DateTime)]
        [Display(Name = "Data fi")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public DateTime? FinnishDate { get; set; }
        [Display(Name = "Històries d'usuari")]
        public List<SprintUserHistoryModel> UserHistories { get; set; }
    }
}
