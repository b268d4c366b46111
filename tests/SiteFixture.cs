using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Scrum.Web.Models.DAL;
using Xunit;

namespace Scrum.Web.Tests
{
    /// <summary>
    /// Bootstrapper.Initialise() runs once for all the tests, as Application_Start runs it once for the site.
    /// </summary>
    public class SiteFixture
    {
        public SiteFixture()
        {
            // Under Mono a request turns configuration reads over to the web application's Web.config:
            // the tests run as a hosted application in their own folder, with a copy of the site's Web.config.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            Bootstrapper.Initialise();
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// Each test gets a fresh database made from the schema script, a request signed in as "admin"
    /// with its own session, and controllers built by the container.
    /// </summary>
    [Collection("Site")]
    public abstract class SiteTest : IDisposable
    {
        protected readonly Repository Db;

        protected SiteTest()
        {
            NewDatabase();
            SignIn("admin");
            Db = new Repository();
        }

        internal static void NewDatabase()
        {
            var dir = Path.Combine(Path.GetTempPath(), "scrum-tests", Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            using (var connection = new SQLiteConnection("Data Source=" + dir + "scrum.db"))
            {
                connection.Open();
                using (var command = new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }

        public void Dispose()
        {
            Db.Dispose();
            HttpContext.Current = null;
        }

        /// <summary>A new request from this user, with a new session.</summary>
        protected static void SignIn(string userName)
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            context.User = new GenericPrincipal(new GenericIdentity(userName), new string[0]);
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
        }

        /// <summary>A controller as the container builds it, on the current request.</summary>
        protected static T Controller<T>() where T : Controller
        {
            var controller = DependencyResolver.Current.GetService<T>();
            var request = new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData());
            controller.ControllerContext = new ControllerContext(request, controller);
            controller.Url = new UrlHelper(request);
            return controller;
        }

        /// <summary>The model of the view an action gives.</summary>
        protected static T Model<T>(ActionResult result)
        {
            return (T)Assert.IsAssignableFrom<ViewResultBase>(result).Model;
        }

        /// <summary>Validates the model as MVC's model binding does before the action runs.</summary>
        protected static void Validate(Controller controller, object model)
        {
            var metadata = ModelMetadataProviders.Current.GetMetadataForType(() => model, model.GetType());
            foreach (var result in ModelValidator.GetModelValidator(metadata, controller.ControllerContext).Validate(null))
            {
                controller.ModelState.AddModelError(result.MemberName, result.Message);
            }
        }

        protected static IEnumerable<string> Errors(Controller controller)
        {
            return controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage);
        }

        /// <summary>Fresh reads, past what the test's own repository has tracked.</summary>
        protected static T Fresh<T>(Func<Repository, T> read)
        {
            using (var repository = new Repository())
            {
                return read(repository);
            }
        }

        protected User AddUser(string name, byte isAdmin = 0)
        {
            var user = new User { Name = name, Password = name + "-pwd", Email = name + "@test", IsAdmin = isAdmin };
            Db.Add(user);
            return user;
        }

        protected static Tuple<User, Config.Profile> Role(User user, Config.Profile profile)
        {
            return Tuple.Create(user, profile);
        }

        protected User Admin
        {
            get { return Db.Single<User>(u => u.Name == "admin"); }
        }

        protected Project AddProject(string shortName, params Tuple<User, Config.Profile>[] permissions)
        {
            var project = new Project { ShortName = shortName, Name = "Projecte " + shortName };
            Db.Add(project);
            foreach (var permission in permissions)
            {
                Db.Add(new Permission { ProjectId = project.ProjectId, UserId = permission.Item1.UserId, ProfileId = (int)permission.Item2 });
            }
            return project;
        }

        protected UserHistory AddStory(Project project, string name, int priority, int statusId = 1, params decimal[] taskEstimations)
        {
            var story = new UserHistory { ProjectId = project.ProjectId, Name = name, Description = name, Priority = priority, Estimation = 5, UserHistoryStatusId = statusId };
            Db.Add(story);
            foreach (var estimation in taskEstimations)
            {
                Db.Add(new Task { UserHistoryId = story.UserHistoryId, Name = name + " tasca", Description = "d", Estimation = estimation, TaskStatusId = 1 });
            }
            return story;
        }

        /// <summary>A sprint around today with the story in it, at the story's status.</summary>
        protected Sprint AddSprint(Project project, UserHistory story, int daysBefore = 1, int daysAfter = 5)
        {
            var sprint = new Sprint { ProjectId = project.ProjectId, BeginDate = DateTime.Today.AddDays(-daysBefore), FinnishDate = DateTime.Today.AddDays(daysAfter) };
            Db.Add(sprint);
            Db.Add(new SprintBackLogUserHistory { SprintId = sprint.SprintId, UserHistoryId = story.UserHistoryId, UserHistoryStatusId = 1, ModifiedDate = DateTime.Now });
            return sprint;
        }
    }
}
