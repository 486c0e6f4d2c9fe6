/*
 * Serializable record describing a process, with its identity, text fields, settings, and
 * annotation and attachment collections. The two collections start empty both on construction and
 * on deserialization, because Initialize runs from the constructor and from the OnDeserializing
 * callback.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Attachments;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessInfo
    {
        private ProcessIdentity identity;
        private string description;
        private string helpText;

        private AnnotationCollection annotations = new AnnotationCollection();
        private AttachmentCollection attachments = new AttachmentCollection();

        public ProcessInfo()
        {
            this.Initialize();
        }

        [DataMember]
        public ProcessIdentity Identity
        {
            get { return this.identity; }
            set { this.identity = value; }
        }

        [DataMember]
        public AnnotationCollection Annotations
        {
            get { return this.annotations; }
            set { this.annotations = value; }
        }

        [DataMember]
        public AttachmentCollection Attachments
        {
            get { return this.attachments; }
            set { this.attachments = value; }
        }

        [DataMember]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        [DataMember]
        public string HelpText
        {
            get { return this.helpText; }
            set { this.helpText = value; }
        }

        [DataMember]
        public short AllocationAlgorithm { get; set; }

        [DataMember]
        public bool Synchronous { get; set; }

        /// <summary>
        /// Replaces both collections with new empty ones, discarding any current contents. It is
        /// called only before members are populated.
        /// </summary>
        private void Initialize()
        {
            this.annotations = new AnnotationCollection();
            this.attachments = new AttachmentCollection();
        }

        /// <summary>
        /// DataContractSerializer skips constructors and field initializers, so this callback
        /// recreates the empty collections. A payload lacking Annotations or Attachments then
        /// leaves them empty instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
