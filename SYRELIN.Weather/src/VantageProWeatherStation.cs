/*
 * Reads one sample from a weather station console over a serial port and turns it into a
 * WeatherData. Each read of Data takes a lock and opens the port from the config stored by
 * IsStationAlive. GetHeader then sends a wake-up CR and a LOOP 1 request and waits for an ACK
 * byte. After that the read loop polls for the binary packet, and fixed byte offsets are decoded
 * from it. The port is closed again after every read, so each read pays for a fresh open.
 * _hasFailed is shared by ReadWeatherData, GetHeader and TryOpen, so a failure is logged only once
 * until a good packet clears it.
 */
using System;
using System.IO.Ports;
using System.Text;
using SYRELIN.Utilities;

namespace SYRELIN.Weather
{
    /// <summary>
    /// Implements (low-level) serial port communications with a Vantage Pro 2 weather station.
    /// </summary>
    public class VantageProWeatherStation : WeatherStation
    {
        public const string Name = "DavisVantagePro2";


        private SerialPort _port = null;
        /// <summary>
        /// Set once a failure has been logged. It suppresses repeat logs until a fully decoded
        /// packet clears it.
        /// </summary>
        private bool _hasFailed = false;


        public VantageProWeatherStation(int avgSpeedWindowSizeMinutes)
            : base(avgSpeedWindowSizeMinutes)
        {
        }

