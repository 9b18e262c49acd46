/*
 * Static helpers that turn Fahrenheit temperature, relative humidity in percent and barometric
 * pressure in inches of mercury into derived weather figures, and that label wind directions.
 * ComputeDensityAltitude chains ComputeActualVaporPressure, which itself runs through
 * ComputeDewPoint and ToCelsius, into ComputeAirDensity and then applies a power law.
 * ComputeHumidity and EstimateTemperature work the dew-point relation backwards, the second by
 * brute-force search. The wind helpers split degrees into eight 45-degree sectors, labelled either
 * as compass points or as head, cross or tail wind. The only shared state is the read-only grains
 * table.
 */
using System;
using System.Collections.Generic;
using SYRELIN.Utilities;
using Math = System.Math;

namespace SYRELIN.Weather {

	/// <summary>
	/// Utility functions for weather data.
	/// </summary>
	public class WeatherUtils {
			
		/// <summary>
		/// Returns 0 when pressure or humidity is zero or negative, so 0 also stands for missing
		/// input. At 59°F and 29.92 inHg with little vapor, ComputeAirDensity gives about 100.2,
		/// and the power term then lands the result near zero feet.
		/// </summary>
		public static double ComputeDensityAltitude(double dTempF, double dBarometricPressure, double dHumidity) {
			double dDensityAltitude = 0;

			if(dBarometricPressure > 0 && dHumidity > 0) {
				double dActualVaporPressure = ComputeActualVaporPressure(dTempF,dHumidity);
				double dAirDensity = ComputeAirDensity(dTempF,dBarometricPressure,dActualVaporPressure);

				dDensityAltitude = 145723.0 * (1 - Math.Pow(dAirDensity / 100.0, 0.234944));
			}

			return dDensityAltitude;
		}

		// Reference: http://www.sailwx.info/metar/dewpoint.phtml

		public static double ComputeDewPoint(double dTempF, double dHumidity) {
			// Works in Celsius: dWetness is the missing fraction of saturation (humidity 60 gives
			// 0.4), and the polynomial yields how far the dew point sits below the temperature,
			// not the dew point itself.
			double dTemp = ToCelsius(dTempF);
			double dWetness = 1 - 0.01 * dHumidity;
			double dDewPoint = 
				((14.55 + (0.114 * dTemp)) * dWetness) +
				Math.Pow(((2.5 + (0.007 * dTemp)) * dWetness),3.0) +
				((15.9 + (0.117 * dTemp)) * Math.Pow(dWetness,14));
			// At 100% humidity dWetness is 0, the depression is 0, and the dew point equals the
			// temperature.
			double dTempDifference = dTemp - dDewPoint;
			// Converts back to Fahrenheit, so callers pass and receive Fahrenheit.
			return (dTempDifference * 9.0 / 5.0) + 32.0;
		}

		/// <summary>
		/// Computes the humidity from the dew point temperature.
		/// In F.
		/// </summary>
		public static double ComputeHumidity(double dTempF, double dDewPoint) {
			// Humidity is the vapor pressure at the dew point divided by the saturation vapor
			// pressure at the air temperature, times 100; equal temperature and dew point give
			// 100.
			double dTempC = ToCelsius(dTempF);
			// Same conversion as ToCelsius; dDewPoint must be in Fahrenheit.
			double dDewPointC = (5.0/9.0) * (dDewPoint - 32.0);

			// Using the simplified formula because it's all we have
			// http://www.vaisala.com/en/defined/humidity/dew-point/Pages/Calculations.aspx

			double dSaturationVapor = 6.11 * Math.Pow(10,(7.5 * dTempC)/(237.7f + dTempC));
			double dVapor = 6.11 * Math.Pow(10,(7.5 * dDewPointC)/(237.7f + dDewPointC));

			return (dVapor / dSaturationVapor) * 100;
		}

