/*
 * Shows a three-column comparison of the weather stored with a run against a newer set of weather
 * values, with a coloured change column that hints at how each difference may affect speed. The
 * latest values come either from a weather station, which the refresh button can read again, or
 * from weather data the user supplies. Each constructor stores its inputs, builds the controls
 * with InitializeComponent, names the source and then calls DisplayData. DisplayData computes a
 * CWCF for both weather sets with PredictionUtils, fills the run and latest columns, and subtracts
 * run from latest for each row. It colours each difference through one of two helpers with a ±0.01
 * band, except the CWCF row, which uses ±0.0025, and the wind rows, which also depend on head,
 * tail or cross direction. buttonRefresh_Click repeats only the station read and DisplayData, so
 * the run column is simply rewritten with the same stored values.
 */
#region using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SYRELIN.Data;
using SYRELIN.Utilities;
using SYRELIN.Weather;

#endregion using

namespace SYRELIN
{
    /// <summary>
    /// The CompareWeatherForSelectedRun class.
    /// </summary>
    public class CompareWeatherForSelectedRunForm : Form
    {
        #region Private Declares

        private readonly Vehicle _vehicle;
        /// <summary>
        /// The run whose stored weather fills the first column; the refresh handler passes this
        /// same run back into DisplayData.
        /// </summary>
        private readonly Run _run;
        /// <summary>
        /// Kept so buttonRefresh_Click can read Data again on each click; it is null after the
        /// user-weather constructor.
        /// </summary>
        private readonly IWeatherStation _station;
        /// <summary>
        /// Its Click is wired to buttonRefresh_Click in InitializeComponent, and the user-weather
        /// constructor disables it.
        /// </summary>
        private Button buttonRefresh;
        private Label label1;
        /// <summary>
        /// Each weather row uses three labels: the plain name holds the run value, the Latest name
        /// holds the new reading, and the Change or Diff name holds the difference that DisplayData
        /// colours.
        /// </summary>
        private Label labelTemperature;
        private Label label2;
        private Label labelHumidity;
        private Label label3;
        private Label label4;
        private Label labelTemperatureLatest;
        private Label labelHumidityLatest;
        private Label labelTemperatureChange;
        private Label labelHumidityChange;
        private Label label7;
        private Label label5;
        private Label label6;
        private Label labelBaPressure;
        private Label labelVaporPressure;
        private Label labelBaPressureLatest;
        private Label labelVaporPressureLatest;
        private Label labelBaPressureDiff;
        private Label labelVaporPressureDiff;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label labelDensityAltitude;
        private Label label15;
        private Label labelDewPoint;
        private Label labelDensityAltitudeLatest;
        private Label labelDewPointLatest;
        private Label labelDewPointDiff;
        private Label labelDensityAltitudeDiff;
        /// <summary>
        /// DisplayData reads the text of this label and of labelWindDirectionLatest back, so that
        /// text decides the wind colouring.
        /// </summary>
        private Label labelWindDirection;
        private Label labelWaterGrains;
        private Label labelWindSpeed;
        private Label labelAirDensity;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label21;
        private Label labelWindSpeedDiff;
        private Label labelWindSpeedLatest;
        private Label labelAirDensityDiff;
        private Label labelWaterGrainsDiff;
        private Label labelAirDensityLatest;
        private Label labelWaterGrainsLatest;
        /// <summary>
        /// Shows wording for the direction change and takes both its colours from
        /// labelWindSpeedDiff.
        /// </summary>
        private Label labelWindDirectionDiff;
        private Label labelWindDirectionLatest;
        /// <summary>
        /// Set once by each constructor to name where the latest column came from; DisplayData
        /// never changes it.
        /// </summary>
        private Label labelSource;
        /// <summary>
        /// The only change cell coloured with the narrower 0.0025 band rather than 0.01.
        /// </summary>
        private Label labelCWCFChange;
        private Label labelCWCFLatest;
        private Label label22;
        private Label labelCWCF;
        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private IContainer components = null;

        #endregion Private Declares

        #region Constructor

