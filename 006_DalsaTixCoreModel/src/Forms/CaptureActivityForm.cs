namespace DalsaTix.Core.Model.Forms
{
    using DalsaTix.Core.Model.Enumerations;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides a Capture Activity form object.
    /// </summary>
    [DataContract(Namespace = DataContractNamespace.CaptureModels.Value)]
    public class CaptureActivityForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureActivityForm"/> class.
        /// </summary>
        public CaptureActivityForm()
        {
            // The serializer skips constructors, so defaults set here must also be set again in
            // OnDeserializing.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureActivityForm"/> class.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        public CaptureActivityForm(FormType formType)
            : this()
        {
            // Runs after the parameterless constructor, so this type overrides anything Initialize
            // sets.
            this.FormType = formType;
        }

        /// <summary>
        /// Initializes this common forms capture activity object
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
            // Data contract deserialization creates the object without calling a constructor, so
            // this is the only place defaults get set on that path.
            this.Initialize();
        }
    }
}