		/// <summary>
		/// Scans 0 to 150°F in 0.1 steps and returns the first temperature whose computed dew point
		/// is within 0.05 of the target. That is up to 1500 ComputeDewPoint calls, and 0 is also
		/// returned when no step matches.
		/// </summary>
		public static double EstimateTemperature(double dewPoint,double humidity) {
			for(double test = 0;test < 150;test += .1) {
				double computedDewPoint = ComputeDewPoint(test,humidity);

				if(Math.Abs(computedDewPoint - dewPoint) < .05) {
					return test;
				}
			}

			return 0;
		}

		/// <summary>
		/// Computes the saturated vapor pressure.
		/// In F, Ok.
		/// </summary>
		public static double ComputeSaturatedVaporPressure(double dTemp) {
			// Saturation vapor pressure in hectopascals from the Celsius temperature, then
			// converted from hPa to psi and from psi to inches of mercury.
			double dTempC = ToCelsius(dTemp);
			double dHgHectoPascal = 6.112 * Math.Pow(10,(7.5 * dTempC)/(237.7 + dTempC));
			return dHgHectoPascal * 0.014503 * 2.03602;			// Hg and in
		}

		/// <summary>
		/// Same formula as ComputeSaturatedVaporPressure but evaluated at the dew point, which
		/// gives the actual vapor pressure. The dew point is converted to Celsius because
		/// ComputeDewPoint returns Fahrenheit.
		/// </summary>
		public static double ComputeActualVaporPressure(double dTemp,double dHumidity) {
            double dDewPoint = ComputeDewPoint(dTemp,dHumidity);
            double dDewPointC = ToCelsius(dDewPoint);
			double dHgHectoPascal = 6.112 * Math.Pow(10,(7.5 * dDewPointC)/(237.7 + dDewPointC));
			return dHgHectoPascal * 0.014503 * 2.03602;			// Hg and in
		}

    #region Conversions
    /// <summary>
    /// 212 gives 100 and 32 gives 0.
    /// </summary>
    public static double ToCelsius(double dTemp) {
			return (5.0/9.0) * (dTemp - 32.0);
		}

		public static double ToFahrenheit(double dTempC) {
			return 9.0 / 5.0 * dTempC + 32.0;
		}
	#endregion

		/// <summary>
		/// Computes the air density
		/// </summary>
		public static double ComputeAirDensity(double tempF,				// Temp in Fahrenheit
																						double barometricPressure,	// Inchces of Hg
																						double actualVaporPressure	// Inches fo Hg
																						) {
			// Uses the dry-air partial pressure, the total minus the vapor pressure, over absolute
			// temperature in Rankine (°F + 459.67).
			return 1736.86 * (barometricPressure-actualVaporPressure) / (tempF + 459.67);
		}

