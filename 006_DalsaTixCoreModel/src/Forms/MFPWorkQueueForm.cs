namespace DalsaTix.Core.Model.Forms
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    /// <summary>
    /// the MFPWorkQueueForm class encapsulates MFP workqueues
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "required")]
    [DataContract(Namespace = DataContractNamespace.MFPModels.Value)]
    public class MFPWorkQueueForm : MFPForm
    {
        // the class that holds details about the associated work queue
        [DataMember]
        public WorkQueueDefinitionIdentity WorkType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MFPWorkQueueForm"/> class.
        /// </summary>
        public MFPWorkQueueForm() : base(FormType.MFPWorkQueueForm) 
        {
            // The base constructor has already set the form type to MFPWorkQueueForm before this
            // runs.
            this.Initialize();
        }

        /// <summary>
        /// the common workqueue initialization routine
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
            // Deserialization skips the constructor chain, including the base call that sets the
            // form type. That value then has to come from the stream.
            this.Initialize();
        }
    }
}
