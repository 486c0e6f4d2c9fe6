using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// Class to define Group Capture Control.
    /// </summary>
    [DataContract]
    public class GroupCaptureControl : FormControl
    {
        #region Constructors

        /// <summary>
        /// Constructor to initialize the object.
        /// </summary>
        public GroupCaptureControl()
        {
            // Only the parameterless constructor calls Initialize; the form-identity overload
            // skips it, which makes no difference while Initialize is empty.
            Initialize();
        }

        /// <summary>
        /// Constructor to initialize the object.
        /// </summary>
        /// <param name="formIdentity">Identity for the form.</param>
        public GroupCaptureControl(FormIdentity formIdentity) :
            base(formIdentity, FormControlType.CaptureGroup)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets group name.
        /// </summary>
        [DataMember]
        public string GroupName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets text of the group.
        /// </summary>
        [DataMember]
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether collapsing or not.
        /// </summary>
        [DataMember]
        public bool AllowCollapsing
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets group capture control behavior.
        /// </summary>
        [DataMember]
        public GroupCaptureControlBehavior Behavior
        {
            // Behavior is not set here, so it keeps the enum's default value unless it is assigned
            // or deserialized.
            get;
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
        // ReSharper disable UnusedParameter.Local
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        #region NoCoverage
        // ReSharper restore UnusedParameter.Local
        {
            // This mirrors the constructor path for deserialization, since the serializer skips
            // constructors; it has no effect while Initialize is empty.
            Initialize();
        }
        #endregion
        #endregion
    }
}