		/// <summary>
		/// Keyed by every whole degree from 0 to 100, so an in-range lookup in ComputeWaterGrains
		/// always finds its key.
		/// </summary>
		private static readonly Dictionary<int,double> WaterGrainsDictionary = new Dictionary<int,double> { 
			{0, 5.5},
			{1, 5.8},
			{2, 6.1},
			{3, 6.4},
			{4, 6.8},
			{5, 7.1},
			{6, 7.5},
			{7, 7.9},
			{8, 8.3},
			{9, 8.8},
			{10, 9.2},
			{11, 9.7},
			{12, 10.2},
			{13, 10.7},
			{14, 11.2},
			{15, 11.8},
			{16, 12.4},
			{17, 13},
			{18, 13.7},
			{19, 14.4},
			{20, 15.1},
			{21, 15.8},
			{22, 16.6},
			{23, 17.4},
			{24, 18.2},
			{25, 19.1},
			{26, 20.1},
			{27, 21},
			{28, 22},
			{29, 23.1},
			{30, 24.2},
			{31, 25.3},
			{32, 26.5},
			{33, 27.6},
			{34, 28.8},
			{35, 29.9},
			{36, 31.2},
			{37, 32.4},
			{38, 33.7},
			{39, 35.1},
			{40, 36.5},
			{41, 38},
			{42, 39.5},
			{43, 41},
			{44, 42.6},
			{45, 44.3},
			{46, 46.1},
			{47, 47.8},
			{48, 49.7},
			{49, 51.6},
			{50, 53.6},
			{51, 55.7},
			{52, 57.8},
			{53, 60},
			{54, 62.3},
			{55, 64},
			{56, 67},
			{57, 69.5},
			{58, 72.1},
			{59, 74.8},
			{60, 77.6},
			{61, 80.4},
			{62, 83.4},
			{63, 86.5},
			{64, 89.6},
			{65, 92.8},
			{66, 96.2},
			{67, 99.7},
			{68, 103.2},
			{69, 107},
			{70, 110.7},
			{71, 114.7},
			{72, 118.8},
			{73, 123.4},
			{74, 127.3},
			{75, 131.7},
			{76, 136.4},
			{77, 141.1},
			{78, 146},
			{79, 151.1},
			{80, 156.3},
			{81, 161.7},
			{82, 167.2},
			{83, 173},
			{84, 178.8},
			{85, 184.9},
			{86, 191.2},
			{87, 197.7},
			{88, 204.3},
			{89, 211.2},
			{90, 218.3},
			{91, 225.6},
			{92, 233.1},
			{93, 240.9},
			{94, 248.9},
			{95, 257.1},
			{96, 265.6},
			{97, 274.4},
			{98, 283.4},
			{99, 292.7},
			{100, 302.3}
		};

		public static double ComputeWaterGrains(double dewPointTempF) {
			// The cast truncates toward zero, so 55.9 reads key 55 and -0.5 reads key 0. Values at
			// or below -1 clamp to key 0, and values above 100 clamp to key 100.
			int index = (int)dewPointTempF;

			if(index >= 0 && index <= 100) {
				return WaterGrainsDictionary[index];
			} else if(index < 0) {
				return WaterGrainsDictionary[0];
			} 

			return WaterGrainsDictionary[100];		// > 100
		}

		#region Wind Statics
		/// <summary>
		/// North is explicitly 0 and is the fallback ToEDirection returns. The other members take 1
		/// through 7 in declaration order, which is not clockwise.
		/// </summary>
		public enum EDirection {
			North = 0,
			South,
			East,
			West,
			NorthEast,
			NorthWest,
			SouthEast,
			SouthWest
		};

		/// <summary>
		/// Takes wind direction in degrees and returns Head/Cross/Tail condition
		/// </summary>
		public static string sHeadCrossTailWindFromDegrees(int nWindDirectionDegrees) {
			string sWindDirection = null;

			// Each sector excludes its lower bound and includes its upper one. North wraps around
			// (above 338 or at most 23), so negative values and values over 360 also count as
			// Head. Values from 294 to 338 fall to the final branch.
			if(nWindDirectionDegrees > 338 || nWindDirectionDegrees <= 23) {
				sWindDirection = "Head";		//"N"
			} else if(nWindDirectionDegrees > 23 && nWindDirectionDegrees <= 68) {
				sWindDirection = "Head/Cross";	//"NE"
			} else if(nWindDirectionDegrees > 68 && nWindDirectionDegrees <= 113) {
				sWindDirection = "Cross";		//"E"
			} else if(nWindDirectionDegrees > 113 && nWindDirectionDegrees <= 158) {
				sWindDirection = "Tail/Cross";	//"SE"
			} else if(nWindDirectionDegrees > 158 && nWindDirectionDegrees <= 203) {
				sWindDirection = "Tail";		//"S"
			} else if(nWindDirectionDegrees > 203 && nWindDirectionDegrees <= 248) {
				sWindDirection = "Tail/Cross";	//"SW"
			} else if(nWindDirectionDegrees > 248 && nWindDirectionDegrees <= 293) {
				sWindDirection = "Cross";		//"W"
			} else {
				sWindDirection = "Head/Cross";	//"NW"
			}

			return sWindDirection;
		}

