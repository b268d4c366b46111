/*
 * Exercises AccountController, the role and membership providers, and the project selector as the
 * seeded admin user, whose password is admin123. The SiteTest helpers build controllers, run
 * validation by hand, add users and projects, and read saved rows back. A fresh controller is
 * built for each action call, and the assertions check both the action results and what was
 * stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Scrum.Web.Controllers;
using Scrum.Web.Helpers;
using Scrum.Web.Models;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;
using Xunit;

namespace Scrum.Web.Tests
{
    /// <summary>Sign-in, personal data, roles and the project selector.</summary>
    public class AccountTests : SiteTest
    {
        [Fact]
        public void LoginChecksThePasswordAndLogOffSignsOut()
        {
            // A wrong password redisplays the login view. The right one redirects to the local
            // returnUrl and writes a forms ticket, which is decrypted below.
            var refused = Controller<AccountController>().Login(new LoginModel { UserName = "admin", Password = "wrong" }, "/Project/Index");
            var accountController = Controller<AccountController>();
            var accepted = accountController.Login(new LoginModel { UserName = "admin", Password = "admin123" }, "/Project/Index");

            Assert.IsType<ViewResult>(refused);
            Assert.Equal("/Project/Index", Assert.IsType<RedirectResult>(accepted).Url);
            // Decrypting the response cookie proves that SetAuthCookie issued the ticket for the
            // user name that was typed.
            Assert.Equal("admin", FormsAuthentication.Decrypt(HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Value).Name);
            Assert.Equal("Login", Assert.IsType<RedirectToRouteResult>(accountController.LogOff()).RouteValues["action"]);
        }

        [Fact]
        public void PersonalDataSavesTheEmailAndAConfirmedPassword()
        {
            // The GET action maps the current user's row, so the name is admin because the tests
            // run signed in as admin.
            var model = (PersonalDataEditModel)((ViewResult)Controller<AccountController>().PersonalData()).Model;
            Assert.Equal("admin", model.Name);

            model.Email = "nou@correu";
            model.NewPassword = "secret1";
            model.ConfirmPassword = "secret2";
            var mismatch = Controller<AccountController>();
            // Calling the action directly skips model binding, so Validate has to fill ModelState
            // from the model's attributes. The differing confirmation must then make the POST
            // redisplay the view and leave admin123 working.
            Validate(mismatch, model);
            Assert.IsType<ViewResult>(mismatch.PersonalData(model));
            Assert.True(new ScrumMembershipProvider().ValidateUser("admin", "admin123"));

            model.ConfirmPassword = "secret1";
            Assert.IsType<RedirectToRouteResult>(Controller<AccountController>().PersonalData(model));
            // The stored password differs from the plain text yet verifies, which shows that it
            // was saved as a hash.
            var saved = Fresh(r => r.Single<User>(model.UserId));
            Assert.Equal("nou@correu", saved.Email);
            Assert.NotEqual("secret1", saved.Password);
            Assert.True(new ScrumMembershipProvider().ValidateUser("admin", "secret1"));
        }

        [Fact]
        public void OnlyAdministratorsGetTheAdminRole()
        {
            // anna is ProductOwner on P1 only. admin has no project permission here, yet the
            // expected result gives it the admin role alone.
            AddProject("P1", Role(AddUser("anna"), Config.Profile.ProductOwner));
            var roles = DependencyResolver.Current.GetService<IScrumRoleProvider>();

            Assert.Equal(new[] { "admin" }, roles.GetRolesForUser("admin"));
            Assert.Equal(new[] { "ProductOwner" }, roles.GetRolesForUser("anna"));
        }

        [Fact]
        public void RolesAnswerFromProfilesAndPermissions()
        {
            AddProject("P1", Role(AddUser("anna"), Config.Profile.ProductOwner), Role(AddUser("biel"), Config.Profile.Developer));
            var roles = DependencyResolver.Current.GetService<IScrumRoleProvider>();

            Assert.True(roles.IsUserInRole("anna", "ProductOwner"));
            Assert.False(roles.IsUserInRole("anna", "Developer"));
            Assert.True(roles.IsUserInRole("admin", "admin"));
            Assert.False(roles.IsUserInRole("anna", "admin"));
            // GetUsersInRole answers project profiles from permissions and the admin role from the
            // admin users.
            Assert.Equal(new[] { "anna" }, roles.GetUsersInRole("ProductOwner"));
            Assert.Equal(new[] { "admin" }, roles.GetUsersInRole("admin"));
            Assert.Equal(new[] { "biel" }, roles.FindUsersInRole("Developer", "biel"));
            // For the admin role, the expected result ignores the match text x.
            Assert.Equal(new[] { "admin" }, roles.FindUsersInRole("admin", "x"));
            // The expected order lists the three project profiles first and admin last.
            Assert.Equal(new[] { "ProductOwner", "ScrumMaster", "Developer", "admin" }, roles.GetAllRoles());
            Assert.False(roles.RoleExists("Tester"));
            // CreateRole makes RoleExists true for Tester. The first DeleteRole then returns true
            // and a second one returns false.
            roles.CreateRole("Tester");
            Assert.True(roles.RoleExists("Tester"));
            Assert.True(roles.DeleteRole("Tester", false));
            Assert.False(roles.DeleteRole("Tester", false));
        }

        [Fact]
        public void SelectorKeepsTheChosenProjectsInTheSession()
        {
            // admin is ProductOwner on P1 and Developer on P2 and has no role on P3. The selector
            // therefore offers only P1 and P2, and the ProductOwner subset is P1.
            var owned = AddProject("P1", Role(Admin, Config.Profile.ProductOwner));
            var developed = AddProject("P2", Role(Admin, Config.Profile.Developer));
            AddProject("P3");
            var membership = DependencyResolver.Current.GetService<IScrumMembershipProvider>();
            // Before any selection the session has no entry, and an empty list comes back instead
            // of null.
            Assert.Empty(membership.GetSelectedProjects());

            Controller<ProjectSelectorController>().Selected(new ProjectSelectorModel { SelectedProjects = new List<int> { owned.ProjectId, developed.ProjectId } });
            var selector = (ProjectSelectorModel)Controller<ProjectSelectorController>().ProjectSelector().Model;

            Assert.Equal(new[] { "P1", "P2" }, selector.Projects.Select(p => p.ShortName));
            Assert.Equal(new[] { owned.ProjectId, developed.ProjectId }, selector.SelectedProjects);
            // The selection posted to ProjectSelectorController is visible through the membership
            // provider because both use the same session entry.
            Assert.Equal(new[] { owned.ProjectId, developed.ProjectId }, membership.GetSelectedProjects());
            Assert.Equal(new[] { owned.ProjectId }, membership.GetSelectedProjectsAsProductOwner());
        }
    }
}
