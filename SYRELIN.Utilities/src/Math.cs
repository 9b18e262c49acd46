/*
 * Provides tolerance-based comparisons for float, double and decimal values, plus angle
 * conversion, rounding-up, summing, averaging and swap helpers. Each comparison overload without
 * an epsilon forwards to the full overload with the default tolerance for its type, and the full
 * overloads do the arithmetic directly with no shared state. The range check is built from the
 * greater-or-equal and less-or-equal checks. The integral test rounds to the nearest long and then
 * measures the distance.
 */
using System;

namespace SYRELIN.Utilities
{
    public sealed class Math
    {
        /// <summary>
        /// Default tolerance for the double overloads. The float overloads use DefaultFloatEpsilon
        /// and the decimal overloads use DefaultDecimalEpsilon.
        /// </summary>
        public const double DefaultEpsilon = 1e-8;
        public const float DefaultFloatEpsilon = 1e-6f;

        public const double DegreesPerRevolution = 360.0;
        public const double RadsPerRevolution = 2 * System.Math.PI;

        public static bool IsEffectivelyInRange(double min, double val, double max)
        {
            return IsEffectivelyInRange(min, val, max, DefaultEpsilon);
        }

        /// <summary>
        /// Bounds may be given in either order: when max &lt; min, the method recurses once with
        /// them swapped, so (5, 3, 1) is checked as (1, 3, 5). Both ends are inclusive, widened by
        /// epsilon.
        /// </summary>
        public static bool IsEffectivelyInRange(double min, double val, double max, double epsilon)
        {
            if (max < min)
            {
                return IsEffectivelyInRange(max, val, min, epsilon);
            }
            else
            {
                return IsEffectivelyGte(val, min, epsilon) &&
                    IsEffectivelyLte(val, max, epsilon);
            }
        }

        public static bool IsEffectivelyGte(float val, float minVal)
        {
            return IsEffectivelyGte(val, minVal, DefaultFloatEpsilon);
        }

        public static bool IsEffectivelyGte(float val, float minVal, float epsilon)
        {
            // Passes when val is at or above minVal, or below it by less than epsilon. With
            // epsilon 1e-6, val 0.9999995 against 1 gives 5e-7, which is true. Being exactly
            // epsilon below fails because the test is strict.
            return minVal - val < epsilon;
        }

        public static bool IsEffectivelyGte(double val, double minVal)
        {
            return IsEffectivelyGte(val, minVal, DefaultEpsilon);
        }

        public static bool IsEffectivelyGte(double val, double minVal, double epsilon)
        {
            return minVal - val < epsilon;
        }

        public static bool IsEffectivelyLte(float val, float maxVal)
        {
            return IsEffectivelyLte(val, maxVal, DefaultFloatEpsilon);
        }

        public static bool IsEffectivelyLte(float val, float maxVal, float epsilon)
        {
            // Mirrors the greater-or-equal check: val may exceed maxVal by less than epsilon and
            // still count as not greater.
            return val - maxVal < epsilon;
        }

        public static bool IsEffectivelyLte(double val, double maxVal)
        {
            return IsEffectivelyLte(val, maxVal, DefaultEpsilon);
        }

        public static bool IsEffectivelyLte(double val, double maxVal, double epsilon)
        {
            return val - maxVal < epsilon;
        }

        public static bool IsEffectivelyZero(double val)
        {
            return IsEffectivelyZero(val, DefaultEpsilon);
        }

        public static bool IsEffectivelyZero(double val, double epsilon)
        {
            // Strict comparison, so a value whose magnitude equals epsilon is not treated as zero.
            return System.Math.Abs(val) < epsilon;
        }

        public static bool IsEffectivelyZero(float val)
        {
            return IsEffectivelyZero(val, DefaultFloatEpsilon);
        }

        public static bool IsEffectivelyZero(float val, float epsilon)
        {
            return System.Math.Abs(val) < epsilon;
        }

        public const decimal DefaultDecimalEpsilon = 0.000000000001M;

        public static bool EffectivelyEquals(decimal val1, decimal val2)
        {
            return EffectivelyEquals(val1, val2, DefaultDecimalEpsilon);
        }

