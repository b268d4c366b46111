/*
 * Serves the product backlog pages, listing, creating, editing and deleting user histories for
 * projects where the current user is Product Owner. Create, Edit and Delete load the project or
 * history through the repository, return 404 when it is missing, then call IsProductOwner against
 * the Permission rows and return 403 when it fails. Writes go through the repository followed by
 * SaveChanges, and a successful post redirects to Index. AutoMapper turns entities into the UI
 * models, and the repository is disposed together with the controller.
 */
using AutoMapper;
using PagedList;
using Scrum.Web.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;

namespace Scrum.Web.Controllers
{
    public class ProductBackLogController : Controller
    {
        private readonly IRepository _repository;
        private readonly IScrumMembershipProvider _membershipService;
        private readonly IScrumRoleProvider _authorizationService;

        public ProductBackLogController(IRepository repository, IScrumMembershipProvider membershipService, IScrumRoleProvider authorizationService)
        {
            _repository = repository;
            _membershipService = membershipService;
            _authorizationService = authorizationService;
        }

        // Get all the Projects (with their UserStories) in which the user is Product Owner
        public ActionResult Index(int? projectId, int? page)
        {
            // Creates the query
            var selectedProjects = _membershipService.GetSelectedProjectsAsProductOwner();
            // Only projects whose id appears in the membership service's Product Owner selection
            // are queried.
            var projects = _repository.Query<Project>(proj => selectedProjects.Contains(proj.ProjectId));
            // Map to Model
            var items = Mapper.Map<IEnumerable<ProductBackLogListModel>>(projects);

            // Each project's histories are paged separately, so one request can show several
            // projects at once.
            foreach (var item in items)
            {
                // Only the project named by projectId gets the requested page; every other project
                // starts at page 1. Example: projectId=5 and page=3 put project 5 on page 3 while
                // project 7 shows page 1.
                var currentPage = 1;

                if (item.ProjectId == projectId && projectId != null)
                {
                    currentPage = page ?? 1;
                }

                // With a page size of 20, page 3 holds that project's histories 41 to 60.
                item.UserHistories = item.UserHistories.ToPagedList(currentPage, Config.PageSize);
            }

            return View(items);
        }

        // GET: /ProductBackLog/Create
        public ActionResult Create(int? projectId)
        {
            Project project = _repository.Single<Project>(projectId);

            //Creates a query of UserHistoryStatus
            var userHistoriesStatus = _repository.All<UserHistoryStatus>().Where(uh => uh.UserHistoryStatusId == (int)Config.UserHistoryStatus.Pending);

            if (project == null)
            {
                return HttpNotFound();
            }

            // The user must hold the Product Owner profile on this project; any other profile gets
            // 403.
            if (!IsProductOwner(project.ProjectId))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            //Map the Tuple to the Model
            var model = Mapper.Map<ProductBackLogCreateModel>(Tuple.Create(project, userHistoriesStatus));

            return View(model);
        }

        // POST: /ProductBackLog/Create
        [HttpPost]
        public ActionResult Create(ProductBackLogCreateModel model)
        {
            if (ModelState.IsValid)
            {
                // The check runs again on post because ProjectId arrives with the posted form,
                // separate from the check made on the GET.
                if (!IsProductOwner(model.ProjectId))
                {
                    return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
                }

                // Fields are copied one by one from the model, including the status id posted with
                // the form.
                var userHistory = new UserHistory();

                //Map Model to Entity Framework DbContext entity
                userHistory.Name = model.Name;
                userHistory.Description = model.Description;
                userHistory.ProjectId = model.ProjectId;
                userHistory.UserHistoryStatusId = model.UserHistoryStatusId;
                userHistory.Priority = model.Priority;
                userHistory.Estimation = model.Estimation;

                _repository.Add<UserHistory>(userHistory);
                _repository.SaveChanges();

                return RedirectToAction("Index");
            }

            // Invalid input redisplays the form with the posted values and their validation
            // errors.
            return View(model);
        }

   
        // GET: /ProductBackLog/Edit/5
        public ActionResult Edit(long id = 0)
        {
            UserHistory userHistory = _repository.Single<UserHistory>(id);

            if (userHistory == null)
            {
                return HttpNotFound();
            }

            if (!IsProductOwner(userHistory.ProjectId))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            var model = Mapper.Map<ProductBackLogEditModel>(userHistory);

            return View(model);
        }

        // POST: /ProductBackLog/Edit/5
        [HttpPost]
        public ActionResult Edit(ProductBackLogEditModel model)
        {
            if (ModelState.IsValid)
            {
                //Get the User History to change
                UserHistory userHistory = _repository.Single<UserHistory>(model.UserHistoryId);
                
                if (userHistory == null)
                {
                    return HttpNotFound();
                }

                // The check uses the project stored on the history, not a value from the form.
                if (!IsProductOwner(userHistory.ProjectId))
                {
                    return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
                }

                //Map the changes
                userHistory.Name = model.Name;
                userHistory.Description = model.Description;
                userHistory.Priority = model.Priority;
                userHistory.Estimation = model.Estimation;

                // Only name, description, priority and estimation change; project and status keep
                // their stored values.
                _repository.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(model);
        }


        // POST: /ProductBackLog/Delete/5
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Delete(long id = 0)
        {
            // Deletion accepts only POST with an anti-forgery token; the history is loaded first
            // so that a missing id gives 404 and its project can be checked.
            UserHistory userHistory = _repository.Single<UserHistory>(id);

            if (userHistory == null)
            {
                return HttpNotFound();
            }

            if (!IsProductOwner(userHistory.ProjectId))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            // Delete is passed the id, not the loaded entity.
            _repository.Delete<UserHistory>(id);

            _repository.SaveChanges();

            return RedirectToAction("Index");
        }

        // True if the user is Product Owner of the project
        private bool IsProductOwner(int projectId)
        {
            // The current user's ProviderUserKey is unboxed to int, so it must hold an int or the
            // cast throws.
            var userId = (int)_membershipService.GetUser().ProviderUserKey;
            // True only when a Permission row links this user to this project with the
            // ProductOwner profile; ScrumMaster or Developer rows do not count.
            return _repository.All<Permission>().Any(per => per.ProjectId == projectId && per.ProfileId == (int)Config.Profile.ProductOwner && per.UserId == userId);
        }

        protected override void Dispose(bool disposing)
        {
            // The controller disposes the injected repository, so the repository lives no longer
            // than the controller.
            _repository.Dispose();
            base.Dispose(disposing);
        }
    }
}
