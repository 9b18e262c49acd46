using System;


namespace SYRELIN.Utilities
{
	/// <summary>
	/// This class deals with Number conversions.
	/// </summary>
	public class NumberUtils
	{
		#region Methods
		/// <summary>
		/// This methods checks the text, if it is NOT  a number, returns "0"
		/// ELSE returns the number string.
		/// </summary>
		public static string MakeZeroStringIfNotANumber(string sNumericText)
		{
			double number;
			// TryParse uses the current culture and never throws; null or unparsable text yields
			// "0", while valid text is returned unchanged rather than normalized.
			return (Double.TryParse(sNumericText, out number)) ? sNumericText : "0";
		}
		/// <summary>
		/// This methods checks the text
		/// if it is NOT  a number within min and max, returns the min,
		/// ELSE returns the number acquired from the text.
		/// </summary>
		public static int IntMakeMinIfNotANumber(string sNumericText, int min, int max)
		{
			int number;
			if (Int32.TryParse(sNumericText, out number))
			{
				// Bounds are inclusive, so min and max themselves are accepted; text outside the
				// range falls back to min exactly like unparsable text.
				if (number >= min && number <= max) return number;
			}
			return min;
		}
		/// <summary>
		/// This methods checks if the string passed is a valid number
		/// by simply converting it from the string.
		/// </summary>
		public static bool IsValid(string sNumericText)
		{
			try
			{
                if (string.IsNullOrWhiteSpace(sNumericText))
                    return false;
				Convert.ToDouble(sNumericText);
				return true;
			}
			catch
			{
				return false;
			}
		}
        /// <summary>
        /// This methods checks if the string passed is a valid number
        /// and is greater than zero
        /// by simply converting it from the string.
        /// </summary>
        public static bool IsGreaterThanZero(string sNumericText)
        {
            try
            {
                // A null string converts to 0 here and so fails the greater-than-zero test.
                return Convert.ToDouble(sNumericText) > 0;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
		/// This methods checks if the string passed is a valid number
		/// by simply converting it from the string.
		/// </summary>
		/// <param name="sNumericText">Numeric Text</param>
		/// <param name="nMinValue">Minimum Value</param>
		/// <param name="nMaxValue">Maximum Value</param>
		public static bool IsValid(string sNumericText, int nMinValue, int nMaxValue )
		{
			try
			{
				// Convert.ToInt32(null) returns 0, so null text passes whenever the range includes
				// 0. Fractional text throws and is rejected.
				int nNumericValue = Convert.ToInt32(sNumericText);
				if(nMinValue <= nNumericValue && nNumericValue <= nMaxValue)
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// This methods checks if the string passed is a valid number
		/// by simply converting it from the string.
		/// </summary>
		/// <param name="sNumericText">Numeric Text</param>
		/// <param name="dMinValue">Minimum Value</param>
		/// <param name="dMaxValue">Maximum Value</param>
		public static bool IsValid(string sNumericText, double dMinValue, double dMaxValue)
		{
			try
			{
				// A null string converts to 0 and passes when 0 lies inside the inclusive range.
				double dNumericValue = Convert.ToDouble(sNumericText);
				if(dMinValue <= dNumericValue && dNumericValue <= dMaxValue)
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}
		}
		#endregion Methods
	}
}
