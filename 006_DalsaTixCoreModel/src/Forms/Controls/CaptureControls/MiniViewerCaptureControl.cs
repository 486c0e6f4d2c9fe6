using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// Class to define MiniViewer Capture Control.
    /// </summary>
    [DataContract]
    public class MiniViewerCaptureControl : FormControl
    {
        #region Constructors

        /// <summary>
        /// Constructor to initialize.
        /// </summary>
        public MiniViewerCaptureControl()
        {
            // The form-identity overload does not call Initialize; both paths give the same result
            // while Initialize is empty.
            Initialize();
        }

        /// <summary>
        /// Constructor to initialize.
        /// </summary>
        /// <param name="formIdentity">FormIdentity.</param>
        public MiniViewerCaptureControl(FormIdentity formIdentity) : 
            base(formIdentity, FormControlType.CaptureMiniViewer)
        {}

        #endregion

        #region Properties

        /// <summary>
        /// Gets or set field name of the mini viewer.
        /// </summary>
        [DataMember]
        public string FieldName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Associated control id.
        /// </summary>
        [DataMember]
        public string AssociatedControlId
        {
            get;
            // This is stored as a plain string, and nothing here checks that it names an existing
            // control.
            set;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to be used as an object constructor.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Method to be used as an object constructor during object deserialization.
        /// </summary>
        /// <param name="context">Context for streaming.</param>
        [OnDeserializing]
        // ReSharper disable UnusedParameter.Local
        private void OnDeserializing(StreamingContext context)
        #region NoCoverage
        // ReSharper restore UnusedParameter.Local
        {
            // Deserialization skips constructors, so this hook runs Initialize in their place; it
            // has no effect while Initialize is empty.
            Initialize();
        }
        #endregion

        #endregion
    }
}
