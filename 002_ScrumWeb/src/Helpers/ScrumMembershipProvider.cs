/*
 * Implements ASP.NET membership directly over the application's User and Permission tables. Each
 * call opens its own ScrumEntities context and disposes it before returning. Users are found by
 * Name, and the returned MembershipUser carries UserId as ProviderUserKey, which callers such as
 * AccountController then pass to the repository as a key. The project selection lives in the
 * current HTTP session, so the selection methods and GetUser() depend on HttpContext.Current, its
 * session and its authenticated identity. Every other MembershipProvider member throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;
using System.Web.Security;

namespace Scrum.Web.Helpers
{
    /// <summary>
    /// Proveïdor de membres sobre la taula User. La clau de l'usuari (ProviderUserKey) és el seu
    /// UserId, i els projectes seleccionats es guarden a la sessió.
    /// </summary>
    public class ScrumMembershipProvider : MembershipProvider, IScrumMembershipProvider
    {
        /// <summary>
        /// Cert si el nom i la contrasenya coincideixen amb els d'un usuari (la contrasenya es guarda com a hash)
        /// </summary>
        public override bool ValidateUser(string username, string password)
        {
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                // An unknown name gives null, which makes the method return false. If several rows
                // share a name, only the one FirstOrDefault picks is checked.
                var user = context.User.Where(us => us.Name == username).FirstOrDefault();
                // VerifyHashedPassword checks the typed password against the stored salted hash.
                // The null test runs first, so a missing user never reaches it.
                return user != null && Crypto.VerifyHashedPassword(user.Password, password);
            }
        }

        /// <summary>
        /// Retorna l'usuari amb aquest nom, o null si no existeix
        /// </summary>
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                var user = context.User.Where(us => us.Name == username).FirstOrDefault();
                if (user == null)
                {
                    return null;
                }

                // The provider's own Name is passed as the provider name and UserId as
                // ProviderUserKey. Password question and comment are null, the user is approved
                // and not locked out, and all five dates are DateTime.MinValue. The userIsOnline
                // argument is not used.
                return new MembershipUser(Name, user.Name, user.UserId, user.Email, null, null, true, false,
                    DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
            }
        }

        /// <summary>
        /// Retorna l'usuari que ha iniciat la sessió
        /// </summary>
        public MembershipUser GetUser()
        {
            // Looks the user up by the name from the current request's identity, so the result
            // depends on who signed in with the forms cookie.
            return GetUser(HttpContext.Current.User.Identity.Name, true);
        }

        /// <summary>
        /// Projectes triats al selector de projectes, guardats a la sessió
        /// </summary>
        public List<int> GetSelectedProjects()
        {
            // A missing entry, or one that is not a List<int>, gives a new empty list rather than
            // null. That list is not stored back, so adding to it changes nothing in the session.
            return HttpContext.Current.Session["SelectedProjects"] as List<int> ?? new List<int>();
        }

        /// <summary>
        /// Projectes seleccionats on l'usuari té el perfil de ProductOwner
        /// </summary>
        public List<int> GetSelectedProjectsAsProductOwner()
        {
            // The selection is read into a local list first so that Entity Framework can translate
            // Contains into an IN list of these ids.
            var selectedProjects = GetSelectedProjects();
            var username = HttpContext.Current.User.Identity.Name;
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                // Example: with selection [1, 2] and ProductOwner permissions on projects 2 and 3,
                // the result is [2]. Distinct collapses repeated permission rows for the same
                // project, and an empty selection gives an empty list.
                return context.Permission
                    .Where(per => per.User.Name == username && per.ProfileId == (int)Config.Profile.ProductOwner && selectedProjects.Contains(per.ProjectId))
                    .Select(per => per.ProjectId).Distinct().ToList();
            }
        }

        /// <summary>
        /// From here on, every member throws NotSupportedException, including both the getter and
        /// setter of ApplicationName. Any membership feature beyond checking a password and finding
        /// a user by name fails when it is called.
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            throw new NotSupportedException();
        }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        {
            throw new NotSupportedException();
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            throw new NotSupportedException();
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            throw new NotSupportedException();
        }

        public override bool EnablePasswordReset
        {
            get { throw new NotSupportedException(); }
        }

        public override bool EnablePasswordRetrieval
        {
            get { throw new NotSupportedException(); }
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        public override int GetNumberOfUsersOnline()
        {
            throw new NotSupportedException();
        }

        public override string GetPassword(string username, string answer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lookup by key is not available even though the keys are UserIds. AccountController loads
        /// by key through IRepository.Single instead.
        /// </summary>
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            throw new NotSupportedException();
        }

        public override string GetUserNameByEmail(string email)
        {
            throw new NotSupportedException();
        }

        public override int MaxInvalidPasswordAttempts
        {
            get { throw new NotSupportedException(); }
        }

        public override int MinRequiredNonAlphanumericCharacters
        {
            get { throw new NotSupportedException(); }
        }

        public override int MinRequiredPasswordLength
        {
            get { throw new NotSupportedException(); }
        }

        public override int PasswordAttemptWindow
        {
            get { throw new NotSupportedException(); }
        }

        public override MembershipPasswordFormat PasswordFormat
        {
            get { throw new NotSupportedException(); }
        }

        public override string PasswordStrengthRegularExpression
        {
            get { throw new NotSupportedException(); }
        }

        public override bool RequiresQuestionAndAnswer
        {
            get { throw new NotSupportedException(); }
        }

        public override bool RequiresUniqueEmail
        {
            get { throw new NotSupportedException(); }
        }

        public override string ResetPassword(string username, string answer)
        {
            throw new NotSupportedException();
        }

        public override bool UnlockUser(string userName)
        {
            throw new NotSupportedException();
        }

        public override void UpdateUser(MembershipUser user)
        {
            throw new NotSupportedException();
        }
    }
}
