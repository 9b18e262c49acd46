/*
 * Drives the main window through its own methods, then checks what lands in RunManager, the run
 * log, the comparison chart and the form's messages. Open resets the singletons, writes the files
 * the form expects and routes messages to a handler. It then shows the form, so every test starts
 * from the same state. A few tests call static helpers (prediction, notifications, run import)
 * directly without a window.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using SYRELIN.Data;
using SYRELIN.Weather;
using Xunit;

namespace SYRELIN.Tests
{
    /// <summary>
    /// Each test opens the main window in a fresh working folder behind the licence check, as a
    /// licensed start leaves the program: current version file, licence defaults, no port scan.
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// With no onMessage, any message the form shows fails the test and names its text.
        /// </summary>
        internal static MainFormV2 Open(Action<string> onMessage = null)
        {
            File.WriteAllText("SYRELIN.Version.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><string>12.0.6.5</string>");
            Directory.CreateDirectory("Runs");
            // Turning off the station search keeps the form from scanning ports when it opens.
            ConfigLDR.Data.bFindWeatherStationOnStartup = false;
            License.Instance.SetDefaults();
            // Each singleton is released so vehicles and runs from an earlier test in the same
            // process do not carry over.
            Vehicles.Instance.Release();
            RunManager.Instance.Release();
            PartsManager.Instance.Release();
            MaintenanceManager.Instance.Release();
            // The form is built only after the files and resets above, so it sees them when it
            // starts.
            var form = new MainFormV2("Single Use Mode", true, false);
            // Disposed without being closed, the window would leave its station polling and holding
            // the shared port lock that the station tests wait for.
            form.Disposed += (s, e) => WeatherStationInstance.Instance.WeatherStation.Dispose();
            form.ShowMessage = onMessage ?? (text => throw new Xunit.Sdk.XunitException("unexpected message: " + text));
            form.Show();
            return form;
        }

        static string Cell(MainFormV2 form, int row, string column)
        {
            // The column is found by header text, so the helper does not depend on column order;
            // First throws if no column has that header.
            int index = form.listViewRunLog.Columns.Cast<ColumnHeader>().First(c => c.Text == column).Index;
            return form.listViewRunLog.Items[row].SubItems[index].Text;
        }

        /// <summary>
        /// Records a full quarter-mile run for a new vehicle "Car", then a partial one to 330 ft.
        /// </summary>
        static void RecordFullAndPartialRun(MainFormV2 form)
        {
            // A vehicle and a weather reading come first, since RecordRun refuses a run with no
            // reading (see the refusal test).
            form.AddVehicle("Car");
            form.ShowWeather(new WeatherData(72.5, 45, 29.92, 6, 200), true);
            form.checkBoxQuarterMile.Checked = true;
            form.textBoxRT.Text = "0.45";
            form.textBox60.Text = "1.05";
            form.textBox330.Text = "3.1";
            form.textBox660.Text = "4.7";
            form.textBox660Mph.Text = "148";
            form.textBox1000.Text = "6";
            form.textBox1320.Text = "7.25";
            form.textBox1320Mph.Text = "188";
            form.RecordRun();

            // Clearing every box past 330 ft makes the second run partial; RT and 60 ft keep the
            // first run's values.
            foreach (TextBox box in new[] { form.textBox660, form.textBox660Mph, form.textBox1000, form.textBox1320, form.textBox1320Mph })
            {
                box.Text = "";
            }
            form.textBox330.Text = "3.3";
            form.RecordRun();
        }

        [Fact]
        public void RecordedRunsLandInRunManagerAndTheLogWithPredictionsForPartialOnes()
        {
            using (new TestFolder())
            using (MainFormV2 form = Open())
            {
                RecordFullAndPartialRun(form);

                var runs = RunManager.Instance.GetRuns("Car");
                Assert.Equal(2, runs.Count);
                // A second GetRuns call yields a set equal to the first.
                Assert.True(new System.Collections.Generic.HashSet<Run>(runs).SetEquals(RunManager.Instance.GetRuns("Car")));
                Assert.True(runs[0].ETData.FullRun);
                Assert.Equal(7.25, runs[0].ETData.ET1320FtSecs);
                Assert.Equal(72.5, runs[0].RunConditions.Weather.TemperatureF);
                Assert.False(runs[1].ETData.FullRun);
                // A partial run's prediction scales the full run's time by the ratio of 330 ft
                // times: 7.25 × 3.3 / 3.1 ≈ 7.718 for 1320 ft, and 4.7 × 3.3 / 3.1 ≈ 5.003 for 660
                // ft.
                Assert.Equal(7.25 * 3.3 / 3.1, runs[1].ETData.PredictedET1320FtSecs, 6);
                Assert.Equal(4.7 * 3.3 / 3.1, runs[1].ETData.PredictedET660FtSecs, 6);

                Assert.Equal(2, form.listViewRunLog.Items.Count);
                Assert.All(form.listViewRunLog.Items.Cast<ListViewItem>(), item => Assert.IsType<Run>(item.Tag));
                Assert.Equal("7.25", Cell(form, 0, "ET 1320ft"));
                // The measured ET shows as is, while the predicted one is shown to three decimals
                // in parentheses.
                Assert.Equal("(7.718)", Cell(form, 1, "ET 1320ft"));
                Assert.Equal("date", form.listViewRunLog.Items[0].SubItems[0].Tag);
            }
        }

        [Fact]
        public void AnOutsideRunFileImportsUnderTheNamesItWasSavedWithAndMayHoldOnlyRuns()
        {
            using (new TestFolder())
            {
                // Released before and after, so the imported runs neither meet nor leave behind
                // runs from other tests.
                RunManager.Instance.Release();
                Directory.CreateDirectory("Runs");
                Directory.CreateDirectory("import");
                string path = ".\\import\\Race_Car_[2026-2026-05-02]_638000000000000000.rf";
                using (Stream file = File.Create(path))
                {
                    new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<Run> { PredictionTests.MakeRun(true, 1, 3, 4.5, 150, 5.8, 7, 190) });
                }
                Assert.True(RunManager.Instance.IsValidFile(path, "Race_Car"));
                RunManager.Instance.Import(path);
                RunManager.RunFileHeader header = RunManager.Instance.GetRunFileList("Race_Car").Single();
                Assert.Equal(new[] { "2026", "2026-05-02" }, new[] { header.Folder, header.FileName });
                Assert.Equal(7, RunManager.Instance.GetRuns("Race_Car", "2026-05-02", "2026").Single().ETData.ET1320FtSecs);

                string other = ".\\import\\Race_Car_[2026-2026-05-03]_638000000000000000.rf";
                using (Stream file = File.Create(other))
                {
                    // A table keyed by the vehicle whose value is not a run list fails
                    // IsValidFile, and Import throws SerializationException.
                    new BinaryFormatter().Serialize(file, new Hashtable { { "Race_Car", "not runs" } });
                }
                Assert.False(RunManager.Instance.IsValidFile(other, "Race_Car"));
                Assert.Throws<System.Runtime.Serialization.SerializationException>(() => RunManager.Instance.Import(other));
                RunManager.Instance.Release();
            }
        }

        [Fact]
        public void TheChartStartsWithThePredictedMarksOfAPartialRun()
        {
            using (new TestFolder())
            using (MainFormV2 form = Open())
            {
                RecordFullAndPartialRun(form);
                form.tabControl.SelectedTab = form.tabPageRunLog;
                // Both log rows are selected so the chart gets a series for each run; "Run 2" is
                // the partial one.
                foreach (ListViewItem item in form.listViewRunLog.Items)
                {
                    item.Selected = true;
                }

                using (Form chart = form.CompareSelectedRuns())
                {
                    var series = chart.Controls.OfType<System.Windows.Forms.DataVisualization.Charting.Chart>().Single().Series["Run 2"];
                    // Point 5 of the partial run's series must hold its predicted 1320 ft ET (≈
                    // 7.718, as above), since the run has no measured one.
                    Assert.Equal(7.25 * 3.3 / 3.1, series.Points[5].YValues[0], 6);
                }
            }
        }

        [Fact]
        public void NotificationsMeasureEachVehicleAgainstItsOwnLastPrediction()
        {
            var first = new Vehicle("Notify A") { UsePager = true, IsPagingEpsilonBased = true, PageUpdateEpsilonSeconds = 0.05 };
            var second = new Vehicle("Notify B") { UsePager = true, IsPagingEpsilonBased = true, PageUpdateEpsilonSeconds = 0.05 };
            // The second vehicle's send must not replace the first's last prediction. Against 7.0,
            // 7.01 is within the 0.05 s epsilon, so no notification, while 7.1 is 0.1 off, so
            // notify. Measured against 9.0, both would notify.
            NotificationManager.Send(first, "A", null, 7.0, null);
            NotificationManager.Send(second, "B", null, 9.0, null);
            Assert.False(NotificationManager.ShouldNotify(first, 7.01, null));
            Assert.True(NotificationManager.ShouldNotify(first, 7.1, null));
        }

        [Fact]
        public void ARunIsRefusedForTextThatIsNotANumberOrWithNoReading()
        {
            using (new TestFolder())
            {
                string message = null;
                using (MainFormV2 form = Open(text => message = text))
                {
                    form.AddVehicle("Car");
                    form.textBox60.Text = "1.1";
                    form.RecordRun();
                    // The missing weather reading is reported before any box is parsed.
                    Assert.Contains("no weather reading", message);

                    form.ShowWeather(new WeatherData(72.5, 45, 29.92, 6, 200), true);
                    form.textBoxRT.Text = "abc";
                    form.RecordRun();
                    Assert.Equal("'abc' is not a number.", message);
                    // GetRuns may return null for a vehicle with no runs, hence the empty-list
                    // fallback.
                    Assert.Empty(RunManager.Instance.GetRuns("Car") ?? new System.Collections.Generic.List<Run>());
                    Assert.Empty(form.listViewRunLog.Items);
                }
            }
        }

        [Fact]
        public void VehiclesAreRefusedPastTheLicenceLimitWhenEmptyOrAlreadyThere()
        {
            using (new TestFolder())
            {
                string message = null;
                using (MainFormV2 form = Open(text => message = text))
                {
                    form.AddVehicle("  ");
                    Assert.Equal("Please enter a vehicle name.", message);
                    form.AddVehicle("A");
                    form.AddVehicle("A");
                    Assert.Contains("already exists", message);
                    form.AddVehicle("B");
                    form.AddVehicle("C");
                    form.AddVehicle("D");
                    // Cleared so the assertion below sees a message set by adding E, not the
                    // "already exists" text left from earlier.
                    message = null;
                    form.AddVehicle("E");
                    Assert.Equal("Your license allows no more than 4 vehicles.", message);
                    Assert.Equal(4, Vehicles.Instance.Count);
                    Assert.False(Vehicles.Instance.Exists("E"));
                    // After the refusal, the selection stays on D, the last vehicle added.
                    Assert.Equal("D", form.SelectedVehicle.Name);
                }
            }
        }

        [Fact]
        public void PredictionCorrectsTheLastRunForTheWeatherChange()
        {
            var vehicle = new Vehicle("Car");
            var then = new WeatherData(70, 40, 29.9, 5, 180);
            var now = new WeatherData(90, 40, 29.6, 5, 180);
            Run run = PredictionTests.MakeRun(true, 1.0, 3.0, 4.5, 150, 5.8, 7.0, 190);
            run.RunConditions = new Run.Conditions(then, 0, 0, Run.LightingTypes.Sunny);
            vehicle.CorrectionFactors.UseGasolineAirDensityFactor = true;
            vehicle.CorrectionFactors.GasolineAirDensityFactor = new CorrectionFactors.AirDensityFactor(0.01, 1.0);

            MainFormV2.PredictET(vehicle, run, now, out double? da, out double? ad);
            // The density-altitude prediction adds 0.0066 s per 100 ft of rise from the run's
            // weather to now; hotter air and lower pressure raise the density altitude, so the ET
            // goes up.
            Assert.Equal(7.0 + (now.DensityAltitude - then.DensityAltitude) / 100 * 0.0066, da.Value, 9);
            Assert.True(da > 7.0);
            // The air-density prediction subtracts the density change times the 0.01 given as the
            // factor's first argument.
            Assert.Equal(7.0 - (now.AirDensity - then.AirDensity) * 0.01, ad.Value, 9);

            // alcohol uses its own factor; an eighth-mile run scales the correction
            vehicle.Settings.fuelType = Vehicle.FuelTypes.Alcohol;
            run.IsQuarterMile = false;
            MainFormV2.PredictET(vehicle, run, now, out da, out ad);
            // For this case the expected value starts from the 4.5 s eighth-mile ET and applies
            // 0.0033 and 0.7 per 100 ft; no air-density prediction comes back.
            Assert.Equal(4.5 + (now.DensityAltitude - then.DensityAltitude) / 100 * 0.0033 * 0.7, da.Value, 9);
            Assert.Null(ad);

            // With no last run there is nothing to correct, so no prediction comes back.
            MainFormV2.PredictET(vehicle, null, now, out da, out ad);
            Assert.Null(da);
        }
    }
}
