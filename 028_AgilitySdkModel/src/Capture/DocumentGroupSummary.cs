using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Summarized information for a document group
    /// </summary>
    [DataContract(Name = "DocumentGroupSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentGroupSummary>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentGroupSummary()
        {
            // Unlike DocumentGroup, the lock and modified-by identities start non-null, so a fresh
            // summary sends a lock owner with module 0. LastModifiedDate starts at local time.
            this.Identity = new DocumentGroupIdentity();
            this.LockedBy = new ResourceIdentity();
            this.LockedByModule = 0;
            this.LastModifiedBy = new ResourceIdentity();
            this.LastModifiedDate = DateTime.Now;
        }

        /// <summary>
        /// Identity of the document group
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public DocumentGroupIdentity Identity { get; set; }
        
        /// <summary>
        /// Resource locking the document group
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 2, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Locked by module
        /// </summary>
        [DataMember(Name = "LockedByModule", Order = 3, IsRequired = false)]
        public Int16 LockedByModule { get; set; }

        /// <summary>
        /// Last modified user
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 4, IsRequired = false)]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Last modified date
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Source control status of the current document group.
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 6, IsRequired = false)]
        public Int16 SourceControlStatus { get; set; }

        /// <summary>
        /// Flag indicating if the capture project is shared
        /// </summary>
        [DataMember(Name = "IsSharedProject", Order = 7, IsRequired = false)]
        public bool IsSharedProject { get; set; }

        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert the object to a CoreModel object
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentGroupSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.DocumentGroupSummary coreModelObject = new DalsaTix.Core.Model.Capture.DocumentGroupSummary();
            // Identity is converted without a null check, so it must be set.
            coreModelObject.Identity = Identity.ConvertToCoreModel();
            // Unchecked enum cast: any Int16 value passes through.
            coreModelObject.SourceControlStatus = (SourceControlItemStatus)this.SourceControlStatus;
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
                coreModelObject.LockedByModule = (TransConfModule)this.LockedByModule;
            }
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.IsSharedProject = this.IsSharedProject;
            return coreModelObject;
        }

        /// <summary>
        /// Build the object from a CoreModel object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentGroupSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.SourceControlStatus = (Int16)coreModelObject.SourceControlStatus;
            if (coreModelObject.LockedBy != null)
            {
                // Converts into LockedBy, which is created when missing, as is LastModifiedBy
                // below. LockedByModule changes only when the core has a
                // lock owner.
                if (this.LockedBy == null)
                {
                    this.LockedBy = new ResourceIdentity();
                }
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
                this.LockedByModule = (Int16)coreModelObject.LockedByModule;
            }
            if (coreModelObject.LastModifiedBy != null)
            {
                if (this.LastModifiedBy == null)
                {
                    this.LastModifiedBy = new ResourceIdentity();
                }
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }

            // DateTime.MinValue is treated as unset and replaced with the current local time. For
            // example, a core date of DateTime.MinValue becomes DateTime.Now at conversion. Any
            // other value is copied unchanged.
            if (coreModelObject.LastModifiedDate == DateTime.MinValue)
            {
                this.LastModifiedDate = DateTime.Now;
            }
            else
            {
                this.LastModifiedDate = coreModelObject.LastModifiedDate;
            }
            this.IsSharedProject = coreModelObject.IsSharedProject;
        }
    }
}
