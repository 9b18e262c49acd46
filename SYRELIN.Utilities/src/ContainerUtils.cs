using System;
using System.Collections;
using System.Text;

namespace SYRELIN.Utilities {
	public static class ContainerUtils {
		/// <summary>
		/// True when any element of the array equals val.
		/// </summary>
		public static bool Contains<T>(T[] array, T val) {
			return Array.IndexOf(array, val) >= 0;
		}

		/// <summary>
		/// The elements joined by ", ".
		/// </summary>
		public static string ToCsvString(IEnumerable items) {
			return ToDelimitedString(items, ", ");
		}

		/// <summary>
		/// The elements' texts joined by the delimiter; a null element is written as an empty text.
		/// </summary>
		public static string ToDelimitedString(IEnumerable items, string delimiter) {
			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach (object item in items) {
				if (!first) {
					sb.Append(delimiter);
				}
				sb.Append(item);
				first = false;
			}
			return sb.ToString();
		}
	}
}
