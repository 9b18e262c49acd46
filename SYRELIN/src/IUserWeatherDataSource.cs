using SYRELIN.Weather;
using System;

namespace SYRELIN
{
	/// <summary>
	/// Interface for any user control which supports providing real time weather.
	/// </summary>
	public interface IUserWeatherDataSource
	{
		#region Event

		/// <summary>
		/// Signals that weather data is available.
		/// </summary>
		event EventHandler<WeatherData> WeatherDataAvailableEvent;

		#endregion
	}
}
