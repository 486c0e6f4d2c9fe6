/*
 * Holds archiving options as a plain settings object: a target folder, a subfolder and file name
 * prefix, and three switches for which output formats to write. The constructor starts every
 * string empty and every switch off, so a new instance asks for no archive format until a caller
 * turns one on. Each property is marked as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    public class ArchivingSettings
    {
        public ArchivingSettings()
        {
            ArchiveFolder = String.Empty;
            SubFolderAndFilePrefix = String.Empty;
            FormatAsFile = false;
            FormatAsEML = false;
            FormatAsXML = false;
        }
        [DataMember]
        public bool FormatAsFile { get; set; }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Property name with EML is fine")]
        [DataMember]
        public bool FormatAsEML { get; set; }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Property name with XML is fine")]
        [DataMember]
        public bool FormatAsXML { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubFolder", Justification = "OK")]
        [DataMember]
        public String SubFolderAndFilePrefix { get; set; }
        [DataMember]
        public String ArchiveFolder { get; set; }
    }
}
