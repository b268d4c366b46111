/*
 * Pairs the offered projects with a list of selected int ids, matching the type of each ProjectId.
 */
using System.Collections.Generic;
namespace Scrum.Web.Models.UI
{
    public class ProjectSelectorModel
    {
        public List<int> SelectedProjects { get; set; }
        public List<ProjectSelectorProjectModel> Projects { get; set; }
    }
}
