using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.PdfCreator
{
    /// <summary>
    /// Represents an exception that was thrown while processing a PDF.
    /// </summary>
	[Serializable]
	public class PdfCreatorException : Exception
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of PdfCreatorException.
		/// </summary>
		public PdfCreatorException() : base()
		{}

		/// <summary>
		/// Initializes a new instance of PdfCreatorException.
		/// </summary>
		public PdfCreatorException(String message) : base(message)
		{}

		/// <summary>
		/// Initializes a new instance of PdfCreatorException.
		/// </summary>
		public PdfCreatorException(String message, Exception innerException) : base(message, innerException)
		{}

		/// <summary>
		/// Initializes a new instance of PdfCreatorException.
		/// </summary>
		protected PdfCreatorException(SerializationInfo info, StreamingContext context) : base(info, context)
		{}
		#endregion
	}
}
