using System;
using System.IO;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Encapsulates binary data as a Stream
    /// </summary>
    public class StreamData
    {
        /// <summary>
        /// Tells whether pages made from this data count against the image page volume; true unless
        /// changed.
        /// </summary>
        public Boolean DecrementImageVolumeForPages { get; set; }

        public Stream Stream { get; set; }
   
        public StreamData()
        {
            DecrementImageVolumeForPages = true; // most likely case
        }
    }

    /// <summary>
    /// Encapsulates binary data read from a file
    /// </summary>
    public class FileStreamData : StreamData
    {
        private readonly String _filePath;

        /// <summary>
        /// Hides the base property; the file is opened on first read and the same stream is
        /// returned afterwards.
        /// </summary>
        public new Stream Stream
        {
            // A read through a StreamData reference sees only the base value, which stays null
            // until this getter has run.
            get { return base.Stream ?? (base.Stream = File.OpenRead(_filePath)); }
            // ReSharper disable ValueParameterNotUsed
            private set { throw new FieldAccessException("Cannot set this property."); }
            // ReSharper restore ValueParameterNotUsed
        }

        public FileStreamData(string filePath)
        {
            _filePath = filePath;
        }
    }
}
