namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a calendar audit log filter
    /// </summary>
    [DataContract]
    public class CalendarAuditLogFilter
    {
        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>The resource identity.</value>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// From Date
        /// </summary>
        [DataMember]
        public Nullable<DateTime> FromDate { get; set; }

        /// <summary>
        /// To Date
        /// </summary>
        [DataMember]
        public Nullable<DateTime> ToDate { get; set; }
    }
}
