using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using SYRELIN.Utilities;

namespace SYRELIN.Weather
{
    /// <summary>
    /// Implements (low-level) serial port communications with an Aerocomm wireless base station.
    /// See https://www.aerocomm.com/en/200-wireless-serial-modems/99-206x-lr2-dense-network-modem for product info.
    /// Aerocomm (formerly Teledyne) also had 900 MHz band products: https://www.aerocomm.com/en/products/serial-modems/55-etx-4x 
    /// which are bit more expensive. If performance is an issue, these are a step in the right direction.
    /// Both products are configurable thru Aerocomm's AT command console. BE VERY CAREFUL WHEN FIDDLING WITH THE BASEST CONFIG!
    /// These come pre-configured from the factory such that the only setting that should need to be chanted is the network ID.
    /// </summary>
    public class ACom4xWeatherStation : WeatherStation
    {
        public const string Name = "ACom4x";


        private SerialPort _port = null;
        private bool _hasFailed = false;


        public ACom4xWeatherStation(int avgSpeedWindowSizeMinutes)
            : base(avgSpeedWindowSizeMinutes)
        {
        }

        public override bool IsStationAlive(WeatherStationConfig cfg)
        {
            // The config is stored here because TryOpen builds the port from _cfg on every read.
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

                // A single "r" asks the station for one reply line; every read sends it again
                // because the port is reopened each time.
                _port.Write("r");

                while (messageComplete == false)
                {
                    // Reads accumulate at offset bytesRead; a reply that fills the 256 bytes without
                    // a CR LF ending is a failed read, since a Read with no room returns 0 bytes.
                    if (bytesRead == readBuffer.Length) throw new InvalidDataException("The reply fills the buffer with no CR LF ending.");
                    int numBytes = _port.Read(readBuffer, bytesRead, 256 - bytesRead);
                    bytesRead += numBytes;

                    // At least three bytes must be in before the CR LF check, so a bare terminator
                    // alone never ends the loop.
                    if (bytesRead > 2)
                    {
                        // Look for /r/n as the terminator for this message...
                        messageComplete = readBuffer[bytesRead - 2] == 13 && readBuffer[bytesRead - 1] == 10;
                    }
                }

                // The last byte is dropped, so the '\r' stays on the final token and is removed by
                // Trim() below.
                string sOut = Encoding.ASCII.GetString(readBuffer, 0, bytesRead - 1);
                string[] aTokens = sOut.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Fields are comma separated: index 6 is pressure, 7 temperature, 8 humidity, 9
                // wind speed, 10 wind direction; a shorter reply throws and the read returns null.
                double dWindSpeed = double.Parse(aTokens[9].Trim(), CultureInfo.InvariantCulture);
                double dWindDir = double.Parse(aTokens[10].Trim(), CultureInfo.InvariantCulture);

                // Averages are updated before the WeatherData is built, so a reply that fails to
                // parse never reaches the averaging windows.
                double dAvgWindSpeed = UpdateAvgWindSpeed(dWindSpeed);
                double dAvgWindDir = UpdateAvgWindDirection(dWindDir);
                wd = new WeatherData(
                    double.Parse(aTokens[7].Trim(), CultureInfo.InvariantCulture),   // TemperatureF
                    double.Parse(aTokens[8].Trim(), CultureInfo.InvariantCulture),   // Humidity 
                    double.Parse(aTokens[6].Trim(), CultureInfo.InvariantCulture),   // BarometricPressureInHg
                    dWindSpeed,
                    dWindDir,
                    dAvgWindSpeed,
                    dAvgWindDir
                );
            }
            catch (TimeoutException tex)
            {
                // _hasFailed is only ever set in this class, so only the first failure of the
                // object's lifetime is traced.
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
            // With a limit of 1 there is exactly one attempt, so the Sleep branch below is never
            // reached.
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
