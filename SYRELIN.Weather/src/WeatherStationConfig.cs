using System;
using System.IO.Ports;

namespace SYRELIN.Weather
{
    /// <summary>
    /// Contains parameters required to open and communicate with a serial device such as a weather station.
    /// </summary>
    [Serializable]
    public class WeatherStationConfig
    {
        public string PortName;
        public int BaudRate;
        public Parity Parity;
        public int DataBits;
        public StopBits StopBits;
        /// <summary>
        /// Read timeout in milliseconds; ReadIntervalMs is not used by the station classes shown.
        /// </summary>
        public int ReadTimeoutMs;
        public int ReadIntervalMs;

        /// <summary>
        /// The parameterless constructor is there for serializers.
        /// </summary>
        private WeatherStationConfig()
        {
        }

        public WeatherStationConfig(string sPortName, int nBaudRate, Parity parity, int nDataBits, StopBits stopBits, int nReadTimeoutMs, int nReadIntervalMs)
        {
            PortName = sPortName;
            BaudRate = nBaudRate;
            Parity = parity;
            DataBits = nDataBits;
            StopBits = stopBits;
            ReadTimeoutMs = nReadTimeoutMs;
            ReadIntervalMs = nReadIntervalMs;
        }
    }
}
