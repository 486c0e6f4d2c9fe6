/*
 * Carries an import destination's configuration as a data contract: a job type code and process,
 * variable mappings, case-reference expressions, email mappings, processing flags, archive targets
 * for OK, partial and failed imports, and the actions tied to partial and failed outcomes. The
 * constructor gives most nested settings objects a fresh default instance, so callers can set
 * their members without null checks. Plain values, strings and CreateJobProcess keep their type
 * defaults.
 */
namespace DalsaTix.Core.Model.Capture.Import
{
    using DalsaTix.Core.Model.Resources;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract]
    public class ImportDestinationMappings
    {
        /// <summary>
        /// Only creation through this constructor guarantees the nested settings are non-null. A
        /// data contract serializer builds instances without calling constructors, so any nested
        /// object missing from a payload arrives as null.
        /// </summary>
        public ImportDestinationMappings()
        {
            this.Initialize();
        }

        [DataMember]
        public short CreateJobType { get; set; }

        [DataMember]
        public Processes.ProcessIdentity CreateJobProcess { get; set; }

        [DataMember]
        public ImportVariableMappingCollection MappedVariables { get; set; }

        [DataMember]
        public string CaseRefRegularExpression { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSL", Justification = "ok")]
        [DataMember]

        public string CaseRefXSLExpression { get; set; }

        [DataMember]
        public EmailImportDestinationMappings EmailImportDestinationMappings { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "ok")]
        [DataMember]
        public short GaltarixXmlPageTagProcessingLevel { get; set; }

        [DataMember]
        public DocumentPreparationSettings DocumentPreparationSettings { get; set; }

        [DataMember]
        public ErrorHandlingSettings ErrorHandlingSettings { get; set; }

        [DataMember]
        public string ArchivePath { get; set; }

        [DataMember]
        public bool CreateDocumentFromXmlContent { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eml")]
        [DataMember]
        public bool DisableExtractionOfMsgAndEmlInXml { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OK", Justification = "OK")]
        [DataMember]
        public ArchivingSettings ImportOKArchive { get; set; }

        [DataMember]
        public ArchivingSettings ImportPartialArchive { get; set; }

        [DataMember]
        public ArchivingSettings ImportFailedArchive { get; set; }

        [DataMember]
        public ImportActionSettings PartialImportAssociatedAction { get; set; }

        [DataMember]
        public ImportActionSettings FailedImportAssociatedAction { get; set; }

        /// <summary>
        /// CreateJobProcess is not created here and stays null until it is assigned, as do the
        /// string members. Each of the three archive settings gets its own instance, so changing
        /// ImportPartialArchive leaves ImportOKArchive and ImportFailedArchive untouched.
        /// </summary>
        private void Initialize()
        {
            this.DocumentPreparationSettings = new DocumentPreparationSettings();
            this.ErrorHandlingSettings = new ErrorHandlingSettings();
            this.EmailImportDestinationMappings = new EmailImportDestinationMappings();
            this.MappedVariables = new ImportVariableMappingCollection();
            this.ImportOKArchive = new ArchivingSettings();
            this.ImportPartialArchive = new ArchivingSettings();
            this.ImportFailedArchive = new ArchivingSettings();
            this.PartialImportAssociatedAction = new ImportActionSettings();
            this.FailedImportAssociatedAction = new ImportActionSettings();
        }
    }
}
