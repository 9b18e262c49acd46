using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYRELIN.Data;
using SYRELIN.Utilities;

namespace SYRELIN
{
    /// <summary>
    /// Decides at startup whether stored data must be migrated and records the running version in
    /// SYRELIN.Version.xml, which holds one XML-serialized string.
    /// </summary>
    public static class VersionManager
    {
        private const string VersionFileName = "SYRELIN.Version.xml";

        /// <summary>
        /// Determines if software is out of date, upgrades SYRELIN files as required
        /// </summary>
        /// <returns>True if upgrades completes successfully, false on error or refusal to accept upgrade</returns>
        public static bool PerformUpgrade(System.Version currentVersion)
        {
            bool success = true;
            // Stays null only until one of the two branches below assigns it; both paths always
            // set it before the comparison.
            System.Version lastVersion = null;

            // Is there a version file present?
            if (File.Exists(VersionFileName))
            {
                var serializer = new XmlSerializer(typeof(string));
                var stream = new FileStream(VersionFileName, FileMode.Open, FileAccess.Read);

                // A malformed version string makes the Version constructor throw, and the stream
                // is then left open because it is not closed in a finally block.
                lastVersion = new System.Version((string)serializer.Deserialize(stream));
                stream.Close();
            }
            else
            {
                // No version file; must be an older version with no version control
                lastVersion = new System.Version("11.0.0.0");
                var serializer = new XmlSerializer(typeof(string));

                TextWriter tw = new StreamWriter(VersionFileName);
                serializer.Serialize(tw, lastVersion.ToString());
                tw.Close();
            }

            if (!lastVersion.Equals(currentVersion) && IsUpgradeRequired(lastVersion))
            {
                // Perform upgrades as required from last version to current version
                success = Upgrade(lastVersion, currentVersion);

                // The version file is rewritten only on success, so a user who cancels is asked
                // again on the next start.
                if (success)
                {
                    // Write new version number to file
                    var serializer = new XmlSerializer(typeof(string));

                    TextWriter tw = new StreamWriter(VersionFileName);
                    serializer.Serialize(tw, currentVersion.ToString());
                    tw.Close();
                }
            }
            else if (!lastVersion.Equals(currentVersion))
            {
                // No upgrade; just write new version number to file
                var serializer = new XmlSerializer(typeof(string));

                TextWriter tw = new StreamWriter(VersionFileName);
                serializer.Serialize(tw, currentVersion.ToString());
                tw.Close();
            }

            // Stays true when no upgrade was needed, including when the versions match and nothing
            // is written.
            return success;
        }

