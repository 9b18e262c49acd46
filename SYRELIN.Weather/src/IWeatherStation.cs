using System;
using SYRELIN.Utilities;

namespace SYRELIN.Weather {
	public interface IWeatherStation : IDisposable {
		/// <summary>
		/// The config is passed on every call rather than stored by the interface, so a station can
		/// be checked before Run uses it.
		/// </summary>
		bool				IsStationAlive	(WeatherStationConfig cfg);			// Ping a weather station
		void				Run				(WeatherStationConfig cfg);

		event	EventHandler			WeatherDataPollStartEvent;	// Beginning of networking for fresh data
		event EventHandler				WeatherDataPollEndEvent;	// End of cycle for fresh data
		/// <summary>
		/// This event can also fire with older data after a failed poll, so receivers should not
		/// assume the values are new.
		/// </summary>
		event	EventHandler<WeatherData>WeatherDataAvailableEvent;	// New data is available or old data of there are problems

		WeatherData		Data			{ get; }							// Latest data snapshot

		WeatherData		GetHistoricalData(DateTime when);
	}
}
