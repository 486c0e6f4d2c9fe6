using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary
{
    /// <summary>
    /// The error of the pdf library: a document that cannot be opened, drawn or read.
    /// </summary>
    [Serializable]
    public class PdfLibraryException : Exception
    {
        public PdfLibraryException()
        {
        }

        public PdfLibraryException(string message) : base(message)
        {
        }

        public PdfLibraryException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected PdfLibraryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
