/*
 * Admin pages for projects: list, create, edit and delete projects, and manage the permissions
 * that pair a user with a profile on a project. Each action loads or changes entities through the
 * shared repository, maps them to UI models with AutoMapper and either renders a view or
 * redirects. Every change is written by a SaveChanges call after the edits, so edits made before
 * it are not persisted until then. A child action also builds the project selector for the
 * signed-in user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Scrum.Web.Models.DAL;
using Profile = Scrum.Web.Models.DAL.Profile;
using AutoMapper;
using PagedList;
using Scrum.Web.Models.UI;
using Scrum.Web.Helpers;

namespace Scrum.Web.Controllers
{
    /// <summary>
    /// The admin role is required for every action here, including the child action.
    /// </summary>
    [Authorize(Roles = "admin")]
    public class ProjectController : Controller
    {
        private readonly IRepository _repository;
        /// <summary>
        /// Used only by ProjectSelector to find the signed-in user.
        /// </summary>
        private readonly IScrumMembershipProvider _membershipService;
        private readonly IScrumRoleProvider _authorizationService;

        public ProjectController(IRepository repository, IScrumMembershipProvider membershipService,
            IScrumRoleProvider authorizationService)
        {
            _repository = repository;
            _membershipService = membershipService;
            _authorizationService = authorizationService;
        }

        //
        // GET: /Project/

        public ActionResult Index(int? page)
        {
            var projects = _repository.All<Project>();
            // A missing page number means the first page, because ToPagedList counts pages from 1.
            int pageIndex = page ?? 1;
            // Every project is mapped first, then the mapped sequence is cut into pages of
            // Config.PageSize.
            return View(Mapper.Map<IEnumerable<ProjectListModel>>(projects).ToPagedList(pageIndex, Config.PageSize));
        }

        //
        // GET: /Project/Details/5

        public ActionResult Details(int id = 0)
        {
            // A missing id binds to 0; a null result returns 404.
            Project project = _repository.Single<Project>(id);
            if (project == null)
                return HttpNotFound();

            var model = Mapper.Map<ProjectDetailModel>(project);
            return View(model);
        }

        //
        // GET: /Project/Create

        public ActionResult Create()
        {
            return View();
        }

        //
        // POST: /Project/Create

        [HttpPost]
        public ActionResult Create(ProjectCreateModel model)
        {
            if (ModelState.IsValid)
            {
                Project project = new Project();
                project.ShortName = model.ShortName;
                project.Name = model.Name;
                // Uses local server time.
                project.CreatedDate = DateTime.Now;
                _repository.Add<Project>(project);
                _repository.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(model);
        }

        //
        // GET: /Project/Edit/5

        public ActionResult Edit(int id = 0)
        {
            var project = _repository.Single<Project>(id);
            if (project == null)
                return HttpNotFound();

            var model = Mapper.Map<ProjectEditModel>(project);
            return View(model);
        }

        //
        // POST: /Project/Edit/5

        [HttpPost]
        public ActionResult Edit(ProjectEditModel model)
        {
            if (ModelState.IsValid)
            {
                // The project is reloaded instead of trusting the posted model, so only Name,
                // ShortName and ModifiedDate change and CreatedDate is kept.
                var project = _repository.Single<Project>(model.ProjectId);
                if (project == null)
                    return HttpNotFound();
                project.Name = model.Name;
                project.ShortName = model.ShortName;
                project.ModifiedDate = DateTime.Now;
                // There is no Add or Update call; SaveChanges writes the edits made to the loaded
                // project.
                _repository.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(model);
        }

        //
        // GET: /Project/Delete/5

        public ActionResult Delete(int id = 0)
        {
            Project project = _repository.Single<Project>(id);
            if (project == null)
                return HttpNotFound();

            var model = Mapper.Map<ProjectDetailModel>(project);
            return View(model);
        }

        //
        // POST: /Project/Delete/5

        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            _repository.Delete<Project>(id);
            _repository.SaveChanges();
            return RedirectToAction("Index");
        }

        /// <summary>
        /// The repository lives as long as the controller and is disposed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _repository.Dispose();
            base.Dispose(disposing);
        }

        //
        //Roles

        public ActionResult ListRole(int id = 0)
        {
            Project project = _repository.Single<Project>(id);
            if (project == null)
                return HttpNotFound();

            var model = Mapper.Map<ProjectRoleListModel>(project);
            return View(model);

        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteRole(int projectId = 0, int userId = 0, int profileId = 0)
        {
            // Deletes the permission rows that match the project, user and profile together.
            _repository.Delete<Permission>(per => per.ProjectId == projectId && per.UserId == userId && per.ProfileId == profileId);
            _repository.SaveChanges();
            return RedirectToAction("ListRole", new { id = projectId });
        }

        public ActionResult CreateRole(int projectId = 0, int profileId = 0)
        {
            Project project = _repository.Single<Project>(projectId);
            Profile profile = _repository.Single<Profile>(profileId);
            // Offers only users who do not already hold this profile on this project: with users
            // A, B and C, where B has profile 2 on project 1, the list for project 1 and profile 2
            // is A and C.
            IEnumerable<User> users = _repository.All<User>().Except(_repository.Query<User>(user => user.Permission.Any(per => per.ProjectId == projectId && per.ProfileId == profileId))).AsEnumerable();
            if (project == null || profile == null)
                return HttpNotFound();

            // The mapping for this tuple builds the model from the project, the profile and the
            // candidate users.
            var model = Mapper.Map<ProjectCreateRoleModel>(Tuple.Create(project, profile, users));
            return View(model);
        }

        [HttpPost]
        public ActionResult CreateRole(ProjectCreateRoleModel model)
        {
            if (ModelState.IsValid)
            {
                var permission = new Permission();
                permission.ProjectId = model.ProjectId;
                permission.ProfileId = model.ProfileId;
                // Each successful post adds one permission row for the selected user.
                permission.UserId = model.SelectedUserId;
                _repository.Add<Permission>(permission);
                _repository.SaveChanges();
                return RedirectToAction("ListRole", new { id = model.ProjectId });
            }
            return View(model);
        }

        //
        // Child action
        [ChildActionOnly]
        public PartialViewResult ProjectSelector()
        {
            // The cast requires that the provider key is a boxed int.
            var userId = (int)_membershipService.GetUser().ProviderUserKey;
            // Includes projects where the user holds a permission under any profile.
            var projects = _repository.Query<Project>(pr => pr.Permission.Any(per => per.UserId == userId));
            var viewModel = Mapper.Map<ProjectSelectorModel>(projects);

            viewModel.SelectedProjects = new List<int> { 1, 5, 10 };

            return PartialView(viewModel);
        }
    }
}
