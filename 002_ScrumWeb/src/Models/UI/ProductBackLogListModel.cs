/*
 * Groups a project's id and names with its backlog user stories, for listing them together; each
 * story row is a ProductBackLogUserHistoryModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Scrum.Web.Models.UI
{
    public class ProductBackLogListModel
    {
        [Display(Name = "Identificador")]
        public int ProjectId { get; set; }
        [Display(Name = "Nom curt")]
        public string ShortName { get; set; }
        [Display(Name = "Nom")]
        public string Name { get; set; }
        [Display(Name = "Nom")]
        public IEnumerable<ProductBackLogUserHistoryModel> UserHistories { get; set; }
    }
}