		/// <summary>
		/// Takes wind direction in degrees and returns Head/Cross/Tail condition
		/// </summary>
		public static string sTruncatedHeadCrossTailWindFromDegrees(int nWindDirectionDegrees) {
			string sWindDirection = null;

			// Same sectors as sHeadCrossTailWindFromDegrees, but with abbreviated labels.
			if(nWindDirectionDegrees > 338 || nWindDirectionDegrees <= 23) {
				sWindDirection = "H";		//"N"
			} else if(nWindDirectionDegrees > 23 && nWindDirectionDegrees <= 68) {
				sWindDirection = "HC";		//"NE"
			} else if(nWindDirectionDegrees > 68 && nWindDirectionDegrees <= 113) {
				sWindDirection = "C";		//"E"
			} else if(nWindDirectionDegrees > 113 && nWindDirectionDegrees <= 158) {
				sWindDirection = "TC";		//"SE"
			} else if(nWindDirectionDegrees > 158 && nWindDirectionDegrees <= 203) {
				sWindDirection = "T";		//"S"
			} else if(nWindDirectionDegrees > 203 && nWindDirectionDegrees <= 248) {
				sWindDirection = "TC";		//"SW"
			} else if(nWindDirectionDegrees > 248 && nWindDirectionDegrees <= 293) {
				sWindDirection = "C";		//"W"
			} else {
				sWindDirection = "HC";		//"NW"
			}

			return sWindDirection;
		}

		/// <summary>
		/// Reverses only the full labels of sHeadCrossTailWindFromDegrees to sector centres between
		/// 0 and 180, since the left and right sides share labels. "Head", the short forms, unknown
		/// text and null all give 0.
		/// </summary>
		public static int DegreesFromHeadCrossTailWind(string sDirection) {
			if(sDirection == "Head/Cross") {
				return 45;				// NE
			} else if(sDirection == "Cross") {
				return 90;				// E
			} else if(sDirection == "Tail/Cross") {
				return 135;				// SE
			} else if(sDirection == "Tail") {
				return 180;				// S
			} 

			return 0;					// N
		}

		public static string sWindDirectionFromDegrees(int nWindDirectionDegrees) {
			string sWindDirection = null;

			// Same sector boundaries as the head/cross/tail helpers, so the labels stay consistent
			// between the two.
			if(nWindDirectionDegrees > 338 || nWindDirectionDegrees <= 23) {
				sWindDirection = "N";
			} else if(nWindDirectionDegrees > 23 && nWindDirectionDegrees <= 68) {
				sWindDirection = "NE";
			} else if(nWindDirectionDegrees > 68 && nWindDirectionDegrees <= 113) {
				sWindDirection = "E";
			} else if(nWindDirectionDegrees > 113 && nWindDirectionDegrees <= 158) {
				sWindDirection = "SE";
			} else if(nWindDirectionDegrees > 158 && nWindDirectionDegrees <= 203) {
				sWindDirection = "S";
			} else if(nWindDirectionDegrees > 203 && nWindDirectionDegrees <= 248) {
				sWindDirection = "SW";
			} else if(nWindDirectionDegrees > 248 && nWindDirectionDegrees <= 293) {
				sWindDirection = "W";
			} else {
				sWindDirection = "NW";
			}

			return sWindDirection;
		}

		public static EDirection ToEDirection(string sDirection) {
			// Matching is case-sensitive on full names only. "North", abbreviations such as "NE"
			// from sWindDirectionFromDegrees, any other text and null all fall through to North.
			switch(sDirection) {
				case "South"	:	return EDirection.South;
				case "East"		:	return EDirection.East;
				case "West"		:	return EDirection.West;
				case "NorthEast":	return EDirection.NorthEast;
				case "NorthWest":	return EDirection.NorthWest;
				case "SouthEast":	return EDirection.SouthEast;
				case "SouthWest":	return EDirection.SouthWest;
			}

			return EDirection.North;		// Default
		}
		#endregion
	}
}
