/*
 * Shows a window that charts two drag-racing runs side by side, with elapsed times as labelled
 * series and trap speeds as markers on a secondary axis. The constructor stores the two runs and
 * fills the run pickers from the run log list, then draws the chart once in either interval or
 * segment form. Changing a picker or the Intervals/Segments choice clears the points and redraws
 * through the same ShowIntervals or ShowSegments path; each of those ends by calling ShowSpeed.
 * The run fields hold the pair being shown, so a mode switch redraws whichever pair was chosen
 * last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using SYRELIN.Data;

namespace SYRELIN
{
    public class ChartForm : Form
    {

        /// <summary>
        /// One-based run number: it equals the picker's SelectedIndex plus one and the run log
        /// item's index plus one, and it appears in the series names.
        /// </summary>
        private int _nRun1;
        /// <summary>
        /// Run drawn as the first series; redraws after a mode switch read it from here.
        /// </summary>
        private Run _run1;
        private int _nRun2;
        private Run _run2;
        /// <summary>
        /// Run log list whose items carry Run objects in their Tag; a picker change reads the
        /// chosen runs from here by index.
        /// </summary>
        private readonly ListView _listViewRunLog;
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds one chart area named "ChartArea1"; each draw clears and rebuilds its series and
        /// legends.
        /// </summary>
        private Chart chartComp;
        private RadioButton radioButtonIntervals;
        private RadioButton radioButtonSegments;
        private Label label1;
        private ComboBox comboBoxRun1;
        private ComboBox comboBoxRun2;
        private Label label2;
 
        public ChartForm(int nRun1, Run run1, int nRun2, Run run2, bool intervals, ListView listViewRunLog)
        {
            // Fields are set and controls are built only when both run numbers are at least 1 and
            // both runs are non-null.
            if (nRun1 >= 1 && run1 != null && nRun2 >= 1 && run2 != null)
            {
                _nRun1 = nRun1;
                // A run that is not a full run is replaced by a copy whose elapsed-time data comes
                // from the predicted values. The copy is stored in the fields that the first
                // draw and the later redraws use.
                _run1 = run1.ETData.FullRun
                            ? run1
                            : new Run(run1.Vehicle, run1.Time, run1.Lane, run1.RunConditions, run1.IsQuarterMile,
                                      PredictedEtData(run1.ETData),
                                      run1.TSData, run1.Notes, false, Run.RunTypes.eITYPE, 1);

                _nRun2 = nRun2;
                _run2 = run2.ETData.FullRun
                            ? run2
                            : new Run(run2.Vehicle, run2.Time, run2.Lane, run2.RunConditions, run2.IsQuarterMile,
                                      PredictedEtData(run2.ETData),
                                      run2.TSData, run2.Notes, false, Run.RunTypes.eITYPE, 1);
                // Kept so the picker handler can look up other runs after construction.
                _listViewRunLog = listViewRunLog;

                // Must run before the pickers and radio buttons below are touched, since it
                // creates them.
                this.InitializeComponent();

                // Picker entries are the numbers 1 to Count, so entry index i stands for run i + 1
                // and for list item i.
                for (int i = 1; i <= listViewRunLog.Items.Count; i++)
                {
                    comboBoxRun1.Items.Add(i);
                    comboBoxRun2.Items.Add(i);
                }

                // The selections are set before the handlers are attached, so setting them does
                // not start a redraw.
                comboBoxRun1.SelectedIndex = nRun1 - 1;
                comboBoxRun2.SelectedIndex = nRun2 - 1;
                comboBoxRun1.SelectedIndexChanged += comboBoxRun_SelectedIndexChanged;
                comboBoxRun2.SelectedIndexChanged += comboBoxRun_SelectedIndexChanged;

                // The first run alone decides whether the quarter-mile points are drawn for both
                // runs.
                bool quarterMile = run1.IsQuarterMile;
                if (intervals)
                {
                    this.ShowIntervals(nRun1, _run1, nRun2, _run2, quarterMile);
                }
                else
                {
                    this.ShowSegments(nRun1, _run1, nRun2, _run2, quarterMile);
                }
                // The buttons are set after the first draw, and the handler is attached only
                // afterwards, so these assignments do not trigger a second draw.
                radioButtonIntervals.Checked = intervals;
                radioButtonSegments.Checked = !intervals;
                // Only the Intervals button has a handler; when the user picks Segments, the
                // Intervals button becomes unchecked and this same handler redraws.
                radioButtonIntervals.CheckedChanged += this.radioButtonIntervals_CheckedChanged;
            }
        }

        /// <summary>
        /// Builds new elapsed-time data that keeps the reaction, 60-foot, 330-foot and 1000-foot
        /// times and fills the later slots from the predicted 660-foot and 1320-foot values. A
        /// positive 1000-foot time is taken to mean a quarter-mile run: then the 660-foot time and
        /// speed also come from the predictions, otherwise the measured 660-foot time and speed are
        /// kept. For example, with ET1000FtSecs 0 the measured ET660FtSecs passes through
        /// unchanged.
        /// </summary>
        private Run.ElapsedTimeData PredictedEtData(Run.ElapsedTimeData et)
        {
            bool is1320 = et.ET1000FtSecs > 0;
            return new Run.ElapsedTimeData(true, false, et.RTSecs,
                                           et.ET60FtSecs, et.ET330FtSecs,
                                           is1320 ? et.PredictedET660FtSecs : et.ET660FtSecs,
                                           is1320 ? et.PredictedSpeed660FtMph : et.Speed660FtMph,
                                           et.ET1000FtSecs, et.PredictedET1320FtSecs, et.PredictedSpeed1320FtMph,
                                           et.PredictedET660FtSecs, et.PredictedET660FtSecs,
                                           et.PredictedET660FtSecs, et.PredictedSpeed660FtMph,
                                           et.PredictedET1320FtSecs, et.PredictedET1320FtSecs,
                                           et.PredictedET1320FtSecs, et.PredictedSpeed1320FtMph);
        }

        /// <summary>
        /// Maximizes the window when it loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Plots cumulative times at each mark: X 0 is reaction time, then 60, 330 and 660 feet at
        /// X 1 to 3, and 1000 and 1320 feet at X 4 and 5 for a quarter mile. Point labels use
        /// "{0:.###}", which gives at most three decimals and drops a leading zero, so 0.456 shows
        /// as ".456".
        /// </summary>
        private void ShowSegments(int nRun1, Run run1, int nRun2, Run run2, bool bQuarterMile)
        {
            // Removing all series also removes the two designer series and any speed series from
            // an earlier draw, so the chart is rebuilt from scratch.
            chartComp.Series.Clear();
            chartComp.Legends.Clear();
            chartComp.ChartAreas[0].AxisX.LabelStyle.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
            chartComp.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.Gray;
            chartComp.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.DashDotDot;
            // The secondary axis carries the speed markers from ShowSpeed; its grid is turned off
            // so only the time grid shows.
            chartComp.ChartAreas[0].AxisY2.MajorGrid.Enabled = false;

            string strNameOne = string.Format("Run {0}", nRun1);
            string strNameTwo = string.Format("Run {0}", nRun2);
            chartComp.Series.Add(strNameOne);
            chartComp.Series.Add(strNameTwo);
            chartComp.Series[0].Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.Series[1].Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.Series[0].LabelForeColor = Color.Black;
            chartComp.Series[1].LabelForeColor = Color.DarkBlue;
            // Only the first run's series is tied to this legend, which is docked inside
            // ChartArea1 on the left.
            chartComp.Legends.Add(new Legend(strNameOne));
            chartComp.Series[strNameOne].Legend = strNameOne;
            chartComp.Legends[strNameOne].Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.Series[strNameOne].IsVisibleInLegend = true;
            chartComp.Legends[strNameOne].DockedToChartArea = "ChartArea1";
            chartComp.Legends[strNameOne].Docking = Docking.Left;
            chartComp.Legends[strNameOne].IsDockedInsideChartArea = true;
            chartComp.Legends[strNameOne].LegendStyle = LegendStyle.Table;
            chartComp.Legends[strNameOne].TableStyle = LegendTableStyle.Tall;

            // Points for both series are added in the same X order, so index n in each series is
            // the same mark and the label loops below can use fixed indexes.
            chartComp.Series[strNameOne].Points.AddXY(0, run1.ETData.RTSecs);
            chartComp.Series[strNameTwo].Points.AddXY(0, run2.ETData.RTSecs);
            chartComp.Series[strNameOne].Points.AddXY(1, run1.ETData.ET60FtSecs);
            chartComp.Series[strNameTwo].Points.AddXY(1, run2.ETData.ET60FtSecs);
            chartComp.Series[strNameOne].Points.AddXY(2, run1.ETData.ET330FtSecs);
            chartComp.Series[strNameTwo].Points.AddXY(2, run2.ETData.ET330FtSecs);
            chartComp.Series[strNameOne].Points.AddXY(3, run1.ETData.ET660FtSecs);
            chartComp.Series[strNameTwo].Points.AddXY(3, run2.ETData.ET660FtSecs);

            chartComp.Series[strNameOne].Points[0].Label = string.Format("{0:.###}", run1.ETData.RTSecs);
            chartComp.Series[strNameOne].Points[1].Label = string.Format("{0:.###}", run1.ETData.ET60FtSecs);
            chartComp.Series[strNameOne].Points[2].Label = string.Format("{0:.###}", run1.ETData.ET330FtSecs);
            chartComp.Series[strNameOne].Points[3].Label = string.Format("{0:.###}", run1.ETData.ET660FtSecs);
            chartComp.Series[strNameTwo].Points[0].Label = string.Format("{0:.###}", run2.ETData.RTSecs);
            chartComp.Series[strNameTwo].Points[1].Label = string.Format("{0:.###}", run2.ETData.ET60FtSecs);
            chartComp.Series[strNameTwo].Points[2].Label = string.Format("{0:.###}", run2.ETData.ET330FtSecs);
            chartComp.Series[strNameTwo].Points[3].Label = string.Format("{0:.###}", run2.ETData.ET660FtSecs);

            // X-axis labels are set on the first series only and show the second run's value minus
            // the first's. For example, 60-foot times of 1.25 and 1.30 give a difference of 0.05,
            // shown as about ".05"; a positive number means the second run took longer.
            chartComp.Series[strNameOne].Points[0].AxisLabel = string.Format("RT ({0:.###)}",run2.ETData.RTSecs - run1.ETData.RTSecs);
            chartComp.Series[strNameOne].Points[1].AxisLabel = string.Format("60' ({0:.###)}",run2.ETData.ET60FtSecs - run1.ETData.ET60FtSecs);
            chartComp.Series[strNameOne].Points[2].AxisLabel =string.Format("330' ({0:.###)}", run2.ETData.ET330FtSecs - run1.ETData.ET330FtSecs);
            chartComp.Series[strNameOne].Points[3].AxisLabel =string.Format("660' ({0:.###)}", run2.ETData.ET660FtSecs - run1.ETData.ET660FtSecs);

            // The extra marks are added only for a quarter mile, so for an eighth mile each series
            // has just four time points.
            if (bQuarterMile)
            {
                chartComp.Series[strNameOne].Points.AddXY(4, run1.ETData.ET1000FtSecs);
                chartComp.Series[strNameTwo].Points.AddXY(4, run2.ETData.ET1000FtSecs);
                chartComp.Series[strNameOne].Points.AddXY(5, run1.ETData.ET1320FtSecs);
                chartComp.Series[strNameTwo].Points.AddXY(5, run2.ETData.ET1320FtSecs);

                chartComp.Series[strNameOne].Points[4].Label = string.Format("{0:.###}", run1.ETData.ET1000FtSecs);
                chartComp.Series[strNameOne].Points[5].Label = string.Format("{0:.###}", run1.ETData.ET1320FtSecs);
                chartComp.Series[strNameTwo].Points[4].Label = string.Format("{0:.###}", run2.ETData.ET1000FtSecs);
                chartComp.Series[strNameTwo].Points[5].Label = string.Format("{0:.###}", run2.ETData.ET1320FtSecs);

                chartComp.Series[strNameOne].Points[4].AxisLabel = string.Format("1000' ({0:.###)}", run2.ETData.ET1000FtSecs - run1.ETData.ET1000FtSecs);
                chartComp.Series[strNameOne].Points[5].AxisLabel =string.Format("1320' ({0:.###)}",  run2.ETData.ET1320FtSecs - run1.ETData.ET1320FtSecs);
            }

            // Speed markers are added last so they sit on top of the time series built above.
            this.ShowSpeed(nRun1, run1, nRun2, run2, bQuarterMile);
        }

        /// <summary>
        /// Same layout as ShowSegments, but from X 2 on, each point is the time between two marks
        /// rather than the total up to the mark. For example, a 60-foot time of 1.30 and a 330-foot
        /// time of 4.00 plot 2.70 at X 2; reaction time and the 0-60 foot time are plotted as they
        /// are.
        /// </summary>
        private void ShowIntervals(int nRun1, Run run1, int nRun2, Run run2, bool bQuarterMile)
        {
            chartComp.Series.Clear();
            chartComp.Legends.Clear();
            chartComp.ChartAreas[0].AxisX.LabelStyle.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
            chartComp.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.Gray;
            chartComp.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.DashDotDot;
            chartComp.ChartAreas[0].AxisY2.MajorGrid.Enabled = false;

            string strNameOne = string.Format("Run {0}", nRun1);
            string strNameTwo = string.Format("Run {0}", nRun2);
            chartComp.Series.Add(strNameOne);
            chartComp.Series.Add(strNameTwo);
            chartComp.Series[0].Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.Series[1].Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.Series[0].LabelForeColor = Color.Black;
            chartComp.Series[1].LabelForeColor = Color.DarkBlue;
            chartComp.Legends.Add(new Legend(strNameOne));
            chartComp.Series[strNameOne].Legend = strNameOne;
            chartComp.Legends[strNameOne].Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            chartComp.Series[strNameOne].IsVisibleInLegend = true;
            chartComp.Legends[strNameOne].DockedToChartArea = "ChartArea1";
            chartComp.Legends[strNameOne].Docking = Docking.Left;
            chartComp.Legends[strNameOne].IsDockedInsideChartArea = true;
            chartComp.Legends[strNameOne].LegendStyle = LegendStyle.Table;
            chartComp.Legends[strNameOne].TableStyle = LegendTableStyle.Tall;

            chartComp.Series[strNameOne].Points.AddXY(0, run1.ETData.RTSecs);
            chartComp.Series[strNameTwo].Points.AddXY(0, run2.ETData.RTSecs);
            chartComp.Series[strNameOne].Points.AddXY(1, run1.ETData.ET60FtSecs);
            chartComp.Series[strNameTwo].Points.AddXY(1, run2.ETData.ET60FtSecs);
            chartComp.Series[strNameOne].Points.AddXY(2, run1.ETData.ET330FtSecs - run1.ETData.ET60FtSecs);
            chartComp.Series[strNameTwo].Points.AddXY(2, run2.ETData.ET330FtSecs - run2.ETData.ET60FtSecs);
            chartComp.Series[strNameOne].Points.AddXY(3, run1.ETData.ET660FtSecs - run1.ETData.ET330FtSecs);
            chartComp.Series[strNameTwo].Points.AddXY(3, run2.ETData.ET660FtSecs - run2.ETData.ET330FtSecs);

            chartComp.Series[strNameOne].Points[0].Label = string.Format("{0:.###}", run1.ETData.RTSecs);
            chartComp.Series[strNameOne].Points[1].Label = string.Format("{0:.###}", run1.ETData.ET60FtSecs);
            chartComp.Series[strNameOne].Points[2].Label = string.Format("{0:.###}", run1.ETData.ET330FtSecs - run1.ETData.ET60FtSecs);
            chartComp.Series[strNameOne].Points[3].Label = string.Format("{0:.###}", run1.ETData.ET660FtSecs - run1.ETData.ET330FtSecs);
            chartComp.Series[strNameTwo].Points[0].Label = string.Format("{0:.###}", run2.ETData.RTSecs);
            chartComp.Series[strNameTwo].Points[1].Label = string.Format("{0:.###}", run2.ETData.ET60FtSecs);
            chartComp.Series[strNameTwo].Points[2].Label = string.Format("{0:.###}", run2.ETData.ET330FtSecs - run2.ETData.ET60FtSecs);
            chartComp.Series[strNameTwo].Points[3].Label = string.Format("{0:.###}", run2.ETData.ET660FtSecs - run2.ETData.ET330FtSecs);

            // The differences are read back from the points' stored Y values, so the axis labels
            // must be set after the points are added; the result is second run minus first run for
            // each interval.
            chartComp.Series[strNameOne].Points[0].AxisLabel = 
                string.Format("RT ({0:.###})",
                    chartComp.Series[strNameTwo].Points[0].YValues[0] - chartComp.Series[strNameOne].Points[0].YValues[0]);
            chartComp.Series[strNameOne].Points[1].AxisLabel = 
                string.Format("0-60' ({0:.###})",
                    chartComp.Series[strNameTwo].Points[1].YValues[0] - chartComp.Series[strNameOne].Points[1].YValues[0]);
            chartComp.Series[strNameOne].Points[2].AxisLabel = 
                string.Format("60-330' ({0:.###})",
                    chartComp.Series[strNameTwo].Points[2].YValues[0] - chartComp.Series[strNameOne].Points[2].YValues[0]);
            chartComp.Series[strNameOne].Points[3].AxisLabel = 
                string.Format("330-660' ({0:.###})",
                    chartComp.Series[strNameTwo].Points[3].YValues[0] - chartComp.Series[strNameOne].Points[3].YValues[0]);

            // Quarter-mile intervals are 660 to 1000 and 1000 to 1320 feet, each found by
            // subtracting the earlier cumulative time.
            if (bQuarterMile)
            {
                chartComp.Series[strNameOne].Points.AddXY(4, run1.ETData.ET1000FtSecs - run1.ETData.ET660FtSecs);
                chartComp.Series[strNameTwo].Points.AddXY(4, run2.ETData.ET1000FtSecs - run2.ETData.ET660FtSecs);
                chartComp.Series[strNameOne].Points.AddXY(5, run1.ETData.ET1320FtSecs - run1.ETData.ET1000FtSecs);
                chartComp.Series[strNameTwo].Points.AddXY(5, run2.ETData.ET1320FtSecs - run2.ETData.ET1000FtSecs);

                chartComp.Series[strNameOne].Points[4].Label = string.Format("{0:.###}", run1.ETData.ET1000FtSecs - run1.ETData.ET660FtSecs);
                chartComp.Series[strNameOne].Points[5].Label = string.Format("{0:.###}", run1.ETData.ET1320FtSecs - run1.ETData.ET1000FtSecs);
                chartComp.Series[strNameTwo].Points[4].Label = string.Format("{0:.###}", run2.ETData.ET1000FtSecs - run2.ETData.ET660FtSecs);
                chartComp.Series[strNameTwo].Points[5].Label = string.Format("{0:.###}", run2.ETData.ET1320FtSecs - run2.ETData.ET1000FtSecs);

                chartComp.Series[strNameOne].Points[4].AxisLabel =
                    string.Format("660-1000' ({0:.###})",
                        chartComp.Series[strNameTwo].Points[4].YValues[0] - chartComp.Series[strNameOne].Points[4].YValues[0]);
                chartComp.Series[strNameOne].Points[5].AxisLabel =
                    string.Format("1000-1320' ({0:.###})",
                        chartComp.Series[strNameTwo].Points[5].YValues[0] - chartComp.Series[strNameOne].Points[5].YValues[0]);
            }

            this.ShowSpeed(nRun1, run1, nRun2, run2, bQuarterMile);
        }

        /// <summary>
        /// Redraws the stored pair in whichever mode is now checked. It also fires when the
        /// Intervals button is unchecked, which covers the choice of Segments.
        /// </summary>
        private void radioButtonIntervals_CheckedChanged(object sender, EventArgs e)
        {
            // Both draw methods clear the series collection themselves, so the chart is rebuilt
            // whichever mode is drawn next.
            foreach (Series series in chartComp.Series)
            {
                series.Points.Clear();
            }
            var quarterMile = _run1.IsQuarterMile;
            if (radioButtonIntervals.Checked)
            {
                this.ShowIntervals(_nRun1, _run1, _nRun2, _run2, quarterMile);
            }
            else
            {
                this.ShowSegments(_nRun1, _run1, _nRun2, _run2, quarterMile);
            }
        }

        /// <summary>
        /// Adds one point series per run on the secondary Y axis, at X 3 for the 660-foot speed and
        /// at X 5 for the 1320-foot speed on a quarter mile. Their names end in " mph", so they do
        /// not clash with the time series named "Run n". Labels use "{0:.##}", which gives at most
        /// two decimals.
        /// </summary>
        private void ShowSpeed(int nRun1, Run run1, int nRun2, Run run2, bool bQuarterMile)
        {
            var speed1Series = new Series(string.Format("Run {0} mph", nRun1))
                {
                    ChartArea="ChartArea1",
                    ChartType = SeriesChartType.Point,
                    YAxisType = AxisType.Secondary
                };
            chartComp.Series.Add(speed1Series);

            var speed2Series = new Series(string.Format("Run {0} mph", nRun2))
                {
                    ChartArea="ChartArea1",
                    ChartType = SeriesChartType.Point,
                    YAxisType = AxisType.Secondary
                };
            chartComp.Series.Add(speed2Series);

            // Triangles mark the first run and circles the second, so the two runs' speeds can be
            // told apart at the same X position.
            speed1Series.MarkerSize = 12;
            speed1Series.MarkerStyle = MarkerStyle.Triangle;
            speed1Series.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            speed1Series.Points.AddXY(3, run1.ETData.Speed660FtMph);
            speed1Series.Points[0].Label = string.Format("{0:.##}", run1.ETData.Speed660FtMph);
            if (bQuarterMile)
            {
                speed1Series.Points.AddXY(5, run1.ETData.Speed1320FtMph);
                speed1Series.Points[1].Label = string.Format("{0:.##}", run1.ETData.Speed1320FtMph);
            }

            speed2Series.MarkerSize = 12;
            speed2Series.MarkerStyle = MarkerStyle.Circle;
            speed2Series.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            speed2Series.Points.AddXY(3, run2.ETData.Speed660FtMph);
            speed2Series.Points[0].Label = string.Format("{0:.##}", run2.ETData.Speed660FtMph);
            if (bQuarterMile)
            {
                speed2Series.Points.AddXY(5, run2.ETData.Speed1320FtMph);
                speed2Series.Points[1].Label = string.Format("{0:.##}", run2.ETData.Speed1320FtMph);
            }
            // The speed axis runs from 2 mph below the lower 660-foot speed to 2 mph above the
            // higher final speed. For example, 660-foot speeds of 100.5 and 102.0 with 1320-foot
            // speeds of 130.1 and 128.4 give a range from 98.5 to 132.1. An eighth mile uses the
            // 660-foot speeds for both ends.
            chartComp.ChartAreas[0].AxisY2.Minimum = Math.Min(run1.ETData.Speed660FtMph, run2.ETData.Speed660FtMph) - 2.0;
            if (bQuarterMile)
            {
                chartComp.ChartAreas[0].AxisY2.Maximum = Math.Max(run1.ETData.Speed1320FtMph, run2.ETData.Speed1320FtMph) + 2.0;
            }
            else
            {
                chartComp.ChartAreas[0].AxisY2.Maximum = Math.Max(run1.ETData.Speed660FtMph, run2.ETData.Speed660FtMph) + 2.0;
            }
        }

        /// <summary>
        /// Shared by both pickers. Points are cleared first, so if both pickers name the same run
        /// the chart stays empty and only the message box appears.
        /// </summary>
        private void comboBoxRun_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (Series series in chartComp.Series)
            {
                series.Points.Clear();
            }

            if (comboBoxRun1.SelectedIndex == comboBoxRun2.SelectedIndex)
            {
                MessageBox.Show("Please select two different runs!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // The picker index plus one gives the run number, and that index also selects the
                // list item whose Tag holds the run.
                _nRun1 = comboBoxRun1.SelectedIndex+1;
                _nRun2 = comboBoxRun2.SelectedIndex+1;
                // Unlike in the constructor, the runs taken from the list are drawn as stored,
                // without building predicted elapsed-time data.
                _run1 = _listViewRunLog.Items[_nRun1-1].Tag as Run;
                _run2 = _listViewRunLog.Items[_nRun2-1].Tag as Run;
                var quarterMile = _run1.IsQuarterMile;
                if (radioButtonIntervals.Checked)
                {
                    this.ShowIntervals(_nRun1, _run1, _nRun2, _run2, quarterMile);
                }
                else
                {
                    this.ShowSegments(_nRun1, _run1, _nRun2, _run2, quarterMile);
                }
            }
        }

        /// <summary>
        /// Disposes the components container when disposing from code, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the chart, the Intervals/Segments radio buttons, the two run pickers and their
        /// labels. The chart area is named "ChartArea1", and the draw methods and legend docking
        /// refer to it by that name. The two series added here are removed the first time a draw
        /// method clears the series collection. The two radio buttons share the form as their
        /// container, so checking one unchecks the other.
        /// </summary>
        private void InitializeComponent()
        {
            var chartArea1 = new ChartArea();
            var series1 = new Series();
            var series2 = new Series();
            chartComp = new Chart();
            radioButtonIntervals = new RadioButton();
            radioButtonSegments = new RadioButton();
            label1 = new Label();
            comboBoxRun1 = new ComboBox();
            comboBoxRun2 = new ComboBox();
            label2 = new Label();
            ((System.ComponentModel.ISupportInitialize)(chartComp)).BeginInit();
            SuspendLayout();
            // 
            // chartComp
            // 
            chartComp.BackColor = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))));
            chartArea1.Name = "ChartArea1";
            chartComp.ChartAreas.Add(chartArea1);
            chartComp.Dock = DockStyle.Fill;
            chartComp.Location = new Point(0, 0);
            chartComp.Name = "chartComp";
            series1.ChartArea = "ChartArea1";
            series1.Name = "Series1";
            series2.ChartArea = "ChartArea1";
            series2.Name = "Series2";
            chartComp.Series.Add(series1);
            chartComp.Series.Add(series2);
            chartComp.Size = new Size(1348, 841);
            chartComp.TabIndex = 0;
            // 
            // radioButtonIntervals
            // 
            radioButtonIntervals.AutoSize = true;
            radioButtonIntervals.BackColor = Color.White;
            radioButtonIntervals.Location = new Point(114, 7);
            radioButtonIntervals.Name = "radioButtonIntervals";
            radioButtonIntervals.Size = new Size(65, 17);
            radioButtonIntervals.TabIndex = 1;
            radioButtonIntervals.TabStop = true;
            radioButtonIntervals.Text = "Intervals";
            radioButtonIntervals.UseVisualStyleBackColor = false;
            // 
            // radioButtonSegments
            // 
            radioButtonSegments.AutoSize = true;
            radioButtonSegments.BackColor = Color.White;
            radioButtonSegments.Location = new Point(197, 7);
            radioButtonSegments.Name = "radioButtonSegments";
            radioButtonSegments.Size = new Size(72, 17);
            radioButtonSegments.TabIndex = 2;
            radioButtonSegments.TabStop = true;
            radioButtonSegments.Text = "Segments";
            radioButtonSegments.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = Color.White;
            label1.Location = new Point(366, 9);
            label1.Name = "label1";
            label1.Size = new Size(35, 13);
            label1.TabIndex = 3;
            label1.Text = "Runs:";
            // 
            // comboBoxRun1
            // 
            comboBoxRun1.FormattingEnabled = true;
            comboBoxRun1.Location = new Point(404, 5);
            comboBoxRun1.Name = "comboBoxRun1";
            comboBoxRun1.Size = new Size(57, 21);
            comboBoxRun1.TabIndex = 4;
            // 
            // comboBoxRun2
            // 
            comboBoxRun2.FormattingEnabled = true;
            comboBoxRun2.Location = new Point(493, 5);
            comboBoxRun2.Name = "comboBoxRun2";
            comboBoxRun2.Size = new Size(57, 21);
            comboBoxRun2.TabIndex = 5;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = Color.White;
            label2.Location = new Point(468, 9);
            label2.Name = "label2";
            label2.Size = new Size(18, 13);
            label2.TabIndex = 6;
            label2.Text = "vs";
            // 
            // ChartForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1348, 841);
            Controls.Add(label2);
            Controls.Add(comboBoxRun2);
            Controls.Add(comboBoxRun1);
            Controls.Add(label1);
            Controls.Add(radioButtonSegments);
            Controls.Add(radioButtonIntervals);
            Controls.Add(chartComp);
            Name = "ChartForm";
            Text = "Run Comparison";
            ((System.ComponentModel.ISupportInitialize)(chartComp)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }



}
