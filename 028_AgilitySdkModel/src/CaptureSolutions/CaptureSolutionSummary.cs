namespace Agility.Sdk.Model.CaptureSolutions
{
    using System;
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Assets;
    using Agility.Sdk.Model.Processes;

    /// <summary>
    /// CaptureSolutionSummary
    /// </summary>
    [DataContract(Name = "CaptureSolutionSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionSummary : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSummary>
    {
        /// <summary>
        /// Initializes a new instance of the CaptureSolutionSummary class.
        /// </summary>
        public CaptureSolutionSummary()
        {
            // Every identity is created up front because several conversion steps dereference
            // these members without a null check.
            this.LastModifiedBy = new Resources.ResourceIdentity();
            this.Id = new CaptureSolutionIdentity();
            this.ScanCNJForm = new FormIdentity();
            this.LockedBy = new ResourceIdentity();
            this.ClassificationGroupIdentity = new ClassificationGroupIdentity();
            this.ProcessIdentity = new ProcessIdentity();
            this.Category = new CategoryIdentity();
            this.Image = new AssetIdentity();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public CaptureSolutionIdentity Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        /// <value>The last modified by.</value>
        [DataMember(Name = "LastModifiedBy", Order = 3, IsRequired = false)]
        public ResourceIdentity LastModifiedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last modified.
        /// </summary>
        /// <value>The last modified.</value>
        [DataMember(Name = "LastModified", Order = 4, IsRequired = false)]
        public DateTime LastModified
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the scan cnj form.
        /// </summary>
        /// <value>The scan cnj form.</value>
        [DataMember(Name = "ScanCNJForm", Order = 5, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public FormIdentity ScanCNJForm { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        /// <value>
        /// The locked by.
        /// </value>
        [DataMember(Name = "LockedBy", Order = 6, IsRequired = false)]
        public ResourceIdentity LockedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the scan cnj form link.
        /// </summary>
        /// <value>The scan cnj form link.</value>
        [DataMember(Name = "ScanCNJFormLink", Order = 7, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public string ScanCNJFormLink { get; set; }

        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        /// <value>The process identity.</value>
        [DataMember(Name = "ProcessIdentity", Order = 8, IsRequired = false)]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the classification group identity.
        /// </summary>
        /// <value>The classification group identity.</value>
        [DataMember(Name = "ClassificationGroupIdentity", Order = 9, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroupIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the resource permission type.
        /// </summary>
        /// <value>The resource permission type.</value>
        [DataMember(Name = "ResourcePermissionType", Order = 10, IsRequired = false)]
        public short ResourcePermissionType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Package Id.
        /// </summary>
        /// <value>The PackageId.</value>
        [DataMember(Name = "PackageId", Order = 11, IsRequired = false)]
        public string PackageId
        {
            get;
            set;
        }

		/// <summary>
		/// Category
		/// </summary>
		/// <value>Category</value>
		[DataMember(Name = "Category", Order = 12, IsRequired = false)]
        public CategoryIdentity Category
        {
            get;
            set;
        }

        /// <summary>
        /// Asset
        /// </summary>
        /// <value>Asset</value>
        [DataMember(Name = "Image", Order = 13, IsRequired = false)]
        public AssetIdentity Image
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convers the data contract object to the respective core object.
        /// </summary>
        /// <returns>Converted object instance as Core Model.</returns>
        public global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSummary ConvertToCoreModel()
        {
            var coreModelObject = new global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSummary();
            coreModelObject.Description = this.Description;
            coreModelObject.LastModified = this.LastModified;
            // LastModifiedBy, Id, ProcessIdentity and ClassificationGroupIdentity are converted
            // when present. A null member leaves the core member at its default.
            if (this.LastModifiedBy != null) coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            if (this.Id != null) coreModelObject.Id = this.Id.ConvertToCoreModel();
            // A null ScanCNJForm leaves the core form at its default.
            if (this.ScanCNJForm != null)
            {
                coreModelObject.ScanCNJForm = this.ScanCNJForm.ConvertToCoreModel();
            }

            // LockedBy is the only member whose null is passed through explicitly. Null here means
            // the solution is not locked.
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            else
            {
                coreModelObject.LockedBy = null;
            }

            coreModelObject.ScanCNJFormLink = this.ScanCNJFormLink;
            if (this.ProcessIdentity != null) coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            if (this.ClassificationGroupIdentity != null) coreModelObject.ClassificationGroupIdentity = this.ClassificationGroupIdentity.ConvertToCoreModel();
            // A plain numeric cast that is not range-checked. A short value with no matching
            // PermissionType member is still carried over as that number.
            coreModelObject.ResourcePermissionType = (global::DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            coreModelObject.PackageId = this.PackageId;
            // Category and Image are optional. When they are null, the core members keep their
            // defaults.
            if (Category != null)
            {
                coreModelObject.Category = Category.ConvertToCoreModel();
            }

            if (Image != null)
            {
                coreModelObject.Image = Image.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Description = coreModelObject.Description;
            this.LastModified = coreModelObject.LastModified;
            // These calls fill the instances made in the constructor. A null core identity is
            // handed to the identity's own converter.
            this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            this.Id.ConvertFromCoreModel(coreModelObject.Id);
            if (coreModelObject.ScanCNJForm != null)
            {
                this.ScanCNJForm.ConvertFromCoreModel(coreModelObject.ScanCNJForm);
            }

            // Setting LockedBy to null here drops the constructor's instance. A later
            // ConvertFromCoreModel on this same object with a non-null LockedBy creates a new one.
            if (coreModelObject.LockedBy == null)
            {
                this.LockedBy = null; 
            }
            else
            {
                if (this.LockedBy == null) this.LockedBy = new ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            this.ScanCNJFormLink = coreModelObject.ScanCNJFormLink;
            this.ClassificationGroupIdentity.ConvertFromCoreModel(coreModelObject.ClassificationGroupIdentity);
            this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            // The cast to short assumes every PermissionType value fits in 16 bits.
            this.ResourcePermissionType = (short)coreModelObject.ResourcePermissionType;
            this.PackageId = coreModelObject.PackageId;
			// A null core Category or Image leaves the existing instance here unchanged, so stale
			// values are not cleared on reuse.
			if (coreModelObject.Category != null)
            {
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            if (coreModelObject.Image != null)
            {
                this.Image.ConvertFromCoreModel(coreModelObject.Image);
            }
        }
    }
}
