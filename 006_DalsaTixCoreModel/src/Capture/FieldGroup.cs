namespace DalsaTix.Core.Model.Capture
{
    using DalsaTix.Core.Model.Capture.ImageRedaction;
    using DalsaTix.Core.Model.Resources;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents field group.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}, #field = {Fields.Count}")]
    public class FieldGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldGroup"/> class.
        /// </summary>
        public FieldGroup()
        {
            // Fields, Identity and ResourceACL start non-null. ImageRedactionZones starts null.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets field group identity.
        /// </summary>
        [DataMember]
        public FieldGroupIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets field group name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets collection of capture fields.
        /// </summary>
        [DataMember]
        public CaptureFieldCollection Fields { get; set; }

        /// <summary>
        /// Gets or sets resource ACL assigned to Field Group in TransAct. Only used for Field Group import/export.
        /// </summary>
        [DataMember]
        public ResourceIdentityCollection ResourceACL { get; set; }

        /// <summary>
        /// Gets or sets image redaction zones.
        /// </summary>
        [DataMember]
        public ImageRedactionZoneCollection ImageRedactionZones { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether field group is inherited or not.
        /// </summary>
        [DataMember]
        public bool IsInherited { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to mask image for the hidden fields. 
        /// </summary>
        [DataMember]
        public bool MaskImageForHiddenFields { get; set; }

        /// <summary>
        /// Sets intial values for instance variables. 
        /// </summary>
        private void Initialize()
        {
            // DebuggerDisplay reads Fields.Count, so Fields needs to stay non-null for that
            // display to work.
            this.Fields = new CaptureFieldCollection();
            this.Identity = new FieldGroupIdentity();
            // Null rather than an empty collection, so code reading the zones has to allow for
            // null.
            this.ImageRedactionZones = null;
            this.Name = string.Empty;
            this.ResourceACL = new ResourceIdentityCollection();
        }

        /// <summary>
        /// Called on object deserialization.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Payloads without Fields, Identity or ResourceACL keep these instances instead of
            // null.
            this.Initialize();
        }
    }
}
