// STAND-IN: the chart control of System.Windows.Forms.DataVisualization. Mono's build of that
// library throws NotImplementedException from Chart itself, so ChartForm could not open. This
// plain replacement holds the members ChartForm uses and draws each series simply: columns for
// the default chart type, markers for Point series (on the secondary axis when asked), the
// point labels, the first series' axis labels and a legend of the series names.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Column, Point }
    public enum AxisType { Primary, Secondary }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross }
    public enum Docking { Top, Right, Bottom, Left }
    public enum LegendStyle { Column, Row, Table }
    public enum LegendTableStyle { Auto, Wide, Tall }

    public class NamedCollection<T> : Collection<T>
    {
        readonly Func<T, string> _name;

        internal NamedCollection(Func<T, string> name)
        {
            _name = name;
        }

        public T this[string name]
        {
            get { return this.First(item => _name(item) == name); }
        }
    }

    public class SeriesCollection : NamedCollection<Series>
    {
        internal SeriesCollection() : base(s => s.Name) { }

        public Series Add(string name)
        {
            Series series = new Series(name);
            Add(series);
            return series;
        }
    }

    /// <summary>
    /// MajorGrid settings are stored but never drawn by this stub's OnPaint. The library draws
    /// enabled grid lines in the given color and dash style.
    /// </summary>
    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class LabelStyle
    {
        public Font Font { get; set; }
    }

    public class Axis
    {
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Axis AxisY2 { get; } = new Axis();
    }

    /// <summary>
    /// Docking, style and table settings have no effect here. OnPaint always draws the legend as a
    /// column of swatches at the left, using the first non-null Font among all legends.
    /// </summary>
    public class Legend
    {
        public Legend() { }
        public Legend(string name) { Name = name; }
        public string Name { get; set; }
        public Font Font { get; set; }
        public string DockedToChartArea { get; set; }
        public Docking Docking { get; set; }
        public bool IsDockedInsideChartArea { get; set; }
        public LegendStyle LegendStyle { get; set; }
        public LegendTableStyle TableStyle { get; set; }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public string Label { get; set; }
        public string AxisLabel { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
            return Count - 1;
        }
    }

    public class Series
    {
        public Series() { }
        public Series(string name) { Name = name; }
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public AxisType YAxisType { get; set; }
        public Font Font { get; set; }
        public Color LabelForeColor { get; set; } = Color.Black;
        public string Legend { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public int MarkerSize { get; set; } = 5;
        /// <summary>
        /// MarkerStyle is ignored: each non-column point is drawn as a circle of MarkerSize. The
        /// library draws the chosen marker shape.
        /// </summary>
        public MarkerStyle MarkerStyle { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class Chart : Control, ISupportInitialize
    {
        static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick };

        public SeriesCollection Series { get; } = new SeriesCollection();
        public NamedCollection<Legend> Legends { get; } = new NamedCollection<Legend>(l => l.Name);
        public NamedCollection<ChartArea> ChartAreas { get; } = new NamedCollection<ChartArea>(a => a.Name);

        public Chart()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public void BeginInit() { }

        public void EndInit() { Invalidate(); }

        static void Range(Axis axis, double[] values, out double min, out double max)
        {
            min = double.IsNaN(axis.Minimum) ? System.Math.Min(0, values.DefaultIfEmpty(0).Min()) : axis.Minimum;
            max = double.IsNaN(axis.Maximum) ? values.DefaultIfEmpty(1).Max() * 1.1 : axis.Maximum;
            if (max <= min)
            {
                max = min + 1;
            }
        }

        /// <summary>
        /// Unlike the library, this stub draws every series in the first chart area only and
        /// ignores Series.ChartArea, Series.Legend and IsVisibleInLegend. Every series gets a
        /// legend entry, while the library leaves out series that are not visible in the legend.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0)
            {
                return;
            }
            Graphics g = e.Graphics;
            Font font = Font;
            Rectangle plot = new Rectangle(200, 50, System.Math.Max(1, Width - 260), System.Math.Max(1, Height - 110));
            g.DrawRectangle(Pens.Gray, plot);

            Series[] primary = Series.Where(s => s.YAxisType == AxisType.Primary).ToArray();
            Series[] secondary = Series.Where(s => s.YAxisType == AxisType.Secondary).ToArray();
            Range(ChartAreas[0].AxisY, primary.SelectMany(s => s.Points).Select(p => p.YValues[0]).ToArray(), out double min1, out double max1);
            Range(ChartAreas[0].AxisY2, secondary.SelectMany(s => s.Points).Select(p => p.YValues[0]).ToArray(), out double min2, out double max2);
            int nSlots = (int)Series.SelectMany(s => s.Points).Select(p => p.XValue).DefaultIfEmpty(0).Max() + 1;
            float slotWidth = plot.Width / (float)nSlots;
            int nColumns = primary.Count(s => s.ChartType == SeriesChartType.Column);

            for (int i = 0; i < Series.Count; ++i)
            {
                Series series = Series[i];
                bool bSecondary = series.YAxisType == AxisType.Secondary;
                double min = bSecondary ? min2 : min1, max = bSecondary ? max2 : max1;
                int nColumn = Array.IndexOf(primary.Where(s => s.ChartType == SeriesChartType.Column).ToArray(), series);
                using (Brush brush = new SolidBrush(Palette[i % Palette.Length]))
                using (Brush labelBrush = new SolidBrush(series.LabelForeColor))
                {
                    foreach (DataPoint point in series.Points)
                    {
                        float y = plot.Bottom - (float)((point.YValues[0] - min) / (max - min) * plot.Height);
                        float x = plot.Left + (float)point.XValue * slotWidth;
                        if (series.ChartType == SeriesChartType.Column && nColumn >= 0)
                        {
                            float w = slotWidth * 0.8f / System.Math.Max(1, nColumns);
                            x += slotWidth * 0.1f + nColumn * w;
                            g.FillRectangle(brush, x, System.Math.Min(y, plot.Bottom), w, System.Math.Abs(plot.Bottom - y));
                            x += w / 2;
                        }
                        else
                        {
                            x += slotWidth / 2;
                            g.FillEllipse(brush, x - series.MarkerSize / 2f, y - series.MarkerSize / 2f, series.MarkerSize, series.MarkerSize);
                        }
                        if (point.Label != null)
                        {
                            SizeF size = g.MeasureString(point.Label, series.Font ?? font);
                            g.DrawString(point.Label, series.Font ?? font, labelBrush, x - size.Width / 2, y - size.Height - 2);
                        }
                    }
                }
            }

            if (Series.Count > 0)
            {
                Font axisFont = ChartAreas[0].AxisX.LabelStyle.Font ?? font;
                foreach (DataPoint point in Series[0].Points.Where(p => p.AxisLabel != null))
                {
                    SizeF size = g.MeasureString(point.AxisLabel, axisFont);
                    g.DrawString(point.AxisLabel, axisFont, Brushes.Black,
                        plot.Left + (float)point.XValue * slotWidth + (slotWidth - size.Width) / 2, plot.Bottom + 5);
                }
            }

            Font legendFont = Legends.Select(l => l.Font).FirstOrDefault(f => f != null) ?? font;
            for (int i = 0; i < Series.Count; ++i)
            {
                using (Brush brush = new SolidBrush(Palette[i % Palette.Length]))
                {
                    g.FillRectangle(brush, 10, 50 + i * 25, 15, 15);
                }
                g.DrawString(Series[i].Name, legendFont, Brushes.Black, 30, 48 + i * 25);
            }
        }
    }
}
