/*
 * Drives the backlog, sprint, task and statistics controllers as the signed-in admin, with data
 * set up through SiteTest's helpers. Each action comes from a new controller built on the same
 * request, so state set by one call, such as the chosen projects, must be seen by the next.
 * Results are checked through the returned view model and through fresh database reads. Many tests
 * pair an allowed action with one on a project where the admin lacks the needed profile; that
 * action must answer 403 and leave the data unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using PagedList;
using Scrum.Web.Controllers;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;
using Xunit;
using Task = Scrum.Web.Models.DAL.Task;

namespace Scrum.Web.Tests
{
    /// <summary>The team's work: backlog, sprints, tasks and statistics, on the chosen projects.</summary>
    public class WorkTests : SiteTest
    {
        /// <summary>
        /// Picks the projects that list pages such as the backlog, sprint board and statistics
        /// show, through the selector's Selected action. Later controllers built on the same
        /// request see this choice.
        /// </summary>
        private static void Choose(params Project[] projects)
        {
            Controller<ProjectSelectorController>().Selected(new ProjectSelectorModel { SelectedProjects = projects.Select(p => p.ProjectId).ToList() });
        }

        /// <summary>
        /// Reads the story's status inside the sprint, kept on its SprintBackLogUserHistory row
        /// rather than on the story, through a fresh repository.
        /// </summary>
        private int SprintStatus(Sprint sprint, UserHistory story)
        {
            return Fresh(r => r.Single<SprintBackLogUserHistory>(s => s.SprintId == sprint.SprintId && s.UserHistoryId == story.UserHistoryId).UserHistoryStatusId);
        }

        [Fact]
        public void BacklogShowsOpenStoriesOfProjectsIOwn()
        {
            // The admin owns P1 but is only developer of P2, so although both are chosen, the
            // backlog holds only P1. Within it, only the open story appears, because "acabada" has
            // status 3.
            var owned = AddProject("P1", Role(Admin, Config.Profile.ProductOwner));
            var developed = AddProject("P2", Role(Admin, Config.Profile.Developer));
            AddStory(owned, "oberta", 1);
            AddStory(owned, "acabada", 2, 3);
            AddStory(developed, "d'un altre", 1);
            Choose(owned, developed);

            var backlog = Model<IEnumerable<ProductBackLogListModel>>(Controller<ProductBackLogController>().Index(null, null)).ToList();

            Assert.Equal("P1", backlog.Single().ShortName);
            Assert.Equal(new[] { "oberta" }, backlog.Single().UserHistories.Select(uh => uh.Name));
            Assert.True(backlog.Single().UserHistories.Single().CanDelete);
        }

        [Fact]
        public void CreateStoryChecksRequiredFields()
        {
            var project = AddProject("P1", Role(Admin, Config.Profile.ProductOwner));
            // The create form for a new story offers only the "Pending" status.
            var model = Model<ProductBackLogCreateModel>(Controller<ProductBackLogController>().Create(project.ProjectId));
            Assert.Equal(new[] { "Pending" }, model.UserHistoryStatus.Select(s => s.Name));

            model.UserHistoryStatusId = 1;
            model.Priority = 2;
            model.Estimation = 8;
            var refused = Controller<ProductBackLogController>();
            // Calling the action directly skips model binding, so Validate fills ModelState as
            // binding would. Without it, the action would not see the missing Name.
            Validate(refused, model);
            Assert.IsType<ViewResult>(refused.Create(model));
            Assert.Contains("El camp Nom és obligatori.", Errors(refused));

            model.Name = model.Description = "Alta d'usuaris";
            model.ProjectId = AddProject("P2", Role(Admin, Config.Profile.Developer)).ProjectId;
            // On P2 the admin is only developer, so the create is refused with 403, and the count
            // shows that no story is written.
            Assert.Equal(403, Assert.IsType<HttpStatusCodeResult>(Controller<ProductBackLogController>().Create(model)).StatusCode);
            Assert.Equal(0, Fresh(r => r.All<UserHistory>().Count()));

            model.ProjectId = project.ProjectId;
            Controller<ProductBackLogController>().Create(model);
            // Back on the owned project, the same model is saved with its estimation of 8.
            Assert.Equal(8, Fresh(r => r.Single<UserHistory>(uh => uh.Name == "Alta d'usuaris").Estimation));
        }

        [Fact]
        public void EditStory()
        {
            var story = AddStory(AddProject("P1", Role(Admin, Config.Profile.ProductOwner)), "vella", 1);
            // The edit form carries the project's full name, which AddProject builds as "Projecte
            // " plus the short name.
            var model = Model<ProductBackLogEditModel>(Controller<ProductBackLogController>().Edit(story.UserHistoryId));
            Assert.Equal("Projecte P1", model.ProjectName);
            model.Name = "nova";
            model.Priority = 7;

            Controller<ProductBackLogController>().Edit(model);

            Assert.Equal(7, Fresh(r => r.Single<UserHistory>(story.UserHistoryId).Priority));

            // A story of a project where I am not product owner is neither shown nor changed
            var other = AddStory(AddProject("P2", Role(Admin, Config.Profile.Developer)), "aliena", 1);
            Assert.Equal(403, Assert.IsType<HttpStatusCodeResult>(Controller<ProductBackLogController>().Edit(other.UserHistoryId)).StatusCode);
            model.UserHistoryId = other.UserHistoryId;
            // The posted model now points at the other project's story; after the 403, the fresh
            // read shows its old name kept.
            Assert.Equal(403, Assert.IsType<HttpStatusCodeResult>(Controller<ProductBackLogController>().Edit(model)).StatusCode);
            Assert.Equal("aliena", Fresh(r => r.Single<UserHistory>(other.UserHistoryId).Name));
        }

        [Fact]
        public void DeleteStory()
        {
            var story = AddStory(AddProject("P1", Role(Admin, Config.Profile.ProductOwner)), "sobrera", 1);
            var other = AddStory(AddProject("P2", Role(Admin, Config.Profile.Developer)), "aliena", 1);

            // The owned story is deleted, while the one on the project where the admin is
            // developer is refused with 403 and stays.
            Controller<ProductBackLogController>().Delete(story.UserHistoryId);
            var refused = Controller<ProductBackLogController>().Delete(other.UserHistoryId);

            Assert.Null(Fresh(r => r.Single<UserHistory>(story.UserHistoryId)));
            Assert.Equal(403, Assert.IsType<HttpStatusCodeResult>(refused).StatusCode);
            Assert.NotNull(Fresh(r => r.Single<UserHistory>(other.UserHistoryId)));
        }

        [Fact]
        public void SprintBoardShowsTheCurrentSprintWithWhatMyProfileAllows()
        {
            var project = AddProject("P1", Role(Admin, Config.Profile.ScrumMaster));
            // The story gets two tasks estimated 3 and 2. AddSprint puts it in a sprint from
            // yesterday to five days ahead, which makes that sprint the current one.
            var story = AddStory(project, "història", 1, 1, 3, 2);
            var sprint = AddSprint(project, story);
            Choose(project);

            var board = Model<IEnumerable<SprintListModel>>(Controller<SprintController>().Index(null, null)).Single();

            Assert.Equal(sprint.SprintId, board.SprintId);
            Assert.Equal(2, board.Tasks.Count());
            Assert.IsAssignableFrom<IPagedList<SprintTaskModel>>(board.Tasks);
            // As scrum master, the admin may finish the sprint but may neither create a sprint nor
            // assign or finish tasks. The tasks come as a paged list.
            Assert.True(board.CanFinnishSprint);
            Assert.False(board.CanCreateSprint);
            Assert.False(board.CanAssignOrFinnishTask);
        }

        [Fact]
        public void CreateSprintRefusesAStoryWithoutTasks()
        {
            var project = AddProject("P1", Role(Admin, Config.Profile.ProductOwner));
            var ready = AddStory(project, "amb tasques", 1, 1, 3);
            AddStory(project, "sense tasques", 2);
            // Only the first story has a task, and both are selected, so the create must fail.
            var model = Model<SprintCreateModel>(Controller<SprintController>().Create(project.ProjectId));
            model.BeginDate = DateTime.Today;
            model.FinnishDate = DateTime.Today.AddDays(9);
            model.UserHistories.ForEach(uh => uh.Selected = true);

            var refused = Controller<SprintController>();
            // The refusal returns the same view with a model error, and no sprint row exists
            // afterwards.
            Assert.IsType<ViewResult>(refused.Create(model));
            Assert.Contains("Existeixen històries d'usuari que no tenen tasques assignades.", Errors(refused));
            Assert.Equal(0, Fresh(r => r.All<Sprint>().Count()));

            model.UserHistories.Single(uh => uh.Name == "sense tasques").Selected = false;
            // With the task-less story unselected, the create redirects, and only the ready story
            // is linked to the new sprint.
            Assert.IsType<RedirectToRouteResult>(Controller<SprintController>().Create(model));
            Assert.Equal(new[] { ready.UserHistoryId }, Fresh(r => r.All<SprintBackLogUserHistory>().Select(s => s.UserHistoryId).ToList()));
        }

        [Fact]
        public void FinnishSprintEndsItYesterday()
        {
            var project = AddProject("P1", Role(Admin, Config.Profile.ScrumMaster));
            var sprint = AddSprint(project, AddStory(project, "història", 1));
            var developed = AddProject("P2", Role(Admin, Config.Profile.Developer));
            var other = AddSprint(developed, AddStory(developed, "història", 1));

            // Finishing a sprint sets its end date to yesterday. On P2, where the admin is
            // developer, the action answers 403 and the date stays five days ahead, as AddSprint
            // set it.
            Controller<SprintController>().FinnishSprint((int)sprint.SprintId);
            var refused = Controller<SprintController>().FinnishSprint((int)other.SprintId);

            Assert.Equal(DateTime.Today.AddDays(-1), Fresh(r => r.Single<Sprint>(sprint.SprintId).FinnishDate));
            Assert.Equal(403, Assert.IsType<HttpStatusCodeResult>(refused).StatusCode);
            Assert.Equal(DateTime.Today.AddDays(5), Fresh(r => r.Single<Sprint>(other.SprintId).FinnishDate));
        }

        [Fact]
        public void ManageTasksShowsTheStoryAndItsTasks()
        {
            // This project has no roles at all, yet the test expects the task page; estimations
            // come back in the order the tasks were added.
            var story = AddStory(AddProject("P1"), "història", 1, 1, 3, 2);

            var model = Model<SprintEditModel>(Controller<SprintController>().ManageTasks(story.UserHistoryId));

            Assert.Equal("història", model.Name);
            Assert.Equal(new[] { 3m, 2m }, model.Tasks.Select(t => t.Estimation));
        }

        [Fact]
        public void CreateTaskIsPending()
        {
            var story = AddStory(AddProject("P1"), "història", 1);
            // The test fills only name, description and estimation, and the saved task must have
            // the pending task status.
            var model = Model<SprintTaskModel>(Controller<SprintController>().CreateTask(story.UserHistoryId));
            model.Name = "Formulari";
            model.Description = "d";
            model.Estimation = 4;

            Controller<SprintController>().CreateTask(model);

            var task = Fresh(r => r.Single<Task>(t => t.UserHistoryId == story.UserHistoryId));
            Assert.Equal("Formulari", task.Name);
            Assert.Equal((int)Config.TaskStatus.Pending, task.TaskStatusId);
        }

        [Fact]
        public void EditTask()
        {
            var task = AddStory(AddProject("P1"), "història", 1, 1, 3).Task.Single();
            // The task is assigned and set to in process directly through Db and saved, so the
            // edit can be checked for keeping that status.
            task.AssignedUserId = Admin.UserId;
            task.TaskStatusId = (int)Config.TaskStatus.InProcess;
            Db.SaveChanges();
            var model = Model<SprintTaskModel>(Controller<SprintController>().EditTask((int)task.TaskId));
            model.Estimation = 6;

            // Only the estimation changes, and the saved task keeps its in-process status.
            Controller<SprintController>().EditTask(model);

            var saved = Fresh(r => r.Single<Task>(task.TaskId));
            Assert.Equal(6, saved.Estimation);
            Assert.Equal((int)Config.TaskStatus.InProcess, saved.TaskStatusId);
        }

        [Fact]
        public void DeleteTask()
        {
            var project = AddProject("P1", Role(Admin, Config.Profile.Developer));
            var story = AddStory(project, "història", 1, 1, 3);
            var task = story.Task.Single();
            // A work log points at the task, so deleting the task must remove the log too, as the
            // check for no WorkLog rows shows.
            Db.Add(new WorkLog { TaskId = task.TaskId, SprintId = AddSprint(project, story).SprintId, UserId = Admin.UserId, TimeSpent = 1, DateInserted = DateTime.Now });
            var other = AddStory(AddProject("P2"), "aliena", 1, 1, 2).Task.Single();

            Controller<SprintController>().DeleteTask((int)task.TaskId);
            // The other task's project gives the admin no role, so its delete is refused with 403.
            var refused = Controller<SprintController>().DeleteTask((int)other.TaskId);

            Assert.Null(Fresh(r => r.Single<Task>(task.TaskId)));
            Assert.False(Fresh(r => r.All<WorkLog>().Any()));
            Assert.Equal(403, Assert.IsType<HttpStatusCodeResult>(refused).StatusCode);
            Assert.NotNull(Fresh(r => r.Single<Task>(other.TaskId)));
        }

        [Fact]
        public void AssignAndUnassignSetTheStoryToItsLowestTaskStatus()
        {
            var anna = AddUser("anna");
            var project = AddProject("P1", Role(anna, Config.Profile.Developer));
            var story = AddStory(project, "història", 1, 1, 3, 2);
            var sprint = AddSprint(project, story);
            var tasks = story.Task.ToList();

            // The assign form lists the project's developers, here only anna.
            var model = Model<SprintAssignTaskModel>(Controller<SprintController>().AssignTask((int)tasks[0].TaskId, sprint.SprintId));
            Assert.Equal(new[] { "anna" }, model.Developers.Select(d => d.Name));
            model.AssignedUserId = anna.UserId;
            Controller<SprintController>().AssignTask(model);
            // Assigning moves the task to in process, yet the story's sprint status stays 1 while
            // the second task is unassigned. Once both are assigned it becomes 2, and unassigning
            // one clears its user and brings the story back to 1.
            Assert.Equal((int)Config.TaskStatus.InProcess, Fresh(r => r.Single<Task>(tasks[0].TaskId).TaskStatusId));
            Assert.Equal(1, SprintStatus(sprint, story));

            model = Model<SprintAssignTaskModel>(Controller<SprintController>().AssignTask((int)tasks[1].TaskId, sprint.SprintId));
            model.AssignedUserId = anna.UserId;
            Controller<SprintController>().AssignTask(model);
            Assert.Equal(2, SprintStatus(sprint, story));

            Controller<SprintController>().UnassignTask((int)tasks[1].TaskId, sprint.SprintId);
            Assert.Null(Fresh(r => r.Single<Task>(tasks[1].TaskId).AssignedUserId));
            Assert.Equal(1, SprintStatus(sprint, story));
        }

        [Fact]
        public void AddWorkLogRecordsTheHours()
        {
            var anna = AddUser("anna");
            var project = AddProject("P1");
            var story = AddStory(project, "història", 1, 1, 3);
            var sprint = AddSprint(project, story);
            var task = story.Task.Single();
            task.AssignedUserId = anna.UserId;
            Db.SaveChanges();

            var model = Model<SprintFinnishTaskModel>(Controller<SprintController>().AddWorkLog((int)task.TaskId, sprint.SprintId));
            Assert.Equal("anna", model.AssignedUserName);
            model.WorkLogItem = 1.5m;
            // The log goes to anna, the task's assignee, and not to the signed-in admin; the 1.5
            // hours are stored as given.
            Controller<SprintController>().AddWorkLog(model);

            var log = Fresh(r => r.Single<WorkLog>(w => w.TaskId == task.TaskId));
            Assert.Equal(1.5m, log.TimeSpent);
            Assert.Equal(anna.UserId, log.UserId);
        }

        [Fact]
        public void FinnishTaskLogsTheLastHoursAndTheStoryFollows()
        {
            var anna = AddUser("anna");
            var project = AddProject("P1");
            var story = AddStory(project, "història", 1, 1, 3, 2);
            var sprint = AddSprint(project, story);
            // Both tasks start assigned to anna with task status 2, saved through Db before any
            // finish.
            foreach (var task in story.Task)
            {
                task.AssignedUserId = anna.UserId;
                task.TaskStatusId = 2;
            }
            Db.SaveChanges();

            foreach (var task in story.Task)
            {
                var model = Model<SprintFinnishTaskModel>(Controller<SprintController>().FinnishTask((int)task.TaskId, sprint.SprintId));
                model.WorkLogItem = 2;
                Controller<SprintController>().FinnishTask(model);
                // After the first finish, one task is still in process, so the story's sprint
                // status is 2; finishing the last task raises it to 3. Each finish logs 2 hours,
                // so the two logs add up to 4.
                Assert.Equal(story.Task.Last() == task ? 3 : 2, SprintStatus(sprint, story));
            }

            Assert.Equal(4, Fresh(r => r.All<WorkLog>().ToList().Sum(w => w.TimeSpent)));
        }

        [Fact]
        public void StatsListTheSprintsOfTheChosenProjects()
        {
            var project = AddProject("P1");
            var sprint = AddSprint(project, AddStory(project, "història", 1));
            // The second sprint belongs to P2 even though its story is from P1. With only P1
            // chosen, the statistics list only P1's sprint, so sprints are picked by their own
            // project.
            AddSprint(AddProject("P2"), AddStory(project, "altra", 2));
            Choose(project);

            var stats = Model<IEnumerable<StatsListModel>>(Controller<StatsController>().Index(null, null)).Single();

            Assert.Equal(new[] { sprint.SprintId }, stats.Sprints.Select(s => s.SprintId));
        }

        [Fact]
        public void ShowStatsDrawsTheIdealAndTheRealBurnDown()
        {
            var anna = AddUser("anna");
            var project = AddProject("P1");
            // The tasks are estimated 6 and 3, a total of 9, and the sprint runs from five days
            // ago to four days ahead, ten days in all.
            var story = AddStory(project, "història", 1, 1, 6, 3);
            var sprint = AddSprint(project, story, 5, 4);
            // Two hours are logged on the sprint's second day.
            Db.Add(new WorkLog { TaskId = story.Task.First().TaskId, SprintId = sprint.SprintId, UserId = anna.UserId, TimeSpent = 2, DateInserted = DateTime.Today.AddDays(-4) });

            var model = Model<StatsSprintModel>(Controller<StatsController>().ShowStats(sprint.SprintId));
            var chart = model.Chart.ToHtmlString();

            Assert.Equal(9, model.UserHistories.Single().TotalTaskEstimation);
            Assert.Equal(2, model.UserHistories.Single().NumberOfTasks);
            // The ideal line falls from 9 to 0 by one per day over the ten days. The real line is
            // 9 on the first day and 7 from the second day on, after the 2 logged hours. It is
            // empty from today to the sprint's end.
            Assert.Contains("<th>Ideal</th><td>9</td><td>8</td><td>7</td><td>6</td><td>5</td><td>4</td><td>3</td><td>2</td><td>1</td><td>0</td></tr>", chart);
            Assert.Contains("<th>Real</th><td>9</td><td>7</td><td>7</td><td>7</td><td>7</td><td></td><td></td><td></td><td></td><td></td></tr>", chart);
            // A sprint id with no row gives HttpNotFound.
            Assert.IsType<HttpNotFoundResult>(Controller<StatsController>().ShowStats(999));
        }
    }
}
