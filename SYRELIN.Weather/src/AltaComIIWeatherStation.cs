using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using SYRELIN.Utilities;

namespace SYRELIN.Weather
{
    /// <summary>
    /// Implements (low-level) serial port communications with an Alta Com II weather station.
    /// </summary>
    public class AltaComIIWeatherStation : WeatherStation
    {
        public const string Name = "AltaComII";

        private SerialPort _port = null;
        private bool _hasFailed = false;


        public AltaComIIWeatherStation(int avgSpeedWindowSizeMinutes)
            : base(avgSpeedWindowSizeMinutes)
        {
        }


        public override bool IsStationAlive(WeatherStationConfig cfg)
        {
            _cfg = cfg;

            try
            {
                return Data != null;
            }
            catch
            {
                return false;
            }
        }

        public override WeatherData Data
        {
            get
            {
                lock (this)
                {
                    return ReadWeatherData();
                }
            }
        }


        private WeatherData ReadWeatherData()
        {
            WeatherData wd = null;

            if (_port == null || _port.IsOpen == false)
                _port = TryOpen();

            if (_port == null)
                return null;    // Not much else we can do...

            try
            {
                int bytesRead = 0;
                bool messageComplete = false;
                byte[] readBuffer = new byte[256];

                // The lower-case command is the one whose reply includes wind direction and speed.
                _port.Write("l");       // Must be lower case 'l' to get wind dir + spd

                while (messageComplete == false)
                {
                    // A reply that fills the 256 bytes without its CR is a failed read, since a
                    // Read with no room returns 0 bytes.
                    if (bytesRead == readBuffer.Length) throw new InvalidDataException("The reply fills the buffer with no CR ending.");
                    int numBytes = _port.Read(readBuffer, bytesRead, 256 - bytesRead);

                    bytesRead += numBytes;
                    // Each reply ends at a single '\r'; the check runs after every read, so a CR
                    // arriving mid-reply would end it early.
                    messageComplete = readBuffer[bytesRead - 1] == 13;   // '\r'
                }

                // Dropping the last byte removes the '\r' before the reply is split on spaces.
                string sOut = Encoding.ASCII.GetString(readBuffer, 0, bytesRead - 1);
                string[] aTokens = sOut.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Fields are space separated: index 2 is pressure, 3 temperature, 4 humidity, 13
                // wind direction, 14 wind speed; a short reply throws and the read returns null.
                double dWindSpeed = double.Parse(aTokens[14], CultureInfo.InvariantCulture);
                double dWindDir = double.Parse(aTokens[13], CultureInfo.InvariantCulture);

                double dAvgWindSpeed = UpdateAvgWindSpeed(dWindSpeed);
                double dAvgWindDir = UpdateAvgWindDirection(dWindDir);
                wd = new WeatherData(
                    double.Parse(aTokens[3], CultureInfo.InvariantCulture),   // TemperatureF
                    double.Parse(aTokens[4], CultureInfo.InvariantCulture),   // Humidity
                    double.Parse(aTokens[2], CultureInfo.InvariantCulture),   // BarometricPressureInHg
                    dWindSpeed,
                    dWindDir,
                    dAvgWindSpeed,
                    dAvgWindDir
                );
            }
            catch (TimeoutException tex)
            {
                // _hasFailed is never reset in this class, so only the first failure is ever
                // traced.
                if (_hasFailed == false)
                    Trace.Dump("ReadWeatherData() timeout error!", tex);

                _hasFailed = true;
            }
            catch (Exception ex)
            {
                if (_hasFailed == false)
                    Trace.Dump("ReadWeatherData() failed!", ex);

                _hasFailed = true;
            }
            finally
            {
                // It's important to keep the SerialPort on the raw hardware port closed if possible
                // because other clients of this (e.g., CWData) require the raw hardware port...
                //
                // ALSO NOTE: with the AeroComm base station, since we're opening it and closing it
                // so frequently, it freezes up after a number of hours (not sure why) and requires resetting the
                // base station (power on/off)...
                try
                {
                    if (_port != null)
                    {
                        _port.Close();
                        _port = null;
                    }
                }
                catch
                {
                    // Intentionally not reported...
                }
            }

            return wd;
        }


        private SerialPort TryOpen()
        {
            // With a limit of 1 there is one attempt only and the Sleep branch never runs.
            int nPortOpenRetryLimit = 1;
            int nRetryCount = 0;

            while (true)
            {
                if (++nRetryCount > nPortOpenRetryLimit)
                    return null;

                try
                {
                    SerialPort port = CreatePort(_cfg);
                    port.Open();
                    return port;
                }
                catch (Exception ex)
                {
                    if (nRetryCount == nPortOpenRetryLimit)
                    {
                        if (_hasFailed == false)
                        {
                            Trace.Notice($@"FAILED to open port {_cfg.PortName}. {ex}");
                        }

                        _hasFailed = true;
                    }
                    else
                    {
                        // JIC: not sure what happens!
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
        }
    }
}