        /// <summary>
        /// TThe CompareWeatherForSelectedRunForm constructor.
        /// </summary>
        /// <param name="vehicle">The vehicle.</param>
        /// <param name="run">The run.</param>
        /// <param name="station">The station.</param>
        public CompareWeatherForSelectedRunForm(Vehicle vehicle, Run run, IWeatherStation station)
        {
            // The fields must be set before DisplayData runs, because it reads _vehicle for the
            // fuel type.
            _vehicle = vehicle;
            _run = run;
            _station = station;
            // This must come before any label is touched, since it creates every control.
            InitializeComponent();

            // Set before DisplayData, so the source text is in place even when the station read
            // fails.
            labelSource.Text = @"Weather data source: WEATHER STATION";

            // Errors from reading the station or from DisplayData are caught here, so the form
            // still opens and any cells not yet filled keep their designer placeholders.
            try
            {
                // A null station would throw here and also end in the catch, because the
                // dereference sits inside the try.
                DisplayData(run, station.Data);
            }
            catch
            {
                // The message box is modal and appears while the constructor is still running,
                // before the caller can show the form.
                MessageBox.Show(@"Failed to read weather data!", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// TThe CompareWeatherForSelectedRunForm constructor.
        /// </summary>
        /// <param name="vehicle">The vehicle.</param>
        /// <param name="run">The run.</param>
        /// <param name="userWeatherData">The user weather data.</param>
        public CompareWeatherForSelectedRunForm(Vehicle vehicle, Run run, WeatherData userWeatherData)
        {
            // This constructor never sets _station.
            _vehicle = vehicle;
            _run = run;
            // Unlike the station constructor, this one wraps no try/catch around DisplayData, so
            // an exception there escapes to the caller and no form is returned.
            InitializeComponent();
            // The button is disabled because buttonRefresh_Click reads _station.Data, and no
            // station exists when the user supplies the weather.
            buttonRefresh.Enabled = false;


            // A null userWeatherData is replaced just below by a new WeatherData, so the latest
            // column then shows whatever a freshly built WeatherData holds.
            labelSource.Text = @"Weather data source: USER";

            // Display them now.
            DisplayData(run, userWeatherData ?? new WeatherData());
        }

        #endregion Constructor

        #region Display

        /// <summary>
        /// Displays the data.
        /// </summary>
        /// <param name="run">The run.</param>
        /// <param name="weather">The weather.</param>
        private void DisplayData(Run run, WeatherData weather)
        {
            // Compute the current CWCF
            var runCwcf = PredictionUtils.ComputeCWCF(_vehicle.Settings.fuelType == Vehicle.FuelTypes.Diesel,
                run.RunConditions.Weather.TemperatureF,
                run.RunConditions.Weather.BarometricPressure,
                run.RunConditions.Weather.ActualVaporPressure);
            // Both CWCF values use the same vehicle fuel flag, so their difference reflects only
            // the change in weather.
            var latestCwcf = PredictionUtils.ComputeCWCF(_vehicle.Settings.fuelType == Vehicle.FuelTypes.Diesel,
                weather.TemperatureF,
                weather.BarometricPressure,
                weather.ActualVaporPressure);

            // Display the CWCFs...
            labelCWCF.Text = StringUtils.ToString(runCwcf, 4);
            // The run column always comes from the run's stored weather, so a refresh only changes
            // the latest and change columns.
            labelTemperature.Text = StringUtils.ToString(run.RunConditions.Weather.TemperatureF);
            // The run values use the one-argument StringUtils.ToString overload; only the two CWCF
            // cells ask for 4 places.
            labelHumidity.Text = StringUtils.ToString(run.RunConditions.Weather.Humidity);
            labelBaPressure.Text = StringUtils.ToString(run.RunConditions.Weather.BarometricPressure);
            labelVaporPressure.Text = StringUtils.ToString(run.RunConditions.Weather.ActualVaporPressure);
            labelDewPoint.Text = StringUtils.ToString(run.RunConditions.Weather.DewPoint);
            labelDensityAltitude.Text = StringUtils.ToString(run.RunConditions.Weather.DensityAltitude);
            labelAirDensity.Text = StringUtils.ToString(run.RunConditions.Weather.AirDensity);
            labelWaterGrains.Text = StringUtils.ToString(run.RunConditions.Weather.WaterGrains);
            labelWindSpeed.Text = StringUtils.ToString(run.RunConditions.Weather.AverageWindSpeed);
            // The degrees are cast to int, which drops any fractional part before the value is
            // turned into head, cross or tail text, so 179.9 is passed as 179.
            labelWindDirection.Text = WeatherUtils.sHeadCrossTailWindFromDegrees((int)run.RunConditions.Weather.AverageWindDirectionDegrees);

            // And the latest CWCF also display
            labelCWCFLatest.Text = StringUtils.ToString(latestCwcf, 4);
            // The latest column mirrors the run column row for row, reading from the weather
            // argument, which is either station data or the user's values.
            labelTemperatureLatest.Text = StringUtils.ToString(weather.TemperatureF);
            labelHumidityLatest.Text = StringUtils.ToString(weather.Humidity);
            labelBaPressureLatest.Text = StringUtils.ToString(weather.BarometricPressure);
            labelVaporPressureLatest.Text = StringUtils.ToString(weather.ActualVaporPressure);
            labelDewPointLatest.Text = StringUtils.ToString(weather.DewPoint);
            labelDensityAltitudeLatest.Text = StringUtils.ToString(weather.DensityAltitude);
            labelAirDensityLatest.Text = StringUtils.ToString(weather.AirDensity);
            labelWaterGrainsLatest.Text = StringUtils.ToString(weather.WaterGrains);
            labelWindSpeedLatest.Text = StringUtils.ToString(weather.AverageWindSpeed);
            // The same int cast as in the run column, so both directions are classified from whole
            // degrees.
            labelWindDirectionLatest.Text = WeatherUtils.sHeadCrossTailWindFromDegrees((int)weather.AverageWindDirectionDegrees);

            // Compute differences
            var cwcfDiff = latestCwcf - runCwcf;
            // Change the color yellow if below 0.00250 and red if above.
            labelCWCFChange.BackColor = cwcfDiff > -0.0025 && cwcfDiff < 0.0025 ? Color.Yellow : cwcfDiff >= 0.0025 ? Color.Red : Color.DarkGreen;
            // The text colour follows the band just chosen: black on yellow, white on red or dark
            // green. With a run CWCF of 1.0120 and a latest of 1.0150 the difference is 0.0030,
            // which is red, and exactly -0.0025 falls to dark green.
            labelCWCFChange.ForeColor = labelCWCFChange.BackColor == Color.Yellow ? Color.Black : Color.White;
            // The difference is formatted with the one-argument overload, not with the 4 places
            // used by the two CWCF cells.
            labelCWCFChange.Text = StringUtils.ToString(cwcfDiff);


            // Every difference is latest minus run, so a positive value means the latest reading
            // is higher.
            var diff = weather.TemperatureF - run.RunConditions.Weather.TemperatureF;
            // Temperature uses the slower colouring: a run at 70.0 and a latest reading of 75.0
            // give 5.0, which is red, while a change of 0.005 stays yellow.
            labelTemperatureChange.BackColor = GetColorIncreaseDiffSlower(diff);
            labelTemperatureChange.ForeColor = labelTemperatureChange.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelTemperatureChange.Text = StringUtils.ToString(diff);

            // Humidity, vapor pressure, dew point, density altitude and water grains all use the
            // slower colouring with the same fixed ±0.01 band, whatever their units.
            diff = weather.Humidity - run.RunConditions.Weather.Humidity;
            labelHumidityChange.BackColor = GetColorIncreaseDiffSlower(diff);
            labelHumidityChange.ForeColor = labelHumidityChange.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelHumidityChange.Text = StringUtils.ToString(diff);

            // For example, a run at 29.92 and a latest reading of 29.80 give -0.12, which
            // GetColorIncreaseDiffFaster turns red.
            diff = weather.BarometricPressure - run.RunConditions.Weather.BarometricPressure;
            // this one is opposite red and green of the above
            labelBaPressureDiff.BackColor = GetColorIncreaseDiffFaster(diff);
            labelBaPressureDiff.ForeColor = labelBaPressureDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelBaPressureDiff.Text = StringUtils.ToString(diff);

            diff = weather.ActualVaporPressure - run.RunConditions.Weather.ActualVaporPressure;
            labelVaporPressureDiff.BackColor = GetColorIncreaseDiffSlower(diff);
            labelVaporPressureDiff.ForeColor = labelVaporPressureDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelVaporPressureDiff.Text = StringUtils.ToString(diff);

            diff = weather.DewPoint - run.RunConditions.Weather.DewPoint;
            labelDewPointDiff.BackColor = GetColorIncreaseDiffSlower(diff);
            labelDewPointDiff.ForeColor = labelDewPointDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelDewPointDiff.Text = StringUtils.ToString(diff);

            // Because the band is ±0.01 on every row, a density altitude change of even 1 already
            // leaves yellow.
            diff = weather.DensityAltitude - run.RunConditions.Weather.DensityAltitude;
            labelDensityAltitudeDiff.BackColor = GetColorIncreaseDiffSlower(diff);
            labelDensityAltitudeDiff.ForeColor = labelDensityAltitudeDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelDensityAltitudeDiff.Text = StringUtils.ToString(diff);

            // this is opposite of the above
            diff = weather.AirDensity - run.RunConditions.Weather.AirDensity;
            // An air density drop of 0.02 gives -0.02, which the faster colouring turns red.
            labelAirDensityDiff.BackColor = GetColorIncreaseDiffFaster(diff);
            labelAirDensityDiff.ForeColor = labelAirDensityDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelAirDensityDiff.Text = StringUtils.ToString(diff);

            diff = weather.WaterGrains - run.RunConditions.Weather.WaterGrains;
            labelWaterGrainsDiff.BackColor = GetColorIncreaseDiffSlower(diff);
            labelWaterGrainsDiff.ForeColor = labelWaterGrainsDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
            labelWaterGrainsDiff.Text = StringUtils.ToString(diff);

            // The direction is classified only by the first four characters of the text from
            // sHeadCrossTailWindFromDegrees, so head and tail wording must start with "Head" or
            // "Tail", and any other wording counts as a cross wind. Substring throws if that text
            // is shorter than four characters.
            var windHead = labelWindDirection.Text.Substring(0, 4).StartsWith("Head");
            // windHead and windTail describe the run's direction, and the two Latest flags
            // describe the new reading; both are false for a cross wind.
            var windTail = labelWindDirection.Text.Substring(0, 4).StartsWith("Tail");
            var windLatestHead = labelWindDirectionLatest.Text.Substring(0, 4).StartsWith("Head");
            var windLatestTail = labelWindDirectionLatest.Text.Substring(0, 4).StartsWith("Tail");

            // Get the diff
            diff = weather.AverageWindSpeed - run.RunConditions.Weather.AverageWindSpeed;
            // The outer branch tests the latest direction and the inner branches test the run's
            // direction. Whenever the direction class changes, the colour is fixed by that change
            // and the speed difference is ignored.
            if (windLatestHead)
            {
                // we originally had a head wind
                if (windHead)
                {
                    // still a head wind so just the difference in the wind speed
                    labelWindDirectionDiff.Text = @"Still primarily a head wind";
                    // In a head wind a stronger wind slows the vehicle, so a rise of 0.01 or more
                    // is red. For example, a run at 5.00 and a latest reading of 5.50 gives 0.50,
                    // which is red.
                    labelWindSpeedDiff.BackColor = diff > -0.01 && diff < 0.01 ? Color.Yellow : diff >= 0.01 ? Color.Red : Color.DarkGreen;
                    labelWindSpeedDiff.ForeColor = labelWindSpeedDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
                }
                else
                {
                    // A change from tail or cross to head wind is always red, even if the wind
                    // speed dropped.
                    if (windTail)
                    {
                        // The speed difference text is still written after all the branches, so
                        // this cell shows a number even when its colour ignores it.
                        labelWindDirectionDiff.Text = @"Changed from tail to head wind";
                        // RED
                        labelWindSpeedDiff.BackColor = Color.Red;
                        labelWindSpeedDiff.ForeColor = Color.White;
                    }
                    else
                    {
                        labelWindDirectionDiff.Text = @"Changed from cross to head wind";
                        // RED
                        labelWindSpeedDiff.BackColor = Color.Red;
                        labelWindSpeedDiff.ForeColor = Color.White;
                    }
                }
            }
            else if (windLatestTail)
            {
                // we originally had a tail wind
                if (windTail)
                {
                    // still a tail wind so just the difference in the wind speed
                    labelWindDirectionDiff.Text = @"Still primarily a tail wind";
                    // In a tail wind the colours are reversed: a rise of 0.01 or more is dark
                    // green and a fall of 0.01 or more is red.
                    labelWindSpeedDiff.BackColor = diff > -0.01 && diff < 0.01 ? Color.Yellow : diff >= 0.01 ? Color.DarkGreen : Color.Red;
                    labelWindSpeedDiff.ForeColor = labelWindSpeedDiff.BackColor == Color.Yellow ? Color.Black : Color.White;
                }
                else
                {
                    // Reached when the latest wind is a tail wind but the run's was not.
                    if (windHead)
                    {
                        labelWindDirectionDiff.Text = @"Changed from head to tail wind";
                        // Gaining a tail wind, from head or cross, is always dark green, even if
                        // the wind speed dropped.
                        labelWindSpeedDiff.BackColor = Color.DarkGreen;
                        labelWindSpeedDiff.ForeColor = Color.White;
                    }
                    else
                    {
                        labelWindDirectionDiff.Text = @"Changed from cross to tail wind";
                        labelWindSpeedDiff.BackColor = Color.DarkGreen;
                        labelWindSpeedDiff.ForeColor = Color.White;
                    }
                }                
            }
            else
            {
                // Here the latest wind is neither head nor tail. Losing a tail wind is red, losing
                // a head wind is dark green, and a cross wind in both readings is yellow whatever
                // the speed change.
                if (windTail)
                {
                    labelWindDirectionDiff.Text = @"Changed from tail to cross wind";
                    labelWindSpeedDiff.BackColor = Color.Red;
                    labelWindSpeedDiff.ForeColor = Color.White;
                }
                else
                {
                    if (windHead)
                    {
                        // Losing a head wind to a cross wind counts as a gain, so it is dark green
                        // whatever the speed change.
                        labelWindDirectionDiff.Text = @"Changed from head to cross wind";
                        labelWindSpeedDiff.BackColor = Color.DarkGreen;
                        labelWindSpeedDiff.ForeColor = Color.White;
                    }
                    else
                    {
                        labelWindDirectionDiff.Text = @"Still primarily a cross wind";
                        // Yellow
                        labelWindSpeedDiff.BackColor = Color.Yellow;
                        labelWindSpeedDiff.ForeColor = Color.Black;
                    }
                }
            }

            // Set the backgrounds the same
            labelWindSpeedDiff.Text = StringUtils.ToString(diff);
            // The direction cell repeats the colour chosen for the wind speed cell, so both show
            // one verdict.
            labelWindDirectionDiff.BackColor = labelWindSpeedDiff.BackColor;
            // These two lines run after every branch, so a new branch only has to set the wind
            // speed cell's colours and the direction text.
            labelWindDirectionDiff.ForeColor = labelWindSpeedDiff.ForeColor;
        }

        
        /// <summary>
        /// This colouring is for values where an increase is expected to cost speed. The yellow
        /// band is open at both ends: 0.01 is red and -0.01 is dark green.
        /// </summary>
        private Color GetColorIncreaseDiffSlower(double diff)
        {
            // For example, 0.009 and -0.009 are yellow, 0.02 is red and -0.5 is dark green.
            return diff > -0.01 && diff < 0.01 ? Color.Yellow : diff >= 0.01 ? Color.Red : Color.DarkGreen;
        }

        /// <summary>
        /// This is the mirror of GetColorIncreaseDiffSlower, for values where an increase is
        /// expected to add speed.
        /// </summary>
        private Color GetColorIncreaseDiffFaster(double diff)
        {
            // With the same band, 0.01 is dark green, -0.01 is red and 0.005 is yellow.
            return diff > -0.01 && diff < 0.01 ? Color.Yellow : diff >= 0.01 ? Color.DarkGreen : Color.Red;
        }

        #endregion Display

        #region Refresh

        /// <summary>
        /// Handles the Click event of the buttonRefresh control.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // The read and the display share one try, so if DisplayData fails partway, the cells
            // it had not yet reached keep their earlier values.
            try
            {
                // The wait cursor covers only the station read, and it is reset before DisplayData
                // runs.
                Cursor = Cursors.WaitCursor;
                // Each click reads Data afresh; this relies on _station, which only the station
                // constructor sets.
                var weather = _station.Data;
                Cursor = Cursors.Default;

                // Now display them.
                DisplayData(_run, weather);
            }
            catch
            {
                // This reset is needed because _station.Data can throw before the cursor is
                // restored in the try block.
                Cursor = Cursors.Default;
                MessageBox.Show(@"Failed to read weather data!", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Refresh

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true, and the base call always runs so
            // the Form can release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// The red, dark green and yellow swatches in label8 to label10 form the legend for the
        /// change cells. The designer colours on the change cells are replaced on the first
        /// successful DisplayData.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CompareWeatherForSelectedRunForm));
            this.buttonRefresh = new Button();
            this.label1 = new Label();
            this.labelTemperature = new Label();
            this.label2 = new Label();
            this.labelHumidity = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.labelTemperatureLatest = new Label();
            this.labelHumidityLatest = new Label();
            this.labelTemperatureChange = new Label();
            this.labelHumidityChange = new Label();
            this.label7 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.labelBaPressure = new Label();
            this.labelVaporPressure = new Label();
            this.labelBaPressureLatest = new Label();
            this.labelVaporPressureLatest = new Label();
            this.labelBaPressureDiff = new Label();
            this.labelVaporPressureDiff = new Label();
            this.label8 = new Label();
            this.label9 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.label13 = new Label();
            this.label14 = new Label();
            this.labelDensityAltitude = new Label();
            this.label15 = new Label();
            this.labelDewPoint = new Label();
            this.labelDensityAltitudeLatest = new Label();
            this.labelDewPointLatest = new Label();
            this.labelDewPointDiff = new Label();
            this.labelDensityAltitudeDiff = new Label();
            this.labelWindDirection = new Label();
            this.labelWaterGrains = new Label();
            this.labelWindSpeed = new Label();
            this.labelAirDensity = new Label();
            this.label17 = new Label();
            this.label18 = new Label();
            this.label19 = new Label();
            this.label21 = new Label();
            this.labelWindSpeedDiff = new Label();
            this.labelWindSpeedLatest = new Label();
            this.labelAirDensityDiff = new Label();
            this.labelWaterGrainsDiff = new Label();
            this.labelAirDensityLatest = new Label();
            this.labelWaterGrainsLatest = new Label();
            this.labelWindDirectionDiff = new Label();
            this.labelWindDirectionLatest = new Label();
            this.labelSource = new Label();
            this.labelCWCFChange = new Label();
            this.labelCWCFLatest = new Label();
            this.label22 = new Label();
            this.labelCWCF = new Label();
            this.SuspendLayout();
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonRefresh.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonRefresh.Image = (Image)resources.GetObject("buttonRefresh.Image");
            this.buttonRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonRefresh.Location = new Point(545, 12);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new Size(122, 45);
            this.buttonRefresh.TabIndex = 9;
            this.buttonRefresh.Text = "Refresh Weather";
            this.buttonRefresh.TextAlign = ContentAlignment.MiddleRight;
            this.buttonRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new EventHandler(this.buttonRefresh_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(24, 120);
            this.label1.Name = "label1";
            this.label1.Size = new Size(70, 13);
            this.label1.TabIndex = 33;
            this.label1.Text = "Temperature:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelTemperature
            // 
            this.labelTemperature.BackColor = Color.AliceBlue;
            this.labelTemperature.BorderStyle = BorderStyle.Fixed3D;
            this.labelTemperature.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelTemperature.ForeColor = Color.Black;
            this.labelTemperature.Location = new Point(104, 115);
            this.labelTemperature.Name = "labelTemperature";
            this.labelTemperature.Size = new Size(98, 23);
            this.labelTemperature.TabIndex = 35;
            this.labelTemperature.Text = "?";
            this.labelTemperature.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.Location = new Point(44, 151);
            this.label2.Name = "label2";
            this.label2.Size = new Size(50, 13);
            this.label2.TabIndex = 34;
            this.label2.Text = "Humidity:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelHumidity
            // 
            this.labelHumidity.BackColor = Color.AliceBlue;
            this.labelHumidity.BorderStyle = BorderStyle.Fixed3D;
            this.labelHumidity.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelHumidity.ForeColor = Color.Black;
            this.labelHumidity.Location = new Point(104, 146);
            this.labelHumidity.Name = "labelHumidity";
            this.labelHumidity.Size = new Size(98, 23);
            this.labelHumidity.TabIndex = 36;
            this.labelHumidity.Text = "?";
            this.labelHumidity.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.Location = new Point(108, 54);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 13);
            this.label3.TabIndex = 37;
            this.label3.Text = "Run Data";
            this.label3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.Location = new Point(205, 54);
            this.label4.Name = "label4";
            this.label4.Size = new Size(80, 13);
            this.label4.TabIndex = 38;
            this.label4.Text = "Latest Weather";
            this.label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelTemperatureLatest
            // 
            this.labelTemperatureLatest.BackColor = Color.AliceBlue;
            this.labelTemperatureLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelTemperatureLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelTemperatureLatest.ForeColor = Color.Black;
            this.labelTemperatureLatest.Location = new Point(208, 115);
            this.labelTemperatureLatest.Name = "labelTemperatureLatest";
            this.labelTemperatureLatest.Size = new Size(103, 23);
            this.labelTemperatureLatest.TabIndex = 39;
            this.labelTemperatureLatest.Text = "?";
            this.labelTemperatureLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelHumidityLatest
            // 
            this.labelHumidityLatest.BackColor = Color.AliceBlue;
            this.labelHumidityLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelHumidityLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelHumidityLatest.ForeColor = Color.Black;
            this.labelHumidityLatest.Location = new Point(208, 146);
            this.labelHumidityLatest.Name = "labelHumidityLatest";
            this.labelHumidityLatest.Size = new Size(103, 23);
            this.labelHumidityLatest.TabIndex = 40;
            this.labelHumidityLatest.Text = "?";
            this.labelHumidityLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelTemperatureChange
            // 
            this.labelTemperatureChange.BackColor = Color.Red;
            this.labelTemperatureChange.BorderStyle = BorderStyle.Fixed3D;
            this.labelTemperatureChange.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelTemperatureChange.ForeColor = Color.White;
            this.labelTemperatureChange.Location = new Point(317, 115);
            this.labelTemperatureChange.Name = "labelTemperatureChange";
            this.labelTemperatureChange.Size = new Size(73, 23);
            this.labelTemperatureChange.TabIndex = 42;
            this.labelTemperatureChange.Text = "?";
            this.labelTemperatureChange.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelHumidityChange
            // 
            this.labelHumidityChange.BackColor = Color.Red;
            this.labelHumidityChange.BorderStyle = BorderStyle.Fixed3D;
            this.labelHumidityChange.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelHumidityChange.ForeColor = Color.White;
            this.labelHumidityChange.Location = new Point(317, 146);
            this.labelHumidityChange.Name = "labelHumidityChange";
            this.labelHumidityChange.Size = new Size(73, 23);
            this.labelHumidityChange.TabIndex = 43;
            this.labelHumidityChange.Text = "?";
            this.labelHumidityChange.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label7.Location = new Point(329, 54);
            this.label7.Name = "label7";
            this.label7.Size = new Size(44, 13);
            this.label7.TabIndex = 41;
            this.label7.Text = "Change";
            this.label7.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label5.Location = new Point(24, 182);
            this.label5.Name = "label5";
            this.label5.Size = new Size(70, 13);
            this.label5.TabIndex = 44;
            this.label5.Text = "Ba. Pressure:";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label6.Location = new Point(12, 213);
            this.label6.Name = "label6";
            this.label6.Size = new Size(82, 13);
            this.label6.TabIndex = 45;
            this.label6.Text = "Vapor Pressure:";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelBaPressure
            // 
            this.labelBaPressure.BackColor = Color.AliceBlue;
            this.labelBaPressure.BorderStyle = BorderStyle.Fixed3D;
            this.labelBaPressure.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelBaPressure.ForeColor = Color.Black;
            this.labelBaPressure.Location = new Point(104, 177);
            this.labelBaPressure.Name = "labelBaPressure";
            this.labelBaPressure.Size = new Size(98, 23);
            this.labelBaPressure.TabIndex = 46;
            this.labelBaPressure.Text = "?";
            this.labelBaPressure.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelVaporPressure
            // 
            this.labelVaporPressure.BackColor = Color.AliceBlue;
            this.labelVaporPressure.BorderStyle = BorderStyle.Fixed3D;
            this.labelVaporPressure.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelVaporPressure.ForeColor = Color.Black;
            this.labelVaporPressure.Location = new Point(104, 208);
            this.labelVaporPressure.Name = "labelVaporPressure";
            this.labelVaporPressure.Size = new Size(98, 23);
            this.labelVaporPressure.TabIndex = 47;
            this.labelVaporPressure.Text = "?";
            this.labelVaporPressure.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelBaPressureLatest
            // 
            this.labelBaPressureLatest.BackColor = Color.AliceBlue;
            this.labelBaPressureLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelBaPressureLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelBaPressureLatest.ForeColor = Color.Black;
            this.labelBaPressureLatest.Location = new Point(208, 177);
            this.labelBaPressureLatest.Name = "labelBaPressureLatest";
            this.labelBaPressureLatest.Size = new Size(103, 23);
            this.labelBaPressureLatest.TabIndex = 48;
            this.labelBaPressureLatest.Text = "?";
            this.labelBaPressureLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelVaporPressureLatest
            // 
            this.labelVaporPressureLatest.BackColor = Color.AliceBlue;
            this.labelVaporPressureLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelVaporPressureLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelVaporPressureLatest.ForeColor = Color.Black;
            this.labelVaporPressureLatest.Location = new Point(208, 208);
            this.labelVaporPressureLatest.Name = "labelVaporPressureLatest";
            this.labelVaporPressureLatest.Size = new Size(103, 23);
            this.labelVaporPressureLatest.TabIndex = 49;
            this.labelVaporPressureLatest.Text = "?";
            this.labelVaporPressureLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelBaPressureDiff
            // 
            this.labelBaPressureDiff.BackColor = Color.Red;
            this.labelBaPressureDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelBaPressureDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelBaPressureDiff.ForeColor = Color.White;
            this.labelBaPressureDiff.Location = new Point(317, 177);
            this.labelBaPressureDiff.Name = "labelBaPressureDiff";
            this.labelBaPressureDiff.Size = new Size(73, 23);
            this.labelBaPressureDiff.TabIndex = 50;
            this.labelBaPressureDiff.Text = "?";
            this.labelBaPressureDiff.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelVaporPressureDiff
            // 
            this.labelVaporPressureDiff.BackColor = Color.Red;
            this.labelVaporPressureDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelVaporPressureDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelVaporPressureDiff.ForeColor = Color.White;
            this.labelVaporPressureDiff.Location = new Point(317, 208);
            this.labelVaporPressureDiff.Name = "labelVaporPressureDiff";
            this.labelVaporPressureDiff.Size = new Size(73, 23);
            this.labelVaporPressureDiff.TabIndex = 51;
            this.labelVaporPressureDiff.Text = "?";
            this.labelVaporPressureDiff.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label8.BackColor = Color.Red;
            this.label8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label8.ForeColor = Color.White;
            this.label8.Location = new Point(501, 83);
            this.label8.Name = "label8";
            this.label8.Size = new Size(22, 23);
            this.label8.TabIndex = 52;
            this.label8.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label9.BackColor = Color.DarkGreen;
            this.label9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label9.ForeColor = Color.White;
            this.label9.Location = new Point(501, 118);
            this.label9.Name = "label9";
            this.label9.Size = new Size(22, 23);
            this.label9.TabIndex = 53;
            this.label9.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            this.label10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label10.BackColor = Color.Yellow;
            this.label10.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label10.ForeColor = Color.White;
            this.label10.Location = new Point(501, 150);
            this.label10.Name = "label10";
            this.label10.Size = new Size(22, 23);
            this.label10.TabIndex = 54;
            this.label10.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label11.AutoSize = true;
            this.label11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label11.Location = new Point(528, 88);
            this.label11.Name = "label11";
            this.label11.Size = new Size(149, 13);
            this.label11.TabIndex = 55;
            this.label11.Text = "May cause decrease in speed";
            this.label11.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label12.AutoSize = true;
            this.label12.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label12.Location = new Point(528, 123);
            this.label12.Name = "label12";
            this.label12.Size = new Size(145, 13);
            this.label12.TabIndex = 56;
            this.label12.Text = "May cause increase in speed";
            this.label12.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label13
            // 
            this.label13.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label13.AutoSize = true;
            this.label13.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label13.Location = new Point(528, 156);
            this.label13.Name = "label13";
            this.label13.Size = new Size(123, 13);
            this.label13.TabIndex = 57;
            this.label13.Text = "Minimal impact on speed";
            this.label13.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label14.Location = new Point(35, 244);
            this.label14.Name = "label14";
            this.label14.Size = new Size(59, 13);
            this.label14.TabIndex = 59;
            this.label14.Text = "Dew Point:";
            this.label14.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelDensityAltitude
            // 
            this.labelDensityAltitude.BackColor = Color.AliceBlue;
            this.labelDensityAltitude.BorderStyle = BorderStyle.Fixed3D;
            this.labelDensityAltitude.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelDensityAltitude.ForeColor = Color.Black;
            this.labelDensityAltitude.Location = new Point(104, 270);
            this.labelDensityAltitude.Name = "labelDensityAltitude";
            this.labelDensityAltitude.Size = new Size(98, 23);
            this.labelDensityAltitude.TabIndex = 61;
            this.labelDensityAltitude.Text = "?";
            this.labelDensityAltitude.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label15.Location = new Point(69, 275);
            this.label15.Name = "label15";
            this.label15.Size = new Size(25, 13);
            this.label15.TabIndex = 58;
            this.label15.Text = "DA:";
            this.label15.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelDewPoint
            // 
            this.labelDewPoint.BackColor = Color.AliceBlue;
            this.labelDewPoint.BorderStyle = BorderStyle.Fixed3D;
            this.labelDewPoint.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelDewPoint.ForeColor = Color.Black;
            this.labelDewPoint.Location = new Point(104, 239);
            this.labelDewPoint.Name = "labelDewPoint";
            this.labelDewPoint.Size = new Size(98, 23);
            this.labelDewPoint.TabIndex = 60;
            this.labelDewPoint.Text = "?";
            this.labelDewPoint.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelDensityAltitudeLatest
            // 
            this.labelDensityAltitudeLatest.BackColor = Color.AliceBlue;
            this.labelDensityAltitudeLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelDensityAltitudeLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelDensityAltitudeLatest.ForeColor = Color.Black;
            this.labelDensityAltitudeLatest.Location = new Point(208, 270);
            this.labelDensityAltitudeLatest.Name = "labelDensityAltitudeLatest";
            this.labelDensityAltitudeLatest.Size = new Size(103, 23);
            this.labelDensityAltitudeLatest.TabIndex = 63;
            this.labelDensityAltitudeLatest.Text = "?";
            this.labelDensityAltitudeLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelDewPointLatest
            // 
            this.labelDewPointLatest.BackColor = Color.AliceBlue;
            this.labelDewPointLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelDewPointLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelDewPointLatest.ForeColor = Color.Black;
            this.labelDewPointLatest.Location = new Point(208, 239);
            this.labelDewPointLatest.Name = "labelDewPointLatest";
            this.labelDewPointLatest.Size = new Size(103, 23);
            this.labelDewPointLatest.TabIndex = 62;
            this.labelDewPointLatest.Text = "?";
            this.labelDewPointLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelDewPointDiff
            // 
            this.labelDewPointDiff.BackColor = Color.Red;
            this.labelDewPointDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelDewPointDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelDewPointDiff.ForeColor = Color.White;
            this.labelDewPointDiff.Location = new Point(317, 239);
            this.labelDewPointDiff.Name = "labelDewPointDiff";
            this.labelDewPointDiff.Size = new Size(73, 23);
            this.labelDewPointDiff.TabIndex = 64;
            this.labelDewPointDiff.Text = "?";
            this.labelDewPointDiff.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelDensityAltitudeDiff
            // 
            this.labelDensityAltitudeDiff.BackColor = Color.Red;
            this.labelDensityAltitudeDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelDensityAltitudeDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelDensityAltitudeDiff.ForeColor = Color.White;
            this.labelDensityAltitudeDiff.Location = new Point(317, 270);
            this.labelDensityAltitudeDiff.Name = "labelDensityAltitudeDiff";
            this.labelDensityAltitudeDiff.Size = new Size(73, 23);
            this.labelDensityAltitudeDiff.TabIndex = 65;
            this.labelDensityAltitudeDiff.Text = "?";
            this.labelDensityAltitudeDiff.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelWindDirection
            // 
            this.labelWindDirection.BackColor = Color.AliceBlue;
            this.labelWindDirection.BorderStyle = BorderStyle.Fixed3D;
            this.labelWindDirection.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWindDirection.ForeColor = Color.Black;
            this.labelWindDirection.Location = new Point(103, 396);
            this.labelWindDirection.Name = "labelWindDirection";
            this.labelWindDirection.Size = new Size(99, 23);
            this.labelWindDirection.TabIndex = 69;
            this.labelWindDirection.Text = "?";
            this.labelWindDirection.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelWaterGrains
            // 
            this.labelWaterGrains.BackColor = Color.AliceBlue;
            this.labelWaterGrains.BorderStyle = BorderStyle.Fixed3D;
            this.labelWaterGrains.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWaterGrains.ForeColor = Color.Black;
            this.labelWaterGrains.Location = new Point(104, 332);
            this.labelWaterGrains.Name = "labelWaterGrains";
            this.labelWaterGrains.Size = new Size(98, 23);
            this.labelWaterGrains.TabIndex = 73;
            this.labelWaterGrains.Text = "?";
            this.labelWaterGrains.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelWindSpeed
            // 
            this.labelWindSpeed.BackColor = Color.AliceBlue;
            this.labelWindSpeed.BorderStyle = BorderStyle.Fixed3D;
            this.labelWindSpeed.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWindSpeed.ForeColor = Color.Black;
            this.labelWindSpeed.Location = new Point(104, 363);
            this.labelWindSpeed.Name = "labelWindSpeed";
            this.labelWindSpeed.Size = new Size(98, 23);
            this.labelWindSpeed.TabIndex = 68;
            this.labelWindSpeed.Text = "?";
            this.labelWindSpeed.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelAirDensity
            // 
            this.labelAirDensity.BackColor = Color.AliceBlue;
            this.labelAirDensity.BorderStyle = BorderStyle.Fixed3D;
            this.labelAirDensity.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelAirDensity.ForeColor = Color.Black;
            this.labelAirDensity.Location = new Point(104, 301);
            this.labelAirDensity.Name = "labelAirDensity";
            this.labelAirDensity.Size = new Size(98, 23);
            this.labelAirDensity.TabIndex = 72;
            this.labelAirDensity.Text = "?";
            this.labelAirDensity.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label17.Location = new Point(22, 337);
            this.label17.Name = "label17";
            this.label17.Size = new Size(72, 13);
            this.label17.TabIndex = 70;
            this.label17.Text = "Water Grains:";
            this.label17.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label18.Location = new Point(34, 306);
            this.label18.Name = "label18";
            this.label18.Size = new Size(60, 13);
            this.label18.TabIndex = 71;
            this.label18.Text = "Air Density:";
            this.label18.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label19.ForeColor = Color.Black;
            this.label19.Location = new Point(25, 368);
            this.label19.Name = "label19";
            this.label19.Size = new Size(69, 13);
            this.label19.TabIndex = 66;
            this.label19.Text = "Wind Speed:";
            this.label19.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label21.ForeColor = Color.Black;
            this.label21.Location = new Point(15, 400);
            this.label21.Name = "label21";
            this.label21.Size = new Size(80, 13);
            this.label21.TabIndex = 67;
            this.label21.Text = "Wind Direction:";
            this.label21.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelWindSpeedDiff
            // 
            this.labelWindSpeedDiff.BackColor = Color.Red;
            this.labelWindSpeedDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelWindSpeedDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWindSpeedDiff.ForeColor = Color.White;
            this.labelWindSpeedDiff.Location = new Point(317, 363);
            this.labelWindSpeedDiff.Name = "labelWindSpeedDiff";
            this.labelWindSpeedDiff.Size = new Size(73, 23);
            this.labelWindSpeedDiff.TabIndex = 84;
            this.labelWindSpeedDiff.Text = "?";
            this.labelWindSpeedDiff.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelWindSpeedLatest
            // 
            this.labelWindSpeedLatest.BackColor = Color.AliceBlue;
            this.labelWindSpeedLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelWindSpeedLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWindSpeedLatest.ForeColor = Color.Black;
            this.labelWindSpeedLatest.Location = new Point(208, 363);
            this.labelWindSpeedLatest.Name = "labelWindSpeedLatest";
            this.labelWindSpeedLatest.Size = new Size(103, 23);
            this.labelWindSpeedLatest.TabIndex = 82;
            this.labelWindSpeedLatest.Text = "?";
            this.labelWindSpeedLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelAirDensityDiff
            // 
            this.labelAirDensityDiff.BackColor = Color.Red;
            this.labelAirDensityDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelAirDensityDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelAirDensityDiff.ForeColor = Color.White;
            this.labelAirDensityDiff.Location = new Point(317, 301);
            this.labelAirDensityDiff.Name = "labelAirDensityDiff";
            this.labelAirDensityDiff.Size = new Size(73, 23);
            this.labelAirDensityDiff.TabIndex = 80;
            this.labelAirDensityDiff.Text = "?";
            this.labelAirDensityDiff.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelWaterGrainsDiff
            // 
            this.labelWaterGrainsDiff.BackColor = Color.Red;
            this.labelWaterGrainsDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelWaterGrainsDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWaterGrainsDiff.ForeColor = Color.White;
            this.labelWaterGrainsDiff.Location = new Point(317, 332);
            this.labelWaterGrainsDiff.Name = "labelWaterGrainsDiff";
            this.labelWaterGrainsDiff.Size = new Size(73, 23);
            this.labelWaterGrainsDiff.TabIndex = 81;
            this.labelWaterGrainsDiff.Text = "?";
            this.labelWaterGrainsDiff.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelAirDensityLatest
            // 
            this.labelAirDensityLatest.BackColor = Color.AliceBlue;
            this.labelAirDensityLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelAirDensityLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelAirDensityLatest.ForeColor = Color.Black;
            this.labelAirDensityLatest.Location = new Point(208, 301);
            this.labelAirDensityLatest.Name = "labelAirDensityLatest";
            this.labelAirDensityLatest.Size = new Size(103, 23);
            this.labelAirDensityLatest.TabIndex = 78;
            this.labelAirDensityLatest.Text = "?";
            this.labelAirDensityLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelWaterGrainsLatest
            // 
            this.labelWaterGrainsLatest.BackColor = Color.AliceBlue;
            this.labelWaterGrainsLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelWaterGrainsLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWaterGrainsLatest.ForeColor = Color.Black;
            this.labelWaterGrainsLatest.Location = new Point(208, 332);
            this.labelWaterGrainsLatest.Name = "labelWaterGrainsLatest";
            this.labelWaterGrainsLatest.Size = new Size(103, 23);
            this.labelWaterGrainsLatest.TabIndex = 79;
            this.labelWaterGrainsLatest.Text = "?";
            this.labelWaterGrainsLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelWindDirectionDiff
            // 
            this.labelWindDirectionDiff.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelWindDirectionDiff.BackColor = Color.Red;
            this.labelWindDirectionDiff.BorderStyle = BorderStyle.Fixed3D;
            this.labelWindDirectionDiff.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWindDirectionDiff.ForeColor = Color.White;
            this.labelWindDirectionDiff.Location = new Point(317, 396);
            this.labelWindDirectionDiff.Name = "labelWindDirectionDiff";
            this.labelWindDirectionDiff.Size = new Size(350, 23);
            this.labelWindDirectionDiff.TabIndex = 87;
            this.labelWindDirectionDiff.Text = "?";
            this.labelWindDirectionDiff.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelWindDirectionLatest
            // 
            this.labelWindDirectionLatest.BackColor = Color.AliceBlue;
            this.labelWindDirectionLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelWindDirectionLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelWindDirectionLatest.ForeColor = Color.Black;
            this.labelWindDirectionLatest.Location = new Point(208, 396);
            this.labelWindDirectionLatest.Name = "labelWindDirectionLatest";
            this.labelWindDirectionLatest.Size = new Size(103, 23);
            this.labelWindDirectionLatest.TabIndex = 86;
            this.labelWindDirectionLatest.Text = "?";
            this.labelWindDirectionLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelSource
            // 
            this.labelSource.AutoSize = true;
            this.labelSource.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelSource.ForeColor = Color.MidnightBlue;
            this.labelSource.Location = new Point(8, 7);
            this.labelSource.Name = "labelSource";
            this.labelSource.Size = new Size(47, 13);
            this.labelSource.TabIndex = 88;
            this.labelSource.Text = "Source?";
            this.labelSource.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelCWCFChange
            // 
            this.labelCWCFChange.BackColor = Color.Red;
            this.labelCWCFChange.BorderStyle = BorderStyle.Fixed3D;
            this.labelCWCFChange.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelCWCFChange.ForeColor = Color.White;
            this.labelCWCFChange.Location = new Point(317, 83);
            this.labelCWCFChange.Name = "labelCWCFChange";
            this.labelCWCFChange.Size = new Size(73, 23);
            this.labelCWCFChange.TabIndex = 92;
            this.labelCWCFChange.Text = "?";
            this.labelCWCFChange.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelCWCFLatest
            // 
            this.labelCWCFLatest.BackColor = Color.AliceBlue;
            this.labelCWCFLatest.BorderStyle = BorderStyle.Fixed3D;
            this.labelCWCFLatest.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelCWCFLatest.ForeColor = Color.Black;
            this.labelCWCFLatest.Location = new Point(208, 83);
            this.labelCWCFLatest.Name = "labelCWCFLatest";
            this.labelCWCFLatest.Size = new Size(103, 23);
            this.labelCWCFLatest.TabIndex = 91;
            this.labelCWCFLatest.Text = "?";
            this.labelCWCFLatest.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label22.Location = new Point(53, 88);
            this.label22.Name = "label22";
            this.label22.Size = new Size(41, 13);
            this.label22.TabIndex = 89;
            this.label22.Text = "CWCF:";
            this.label22.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelCWCF
            // 
            this.labelCWCF.BackColor = Color.AliceBlue;
            this.labelCWCF.BorderStyle = BorderStyle.Fixed3D;
            this.labelCWCF.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelCWCF.ForeColor = Color.Black;
            this.labelCWCF.Location = new Point(104, 83);
            this.labelCWCF.Name = "labelCWCF";
            this.labelCWCF.Size = new Size(98, 23);
            this.labelCWCF.TabIndex = 90;
            this.labelCWCF.Text = "?";
            this.labelCWCF.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // CompareWeatherForSelectedRunForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(683, 453);
            this.Controls.Add(this.labelCWCFChange);
            this.Controls.Add(this.labelCWCFLatest);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.labelCWCF);
            this.Controls.Add(this.labelSource);
            this.Controls.Add(this.labelWindDirectionDiff);
            this.Controls.Add(this.labelWindDirectionLatest);
            this.Controls.Add(this.labelWindSpeedDiff);
            this.Controls.Add(this.labelWindSpeedLatest);
            this.Controls.Add(this.labelAirDensityDiff);
            this.Controls.Add(this.labelWaterGrainsDiff);
            this.Controls.Add(this.labelAirDensityLatest);
            this.Controls.Add(this.labelWaterGrainsLatest);
            this.Controls.Add(this.labelWindDirection);
            this.Controls.Add(this.labelWaterGrains);
            this.Controls.Add(this.labelWindSpeed);
            this.Controls.Add(this.labelAirDensity);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.labelDewPointDiff);
            this.Controls.Add(this.labelDensityAltitudeDiff);
            this.Controls.Add(this.labelDensityAltitudeLatest);
            this.Controls.Add(this.labelDewPointLatest);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.labelDensityAltitude);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.labelDewPoint);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelBaPressureDiff);
            this.Controls.Add(this.labelVaporPressureDiff);
            this.Controls.Add(this.labelBaPressureLatest);
            this.Controls.Add(this.labelVaporPressureLatest);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.labelBaPressure);
            this.Controls.Add(this.labelVaporPressure);
            this.Controls.Add(this.labelTemperatureChange);
            this.Controls.Add(this.labelHumidityChange);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelTemperatureLatest);
            this.Controls.Add(this.labelHumidityLatest);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelTemperature);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelHumidity);
            this.Controls.Add(this.buttonRefresh);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompareWeatherForSelectedRunForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Weather Comparison: latest conditions versus selected run";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
