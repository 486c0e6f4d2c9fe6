using DalsaTix.Core.Model.Enumerations;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The exported zip Info Used for storing all the represntative data of a single zip file exported
    /// </summary>
    [DataContract]
    public class ExportZip
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExportZip()
        {
            // Initialize sets nothing, so FilePath and SourceFileAsBytes start null. The whole zip
            // travels as one byte array in the message, so its full size is held in memory and
            // counts against the binding's message size limits.
            Initialize();
        }


        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        [DataMember]
        public string FilePath { get; set; }


        /// <summary>
        /// Gets or sets the Source File As Bytes/ Source File As A stream of bytes.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
            Justification = "This is stream of bytes and has to be property")]
        [DataMember]
        public byte[] SourceFileAsBytes { get; set; }

        /// <summary>
        /// Initializes instance variables to their default values.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
        /// does not call the default constructor.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Leaves both members at their runtime defaults until the message values are read.
            Initialize();
        }
    }
}
