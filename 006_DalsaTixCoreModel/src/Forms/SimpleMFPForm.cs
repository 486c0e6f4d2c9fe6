namespace DalsaTix.Core.Model.Forms
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// a class to be used with the OVERWRITE port for SST.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
    [DataContract(Namespace = DataContractNamespace.MFPModels.Value)]
    public class SimpleMFPForm : MFPForm
    {
        /// <summary>
        /// This constructor leaves the form type unset. Use the overload to give it one.
        /// </summary>
        public SimpleMFPForm()
        {
            this.Initialize();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the form type set below wins over
        /// anything Initialize sets.
        /// </summary>
        public SimpleMFPForm(FormType formType) : this()
        {
            this.FormType = formType;
        }

        /// <summary>
        /// the common simple mfp form initialization routine
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Handles the OnDeserializing event.
        /// </summary>
        /// <param name="context">The StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization skips constructors, so this keeps that path in step with the
            // constructor path.
            this.Initialize();
        }
    }
}
