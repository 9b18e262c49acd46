using System;
using System.IO.Ports;
using System.Text;
using System.Net;
using System.Net.Sockets;
using SYRELIN.Utilities;

namespace SYRELIN.Weather
{
    /// <summary>
    /// This implements a cross-process bridge to the "SYRELIN Master" application where weather station readings
    /// may be sourced. Optimizing client configuration permitting, this addresses the challenge of multiple clients of
    /// different flavors needing access to the weather station, yet without the worry of port contention.
    /// </summary>
    public class SyrelinMasterWeatherStation : WeatherStation
    {
        public SyrelinMasterWeatherStation(int avgSpeedWindowSizeMinutes)
            : base(avgSpeedWindowSizeMinutes)
        {
        }

        public override bool IsStationAlive(WeatherStationConfig cfg)
        {
            return Data != null;
        }

        public override WeatherData Data
        {
            get
            {
                try
                {
                    byte[] responseBuffer = new byte[1024];
                    // The relay is expected on the loopback interface at port 14370; a new
                    // connection is opened for every read and closed after it.
                    using (TcpClient tcpClient = new TcpClient())
                    {
                        tcpClient.Connect(new IPEndPoint(IPAddress.Loopback, 14370));

                        // A single Read takes whatever has arrived, up to 1024 bytes; a larger or
                        // split reply is cut off and fails to deserialize.
                        int nBytesRead = tcpClient.GetStream().Read(responseBuffer, 0, 1024);

                        string response = Encoding.ASCII.GetString(responseBuffer, 0, nBytesRead);

                        // NOTE: EnhancedSerializer might be unnecessary overhead for these small, well-defined values...
                        return EnhancedSerializer.DeserializeFromString(response, typeof(WeatherData)) as WeatherData;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure is traced because this class has no failure flag, and the
                    // caller sees null.
                    Trace.Dump("Failed to read weather data from SYRELIN Master Instance!", ex);
                    return null;
                }
            }
        }
    }
}
