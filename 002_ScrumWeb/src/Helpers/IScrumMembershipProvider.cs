using System.Collections.Generic;
using System.Web.Security;

namespace Scrum.Web.Helpers
{
    /// <summary>
    /// Proveïdor dels membres de l'aplicació: valida els usuaris i dona els projectes seleccionats
    /// </summary>
    public interface IScrumMembershipProvider
    {
        bool ValidateUser(string username, string password);
        MembershipUser GetUser(string username, bool userIsOnline);
        MembershipUser GetUser();
        List<int> GetSelectedProjects();
        List<int> GetSelectedProjectsAsProductOwner();
    }
}
