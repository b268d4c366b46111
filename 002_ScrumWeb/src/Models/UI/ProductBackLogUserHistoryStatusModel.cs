/*
 * Pairs a user story status id with its name, as one selectable option.
 */
namespace Scrum.Web.Models.UI
{
    public class ProductBackLogUserHistoryStatusModel
    {
        public int UserHistoryStatusId { get; set; }
        public string Name { get; set; }
    }
}
