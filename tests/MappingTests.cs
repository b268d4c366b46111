/*
 * Checks the AutoMapper maps that Bootstrapper sets up by mapping a Project built in memory to the
 * backlog, role and sprint list models. Nothing is saved, so these tests need only the site
 * collection's one-time bootstrap.
 */
using System;
using System.Linq;
using AutoMapper;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;
using Xunit;

namespace Scrum.Web.Tests
{
    /// <summary>Bootstrapper's maps, on entities built in the test.</summary>
    [Collection("Site")]
    public class MappingTests
    {
        [Fact]
        public void BacklogLeavesOutFinishedStoriesAndOrdersByPriority()
        {
            var project = new Project();
            // The story with status 3 is left out even though its priority 1 is the lowest, so the
            // expected "segona", "tercera" shows both the filter and the ascending priority order.
            project.UserHistory.Add(new UserHistory { Name = "tercera", Priority = 3, UserHistoryStatusId = 1 });
            project.UserHistory.Add(new UserHistory { Name = "acabada", Priority = 1, UserHistoryStatusId = 3 });
            project.UserHistory.Add(new UserHistory { Name = "segona", Priority = 2, UserHistoryStatusId = 2 });

            var model = Mapper.Map<ProductBackLogListModel>(project);

            Assert.Equal(new[] { "segona", "tercera" }, model.UserHistories.Select(uh => uh.Name));
        }

        [Fact]
        public void ProjectRolesAreSplitByProfile()
        {
            var project = new Project();
            foreach (var profileId in new[] { 1, 2, 3, 3 })
            {
                // Each name uses the count before the add, so profiles 1, 2, 3, 3 give u0, u1, u2
                // and u3. The asserts expect profile 1 as owner, 2 as scrum master and 3 as
                // developer.
                project.Permission.Add(new Permission { ProfileId = profileId, User = new User { Name = "u" + project.Permission.Count } });
            }

            var model = Mapper.Map<ProjectRoleListModel>(project);

            Assert.Equal(new[] { "u0" }, model.Owners.Select(u => u.Name));
            Assert.Equal(new[] { "u1" }, model.ScrumMasters.Select(u => u.Name));
            Assert.Equal(new[] { "u2", "u3" }, model.Developers.Select(u => u.Name));
        }

        [Fact]
        public void SprintListTakesTheSprintEnclosingTodayOrNone()
        {
            var project = new Project();
            // Sprint 1 ends yesterday, so only sprint 2, from yesterday to five days ahead,
            // encloses today. Removing it leaves no current sprint, and the model then has
            // SprintId 0 and no BeginDate.
            project.Sprint.Add(new Sprint { SprintId = 1, BeginDate = DateTime.Today.AddDays(-20), FinnishDate = DateTime.Today.AddDays(-1) });
            project.Sprint.Add(new Sprint { SprintId = 2, BeginDate = DateTime.Today.AddDays(-1), FinnishDate = DateTime.Today.AddDays(5) });

            var current = Mapper.Map<SprintListModel>(project);
            project.Sprint.Remove(project.Sprint.Last());
            var none = Mapper.Map<SprintListModel>(project);

            Assert.Equal(2, current.SprintId);
            Assert.Equal(DateTime.Today.AddDays(5), current.FinnishDate);
            Assert.Equal(0, none.SprintId);
            Assert.Null(none.BeginDate);
        }
    }
}
