namespace DalsaTix.Core.Model.Forms
{
    using Enumerations;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides a MFP Scan Take Activity (Scan Activity) form object.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
    [DataContract(Namespace = DataContractNamespace.MFPModels.Value)]
    public class MFPScanTakeActivityForm : MFPForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanTakeActivityForm"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "the call is to ovverriden method, not virtual method")]
        public MFPScanTakeActivityForm()
        {
            // Fixes the form type for instances built in code. Deserialized instances get it from
            // OnDeserializing instead.
            this.Initialize();
        }

        /// <summary>
        /// Initializes this common forms scan activity object
        /// </summary>
        private void Initialize()
        {
            // Set before members are read during deserialization, so a form type in the stream is
            // applied after this one.
            this.FormType = FormType.MFPScanTakeActivityForm;
        }

        /// <summary>
        /// Handles the OnDeserializing event.
        /// </summary>
        /// <param name="context">The StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // No constructor runs on deserialization, so this is where the form type is set on
            // that path.
            this.Initialize();
        }
    }
}
