/*
 * Admin-only user management: a paged list, details, creation, editing, password reset and
 * per-project role assignment. Passwords are stored only as Crypto.HashPassword hashes, and only
 * Create and NewPassword set them, since Edit leaves the password alone. For ListRole, the GET
 * builds one list of all projects for each of three profiles (product owner, scrum master,
 * developer) and marks where the user already holds that profile. The POST deletes every
 * permission the user has and re-adds the checked ones, followed by a single SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using AutoMapper;
using Scrum.Web.Models.DAL;
using Scrum.Web.Helpers;
using Scrum.Web.Models.UI;
using PagedList;

namespace Scrum.Web.Controllers
{
    /// <summary>
    /// The class-level attribute limits every action, GET and POST, to users in the "admin" role.
    /// </summary>
    [Authorize(Roles="admin")]
    public class UserController : Controller
    {
        private readonly IRepository _repository;
        private readonly IScrumMembershipProvider _membershipService;
        private readonly IScrumRoleProvider _authorizationService;

        public UserController(IRepository repository, IScrumMembershipProvider membershipService, IScrumRoleProvider authorizationService)
        {
            _repository = repository;
            _membershipService = membershipService;
            _authorizationService = authorizationService;
        }

        //
        // GET: /User/

        public ActionResult Index(int? page)
        {
            var users = _repository.All<User>();
            int pageNumber = page ?? 1;

            // Every user is mapped to a list model first, and that mapped sequence is then paged,
            // with a missing page defaulting to 1.
            var model = Mapper.Map<IEnumerable<UserListModel>>(users).ToPagedList(pageNumber, Config.PageSize);

            return View(model);
        }

        //
        // GET: /User/Details/5

        public ActionResult Details(int id = 0)
        {
            User user = _repository.Single<User>(id);
            if (user == null)
            {
                return HttpNotFound();
            }

            var model = Mapper.Map<UserDetailModel>(user);

            return View(model);
        }

        //
        // GET: /User/Create

        public ActionResult Create()
        {
            return View();
        }

        //
        // POST: /User/Create

        [HttpPost]
        public ActionResult Create(UserCreateModel model)
        {
            
            if (ModelState.IsValid)
            {
                // The plain password is replaced by its hash before the entity is built, and the
                // boolean IsAdmin is stored as byte 1 or 0.
                var user = new User
                {
                    Name = model.Name,
                    Password = Crypto.HashPassword(model.Password),
                    Email = model.Email,
                    IsAdmin = model.IsAdmin ? (byte)1 : (byte)0
                };

                _repository.Add(user);

                // Add only registers the user; it is written when SaveChanges runs.
                _repository.SaveChanges();

                return RedirectToAction("Index");
            }
            return View(model);
        }

        //
        // GET: /User/Edit/5
 
        public ActionResult Edit(int id = 0)
        {
            User user = _repository.Single<User>(id);
            if (user == null)
            {
                return HttpNotFound();
            }

            var model = Mapper.Map<UserEditModel>(user);
                
            return View(model);
        }

        //
        // POST: /User/Edit/5

        [HttpPost]
        public ActionResult Edit(UserEditModel model)
        {
            if (ModelState.IsValid)
            {
                // The user is reloaded by the posted id, so one deleted after the form was shown
                // gives a 404 rather than an error.
                User user = _repository.Single<User>(model.UserId);
                if (user == null)
                {
                    return HttpNotFound();
                }
                // Only name, email and the admin flag are copied, so the stored password hash
                // stays untouched here.
                user.Name = model.Name;
                user.Email = model.Email;
                user.IsAdmin = model.IsAdmin ? (byte)1 : (byte)0;
                _repository.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(model);
        }

        //
        // GET: /User/NewPassword/5
 
        public ActionResult NewPassword(int id = 0)
        {
            User user = _repository.Single<User>(id);
            if (user == null)
            {
                return HttpNotFound();
            }

            var model = Mapper.Map<UserNewPasswordModel>(user);

            return View(model);
        }

        //
        // POST: /User/NewPassword/5

        [HttpPost]
        public ActionResult NewPassword(UserNewPasswordModel model)
        {
            if (ModelState.IsValid)
            {
                User user = _repository.Single<User>(model.UserId);
                if (user == null)
                {
                    return HttpNotFound();
                }
                // The old hash is overwritten with a fresh hash of the new password.
                user.Password = Crypto.HashPassword(model.Password);
                _repository.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(model);
        }


        public ActionResult ListRole(int id = 0)
        {
            var user = _repository.Single<User>(id);
            if (user == null)
            {
                return HttpNotFound();
            }

            var projects = _repository.All<Project>();

            var model = Mapper.Map<UserRoleListModel>(user);

            // ProfileId is fixed on each entry so the posted form still tells SavePermission which
            // profile each checkbox stands for. HasAccess is true when the project has a
            // Permission with this profile for this user.
            model.Owners = projects.Select(pr => new UserRoleListModelProject
                {
                    ProjectId = pr.ProjectId,
                    ShortName = pr.ShortName,
                    Name = pr.Name,
                    HasAccess = pr.Permission.Any(per => per.ProfileId == (int)Config.Profile.ProductOwner && per.UserId == user.UserId),
                    ProfileId = (int)Config.Profile.ProductOwner
                }).ToList();

            model.ScrumMasters = projects.Select(pr => new UserRoleListModelProject
            {
                ProjectId = pr.ProjectId,
                ShortName = pr.ShortName,
                Name = pr.Name,
                HasAccess = pr.Permission.Any(per => per.ProfileId == (int)Config.Profile.ScrumMaster && per.UserId == user.UserId),
                ProfileId = (int)Config.Profile.ScrumMaster
            }).ToList();

            model.Developers = projects.Select(pr => new UserRoleListModelProject
            {
                ProjectId = pr.ProjectId,
                ShortName = pr.ShortName,
                Name = pr.Name,
                HasAccess = pr.Permission.Any(per => per.ProfileId == (int)Config.Profile.Developer && per.UserId == user.UserId),
                ProfileId = (int)Config.Profile.Developer
            }).ToList();

            return View(model);
        }

        [HttpPost]
        public ActionResult ListRole(UserRoleListModel model)
        {
            if (ModelState.IsValid)
            {
                // All of the user's existing permissions are removed before the checked ones are
                // re-added. This makes unchecked boxes revoke access and keeps re-saved rows from
                // being duplicated. UserId.Value throws if the posted UserId is null.
                _repository.DeleteAll<Permission>(perm => perm.UserId == model.UserId);

                // Save permisssion
                SavePermission(model.UserId.Value, model.Owners);
                SavePermission(model.UserId.Value, model.ScrumMasters);
                SavePermission(model.UserId.Value, model.Developers);
                _repository.SaveChanges();

                return RedirectToAction("Index");
            }

            return View(model);
        }

        /// <summary>
        /// Adds one Permission for each entry whose HasAccess is set and skips the rest. It does
        /// not save, so the caller must call SaveChanges. A null list makes the foreach throw.
        /// </summary>
        private void SavePermission(int userId, List<UserRoleListModelProject> permissions)
        {
            foreach (var perm in permissions)
            {
                if (perm.HasAccess)
                {
                    _repository.Add(new Permission
                        {
                            ProfileId = perm.ProfileId,
                            UserId = userId,
                            ProjectId = perm.ProjectId
                        });
                }
            }
        }

        /// <summary>
        /// The injected repository is disposed with the controller, whatever the value of
        /// disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _repository.Dispose();
            base.Dispose(disposing);
        }

    }
}
