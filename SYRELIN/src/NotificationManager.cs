/*
 * Rate-limits and sends prediction alerts for each vehicle, keyed by vehicle name. ShouldNotify
 * checks the time since the last send and how far the new density-altitude and air-density
 * predictions have moved from the last sent ones. Send then texts the message if SMS is licensed
 * and records the send time and the prediction values that the next ShouldNotify compares against.
 * Both methods lock the same dictionary, so the three per-vehicle tables are read and updated
 * together.
 */
using System;
using System.Collections.Generic;
using SYRELIN.Data;
using SYRELIN.Pager;
using SYRELIN.Utilities;
using Math = System.Math;
using SYRELIN.Weather;

namespace SYRELIN
{
    /// <summary>
    /// Decides whether each vehicle's density-altitude and air-density predictions should be
    /// alerted and sends them. The last prediction values are kept per vehicle.
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>
        /// Holds each vehicle's last send time, and is also the lock object that guards all three
        /// tables.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _lastNotificationTimes = new Dictionary<string, DateTime>();
        /// <summary>
        /// Holds the prediction seconds recorded at the last Send, with a missing prediction stored
        /// as 0.
        /// </summary>
        private static readonly Dictionary<string, double> _lastDaPredictionSecs = new Dictionary<string, double>();
        private static readonly Dictionary<string, double> _lastAdPredictionSecs = new Dictionary<string, double>();

        public static bool ShouldNotify(Vehicle vehicle, double? dAPredictionsSecs, double? aDPredictionsSecs)
        {
            lock (_lastNotificationTimes)
            {
                if (!vehicle.NotificationsEnabled)
                    return false;

                if (!_lastNotificationTimes.ContainsKey(vehicle.Name))
                {
                    // A newly seen vehicle gets a send time backdated by twice
                    // PageUpdateTimeSeconds, so the interval test passes at once. For example,
                    // with a 60-second interval the time is set to 120 seconds ago.
                    _lastNotificationTimes.Add(vehicle.Name, DateTime.Now.AddSeconds(-2 * vehicle.PageUpdateTimeSeconds));
                }
                // A vehicle that has sent nothing yet is measured against 0.
                _lastDaPredictionSecs.TryGetValue(vehicle.Name, out double dLastDaPredictionSecs);
                _lastAdPredictionSecs.TryGetValue(vehicle.Name, out double dLastAdPredictionSecs);

                // With SMS licensed, a change of at least PageUpdateEpsilonSeconds in either
                // prediction and the full interval are both required. For example, with epsilon
                // 30, a last DA of 600, a new DA of 640 and 70 s elapsed against a 60 s interval,
                // this returns true.
                if (License.Instance.EnableSmsTexting)
                {
                    return ((dAPredictionsSecs.HasValue && Math.Abs(dAPredictionsSecs.Value - dLastDaPredictionSecs) >= vehicle.PageUpdateEpsilonSeconds) ||
                        (aDPredictionsSecs.HasValue && Math.Abs(aDPredictionsSecs.Value - dLastAdPredictionSecs) >= vehicle.PageUpdateEpsilonSeconds))
                        &&
                        ((DateTime.Now - _lastNotificationTimes[vehicle.Name]).TotalSeconds >= vehicle.PageUpdateTimeSeconds);
                }
                else
                {
                    // Without SMS, the vehicle's IsPagingEpsilonBased flag chooses between the
                    // time test alone and the change test alone.
                    if (!vehicle.IsPagingEpsilonBased)
                    {
                        return (DateTime.Now - _lastNotificationTimes[vehicle.Name]).TotalSeconds >= vehicle.PageUpdateTimeSeconds;
                    }
                    else
                    {
                        // A null prediction never counts as a change, so if both are null this
                        // returns false.
                        return
                            ((dAPredictionsSecs.HasValue && Math.Abs(dAPredictionsSecs.Value - dLastDaPredictionSecs) >= vehicle.PageUpdateEpsilonSeconds) ||
                            (aDPredictionsSecs.HasValue && Math.Abs(aDPredictionsSecs.Value - dLastAdPredictionSecs) >= vehicle.PageUpdateEpsilonSeconds));
                    }
                }
            }
        }

        public static void Send(Vehicle vehicle, string currentPredictionMessage, WeatherData currentWeatherData, double? dAPredictionsSecs, double? aDPredictionsSecs)
        {
            try
            {
                lock (_lastNotificationTimes)
                {
                    // GlobalLock.Sync is acquired only while the table lock is already held.
                    lock (GlobalLock.Sync)
                    {
                        if (License.Instance.EnableSmsTexting)
                        {
                            try
                            {
                                EzText.Send(License.Instance.MaximumDailyTextMessageLimit, vehicle, currentPredictionMessage, currentWeatherData);
                            }
                            catch (Exception e)
                            {
                                // A failed text is only logged, and the code below still records
                                // the send, so the next alert waits a full interval.
                                Trace.Dump("Failed to send notification to " + vehicle.Name + ": " + e.Message + ".", e);
                            }
                        }
                    }

                    // This is recorded even when SMS is off or sending failed, which restarts the
                    // interval and resets the baseline for the change test.
                    _lastNotificationTimes[vehicle.Name] = DateTime.Now;

                    _lastDaPredictionSecs[vehicle.Name] = dAPredictionsSecs.HasValue ? dAPredictionsSecs.Value : 0;
                    _lastAdPredictionSecs[vehicle.Name] = aDPredictionsSecs.HasValue ? aDPredictionsSecs.Value : 0;
                }
            }
            catch (Exception e)
            {
                // This outer catch logs any other failure, such as one from reading
                // License.Instance.
                Trace.Dump("Failed to send notification to " + vehicle.Name + ": " + e.Message, e);
            }
        }
    }
}
