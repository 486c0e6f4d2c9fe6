namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Table form action dto. This class defines the properties of table form actions.
    /// </summary>
    [DataContract]
    public class TableFormAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableFormAction"/> class.
        /// </summary>
        public TableFormAction()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets value indicating whether the action is deployed for capture table or not.
        /// Used internally and should not be set by consumers.
        /// </summary>
        [DataMember]
        public bool IsDeployedForCaptureTable { get; set; }
    }
}
