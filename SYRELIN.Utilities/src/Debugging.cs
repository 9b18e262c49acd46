#define DEBUG
using System;
using System.Runtime.Remoting;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Threading;

namespace SYRELIN.Utilities {
	/// <summary>
	///		Useful debugging methods.
	/// </summary>
	public static class Debugging {
		/// <summary>
		/// Use this property to change the log file that is used in the Debugging.Assert() calls.
		/// </summary>
		public static string AssertLogFileName {
			// Null or empty values are ignored, so the previous name (initially "AssertLog.txt",
			// relative to the current directory) stays in use.
			set {
				if (value != null && value.Length > 0) {
					_assertLogFileName = value;
				}
			}
		}

		/// <summary>
		/// If set to 'true', this will cause Debugging.Assert() calls to throw an exception if 
		/// their conditions do not pass.
		/// </summary>
		public static bool ThrowExceptionOnAssert {
			// When true, failed checks throw ProgrammingErrorException instead of raising
			// Debug.Assert. ChokeDownException is the exception: it never throws.
			set {
				_throwExceptionOnAssert = value;
			}
		}

		/// <summary>
		/// Log a message to the assert log and Assert() with its condition test.
		/// </summary>
		public static void Assert(bool condition) {
			Debugging.LogAssert(condition);
			if(_throwExceptionOnAssert && !condition) {
				throw new ProgrammingErrorException();
			}
		}

		/// <summary>
		/// Log a message to the log file and Assert() with its condition test.
		/// </summary>
		public static void Assert(bool condition, string message) {
			Debugging.LogAssert(condition, message);
			if(_throwExceptionOnAssert && !condition) {
				throw new ProgrammingErrorException(message);
			}
		}

		/// <summary>
		/// Log a message to the log file but do not Assert() with its condition test.
		/// </summary>
		public static void LogAssert(bool condition, string message) {
			if(!condition) {
				LogStackTrace(message);
			}
			if(!condition) {
				if(_throwExceptionOnAssert) {
					throw new ProgrammingErrorException(message);
				} else {
					// This file defines DEBUG at its top, so Debug.Assert stays compiled in here
					// even in release builds. Failed checks always reach the log first, then
					// either throw or raise the Debug.Assert, never both.
					Debug.Assert(condition, FrameworkStrings.ProgrammingError_s(message));
				}
			}
		}

		/// <summary>
		/// Log a message to the log file but do not Assert() with its condition test.
		/// </summary>
		public static void LogAssert(bool condition) {
			if(!condition) {
				LogStackTrace("");
			}
			if(!condition) {
				if(_throwExceptionOnAssert) {
					throw new ProgrammingErrorException();
				} else {
					// An empty message was already replaced by a generic heading in LogStackTrace,
					// so the log entry still has a title.
					Debug.Assert(condition, FrameworkStrings.ProgrammingError);
				}
			}
		}

		/// <summary>
		/// Write out a programming debugging message that one should never expect to see.
		/// This package will also assert.
		/// </summary>
		public static void ChokeDownException(Exception uncaughtException) {
			// Thread aborts are passed over without logging or asserting. Any other exception is
			// logged and asserted, but this method itself never throws, even when
			// ThrowExceptionOnAssert is true.
			if(!ExceptionUtils.DoesContainA(typeof(ThreadAbortException), uncaughtException)) {
				string msg = FrameworkStrings.UncaughtException_s(uncaughtException.ToString());
				LogStackTrace(msg);
				if(!_throwExceptionOnAssert) {
					Debug.Assert(false, FrameworkStrings.ProgrammingError_s(msg));
				}
			}
		}

		/// <summary>
		/// It is a programming error to write a case that should never be seen but has been called.
		/// This package will also assert.
		/// </summary>
		public static void InvalidCase(object switchArg) {
			// Reaching this always counts as a failed check. The switch value is included in the
			// message.
			Assert(false, FrameworkStrings.SwitchCaseError_s(switchArg));
		}

