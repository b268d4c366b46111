/*
 * Drives ProjectController and UserController actions directly, as an administrator would. The
 * tests check the models returned by the GET actions and what the POST actions leave in the
 * database. Each action call gets a fresh controller. Validate is run by hand before any POST that
 * should be refused, and Fresh reads the stored rows back. Setup goes through the SiteTest helpers
 * AddProject, Role, AddUser, AddStory and AddSprint, and the seeded admin user appears in the user
 * listings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using PagedList;
using Scrum.Web.Controllers;
using Scrum.Web.Helpers;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;
using Xunit;

namespace Scrum.Web.Tests
{
    /// <summary>Administrators' screens: projects and their roles, users and theirs.</summary>
    public class AdminTests : SiteTest
    {
        [Fact]
        public void ProjectListIsPaged()
        {
            // The loop runs Config.PageSize + 1 times. With a page size of 10 that makes 11
            // projects, P0 to P10, giving two pages where page 2 holds only the last project
            // added.
            for (var i = 0; i <= Config.PageSize; i++)
            {
                AddProject("P" + i);
            }

            var second = Model<IPagedList<ProjectListModel>>(Controller<ProjectController>().Index(2));

            Assert.Equal(2, second.PageCount);
            Assert.Equal(new[] { "P" + Config.PageSize }, second.Select(p => p.ShortName));
        }

        [Fact]
        public void ProjectDetailsOrNotFound()
        {
            var project = AddProject("P1");

            Assert.Equal("Projecte P1", Model<ProjectDetailModel>(Controller<ProjectController>().Details(project.ProjectId)).Name);
            // An id with no project, 999 here, gives HttpNotFoundResult rather than an exception
            // or an empty view.
            Assert.IsType<HttpNotFoundResult>(Controller<ProjectController>().Details(999));
        }

        [Fact]
        public void CreateProjectRefusesAnEmptyName()
        {
            var model = new ProjectCreateModel { ShortName = "P1", Name = "" };
            var refused = Controller<ProjectController>();
            // Without Validate, the direct call would see an empty ModelState and accept the blank
            // name. The refusal carries the Catalan required-field message for Nom.
            Validate(refused, model);

            Assert.IsType<ViewResult>(refused.Create(model));
            Assert.Contains("El camp Nom és obligatori.", Errors(refused));
            model.Name = "Primer";
            Assert.IsType<RedirectToRouteResult>(Controller<ProjectController>().Create(model));
            // Only the second, valid attempt left a row.
            Assert.Equal(new[] { "Primer" }, Fresh(r => r.All<Project>().Select(p => p.Name).ToList()));
        }

        [Fact]
        public void EditProject()
        {
            var project = AddProject("P1");
            var model = Model<ProjectEditModel>(Controller<ProjectController>().Edit(project.ProjectId));
            model.Name = "Nou nom";

            Controller<ProjectController>().Edit(model);

            Assert.Equal("Nou nom", Fresh(r => r.Single<Project>(project.ProjectId).Name));
        }

        [Fact]
        public void DeleteProjectAfterConfirmation()
        {
            var project = AddProject("P1", Role(Admin, Config.Profile.Developer));
            var story = AddStory(project, "història", 1, 1, 3);
            // The work log hangs off the story's task and a sprint, so the delete must reach rows
            // several links away from the project.
            Db.Add(new WorkLog { TaskId = story.Task.Single().TaskId, SprintId = AddSprint(project, story).SprintId, UserId = Admin.UserId, TimeSpent = 1, DateInserted = DateTime.Now });

            // The GET Delete only shows the confirmation model. Nothing is removed until
            // DeleteConfirmed runs.
            Assert.Equal("P1", Model<ProjectDetailModel>(Controller<ProjectController>().Delete(project.ProjectId)).ShortName);
            Controller<ProjectController>().DeleteConfirmed(project.ProjectId);

            Assert.Null(Fresh(r => r.Single<Project>(project.ProjectId)));
            // All six dependent tables must be empty afterwards. That includes admin's Developer
            // permission on P1, which is the only Permission row.
            Assert.False(Fresh(r => r.All<Permission>().Any() || r.All<UserHistory>().Any() || r.All<Task>().Any() || r.All<Sprint>().Any()
                || r.All<SprintBackLogUserHistory>().Any() || r.All<WorkLog>().Any()));
        }

        [Fact]
        public void ProjectRolesAreListedAddedAndRemoved()
        {
            var anna = AddUser("anna");
            var biel = AddUser("biel");
            var project = AddProject("P1", Role(anna, Config.Profile.Developer));

            // The candidates for a new Developer leave out anna, who already has that profile on
            // P1, but still include admin.
            var offered = Model<ProjectCreateRoleModel>(Controller<ProjectController>().CreateRole(project.ProjectId, (int)Config.Profile.Developer));
            Assert.Equal(new[] { "admin", "biel" }, offered.Users.Select(u => u.Name));
            offered.SelectedUserId = biel.UserId;
            Controller<ProjectController>().CreateRole(offered);
            var roles = Model<ProjectRoleListModel>(Controller<ProjectController>().ListRole(project.ProjectId));
            Assert.Equal(new[] { "anna", "biel" }, roles.Developers.Select(u => u.Name));
            // Owners stays empty because only Developer roles were granted.
            Assert.Empty(roles.Owners);

            Controller<ProjectController>().DeleteRole(project.ProjectId, anna.UserId, (int)Config.Profile.Developer);

            Assert.Equal(new[] { "biel" }, Model<ProjectRoleListModel>(Controller<ProjectController>().ListRole(project.ProjectId)).Developers.Select(u => u.Name));
        }

        [Fact]
        public void UserListAndDetails()
        {
            // The second argument makes anna an administrator, as details.IsAdmin confirms below.
            var anna = AddUser("anna", 1);

            var list = Model<IPagedList<UserListModel>>(Controller<UserController>().Index(null));
            var details = Model<UserDetailModel>(Controller<UserController>().Details(anna.UserId));

            // Index(null) gives the first page, listing admin before anna.
            Assert.Equal(new[] { "admin", "anna" }, list.Select(u => u.Name));
            Assert.True(details.IsAdmin);
            Assert.IsType<HttpNotFoundResult>(Controller<UserController>().Details(999));
        }

        [Fact]
        public void CreateUserNeedsALongPasswordTypedTwice()
        {
            // Each model breaks exactly one rule, either a five-character password or a differing
            // confirmation, so each refusal carries a single error.
            var shortPassword = new UserCreateModel { Name = "anna", Email = "a@b", Password = "12345", ConfirmPassword = "12345" };
            var mismatch = new UserCreateModel { Name = "anna", Email = "a@b", Password = "123456", ConfirmPassword = "654321" };
            foreach (var model in new[] { shortPassword, mismatch })
            {
                var controller = Controller<UserController>();
                Validate(controller, model);
                Assert.IsType<ViewResult>(controller.Create(model));
                Assert.Single(Errors(controller));
            }
            // After both refusals, only the seeded admin exists.
            Assert.Equal(1, Fresh(r => r.All<User>().Count()));

            mismatch.ConfirmPassword = "123456";
            // No Validate call is made here, so the empty ModelState counts as valid and the
            // action saves.
            Controller<UserController>().Create(mismatch);
            // The stored value differs from the plain password yet verifies, so the password is
            // kept hashed.
            Assert.NotEqual("123456", Fresh(r => r.Single<User>(u => u.Name == "anna").Password));
            Assert.True(new ScrumMembershipProvider().ValidateUser("anna", "123456"));
        }

        [Fact]
        public void EditUser()
        {
            var anna = AddUser("anna");
            var model = Model<UserEditModel>(Controller<UserController>().Edit(anna.UserId));
            model.Email = "anna@nou";
            model.IsAdmin = true;

            Controller<UserController>().Edit(model);

            var saved = Fresh(r => r.Single<User>(anna.UserId));
            Assert.Equal("anna@nou", saved.Email);
            // IsAdmin is a bool in the edit model but is stored as the number 1.
            Assert.Equal(1, saved.IsAdmin);
        }

        [Fact]
        public void NewPassword()
        {
            var anna = AddUser("anna");
            var model = Model<UserNewPasswordModel>(Controller<UserController>().NewPassword(anna.UserId));
            // The new-password form starts blank rather than showing the stored hash.
            Assert.Null(model.Password);
            model.Password = model.ConfirmPassword = "nova123";

            Controller<UserController>().NewPassword(model);

            Assert.NotEqual("nova123", Fresh(r => r.Single<User>(anna.UserId).Password));
            Assert.True(new ScrumMembershipProvider().ValidateUser("anna", "nova123"));
        }

        [Fact]
        public void UserRolesSavedReplaceThePermissions()
        {
            var anna = AddUser("anna");
            var first = AddProject("P1", Role(anna, Config.Profile.Developer));
            var second = AddProject("P2");

            var model = Model<UserRoleListModel>(Controller<UserController>().ListRole(anna.UserId));
            // Developers lists every project with a HasAccess flag. It is true for P1, where anna
            // is Developer, and false for P2.
            Assert.Equal(new[] { true, false }, model.Developers.Select(p => p.HasAccess));
            model.Developers.ForEach(p => p.HasAccess = false);
            model.Owners.Single(p => p.ProjectId == second.ProjectId).HasAccess = true;
            // Posting the list replaces anna's permissions as a whole. The Developer row on P1
            // goes, and ProductOwner on P2 is the only row left.
            Controller<UserController>().ListRole(model);

            var permissions = Fresh(r => r.Query<Permission>(p => p.UserId == anna.UserId).Select(p => new { p.ProjectId, p.ProfileId }).ToList());
            // Anonymous types with the same property names and order compare by value, so
            // Assert.Equal checks the projected pairs themselves.
            Assert.Equal(new[] { new { ProjectId = second.ProjectId, ProfileId = (int)Config.Profile.ProductOwner } }, permissions);
        }
    }
}
