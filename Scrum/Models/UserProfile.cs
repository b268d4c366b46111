namespace Scrum.Models
{
    /// <summary>
    /// Perfil d'usuari que guarda UsersContext
    /// </summary>
    public class UserProfile
    {
        public int UserProfileId { get; set; }
        public string UserName { get; set; }
    }
}
