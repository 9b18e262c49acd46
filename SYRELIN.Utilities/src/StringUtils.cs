/*
 * Static helpers for strings: a length test, newline-joined appending, and formatting doubles with
 * a chosen number of decimals, either without a leading zero or in en-US notation with trailing
 * zeros trimmed.
 */
using System;
using System.Text;
using System.Globalization;
namespace SYRELIN.Utilities
{
	public class StringUtils
	{
		#region Constructor
		#endregion

		#region Methods
		public static bool HasLength(string s)
		{
			return !string.IsNullOrEmpty(s);
		}
		/// <summary>
		/// Joins with a newline; when s is null or empty it is simply replaced by sText, so no
		/// leading newline appears.
		/// </summary>
		public static void Append(ref string s, string sText)
		{
			if(string.IsNullOrEmpty(s))
				s = sText;
			else
				s = s + string.Format("\n{0}", sText);
		}

		/// <summary>
		/// Builds a custom format of a point plus one # per digit, e.g. ".###" for 3, so 0.5 prints
		/// as ".5"; zero is returned as "0" up front.
		/// </summary>
		public static string ToStringNoLead(double d, int nNumberDecimalDigits = 3)
		{
			if (d == 0.0)
				return "0";

			StringBuilder format = new StringBuilder(".");
			for (int i = 1; i <= nNumberDecimalDigits; ++i)
				format.Append("#");

			string result = d.ToString(format.ToString());
			if (result.EndsWith("."))
				return result + "0";
			return result;
		}
		public static string ToString(double d, int nNumberDecimalDigits)
		{
			NumberFormatInfo nfi = (new CultureInfo("en-US", false)).NumberFormat;
			nfi.NumberDecimalDigits = nNumberDecimalDigits;
			// Trailing zeros of the decimals are trimmed: 1.5 with 3 digits gives "1.500" and then
			// "1.5". With no decimals there is nothing to trim, so 100 stays "100". Uses en-US
			// grouping, e.g. "1,234.5".
			string result = d.ToString("N", nfi);
			if (nNumberDecimalDigits > 0)
				result = result.TrimEnd(new char[] { '0' });
			if (result.EndsWith("."))
				return result + "0";
			return result;
		}
		public static string ToString(double d)
		{
			return StringUtils.ToString(d, 3);
		}
		#endregion
	}
}
