/*
 * Describes one resource reference on a dashboard: a resource id, whether that id names a group,
 * and a ResourceIdentity. Initialize gives ResourceIdentity a fresh instance at construction and
 * again before deserialization, because DataContractSerializer skips constructors; ResourceId
 * stays null and IsGroupId false until set.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class DashboardResourcesEntity
    {
        private string resourceId;

        private bool isGroupId;

        private ResourceIdentity resourceIdentity;

        public DashboardResourcesEntity()
        {
            Initialize();
        }

        [DataMember]
        public string ResourceId
        {
            get { return resourceId; }
            set { resourceId = value; }
        }

        [DataMember]
        public bool IsGroupId
        {
            get { return isGroupId; }
            set { isGroupId = value; }
        }

        [DataMember]
        public ResourceIdentity ResourceIdentity
        {
            get { return resourceIdentity; }
            set { resourceIdentity = value; }
        }

        private void Initialize()
        {
            ResourceIdentity = new Resources.ResourceIdentity();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
