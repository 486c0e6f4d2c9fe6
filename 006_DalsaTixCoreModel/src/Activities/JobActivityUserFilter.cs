namespace DalsaTix.Core.Model.Activities
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// This is a DTO class.  
    /// This class is used to transfer the current user's job activity filter information.
    /// </summary>
    [DataContract]
    public class JobActivityUserFilter
    {
        #region Fields
        /// <summary>
        /// StatusFilter has no initializer, so it starts at the enum's zero value both on
        /// construction and after deserialization.
        /// </summary>
        private ActivityStatusFilters statusFilter;
        private ResourceIdentity resourceIdentity = new ResourceIdentity();
        #endregion

        #region Constructors
        /// <summary>
        /// This constructor will initialize the object.
        /// </summary>
        public JobActivityUserFilter()
        {
            this.Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// This property get/sets the resource identity for the job.
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity
        {
            get
            {
                return resourceIdentity;
            }

            set
            {
                resourceIdentity = value;
            }
        }

        /// <summary>
        /// This property get/sets the job activity status filter that identifies 
        /// the filter to use when retrieving job activity information.
        /// </summary>
        [DataMember]
        public ActivityStatusFilters StatusFilter
        {
            get
            {
                return statusFilter;
            }

            set
            {
                statusFilter = value;
            }
        }
        #endregion

        /// <summary>
        /// DataContractSerializer skips constructors and field initializers, so this runs from both
        /// the constructor and OnDeserializing to make sure ResourceIdentity is never null when the
        /// message omits it.
        /// </summary>
        private void Initialize()
        {
            this.resourceIdentity = new ResourceIdentity();
        }

        /// <summary>
        /// Runs before any members are read; a ResourceIdentity present in the payload then
        /// overwrites the default set here.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
