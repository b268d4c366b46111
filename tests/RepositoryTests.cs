/*
 * Exercises the Repository against the per-test SQLite database that SiteTest creates. Writes go
 * through the test's own Db, and reads go through Fresh, a second repository, so a test sees what
 * reached the database rather than what Db holds in memory.
 */
using System;
using System.Linq;
using Scrum.Web.Models.DAL;
using Xunit;

namespace Scrum.Web.Tests
{
    /// <summary>Repository over ScrumEntities, on a fresh SQLite database.</summary>
    public class RepositoryTests : SiteTest
    {
        [Fact]
        public void AddSavesAtOnceAndSetsTheKey()
        {
            // Add writes at once: the key is filled in, and a separate repository reads the row
            // with no SaveChanges call.
            var project = AddProject("P1");

            Assert.True(project.ProjectId > 0);
            Assert.Equal("P1", Fresh(r => r.Single<Project>(project.ProjectId).ShortName));
        }

        [Fact]
        public void DeleteWaitsForSaveChanges()
        {
            var project = AddProject("P1");

            // Delete only marks the row, and a fresh repository still finds it until SaveChanges
            // runs.
            Db.Delete<Project>(project.ProjectId);
            Assert.NotNull(Fresh(r => r.Single<Project>(project.ProjectId)));
            Db.SaveChanges();
            Assert.Null(Fresh(r => r.Single<Project>(project.ProjectId)));
        }

        [Fact]
        public void SingleByPredicateThrowsWhenTwoRowsMatch()
        {
            // Both adds succeed with the same short name, so the predicate overload of Single
            // matches two rows and throws.
            AddProject("P1");
            AddProject("P1");

            Assert.Throws<InvalidOperationException>(() => Db.Single<Project>(p => p.ShortName == "P1"));
        }

        [Fact]
        public void QueryFollowsANavigationCollection()
        {
            var user = AddUser("anna");
            var mine = AddProject("P1", Role(user, Config.Profile.Developer));
            AddProject("P2");

            // P2 has no permissions, so only P1 should match the condition through the Permission
            // collection.
            var projects = Db.Query<Project>(p => p.Permission.Any(per => per.UserId == user.UserId)).ToList();

            Assert.Equal(new[] { mine.ProjectId }, projects.Select(p => p.ProjectId));
        }

        [Fact]
        public void CollectionsAndReferencesLoadLazily()
        {
            var project = AddProject("P1");
            var story = AddStory(project, "història", 1);

            // Navigation properties are read inside the lambda while the second repository is
            // still open, and the collection is turned into a list there. Status 1, the AddStory
            // default, loads as "Pending".
            var loaded = Fresh(r =>
            {
                var p = r.Single<Project>(project.ProjectId);
                var s = r.Single<UserHistory>(story.UserHistoryId);
                return Tuple.Create(p.UserHistory.Select(uh => uh.Name).ToList(), s.Project.ShortName, s.UserHistoryStatus.Name);
            });

            Assert.Equal(new[] { "història" }, loaded.Item1);
            Assert.Equal("P1", loaded.Item2);
            Assert.Equal("Pending", loaded.Item3);
        }
    }
}
