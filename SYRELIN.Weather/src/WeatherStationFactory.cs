/*
 * Maps a vendor name to a station implementation. The name is compared case-insensitively against
 * the AltaComII and ACom4x Name constants and the literal SYRELIN-MASTER.
 */
using System;
using System.IO.Ports;
using SYRELIN.Utilities;

namespace SYRELIN.Weather
{
    /// <summary>
    /// Implements service for consistently acquiring weather station instances.
    /// </summary>
    public class WeatherStationFactory
    {
        /// <summary>
        /// Any other name, including an unknown one, yields a VantageProWeatherStation. A null name
        /// throws at ToLower. The serial stations receive their port config later through
        /// IsStationAlive.
        /// </summary>
        public static IWeatherStation CreateWeatherStation(string sVendorName, int avgSpeedWindowSizeMinutes)
        {
            IWeatherStation wxStation = null;

            if (sVendorName.ToLower() == AltaComIIWeatherStation.Name.ToLower())
            {
                wxStation = new AltaComIIWeatherStation(avgSpeedWindowSizeMinutes);
            }
            else if (sVendorName.ToLower() == ACom4xWeatherStation.Name.ToLower())
            {
                wxStation = new ACom4xWeatherStation(avgSpeedWindowSizeMinutes);
            }
            else if (sVendorName.ToLower() == "SYRELIN-MASTER".ToLower())
            {
                wxStation = new SyrelinMasterWeatherStation(avgSpeedWindowSizeMinutes);
            }
            else
            {
                wxStation = new VantageProWeatherStation(avgSpeedWindowSizeMinutes);
            }

            return wxStation;
        }
    }
}
