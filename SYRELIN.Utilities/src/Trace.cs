/*
 * Broadcasts notices and exceptions with a timestamp to handlers of the static TraceEvent via
 * EventFiringUtils.SyncAsyncFire. Dump also appends the description, exception and stack trace to
 * a text file resolved against the current directory. Any exception raised while tracing is caught
 * and discarded, so callers are never interrupted.
 */
using System;
using System.IO;

namespace SYRELIN.Utilities
{
	public class Trace
	{
		#region Fields
		public const string TraceFile = "SYRELIN.Exceptions.txt";
		#endregion

		#region Events
		public delegate void TraceEventDelegate(string text, DateTime dt);
		public static event TraceEventDelegate TraceEvent;
		#endregion

		#region Constructors
		#endregion

		#region Methods
		public static void Notice(string sDescription)
		{
			try
			{
				EventFiringUtils.SyncAsyncFire(TraceEvent, sDescription != null ? sDescription : "", DateTime.Now);
			}
			catch
			{
			}
		}

		public static void Dump(string sDescription, Exception ex)
		{
			try
			{
				EventFiringUtils.SyncAsyncFire(TraceEvent, string.Format("{0}. {1}", sDescription, ex), DateTime.Now);
				// A const string literal is interned, so every Dump in the process locks the same
				// object and their appends do not interleave.
				lock (Trace.TraceFile)
				{
					using (StreamWriter sw = File.AppendText(Trace.TraceFile))
					{
						sw.WriteLine("[{0}]: {1}", DateTime.Now.ToString("G"), sDescription);
						sw.WriteLine("{0}", ex);
						sw.WriteLine("{0}{1}{2}", ex.StackTrace, Environment.NewLine, Environment.NewLine);
					}
				}
			}
			catch
			{
			}
		}
		#endregion
	}
}
