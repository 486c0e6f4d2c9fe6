namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Net available time of resource.
    /// </summary>
    [DataContract]
    public class NetTimeForResource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NetTimeForResource"/> class.
        /// </summary>
        public NetTimeForResource()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the total available time for work.
        /// </summary>
        /// <value>The total available time for work.</value>
        [DataMember]
        public TimePeriod TimeAvailableForWork { get; set; }

        /// <summary>
        /// Gets or sets the total live available time for work.
        /// </summary>
        /// <value>The total live available time for work.</value>
        [DataMember]
        public TimePeriod TimeFreeForWorkAllocation { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Both periods start as new default instances, never null, after construction and
            // after deserialization.
            TimeAvailableForWork = new TimePeriod();
            TimeFreeForWorkAllocation = new TimePeriod();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
