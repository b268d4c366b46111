/*
 * Holds one project's id, short name and name for a listing, each with a display label and no
 * validation.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProjectListModel
    {
        [Display(Name = "Identificador")]
        public int ProjectId { get; set; }
        [Display(Name = "Nom curt")]
        public string ShortName { get; set; }
        [Display(Name = "Nom")]
        public string Name { get; set; }
    }
}
