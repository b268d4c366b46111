using AutoMapper;
using PagedList;
using Scrum.Web.Helpers;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace Scrum.Web.Controllers
{
    /// <summary>
    /// Controller Sprint
    /// </summary>
    public class SprintController : Controller
    {
        private readonly IRepository _repository;
        private readonly IScrumMembershipProvider _membershipService;
        private readonly IScrumRoleProvider _authorizationService;

        /// <summary>
        /// Inicialitza una nova instància de la classe controlador
        /// </summary>
        /// <param name="repository">Repositori 'Entity Framework'</param>
        /// <param name="membershipService">Proveidor de dades de SQL Server per als membres dels lloguers</param>
        /// <param name="authorizationService">Proveidor de dades de SQL Server per als rols dels lloguers</param>
        public SprintController(IRepository repository, IScrumMembershipProvider membershipService, IScrumRoleProvider authorizationService)
        {
            _repository = repository;
            _membershipService = membershipService;
            _authorizationService = authorizationService;
        } // SprintController
		
		/// <summary>
        /// Mètode acció per el Índex de la classe Sprint. Retorna un llistat de 'Sprint' existents a la BBDD.
        /// </summary>
        /// <param name="projectId">Id del projecte al qual s'aplica la pàgina</param>
        /// <param name="page">Nº de pàgina a mostrar</param>
        /// <returns>Acció d'una vista</returns>
        public ActionResult Index(int? projectId, int? page)
        {
            var selectedProjects = _membershipService.GetSelectedProjects();
            var userId = (int)_membershipService.GetUser().ProviderUserKey;
            // Only projects selected through the membership service are listed.
            var projects = _repository.Query<Project>(proj => selectedProjects.Contains(proj.ProjectId));
            var model = Mapper.Map<IEnumerable<SprintListModel>>(projects);

            foreach (var item in model)
            {
                var pageNumber = 1;
                
                // The requested page only applies to the project whose id matches projectId. For
                // example, with projectId=3 and page=2, project 3 shows page 2 and every other
                // project shows page 1.
                if (item.ProjectId == projectId && page != null)
                {
                    pageNumber = (int)page;
                }

                // Replaces the task list with a single page of Config.PageSize items.
                item.Tasks = item.Tasks.ToPagedList(pageNumber, Config.PageSize);
                
                // Only a Developer on this project may assign or finish tasks.
                item.CanAssignOrFinnishTask = _repository.All<Permission>().Any(per => per.ProjectId == item.ProjectId && per.ProfileId == (int)Config.Profile.Developer && per.UserId == userId);
                // A Product Owner or a Developer on this project may create sprints.
                item.CanCreateSprint = _repository.All<Permission>().Any(per => per.ProjectId == item.ProjectId && (per.ProfileId == (int)Config.Profile.ProductOwner || per.ProfileId == (int)Config.Profile.Developer) && per.UserId == userId);
                item.CanFinnishSprint = CanFinnishSprint(item.ProjectId, userId);
            }

            return View(model);
        } // Index

        /// <summary>
        /// Mètode acció per la pàgina de gestió de tasques. Mostra la història d'usuari i el llistat amb tots els tasques
        /// </summary>
        /// <param name="id">Id de la història d'usuari</param>
        /// <param name="projectId">Id del projecte</param>
        /// <returns>Acció d'una vista</returns>
        public ActionResult ManageTasks(long id = 0, int? projectId = 0)
        {
            var userHistory = _repository.Single<UserHistory>(id);
            var model = Mapper.Map<SprintEditModel>(userHistory);

            return View(model);
        } // ManageTasks

        /// <summary>
        /// Mètode acció per la pàgina de creació de nova tasca. Mostra la història d'usuari i el formulari per poder crear una tasca
        /// </summary>
        /// <param name="userHistoryid">Id de la història d'usuari</param>
        /// <returns>Acció d'una vista</returns>
        public ActionResult CreateTask(long userHistoryid = 0)
        {
            var userHistory = _repository.Single<UserHistory>(userHistoryid);
            var model = Mapper.Map<SprintTaskModel>(userHistory);

            return View(model);
        }

        /// <summary>
        /// Mètode acció que grava a la BBDD la nova tasca creada
        /// </summary>
        /// <param name="model">Model de la tasca</param>
        /// <returns>Acció d'una vista</returns>
        [HttpPost]
        public ActionResult CreateTask(SprintTaskModel model)
        {
            if (ModelState.IsValid)
            {
                //Inserta a la BBDD la nova tasca
                var task = new Models.DAL.Task();
                task.UserHistoryId = model.UserHistoryId;
                // New tasks always start as pending and without an assigned user.
                task.TaskStatusId = (int)Config.TaskStatus.Pending;
                task.Description = model.Description;
                task.Estimation = model.Estimation;
                task.Name = model.Name;

                _repository.Add(task);
                _repository.SaveChanges();
                
                // Goes back to the task list of the same story, keeping the project id in the
                // route.
                return RedirectToAction("ManageTasks", new { id = model.UserHistoryId, projectId = model.ProjectId });
            }

            //Si ha més de 1 error de validació recarrega la pàgina amb la informació i llista d'errors
            return View(model);
        } // CreateTask

        /// <summary>
        /// Mètode acció per la pàgina de creació de nous Sprints. Mostra el calendari i les historïes d'usuari disponibñes per afegir al Sprint
        /// </summary>
        /// <param name="projectId">Id del projecte</param>
        /// <returns>Acció d'una vista</returns>
        public ActionResult Create(int? projectId)
        {
            var project = _repository.Single<Project>(projectId);

            if (project == null)
            {
                return HttpNotFound();
            }

            var model = Mapper.Map<SprintCreateModel>(project);

            //Javascripts scripts
            ViewBag.Scripts = new string[] { "/Scripts/Sprint/Create.js" };

            return View(model);
        }

        /// <summary>
        /// Grava a la BBDD el nou Sprint
        /// </summary>
        /// <param name="model">Model amb la informació del sprint</param>
        /// <returns>Acció d'una vista</returns>
        [HttpPost]
        public ActionResult Create(SprintCreateModel model)
        {
            if (ModelState.IsValid)
            {
                bool missingTasks = false;

                //Comprova que hi hagi tasques creades per les històries que s'assignen al sprint
                foreach (var item in model.UserHistories)
                {
                    // Every selected story must already have at least one task. A single story
                    // without tasks blocks the whole sprint, and nothing is written.
                    if (item.Selected && _repository.Query<Models.DAL.Task>(task => task.UserHistoryId == item.UserHistoryId).Count() == 0)
                    {
                        missingTasks = true;
                    }
                }

                if (missingTasks)
                {
                    // The empty key makes this a model-level error rather than one tied to a
                    // field.
                    ModelState.AddModelError(string.Empty, "Existeixen històries d'usuari que no tenen tasques assignades.");
                }
                else
                {
                    //Grava a la BBDD el Sprint
                    Sprint sprint = new Sprint();
                    sprint.ProjectId = model.ProjectId;
                    // Casting the nullable dates throws if either is null, so validation must
                    // guarantee both are present.
                    sprint.BeginDate = (DateTime)model.BeginDate;
                    sprint.FinnishDate = (DateTime)model.FinnishDate;
                    _repository.Add(sprint);
                    // Saved before the loop so that sprint.SprintId holds the generated key that
                    // each backlog row below refers to.
                    _repository.SaveChanges();

                    //Grava a la BBDD les històries d'usuari assignades al Sprint
                    foreach (var item in model.UserHistories)
                    {
                        if (item.Selected)
                        {
                            SprintBackLogUserHistory userhistorysprint = new SprintBackLogUserHistory();
                            userhistorysprint.SprintId = sprint.SprintId;
                            userhistorysprint.UserHistoryId = item.UserHistoryId;
                            userhistorysprint.UserHistoryStatusId = item.UserHistoryStatusId;
                            // Local server time, as in the other ModifiedDate and DateInserted
                            // values.
                            userhistorysprint.ModifiedDate = DateTime.Now;

                            _repository.Add(userhistorysprint);
                            _repository.SaveChanges();
                        }
                    }

                    return RedirectToAction("Index");
                }

            }

            //Si ha més de 1 error de validació recarrega la pàgina amb la informació i llista d'errors
            var project = _repository.Single<Project>(model.ProjectId);
            var newmodel = Mapper.Map<SprintCreateModel>(project);

            //Javascripts scripts
            ViewBag.Scripts = new string[] { "/Scripts/Sprint/Create.js" };

            return View(newmodel);
        }

        /// <summary>
        /// Mètode acció per donar per finnalitzat un sprint en forçar que la data de finalització sigui el dia abans
        /// </summary>
        /// <param name="sprintId">Id del sprint</param>
        /// <returns>Redirecció a la pàgina del llistat de sprints</returns>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult FinnishSprint(int? sprintId)
        {
            //Comprova que l'objecte a modificar no sigui null
            var sprint = _repository.Single<Sprint>(sprintId);

            if (sprint == null)
            {
                return HttpNotFound();
            }

            var userId = (int)_membershipService.GetUser().ProviderUserKey;
            // Only a Product Owner or Scrum Master of the sprint's project may finish it. Anyone
            // else gets 403.
            if (!CanFinnishSprint(sprint.ProjectId, userId))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            //Grava a la BBDD el canvi a finalitzar el sprint
            sprint.FinnishDate = DateTime.Today.AddDays(-1);
            _repository.SaveChanges();

            return RedirectToAction("Index");
        }

        /// <summary>
        /// Mètode acció per la pàgina d'edició d'existent. Afegeix la possibilitat de canviar de la història d'usuari associada a la tasca.
        /// </summary>
        /// <param name="id">Id de la tasca</param>
        /// <returns>Visualització de la pàgina d'edició</returns>
        public ActionResult EditTask(int? id)
        {
            var task = _repository.Single<Models.DAL.Task>(id);

            if (task == null)
            {
                return HttpNotFound();
            }
                        
            var model = Mapper.Map<SprintTaskModel>(task);

            return View(model);
        }

        /// <summary>
        /// Mètode acció que grava a la BBDD la tasca editada
        /// </summary>
        /// <param name="model">Model de la tasca</param>
        /// <returns>Acció d'una vista</returns>
        [HttpPost]
        public ActionResult EditTask(SprintTaskModel model)
        {
            if (ModelState.IsValid)
            {
                //Modifica a la BBDD la tasca
                var task = _repository.Single<Models.DAL.Task>(model.TaskId);
                task.UserHistoryId = model.UserHistoryId;
                task.Description = model.Description;
                task.Estimation = model.Estimation;
                task.Name = model.Name;
                _repository.SaveChanges();

                return RedirectToAction("ManageTasks", new { id = model.UserHistoryId, projectId = model.ProjectId });
            }

            //Si ha més de 1 error de validació recarrega la pàgina amb la informació i llista d'errors
            return View(model);
        }

        /// <summary>
        /// Mètode acció per treure l'assignació de la tasca.
        /// </summary>
        /// <param name="id">Id de la tasca</param>
        /// <param name="sprintId">Id del sprint</param>
        /// <returns>Visualització de la pàgina d'edició</returns>
        public ActionResult UnassignTask(int? id, long? sprintId)
        {
            var task = _repository.Single<Models.DAL.Task>(id);

            if (task == null)
            {
                return HttpNotFound();
            }

            //Canvia l'estat de la tasca associada
            task.AssignedUserId = null;
            task.TaskStatusId = (int)Config.TaskStatus.Pending;

            //Canvia l'estat de la història d'usuari i grava la modificació
            var historySprint = _repository.Single<SprintBackLogUserHistory>(obj => obj.SprintId == sprintId && obj.UserHistoryId == task.UserHistoryId);
            // The story's status in this sprint becomes the lowest status id among all its tasks,
            // so it follows its least advanced task. For example, with one task finished and
            // another still pending, it takes whichever of those two ids is lower. The task's own
            // status is changed above before this minimum is read through its user history.
            var userHistoryStatus = task.UserHistory.Task.Min(t => t.TaskStatusId);
            historySprint.UserHistoryStatusId = userHistoryStatus;
            historySprint.ModifiedDate = DateTime.Now;
            _repository.SaveChanges();

            return RedirectToAction("Index");
        }

        /// <summary>
        /// Mètode acció per la pàgina per assignar la tasca a un usuari.
        /// </summary>
        /// <param name="id">Id de la tasca</param>
        /// <param name="sprintId">Id del sprint</param>
        /// <returns>Visualització de la pàgina d'edició</returns>
        public ActionResult AssignTask(int? id, long? sprintId)
        {
            var task = _repository.Single<Models.DAL.Task>(id);
            var usersWithPermission = _repository.Query<User>(user => user.Permission.Any(pr => pr.ProfileId == (int)Config.Profile.Developer && pr.ProjectId == task.UserHistory.ProjectId));

            if (task == null)
            {
                return HttpNotFound();
            }

            //Mapeja el model a la vista
            var model = Mapper.Map<SprintAssignTaskModel>(task);
            // A missing sprintId becomes 0 here, whereas AddWorkLog and FinnishTask read .Value
            // and throw instead.
            model.SprintId = sprintId.GetValueOrDefault();
            model.Developers = new List<SprintUserModel>();

            foreach (var user in usersWithPermission)
            {
                model.Developers.Add(Mapper.Map<SprintUserModel>(user));
            }

            return View(model);
        }

        /// <summary>
        /// Mètode acció que grava a la BBDD l'assignació de la tasca
        /// </summary>
        /// <param name="model">Model de la tasca</param>
        /// <returns>Acció d'una vista</returns>
        [HttpPost]
        public ActionResult AssignTask(SprintAssignTaskModel model)
        {
            if (ModelState.IsValid)
            {
                //Canvia l'estat de la tasca associada
                var task = _repository.Single<Models.DAL.Task>(model.TaskId);
                task.AssignedUserId = model.AssignedUserId;
                task.TaskStatusId = (int)Config.TaskStatus.InProcess;

                //Canvia l'estat de la història d'usuari i grava la modificació
                var historySprint = _repository.Single<SprintBackLogUserHistory>(obj => obj.SprintId == model.SprintId && obj.UserHistoryId == model.UserHistoryId);
                // Same rule as when unassigning: the story in this sprint takes the lowest status
                // id among its tasks. The task was just set to in process above, before this
                // minimum is read.
                var userHistoryStatus = task.UserHistory.Task.Min(t => t.TaskStatusId);
                historySprint.UserHistoryStatusId = userHistoryStatus;
                historySprint.ModifiedDate = DateTime.Now;
                _repository.SaveChanges();

                return RedirectToAction("Index");
            }

            ///Model has errors so resend it
            return View(model);
        }

        /// <summary>
        /// Mètode acció per la pàgina per assignar les hores de treball realitzat fins al moment per una tasca.
        /// </summary>
        /// <param name="id">Id de la tasca</param>
        /// <param name="sprintId">Id del sprint</param>
        /// <returns>Visualització de la pàgina d'edició</returns>
        public ActionResult AddWorkLog(int? id, long? sprintId)
        {
            var task = _repository.Single<Models.DAL.Task>(id);

            if (task == null)
            {
                return HttpNotFound();
            }

            //Mapeja el model a la vista
            var model = Mapper.Map<SprintFinnishTaskModel>(task);
            // Throws if no sprintId was supplied.
            model.SprintId = sprintId.Value;

            return View(model);
        }

        /// <summary>
        /// Mètode acció que grava a la BBDD les hores de treball realitzat fins al moment per la tasca.
        /// </summary>
        /// <param name="model">Model de la tasca</param>
        /// <returns>Acció d'una vista</returns>
        [HttpPost]
        public ActionResult AddWorkLog(SprintFinnishTaskModel model)
        {
            if (ModelState.IsValid)
            {
                //Inserta a la BBDD l'entrada de WorkLogItem
                var workLog = new WorkLog();
                workLog.TaskId = model.TaskId;
                // The cast throws when AssignedUserId is null, so work can only be logged on a
                // task that has an assigned user.
                workLog.UserId = (int)model.AssignedUserId;
                workLog.SprintId = model.SprintId;
                workLog.TimeSpent = model.WorkLogItem;
                workLog.DateInserted = DateTime.Now;
                _repository.Add(workLog);

                // Only a work log row is added. The task and story statuses stay as they are.
                _repository.SaveChanges();

                return RedirectToAction("Index");
            }

            //Model has errors so resend it
            return View(model);
        }

        /// <summary>
        /// Mètode acció per la pàgina per finalitzar una tasca.
        /// </summary>
        /// <param name="id">Id de la tasca</param>
        /// <param name="sprintId">Id del sprint</param>
        /// <returns>Visualització de la pàgina d'edició</returns>
        public ActionResult FinnishTask(int? id, long? sprintId)
        {

            var task = _repository.Single<Models.DAL.Task>(id);

            if (task == null)
            {
                return HttpNotFound();
            }

            //Mapeja el model a la vista
            var model = Mapper.Map<SprintFinnishTaskModel>(task);
            // Throws if no sprintId was supplied.
            model.SprintId = sprintId.Value;

            return View(model);
        }

        /// <summary>
        /// Mètode acció que grava a la BBDD les hores de treball realitzat per la tasca i la dona per finalitzada.
        /// </summary>
        /// <param name="model">Model de la tasca</param>
        /// <returns>Acció d'una vista</returns>
        [HttpPost]
        public ActionResult FinnishTask(SprintFinnishTaskModel model)
        {
            if (ModelState.IsValid)
            {
                //Inserta a la BBDD l'entrada de WorkLog
                var workLog = new WorkLog();
                workLog.TaskId = model.TaskId;
                // As in AddWorkLog, the task must have an assigned user or the cast throws.
                workLog.UserId = (int)model.AssignedUserId;
                workLog.SprintId = model.SprintId;
                workLog.TimeSpent = model.WorkLogItem;
                workLog.DateInserted = DateTime.Now;
                _repository.Add(workLog);

                //Finalitza la tasca
                var task = _repository.Single<Models.DAL.Task>(model.TaskId);
                task.TaskStatusId = (int)Config.TaskStatus.Finnished;

                //Canvia l'estat de la història d'usuari i grava la modificació
                var historySprint = _repository.Single<SprintBackLogUserHistory>(obj => obj.SprintId == model.SprintId && obj.UserHistoryId == model.UserHistoryId);
                // The finished status is set on the task before this minimum is taken. The story
                // only reaches the finished id once no task of it has a lower status id.
                var userHistoryStatus = task.UserHistory.Task.Min(t => t.TaskStatusId);
                historySprint.UserHistoryStatusId = userHistoryStatus;
                historySprint.ModifiedDate = DateTime.Now;

                // One save persists the work log, the task status and the story status together.
                _repository.SaveChanges();

                return RedirectToAction("Index");
            }

            //Model has errors so resend it
            return View(model);
        }

        /// <summary>
        /// Mètode acció per la pàgina per esborrar una tasca.
        /// </summary>
        /// <param name="id">Id de la tasca</param>
        /// <returns>Retorna a la pàgina de manteniment de tasques de la història d'usuari</returns>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteTask(int? id)
        {
            var task = _repository.Single<Models.DAL.Task>(id);

            if (task == null)
            {
                return HttpNotFound();
            }

            // Both values are read before the delete because the task is gone afterwards, and they
            // are needed for the redirect.
            var userHistoryId = task.UserHistoryId;
            var projectId = task.UserHistory.ProjectId;

            //Només un membre del projecte pot esborrar les seves tasques
            var userId = (int)_membershipService.GetUser().ProviderUserKey;
            // Any permission on the project is enough here, whatever its profile.
            if (!_repository.All<Permission>().Any(per => per.ProjectId == projectId && per.UserId == userId))
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
       
            _repository.Delete<Models.DAL.Task>(id);
            _repository.SaveChanges();

            return RedirectToAction("ManageTasks", new { id = userHistoryId, projectid = projectId });
        } // DeleteTask

        //Només el Product Owner o l'Scrum Master del projecte poden finalitzar el sprint
        private bool CanFinnishSprint(int projectId, int userId)
        {
            // The user needs a Product Owner or Scrum Master permission on this project. This is
            // shared by Index, which uses it to show the action, and FinnishSprint, which uses it
            // to enforce it.
            return _repository.All<Permission>().Any(per => per.ProjectId == projectId && (per.ProfileId == (int)Config.Profile.ProductOwner || per.ProfileId == (int)Config.Profile.ScrumMaster) && per.UserId == userId);
        } // CanFinnishSprint

        protected override void Dispose(bool disposing)
        {
            // The controller disposes the injected repository, so that instance must not outlive
            // this controller.
            _repository.Dispose();
            base.Dispose(disposing);
        } // Dispose
    }
}
