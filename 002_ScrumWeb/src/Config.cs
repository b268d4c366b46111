/*
 * Holds shared constants: numeric ids for user profiles and for user history and task statuses,
 * which the controllers cast to int and compare with stored ids, plus the list page size.
 */
namespace Scrum.Web
{
    public static class Config
    {
        /// <summary>
        /// Posible Profiles of a User in a Project
        /// </summary>
        public enum Profile
        {
            ProductOwner = 1,
            ScrumMaster = 2,
            Developer = 3
        }

        private const int pageSize = 20;
        /// <summary>
        /// Fixed at 20; used as the page size when each project's user histories are paged.
        /// </summary>
        public static int PageSize
        {
            get { return pageSize; }
        }

        public enum UserHistoryStatus
        {
            Pending = 1,
            InProcess = 2,
            Finnished = 3
        }

        public enum TaskStatus
        {
            Pending = 1,
            InProcess = 2,
            Finnished  = 3
        }
    }
}
