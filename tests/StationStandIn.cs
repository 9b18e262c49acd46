/*
 * The readings file is written before the script starts, and the constructor waits for the
 * script's first output line before returning. A test can therefore open the port as soon as
 * construction ends. SetReadings may be called at any time to change what the script serves.
 * Config points serial settings at the linked path, and Dispose ends the process before deleting
 * the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using SYRELIN.Weather;

namespace SYRELIN.Tests
{
    /// <summary>
    /// Runs stubs/weather_station.py on a pseudo-terminal linked in a temporary folder, with its
    /// readings in a file that a test may rewrite.
    /// </summary>
    sealed class StationStandIn : IDisposable
    {
        readonly Process _process;
        readonly string _folder = Path.Combine(Path.GetTempPath(), "station-" + Guid.NewGuid().ToString("N"));
        public readonly string PortPath;

        public StationStandIn(double temperature, double humidity, double barometer, double windSpeed, double windDirection)
        {
            Directory.CreateDirectory(_folder);
            PortPath = Path.Combine(_folder, "ttyStation");
            SetReadings(temperature, humidity, barometer, windSpeed, windDirection);
            // The script is found four levels above the test binaries' folder, under stubs.
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "weather_station.py"));
            _process = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" --link \"{PortPath}\" --file \"{ReadingsPath}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Reading one line blocks until the script has started and printed, which is used as
            // the signal that the link exists.
            _process.StandardOutput.ReadLine();
        }

        string ReadingsPath { get { return Path.Combine(_folder, "readings.txt"); } }

        public void SetReadings(double temperature, double humidity, double barometer, double windSpeed, double windDirection)
        {
            // Invariant formatting keeps a period as the decimal mark whatever the machine's
            // culture, with one key=value pair per line.
            File.WriteAllText(ReadingsPath, FormattableString.Invariant(
                $"temperature={temperature}\nhumidity={humidity}\nbarometer={barometer}\nwind_speed={windSpeed}\nwind_direction={windDirection}\n"));
        }

        public WeatherStationConfig Config(int readIntervalMs = 1000)
        {
            // Only the read interval varies between callers; the other serial settings are fixed.
            return new WeatherStationConfig(PortPath, 19200, Parity.None, 8, StopBits.One, 750, readIntervalMs);
        }

        public void Dispose()
        {
            // Kills the process only if it is still running, then waits up to five seconds for it
            // to exit before the folder is removed.
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.WaitForExit(5000);
            // An IOException during deletion is ignored, which leaves the temporary folder behind.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }
    }
}
