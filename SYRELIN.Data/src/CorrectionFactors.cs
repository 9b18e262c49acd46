/*
 * Holds correction settings for the two fuels, gasoline and alcohol. Each correction is either a
 * small struct that pairs a time change in seconds with a change in one weather quantity, or a
 * plain cross-wind number. Each of these has a bool per fuel that switches it on or off. The
 * structs are value types, so reading a factor field gives a copy, and the change only takes hold
 * when the whole struct is assigned back to the field. There is no behaviour here, only starting
 * values.
 */
using SYRELIN.Weather;
using System;

namespace SYRELIN.Data
{
    /// <summary>
    /// Primarily just informational for hierarchy purposes and primay use by Tracks class.  Holds the adjustment factors for the corresponding advanced corrections.
    /// </summary>

    [Serializable]
    public class CorrectionFactors
    {
        /// <summary>
        /// Has an empty body, so a new instance holds exactly the field initializer values below,
        /// which run before this body.
        /// </summary>
        public CorrectionFactors()
        {

        }

        #region Factor Structs

        /// <summary>
        /// Pairs a time change in seconds with a density-altitude change in feet. The constructor
        /// takes time first, which is the reverse of the field order, so swapped arguments would
        /// silently mix the units.
        /// </summary>
        [Serializable]
        public struct DAFactor
        {
            public double dAltitudeDeltaFeet;
            public double dTimeDeltaSeconds;

            public DAFactor(double dTimeDeltaSeconds, double dAltitudeDeltaFeet)
            {
                this.dTimeDeltaSeconds = dTimeDeltaSeconds;
                this.dAltitudeDeltaFeet = dAltitudeDeltaFeet;
            }
        }

        /// <summary>
        /// Uses the same time-first constructor order as DAFactor, with the second value being a
        /// wind change in mph.
        /// </summary>
        [Serializable]
        public struct WindFactor
        {
            public double dWindDeltaMph;
            public double dTimeDeltaSeconds;

            public WindFactor(double dTimeDeltaSeconds, double dWindDeltaMph)
            {
                this.dTimeDeltaSeconds = dTimeDeltaSeconds;
                this.dWindDeltaMph = dWindDeltaMph;
            }
        }

        /// <summary>
        /// Uses the same time-first constructor order, with the second value being a water-grains
        /// change.
        /// </summary>
        [Serializable]
        public struct WaterGrainsFactor
        {
            public double dWaterGrainDeltaLbs;
            public double dTimeDeltaSeconds;

            public WaterGrainsFactor(double dTimeDeltaSeconds, double dWaterGrainDeltaLbs)
            {
                this.dTimeDeltaSeconds = dTimeDeltaSeconds;
                this.dWaterGrainDeltaLbs = dWaterGrainDeltaLbs;
            }
        }

        /// <summary>
        /// Uses the same time-first constructor order, with the second value being an air-density
        /// change in percent.
        /// </summary>
        [Serializable]
        public struct AirDensityFactor
        {
            public double dAirDensityDeltaPercent;
            public double dTimeDeltaSeconds;

            public AirDensityFactor(double dTimeDeltaSeconds, double dAirDensityDeltaPercent)
            {
                this.dTimeDeltaSeconds = dTimeDeltaSeconds;
                this.dAirDensityDeltaPercent = dAirDensityDeltaPercent;
            }
        }

        #endregion

        #region Enablers

        // Density Altitude
        public DAFactor GasolineDAFactor = new DAFactor(0.0066, 100);
        /// <summary>
        /// Gasoline pairs 0.0066 s with 100 ft, while alcohol pairs 0.0033 s with the same 100 ft,
        /// and both start enabled.
        /// </summary>
        public DAFactor AlcoholDAFactor = new DAFactor(0.0033, 100);
        public bool UseGasolineDAFactor = true;
        public bool UseAlcoholDAFactor = true;

        //Wind Speed
        public WindFactor GasolineWindFactor = new WindFactor(0.0033, 1.0);
        public WindFactor AlcoholWindFactor = new WindFactor(0.0033, 1.0);
        /// <summary>
        /// Both fuels hold 0.0033 s against 1.0 mph, but both wind switches start off.
        /// </summary>
        public bool UseGasolineWindFactor = false;
        public bool UseAlcoholWindFactor = false;

        // Water Grains
        public WaterGrainsFactor GasolineWaterGrainsFactor = new WaterGrainsFactor(0, 0);
        public WaterGrainsFactor AlcoholWaterGrainsFactor = new WaterGrainsFactor(0, 0);
        /// <summary>
        /// These flags have no initializer, so they start false, and both matching factors start
        /// with zero in each field.
        /// </summary>
        public bool UseGasolineWaterGrainsFactor;
        public bool UseAlcoholWaterGrainsFactor;

        // Air Density
        public AirDensityFactor GasolineAirDensityFactor = new AirDensityFactor(0, 0);
        public AirDensityFactor AlcoholAirDensityFactor = new AirDensityFactor(0, 0);
        public bool UseGasolineAirDensityFactor;
        public bool UseAlcoholAirDensityFactor;

        // Vapor Pressure
        public bool EnableVPCorrection = true;

        // Cross Wind Correction Factor

        public double GasolineCWCF = 0.95;
        /// <summary>
        /// Pairs with UseAlcoholCWCF. Both fuels' cross-wind values start at 0.95, with both
        /// switches off.
        /// </summary>
        public double AlchoholCWCF = 0.95;
        public bool UseGasolineCWCF = false;
        public bool UseAlcoholCWCF = false;





        #endregion


    }
}
