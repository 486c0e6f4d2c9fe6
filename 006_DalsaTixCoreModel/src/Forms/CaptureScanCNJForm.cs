namespace DalsaTix.Core.Model.Forms
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Capture;
    using Enumerations;

    /// <summary>
    /// The scan form that creates a new job from captured documents, for a document type and a
    /// folder type.
    /// </summary>
    [DataContract(Namespace = DataContractNamespace.CaptureModels.Value)]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "Having upper case is more readable in this case.")]
    public class CaptureScanCNJForm : CaptureForm
    {
        public CaptureScanCNJForm() : base(FormType.CaptureScanCNJForm)
        {
        }

        [DataMember]
        public DocumentTypeIdentity DocTypeIdentity { get; set; }

        [DataMember]
        public FolderTypeIdentity FolderTypeIdentity { get; set; }

        [DataMember]
        public TableRowAutoHeightType OverrideTableRowsAutoHeight { get; set; }

        /// <summary>
        /// The scripts of the folder and document type forms the forms server deploys for the
        /// form, and the folder they are deployed to.
        /// </summary>
        public string FolderJSName { get; set; }

        public string DocumentJSName { get; set; }

        public string DeployedFormsLocation { get; set; }
    }
}
