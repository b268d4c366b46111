/*
 * Builds the Unity container and the AutoMapper configuration at startup. Initialise builds a
 * container with three interface-to-class registrations and installs it as the MVC dependency
 * resolver. It then configures the static Mapper with all the entity-to-view-model maps and
 * returns the container; the class keeps no fields. Each map turns a data-layer entity, a sequence
 * of entities or a tuple of them into a UI model. Members marked Ignore are not written by the
 * mapping, so they are set by other code or stay at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.UI;
using AutoMapper;
using Unity;
using Scrum.Web.Helpers;
using Scrum.Web.Models;
using Scrum.Web.Models.DAL;
using Profile = Scrum.Web.Models.DAL.Profile;
using Scrum.Web.Models.UI;
using Unity.Mvc4;

namespace Scrum.Web
{
    public static class Bootstrapper
    {
        /// <summary>
        /// Initialises the bootstrapper and sets up the dependancy injection
        /// config along with AutoMapper configurations.
        /// </summary>
        /// <returns>A built and configured container.</returns>
        public static IUnityContainer Initialise()
        {
            var container = BuildUnityContainer();

            // From here on, MVC resolves through this container, so the registrations that
            // BuildUnityContainer made must already be present.
            DependencyResolver.SetResolver(new UnityDependencyResolver(container));

            RegisterAutoMapper();

            return container;
        }

        /// <summary>
        ///     Builds the unity container which takes care about dependency injections
        /// </summary>
        /// <returns></returns>
        private static IUnityContainer BuildUnityContainer()
        {
            var container = new UnityContainer();

            RegisterTypes(container);

            return container;
        }

        /// <summary>
        ///     Register the types which we want to inject
        /// </summary>
        /// <param name="container"></param>
        public static void RegisterTypes(IUnityContainer container)
        {
            // No lifetime manager is given, so Unity's default transient lifetime creates a new
            // instance each time one of these three interfaces is resolved.
            container.RegisterType<IRepository, Repository>();
            container.RegisterType<IScrumMembershipProvider, ScrumMembershipProvider>();
            container.RegisterType<IScrumRoleProvider, ScrumRoleProvider>();
        }

        /// <summary>
        ///     Register the Automapper configurations
        /// </summary>
        public static void RegisterAutoMapper()
        {
            Mapper.Initialize(cfg =>
            {
            #region Users

            // Both password fields are ignored, so an edit form mapped from a User starts with
            // them empty rather than filled from stored data.
            cfg.CreateMap<User, PersonalDataEditModel>()
                .ForMember(dto => dto.NewPassword, opt => opt.Ignore())
                .ForMember(dto => dto.ConfirmPassword, opt => opt.Ignore());

            #endregion

            #region Project
            // These three maps give no member options and rely on AutoMapper's same-name matching.
            cfg.CreateMap<Project, ProjectListModel>();
            cfg.CreateMap<Project, ProjectEditModel>();
            cfg.CreateMap<Project, ProjectDetailModel>();
            // The ProductOwner, ScrumMaster and Developer profiles are split into owners, scrum
            // masters and developers. A permission with any other profile id appears in none of the
            // lists, and a new profile needs its own member here.
            cfg.CreateMap<Project, ProjectRoleListModel>()
                .ForMember(dto => dto.Owners,
                    opt => opt.MapFrom(obj => obj.Permission.Where(cond => cond.ProfileId == (int)Config.Profile.ProductOwner).Select(us => us.User)))
                .ForMember(dto => dto.ScrumMasters,
                    opt => opt.MapFrom(obj => obj.Permission.Where(cond => cond.ProfileId == (int)Config.Profile.ScrumMaster).Select(us => us.User)))
                .ForMember(dto => dto.Developers,
                    opt => opt.MapFrom(obj => obj.Permission.Where(cond => cond.ProfileId == (int)Config.Profile.Developer).Select(us => us.User)));
            // Each User selected into Owners, ScrumMasters or Developers above is turned into a
            // list entry by this map.
            cfg.CreateMap<User, ProjectRoleListModelUser>();
            // Item1 supplies the project fields, Item2 the profile fields and Item3 the candidate
            // users; SelectedUserId is not written by the mapping.
            cfg.CreateMap<Tuple<Project, Profile, IEnumerable<User>>, ProjectCreateRoleModel>()
                .ForMember(dto => dto.ProjectId,
                    opt => opt.MapFrom(obj => obj.Item1.ProjectId))
                .ForMember(dto => dto.ProjectShortName,
                    opt => opt.MapFrom(obj => obj.Item1.ShortName))
                .ForMember(dto => dto.ProjectName,
                    opt => opt.MapFrom(obj => obj.Item1.Name))
                .ForMember(dto => dto.ProfileId,
                    opt => opt.MapFrom(obj => obj.Item2.ProfileId))
                .ForMember(dto => dto.ProfileName,
                    opt => opt.MapFrom(obj => obj.Item2.Name))
                .ForMember(dto => dto.Users,
                                       opt => opt.MapFrom(obj => obj.Item3))
                .ForMember(dto => dto.SelectedUserId,
                                        opt => opt.Ignore());
            // The sequence itself becomes Projects, with each element mapped by the
            // ProjectSelectorProjectModel map below; SelectedProjects is not written by the
            // mapping.
            cfg.CreateMap<IEnumerable<Project>, ProjectSelectorModel>()
                .ForMember(dto => dto.Projects,
                    opt => opt.MapFrom(obj => obj))
                    .ForMember(dto => dto.SelectedProjects,
                                       opt => opt.Ignore());
            cfg.CreateMap<Project, ProjectSelectorProjectModel>();

            #endregion

            #region Users
            cfg.CreateMap<User, UserListModel>();
            cfg.CreateMap<User, UserEditModel>();
            cfg.CreateMap<User, UserDetailModel>();
            // The new password fields are never copied from the User, so the form opens with both
            // blank.
            cfg.CreateMap<User, UserNewPasswordModel>()
                .ForMember(dto => dto.Password, opt => opt.Ignore())
                .ForMember(dto => dto.ConfirmPassword, opt => opt.Ignore());
            // The three role lists are not written by this map and stay at their defaults after
            // mapping.
            cfg.CreateMap<User, UserRoleListModel>()
                .ForMember(dto => dto.Owners, opt => opt.Ignore())
                .ForMember(dto => dto.ScrumMasters, opt => opt.Ignore())
                .ForMember(dto => dto.Developers, opt => opt.Ignore());

            #endregion

            #region Product backlogs
            // Finished backlog items are left out, and the rest are listed by ascending
            // priority. The sprint create screen uses the same filter and order, so both lists
            // match.
            cfg.CreateMap<Project, ProductBackLogListModel>()
                .ForMember(dto => dto.UserHistories, opt => opt.MapFrom(obj => obj.UserHistory.Where(uh => uh.UserHistoryStatusId != (int)Config.UserHistoryStatus.Finnished).OrderBy(uh => uh.Priority)));
            // CanDelete is true only when the backlog item has no tasks: with 0 tasks it is true,
            // with 2 it is false.
            cfg.CreateMap<UserHistory, ProductBackLogUserHistoryModel>()
                .ForMember(dto => dto.CanDelete, opt => opt.MapFrom(obj => obj.Task.Count == 0));
            // The statuses in Item2 become the UserHistoryStatus list through the status map
            // below, while every input field is ignored so the create form starts empty.
            cfg.CreateMap<Tuple<Project, IQueryable<UserHistoryStatus>>, ProductBackLogCreateModel>()
                .ForMember(dto => dto.ProjectId, opt => opt.MapFrom(obj => obj.Item1.ProjectId))
                .ForMember(dto => dto.ProjectName, opt => opt.MapFrom(obj => obj.Item1.Name))
                .ForMember(dto => dto.Name, opt => opt.Ignore())
                .ForMember(dto => dto.UserHistoryStatusId, opt => opt.Ignore())
                .ForMember(dto => dto.Priority, opt => opt.Ignore())
                .ForMember(dto => dto.Description, opt => opt.Ignore())
                .ForMember(dto => dto.Estimation, opt => opt.Ignore())
                .ForMember(dto => dto.UserHistoryStatus, opt => opt.MapFrom(obj => obj.Item2));
            cfg.CreateMap<UserHistory, ProductBackLogEditModel>();
            cfg.CreateMap<UserHistoryStatus, ProductBackLogUserHistoryStatusModel>();
            #endregion

            #region Sprints
            // The current sprint is one whose BeginDate and FinnishDate range includes today, both
            // ends inclusive. At most one sprint may match, because SingleOrDefault throws when
            // two do. With no match, BeginDate and FinnishDate are null and SprintId is 0. Tasks
            // takes the user histories linked to the current sprint and sorts them by priority. It
            // then flattens their tasks in that order: priority 1 with task C and priority 2 with
            // tasks A and B give C, A, B. With no current sprint, DefaultIfEmpty supplies a new
            // Sprint() so that Single still has one element to read.
            cfg.CreateMap<Project, SprintListModel>()
                .ForMember(dto => dto.CanCreateSprint, opt => opt.Ignore())
                .ForMember(dto => dto.CanFinnishSprint, opt => opt.Ignore())
                .ForMember(dto => dto.CanAssignOrFinnishTask, opt => opt.Ignore())
                .ForMember(dto => dto.BeginDate,
                           opt => opt.MapFrom(obj => obj.Sprint.Any(spr => (spr.BeginDate <= DateTime.Today && DateTime.Today <= spr.FinnishDate)) ? (DateTime?)obj.Sprint.SingleOrDefault(spr => (spr.BeginDate <= DateTime.Today && DateTime.Today <= spr.FinnishDate)).BeginDate : null))
                .ForMember(dto => dto.FinnishDate,
                           opt => opt.MapFrom(obj => obj.Sprint.Any(spr => (spr.BeginDate <= DateTime.Today && DateTime.Today <= spr.FinnishDate)) ? (DateTime?)obj.Sprint.SingleOrDefault(spr => (spr.BeginDate <= DateTime.Today && DateTime.Today <= spr.FinnishDate)).FinnishDate : null))
                .ForMember(dto => dto.SprintId,
                           opt => opt.MapFrom(obj => obj.Sprint.Any(spr => (spr.BeginDate <= DateTime.Today && DateTime.Today <= spr.FinnishDate)) ? obj.Sprint.SingleOrDefault(spr => (spr.BeginDate <= DateTime.Today && DateTime.Today <= spr.FinnishDate)).SprintId : 0))
                .ForMember(dto => dto.Tasks,
                           opt => opt.MapFrom(obj => obj.UserHistory.Where(usr => (usr.SprintBackLogUserHistory.Any(sprbl => sprbl.SprintId == obj.Sprint.Where(spr => (spr.BeginDate.Date <= DateTime.Today && DateTime.Today <= spr.FinnishDate.Date)).DefaultIfEmpty(new Sprint()).Single().SprintId))).OrderBy(uh => uh.Priority).SelectMany(uh => uh.Task)));
            // The begin and finish dates are not written by the mapping, so they stay at their
            // defaults.
            cfg.CreateMap<Project, SprintCreateModel>()
                .ForMember(dto => dto.BeginDate, opt => opt.Ignore())
                .ForMember(dto => dto.FinnishDate, opt => opt.Ignore())
                .ForMember(dto => dto.UserHistories, opt => opt.MapFrom(obj => obj.UserHistory.Where(uh => uh.UserHistoryStatusId != (int)Config.UserHistoryStatus.Finnished).OrderBy(uh => uh.Priority)));
            // TotalTaskEstimation adds the task estimates: tasks of 3 and 5 give 8, and a history
            // with no tasks gives 0.
            cfg.CreateMap<UserHistory, SprintUserHistoryModel>()
                .ForMember(dto => dto.Selected, opt => opt.Ignore())
                .ForMember(dto => dto.TotalTaskEstimation, opt => opt.MapFrom(obj => obj.Task.Sum(task => task.Estimation)));
            // TaskStatus takes the status name, not the object. TotalWorkLog sums TimeSpent over
            // all work log entries. An unassigned task gets an empty AssignedUserName instead of
            // failing on a null User.
            cfg.CreateMap<Task, SprintTaskModel>()
                .ForMember(dto => dto.ProjectId, opt => opt.MapFrom(obj => obj.UserHistory.ProjectId))
                .ForMember(dto => dto.Developers, opt => opt.Ignore())
                .ForMember(dto => dto.TaskStatus, opt => opt.MapFrom(obj => obj.TaskStatus.Name))
                .ForMember(dto => dto.TotalWorkLog, opt => opt.MapFrom(obj => obj.WorkLog.Sum(wl => wl.TimeSpent)))
                .ForMember(dto => dto.AssignedUserName, opt => opt.MapFrom(obj => obj.User != null ? obj.User.Name : string.Empty));
            // Each Task in the history is turned into a SprintTaskModel by the map above.
            cfg.CreateMap<UserHistory, SprintEditModel>()
                .ForMember(dto => dto.Tasks, opt => opt.MapFrom(obj => obj.Task));
            // Only the user history's data reaches the result: UserHistoryName comes from its
            // Name, and the remaining task-specific members are left unset.
            cfg.CreateMap<UserHistory, SprintTaskModel>()
                .ForMember(dto => dto.TaskId, opt => opt.Ignore())
                .ForMember(dto => dto.TaskStatusId, opt => opt.Ignore())
                .ForMember(dto => dto.TaskStatus, opt => opt.Ignore())
                .ForMember(dto => dto.AssignedUserId, opt => opt.Ignore())
                .ForMember(dto => dto.UserHistoryName, opt => opt.MapFrom(obj => obj.Name))
                .ForMember(dto => dto.Name, opt => opt.Ignore())
                .ForMember(dto => dto.Description, opt => opt.Ignore())
                .ForMember(dto => dto.Developers, opt => opt.Ignore())
                .ForMember(dto => dto.TotalWorkLog, opt => opt.Ignore())
                .ForMember(dto => dto.AssignedUserName, opt => opt.Ignore());
            cfg.CreateMap<User, SprintUserModel>();
            // ProjectId comes from the task's user history; the developer list and SprintId are
            // not written by the mapping.
            cfg.CreateMap<Task, SprintAssignTaskModel>()
                .ForMember(dto => dto.ProjectId, opt => opt.MapFrom(obj => obj.UserHistory.ProjectId))
                .ForMember(dto => dto.Developers, opt => opt.Ignore())
                .ForMember(dto => dto.SprintId, opt => opt.Ignore());
            // AssignedUserName reads User.Name with no null check, unlike the SprintTaskModel map.
            // The task therefore needs an assigned user before it is mapped here.
            cfg.CreateMap<Task, SprintFinnishTaskModel>()
                .ForMember(dto => dto.ProjectId, opt => opt.MapFrom(obj => obj.UserHistory.ProjectId))
                .ForMember(dto => dto.AssignedUserName, opt => opt.MapFrom(obj => obj.User.Name))
                .ForMember(dto => dto.WorkLogItem, opt => opt.Ignore())
                .ForMember(dto => dto.SprintId, opt => opt.Ignore());
            #endregion

            #region Statistics
            // Every sprint of the project is listed, past and current alike, each through the
            // StatsSprintModel map.
            cfg.CreateMap<Project, StatsListModel>()
                .ForMember(dto => dto.Sprints, opt => opt.MapFrom(obj => obj.Sprint));
            // The sprint's user histories are reached through its SprintBackLogUserHistory link
            // rows, and Chart is not written by the mapping.
            cfg.CreateMap<Sprint, StatsSprintModel>()
                .ForMember(dto => dto.UserHistories, opt => opt.MapFrom(obj => obj.SprintBackLogUserHistory.Select(us => us.UserHistory)))
                .ForMember(dto => dto.Chart, opt => opt.Ignore());
            // NumberOfTasks counts the tasks and TotalTaskEstimation sums their estimates, so a
            // history with no tasks gives 0 for both.
            cfg.CreateMap<UserHistory, StatsUserHistoryModel>()
                .ForMember(dto => dto.TotalTaskEstimation, opt => opt.MapFrom(obj => obj.Task.Sum(t => t.Estimation)))
                .ForMember(dto => dto.NumberOfTasks, opt => opt.MapFrom(obj => obj.Task.Count));
            #endregion
            });
        }
    }
}
