/*
 * Defines a serializable exception whose public constructors each write a log entry when an
 * instance is created.
 */
namespace Galtarix.CEBPM.CPUServer.Common.Exceptions
{
	using System;
	using System.Runtime.Serialization;

	using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

	[Serializable]
	public class CpuServerException : Exception
	{
		/// <summary>
		/// One logger shared by all instances, created once when the type is first used.
		/// </summary>
		private static readonly Logger Logger = Logger.GetTransServerLogger();

		public CpuServerException()
		{
			// Logs at warning level, unlike the info level used when a message is given.
			Logger.LogWarning("Unknown CPUServerException");
		}

		public CpuServerException(string message)
			: base(message)
		{
			Logger.LogInfo("CPUServerException: {0}", message);
		}

		public CpuServerException(string message, Exception innerException)
			: base(message, innerException)
		{
			Logger.LogInfo("CPUServerException: {0}. Inner message: {1}", message, innerException.Message);
		}

		/// <summary>
		/// Deserialization constructor; it writes no log entry.
		/// </summary>
		[NCoverExclude]
		protected CpuServerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
