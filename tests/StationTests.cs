/*
 * Runs each station protocol from WeatherStationFactory against StationStandIn, a device whose
 * readings the test sets. The tests check the reads, culture-independent parsing, overlong
 * replies, a missing port and wind averaging. They also cover the stored history behind
 * GetHistoricalData and a slave station reading a master over WeatherServer. IsStationAlive is
 * called first to open the port from the device's config, and later Data reads use that
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SYRELIN.Weather;
using Xunit;

namespace SYRELIN.Tests
{
    /// <summary>
    /// The station classes against the device stand-in; the test host runs with the stand-in's
    /// LD_PRELOAD library (see the README's test command).
    /// </summary>
    public class StationTests
    {
        /// <summary>
        /// All five values must match to six decimals, and a non-zero DensityAltitude shows that
        /// the derived values were computed too.
        /// </summary>
        static void AssertReading(WeatherData data, double temperature, double humidity, double barometer, double windSpeed, double windDirection)
        {
            Assert.NotNull(data);
            Assert.Equal(temperature, data.TemperatureF, 6);
            Assert.Equal(humidity, data.Humidity, 6);
            Assert.Equal(barometer, data.BarometricPressure, 6);
            Assert.Equal(windSpeed, data.WindSpeed, 6);
            Assert.Equal(windDirection, data.WindDirectionDegrees, 6);
            Assert.NotEqual(0, data.DensityAltitude);
        }

        [Theory]
        [InlineData(VantageProWeatherStation.Name)]
        [InlineData(AltaComIIWeatherStation.Name)]
        [InlineData(ACom4xWeatherStation.Name)]
        public void EachProtocolReadsTheStandInsValuesAgainAndAgain(string stationName)
        {
            using (var device = new StationStandIn(81.3, 47, 29.87, 7, 215))
            using (IWeatherStation station = WeatherStationFactory.CreateWeatherStation(stationName, 10))
            {
                // A successful IsStationAlive also leaves a reading in Data.
                Assert.True(station.IsStationAlive(device.Config()));
                AssertReading(station.Data, 81.3, 47, 29.87, 7, 215);
                // After SetReadings, Data must return the new values, so each read goes to the
                // device.
                device.SetReadings(60.2, 30, 30.1, 3, 90);
                AssertReading(station.Data, 60.2, 30, 30.1, 3, 90);

                // a cold day, on a machine that writes decimals with a comma
                CultureInfo culture = CultureInfo.CurrentCulture;
                // de-DE writes decimals with a comma; the restore in finally keeps this culture
                // from leaking into later tests on the same thread.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    device.SetReadings(-4.2, 30, 30.1, 3, 90);
                    AssertReading(station.Data, -4.2, 30, 30.1, 3, 90);
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }

        [Theory]
        [InlineData(AltaComIIWeatherStation.Name)]
        [InlineData(ACom4xWeatherStation.Name)]
        public void AReplyThatFillsTheBufferWithNoEndIsAFailedRead(string stationName)
        {
            // Per the test name, a humidity of 1e300 gives a reply that fills the buffer with no
            // end.
            using (var device = new StationStandIn(70, 1e300, 29.9, 5, 90))
            using (IWeatherStation station = WeatherStationFactory.CreateWeatherStation(stationName, 10))
            {
                // The read runs on a task with a 10 s limit, so a read that never ends fails the
                // test instead of blocking it; afterwards the station must still read normally.
                Task<bool> read = Task.Run(() => station.IsStationAlive(device.Config()));
                Assert.True(read.Wait(10000), "the read did not end");
                Assert.False(read.Result);
                device.SetReadings(70, 40, 29.9, 5, 90);
                AssertReading(station.Data, 70, 40, 29.9, 5, 90);
            }
        }

        [Fact]
        public void StationIsNotAliveWithNothingOnThePort()
        {
            using (var device = new StationStandIn(81.3, 47, 29.87, 7, 215))
            using (IWeatherStation station = WeatherStationFactory.CreateWeatherStation(VantageProWeatherStation.Name, 10))
            {
                var config = device.Config();
                // The suffix names a port that does not exist, so nothing is read and Data stays
                // null.
                config.PortName += "-missing";
                Assert.False(station.IsStationAlive(config));
                Assert.Null(station.Data);
            }
        }

        [Fact]
        public void WindIsAveragedOverTheWindow()
        {
            using (var device = new StationStandIn(70, 40, 29.9, 10, 350))
            using (IWeatherStation station = WeatherStationFactory.CreateWeatherStation(ACom4xWeatherStation.Name, 10))
            {
                station.IsStationAlive(device.Config());
                // The window holds 10 mph at 350° and 20 mph at 30°. Speeds average to 15, and
                // directions average across north to 10°, not 190° as a plain mean would give.
                device.SetReadings(70, 40, 29.9, 20, 30);
                WeatherData data = station.Data;
                Assert.Equal(15, data.AverageWindSpeed, 6);
                Assert.Equal(10, data.AverageWindDirectionDegrees, 6);
            }
        }

        [Fact]
        public void HistoricalDataIsTheNearerStoredReading()
        {
            using (var device = new StationStandIn(50, 40, 29.9, 5, 90))
            using (IWeatherStation station = WeatherStationFactory.CreateWeatherStation(ACom4xWeatherStation.Name, 10))
            {
                var arrivals = new List<Tuple<DateTime, WeatherData>>();
                // Each arrival raises the next temperature by one: the first reading is 50, the
                // second 51. The lock is needed because the event fires off the test thread while
                // the loop below polls the count.
                station.WeatherDataAvailableEvent += (s, data) =>
                {
                    lock (arrivals)
                    {
                        arrivals.Add(Tuple.Create(DateTime.Now, data));
                        device.SetReadings(50 + arrivals.Count, 40, 29.9, 5, 90);
                    }
                };
                station.Run(device.Config(200));
                DateTime deadline = DateTime.Now.AddSeconds(20);
                // Waits up to 20 s for two polled readings.
                while (DateTime.Now < deadline && arrivals.Count < 2)
                {
                    Thread.Sleep(100);
                }
                lock (arrivals)
                {
                    Assert.True(arrivals.Count >= 2);
                    DateTime first = arrivals[0].Item1, second = arrivals[1].Item1;
                    // A time 150 ms after the first arrival gives the first reading, and 150 ms
                    // before the second gives the second; an hour before any reading gives null.
                    Assert.Equal(50, station.GetHistoricalData(first.AddMilliseconds(150)).TemperatureF);
                    Assert.Equal(51, station.GetHistoricalData(second.AddMilliseconds(-150)).TemperatureF);
                    Assert.Null(station.GetHistoricalData(first.AddHours(-1)));
                }
            }
        }

        [Fact]
        public void SlaveReadsTheMastersReadingThroughTheWeatherServer()
        {
            using (var device = new StationStandIn(77.7, 33, 29.5, 4, 180))
            using (IWeatherStation master = WeatherStationFactory.CreateWeatherStation(AltaComIIWeatherStation.Name, 10))
            using (IWeatherStation slave = WeatherStationFactory.CreateWeatherStation("SYRELIN-MASTER", 10))
            {
                // The "SYRELIN-MASTER" name yields the slave station, which reads over
                // WeatherServer rather than a port.
                Assert.IsType<SyrelinMasterWeatherStation>(slave);
                // With no server running yet, the slave is not alive.
                Assert.False(slave.IsStationAlive(null));
                master.IsStationAlive(device.Config());
                // Set before the server starts; the slave is then expected to read this master's
                // values.
                WeatherStationInstance.Instance.WeatherStation = master;
                using (new WeatherServer())
                {
                    AssertReading(slave.Data, 77.7, 33, 29.5, 4, 180);
                    Assert.True(slave.IsStationAlive(null));

                    // each read's connection is closed on both ends
                    int nOpen = Directory.GetFiles("/proc/self/fd").Length;
                    for (int i = 0; i < 5; i++)
                    {
                        Assert.NotNull(slave.Data);
                    }
                    Assert.InRange(Directory.GetFiles("/proc/self/fd").Length, 0, nOpen + 2);
                }
            }
        }
    }
}
