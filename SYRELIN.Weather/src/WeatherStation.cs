/*
 * Base class for a weather station that is polled on a background thread. Run starts a single
 * thread. On each cycle the thread raises a start event, reads the abstract Data property under a
 * global lock, records non-null readings with a timestamp in a history list, and then raises end
 * and data events. GetHistoricalData returns the recorded reading closest to a given time, and it
 * locks the instance just as the thread does when writing. Subclasses supply Data and
 * IsStationAlive, and may use the helpers for time-windowed wind averages and for building a
 * serial port from config.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using SYRELIN.Utilities;
using System.Threading;
using SYRELIN.Weather;
using Trace = SYRELIN.Utilities.Trace;
using Math = System.Math;

namespace SYRELIN.Weather
{
    public abstract class WeatherStation : IWeatherStation, IDisposable
    {
        #region Data

        public abstract WeatherData Data { get; }

        #endregion

        #region Event handlers

        public event EventHandler WeatherDataPollStartEvent;
        public event EventHandler WeatherDataPollEndEvent;
        public event EventHandler<WeatherData> WeatherDataAvailableEvent;

        #endregion

        #region  Private vars

        /// <summary>
        /// Keys are the DateTime.Now values at insertion, and Dictionary.Add throws if two samples
        /// get the same timestamp.
        /// </summary>
        readonly Dictionary<DateTime, double> _windSpeeds = new Dictionary<DateTime, double>();
        readonly Dictionary<DateTime, double> _windDirections = new Dictionary<DateTime, double>();
        private readonly int _avgSpeedWindowSizeMinutes;
        private Thread _readThread = null;
        protected WeatherStationConfig _cfg;
        /// <summary>
        /// Appended in time order, so the list is ascending by timestamp, which the scan in
        /// GetHistoricalData depends on.
        /// </summary>
        private readonly List<Tuple<DateTime, WeatherData>> _historical = new List<Tuple<DateTime, WeatherData>>();

        #endregion

        #region Construction/destruction

        /// <summary>
        /// Window length in minutes shared by both averaging helpers; samples older than this are
        /// dropped before each new average.
        /// </summary>
        protected WeatherStation(int avgSpeedWindowSizeMinutes)
        {
            _avgSpeedWindowSizeMinutes = avgSpeedWindowSizeMinutes;
        }

        ~WeatherStation()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so only an explicit Dispose aborts and joins the read
        /// thread.
        /// </summary>
        private void Dispose(bool bExplicitDispose)
        {
            if(bExplicitDispose)
            {
                // Explicit disposal should try to terminate our threads...

                if(_readThread != null)
                {
                    _readThread.Abort();
                    _readThread.Join(2000);     // We don't care if this succeeds, or the thread dies...
                }
            }
        }

        #endregion

        #region Creation

        /// <summary>
        /// The config is stored for subclasses before the thread starts, and the read interval goes
        /// to the thread as its start argument.
        /// </summary>
        public void Run(WeatherStationConfig cfg)
        {
            // If the thread exists, we are up

            if(_readThread != null) return;

            _cfg = cfg;

            // Otherwise, spawn

            try
            {
                _readThread = new Thread(ReadThreadFunc);
                _readThread.Start(cfg.ReadIntervalMs);
            }
            catch(Exception e)
            {
                Trace.Dump("SYRELIN.Weather.WeatherStation failed to construct.", e);
            }
        }

        #endregion

        #region Active polling

        public abstract bool IsStationAlive(WeatherStationConfig cfg);

        /// <summary>
        /// Returns null for an empty history or a time outside the recorded span. Otherwise it
        /// picks the nearer of the two bracketing entries, and a tie goes to the earlier one.
        /// Example: entries at 10:00:00 and 10:00:10 with a query at 10:00:06 give distances of 6 s
        /// and 4 s, so the later entry is returned.
        /// </summary>
        public WeatherData GetHistoricalData(DateTime when)
        {
            lock(this)
            {
                if (_historical.Count == 0) return null;

                if (when > _historical[_historical.Count - 1].Item1) return null;
                if (when < _historical[0].Item1) return null;

                for (var i = 0; i < (_historical.Count - 1); i++)
                {
                    if (when >= _historical[i].Item1 && when <= _historical[i + 1].Item1)
                    {
                        if (Math.Abs((_historical[i].Item1 - when).TotalMilliseconds) >
                            Math.Abs((_historical[i + 1].Item1 - when).TotalMilliseconds))
                        {
                            return _historical[i + 1].Item2;
                        }
                        return _historical[i].Item2;
                    }
                }

                return null;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Readings above 180 are shifted down by one revolution, so readings on either side of
        /// north average near north rather than south. A negative mean is shifted back up by one
        /// revolution.
        /// </summary>
        protected double UpdateAvgWindDirection(double dWindDirection)
        {
            double dTot = 0;

            // LW data is in the range [0, 180]U[-180, -1], so we need to do a math in this range, not [0, 360]
            
            List<DateTime> plannedForDelete = new List<DateTime>();
            foreach(var kvp in _windDirections)
            {
                if((DateTime.Now - kvp.Key).TotalMinutes > _avgSpeedWindowSizeMinutes) plannedForDelete.Add(kvp.Key);
            }

            foreach(var v in plannedForDelete) _windDirections.Remove(v);
            // The new sample is added after pruning, so the count is at least one and the division
            // below cannot be by zero.
            _windDirections.Add(DateTime.Now, dWindDirection);

            foreach(var kvp in _windDirections)
            {
                dTot += kvp.Value > 180.0 ? kvp.Value - Utilities.Math.DegreesPerRevolution : kvp.Value;
            }

            dTot /= _windDirections.Count;

            if(dTot < 0) dTot = Utilities.Math.DegreesPerRevolution + dTot;

            return dTot;
        }

        protected double UpdateAvgWindSpeed(double dWindSpeed)
        {
            double dTot = 0;

            List<DateTime> plannedForDelete = new List<DateTime>();
            foreach(var kvp in _windSpeeds)
            {
                if((DateTime.Now - kvp.Key).TotalMinutes > _avgSpeedWindowSizeMinutes) plannedForDelete.Add(kvp.Key);
            }

            foreach(var v in plannedForDelete) _windSpeeds.Remove(v);

            _windSpeeds.Add(DateTime.Now, dWindSpeed);

            foreach(var kvp in _windSpeeds)
            {
                dTot += kvp.Value;
            }

            // Plain mean, not time-weighted: samples of 4, 6 and 8 within the window give 6.
            return dTot / _windSpeeds.Count;
        }

        /// <summary>
        /// The port is only constructed here, not opened; the caller owns it and must dispose it.
        /// </summary>
        protected static SerialPort CreatePort(WeatherStationConfig cfg)
        {
            return new SerialPort(cfg.PortName, cfg.BaudRate, cfg.Parity, cfg.DataBits, cfg.StopBits)
                {
                    WriteTimeout = 1500,
                    ReadTimeout = cfg.ReadTimeoutMs,
                    Handshake = Handshake.None,
                    DtrEnable = true,
                    RtsEnable = true
                };
        }

        #endregion

        #region Read thread

        // ReSharper disable once InconsistentNaming
        private void ReadThreadFunc(object args)
        {
            int iReadIntervalMs = Convert.ToInt32(args);

            // The first poll is delayed 1.5 s after the thread starts.
            Thread.Sleep(1500);

            while(true)
            {
                try
                {
                    WeatherData data = null;

                    // Fire start event

                    EventFiringUtils.SyncAsyncFire(WeatherDataPollStartEvent, this, EventArgs.Empty);

                    // Read data synchronized

                    lock(GlobalLock.Sync)
                    {
                        // GlobalLock.Sync is held through this sleep and the Data read, so any
                        // other code taking that lock waits at least 500 ms.
                        Thread.Sleep(500);
                        data = Data;

                        if(data != null)
                        {
                            // GetHistoricalData reads the list under this same lock.
                            lock(this)
                            {
                                _historical.Add(new Tuple<DateTime, WeatherData>(DateTime.Now, data));

                                // At most one entry older than twelve hours is removed per cycle,
                                // and each cycle adds at most one.
                                if (_historical[0].Item1 < DateTime.Now.AddHours(-12))
                                {
                                    _historical.RemoveAt(0);
                                }
                            }
                        }
                    }

                    // Fire events

                    EventFiringUtils.SyncAsyncFire(WeatherDataPollEndEvent, this, EventArgs.Empty);
                    // Fired even when Data returned null, so handlers receive null in that case.
                    EventFiringUtils.SyncAsyncFire(WeatherDataAvailableEvent, this, data);

                    // The cycle period is the work time plus 500 ms plus this interval.
                    Thread.Sleep(iReadIntervalMs);
                }
                catch(ThreadAbortException)
                {
                    // The abort raised by Dispose ends the loop here.
                    return; // Kill the thread
                }
                catch(Exception e)
                {
                    // After any other exception the loop restarts at once, skipping the interval
                    // sleep.
                    Trace.Dump("SYRELIN.Weather.ReadThreadFunc failed.", e);
                }
            }
        }

        #endregion
    }
}
