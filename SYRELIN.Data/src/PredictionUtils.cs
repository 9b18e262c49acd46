using System;
using System.Collections.Generic;

namespace SYRELIN.Data
{
    /// <summary>
    /// Weather correction and full-run prediction for the run log and the comparisons.
    /// </summary>
    public static class PredictionUtils
    {
        #region Weather correction

        /// <summary>
        /// SAE J1349 weather correction factor: dry-air pressure (barometric less vapour pressure,
        /// inHg) and temperature (Rankine) against 29.235 inHg and 536.67 R (77 F). No pressure
        /// reading gives 0.
        /// </summary>
        public static double ComputeCWCF(bool isDiesel, double temperatureF, double barometricPressureInHg, double vaporPressureInHg)
        {
            double dDryPressure = barometricPressureInHg - vaporPressureInHg;
            if (dDryPressure <= 0)
            {
                return 0;
            }
            double dPressureRatio = 29.235 / dDryPressure;
            double dTemperatureRatio = (temperatureF + 459.67) / 536.67;
            return isDiesel
                ? System.Math.Pow(dPressureRatio, 0.7) * System.Math.Pow(dTemperatureRatio, 1.5)
                : 1.18 * dPressureRatio * System.Math.Sqrt(dTemperatureRatio) - 0.18;
        }

        #endregion

        #region Full run prediction

        /// <summary>
        /// Predicts the 660 ft and 1320 ft times and speeds a partial run would have reached: each
        /// reference run that has the farthest mark the partial run reached has its later times
        /// scaled by current/reference at that mark and its speeds by the inverse, averaged over
        /// those runs. A mark the run reached keeps its measured time; an eighth-mile run predicts
        /// no 1320 ft values; with no usable reference run everything is 0. The reaction time is
        /// not part of the elapsed time.
        /// </summary>
        public static void PredictFullRun(List<Run> fullRuns, bool isQuarterMile, double rt, double et60, double et330, double et660, double et1000,
            out double predictedET660, out double predictedSpeed660, out double predictedET1320, out double predictedSpeed1320)
        {
            predictedET660 = predictedSpeed660 = predictedET1320 = predictedSpeed1320 = 0;

            double dMark = et1000 > 0 ? et1000 : et660 > 0 ? et660 : et330 > 0 ? et330 : et60;
            Func<Run.ElapsedTimeData, double> markOf =
                et1000 > 0 ? (Func<Run.ElapsedTimeData, double>)(e => e.ET1000FtSecs)
                : et660 > 0 ? e => e.ET660FtSecs
                : et330 > 0 ? e => e.ET330FtSecs
                : e => e.ET60FtSecs;
            if (dMark <= 0 || fullRuns == null)
            {
                return;
            }

            int nReferences = 0;
            foreach (Run reference in fullRuns)
            {
                if (reference?.ETData == null || markOf(reference.ETData) <= 0)
                {
                    continue;
                }
                double dRatio = dMark / markOf(reference.ETData);
                predictedET660 += reference.ETData.ET660FtSecs * dRatio;
                predictedSpeed660 += reference.ETData.Speed660FtMph / dRatio;
                predictedET1320 += reference.ETData.ET1320FtSecs * dRatio;
                predictedSpeed1320 += reference.ETData.Speed1320FtMph / dRatio;
                nReferences++;
            }
            if (nReferences == 0)
            {
                return;
            }

            predictedET660 = et660 > 0 ? et660 : predictedET660 / nReferences;
            predictedSpeed660 /= nReferences;
            predictedET1320 = isQuarterMile ? predictedET1320 / nReferences : 0;
            predictedSpeed1320 = isQuarterMile ? predictedSpeed1320 / nReferences : 0;
        }

        #endregion
    }
}
