using System;

namespace SYRELIN.Data
{
    /// <summary>
    /// Primarily just for informational purposes within the hierarchy object that encapsulates this vehicle settings object.  Can't contain much more than primtive types.
    /// </summary>
    [Serializable]
    public class VehicleSettings
    {
        /// <summary>
        /// A parameterless constructor is kept so the type can be created without arguments during
        /// deserialization; field defaults apply.
        /// </summary>
        public VehicleSettings()
        {

        }

        public Vehicle.FuelTypes fuelType = Vehicle.FuelTypes.Gasoline;
        public double dRaceIndex = 8.9;
        /// <summary>
        /// Stored as a ratio; the default is 2.
        /// </summary>
        public double dThrottleStopRatio = 2;
        /// <summary>
        /// Zero is the default when no dyno figure has been entered.
        /// </summary>
        public int DynoedHp = 0;
        public bool DefaultToThrottleStopRun = true;
        public bool DefaultToQuarterMile = true;
    }
}
