using System;
using System.Collections.Generic;
using System.Text;

namespace SYRELIN.Utilities {
	/// <summary>
	/// Gathers the first (primary) exception of an operation and any later (secondary) ones, such
	/// as a failing Dispose during clean-up, so that they can be thrown once together. The primary
	/// exception is the InnerException.
	/// </summary>
	[Serializable]
	public class CachedException : Exception {
		readonly List<Exception> _secondaryExceptions = new List<Exception>();

		CachedException(Exception primaryException)
			: base(primaryException.Message, primaryException) {
		}

		#region gathering
		/// <summary>
		/// Adds ex to the cache, creating the cache with ex as its primary exception when it is
		/// null. A null ex is ignored.
		/// </summary>
		public static void Append(Exception ex, ref CachedException cachedException) {
			if (ex == null) {
				return;
			}
			if (cachedException == null) {
				cachedException = ex as CachedException ?? new CachedException(ex);
			} else if (!ReferenceEquals(ex, cachedException)) {
				cachedException._secondaryExceptions.Add(ex);
			}
		}

		/// <summary>
		/// Disposes obj when it is not null; an exception from Dispose is appended to the cache.
		/// </summary>
		public static void DisposeObject(IDisposable obj, ref CachedException cachedException) {
			if (obj == null) {
				return;
			}
			try {
				obj.Dispose();
			} catch (Exception ex) {
				Append(ex, ref cachedException);
			}
		}

		public static void ThrowIfNotNull(CachedException cachedException) {
			if (cachedException != null) {
				throw cachedException;
			}
		}
		#endregion

		#region type queries
		public bool IsPrimaryA(Type exType) {
			return exType.IsInstanceOfType(InnerException);
		}

		/// <summary>
		/// True when the primary exception and every secondary one are of the type.
		/// </summary>
		public bool IsOnlyA(Type exType) {
			return IsPrimaryA(exType) && _secondaryExceptions.TrueForAll(exType.IsInstanceOfType);
		}

		/// <summary>
		/// True when a secondary exception or its inner chain holds the type.
		/// </summary>
		public bool SecondaryExceptionContains(Type exType) {
			return _secondaryExceptions.Exists(ex => ExceptionUtils.DoesContainA(exType, ex));
		}
		#endregion

		#region text
		public override string Message {
			get {
				StringBuilder sb = new StringBuilder(ExceptionUtils.FullMessageString(InnerException));
				foreach (Exception ex in _secondaryExceptions) {
					sb.AppendFormat("\r\n{0} {1}", FrameworkStrings.CachedExceptionSecondaryErrorTitle,
						ExceptionUtils.FullMessageString(ex));
				}
				return sb.ToString();
			}
		}

		public override string StackTrace {
			get {
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("{0}\r\n{1}", FrameworkStrings.CachedExceptionPrimaryCallStack,
					ExceptionUtils.InnerStackTraceString(InnerException));
				if (_secondaryExceptions.Count > 0) {
					sb.AppendFormat("\r\n{0}", FrameworkStrings.CachedExceptionSecondaryCallStacksTitle);
					foreach (Exception ex in _secondaryExceptions) {
						sb.AppendFormat("\r\n{0}", ExceptionUtils.InnerStackTraceString(ex));
					}
				}
				return sb.ToString();
			}
		}
		#endregion
	}
}
