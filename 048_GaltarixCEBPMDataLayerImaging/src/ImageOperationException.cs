/*
 * Defines the exception the imaging layer throws, for example when PdfHelper can open a PDF with
 * none of its password candidates.
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// An image cannot be read, changed or written.
    /// </summary>
    [Serializable]
    public class ImageOperationException : Exception
    {
        public ImageOperationException()
        {
        }

        public ImageOperationException(string message) : base(message)
        {
        }

        public ImageOperationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores an instance from serialized data.
        /// </summary>
        protected ImageOperationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
