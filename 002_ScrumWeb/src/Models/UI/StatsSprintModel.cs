/*
 * Statistics model for one sprint: its project, its date range, its user stories, and a Highcharts
 * chart object supplied by the caller for rendering. The duration is computed from the two dates
 * rather than stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DotNet.Highcharts;


namespace Scrum.Web.Models.UI
{
    public class StatsSprintModel
    {
        [Display(Name = "Codi esprint")]
        public long SprintId { get; set; }
        public int ProjectId { get; set; }
        [Display(Name = "Projecte")]
        [Editable(false)]
        public string ProjectName { get; set; }
        [Display(Name = "Data inici esprint")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:dd/MM/yyyy}")]
        [Editable(false)]

        public DateTime BeginDate { get; set; }

        [Display(Name = "Data fi esprint")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        [Editable(false)]
        public DateTime FinnishDate { get; set; }
        [Display(Name = "Durada")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public string ElapsedDays
        {
            get
            {
                // Wraps the day count as text, so 9 becomes "9 dies".
                return string.Format("{0} dies", this.NumberOfElapsedDays);
            }
        }
        public int NumberOfElapsedDays
        {
            get
            {
                // TotalDays is fractional and Convert.ToInt32 rounds half to even, so a span of
                // 9.5 days gives 10 while 8.5 gives 8. A finish date before the start gives a
                // negative count.
                return Convert.ToInt32((this.FinnishDate - this.BeginDate).TotalDays);
            }
        }
        public IEnumerable<StatsUserHistoryModel> UserHistories { get; set; }
        public Highcharts Chart { get; set; }
    }
}
