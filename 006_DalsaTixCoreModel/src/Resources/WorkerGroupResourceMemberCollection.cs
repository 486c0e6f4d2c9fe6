namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The worker group resource member collection class.
    /// </summary>
    [CollectionDataContract]
    public class WorkerGroupResourceMemberCollection : BaseCollection<WorkerGroupResourceMember>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkerGroupResourceMemberCollection"/> class.
        /// </summary>
        public WorkerGroupResourceMemberCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkerGroupResourceMemberCollection"/> class.
        /// </summary>
        /// <param name="resource">
        /// Resource.
        /// </param>
        /// <param name="internalResource">
        /// Internal resource.
        /// </param>
        public WorkerGroupResourceMemberCollection(WorkerGroupResource resource, bool internalResource)
        {
            // A null group or one with no associated resources gives an empty collection rather
            // than an exception.
            if (resource != null && resource.AssociatedResources != null && resource.AssociatedResources.Count > 0)
            {
                foreach (ResourceIdentity resourceIdentity in resource.AssociatedResources)
                {
                    WorkerGroupResourceMember member = new WorkerGroupResourceMember();
                    // For a direct member, the parent and the source are both the group itself,
                    // for example group G1 with member W5 gives ParentGroupId G1, SourceResourceId
                    // G1 and MemberResourceId W5.
                    member.ParentGroupId = resource.GroupId.Id;
                    member.SourceResourceId = resource.GroupId.Id;
                    member.Internal = internalResource;
                    member.ResourceType = (short)resourceIdentity.ResourceType;
                    member.MemberResourceId = resourceIdentity.Id;
                    this.Add(member);
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds direct members. 
        /// </summary>
        /// <param name="resources">
        /// Resources.
        /// </param>
        /// <param name="groupId">
        /// Group id.
        /// </param>
        /// <param name="internalResource">
        /// Internal resource.
        /// </param>
        public void AddDirectMembers(ResourceIdentityCollection resources, string groupId, bool internalResource)
        {
            // Null or empty input adds nothing. No duplicate check is made, so the same member can
            // be added twice.
            if (resources != null && resources.Count > 0)
            {
                foreach (ResourceIdentity resourceIdentity in resources)
                {
                    WorkerGroupResourceMember member = new WorkerGroupResourceMember();
                    member.ParentGroupId = groupId;
                    // Source equals parent, which marks each entry as a direct membership of
                    // groupId.
                    member.SourceResourceId = groupId;
                    member.Internal = internalResource;
                    member.ResourceType = (short)resourceIdentity.ResourceType;
                    member.MemberResourceId = resourceIdentity.Id;
                    this.Add(member);
                }
            }
        }
    }
}
