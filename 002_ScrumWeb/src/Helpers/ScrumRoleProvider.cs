/*
 * Maps ASP.NET role checks onto the Scrum database. A role is a Profile row, and a user belongs to
 * it through a Permission row linking that user to the profile. A separate built-in "admin" role
 * is taken from the User.IsAdmin flag. Each method opens its own ScrumEntities context and
 * disposes it before returning, so no state is shared and calls may come in any order. Creating
 * and deleting roles are the only writes; adding or removing users and ApplicationName throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Scrum.Web.Helpers
{
    public class ScrumRoleProvider : System.Web.Security.RoleProvider, IScrumRoleProvider
    {
        /// <summary>
        /// Role membership is not changed through this provider; callers get NotSupportedException.
        /// </summary>
        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both accessors throw, so any code that reads or sets ApplicationName on this provider
        /// fails.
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

        public override void CreateRole(string roleName)
        {
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                // Only Name is set on the new Profile row, and no check for an existing role of
                // that name is made here.
                var newUserRole = new Scrum.Web.Models.DAL.Profile();
                newUserRole.Name = roleName;
                context.Profile.Add(newUserRole);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns true only when exactly one Profile row with the name was found and removed;
        /// throwOnPopulatedRole does not change the outcome.
        /// </summary>
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            bool success = false;
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                try
                {
                    // SingleOrDefault throws if two Profile rows share the name; the catch below
                    // turns that into false.
                    var userRole = context.Profile.Where(r => r.Name == roleName).SingleOrDefault();
                    if (userRole != null)
                    {
                        context.Profile.Remove(userRole);
                        context.SaveChanges();
                        success = true;
                    }
                }
                catch
                {
                    // Any exception from the lookup or from SaveChanges is swallowed, and the
                    // caller only sees false.
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// For "admin", returns every user whose IsAdmin is 1 and ignores usernameToMatch. For any
        /// other role, it returns only a name equal to usernameToMatch that has a Permission row
        /// for that role: role "dev" with "ann" gives ["ann"] or [].
        /// </summary>
        public override string[] FindUsersInRole(string roleName, string usernameToMatch)
        {
            List<string> users = new List<string>();

            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                if (roleName == "admin")
                {
                    var admins = context.User.Where(ua => ua.IsAdmin == 1);
                    if (admins != null)
                    {
                        foreach (var user in admins)
                        {
                            users.Add(user.Name);
                        }
                    }
                }
                else
                {
                    var userNames = context.Permission.Where(uir => uir.Profile.Name == roleName && uir.User.Name == usernameToMatch).Select(uir => uir.User.Name).Distinct();
                    if (userNames != null)
                    {
                        foreach (var userName in userNames)
                        {
                            users.Add(userName);
                        }
                    }
                }
            }

            return users.ToArray();
        }

        /// <summary>
        /// Every Profile name is listed, then "admin" is appended, so the result contains "admin"
        /// twice if a Profile row also carries that name.
        /// </summary>
        public override string[] GetAllRoles()
        {
            List<string> listRoles = new List<string>();

            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                var roles = from r in context.Profile select r;
                foreach (var role in roles)
                {
                    listRoles.Add(role.Name);
                }
                listRoles.Add("admin");
            }

            return listRoles.ToArray();
        }

        /// <summary>
        /// Combines the distinct Profile names from the user's Permission rows with "admin" when
        /// the user's IsAdmin is 1. An unknown username yields an empty array.
        /// </summary>
        public override string[] GetRolesForUser(string username)
        {
            List<string> listRoles = new List<string>();
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                var rolesForUser = context.Permission.Where(r => r.User.Name == username).Select(r => r.Profile.Name).Distinct();
                foreach (var role in rolesForUser)
                {
                    listRoles.Add(role);
                }

                // If several users share the name, only the first one returned decides the admin
                // flag.
                var user = context.User.Where(us => us.Name == username).FirstOrDefault();
                if (user != null)
                {
                    if (user.IsAdmin == 1)
                    {
                        listRoles.Add("admin");
                    }
                }   
            }

            return listRoles.ToArray();
        }

        public override string[] GetUsersInRole(string roleName)
        {
            List<string> users = new List<string>();
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                var userNames = context.Permission.Where(uir => uir.Profile.Name == roleName).Select(uir => uir.User.Name).Distinct();
                if (userNames != null)
                {
                    foreach (var userName in userNames)
                    {
                        users.Add(userName);
                    }
                }

                // The administrators are the members of the built-in "admin" role, taken
                // from the IsAdmin flag; the other roles have only their permission rows.
                var adminNames = context.User.Where(ua => ua.IsAdmin == 1).Select(ua => ua.Name);
                // The adminNames query runs only when it is enumerated here. Admin names are
                // appended after the permission names, so a user can appear twice if they also
                // have a Permission row for a Profile named "admin".
                if (adminNames != null && roleName == "admin")
                {
                    foreach (var name in adminNames)
                    {
                        users.Add(name);
                    }
                }
            }

            return users.ToArray();
        }

        /// <summary>
        /// Permission rows are checked, and for the built-in "admin" role the IsAdmin flag, as
        /// GetRolesForUser does.
        /// </summary>
        public override bool IsUserInRole(string username, string roleName)
        {
            bool isInRole = false;
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                try
                {
                    var isUserAndRole = context.Permission.Where(uir => uir.User.Name == username && uir.Profile.Name == roleName);
                    // The IsAdmin lookup runs only when no Permission row matched and the role is
                    // "admin", because || and && short-circuit.
                    if (isUserAndRole.Any() || (roleName == "admin" && context.User.Any(us => us.Name == username && us.IsAdmin == 1)))
                    {
                        isInRole = true;
                    }
                }
                catch
                {
                    // Database errors are reported as not in role rather than thrown.
                    isInRole = false;
                }
            }

            return isInRole;
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Database errors reach the caller.
        /// "admin" exists only if a Profile row carries that name.
        /// </summary>
        public override bool RoleExists(string roleName)
        {
            bool exists = false;
            using (var context = new Scrum.Web.Models.DAL.ScrumEntities())
            {
                if (context.Profile.Any(r => r.Name == roleName))
                {
                    exists = true;
                }
            }

            return exists;
        }
    }
}