        public static bool EffectivelyEquals(decimal val1, decimal val2, decimal epsilon)
        {
            // The absolute difference makes argument order irrelevant, and the strict < means a
            // gap of exactly epsilon is unequal.
            return System.Math.Abs(val2 - val1) < epsilon;
        }

        public static bool EffectivelyEquals(double val1, double val2)
        {
            return EffectivelyEquals(val1, val2, DefaultEpsilon);
        }

        public static bool EffectivelyEquals(double val1, double val2, double epsilon)
        {
            return System.Math.Abs(val2 - val1) < epsilon;
        }

        public static bool EffectivelyEquals(float f1, float f2)
        {
            return EffectivelyEquals(f1, f2, DefaultFloatEpsilon);
        }

        public static bool EffectivelyEquals(float f1, float f2, float epsilon)
        {
            return System.Math.Abs(f2 - f1) < epsilon;
        }

        public static bool IsEffectivelyIntegral(double value, out long nIntegralValue)
        {
            return IsEffectivelyIntegral(value, DefaultEpsilon, out nIntegralValue);
        }

        public static bool IsEffectivelyIntegral(double value, double epsilon,
            out long integralValue)
        {
            //  epsilon should be tiny:  
            Debugging.AssertLt(epsilon, 0.1);

            // The out parameter must be assigned on every path, so every false return leaves it at
            // 0.
            integralValue = 0;
            long temp;
            try
            {
                // Adding half away from zero before the truncating cast rounds to the nearest
                // integer: 2.9999999 + 0.5 truncates to 3, and -2.6 - 0.5 = -3.1 truncates to -3.
                // The checked cast throws for values outside the long range and for NaN or
                // infinity, and the catch turns these into false.
                temp = checked((long)(value + (value < 0 ? -0.5 : 0.5)));
            }
            catch
            {
                return false;
            }

            // With the default epsilon, 2.9999999 rounds to 3 but differs from it by 1e-7, which
            // is not below 1e-8, so the result is false.
            if (System.Math.Abs(value - temp) < epsilon)
            {
                integralValue = temp;
                return true;
            }

            return false;
        }

        public static double ToRadians(double num)
        {
            // For example, 90 gives 90 / 180 * π = π/2.
            return (num / 180) * System.Math.PI;
        }

        public static double ToDegrees(double num)
        {
            return num * 180 / System.Math.PI;
        }

        public static double PositiveATan2Rad(double y, double x)
        {
            var result = System.Math.Atan2(y, x);
            // Atan2 returns values in (-π, π]. Adding one revolution to negative results maps them
            // into [0, 2π), so y = -1, x = 0 gives -π/2, which becomes 3π/2.
            return result >= 0 ? result : result + RadsPerRevolution;
        }

        public static double PositiveATan2Deg(double y, double x)
        {
            // The result lies in [0, 360) degrees.
            return ToDegrees(PositiveATan2Rad(y, x));
        }

        public static int RoundUpTo(int value, int multiple)
        {
            // With value 7 and multiple 5, the remainder 2 gives 7 + 3 = 10. A negative value
            // has a negative remainder: -7 gives -2 and -7 + 2 = -5. A multiple of 0 throws
            // DivideByZeroException.
            var remainder = value % multiple;
            if (remainder > 0)
            {
                value += multiple - remainder;
            }
            else if (remainder < 0)
            {
                value -= remainder;
            }
            return value;
        }

        public static double Average(params double[] values)
        {
            // The division is done in double, so an empty array gives 0 / 0, which is NaN, rather
            // than throwing. A null array throws in Sum.
            return Sum(values) / values.Length;
        }

        public static double Sum(params double[] values)
        {
            var sum = 0d;
            foreach (var val in values) { sum += val; }
            return sum;
        }

        //  Classic swaps:
        public static void Swap(ref double a, ref double b)
        {
            var temp = a;
            a = b;
            b = temp;
        }

        public static void Swap(ref int a, ref int b)
        {
            var temp = a;
            a = b;
            b = temp;
        }
    }
}
