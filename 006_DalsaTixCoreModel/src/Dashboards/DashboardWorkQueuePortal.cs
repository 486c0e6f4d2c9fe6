/*
 * Extends WorkQueueControl with boolean Use flags, serialized after the base's data members.
 * Several names, such as UseJobSLA, UseJobId and UseCaseReference, also appear on
 * DashboardJobListPortal, but they are separate properties on separate classes, so setting one
 * leaves the other unchanged.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using DalsaTix.Core.Model.Forms.Controls;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardWorkQueuePortal : WorkQueueControl
    {
        /// <summary>
        /// All flags start false, and incoming data that omits a flag leaves it false.
        /// </summary>
        [DataMember]
        public bool UseActivityName
        {
            get;
            set;
        }

        [DataMember]
        public bool UseActivityType
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCaseTaskOnly
        {
            get;
            set;
        }

        [DataMember]
        public bool UsePriority
        {
            get;
            set;
        }

        [DataMember]
        public bool UseAssignedTo
        {
            get;
            set;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool UseActivitySLA
        {
            get;
            set;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool UseJobSLA
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCaseReference
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobId
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobState
        {
            get;
            set;
        }
        /// <summary>
        /// Only a flag; this class does not store the count itself.
        /// </summary>
        [DataMember]
        public bool UseNumberOfActivities
        {
            get;
            set;
        }
        /// <summary>
        /// Only a flag; this class holds no page size number.
        /// </summary>
        [DataMember]
        public bool UsePageSize
        {
            get;
            set;
        }
    }
}
