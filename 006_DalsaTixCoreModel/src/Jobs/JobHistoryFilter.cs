using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Defines the <see cref="JobHistoryFilter"/> class.
    /// </summary>
    [DataContract]
    public class JobHistoryFilter : DBFilter
    {
        /// <summary>
        /// Defaults are applied in Initialize, not in field initialisers, so the same values hold
        /// after deserialisation.
        /// </summary>
        private bool associatedJobs;
        private short activityType;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobHistoryFilter"/> class.
        /// </summary>
        public JobHistoryFilter()
    : base()
         {
             // Sets the defaults, associated jobs off and activity type -1.
             this.Initialize();
         }

        /// <summary>
        /// Gets or sets a value indicating whether [associated jobs].
        /// </summary>
        /// <value><c>true</c> if [associated jobs]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool AssociatedJobs
        {
            get { return associatedJobs; }
            set { associatedJobs = value; }
        }

        [DataMember]
        public bool ReturnSkin { get; set; }

        /// <summary>
        /// Gets or sets the type of the activity.
        /// </summary>
        /// <value>The type of the activity.</value>
        [DataMember]
        public short ActivityType
        {
            get { return activityType; }
            set { activityType = value; }
        }

        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        /// <value>The resource.</value>
        [DataMember]
        public ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [return advanced job details].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [return advanced job details]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ReturnAdvancedJobDetails { get; set; }

        /// <summary>
		/// Initializes this instance
		/// </summary>
		private void Initialize()
		{
			this.associatedJobs = false;
			// -1 is the default, so an activity type the caller never sets still differs from any
			// real non-negative type.
			this.activityType = -1;
		}

        /// <summary>
        /// Called when the object is being deserialized.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
			// The data contract serializer skips constructors, so without this the activity type
			// would deserialise as 0 instead of -1 when absent from the message.
			this.Initialize();
        }
    }
}
