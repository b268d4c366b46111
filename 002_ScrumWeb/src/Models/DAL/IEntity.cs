namespace Scrum.Web.Models.DAL
{
    /// <summary>
    /// Marca de les entitats que el repositori pot gestionar
    /// </summary>
    public interface IEntity
    {
    }
}
