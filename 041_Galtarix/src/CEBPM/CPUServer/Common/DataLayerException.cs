using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
	/// <summary>
	/// This exception is raised when the error is related with the communication to DataLayer.
	/// </summary>
	[Serializable]
	public class DataLayerException : Exception
	{
		/// <summary>
		/// The generic argument is CPUServerException, not this type, so the logger resolves from
		/// that assembly.
		/// </summary>
		private static readonly Logger Logger = Logger.GetAssemblyLogger <CPUServerException>();

		/// <summary>
		/// Initializes DataLayerException.
		/// </summary>
		public DataLayerException()
		{
			// The warning is written when the object is built, not when it is thrown or caught.
			Logger.LogWarning("Unknown DataLayerException");
		}

		/// <summary>
		/// Initializes DataLayerException with message
		/// </summary>
		/// <param name="message">Message</param>
		public DataLayerException(string message) : base(message)
		{
			Logger.LogWarning("DataLayerException: {0}", message);
		}

		/// <summary>
		/// Initializes DataLayerException with message and inner exception message
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public DataLayerException(string message, Exception innerException)
			:
			base(message, innerException)
		{
			// innerException is dereferenced without a check; passing null throws
			// NullReferenceException from the constructor itself.
			Logger.LogWarning("DataLayerException: {0}. Inner message: {1}", message, innerException.Message);
		}

		/// <summary>
		/// Serialize DataLayerException
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		[NCoverExclude]
		protected DataLayerException(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}
}
