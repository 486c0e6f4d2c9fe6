namespace DalsaTix.Core.Model.Capture.Import
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// This class represents import action settings.
    /// </summary>
    [DataContract]
    public class ImportActionSettings
    {
        /// <summary>
        /// Initializes a new instance of the ImportActionSettings class.
        /// </summary>
        public ImportActionSettings()
        {
            // DataContractSerializer does not run this constructor, and this class has no
            // OnDeserializing hook, so a deserialized instance holds only what the data carries.
            // Members missing from it stay null or 0.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets type of the job, which should be created.
        /// </summary>
        [DataMember]
        public short CreateJobType { get; set; }

        /// <summary>
        /// Gets or sets process of the job, which should be created.
        /// </summary>
        [DataMember]
        public ProcessIdentity CreateJobProcess { get; set; }

        /// <summary>
        /// Gets or sets a collection describing variables mapping.
        /// </summary>
        [DataMember]
        public ImportVariableMappingCollection MappedVariables { get; set; }

        /// <summary>
        /// Gets or sets regular expression to get case ref from the source file name.
        /// </summary>
        [DataMember]
        public string CaseRefRegularExpression { get; set; }

        /// <summary>
        /// Gets or sets XSL transformation expression to get case ref from the source file name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSL", Justification = "ok")]
        [DataMember]
        public string CaseRefXSLExpression { get; set; }

        /// <summary>
        /// Initializes this instance to the default state.
        /// </summary>
        private void Initialize()
        {
            // Only the mapping collection gets a default. CreateJobProcess and both case ref
            // expressions stay null, and CreateJobType stays 0, until they are set.
            this.MappedVariables = new ImportVariableMappingCollection();
        }
    }
}
