using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
	/// <summary>
	/// This exception is raised when the activity needs aborting
	/// </summary>
	[Serializable]
	public class AbortActivityException : Exception
	{
		/// <summary>
		/// Logging goes through the logger of the assembly that holds CPUServerException, so
		/// warnings from this type land in the same log as the other server errors.
		/// </summary>
		private static readonly Logger Logger = Logger.GetAssemblyLogger<CPUServerException>();

		/// <summary>
		/// Initializes AbortActivityException.
		/// </summary>
		public AbortActivityException()
		{
			// Every construction writes a warning, even if the exception is never thrown, so
			// creating one just to inspect it still adds a log line.
			Logger.LogWarning("Unknown AbortActivityException");
		}

		/// <summary>
		/// Initializes AbortActivityException with message
		/// </summary>
		/// <param name="message">Message</param>
		public AbortActivityException(string message)
			:
			base(message)
		{
			Logger.LogWarning("AbortActivityException: {0}", message);
		}

		/// <summary>
		/// Initializes AbortActivityException with message and inner exception message
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public AbortActivityException(string message, Exception innerException)
			:
			base(message, innerException)
		{
			// A null inner exception makes this line throw NullReferenceException instead of
			// building the exception, so callers must always pass one.
			Logger.LogWarning("AbortActivityException: {0}. Inner message: {1}", message, innerException.Message);
		}

		/// <summary>
		/// Serialize AbortActivityException
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		[NCoverExclude]
		protected AbortActivityException(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}
}
