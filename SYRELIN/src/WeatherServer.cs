using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SYRELIN.Weather;

namespace SYRELIN
{
    public class WeatherServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public WeatherServer()
        {
            // Listens on every local interface on a fixed port; secondary instances must connect
            // to this same port.
            _listener = new TcpListener(IPAddress.Any, 14370);

            _listener.Start();

            // Then listen for connections
            new Thread(ListenerThread).Start();
        }

        public void Dispose()
        {
            // Stopping the listener makes the pending accept throw; cancelling afterwards lets the
            // loop exit instead of waiting again.
            _listener.Stop();
            _cancellationTokenSource.Cancel();
        }

        private async void ListenerThread()
        {
            // Keep doing the accept loop
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    // Each connection gets one snapshot of the current readings and nothing is
                    // read from the client; the connection is closed once it is written, or fails.
                    using (var client = await _listener.AcceptTcpClientAsync())
                    {
                        client.LingerState.Enabled = false;

                        // Write out the current weather data to the stream (ASCII!)
                        WeatherData currentWeatherData = WeatherStationInstance.Instance.WeatherStation.Data;
                        var serialized = Utilities.EnhancedSerializer.SerializeToString(currentWeatherData);
                        // ASCII turns any non-ASCII character in the serialized text into a question
                        // mark, so readers must expect plain ASCII.
                        var serializedBytes = Encoding.ASCII.GetBytes(serialized);
                        client.GetStream().Write(serializedBytes, 0, serializedBytes.Length);
                    }
                }
                catch (Exception e)
                {
                    // Errors raised by shutdown are expected and not logged; other errors are
                    // logged and the loop keeps accepting.
                    if (_cancellationTokenSource.IsCancellationRequested == false)
                        Utilities.Trace.Dump("Failed to write weather data to SYRELIN Slave Instance!", e);
                    continue;
                }
            }
        }
    }
}
