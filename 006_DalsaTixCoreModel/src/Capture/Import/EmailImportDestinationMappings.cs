/*
 * Holds the options for how an imported email is mapped into content: message-file inclusion
 * flags, a content selector, and the rules for skipping or allowing attachment files. The
 * constructor creates empty skip and allow collections, so callers can add to them without a null
 * check.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    public class EmailImportDestinationMappings
    {
        public EmailImportDestinationMappings()
        {
            SkipImportingFiles = new SkipFileInfoCollection();
            AllowImportFiles = new StringCollection();
        }

        [DataMember]
        public short BodyMessageHeader { get; set; }


        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Property name with EML is fine")]
        public bool IncludeMessageAsEMLFile { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Property name with MSG is fine")]
        public bool IncludeMessageAsMSGFile { get; set; }

        /// <summary>
        /// Unlike the members above, the remaining properties carry no DataMember attribute.
        /// </summary>
        public short ImportContent { get; set; }

        public string SkipImportExtensions { get; set; }

        public long SkipImportForSizeLessThanBytes { get; set; }

        public SkipFileInfoCollection SkipImportingFiles { get; set; }

        public StringCollection AllowImportFiles { get; set; }
    }
}
