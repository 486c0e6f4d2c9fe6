using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a folder capture form.
    /// </summary>
    [DataContract]
    public class FolderForm : CaptureForm
    {
        /// <summary>
        /// Initializes a new instance of the FolderForm class.
        /// </summary>
        public FolderForm()
            : base(FormType.FolderScan)
        {
            // The same Initialize is called from OnDeserializing, because DataContract
            // deserialization skips constructors; any setup added to Initialize then applies on
            // both paths.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the folder type summary.
        /// </summary>
        [DataMember]
        public FolderTypeSummary FolderTypeSummary { get; set; }

        /// <summary>
        /// Gets ShouldSaveGeneratedMainJSFile for this Form
        /// </summary>
        public override bool ShouldSaveGeneratedMainJSFile
        {
            get
            {
                // Folder forms never save a generated main JS file, whatever the base class does.
                return (false);
            }
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before members are filled during deserialization, standing in for the constructor
        /// that is not called.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
