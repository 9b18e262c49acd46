/*
 * Tests start-up pieces. Licence validation fails in an empty folder, and decryption rejects bad
 * input. The bypass dialog returns the text typed into it, and a missing sound file is logged
 * while the caller carries on. The weather comparison form fills its labels from a run and the
 * latest readings.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SYRELIN.Data;
using SYRELIN.Weather;
using Xunit;

namespace SYRELIN.Tests
{
    public class StartTests
    {
        [Fact]
        public void ARecordNotMadeWithTheKeyIsRefusedAndTheStartSeesNoLicence()
        {
            // random bytes, not an encrypted record
            Assert.ThrowsAny<Exception>(() => Encryption.DecryptStringFromBase64String_Aes("q83vEjRWeJCrze8SNFZ4kKvN7xI0VniQq83vEjRWeJA="));
            // Text that is not Base64 is rejected specifically with FormatException, unlike the
            // broader check above.
            Assert.Throws<FormatException>(() => Encryption.DecryptStringFromBase64String_Aes("not base64!"));

            using (new TestFolder())
            {
                // ValidateLicense is non-public and static, so it is reached by reflection. In an
                // empty TestFolder it finds nothing to accept and returns false.
                MethodInfo validate = typeof(License).Assembly.GetType("SYRELIN.Program")
                    .GetMethod("ValidateLicense", BindingFlags.Static | BindingFlags.NonPublic);
                Assert.False((bool)validate.Invoke(null, null));
            }
        }

        [Fact]
        public void BypassDialogHandsBackWhatWasTyped()
        {
            using (var form = new LicenseBypassForm())
            {
                // The dialog is modal, so typing and clicking happen in the Shown handler once the
                // window is up. Clicking OK closes the dialog and lets ShowDialog return.
                form.Shown += (s, e) =>
                {
                    form.Controls.OfType<TextBox>().Single().Text = "typed secret";
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                };
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal("typed secret", form.Password);
            }
        }

        [Fact]
        public void AMissingSoundIsLoggedAndTheStartGoesOn()
        {
            using (new TestFolder())
            {
                Audio.PlayWaveFile("missing.WAV");
                // The pause gives the playback attempt time to log its failure before the trace
                // file is read.
                Thread.Sleep(500);
                Assert.Contains("Unable to play missing.WAV", File.ReadAllText(Utilities.Trace.TraceFile));
            }
        }

        [Fact]
        public void WeatherComparisonShowsTheRunsAndTheLatestValues()
        {
            Run run = PredictionTests.MakeRun(true, 1.0, 3.0, 4.5, 150, 5.8, 7.0, 190);
            // The run's temperature is 70 and the latest is 85, so the change label shows 15.0,
            // formatted with one decimal place.
            run.RunConditions = new Run.Conditions(new WeatherData(70, 40, 29.9, 5, 180), 90, 120, Run.LightingTypes.Sunny);
            using (var form = new CompareWeatherForSelectedRunForm(run.Vehicle, run, new WeatherData(85, 55, 29.5, 8, 90)))
            {
                Func<string, string> text = name => form.Controls.Find(name, true).Single().Text;
                Assert.Equal("70.0", text("labelTemperature"));
                Assert.Equal("85.0", text("labelTemperatureLatest"));
                Assert.Equal("15.0", text("labelTemperatureChange"));
                Assert.Equal("29.5", text("labelBaPressureLatest"));
                Assert.Equal("Weather data source: USER", text("labelSource"));
            }
        }
    }
}
