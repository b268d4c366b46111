/*
 * Top-level statistics model for a project: its id, short name and name, plus a sequence of
 * per-sprint statistics that each carry their own stories and chart.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Scrum.Web.Models.UI
{
    public class StatsListModel
    {
        [Display(Name = "Identificador")]
        public int ProjectId { get; set; }
        [Display(Name = "Nom curt")]
        public string ShortName { get; set; }
        [Display(Name = "Nom")]
        public string Name { get; set; }
        [Display(Name = "Esprints")]
        public IEnumerable<StatsSprintModel> Sprints { get; set; }
    }
}
