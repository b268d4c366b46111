namespace Scrum.Web.Helpers
{
    /// <summary>
    /// Proveïdor de rols de l'aplicació: els perfils dels usuaris als projectes i el rol "admin"
    /// </summary>
    public interface IScrumRoleProvider
    {
        void CreateRole(string roleName);
        bool DeleteRole(string roleName, bool throwOnPopulatedRole);
        string[] FindUsersInRole(string roleName, string usernameToMatch);
        string[] GetAllRoles();
        string[] GetRolesForUser(string username);
        string[] GetUsersInRole(string roleName);
        bool IsUserInRole(string username, string roleName);
        bool RoleExists(string roleName);
    }
}
