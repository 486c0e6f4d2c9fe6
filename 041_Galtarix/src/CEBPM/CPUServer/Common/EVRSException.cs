using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
	/// <summary>
	/// This exception is raised when the error is related with EVRS .
	/// </summary>
	[Serializable]
	public class EVRSException : Exception
	{
		/// <summary>
		/// Logging uses the CPUServerException assembly logger, so these warnings share that log.
		/// </summary>
		private static readonly Logger Logger = Logger.GetAssemblyLogger<CPUServerException>();

		/// <summary>
		/// Initializes EVRSException.
		/// </summary>
		public EVRSException()
		{
			// The log text spells the name as Evrs, so searches for the class name in its exact
			// case will miss it.
			Logger.LogWarning("Unknown EvrsException");
		}

		/// <summary>
		/// Initializes EVRSException with message
		/// </summary>
		/// <param name="message">Message</param>
		public EVRSException(string message) : base(message)
		{
			Logger.LogWarning("EvrsException: {0}", message);
		}

		/// <summary>
		/// Initializes EVRSException with message and inner exception message
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public EVRSException(string message, Exception innerException)
			:
			base(message, innerException)
		{
			// A null inner exception throws NullReferenceException here instead of producing an
			// EVRSException.
			Logger.LogWarning("EvrsException: {0}. Inner message: {1}", message, innerException.Message);
		}

		/// <summary>
		/// Serialize EVRSException
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		[NCoverExclude]
		protected EVRSException(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}
}
