/*
 * Serializable record of one source-control item: identity, XML content, type, comment, a resource
 * identity, absolute and relative paths, associated items and a capture project.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class SourceControlItem
    {
        public SourceControlItem()
        {
            this.Initialize();
        }

        [DataMember]
        public SourceControlItemIdentity Identity { get; set; }

        [DataMember]
        public string ItemXml { get; set; }

        [DataMember]
        public SourceControlItemType Type { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public ResourceIdentity ResourceId { get; set; }

        [DataMember]
        public string ItemPath { get; set; }

        [DataMember]
        public string ItemRelativePath { get; set; }

        [DataMember]
        public SourceControlAssociatedItemCollection AssociatedItems { get; set; }

        [DataMember]
        public CaptureProjectData CaptureProject { get; set; }

        /// <summary>
        /// Only the constructor runs this, so new instances get empty Identity, ResourceId and
        /// AssociatedItems, while deserialized ones hold only what the payload supplies, since the
        /// serializer skips constructors.
        /// </summary>
        private void Initialize()
        {
            Identity = new SourceControlItemIdentity();
            ResourceId = new ResourceIdentity();
            AssociatedItems = new SourceControlAssociatedItemCollection();
        }

    }
}
