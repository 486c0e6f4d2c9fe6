namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Initialize sets nothing, so members absent from the payload keep type defaults. Both dates
    /// keep the default DateTime value, and both strings stay null.
    /// </summary>
    [DataContract]
    public class CalendarAuditLogEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarAuditLogEntry"/> class.
        /// </summary>
        public CalendarAuditLogEntry()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the audit date.
        /// </summary>
        /// <value>The audit date.</value>
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the name of the resource.
        /// </summary>
        /// <value>The name of the resource.</value>
        [DataMember]
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets or sets the date of the modified.
        /// </summary>
        /// <value>The date of the modified.</value>
        [DataMember]
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Returns null when ResourceName has not been set, so callers formatting it must allow
            // for that.
            return this.ResourceName;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
