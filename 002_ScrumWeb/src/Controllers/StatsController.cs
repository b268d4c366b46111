/*
 * Serves the statistics pages: a list of the projects the current member has selected, with each
 * project's sprints paged, and a burndown chart for a single sprint. Index maps the selected
 * projects through AutoMapper and pages every project's sprint list. ShowStats samples ten dates
 * across the sprint and builds two series over them: an ideal line falling evenly from the total
 * task estimation to zero, and a real line of estimation minus work logged up to each date. The
 * repository is disposed together with the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AutoMapper;
using PagedList;
using Scrum.Web.Helpers;
using Scrum.Web.Models.DAL;
using Scrum.Web.Models.UI;
using DotNet.Highcharts.Options;
using DotNet.Highcharts;
using DotNet.Highcharts.Helpers;

namespace Scrum.Web.Controllers
{
    public class StatsController : Controller
    {
        private readonly IRepository _repository;
        private readonly IScrumMembershipProvider _membershipService;
        private readonly IScrumRoleProvider _authorizationService;

        public StatsController(IRepository repository, IScrumMembershipProvider membershipService, IScrumRoleProvider authorizationService)
        {
            _repository = repository;
            _membershipService = membershipService;
            _authorizationService = authorizationService;
        }

        public ActionResult Index(int? projectId, int? page)
        {
            var selectedProjects = _membershipService.GetSelectedProjects();

            var projects = _repository.Query<Project>(proj => selectedProjects.Contains(proj.ProjectId));

            var model = Mapper.Map<IEnumerable<StatsListModel>>(projects);
            foreach (var item in model)
            {
                var pageNumber = 1;
                // The requested page applies only to the project named by projectId, and every
                // other project shows its first page; e.g. projectId=3, page=2 puts project 3 on
                // page 2 and the rest on page 1.
                if (item.ProjectId == projectId && projectId != null)
                    pageNumber = page ?? 1;
                item.Sprints = item.Sprints.ToPagedList(pageNumber, Config.PageSize);
            }

            return View(model);
        }


        public ActionResult ShowStats(long id = 0)
        {
            var sprint = _repository.Single<Sprint>(id);
            if (sprint == null)
                return HttpNotFound();

            var model = Mapper.Map<StatsSprintModel>(sprint);

            string[] categories = new string[10];
            for (int i = 0; i < 10; i++)
            {
                // Ten sample points span the sprint, from BeginDate at i=0 to BeginDate plus
                // NumberOfElapsedDays at i=9; e.g. with 18 elapsed days the labels step by 2 days.
                categories[i] = model.BeginDate.AddDays(i * model.NumberOfElapsedDays / 9).ToString("dd/MM");
            }
            object[] seriesIdeal = new object[10];
            object[] seriesReal = new object[10];
            var totalEstimation = model.UserHistories.Sum(obj => obj.TotalTaskEstimation);

            //Creació del ideal
            for (int i = 0; i < 10; i++)
            {
                // The ideal line drops by a ninth of the total at each point, reaching zero at
                // i=9; e.g. a total of 90 gives 90, 80, …, 0.
                seriesIdeal[i] = Decimal.Round(totalEstimation - (i * totalEstimation) / 9, 2);
            }
            for (int i = 0; i < 10; i++)
            {
                //Creació del real
                var day = model.BeginDate.AddDays(i * model.NumberOfElapsedDays / 9).Date;
                // Points on or after today are left null in seriesReal, so the real line stops
                // before the current day.
                if (day >= DateTime.Today) break;
                // This sums all logged time for the sprint up to that day, not just that day's
                // work. The nullable cast makes Sum return null when there are no logs, which then
                // becomes 0.
                var workedTime = _repository.Query<WorkLog>(obj =>
                    obj.SprintId == model.SprintId && obj.DateInserted <= day).Sum(obj => (decimal?)obj.TimeSpent) ?? 0;
                seriesReal[i] = totalEstimation - workedTime;
            }

            Series serieIdeal = new Series
                                    {
                                        Name = "Ideal",
                                        Data = new Data(seriesIdeal)
                                    };
            
            Series serieReal = new Series
            {
                Name = "Real",
                Data = new Data(seriesReal)
            };

            var chart = new Highcharts("chart")
                .SetTitle(new Title { Text = "Gràfica BurnDown" })
                .SetXAxis(new XAxis
                              {
                                  Title = new XAxisTitle { Text = "Dies" },
                                  Categories = categories
                              })
                .SetYAxis(new YAxis { Title = new YAxisTitle { Text = "Temps" } })

                .SetSeries(new[] { serieIdeal, serieReal });

            model.Chart = chart;

            return View(model);
        }

        /// <summary>
        /// The repository is disposed whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _repository.Dispose();
            base.Dispose(disposing);
        }
    }
}
