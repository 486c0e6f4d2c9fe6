namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Inside this namespace, the unqualified name Delegate refers to this class, not
    /// System.Delegate. Code here that needs the system type has to qualify it.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:Correct Class in return typr name", Justification = "System Delegate class has to be used with SDK delegate")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:Correct Class in return typr name", Justification = "System Delegate class has to be used with SDK delegate")]
    public class Delegate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Delegate"/> class.
        /// </summary>
        public Delegate()
        {
            Initialize();
        }

        /// <summary>
        /// Gets the delegator.
        /// </summary>
        /// <value>The delegator.</value>
        [DataMember]
        public ResourceIdentity Delegator { get; set; }

        /// <summary>
        /// Gets the delegatee.
        /// </summary>
        /// <value>The delegatee.</value>
        [DataMember]
        public ResourceIdentity Delegatee { get; set; }

        /// <summary>
        /// Gets the creation date.
        /// </summary>
        /// <value>The creation date.</value>
        [DataMember]
        public Nullable<DateTime> CreationDate { get; set; }

        /// <summary>
        /// Gets the last modified date.
        /// </summary>
        /// <value>The last modified date.</value>
        [DataMember]
        public Nullable<DateTime> LastModifiedDate { get; set; }

        /// <summary>
        /// Gets the end date.
        /// </summary>
        /// <value>The end date.</value>
        [DataMember]
        public Nullable<DateTime> EndDate { get; set; }

        /// <summary>
        /// Gets the created by.
        /// </summary>
        /// <value>The created by.</value>
        [DataMember]
        public ResourceIdentity CreatedBy { get; set; }

        /// <summary>
        /// Gets the last modified by.
        /// </summary>
        /// <value>The last modified by.</value>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The four identities always start non-null. The three dates are nullable and stay
            // null unless set or sent, so an absent end date is null, not a default DateTime
            // value.
            Delegator = new ResourceIdentity();
            Delegatee = new ResourceIdentity();
            CreatedBy = new ResourceIdentity();
            LastModifiedBy = new ResourceIdentity();
        }

        /// <summary>
        /// Needed because the data contract serializer does not call the constructor. Without it,
        /// identities missing from the payload would be null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
