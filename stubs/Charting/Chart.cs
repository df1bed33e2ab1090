// Stand-in for System.Web.UI.DataVisualization.Charting (Mono has no System.Web.DataVisualization.dll):
// only what Line_graph calls. A plain renderer: each series as its legend text, a simple SVG line and its (x, y) points.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType { Line }

    public class Axis
    {
        public double Maximum { get; set; } = double.NaN;
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Axis AxisY { get; } = new Axis();
    }

    public class ChartAreaCollection : Collection<ChartArea> { }

    public class DataPoint
    {
        public string X { get; set; }
        public double Y { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            object[] xs = xValue.Cast<object>().ToArray();
            // Only the first Y array is read and any others are ignored, whereas the real
            // DataBindXY binds each array to a further Y value of every point.
            object[] ys = yValues[0].Cast<object>().ToArray();
            for (int i = 0; i < xs.Length && i < ys.Length; i++)
            {
                Add(new DataPoint { X = Convert.ToString(xs[i], CultureInfo.InvariantCulture), Y = Convert.ToDouble(ys[i], CultureInfo.InvariantCulture) });
            }
        }
    }

    public class Series
    {
        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public string LegendText { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class SeriesCollection : Collection<Series>
    {
        public Series Add(string name)
        {
            Series series = new Series { Name = name };
            Add(series);
            return series;
        }

        public Series this[string name]
        {
            get { return this.First(s => s.Name == name); }
        }
    }

    [ParseChildren(true)]
    public class Chart : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SeriesCollection Series { get; } = new SeriesCollection();

        protected override void Render(HtmlTextWriter writer)
        {
            const int width = 600, height = 300;
            // With no AxisY.Maximum set, this stub scales to a fixed 100 and clips higher values
            // to the top edge, while the real chart works out the axis maximum from the data.
            double max = ChartAreas.Count > 0 && !double.IsNaN(ChartAreas[0].AxisY.Maximum) ? ChartAreas[0].AxisY.Maximum : 100d;
            writer.Write("<div id=\"" + ClientID + "\" class=\"chart\">");
            foreach (Series series in Series)
            {
                int n = series.Points.Count;
                string points = string.Join(" ", series.Points.Select((p, i) => string.Format(CultureInfo.InvariantCulture, "{0:0.#},{1:0.#}",
                    n > 1 ? i * width / (n - 1.0) : 0, height - Math.Min(p.Y, max) * height / max)));
                writer.Write("<div class=\"series\" data-name=\"" + HttpUtility.HtmlAttributeEncode(series.Name) + "\"><b>" + HttpUtility.HtmlEncode(series.LegendText) + "</b>");
                writer.Write("<svg width=\"" + width + "\" height=\"" + height + "\"><polyline fill=\"none\" stroke=\"black\" points=\"" + points + "\"/></svg><ul>");
                foreach (DataPoint point in series.Points)
                {
                    writer.Write("<li>" + HttpUtility.HtmlEncode(point.X) + ": " + point.Y.ToString(CultureInfo.InvariantCulture) + "</li>");
                }
                writer.Write("</ul></div>");
            }
            writer.Write("</div>");
        }
    }
}
