using System;

using SYRELIN.Utilities;
using SYRELIN.Weather;

namespace SYRELIN.Data
{
    /// <summary>
    /// Stores all relevant information for one run. Used to load and save a run from disk.
    /// </summary>
    [Serializable]
    public class Run
    {
        /// <summary>
        /// Constructor, to create a run all in memory (can later saved to file, ie, after prediction).
        /// </summary>
        public Run(Vehicle vehicle, DateTime time, LaneTypes lane, Conditions runConditions, bool isQuarterMile, ElapsedTimeData etData, ThrottleStopData tsData, string sNotes, bool? wasWin, RunTypes? runType, int? round)
        {
            IsQuarterMile = isQuarterMile;
            Vehicle = vehicle;
            Time = time;
            Lane = lane;
            RunConditions = runConditions;
            ETData = etData;
            TSData = tsData;
            Notes = sNotes;
            WasWin = wasWin;
            RunType = runType;
            Round = round;
        }

        /// <summary>
        /// Basic "==" to see if 2 runs are the same vehicle and time
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two runs are equal only when the vehicle name and the timestamp both match. Lane,
            // times, conditions and notes are not compared.
            Run other = obj as Run;
            // first check on incorrect type
            if (other == null)
                return false;
            else if (Vehicle.Name != other.Vehicle.Name)
                return false;
            else if (Time != other.Time) // check on time conflict
                return false;
            return true;
        }

