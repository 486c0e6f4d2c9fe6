using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a document capture form.
    /// </summary>
    [DataContract]
    public class DocumentForm : CaptureForm
    {
        /// <summary>
        /// Initializes a new instance of the DocumentForm class.
        /// </summary>
        public DocumentForm()
            : base(FormType.DocumentScan)
        {
            // DataContract deserialization skips constructors, so OnDeserializing calls Initialize
            // as well to keep both paths the same.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the Document Type identity.
        /// </summary>        
        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the Enable Table Auto Height property.
        /// </summary>
        /// <value>True if table auto height is enabled; otherwise false.</value>
        [DataMember]
        public bool EnableTableAutoHeight { get; set; }

        /// <summary>
        /// Gets ShouldSaveGeneratedMainJSFile for this Form
        /// </summary>
        public override bool ShouldSaveGeneratedMainJSFile
        {
            get
            {
                // Document forms never save a generated main JS file.
                return (false);
            }
        }

        private void Initialize()
        {
        }
        
        /// <summary>
        /// Runs before members are read, in place of the constructor that deserialization does not
        /// call.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
