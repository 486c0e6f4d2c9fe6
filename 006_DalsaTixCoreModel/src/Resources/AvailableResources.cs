/*
 * Carries two collections of resource availability, one for team resources and one for resources
 * on loan, and starts both empty on construction and on deserialization.
 */
namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AvailableResources
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableResources"/> class.
        /// </summary>
        public AvailableResources()
        {
            Initialize();
        }

        [DataMember]
        public OnLoanResourceAvailabilityCollection OnLoanResources { get; set; }

        [DataMember]
        public ResourceAvailabilityCollection AvailableTeamResources { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Both collections start empty, so callers can add to them or iterate them without
            // null checks.
            AvailableTeamResources = new ResourceAvailabilityCollection();
            OnLoanResources = new OnLoanResourceAvailabilityCollection();
        }

        /// <summary>
        /// The constructor is skipped during data-contract deserialization, so the collections are
        /// created here before their members are read in.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