		/// <summary>
		/// Asserts when the two ints are not equal to each other
		/// </summary>
		public static void AssertEq(int val, int expectedVal) {
			// Uses non-epsilon comparison, since val is integer.
			if(val != expectedVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValuesMustBeEqual_nn(val, expectedVal));
			}
		}

		/// <summary>
		/// Asserts when the two longs are not equal to each other
		/// </summary>
		public static void AssertEq(long val, long expectedVal) {
			// Uses non-epsilon comparison, since val is integer.
			if(val != expectedVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValuesMustBeEqual_nn(val, expectedVal));
			}
		}

		/// <summary>
		/// Asserts when the two shorts are not equal to each other
		/// </summary>
		public static void AssertEq(short val, short expectedVal) {
			// Uses non-epsilon comparison, since val is integer.
			if(val != expectedVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValuesMustBeEqual_nn(val, expectedVal));
			}
		}

		/// <summary>
		/// Asserts when the two enums are not equal to each other
		/// </summary>
		public static void AssertEq(Enum val, Enum expectedVal) {
			// With differing enum types this asserts first. If execution continues, Enum.CompareTo
			// then throws ArgumentException for the mismatched types.
			if(val.GetType() != expectedVal.GetType()) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_EnumTypesMustMatch_ss(val.GetType().Name, expectedVal.GetType().Name));
			}
			if(val.CompareTo(expectedVal) != 0) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_EnumValsMustMatch_ee(val, expectedVal));
			}
		}

		/// <summary>
		/// Asserts when the two ints are equal to each other.
		/// </summary>
		public static void AssertNeq(int val, int excludedVal) {
			// Uses non-epsilon comparison, since val is integer.
			if(val == excludedVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueMustNotEqual_n(excludedVal));
			}
		}

		/// <summary>
		/// Asserts when the two longs are equal to each other.
		/// </summary>
		public static void AssertNeq(long val, long excludedVal) {
			// Uses non-epsilon comparison, since val is integer.
			if(val == excludedVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueMustNotEqual_n(excludedVal));
			}
		}

		/// <summary>
		/// Asserts when the two shorts are equal to each other.
		/// </summary>
		public static void AssertNeq(short val, short excludedVal) {
			// Uses non-epsilon comparison, since val is integer.
			if(val == excludedVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueMustNotEqual_n(excludedVal));
			}
		}

		/// <summary>
		/// Asserts when the two enums are equal to each other.
		/// </summary>
		public static void AssertNeq(Enum val, Enum excludedVal) {
			// This is the same type check as in AssertEq. A mismatch that does not throw here
			// reaches CompareTo, which throws ArgumentException.
			if(val.GetType() != excludedVal.GetType()) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_EnumTypesMustMatch_ss(val.GetType().Name, excludedVal.GetType().Name));
			}
			if(val.CompareTo(excludedVal) == 0) {
				Assert(false, FrameworkStrings.ProgrammingError_InvalidEnum_e(excludedVal));
			}
		}

		/// <summary>
		/// Asserts when the two doubles are not effectively equal to each other.
		/// </summary>
		public static void AssertEq(double val, double expectedVal, double epsilon) {
			if(!Math.EffectivelyEquals(val, expectedVal, epsilon)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValuesMustBeEqual_fff(val, expectedVal, epsilon));
			}
		}

		/// <summary>
		/// Asserts when the two doubles are not effectively equal to each other (uses default epsilon).
		/// </summary>
		public static void AssertEq(double val, double expectedVal) {
			// The default tolerance for doubles is 1e-8. The float overloads use 1e-6.
			Debugging.AssertEq(val, expectedVal, Math.DefaultEpsilon);
		}

		/// <summary>
		/// Asserts when the two floats are not effectively equal to each other.
		/// </summary>
		public static void AssertEq(float val, float expectedVal, float epsilon) {
			if(!Math.EffectivelyEquals(val, expectedVal, epsilon)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValuesMustBeEqual_fff(val, expectedVal, epsilon));
			}
		}

		/// <summary>
		/// Asserts when the two floats are not effectively equal to each other (uses default epsilon).
		/// </summary>
		public static void AssertEq(float val, float expectedVal) {
			Debugging.AssertEq(val, expectedVal, Math.DefaultFloatEpsilon);
		}

		/// <summary>
		/// Asserts when the two doubles are effectively equal to each other.
		/// </summary>
		public static void AssertNeq(double val, double excludedVal, double epsilon) {
			if(Math.EffectivelyEquals(val, excludedVal, epsilon)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValuesMustNotBeEqual_fff(val, excludedVal, epsilon));
			}
		}

		/// <summary>
		/// Asserts when the two doubles are effectively equal to each other (uses default epsilon).
		/// </summary>
		public static void AssertNeq(double val, double excludedVal) {
			Debugging.AssertNeq(val, excludedVal, Math.DefaultEpsilon);
		}

		/// <summary>
		/// Asserts when the two floats are effectively equal to each other.
		/// </summary>
		public static void AssertNeq(float val, float excludedVal, float epsilon) {
			if(Math.EffectivelyEquals(val, excludedVal, epsilon)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValuesMustNotBeEqual_fff(val, excludedVal, epsilon));
			}
		}

		/// <summary>
		/// Asserts when the two floats are effectively equal to each other (uses default epsilon).
		/// </summary>
		public static void AssertNeq(float val, float excludedVal) {
			Debugging.AssertNeq(val, excludedVal, Math.DefaultFloatEpsilon);
		}

		/// <summary>
		/// Assert that the pointer is not null. 
		/// </summary>
		public static void AssertNotNull(object oRef, Type type) {
			if(oRef == null) {
				// The type is used only to name the missing value in the message.
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueMustNotBeNull_s(type.ToString()));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than max.
		/// </summary>
		public static void AssertLt(int val, int maxVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val >= maxVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than max.
		/// </summary>
		public static void AssertLt(long val, long maxVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val >= maxVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than max.
		/// </summary>
		public static void AssertLt(short val, short maxVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val >= maxVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than or equal to max.
		/// </summary>
		public static void AssertLte(int val, int maxVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val > maxVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanOrEqualMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than or equal to max.
		/// </summary>
		public static void AssertLte(long val, long maxVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val > maxVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanOrEqualMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than or equal to max.
		/// </summary>
		public static void AssertLte(short val, short maxVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val > maxVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanOrEqualMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than max.
		/// </summary>
		public static void AssertLt(double val, double maxVal, double epsilon) {
			// This is a strict test with a margin. It passes only when val lies more than epsilon
			// below max. For example, with val 1.0, max 1.0 + 5e-9 and the default 1e-8, it fails.
			// A NaN on either side also fails, because the comparison is false.
			if(!((maxVal - val) > epsilon)) {

				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than max (uses default epsilon).
		/// </summary>
		public static void AssertLt(double val, double maxVal) {
			Debugging.AssertLt(val, maxVal, Math.DefaultEpsilon);
		}

		/// <summary>
		/// Asserts when the val is not less than max.
		/// </summary>
		public static void AssertLt(float val, float maxVal, float epsilon) {
			// This uses the same margin rule as the double overload: max - val must exceed
			// epsilon, and a NaN fails.
			if(!((maxVal - val) > epsilon)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanMax_nn(val, maxVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not less than max (uses default epsilon).
		/// </summary>
		public static void AssertLt(float val, float maxVal) {
			Debugging.AssertLt(val, maxVal, Math.DefaultFloatEpsilon);
		}

		/// <summary>
		/// Asserts when the val is not less than or equal to max.
		/// </summary>
		public static void AssertLte(double val, double maxVal, double epsilon) {
			// This is tolerant. val may exceed max by up to epsilon. For example, with max 1.0 and
			// epsilon 1e-8, val 1.000000005 passes. A NaN passes, because the comparison is false.
			if((val - maxVal) > epsilon) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanOrEqualMax_nn(val, maxVal));
			}
		}
		/// <summary>
		/// Asserts when the val is not less than or equal to max (uses default epsilon).
		/// </summary>
		public static void AssertLte(double val, double maxVal) {
			Debugging.AssertLte(val, maxVal, Math.DefaultEpsilon);
		}

		/// <summary>
		/// Asserts when the val is not less than or equal to max.
		/// </summary>
		public static void AssertLte(float val, float maxVal, float epsilon) {
			// This uses the same tolerance as the double overload: it passes up to max + epsilon,
			// and a NaN passes.
			if((val - maxVal) > epsilon) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotLessThanOrEqualMax_nn(val, maxVal));
			}
		}
		/// <summary>
		/// Asserts when the val is not less than or equal to max (uses default epsilon).
		/// </summary>
		public static void AssertLte(float val, float maxVal) {
			Debugging.AssertLte(val, maxVal, Math.DefaultFloatEpsilon);
		}

		/// <summary>
		/// Asserts when the val is not greater than min.
		/// </summary>
		public static void AssertGt(int val, int minVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val <= minVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than min.
		/// </summary>
		public static void AssertGt(long val, long minVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val <= minVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than min.
		/// </summary>
		public static void AssertGt(short val, short minVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val <= minVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than or equal to min.
		/// </summary>
		public static void AssertGte(int val, int minVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val < minVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanOrEqualMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than or equal to min.
		/// </summary>
		public static void AssertGte(long val, long minVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val < minVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanOrEqualMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than or equal to min.
		/// </summary>
		public static void AssertGte(short val, short minVal) {
			// Note: Because this is an integer, epsilon comparison is unnecessary.
			if(val < minVal) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanOrEqualMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than min.
		/// </summary>
		public static void AssertGt(double val, double minVal, double epsilon) {
			// This is strict with a margin. val must exceed min by more than epsilon. Equal
			// values, or a NaN, fail.
			if(!((val - minVal) > epsilon)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than min (uses default epsilon).
		/// </summary>
		public static void AssertGt(double val, double minVal) {
			Debugging.AssertGt(val, minVal, Math.DefaultEpsilon);
		}

		/// <summary>
		/// Asserts when the val is not greater than min.
		/// </summary>
		public static void AssertGt(float val, float minVal, float epsilon) {
			// This uses the same margin rule as the double overload.
			if(!((val - minVal) > epsilon)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than min (uses default epsilon).
		/// </summary>
		public static void AssertGt(float val, float minVal) {
			Debugging.AssertGt(val, minVal, Math.DefaultFloatEpsilon);
		}

		/// <summary>
		/// Asserts when the val is not greater than or equal to min.
		/// </summary>
		public static void AssertGte(double val, double minVal, double epsilon) {
			// This is tolerant. val may sit up to epsilon below min. For example, with min 0 and
			// epsilon 1e-6, val -5e-7 passes. A NaN passes.
			if((minVal - val) > epsilon) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanOrEqualMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than or equal to min (uses default epsilon).
		/// </summary>
		public static void AssertGte(double val, double minVal) {
			Debugging.AssertGte(val, minVal, Math.DefaultEpsilon);
		}

		/// <summary>
		/// Asserts when the val is not greater than or equal to min.
		/// </summary>
		public static void AssertGte(float val, float minVal, float epsilon) {
			// This uses the same tolerance as the double overload.
			if((minVal - val) > epsilon) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotGreaterThanOrEqualMin_nn(val, minVal));
			}
		}

		/// <summary>
		/// Asserts when the val is not greater than or equal to min (uses default epsilon).
		/// </summary>
		public static void AssertGte(float val, float minVal) {
			Debugging.AssertGte(val, minVal, Math.DefaultFloatEpsilon);
		}

		/// <summary>
		/// Asserts when the lower is not less than or equal to val, and val is not less than or 
		/// or equal to upper.
		/// </summary>
		public static void AssertWithinRange(double lower, double val, double upper) {
			// Both bounds are inclusive and no epsilon is applied. A NaN val passes, because both
			// comparisons are false.
			if(val < lower || val > upper) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueOutsideRange_nnn(val, lower, upper));
			}
		}

		/// <summary>
		/// Asserts when the lower is not less than or equal to val, and val is not less than or 
		/// or equal to upper.
		/// </summary>
		public static void AssertWithinRange(float lower, float val, float upper) {
			// Both bounds are inclusive, there is no epsilon, and a NaN passes.
			if(val < lower || val > upper) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueOutsideRange_nnn(val, lower, upper));
			}
		}

		/// <summary>
		/// Asserts when the lower is not less than or equal to val, and val is not less than or 
		/// or equal to upper.
		/// </summary>
		public static void AssertWithinRange(int lower, int val, int upper) {
			if(val < lower || val > upper) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueOutsideRange_nnn(val, lower, upper));
			}
		}

		/// <summary>
		/// Asserts when val is not one of the allowed values.
		/// </summary>
		public static void AssertOneOf(int val, params int[] allowedArray) {
			if(!ContainerUtils.Contains(allowedArray, val)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotOneOf_ns(val, ContainerUtils.ToCsvString(allowedArray)));
			}
		}

		/// <summary>
		/// Asserts when val is not one of the allowed values.
		/// </summary>
		public static void AssertOneOf(short val, params short[] allowedArray) {
			if(!ContainerUtils.Contains(allowedArray, val)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotOneOf_ns(val, ContainerUtils.ToCsvString(allowedArray)));
			}
		}

		/// <summary>
		/// Asserts when val is not one of the allowed values.
		/// </summary>
		public static void AssertOneOf(long val, params long[] allowedArray) {
			if(!ContainerUtils.Contains(allowedArray, val)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotOneOf_ns(val, ContainerUtils.ToCsvString(allowedArray)));
			}
		}

		/// <summary>
		/// Asserts when val is not one of the allowed values.
		/// </summary>
		public static void AssertOneOf(Enum val, params Enum[] allowedArray) {
			// Every allowed value must share val's enum type. Each mismatch asserts separately
			// before the membership test runs.
			foreach(Enum allowedVal in allowedArray) {
				if(val.GetType() != allowedVal.GetType()) {
					Debugging.Assert(false, FrameworkStrings.ProgrammingError_EnumTypesMustMatch_ss(allowedVal.GetType().Name, val.GetType().Name));
				}
			}
			if(!ContainerUtils.Contains(allowedArray, val)) {
				Debugging.Assert(false, FrameworkStrings.ProgrammingError_ValueNotOneOf_ns(val, ContainerUtils.ToCsvString(allowedArray)));
			}
		}

		/// <summary>
		/// Get the current process name 
		/// </summary>
		public static string CurrentProcessName {
			get {
				// A non-empty remoting application name takes priority over the executable's
				// module name.
				if(RemotingConfiguration.ApplicationName != null && RemotingConfiguration.ApplicationName.Length > 0) {
					return RemotingConfiguration.ApplicationName;
				}

				Process currentProcess = Process.GetCurrentProcess();
				return currentProcess.MainModule.ModuleName;
			}
		}

		/// <summary>
		/// Gets the machine on which the process is running on.
		/// </summary>
		public static string CurrentProcessAndMachine {
			get {
				// Yields text of the form "processname@machinename".
				return string.Format("{0}@{1}", CurrentProcessName, MachineName);
			}
		}

		/// <summary>
		/// Returns a string describing the machine name, or an error if it was not available.
		/// </summary>
		public static string MachineName {
			get {
				// This default is returned when reading Environment.MachineName throws. The
				// exception is logged and asserted rather than propagated.
				string machineName = "Unavailable";
				try {
					machineName = Environment.MachineName;
				} catch(Exception errExc) {
					ChokeDownException(errExc);
				}
				return machineName;
			}
		}


		/// <summary>
		/// Log a message to a text log file with a date and timestamp, including the process name.
		/// </summary>
		public static void LocalLog(string filename, string formatMsg, params object[] objs) {
			try {
				string message = string.Format(formatMsg, objs);

				string debugMsg;
				DateTime now = DateTime.Now;
				// The fraction shown is hundredths of a second. For example, 987 ms is written as
				// "98".
				debugMsg = String.Format("{0}\t{1:D2}:{2:D2}:{3:D2}.{4:D2}\t{5}\t{6}",
					now.ToShortDateString(), now.Hour, now.Minute, now.Second, now.Millisecond / 10,
					CurrentProcessName,
					message);

				// The lock serializes writers within this process only. It covers every file name
				// passed in, not just the assert log.
				lock(_assertLogFileLock) {
					// Passing true opens the file in append mode and creates it when absent.
					// Disposing the writer after each line leaves no handle open between calls.
					using(StreamWriter softErrLog = new StreamWriter(filename, true)) {
						softErrLog.WriteLine(debugMsg);
					}
				}
			} catch(Exception errExc) {
				System.Console.WriteLine("Could not do a local log to file {0}. Ex msg {1}", filename, errExc.Message);
			}
		}

		static void LogStackTrace(string message) {
			// Passing true asks for file and line numbers, which appear only when symbol files are
			// present.
			StackTrace st = new StackTrace(true);
			string cmdLine = "n/a";
			string threadName = "n/a";
			// Failures while gathering the command line or thread name are swallowed so that
			// logging an assert can never throw. The "n/a" defaults remain in that case.
			try {
				string[] args = Environment.GetCommandLineArgs();
				cmdLine = ContainerUtils.ToDelimitedString(args, " ");
			} catch {
			}
			try {
				threadName = Thread.CurrentThread.Name;
			} catch {
			}
			// The format puts a newline before the header and between each part. An unnamed thread
			// has a null Name, which formats as empty text rather than "n/a". An empty message is
			// replaced by "Programming error at:".
			Debugging.LocalLog(_assertLogFileName, "{0}>>> Command Line: {1},    Managed Thread: {2}{0}{3}:{0}{4}", Environment.NewLine, cmdLine, threadName, (message.Length > 0) ? message : "Programming error at:", st.ToString());
		}

		static string _assertLogFileName = "AssertLog.txt";
		static object _assertLogFileLock = new object();
		static bool _throwExceptionOnAssert = false;

	}

	/// <summary>
	/// This class provides some useful methods for serializing and deserializing objects that want to
	/// save themselves out in XML as base64 encoded binary data.
	/// </summary>
	[CannotPersist]
	public sealed class EnhancedBinarySerializer {
		/// <summary>
		/// Write directly out to the specified path using the specified interface.
		/// </summary>
		public static void Write(string path, IBinarySerializableData iBinarySerializableObject) {
			// FileMode.Create truncates an existing file. The directory is created first if
			// needed.
			Debugging.Assert(!String.IsNullOrEmpty(path));

			CachedException cachedExc = null;
			FileStream fileStrm = null;
			try {
				FileUtils.EnsureFileDirectoryExists(path);
				fileStrm = new FileStream(path, FileMode.Create);
				Write(fileStrm, iBinarySerializableObject);
			} catch(Exception osExc) {
				// The failure is wrapped so the message carries the path. The stream is still
				// disposed below, any disposal error is added to the same cached exception, and
				// everything is thrown once at the end.
				CachedException.Append(new ApplicationException(String.Format("Unable to write binary data into file: '{0}'", path), osExc), ref cachedExc);
			}
			CachedException.DisposeObject(fileStrm, ref cachedExc);
			CachedException.ThrowIfNotNull(cachedExc);
		}
		/// <summary>
		/// Write out a base64 encoded representation of binary data to an XML element.
		/// </summary>
		public static void WriteBase64Data(XmlTextWriter writer, IBinarySerializableData iBinarySerializableObject) {
			MemoryStream memStrm = null;
			CachedException cachedExc = null;
			try {
				memStrm = new MemoryStream();
				Write(memStrm, iBinarySerializableObject);
				memStrm.Flush();
				// GetBuffer returns the whole backing array, which can be longer than the data, so
				// only Length bytes are written. The checked cast throws OverflowException rather
				// than truncating a length above int.MaxValue.
				writer.WriteBase64(memStrm.GetBuffer(), 0, checked((int)memStrm.Length));
			} catch(Exception osExc) {
				CachedException.Append(osExc, ref cachedExc);
			}
			CachedException.DisposeObject(memStrm, ref cachedExc);
			CachedException.ThrowIfNotNull(cachedExc);
		}
		/// <summary>
		/// Write into the specified Stream.
		/// </summary>
		static void Write(Stream outputStrm, IBinarySerializableData iBinarySerializableObject) {
			Debugging.Assert(outputStrm != null);
			Debugging.Assert(iBinarySerializableObject != null);

			// The BinaryWriter is neither flushed nor disposed here, so the stream remains owned
			// and closed by the caller.
			BinaryWriter binWriter = new BinaryWriter(outputStrm);
			iBinarySerializableObject.SaveOn(binWriter);
		}

		/// <summary>
		/// Read directly in from a file at the specified path and restore via the IBinarySerializableData interface provided.
		/// </summary>
		public static void Read(string path, IBinarySerializableData iBinarySerializableObject) {
			Debugging.Assert(!String.IsNullOrEmpty(path));

			CachedException cachedExc = null;
			FileStream fileStrm = null;
			try {
				// This opens the file read-only and throws if it does not exist. The failure is
				// reported below with the path.
				fileStrm = new FileStream(path, FileMode.Open, FileAccess.Read);
				Read(fileStrm, iBinarySerializableObject);
			} catch(Exception osExc) {
				CachedException.Append(new ApplicationException(String.Format("Unable to restore from binary data in file: '{0}'", path), osExc), ref cachedExc);
			}
			// Disposal runs whether or not the read succeeded. Its errors are merged with any
			// earlier one before a single throw.
			CachedException.DisposeObject(fileStrm, ref cachedExc);
			CachedException.ThrowIfNotNull(cachedExc);
		}
		/// <summary>
		/// Assuming the reader is looking at a base64 element, read in the binary data & then restore via the IBinarySerializableData interface provided.
		/// </summary>
		public static void ReadFromBase64Element(XmlTextReader reader, IBinarySerializableData iBinarySerializableObject) {
			// The reader must be positioned on the base64 element. Its name marks where the
			// encoded content ends.
			string base64ElemName = reader.Name;
			int bufLen = 4096;
			byte[] dataBuffer = new byte[bufLen];
			CachedException cachedExc = null;
			MemoryStream memStrm = null;
			try {
				memStrm = new MemoryStream();
				do {
					// ReadBase64 returns at most one buffer of 4096 bytes per call. Once the
					// content is exhausted it moves the reader past the element, which changes
					// Name and ends the loop.
					int bytesRead = reader.ReadBase64(dataBuffer, 0, dataBuffer.Length);
					memStrm.Write(dataBuffer, 0, bytesRead);
				} while(reader.Name == base64ElemName);
				// Writing left the position at the end, so the stream is rewound before restoring.
				memStrm.Position = 0;
				Read(memStrm, iBinarySerializableObject);
			} catch(Exception osExc) {
				CachedException.Append(osExc, ref cachedExc);
			}
			CachedException.DisposeObject(memStrm, ref cachedExc);
			CachedException.ThrowIfNotNull(cachedExc);
		}
		/// <summary>
		/// Read from the specified Stream into the IBinarySerializableData object provided.
		/// </summary>
		static void Read(Stream inputStrm, IBinarySerializableData iBinarySerializableObject) {
			Debugging.Assert(iBinarySerializableObject != null);

			// The BinaryReader is not disposed, so the stream stays open for the caller's own
			// disposal.
			BinaryReader binReader = new BinaryReader(inputStrm);
			iBinarySerializableObject.RestoreFrom(binReader);
		}
	}
}
