/*
 * Public options that choose which associations to include for SPA package items: process, form
 * and category associations, role members, and a numeric package type. Both conversion methods
 * copy every option field by field to and from the core ItemAssociationsOptions. They cast the
 * package type between short and the core SpaPackageType enum.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.SpaPackages
{
	/// <summary>
	/// The wire name is ItemAssociations rather than the class name, so clients see that contract
	/// name.
	/// </summary>
	[DataContract(Name = "ItemAssociations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ItemAssociationsOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.ItemAssociationsOptions>
	{
		#region Construction
		/// <summary>
		/// These defaults apply only to objects created with new: process and form associations on,
		/// categories and role members off, and SpaPackageType left at 0. DataContractSerializer
		/// does not run constructors, so members missing from incoming data deserialize as false
		/// and 0.
		/// </summary>
		public ItemAssociationsOptions()
		{
			this.ShowFormAssociations = true;
			this.ShowProcessAssociations = true;
			this.ShowCategoryAssociations = false;
			this.IncludeRoleMembers = false;
		}
		#endregion

		#region Properties
		[DataMember(Name = "ShowProcessAssociations", Order = 0, IsRequired = false)]
		public bool ShowProcessAssociations { get; set; }

		[DataMember(Name = "ShowFormAssociations", Order = 1, IsRequired = false)]
		public bool ShowFormAssociations { get; set; }

		[DataMember(Name = "ShowCategoryAssociations", Order = 2, IsRequired = false)]
		public bool ShowCategoryAssociations { get; set; }

		[DataMember(Name = "IncludeRoleMembers", Order = 3, IsRequired = false)]
		public bool IncludeRoleMembers { get; set; }

		/// <summary>
		/// Holds the enum's underlying number. A value with no matching SpaPackageType member is
		/// cast through unchecked.
		/// </summary>
		[DataMember(Name = "SpaPackageType", Order = 4, IsRequired = false)]
		public short SpaPackageType { get; set; }

		public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}
		#endregion

		#region ICoreModelConvertible<ItemAssociationsOptions> Members

		public DalsaTix.Core.Model.SpaPackages.ItemAssociationsOptions ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.SpaPackages.ItemAssociationsOptions()
			{
				ShowCategoryAssociations = this.ShowCategoryAssociations,
				ShowProcessAssociations = this.ShowProcessAssociations,
				ShowFormAssociations = this.ShowFormAssociations,
				IncludeRoleMembers = this.IncludeRoleMembers,
				SpaPackageType = (DalsaTix.Core.Model.Enumerations.SpaPackageType)this.SpaPackageType
			};
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.ItemAssociationsOptions coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.ShowCategoryAssociations = coreModelObject.ShowCategoryAssociations;
			this.ShowProcessAssociations = coreModelObject.ShowProcessAssociations;
			this.ShowFormAssociations = coreModelObject.ShowFormAssociations;
			this.IncludeRoleMembers = coreModelObject.IncludeRoleMembers;
			this.SpaPackageType = (short)coreModelObject.SpaPackageType;
		}
		#endregion
	}
}
