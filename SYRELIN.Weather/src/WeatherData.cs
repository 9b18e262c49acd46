/*
 * Holds one set of station readings as readonly fields and derives dew point, vapor pressure,
 * density altitude, water grains, air density and a plausibility flag from them in the
 * constructor. The derived values come from WeatherUtils. The average-wind properties fall back to
 * the instantaneous values when no positive average was supplied. Clone rebuilds a new instance
 * through the same constructor.
 */
using System;
using SYRELIN.Utilities;

namespace SYRELIN.Weather
{
    /// <summary>
    /// This is a container class for weather station readings and the values derived from them.
    /// </summary>
    [Serializable]
    public class WeatherData : ICloneable
    {
        public readonly double TemperatureF;
        public readonly double Humidity;
        public readonly double BarometricPressure;

        public readonly double DensityAltitude;
        public readonly double DewPoint;
        public readonly double ActualVaporPressure;
        public readonly double WindSpeed;
        public readonly double WindDirectionDegrees;
        public readonly double AirDensity;
        public readonly double WaterGrains;
        public readonly bool IsSuspect;


        /// <summary>
        /// An all-zero instance. Its derived values other than WaterGrains and AirDensity stay 0,
        /// and IsSuspect is true because TemperatureF is 0.
        /// </summary>
        public WeatherData() : this(0, 0, 0, 0, 0, 0, 0) { }

        /// <summary>
        /// -1 marks an average as absent, and the property getters then return the instantaneous
        /// value.
        /// </summary>
        private double _averageWindSpeed = -1;
        private double _averageWindDirectionDegrees = -1;


        public WeatherData(double dTemperatureF,
                           double dHumidity,
                           double dBarometricPressure,
                           double dWindSpeed,
                           double dWindDirection,
                           double dAverageWindSpeed = -1.0,
                           double dAverageWindDirection = -1.0)
        {
            TemperatureF = dTemperatureF;
            Humidity = dHumidity;
            BarometricPressure = dBarometricPressure;
            WindSpeed = dWindSpeed;
            WindDirectionDegrees = dWindDirection;
            AverageWindSpeed = dAverageWindSpeed;
            AverageWindDirectionDegrees = dAverageWindDirection;

            // Dew point, vapor pressure and density altitude are computed only when temperature,
            // humidity and pressure are all non-zero. Otherwise they stay 0 and feed 0 into
            // WaterGrains and AirDensity below.
            if (dTemperatureF != 0 && dHumidity != 0 && dBarometricPressure != 0)
            {
                if (dHumidity != 0)
                {
                    DewPoint = WeatherUtils.ComputeDewPoint(TemperatureF, Humidity);
                    ActualVaporPressure = WeatherUtils.ComputeActualVaporPressure(TemperatureF, Humidity);
                    if (dHumidity != 0 && dBarometricPressure != 0)
                    {
                        DensityAltitude = WeatherUtils.ComputeDensityAltitude(TemperatureF, BarometricPressure, Humidity);
                    }
                }
            }

            WaterGrains = WeatherUtils.ComputeWaterGrains(DewPoint);
            AirDensity = WeatherUtils.ComputeAirDensity(TemperatureF, BarometricPressure, ActualVaporPressure);
            // The reading is suspect when any value lies outside its range: pressure (0, 40),
            // temperature (0, 175) F, humidity [0, 100] or direction [0, 360]. For example, a
            // temperature of -4.2 F marks it suspect.
            IsSuspect = !(BarometricPressure > 0 && BarometricPressure < 40 &&
                          TemperatureF > 0 && TemperatureF < 175 &&
                          Humidity >= 0 && Humidity <= 100 &&
                          WindDirectionDegrees >= 0 && WindDirectionDegrees <= 360);
        }

        public double AverageWindSpeed
        {
            get
            {
                // A stored average that is effectively 0 or below yields WindSpeed. For example,
                // WindSpeed 5 with an average passed as 0 or -1 returns 5.
                return SYRELIN.Utilities.Math.IsEffectivelyLte(_averageWindSpeed, 0) ? WindSpeed : _averageWindSpeed;
            }
            set
            {
                // Zero is stored as the -1 marker, so an average of exactly 0 cannot be kept.
                _averageWindSpeed = SYRELIN.Utilities.Math.IsEffectivelyZero(value) ? -1 : value;
            }
        }

        public double AverageWindDirectionDegrees
        {
            get
            {
                return SYRELIN.Utilities.Math.IsEffectivelyLte(_averageWindDirectionDegrees, 0) ? WindDirectionDegrees : _averageWindDirectionDegrees;
            }
            set
            {
                _averageWindDirectionDegrees = SYRELIN.Utilities.Math.IsEffectivelyZero(value) ? -1 : value;
            }
        }

        /// <summary>
        /// Passes the getter values, so a fallback average is copied as an explicit average equal
        /// to the instantaneous value.
        /// </summary>
        public object Clone()
        {
            return new WeatherData(
                this.TemperatureF,
                this.Humidity,
                this.BarometricPressure,
                this.WindSpeed,
                this.WindDirectionDegrees,
                this.AverageWindSpeed,
                this.AverageWindDirectionDegrees
            );
        }
    }
}
