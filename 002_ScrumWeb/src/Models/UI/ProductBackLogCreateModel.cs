/*
 * Carries a new product backlog user story from a form and validates it with data annotations.
 * Each Required message fills {0} with the property's Display name, so an empty Name reports
 * "Nom". UserHistoryStatus supplies the status options behind the choice stored in
 * UserHistoryStatusId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProductBackLogCreateModel
    {
        [Display(Name = "Estat")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public int UserHistoryStatusId { get; set; }
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        [Display(Name = "Prioritat")]
        public int Priority { get; set; }
        [Display(Name = "Nom")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Name { get; set; }
        /// <summary>
        /// StringLength(2000) rejects text longer than 2000 characters, and Required separately
        /// rejects null or empty text.
        /// </summary>
        [Display(Name = "Descripció")]
        [StringLength(2000)]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public string Description { get; set; }
        [Display(Name = "Estimació")]
        [Required(ErrorMessage = "El camp {0} és obligatori.")]
        public decimal Estimation { get; set; }
        public int ProjectId { get; set; }
        [Display(Name = "Nom projecte")]
        [Editable(false)]
        public string ProjectName { get; set; }
        public IEnumerable<ProductBackLogUserHistoryStatusModel> UserHistoryStatus { get; set; }
    }
}
