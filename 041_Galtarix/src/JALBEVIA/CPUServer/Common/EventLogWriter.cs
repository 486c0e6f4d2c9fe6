using System.Diagnostics;
using System.Reflection;

namespace Galtarix.CEBPM.CPUServer.Common
{
	/// <summary>
	/// Writes text to event log
	/// </summary>
	public static class EventLogWriter
	{
		/// <summary>
		/// Write given error text to event log
		/// </summary>
		/// <param name="text">Error text</param>
		public static void ReportError(string text)
		{
			// The full name includes the assembly version, so each version registers its own
			// source.
			string sourceName = Assembly.GetExecutingAssembly().FullName;
			string eventLogName = "Application";

			// Creating a source needs administrative rights and fails without them.
			if (!EventLog.SourceExists(sourceName))
			{
				EventLog.CreateEventSource(sourceName, eventLogName);
			}

			EventLog.WriteEntry(sourceName, text, EventLogEntryType.Error);
		}
	}
}
