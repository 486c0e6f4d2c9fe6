namespace DalsaTix.Core.Model.BusinessEvents
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Summary of one alert definition, carrying its identity plus who last changed it and when.
    /// </summary>
    [DataContract]
    public class AlertDefinitionSummary
    {
        /// <summary>
        /// Represents the public constructor for AlertDefinitionSummary.
        /// </summary>
        public AlertDefinitionSummary()
        {
        }

        /// <summary>
        /// Gets or sets the unique identity of the alert definition.
        /// </summary>
        [DataMember]
        public AlertDefinitionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the business event's description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the last modified by resource identity data.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the DateTime of the last modified date.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
