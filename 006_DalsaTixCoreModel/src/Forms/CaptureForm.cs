namespace DalsaTix.Core.Model.Forms
{
    using DalsaTix.Core.Model.Enumerations;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides a Capture form object.
    /// </summary>
    [DataContract(Namespace = DataContractNamespace.CaptureModels.Value)]
    public class CaptureForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureForm"/> class.
        /// </summary>
        public CaptureForm()
        {
            // Derived constructors reach this through the parameterized overload, so Initialize
            // runs before any form type is assigned.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureForm"/> class.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        public CaptureForm(FormType formType)
            : this()
        {
            // Assigned after Initialize, so the caller's form type takes precedence.
            this.FormType = formType;
        }

        /// <summary>
        /// Reference ID for classification form associated (using call classification from class)
        /// in folder template.
        /// </summary>
        [DataMember]
        public string CaptureReferenceId { get; set; }

        /// <summary>
        /// Revision number for classification form associated (using call classification from class)
        /// in folder template.
        /// </summary>
        [DataMember]
        public double CaptureReferenceVersion { get; set; }

        /// <summary>
        /// Initializes the class 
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
            // Deserialization bypasses constructors, so defaults are applied here instead.
            this.Initialize();
        }
    }
}
