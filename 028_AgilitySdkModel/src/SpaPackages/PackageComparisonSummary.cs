/*
 * Public wire form of one package comparison row: the left and right items' identities,
 * last-modified dates and last-modified resources, plus a numeric item state. Unlike the internal
 * variant, it uses one identity type on both sides. So ConvertToCoreModel and ConvertFromCoreModel
 * pass LeftItem and RightItem through unchanged and convert only the resource identities and the
 * state. Neither direction replaces a DateTime.MinValue date or touches AutomaticallyPopulate.
 */
using System;
using Agility.Sdk.Model.Resources;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel.DataAnnotations;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.SpaPackages
{
	[DataContract(Name = "PackageComparisonSummary{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class PackageComparisonSummary<TIdentityClass> : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TIdentityClass>>
	{
		#region Construction

		/// <summary>
		/// Both conversions call into the resource identities created here; ConvertFromCoreModel
		/// fills them in place instead of assigning new instances.
		/// </summary>
		public PackageComparisonSummary()
		{
			LeftItemLastModifiedResource = new ResourceIdentity();
			RightItemLastModifiedResource = new ResourceIdentity();
		}

		#region Properties

		[DataMember(Name = "LeftItem", Order = 1, IsRequired = false)]
		public TIdentityClass LeftItem { get; set; }

		[DataMember(Name = "RightItem", Order = 2, IsRequired = false)]
		public TIdentityClass RightItem { get; set; }

		/// <summary>
		/// The core PackageItemState stored as its underlying number; the casts in both directions
		/// accept any value.
		/// </summary>
		[DataMember(Name = "ItemState", Order = 3, IsRequired = false)]
		public short ItemState { get; set; }

		[DataMember(Name = "LeftItemLastModifiedDate", Order = 4, IsRequired = false)]
		public DateTime? LeftItemLastModifiedDate { get; set; }

		[DataMember(Name = "LeftItemLastModifiedResource", Order = 5, IsRequired = false)]
		public ResourceIdentity LeftItemLastModifiedResource { get; set; }

		[DataMember(Name = "RightItemLastModifiedDate", Order = 6, IsRequired = false)]
		public DateTime? RightItemLastModifiedDate { get; set; }

		[DataMember(Name = "RightItemLastModifiedResource", Order = 7, IsRequired = false)]
		public ResourceIdentity RightItemLastModifiedResource { get; set; }

		public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}
		#endregion
		#endregion

		#region ICoreModelConvertbible<PackageComparisonSummary<TIdentityClass>> Members

		/// <summary>
		/// Both dates pass through as is, including null.
		/// </summary>
		public DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TIdentityClass> ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TIdentityClass>()
			{
				ItemState = (DalsaTix.Core.Model.Enumerations.PackageItemState)this.ItemState,
				LeftItem = this.LeftItem,
				LeftItemLastModifiedDate = this.LeftItemLastModifiedDate,
				LeftItemLastModifiedResource = this.LeftItemLastModifiedResource.ConvertToCoreModel(),
				RightItem = this.RightItem,
				RightItemLastModifiedDate = this.RightItemLastModifiedDate,
				RightItemLastModifiedResource = this.RightItemLastModifiedResource.ConvertToCoreModel()
			};
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TIdentityClass> coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.ItemState = (short)coreModelObject.ItemState;
			// When TIdentityClass is a reference type, this assigns the same instance, so both
			// summaries share their LeftItem and RightItem objects.
			this.LeftItem = coreModelObject.LeftItem;
			this.LeftItemLastModifiedDate = coreModelObject.LeftItemLastModifiedDate;
			// Copies the core resource's values into the instance created by the constructor
			// rather than replacing it.
			this.LeftItemLastModifiedResource.ConvertFromCoreModel(coreModelObject.LeftItemLastModifiedResource);
			this.RightItem = coreModelObject.RightItem;
			this.RightItemLastModifiedDate = coreModelObject.RightItemLastModifiedDate;
			this.RightItemLastModifiedResource.ConvertFromCoreModel(coreModelObject.RightItemLastModifiedResource);
		}
		#endregion
	}
}
