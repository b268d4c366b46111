/*
 * Describes one project offered for selection by its id, short name and name, with display labels
 * only.
 */
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProjectSelectorProjectModel
    {
        [Display(Name = "Identificador")]
        public int ProjectId { get; set; }
        [Display(Name = "Nom curt")]
        public string ShortName { get; set; }
        [Display(Name = "Nom")]
        public string Name { get; set; }
    }
}
