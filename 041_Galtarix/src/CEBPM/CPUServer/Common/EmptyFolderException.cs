using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
	/// <summary>
	/// This exception is raised when a folder is empty.
	/// </summary>
	[Serializable]
	public class EmptyFolderException : Exception
	{
		/// <summary>
		/// This type asks for its own assembly logger, while several sibling exceptions ask through
		/// CPUServerException.
		/// </summary>
		private static readonly Logger Logger = Logger.GetAssemblyLogger<EmptyFolderException>();

		/// <summary>
		/// Initializes EmptyFolderException.
		/// </summary>
		public EmptyFolderException()
		{
			// A warning is logged on each construction, so one failure wrapped several times logs
			// several warnings.
			Logger.LogWarning("Unknown EmptyFolderException");
		}

		/// <summary>
		/// Initializes EmptyFolderException with message
		/// </summary>
		/// <param name="message">Message</param>
		public EmptyFolderException(string message) : base(message)
		{
			Logger.LogWarning("EmptyFolderException: {0}", message);
		}

		/// <summary>
		/// Initializes EmptyFolderException with message and inner exception message
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public EmptyFolderException(string message, Exception innerException)
			:
			base(message, innerException)
		{
			// The inner exception must not be null here, or the constructor fails with
			// NullReferenceException before the exception exists.
			Logger.LogWarning("EmptyFolderException: {0}. Inner message: {1}", message, innerException.Message);
		}

		/// <summary>
		/// Serialize EmptyFolderException
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		[NCoverExclude]
		protected EmptyFolderException(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}
}
