using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// An object that represents the datamodel
    /// </summary>
    [DataContract(Name = "DataModel", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DataModel: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataModel>
	{
		/// <summary>
		/// The constructor allocates every nested identity and Data so ConvertFromCoreModel can
		/// fill them in place; it calls them without a null check and depends on them existing.
		/// </summary>
		public DataModel()
		{
			this.Identity = new DataModelIdentity();
			this.Category = new CategoryIdentity();
			this.Data = new DataModelData();
			this.LastModifiedBy = new ResourceIdentity();
			this.LockedBy = new ResourceIdentity();

		}
		/// <summary>
		/// Gets or sets the IExtensibleDataObject 
		/// </summary>
		/// <remarks>Currently not used, but will be used in future.</remarks>
        public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
        /// Gets or Sets Datamodel identity which contains Id, Version and Name of the datamodel.
		/// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
		public DataModelIdentity Identity
		{
            get;
            set;
		}
		/// <summary>
		/// Gets or Sets Category
		/// </summary>
		///
		[DataMember(Name = "Category", Order = 2, IsRequired = false)]
		public CategoryIdentity Category
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Data
		/// </summary>
		///
		[DataMember(Name = "Data", Order = 3, IsRequired = false)]
		public DataModelData Data
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Status
		/// </summary>
		///
		[DataMember(Name = "Status", Order = 4, IsRequired = false)]
		public short Status
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Description
		/// </summary>
		///
		[DataMember(Name = "Description", Order = 5, IsRequired = false)]
		public string Description
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets LockedBy
		/// </summary>
		///
		[DataMember(Name = "LockedBy", Order = 6, IsRequired = false)]
		public ResourceIdentity LockedBy
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets OwnerId
		/// </summary>
		///
		[DataMember(Name = "OwnerId", Order = 7, IsRequired = false)]
		public string OwnerId
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets LastModifiedDate
		/// </summary>
		///
		[DataMember(Name = "LastModifiedDate", Order = 8, IsRequired = false)]
		public DateTime LastModifiedDate
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets LastModifiedBy
		/// </summary>
		///
		[DataMember(Name = "LastModifiedBy", Order = 9, IsRequired = false)]
		public ResourceIdentity LastModifiedBy
		{
			get;
			set;
		}

        /// <summary>
        /// Converts the client model into the core model.
        /// </summary>
        /// <returns>the implemented core model object</returns>
        public DalsaTix.Core.Model.Server.DataModel ConvertToCoreModel()
        {
            // Each reference member is converted only when non-null, so a null member on this side
            // leaves the new core object's default value for that member.
            DalsaTix.Core.Model.Server.DataModel datamodel = new DalsaTix.Core.Model.Server.DataModel();
            if (this.Identity != null)
            {
                datamodel.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                datamodel.Category = this.Category.ConvertToCoreModel();
            }
            if (this.Data != null)
            {
                datamodel.Data = this.Data.ConvertToCoreModel();
            }
            if (this.LastModifiedBy != null)
            {
                datamodel.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                datamodel.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            datamodel.OwnerId = this.OwnerId;
            datamodel.Description = this.Description;
            // Status travels as a short on the wire and is cast straight to the core enum; a
            // number with no matching enum member passes through unchanged, because the cast does
            // no range check.
            datamodel.Status = (DalsaTix.Core.Model.Enumerations.DataModelStatus)this.Status;
            datamodel.LastModifiedDate = this.LastModifiedDate;

            return datamodel;
        }

        /// <summary>
        /// Converts the core model into the client model.
        /// </summary>
        /// <param name="coreModelObject">Core Model Object to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DataModel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The nested objects are updated in place, not replaced. If a caller set Identity,
            // Category, Data, LastModifiedBy or LockedBy to null after construction, the matching
            // call here throws NullReferenceException.
            if (coreModelObject.Identity != null)
            {
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Category != null)
            {
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            // When a core member is null, the existing client value is kept, so an object reused
            // for a second conversion can carry over values from the first.
            if (coreModelObject.Data != null)
            {
                this.Data.ConvertFromCoreModel(coreModelObject.Data);
            }
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            this.OwnerId = coreModelObject.OwnerId;
            // The enum-to-short cast depends on every DataModelStatus value fitting in a short.
            this.Status = (short)coreModelObject.Status;
            this.Description = coreModelObject.Description;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }
	}
}
