/*
 * Answers questions about exception chains: whether an exception, or one it wraps, is of a given
 * type, what the combined messages and stack traces are, and what its HResult is. The type queries
 * first test the exception itself with IsInstanceOfType. For a CachedException they then defer to
 * that object's own checks, and DoesContainA goes on to recurse down InnerException. InnerExChain
 * flattens the chain outer-first, and InnerStackTraceString reverses it so the innermost trace
 * comes first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace SYRELIN.Utilities {
	public class ExceptionUtils {
		#region type queries
		/// <summary>
		/// A CachedException that is not itself exType gets a second chance through its own
		/// IsPrimaryA. Any other non-matching exception, null included, yields false.
		/// </summary>
		public static bool IsPrimarilyA(Type exType, Exception ex) {
			if (exType.IsInstanceOfType(ex)) {
				return true;
			} else if (ex is CachedException) {
				return ((CachedException)ex).IsPrimaryA(exType);
			} else {
				return false;
			}
		}

		public static bool IsOnlyA(Type exType, Exception ex) {
			if (exType.IsInstanceOfType(ex)) {
				return true;
			} else {
				CachedException cachedException = ex as CachedException;
				if (cachedException != null) {
					return cachedException.IsOnlyA(exType);
				} else {
					return false;
				}
			}
		}

		/// <summary>
		/// Search order is the exception itself, then its whole InnerException chain by recursion,
		/// and only then a CachedException's secondary exceptions. Null ends the recursion with
		/// false.
		/// </summary>
		public static bool DoesContainA(Type exType, Exception ex) {
			if (ex == null) {
				return false;
			} else if (IsPrimarilyA(exType, ex)) {
				return true;
			} else if (DoesContainA(exType, ex.InnerException)) {
				return true;
			} else if (ex is CachedException) {
				return ((CachedException)ex).SecondaryExceptionContains(exType);
			} else {
				return false;
			}
		}
		#endregion

		#region message
		/// <summary>
		/// Builds a string containing the messages from all exceptions in the chain.
		/// </summary>
		/// <remarks>
		/// If the top-level exception is a CachedException, then the returned message
		/// is our formatted message.
		/// </remarks>
		public static string FullMessageString(Exception ex) {
			string message;

			CachedException ce = ex as CachedException;
			if (ce != null) {
				message = ce.Message;
			} else {
				StringBuilder sb = new StringBuilder();
				bool isTopLevel = true;
				// CachedException links further down the chain are skipped. Each kept message
				// after the first is prefixed with CRLF and "Inner is:", so A wrapping B gives
				// "A\r\nInner is:B".
				for (Exception e = ex; e != null; e = e.InnerException) {
					bool isCache = e is CachedException;
					if (!isCache) {
						sb.AppendFormat("{0}{1}",
							isTopLevel ? "" : "\r\nInner is:",
							e.Message);
						isTopLevel = false;
					}
				}
				message = sb.ToString();
			}
			return message;
		}
		#endregion

		#region stack
		public static string InnerStackTraceString(Exception ex) {
			return InnerStackTraceString(InnerExChain(ex));
		}

		public static string InnerStackTraceString(Exception[] innerExArray) {
			StringBuilder sb = new StringBuilder();
			int addedStackCount = 0;
			foreach (Exception e in innerExArray) {
				if (e.StackTrace != null
					&& e.StackTrace.Length > 0) {
					// Inserting at index 0 reverses the order. With outer O and inner I, the text
					// is "O" after the first pass and "I\r\nO" after the second, so the innermost
					// trace leads and nothing trails.
					sb.Insert(0, String.Format("{0}{1}", e.StackTrace,
					  (addedStackCount > 0 ? "\r\n" : "")));
					addedStackCount++;
				}
			}
			return sb.ToString();
		}
		#endregion

		#region chain
		public static Exception[] InnerExChain(Exception ex) {
			List<Exception> exList = new List<Exception>();
			for (Exception e = ex; e != null; e = e.InnerException) {
				exList.Add(e);
			}
			return exList.ToArray();
		}
		#endregion

		#region HResult
		private const uint UnknownErrorHResult = 0x80131500;
		public static int ExtractHResult(Exception ex) {
			Debugging.Assert(ex != null);
			// Reflection with NonPublic included also reaches a non-public HResult property. If
			// none is found, the fixed code below is returned, reinterpreted as a negative int by
			// the unchecked cast.
			PropertyInfo propInfo
			  = ex.GetType().GetProperty("HResult",
							  BindingFlags.NonPublic
							  | BindingFlags.Public
							  | BindingFlags.Instance);
			if (propInfo != null) {
				return (int)propInfo.GetValue(ex, null);
			} else {
				return unchecked((int)UnknownErrorHResult);
			}
		}
		#endregion
	}
}
