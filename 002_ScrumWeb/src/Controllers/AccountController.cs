/*
 * Handles sign-in, sign-out and the signed-in user's own email and password. Login checks the
 * credentials through the injected membership provider and then issues the forms-authentication
 * cookie. PersonalData uses the provider's ProviderUserKey for the current user as the repository
 * key to load the User row. It edits that row and commits it with SaveChanges. The controller owns
 * the injected repository and disposes it along with itself.
 */
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.Security;
using AutoMapper;
using Scrum.Web.Helpers;
using Scrum.Web.Models;
using Scrum.Web.Models.DAL;

namespace Scrum.Web.Controllers
{
    /// <summary>
    /// Controlador de l'accès al lloc i de les dades personals
    /// </summary>
    public class AccountController : Controller
    {
        private readonly IRepository _repository;
        private readonly IScrumMembershipProvider _membershipService;

        public AccountController(IRepository repository, IScrumMembershipProvider membershipService)
        {
            _repository = repository;
            _membershipService = membershipService;
        }

        //
        // GET: /Account/Login

        public ActionResult Login(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        //
        // POST: /Account/Login

        [HttpPost]
        public ActionResult Login(LoginModel model, string returnUrl)
        {
            // The && short-circuits, so a model that failed binding validation never reaches
            // ValidateUser.
            if (ModelState.IsValid && _membershipService.ValidateUser(model.UserName, model.Password))
            {
                FormsAuthentication.SetAuthCookie(model.UserName, model.RememberMe);
                // IsLocalUrl is false for null, empty or absolute URLs to another host, so any of
                // those falls through to the sprint list.
                if (Url.IsLocalUrl(returnUrl))
                {
                    return Redirect(returnUrl);
                }
                return RedirectToAction("Index", "Sprint");
            }

            // The generic error is added only when the model was valid but the credentials were
            // wrong, because an invalid model already carries its field errors.
            if (ModelState.IsValid)
            {
                ModelState.AddModelError(string.Empty, "L'usuari o la contrasenya no són correctes.");
            }
            ViewBag.ReturnUrl = returnUrl;
            return View(model);
        }

        //
        // GET: /Account/LogOff

        public ActionResult LogOff()
        {
            FormsAuthentication.SignOut();
            // Abandoning the session also drops the project selection that ScrumMembershipProvider
            // keeps in Session["SelectedProjects"].
            Session.Abandon();
            return RedirectToAction("Login");
        }

        //
        // GET: /Account/PersonalData

        public ActionResult PersonalData()
        {
            var user = _repository.Single<User>(_membershipService.GetUser().ProviderUserKey);
            return View(Mapper.Map<PersonalDataEditModel>(user));
        }

        //
        // POST: /Account/PersonalData

        [HttpPost]
        public ActionResult PersonalData(PersonalDataEditModel model)
        {
            if (ModelState.IsValid)
            {
                var user = _repository.Single<User>(_membershipService.GetUser().ProviderUserKey);
                user.Email = model.Email;
                // An empty new password leaves the stored hash untouched, so the same form can
                // change only the email.
                if (!string.IsNullOrEmpty(model.NewPassword))
                {
                    // Crypto.HashPassword stores a salted hash, which is the format ValidateUser
                    // checks with Crypto.VerifyHashedPassword.
                    user.Password = Crypto.HashPassword(model.NewPassword);
                }
                _repository.SaveChanges();
                return RedirectToAction("Index", "Sprint");
            }
            return View(model);
        }

        protected override void Dispose(bool disposing)
        {
            // The injected repository is disposed here, so a repository instance must not be
            // shared with anything that outlives this controller.
            _repository.Dispose();
            base.Dispose(disposing);
        }
    }
}
