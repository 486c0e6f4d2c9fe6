using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
	/// <summary>
	/// This exception is raised when an error in CPU Server occurs
	/// </summary>
	[Serializable]
	public class CPUServerException : Exception
	{
		/// <summary>
		/// The logger is static, so it is created once per type, on first use.
		/// </summary>
		private static readonly Logger Logger = Logger.GetAssemblyLogger<CPUServerException>();

		/// <summary>
		/// Initializes CPUServerException.
		/// </summary>
		public CPUServerException()
		{
			// Logging happens here and not at throw time, so each construction adds one warning.
			Logger.LogWarning("Unknown CPUServerException");
		}

		/// <summary>
		/// Initializes CPUServerException with message
		/// </summary>
		/// <param name="message">Message</param>
		public CPUServerException(string message) : base(message)
		{
			// The message goes to the log as well as to the base exception, so it should not carry
			// anything unfit for the log.
			Logger.LogWarning("CPUServerException: {0}", message);
		}

		/// <summary>
		/// Initializes CPUServerException with message and inner exception message
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public CPUServerException(string message, Exception innerException)
			:
			base(message, innerException)
		{
			// Passing null for innerException throws NullReferenceException from this line.
			Logger.LogWarning("CPUServerException: {0}. Inner message: {1}", message, innerException.Message);
		}

		/// <summary>
		/// Serialize CPUServerException
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		[NCoverExclude]
		protected CPUServerException(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}
}
