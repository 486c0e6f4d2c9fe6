namespace DalsaTix.Core.Model.CustomException
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Fault created when there is error in Transformation server.
    /// </summary>
    [DataContract]
    public class TransformationServerFault
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransformationServerFault" /> class.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <param name="details">The details.</param>
        public TransformationServerFault(string reason, string details)
        {
            // Both values are stored as given, with no null or empty check, so a fault may carry a
            // null reason or null details.
            this.Reason = reason;
            this.Details = details;
        }

        /// <summary>
        /// Gets or sets the reason.
        /// </summary>
        /// <value>
        /// The reason.
        /// </value>
        [DataMember]
        public string Reason
        {
            // Public setters with DataMember let the data contract serializer fill the fault when
            // it is received, without calling this constructor.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the details.
        /// </summary>
        /// <value>
        /// The details.
        /// </value>
        [DataMember]
        public string Details
        {
            get;
            set;
        }
    }
}
