/*
 * Carries a process's identity, annotations, attachments, description, help text, allocation
 * algorithm and synchronous flag across the service contract, and maps them to and from the core
 * process info. ConvertToCoreModel builds a new core object from this one, while
 * ConvertFromCoreModel fills this existing object from a core one. Nested identity and collections
 * go through their own conversion methods, and each is skipped when null. Plain members are copied
 * as they stand.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessInfo>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the annotations.
        /// </summary>
        [DataMember(Name = "Annotations", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Annotations.AnnotationCollection Annotations { get; set; }

        /// <summary>
        /// Gets or sets the attachments.
        /// </summary>
        [DataMember(Name = "Attachments", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Attachments.AttachmentCollection Attachments { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        [DataMember(Name = "HelpText", Order = 5, IsRequired = false)]
        public string HelpText { get; set; }

        /// <summary>
        /// Gets or sets the allocation algorithm.
        /// </summary>
        [DataMember(Name = "AllocationAlgorithm", Order = 6, IsRequired = false)]
        public short AllocationAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the synchronous.
        /// </summary>
        [DataMember(Name = "Synchronous", Order = 7, IsRequired = false)]
        public bool Synchronous { get; set; }

        /// <summary>
        /// The data contract serializer keeps members it does not recognise here, so a later
        /// contract version survives a round trip through this class.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessInfo();
            // A null identity is not converted, so the core object keeps whatever identity its
            // constructor gave it.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Annotations != null)
            {
                // The core collection is created first because ConvertCollectionToCoreModel fills
                // a target it is handed rather than returning one.
                coreModelObject.Annotations = new DalsaTix.Core.Model.Annotations.AnnotationCollection();
                this.Annotations.ConvertCollectionToCoreModel(coreModelObject.Annotations);
            }
            if (this.Attachments != null)
            {
                coreModelObject.Attachments = new DalsaTix.Core.Model.Attachments.AttachmentCollection();
                this.Attachments.ConvertCollectionToCoreModel(coreModelObject.Attachments);
            }
            // Strings are copied by reference, so null and empty values pass through unchanged.
            coreModelObject.Description = this.Description;
            coreModelObject.HelpText = this.HelpText;
            // Value-type members are always copied, so a sender that omitted them, which
            // IsRequired false allows, yields 0 and false here.
            coreModelObject.AllocationAlgorithm = this.AllocationAlgorithm;
            coreModelObject.Synchronous = this.Synchronous;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessInfo coreModelObject)
        {
            // The argument is checked before any member is read, so a null argument never leaves
            // this object partly filled.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only members that are non-null on the core side are replaced; on a reused object a
            // null core identity, annotations or attachments leaves this object's earlier value in
            // place.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Annotations != null)
            {
                // A new SDK collection is built on each call rather than adding to an existing
                // one, so items are not duplicated when the object is filled twice.
                this.Annotations = new Agility.Sdk.Model.Annotations.AnnotationCollection();
                this.Annotations.ConvertFromCoreModel(coreModelObject.Annotations);
            }
            if (coreModelObject.Attachments != null)
            {
                this.Attachments = new Agility.Sdk.Model.Attachments.AttachmentCollection();
                this.Attachments.ConvertFromCoreModel(coreModelObject.Attachments);
            }
            this.Description = coreModelObject.Description;
            this.HelpText = coreModelObject.HelpText;
            // Unlike the nested members, these four are overwritten every time, even with null, 0
            // or false.
            this.AllocationAlgorithm = coreModelObject.AllocationAlgorithm;
            this.Synchronous = coreModelObject.Synchronous;
        }
    }
}