        /// <summary>
        /// Required since we over-rode Equals: built from the same vehicle name and time
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return Time.GetHashCode() ^ (Vehicle.Name?.GetHashCode() ?? 0);
        }
        
        /// <summary>
        /// This pertains to the run being 1/4 or 1/8 mile.
        /// </summary>
        public bool IsQuarterMile = true;

        /// <summary>
        /// The vehicle associated with this run.
        /// </summary>
        public Vehicle Vehicle;

        public enum LaneTypes { Left, Right }
        public enum LightingTypes { Sunny, Dark, Shady, Overcast }
        /// <summary>
        /// The weather conditions under which the run was made.
        /// </summary>
        [Serializable]
        public class Conditions
        {
            public Conditions(WeatherData weather, double dTrackTemperatureDegF, double dTireTemperatureDegF, LightingTypes eLighting)
            {
                Weather = weather;
                Lighting = eLighting;
                TrackTemperatureDegF = dTrackTemperatureDegF;
                TireTemperatureDegF = dTireTemperatureDegF;
            }
            
            public WeatherData Weather;
            /// <summary>
            /// The constructor always assigns Lighting, so this Sunny initializer never survives
            /// construction.
            /// </summary>
            public readonly LightingTypes Lighting = LightingTypes.Sunny;
            
            public readonly double TrackTemperatureDegF;
            public readonly double TireTemperatureDegF;
        }

        /// <summary>
        /// The acutal elapsed time trap speeds of the previous run, for 1/8 and 1/4 mile runs.
        /// We also track predictions when we send the data to file.
        /// </summary>
        [Serializable]
        public class ElapsedTimeData
        {
            /// <summary>
            /// The first group holds measured values, which become readonly. The prediction and
            /// normalized values that follow stay writable so they can be filled in after
            /// construction.
            /// </summary>
            public ElapsedTimeData(bool bFullRun, bool bUseNormalized60FtForPredictions, double dRTSecs, double dET60FtSecs, double dET330FtSecs, double dET660FtSecs, double dSpeed660FtMph, double dET1000FtSecs, double dET1320FtSecs, double dSpeed1320FtMph,
                double dPredictedET660FtSecs, double dNormalizedET660FtSecs, double dNormalizedPredictedET660FtSecs, double dPredictedSpeed660FtMph,
                double dPredictedET1320FtSecs, double dNormalizedET1320FtSecs, double dNormalizedPredictedET1320FtSecs, double dPredictedSpeed1320FtMph)
            {
                FullRun = bFullRun;
                UseNormalized60FtForPredictions = bUseNormalized60FtForPredictions;
                RTSecs = dRTSecs;
                ET60FtSecs = dET60FtSecs;
                ET330FtSecs = dET330FtSecs;
                ET660FtSecs = dET660FtSecs;
                Speed660FtMph = dSpeed660FtMph;
                ET1000FtSecs = dET1000FtSecs;
                ET1320FtSecs = dET1320FtSecs;
                Speed1320FtMph = dSpeed1320FtMph;

                PredictedET660FtSecs = dPredictedET660FtSecs;
                PredictedSpeed660FtMph = dPredictedSpeed660FtMph;

                PredictedET1320FtSecs = dPredictedET1320FtSecs;
                PredictedSpeed1320FtMph = dPredictedSpeed1320FtMph;

                // A zero or negative normalized value counts as not supplied and falls back to the
                // measured ET. For example, a normalized value of 0 with a 1320 ft ET of 10.52
                // stores 10.52.
                NormalizedET1320FtSecs = dNormalizedET1320FtSecs > 0 ? dNormalizedET1320FtSecs : dET1320FtSecs;
                NormalizedET660FtSecs = dNormalizedET660FtSecs > 0 ? dNormalizedET660FtSecs : dET660FtSecs;
                // Normalized predictions also fall back to the measured ET, not to the raw
                // prediction passed in.
                NormalizedPredictedET1320FtSecs = dNormalizedPredictedET1320FtSecs > 0 ? dNormalizedPredictedET1320FtSecs : dET1320FtSecs;
                NormalizedPredictedET660FtSecs = dNormalizedPredictedET660FtSecs > 0 ? dNormalizedPredictedET660FtSecs : dET660FtSecs;
            }

            public readonly bool FullRun;
            public readonly bool UseNormalized60FtForPredictions;

            public readonly double RTSecs;
            public readonly double ET60FtSecs;
            public readonly double ET330FtSecs;
            public readonly double ET660FtSecs;
            public readonly double Speed660FtMph;
            public readonly double ET1000FtSecs;
            public readonly double ET1320FtSecs;
            public readonly double Speed1320FtMph;

            /// <summary>
            /// These remain settable after construction, unlike the measured fields above, so
            /// predictions can be added before the run is saved.
            /// </summary>
            public double PredictedET660FtSecs;
            public double PredictedSpeed660FtMph;

            public double PredictedET1320FtSecs;
            public double PredictedSpeed1320FtMph;

            public double NormalizedET1320FtSecs;
            public double NormalizedET660FtSecs;
            public double NormalizedPredictedET1320FtSecs;
            public double NormalizedPredictedET660FtSecs;
        }

        /// <summary>
        /// The actual stopwatch timer data (Timer1 and Timer2) for the low timer
        /// and x-box timer, along with the ratio for our runs that recorded that
        /// information. We also store the predictions in case we send this data to
        /// the file.
        /// </summary>
        [Serializable]
        public class ThrottleStopData
        {            
            /// <summary>
            /// Every value is readonly after construction; Ratio is stored exactly as given and is
            /// not computed from the two timers.
            /// </summary>
            public ThrottleStopData(bool bThrottleStopRun, double dTimer1, double dTimer2, double dRatio, double dRaceIndex)
            {
                ThrottleStopRun = bThrottleStopRun;
                Timer1 = dTimer1;
                Timer2 = dTimer2;
                Ratio = dRatio;
                RaceIndex = dRaceIndex;
            }

            public readonly bool ThrottleStopRun;

            public readonly double Timer1;
            public readonly double Timer2;
            public readonly double Ratio;
            public readonly double RaceIndex;
        }

        public enum RunTypes { Test, TimeTrial, Qualifier, Elimination, eITYPE }

        public DateTime Time;
        public LaneTypes Lane;
        public Conditions RunConditions;
        public ElapsedTimeData ETData;
        public ThrottleStopData TSData;
        public string Notes;
        /// <summary>
        /// Nullable, so a run can be stored without a result, a run type or a round number.
        /// </summary>
        public bool? WasWin;
        public RunTypes? RunType;
        public int? Round;
    }
}
