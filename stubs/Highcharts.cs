// Stand-in for DotNet.Highcharts (not served here), a plain stand-in for the chart renderer: the
// chart is rendered as an HTML table with its title, its axis titles, the categories and each
// series' values.
using System.Net;
using System.Text;
using System.Web;
using DotNet.Highcharts.Helpers;
using DotNet.Highcharts.Options;

namespace DotNet.Highcharts
{
    public class Highcharts : IHtmlString
    {
        private readonly string _name;
        private Title _title;
        private XAxis _xAxis;
        private YAxis _yAxis;
        private Series[] _series = new Series[0];

        public Highcharts(string name)
        {
            _name = name;
        }

        public Highcharts SetTitle(Title title)
        {
            _title = title;
            return this;
        }

        public Highcharts SetXAxis(XAxis xAxis)
        {
            _xAxis = xAxis;
            return this;
        }

        public Highcharts SetYAxis(YAxis yAxis)
        {
            _yAxis = yAxis;
            return this;
        }

        public Highcharts SetSeries(Series[] series)
        {
            _series = series;
            return this;
        }

        /// <summary>
        /// In this stub the chart becomes a plain HTML table: a caption, an axis-title header row,
        /// and one row per series. The name is used as the table id. DotNet.Highcharts instead
        /// writes a container element and a script that draws the chart with the Highcharts
        /// JavaScript library.
        /// </summary>
        public string ToHtmlString()
        {
            var html = new StringBuilder();
            html.AppendFormat("<table id=\"{0}\" class=\"chart\"><caption>{1}</caption>", Encode(_name), Encode(_title == null ? null : _title.Text));
            html.AppendFormat("<tr><th>{0} / {1}</th>", Encode(_xAxis == null || _xAxis.Title == null ? null : _xAxis.Title.Text), Encode(_yAxis == null || _yAxis.Title == null ? null : _yAxis.Title.Text));
            foreach (var category in (_xAxis == null ? null : _xAxis.Categories) ?? new string[0])
            {
                html.AppendFormat("<th>{0}</th>", Encode(category));
            }
            html.Append("</tr>");
            foreach (var serie in _series)
            {
                html.AppendFormat("<tr><th>{0}</th>", Encode(serie.Name));
                foreach (var value in (serie.Data == null ? null : serie.Data.Values) ?? new object[0])
                {
                    html.AppendFormat("<td>{0}</td>", Encode(value == null ? null : value.ToString()));
                }
                html.Append("</tr>");
            }
            return html.Append("</table>").ToString();
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }
    }
}

namespace DotNet.Highcharts.Helpers
{
    public class Data
    {
        public Data(object[] values)
        {
            Values = values;
        }

        public object[] Values { get; private set; }
    }
}

namespace DotNet.Highcharts.Options
{
    public class Title
    {
        public string Text { get; set; }
    }

    public class XAxisTitle
    {
        public string Text { get; set; }
    }

    public class YAxisTitle
    {
        public string Text { get; set; }
    }

    public class XAxis
    {
        public XAxisTitle Title { get; set; }
        public string[] Categories { get; set; }
    }

    public class YAxis
    {
        public YAxisTitle Title { get; set; }
    }

    public class Series
    {
        public string Name { get; set; }
        public Data Data { get; set; }
    }
}
