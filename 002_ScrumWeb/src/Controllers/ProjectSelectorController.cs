/*
 * Provides the project picker. A child action renders the projects where the current user holds
 * any permission, marking the ones the membership service reports as selected. A separate action
 * stores the chosen project ids in session under "SelectedProjects".
 */
using AutoMapper;
using Scrum.Web.Helpers;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Scrum.Web.Controllers
{
    public class ProjectSelectorController : Controller
    {
        private readonly IRepository _repository;
        private readonly IScrumMembershipProvider _membershipService;
        private readonly IScrumRoleProvider _authorizationService;

        public ProjectSelectorController(IRepository repository, IScrumMembershipProvider membershipService, IScrumRoleProvider authorizationService)
        {
            _repository = repository;
            _membershipService = membershipService;
            _authorizationService = authorizationService;
        }

        protected override void Dispose(bool disposing)
        {
            _repository.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Can be rendered only from within another view, not requested directly by URL.
        /// </summary>
        [ChildActionOnly]
        public PartialViewResult ProjectSelector()
        {
            var userId = (int) _membershipService.GetUser().ProviderUserKey;

            // A permission with any profile is enough for a project to appear.
            var projects = _repository.Query<Project>(pr => pr.Permission.Any(per => per.UserId == userId));

            var projectsvm = Mapper.Map<ProjectSelectorModel>(projects);

            projectsvm.SelectedProjects = _membershipService.GetSelectedProjects();

            return PartialView(projectsvm);
        }

        /// <summary>
        /// Returns nothing; it only updates session state.
        /// </summary>
        public void Selected(ProjectSelectorModel model)
        {
            // A null model or a null selection leaves the stored selection unchanged, while an
            // empty selection replaces it.
            if (model != null)
            {
                if (model.SelectedProjects != null)
                {
                    Session["SelectedProjects"] = model.SelectedProjects;
                }

            }
        }


    }
}
