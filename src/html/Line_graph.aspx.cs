/*
 * Draws a line chart for one project that compares the planned cumulative progress of its main
 * stages with the dates on which stages reached full recorded work. Choosing a project in the
 * drop-down calls line_graph_dattes, which runs two queries. The first builds the planned line and
 * a map from main stage id to its cumulative target. The second uses that map to place a point for
 * each main stage whose summed progress is exactly 100. Both lines are then bound to the chart,
 * whose Y axis is capped at 100.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.DataVisualization.Charting;

namespace ASP {

    public partial class html_Line_graph : System.Web.UI.Page {
        public DataTable dt;
        private SqlDataReader dr;
        private SqlCommand cmd;
        private SqlDataAdapter adt;
        private int User_id;
        /// <summary>
        /// Filled by the first query and read by the second; maps each main stage id, stored as a
        /// string, to the running planned percentage up to and including that stage.
        /// </summary>
        private Hashtable percentages_main_id;
        public static int main_id;
        public string project_name;
        public string emp_name;
        public string Client_name;
        public SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString);
        /// <summary>
        /// These are instance lists, so each request starts with them empty; dates and values are
        /// added in step and bound as the X and Y values of the two series.
        /// </summary>
        private ArrayList Mainstageassign_dates = new ArrayList();
        private ArrayList Mainstageassign_per_target = new ArrayList();
        private ArrayList sub_stage_progress_date = new ArrayList();
        private ArrayList sub_stage_progress_percentages = new ArrayList();
        public static int prid = 0;

        protected void Page_Load(object sender, EventArgs e) {
        }

        public void line_graph_dattes(string project_id) {
            try {
                dt = new DataTable();
                // Returns one row per main stage ordered by id, with its planned share and the
                // latest sub stage PDC date, which style 105 formats as dd-mm-yyyy.
                adt = new SqlDataAdapter("select pms.Mainstage_ID, pms.per_days_percentages as percenatges, convert(char(10),max(pss.PDC_date),105)  as DateValue from ProjectMain_stages pms inner join Project_Sub_stages pss on pms.Mainstage_ID=pss.Mainstage_ID  where pms.prid=@prid group by pms.Mainstage_ID, pms.per_days_percentages order by pms.Mainstage_ID", con);
                adt.SelectCommand.Parameters.Add("@prid", SqlDbType.Int).Value = project_id;
                adt.Fill(dt);
                double cumulativePercentage = 0d;
                string currentMainstageId = "";
                percentages_main_id = new Hashtable();
                if (dt.Rows.Count > 0) {
                    foreach (DataRow row in dt.Rows) {
                        // An empty id marks the first row; the second test then sees the same id
                        // and skips it, so each stage is added once. Shares of 20, 30 and 50 give
                        // targets of 20, 50 and 100.
                        if (currentMainstageId == "") {
                            currentMainstageId = row["Mainstage_ID"].ToString();
                            string firstDate = row["DateValue"].ToString();
                            string firstPercentage = row["percenatges"].ToString();
                            cumulativePercentage = Convert.ToDouble(firstPercentage) + cumulativePercentage;
                            Mainstageassign_dates.Add(firstDate);
                            Mainstageassign_per_target.Add(cumulativePercentage);
                            percentages_main_id.Add(currentMainstageId, cumulativePercentage);
                        }
                        if (currentMainstageId != row["Mainstage_ID"].ToString()) {
                            currentMainstageId = row["Mainstage_ID"].ToString();
                            string nextDate = row["DateValue"].ToString();
                            string nextPercentage = row["percenatges"].ToString();
                            cumulativePercentage = Convert.ToDouble(nextPercentage) + cumulativePercentage;
                            Mainstageassign_dates.Add(nextDate);
                            Mainstageassign_per_target.Add(cumulativePercentage);
                            percentages_main_id.Add(currentMainstageId, cumulativePercentage);
                        }
                    }
                }

                // Sums progress and takes the latest entry date for each main stage of the
                // project.
                string progressQuery = "select Mainstage_ID,sum(progress_percentages) as progress_percentages, convert(char(10),MAX (add_date),105)  as add_date from Work_progress where Prid=@prid group by Mainstage_ID";
                dt = new DataTable();
                adt = new SqlDataAdapter(progressQuery, con);
                adt.SelectCommand.Parameters.Add("@prid", SqlDbType.Int).Value = project_id;
                adt.Fill(dt);
                double progress = 0d;
                int mainstageId = 0;
                if (dt.Rows.Count > 0) {
                    foreach (DataRow row in dt.Rows) {
                        mainstageId = Convert.ToInt32(row["Mainstage_ID"].ToString());
                        progress = Convert.ToDouble(row["progress_percentages"].ToString());
                        // Only a stage whose summed progress is exactly 100 gets a point, e.g. 60
                        // plus 40; a total of 99.5 is left off.
                        if (progress == 100d) {
                            foreach (DictionaryEntry entry in percentages_main_id) {
                                // Keys were stored as strings, so each is converted before it is
                                // compared with the integer id; the matching target becomes the
                                // point's Y value.
                                int key = Convert.ToInt32(entry.Key);
                                if (key == mainstageId) {
                                    sub_stage_progress_percentages.Add(entry.Value);
                                    break;
                                }
                            }
                            string addDate = row["add_date"].ToString();
                            sub_stage_progress_date.Add(addDate);
                        }
                    }
                }
                // A fixed maximum of 100 keeps both lines on the same percentage scale.
                chart_show_line_graph_popup.ChartAreas[0].AxisY.Maximum = 100d;
                chart_show_line_graph_popup.Series.Add("Series1").Points.DataBindXY(Mainstageassign_dates, Mainstageassign_per_target);
                chart_show_line_graph_popup.Series["Series1"].ChartType = SeriesChartType.Line;
                chart_show_line_graph_popup.Series["Series1"].LegendText = "Planned Percentages(Days)";
                chart_show_line_graph_popup.Series.Add("Series2");
                chart_show_line_graph_popup.Series["Series2"].ChartType = SeriesChartType.Line;
                chart_show_line_graph_popup.Series["Series2"].Points.DataBindXY(sub_stage_progress_date, sub_stage_progress_percentages);
                chart_show_line_graph_popup.Series["Series2"].LegendText = "Work Progress percentages";
            } catch (Exception ex) {
                // A failure at any step, such as a conversion of an empty value, is logged and
                // stops the drawing, leaving the chart as far as it got.
                ErrorLog.write(ex);
            }
        }

        protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e) {
            // Page_Load draws nothing, so the chart appears only after a project is chosen; the
            // selected value is passed as the project id.
            line_graph_dattes(DropDownList1.SelectedValue);
        }
    }
}
