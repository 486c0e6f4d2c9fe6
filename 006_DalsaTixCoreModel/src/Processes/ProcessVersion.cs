using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    using System;

    /// <summary>
    /// The Processversion object.
    /// </summary>
    [DataContract]
    public class ProcessVersion
    {
        /// <summary>
        /// Gets or sets the max released version.
        /// </summary>
        /// <value>The max released version.</value>
        [DataMember]
        public double MaxReleasedVersion
        {
            // The three version numbers are doubles and default to 0 when absent from a message.
            get;
            set;
        }
        /// <summary>
        ///  Gets or sets the max saved version.
        /// </summary>
        /// <value>The max saved version.</value>
        [DataMember]
        public double MaxSavedVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the latest version.
        /// </summary>
        /// <value>The latest version.</value>
        [DataMember]
        public double LatestVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the main parent process name.
        /// </summary>
        /// <value>The process name.</value>
        [DataMember]
        public string ProcessName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        /// <value>The last modified by.</value>
        [DataMember]
        public string LastModifiedByName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        /// <value>The last modified date.</value>
        [DataMember]
        public DateTime LastModifiedDate
        {
            // A value type, so an unset date is DateTime.MinValue.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the business process settings XML string.
        /// </summary>
        /// <value>The business process settings XML string.</value>
        [DataMember]
        public string BusinessProcessSettingsXmlString
        {
            // Carries the settings as a raw XML string; this type does no parsing or checking of
            // it.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the process type.
        /// </summary>
        /// <value>The process type.</value>
        [DataMember]
        public ProcessType ProcessType
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>The comments.</value>
        [DataMember]
        public string Comments
        {
            get;
            set;
        }
    }
}
