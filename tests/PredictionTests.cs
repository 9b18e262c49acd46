/*
 * Tests two parts of PredictionUtils. ComputeCWCF is a factor equal to 1 at the standard inputs
 * used here and rising when they move. PredictFullRun extrapolates a partial run's 660 ft and 1320
 * ft times and speeds from reference runs. MakeRun builds runs in which only the elapsed-time
 * marks vary, and the expected values are traced by hand from those marks.
 */
using System;
using System.Collections.Generic;
using SYRELIN.Data;
using Xunit;

namespace SYRELIN.Tests
{
    public class PredictionTests
    {
        /// <summary>
        /// Every other ElapsedTimeData value is zero and the remaining Run parts are fixed, so a
        /// test changes only the marks. The method is internal so that StartTests can reuse it.
        /// </summary>
        internal static Run MakeRun(bool full, double et60, double et330, double et660, double s660, double et1000, double et1320, double s1320,
                                    bool quarterMile = true)
        {
            var et = new Run.ElapsedTimeData(full, false, 0.5, et60, et330, et660, s660, et1000, et1320, s1320,
                                             0, 0, 0, 0, 0, 0, 0, 0);
            return new Run(new Vehicle("Car"), DateTime.Now, Run.LaneTypes.Left, null, quarterMile, et,
                           new Run.ThrottleStopData(false, 0, 0, 0, 0), "", null, null, null);
        }

        static readonly Run Reference1 = MakeRun(true, 1.0, 3.0, 4.5, 150, 5.8, 7.0, 190);
        /// <summary>
        /// Its 330 ft time equals the partial run's 3.3, so its ratio is 1.0 and its marks come
        /// through unchanged.
        /// </summary>
        static readonly Run Reference2 = MakeRun(true, 1.05, 3.3, 5.0, 140, 6.2, 7.6, 180);

        [Fact]
        public void CwcfIsOneAtStandardConditionsAndGrowsInHotterOrThinnerAir()
        {
            foreach (bool diesel in new[] { false, true })
            {
                Assert.Equal(1.0, PredictionUtils.ComputeCWCF(diesel, 77, 29.235, 0), 6);
                // The factor grows when the second argument rises, when the third falls or when
                // the fourth is positive, for both values of the first flag.
                Assert.True(PredictionUtils.ComputeCWCF(diesel, 95, 29.235, 0) > 1.0);
                Assert.True(PredictionUtils.ComputeCWCF(diesel, 77, 28.5, 0) > 1.0);
                Assert.True(PredictionUtils.ComputeCWCF(diesel, 77, 29.235, 0.5) > 1.0);
            }
            // A zero third argument yields exactly 0 rather than an infinite or undefined factor.
            Assert.Equal(0, PredictionUtils.ComputeCWCF(false, 77, 0, 0));
        }

        [Fact]
        public void PartialRunIsScaledFromOneReferenceAtItsFarthestMark()
        {
            // The partial run has 1.1 at 60 ft and 3.3 at 330 ft, with zeros beyond. Its farthest
            // nonzero mark is compared with the same mark of the reference to get the ratio.
            PredictionUtils.PredictFullRun(new List<Run> { Reference1 }, true, 0.4, 1.1, 3.3, 0, 0,
                out double et660, out double s660, out double et1320, out double s1320);
            // ratio 3.3 / 3.0 = 1.1
            Assert.Equal(4.95, et660, 6);
            // Times are multiplied by the ratio and speeds divided by it, so 4.5 becomes 4.95 and
            // 150 becomes about 136.36.
            Assert.Equal(150 / 1.1, s660, 6);
            Assert.Equal(7.7, et1320, 6);
            Assert.Equal(190 / 1.1, s1320, 6);

            // reached 660 ft: its time stays, the rest scales by 4.6 / 4.5
            PredictionUtils.PredictFullRun(new List<Run> { Reference1 }, true, 0.4, 1.1, 3.2, 4.6, 0,
                out et660, out s660, out et1320, out s1320);
            // A mark the partial run actually reached is reported as measured, not predicted.
            Assert.Equal(4.6, et660, 6);
            Assert.Equal(7.0 * 4.6 / 4.5, et1320, 6);
        }

        [Fact]
        public void TwoReferencesAreAveraged()
        {
            // Each reference gives its own scaled prediction, and the outputs are the plain mean
            // of those predictions.
            PredictionUtils.PredictFullRun(new List<Run> { Reference1, Reference2 }, true, 0.4, 1.1, 3.3, 0, 0,
                out double et660, out double s660, out double et1320, out double s1320);
            // ratios 1.1 and 1.0
            Assert.Equal((4.95 + 5.0) / 2, et660, 6);
            Assert.Equal((150 / 1.1 + 140) / 2, s660, 6);
            Assert.Equal((7.7 + 7.6) / 2, et1320, 6);
            Assert.Equal((190 / 1.1 + 180) / 2, s1320, 6);
        }

        [Fact]
        public void EighthMileRunPredictsNo1320AndNoReferenceGivesNothing()
        {
            // With the quarter-mile flag false, the 660 ft values are still predicted but both
            // 1320 ft outputs stay 0.
            PredictionUtils.PredictFullRun(new List<Run> { Reference1 }, false, 0.4, 1.1, 3.3, 0, 0,
                out double et660, out double s660, out double et1320, out double s1320);
            Assert.Equal(4.95, et660, 6);
            Assert.Equal(0, et1320);
            Assert.Equal(0, s1320);

            // This partial run reaches its fourth mark. A reference whose 1000 ft time is 0 then
            // contributes nothing, the same as an empty list, and all four outputs stay 0.
            Run no1000 = MakeRun(true, 1.0, 3.0, 4.5, 150, 0, 7.0, 190);
            foreach (var references in new[] { new List<Run>(), new List<Run> { no1000 } })
            {
                PredictionUtils.PredictFullRun(references, true, 0.4, 1.1, 3.3, 4.9, 6.0,
                    out et660, out s660, out et1320, out s1320);
                Assert.Equal(new double[] { 0, 0, 0, 0 }, new[] { et660, s660, et1320, s1320 });
            }
        }
    }
}