        /// <summary>
        /// Performs upgrades of files from last version to current version. If the user
        /// chooses cancel, then false is returned to the caller.
        /// </summary>
        /// <param name="lastVersion">Version of software last run</param>
        /// <param name="currentVersion">Version of current software</param>
        /// <returns>False if user hits cancel, true otherwise</returns>
        private static bool Upgrade(System.Version lastVersion, System.Version currentVersion)
        {
            // Cancel aborts before any step runs, so no data is touched; every later step returns
            // true even when individual files fail.
            if (MessageBox.Show(
                string.Format("Your version of SYRELIN ({0}) is out of date. Hit OK to upgrade to version [{1}]",
                    lastVersion, currentVersion), "Upgrade Notice...", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Information) == DialogResult.Cancel)
            {
                return false;
            }

            // Handle version 2.0.1.1 upgrades
            if (lastVersion.CompareTo(new System.Version("2.0.1.1")) < 0)
            {
                // Remove old detailed run log view settings (no longer used)
                File.Delete("DetailedRunLogViewSettings.bin");

                // Load vehicle data (to set up all data structures)
                Vehicles.Instance.Load();

                // Set new correction factor variables on vehicles
                foreach (DictionaryEntry entry in Vehicles.Instance)
                {
                    // Set up convenient variables
                    string key = entry.Key.ToString();
                    // The vehicle is assumed to be non-null; an entry whose value is not a Vehicle
                    // would throw on the next line.
                    var vehicle = entry.Value as Vehicle;

                    // Setup new correction factor options
                    vehicle.CorrectionFactors.UseGasolineDAFactor = true;
                    vehicle.CorrectionFactors.UseAlcoholDAFactor = true;

                    // Is there any run data here?
                    if (RunManager.Instance.GetRunFileList(key) == null) continue;

                    // Convert run data as well; all run data files get changed to add estimated
                    // temperature data
                    Dictionary<RunManager.RunFileHeader, List<Run>> dictionary = new Dictionary<RunManager.RunFileHeader, List<Run>>();
                    // The list is fetched a second time after the null check, so both calls must
                    // return the same headers for this loop to match that check.
                    foreach (RunManager.RunFileHeader header in RunManager.Instance.GetRunFileList(key))
                    {
                        // Add key
                        if (!dictionary.ContainsKey(header))
                            dictionary.Add(header, new List<Run>());

                        // Migrate runs to new data structure for each file; migration consists of estimating
                        // temperature from humidity and dew point
                        try
                        {
                            // If reading or converting throws partway through, the runs already
                            // added for this header stay in the dictionary and are still written
                            // back below.
                            var runs = RunManager.Instance.GetRuns(key,
                                                                   header);

                            // Humidity and dew point are carried over unchanged; only the
                            // temperature is derived from them, and it is then passed in as the
                            // first argument.
                            foreach (var run in runs)
                            {
                                // Essentially we need to update the run conditions to note the additional
                                // temperature data
                                // First, we want to get the weather data from that run
                                var weather = run.RunConditions.Weather;

                                // Given the dew point and humidity, we want to estimate the temperature
                                var estimatedTemperature = Weather.WeatherUtils.EstimateTemperature(weather.DewPoint,
                                                                                                    weather.Humidity);

                                // Create new weather data container
                                run.RunConditions.Weather = new SYRELIN.Weather.WeatherData(estimatedTemperature, weather.Humidity,
                                    weather.BarometricPressure, weather.WindSpeed, weather.WindDirectionDegrees,
                                    weather.AverageWindSpeed, weather.AverageWindDirectionDegrees);

                                // Add the run back in to the list
                                dictionary[header].Add(run);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Something wrong with this run file, so skip it
                            Trace.Dump(string.Format("UPGRADE failed for run file {0}", header.FileName), ex);
                        }
                    }

                    // Update each run in the dictionary
                    foreach (KeyValuePair<RunManager.RunFileHeader, List<Run>> kvp in dictionary)
                    {
                        // Each run is passed as both the old and the new value, which replaces the
                        // stored run with its migrated form in place.
                        foreach (Run run in kvp.Value)
                            RunManager.Instance.UpdateRunInFile(key, kvp.Key, run, run);
                    }
                }

                // Store vehicles
                Vehicles.Instance.Store();

                // Store run manager data
                RunManager.Instance.Store();
            }

            // Handle version 3.0.x upgrades
            if (lastVersion.CompareTo(new System.Version("3.0.0.2")) < 0)
            {
                // Load vehicles
                Vehicles.Instance.Load();
                foreach (DictionaryEntry entry in Vehicles.Instance)
                {
                    var vehicle = entry.Value as Vehicle;
                    vehicle.EighthMileReductionFactor = 0.5;
                }
                Vehicles.Instance.Store();
            }

            // Handle version 4.0.x upgrades
            // In version 4, the binary file formats associated with parts and maintenance have
            // been upgraded to use enhanced serialization for more robustness and flexibility. We
            // want to quietly upgrade old data on the disk to ensure everything runs smoothly.
            if (lastVersion.CompareTo(new System.Version("4.0.3.1")) < 0)
            {
                // Set up to capture issues during upgrade
                StringBuilder sb = new StringBuilder();

                // Find all parts files
                string[] partsFiles = Directory.GetFiles(Environment.CurrentDirectory, "*PARTS.db");

                // Each file is converted on its own, so one bad file only adds a line to the
                // summary and does not stop the others.
                foreach (string partsFile in partsFiles)
                {
                    try
                    {
                        VersionUtils.ConvertLegacyPartsDatabase(partsFile);
                    }
                    catch (Exception ex)
                    {
                        // Write down error for summary and continue
                        sb.AppendFormat("Failed to upgrade [{0}]: {1}\n", partsFile, ex.Message);
                    }
                }

                // Find all maintenance files
                string[] maintenanceFiles = Directory.GetFiles(Environment.CurrentDirectory, "*MAINT.db");

                // Uses the same pattern as the parts loop: *MAINT.db in the working directory, and
                // failures are collected rather than thrown.
                foreach (string maintenanceFile in maintenanceFiles)
                {
                    try
                    {
                        VersionUtils.ConvertLegacyMaintenanceDatabase(maintenanceFile);
                    }
                    catch (Exception ex)
                    {
                        // Write down error for summary and continue
                        sb.AppendFormat("Failed to upgrade [{0}]: {1}\n", maintenanceFile, ex.Message);
                    }
                }

                // Display summary
                if (sb.Length > 0)
                {
                    // The message is shown only when at least one file failed; successful
                    // conversions produce no message.
                    MessageBox.Show("The following errors occurred:\n\n" + sb, "WARNING...",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            // Handle version 9.0.x upgrades
            if (lastVersion.CompareTo(new System.Version("9.0.0.1")) < 0)
            {
                // Load vehicles
                Vehicles.Instance.Load();

                // Check for new numerical parameters file
                if (File.Exists(@"SYRELIN.np"))
                {
                    // Gives every vehicle a copy named after the vehicle. A vehicle that already
                    // has its file, from its own settings or an earlier try, keeps it.
                    foreach (DictionaryEntry entry in Vehicles.Instance)
                    {
                        var vehicle = entry.Value as Vehicle;
                        // The vehicle name becomes part of a file name, so characters that are not
                        // valid in a path make the copy throw.
                        if (!File.Exists(vehicle.Name + ".np")) File.Copy(@"SYRELIN.np", vehicle.Name + ".np");
                    }
                }
            }
            // The steps are independent ifs in ascending version order, so a very old install runs
            // every step in turn, and each one reloads the vehicles first.
            if (lastVersion.CompareTo(new System.Version("9.0.0.2")) < 0)
            {
                // Load vehicles
                Vehicles.Instance.Load();

                // Handle upgrade to defaults
                foreach (DictionaryEntry entry in Vehicles.Instance)
                {
                    var vehicle = entry.Value as Vehicle;
                    vehicle.Settings.DefaultToQuarterMile = true;
                    vehicle.Settings.DefaultToThrottleStopRun = true;
                }

                // Store vehicles
                Vehicles.Instance.Store();
            }
            if (lastVersion.CompareTo(new System.Version("9.0.0.3")) < 0)
            {
                // Load vehicles
                Vehicles.Instance.Load();

                // Handle upgrade to defaults
                foreach (DictionaryEntry entry in Vehicles.Instance)
                {
                    var vehicle = entry.Value as Vehicle;
                    // Every vehicle is assigned the object returned by DefaultViewSettings,
                    // replacing any customised view settings.
                    vehicle.ViewSettings = ViewSettings.DefaultViewSettings;
                }

                // Store vehicles
                Vehicles.Instance.Store();
            }
            if (lastVersion.CompareTo(new System.Version("9.1.0.2")) < 0)
            {
                // Load vehicles
                Vehicles.Instance.Load();

                // Handle upgrade
                foreach (DictionaryEntry entry in Vehicles.Instance)
                {
                    var vehicle = entry.Value as Vehicle;
                    // Clears the override flag on all vehicles; this step runs for any version
                    // before 9.1.0.2.
                    vehicle.OverrideEmail = false;
                }

                // Store vehicles
                Vehicles.Instance.Store();
            }

            // Handle version 12.0.1.1 upgrades
            if (lastVersion.CompareTo(new System.Version("12.0.1.1")) < 0 &&
                License.Instance.EnableSmsTexting)
            {
                // Load vehicles
                Vehicles.Instance.Load();

                // Handle upgrade to defaults
                foreach (DictionaryEntry entry in Vehicles.Instance)
                {
                    var vehicle = entry.Value as Vehicle;
                    // Paging is set to epsilon mode with a threshold of 0.001 s and an update
                    // interval of 600 s, which is ten minutes.
                    vehicle.IsPagingEpsilonBased = true;
                    vehicle.PageUpdateEpsilonSeconds = 0.001;
                    vehicle.PageUpdateTimeSeconds = 600;
                }

                // Store vehicles
                Vehicles.Instance.Store();
            }
            // Handle version 12.0.5.3 upgrades
            if (lastVersion.CompareTo(new System.Version("12.0.5.3")) < 0)
            {
                // Load vehicles
                Vehicles.Instance.Load();

                // Handle upgrade to defaults
                foreach (DictionaryEntry entry in Vehicles.Instance)
                {
                    // The clamp only raises values; factors of 0.5 and above are kept.
                    var vehicle = entry.Value as Vehicle;
                    // Clamp old eighth mile reduction factors that are too low
                    if (vehicle.EighthMileReductionFactor < 0.5) vehicle.EighthMileReductionFactor = 0.5;
                    vehicle.IncludeDAandCWCF = false;
                    vehicle.IncludeUncorrectedET = false;
                }

                // Store vehicles
                Vehicles.Instance.Store();
            }

            // Handle version 12.0.6.4 upgrades
            if (lastVersion.CompareTo(new System.Version("12.0.6.4")) < 0)
            {
                // Load vehicles
                Vehicles.Instance.Load();

                // Predictions are recomputed for each run from the last full run before it in the
                // same file; the first run of each file is never updated.
                foreach(DictionaryEntry entry in Vehicles.Instance)
                {
                    // Set up convenient variables
                    string key = entry.Key.ToString();
                    var vehicle = entry.Value as Vehicle;

                    // Is there any run data here?
                    if (RunManager.Instance.GetRunFileList(key) == null) continue;

                    // Convert each run file in sequence
                    var runFileHeaders = RunManager.Instance.GetRunFileList(key).ToArray();

                    foreach (var header in runFileHeaders)
                    {
                        // Attempt migration of each file
                        try
                        {
                            // Grab the runs from file
                            var runs = RunManager.Instance.GetRuns(key, header);

                            // Resets for each file, so the reference run never carries over from
                            // one file to the next.
                            Run lastFullRun = null;

                            foreach (var run in runs)
                            {
                                // The prediction uses the run's own reaction time and its split
                                // times up to 1000 ft, compared against a single earlier full run.
                                if (lastFullRun != null)
                                {
                                    // Update predictions
                                    PredictionUtils.PredictFullRun(new List<Run> { lastFullRun }, run.IsQuarterMile,
                                        run.ETData.RTSecs, run.ETData.ET60FtSecs, run.ETData.ET330FtSecs,
                                        run.ETData.ET660FtSecs, run.ETData.ET1000FtSecs,
                                        out double predictedET660, out double predictedSpeed660, out double predictedET1320, out double predictedSpeed1320);
                                    run.ETData.PredictedET660FtSecs = predictedET660;
                                    run.ETData.PredictedSpeed660FtMph = predictedSpeed660;
                                    run.ETData.PredictedET1320FtSecs = predictedET1320;
                                    run.ETData.PredictedSpeed1320FtMph = predictedSpeed1320;
                                    RunManager.Instance.UpdateRunInFile(key, header, run, run);
                                }

                                // Checked after the prediction, so a full run is predicted from
                                // the previous full run and not from itself.
                                if (run.ETData.FullRun)
                                {
                                    lastFullRun = run;
                                }
                            }
                        }
                        catch { }
                    }
                }

                // Only the run manager is stored here; vehicles were loaded but not changed.
                RunManager.Instance.Store();
            }

            // Always reports success once the user accepts, even if individual files failed to
            // convert.
            return true;
        }

        /// <summary>
        /// Utility that determines if the software needs upgrading. If this method returns false, then the version
        /// control file is just updated with the new version number
        /// </summary>
        /// <param name="version">Version of software last run</param>
        /// <returns>True if upgrades are required</returns>
        private static bool IsUpgradeRequired(System.Version version)
        {
            // Any versions prior to 12.0.6.5 require upgrades performed
            return version.CompareTo(new System.Version("12.0.6.5")) < 0;
        }
    }
}
