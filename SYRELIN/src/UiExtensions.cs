/*
 * Extension methods run a delegate on the control's owning thread, invoking synchronously from
 * other threads and directly otherwise.
 */
using System;
using System.Windows.Forms;

namespace SYRELIN
{
	
	public static class UiExtensions
	{
		public static void OnUiThread(this Control c, Action action)
		{
			if (c.InvokeRequired)
			{
				c.Invoke(action);
			}
			else
			{
				action();
			}
		}

		public static TReturn OnUiThread<TReturn>(this Control c, Func<TReturn> function)
		{
			return c.InvokeRequired ? (TReturn)c.Invoke(function) : function();
		}
	}
}
