/*
 * Lazily creates one shared holder for an IWeatherStation, registers it with SingletonRegistry on
 * first access, and exposes the station through a get/set property; disposal only calls Release.
 */
using SYRELIN.Utilities;
using SYRELIN.Weather;
using System;

namespace SYRELIN
{
    /// <summary>
    /// Here we just want to function as a module (VBA)
    /// </summary>
    public class WeatherStationInstance : ISingleton, IDisposable
    {
        static WeatherStationInstance s_instance;
        IWeatherStation _weatherStation = null;
        WeatherStationInstance() { }
        public static WeatherStationInstance Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // The outer null test skips locking once the instance exists; the inner test
                    // stops two threads that both saw null from each creating and registering an
                    // instance.
                    lock (typeof(WeatherStationInstance))
                    {
                        if (s_instance == null)
                        {
                            s_instance = new WeatherStationInstance();
                            SingletonRegistry.Instance.Register(s_instance);
                        }
                    }
                }
                return s_instance;
            }
        }
        public void Release()
        {
        }
        ~WeatherStationInstance()
        {
            // Passing false skips Release when running from the finalizer.
            Dispose(bExplicitDispose: false);
        }
        public void Dispose()
        {
            Dispose(bExplicitDispose: true);
            // The finalizer is suppressed so the disposal path runs only once.
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool bExplicitDispose)
        {
            if (bExplicitDispose)
            {
                Release();
            }
        }
        public IWeatherStation WeatherStation
        {
            get { return _weatherStation; }
            set
            {
                // Any value, null included, replaces the previous station.
                _weatherStation = value;
            }
        }
    }
}
