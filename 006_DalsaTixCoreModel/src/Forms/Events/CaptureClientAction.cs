namespace DalsaTix.Core.Model.Forms.Events
{
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Controls;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class containing data for capture client actions.
    /// </summary>
    [DataContract]
    public class CaptureClientAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureClientAction"/> class.
        /// </summary>
        public CaptureClientAction()
            : base()
        {
        }

        /// <summary>Gets or sets the action related to capture client.</summary>
        [DataMember]
        public CaptureClientActionType Action { get; set; }

        /// <summary>
        /// Gets or sets online learning action settings.
        /// </summary>
        [DataMember]
        public OnlineLearningActionSettings OnlineLearningSettings { get; set; }

        /// <summary>
        /// Gets or sets default scan profile.
        /// </summary>
        [DataMember(IsRequired = false)]
        public MappedItem SelectedScanProfile { get; set; }
    }
}
