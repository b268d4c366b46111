/*
 * View model for a project's sprint page: project identity, the current sprint's id and dates,
 * flags deciding which sprint and task actions are offered, and the sprint's tasks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Scrum.Web.Models.UI
{
    public class SprintListModel
    {
        [Display(Name = "Identificador")]
        public int ProjectId { get; set; }
        [Display(Name = "Nom curt")]
        public string ShortName { get; set; }
        [Display(Name = "Nom")]
        public string Name { get; set; }
        public long SprintId { get; set; }
        public bool CanCreateSprint { get; set; }
        public bool CanFinnishSprint { get; set; }
        public bool CanAssignOrFinnishTask { get; set; }
        /// <summary>
        /// Both dates are nullable, so the model can be built without sprint dates.
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? FinnishDate { get; set; }
        [Display(Name = "Tasques")]
        public IEnumerable<SprintTaskModel> Tasks { get; set; }
    }
}