        /// <summary>
        /// Stores cfg for later port opens and reports alive only if a full read returns data. That
        /// read also passes its sample to UpdateAvgWindSpeed and UpdateAvgWindDirection, like any
        /// other read.
        /// </summary>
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
                // The lock serialises reads, so two callers never open, write to and close the
                // shared _port at the same time.
                lock (this)
                {
                    return ReadWeatherData();
                }
            }
        }


        private WeatherData ReadWeatherData()
        {
            WeatherData wd = null;

            // The finally block below nulls _port after every read, so in practice this opens the
            // port on each call.
            if (_port == null || _port.IsOpen == false)
                _port = TryOpen();

            if (_port == null)
                return null;    // Not much else we can do...

            try
            {
                double dTempF = 0;
                double dHumidity = 0;
                double dBarPressr = 0;
                double dWindSpdMPH = 0;
                double dWindDirDegs = 0;

                byte[] oBuff = new byte[128];
                int nBytesRead = 0;
                int nRetryCount = 0;

                // Get packet header...
                bool getHeaderSuccessful = GetHeader();

                // A missing ACK gets up to three further attempts. Each one disposes the port,
                // waits 100 ms and reopens it, for four header attempts in all.
                while (getHeaderSuccessful == false)
                {
                    if (++nRetryCount > 3)
                        break;

                    _port.Dispose();
                    System.Threading.Thread.Sleep(100);

                    _port = TryOpen();
                    // If reopening fails, null is returned at once, and the finally block finds
                    // _port null and has nothing to close.
                    if (_port == null)
                        return null;

                    getHeaderSuccessful = GetHeader();
                }

                if (getHeaderSuccessful == false)
                {
                    if (_hasFailed == false)
                        Trace.Notice("ReadWeatherData() failed to receive ACK from weather station.");

                    _hasFailed = true;
                    return null;
                }

                // Now get the rest of payload...
                int nBytesReadSoFar = 0;
                int nRead = 0;
                int nElapsedTimeMs = 0;
                int nSleepTimeMs = 50;
                bool bMessageReadTimeoutNotExpired = true;


                // Polls for the packet in up to three 50 ms steps, because the test passes at 0,
                // 50 and 100 ms elapsed, so there is about 150 ms of sleep at most.
                while (bMessageReadTimeoutNotExpired && (nElapsedTimeMs <= 100))
                {
                    System.Threading.Thread.Sleep(nSleepTimeMs);
                    nElapsedTimeMs += nSleepTimeMs;

                    try
                    {
                        // Each read appends at nBytesReadSoFar and asks only for the room left
                        // below 40 bytes, so at most 40 of the 128 buffer bytes are used.
                        nRead = _port.Read(oBuff, nBytesReadSoFar, 40 - nBytesReadSoFar);
                        nBytesRead += nRead;
                        nBytesReadSoFar += nRead;
                        // The packet counts as complete once more than 34 bytes have arrived and
                        // the first byte is 'L'. A Read exception is swallowed, so the loop simply
                        // tries again until its time runs out.
                        bMessageReadTimeoutNotExpired = nBytesRead <= 34 || oBuff[0] != 'L';
                    }
                    catch { }
                }

                if (bMessageReadTimeoutNotExpired == false)
                {
                    // Pressure is an unsigned little-endian word in thousandths. For example,
                    // bytes 0x4C, 0x75 give 76 + 117 * 256 = 30028, which is 30.028.
                    dBarPressr = (oBuff[7] + (oBuff[8] * 256)) / 1000d;
                    if (dBarPressr == 255)
                        dBarPressr = 0;

                    // Wind speed is a single byte, and the value 255 is mapped to 0.
                    dWindSpdMPH = oBuff[14];
                    if (dWindSpdMPH == 255)
                        dWindSpdMPH = 0;   // Valid is 0 - 200 mph

                    // Direction is an unsigned little-endian word in degrees, and 32767 is mapped
                    // to 0.
                    dWindDirDegs = oBuff[16] + (oBuff[17] * 256);
                    if ((int)dWindDirDegs == 32767)
                        dWindDirDegs = 0;

                    // Temperature is signed, in tenths of a degree in bytes 12 and 13; for example
                    // 0x2C, 0x03 gives 812 / 10 = 81.2 F, and 0xD6, 0xFF gives -42 / 10 = -4.2 F.
                    dTempF = (short)(oBuff[12] + (oBuff[13] * 256));
                    if ((int)dTempF == 32767)
                        dTempF = 0;
                    else
                        dTempF /= 10;

                    // Humidity is a single byte at offset 33, which lies within the more than 34
                    // bytes the read loop waits for. A value of 255 is mapped to 0.
                    dHumidity = oBuff[33];
                    if (dHumidity == 255)
                        dHumidity = 0;  // Valid is 0.0 - 100.0%

                    // These calls take this sample and return the averages that are stored in the
                    // result alongside the instantaneous values.
                    double dAvgWindSpeed = UpdateAvgWindSpeed(dWindSpdMPH);
                    double dAvgWindDir = UpdateAvgWindDirection(dWindDirDegs);
                    wd = new WeatherData(dTempF, dHumidity, dBarPressr, dWindSpdMPH, dWindDirDegs, dAvgWindSpeed, dAvgWindDir);

                    if (_hasFailed == true)
                        Trace.Notice("ReadWeatherData(): communicating with weather station once again!");

                    // Only a decoded packet clears _hasFailed, and the recovery notice appears
                    // only when it had been set.
                    _hasFailed = false;
                }
                else
                {
                    // nRead holds the count from the last Read call only, not the total gathered.
                    if (_hasFailed == false)
                        Trace.Notice($@"ReadWeatherData() failed to receive complete data packet. Only received {nRead} bytes.");

                    _hasFailed = true;
                }
            }
            catch (TimeoutException tex)
            {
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
                    // Closing and nulling _port on every path forces the next read to reopen it,
                    // so the port is held only for the length of a read.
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


        /// <summary>
        /// Wakes the console with a CR, sends LOOP 1 followed by a CR, then polls ReadByte every 50
        /// ms up to three times. It returns true on the first byte 6. It returns false when a read
        /// throws (as on a read timeout), when no ACK arrives, or when a write fails.
        /// </summary>
        private bool GetHeader()
        {
            try
            {
                _port.Write(new char[] { '\r' }, 0, 1);
                System.Threading.Thread.Sleep(50);

                _port.Write(Encoding.ASCII.GetBytes("LOOP 1"), 0, 6);
                _port.Write(new char[] { '\r' }, 0, 1);

                int nElapsedTimeMs = 0;
                int nSleepTimeMs = 50;
                bool bMessageReadTimeoutNotExpired = true;

                while (bMessageReadTimeoutNotExpired && (nElapsedTimeMs <= 150))
                {
                    nElapsedTimeMs += nSleepTimeMs;
                    System.Threading.Thread.Sleep(nSleepTimeMs);

                    try
                    {
                        // Any byte other than 6 is discarded and polling continues.
                        int ack = _port.ReadByte();
                        if (ack == 6)   // ACK
                            return true;
                    }
                    catch
                    {
                        bMessageReadTimeoutNotExpired = false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (_hasFailed == false)
                    Trace.Notice($@"ReadWeatherData() error reading header packet. {ex}");
            }

            return false;
        }


        /// <summary>
        /// With a limit of 1, only one open is attempted. A failure sets _hasFailed, logging only
        /// if it was not already set, and the next pass returns null.
        /// </summary>
        private SerialPort TryOpen()
        {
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
