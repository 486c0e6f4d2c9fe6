/*
 * Carries one row of a package comparison between a left and a right item across the service
 * boundary: each side's identity, last-modified date and last-modified resource, plus a numeric
 * item state. ConvertFromCoreModel builds this wire object from a core PackageComparisonSummary,
 * creating each SDK identity with its parameterless constructor and filling it from the core
 * identity. ConvertToCoreModel reverses that mapping. Both directions clear AutomaticallyPopulate
 * on the resource identities they handle.
 */
using System;
using Agility.Sdk.Model.Resources;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel.DataAnnotations;
using System.Runtime;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.SpaPackages
{
	/// <summary>
	/// The {0} in the contract name is filled with the data contract name of the first generic
	/// argument, so each SDK identity type gets its own wire name; the core type argument does not
	/// appear in it.
	/// </summary>
	[DataContract(Name = "InternalPackageComparisonSummary{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	internal class InternalPackageComparisonSummary<TSdkIdentityClass, TCoreIdentityClass> : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TCoreIdentityClass>> 
		where TSdkIdentityClass : class, ICoreModelConvertible<TCoreIdentityClass>, new()
		where TCoreIdentityClass : class
	{
		#region Construction

		/// <summary>
		/// Both resource identities are created here because ConvertFromCoreModel fills them in
		/// place rather than assigning new instances.
		/// </summary>
		public InternalPackageComparisonSummary()
		{
			LeftItemLastModifiedResource = new ResourceIdentity();
			RightItemLastModifiedResource = new ResourceIdentity();
		}

		#endregion

		#region Properties

		[DataMember(Name = "LeftItem", Order = 1, IsRequired = false)]
		public TSdkIdentityClass LeftItem { get; set; }

		[DataMember(Name = "RightItem", Order = 2, IsRequired = false)]
		public TSdkIdentityClass RightItem { get; set; }

		/// <summary>
		/// Holds the core PackageItemState as its underlying number. The casts in both conversions
		/// do not check that the value is a defined enum member.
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

		#region ICoreModelConvertbible<PackageComparisonSummary<TIdentityClass>> Members

		public DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TCoreIdentityClass> ConvertToCoreModel()
		{
			DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TCoreIdentityClass> result 

				= new DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TCoreIdentityClass>();

			result.ItemState = (DalsaTix.Core.Model.Enumerations.PackageItemState)this.ItemState;
			result.LeftItem = this.LeftItem.ConvertToCoreModel();
			result.LeftItemLastModifiedDate = this.LeftItemLastModifiedDate;
			// These null checks cover an instance whose resource was set to null after
			// construction. When a resource is present, AutomaticallyPopulate is cleared on the
			// newly converted core resource.
			if (this.LeftItemLastModifiedResource != null)
			{
				result.LeftItemLastModifiedResource = this.LeftItemLastModifiedResource.ConvertToCoreModel();
				result.LeftItemLastModifiedResource.AutomaticallyPopulate = false;
			}

			if(this.RightItem != null)
			{
				result.RightItem = this.RightItem.ConvertToCoreModel();
			}

			result.RightItemLastModifiedDate = this.RightItemLastModifiedDate;
			if (this.RightItemLastModifiedResource != null)
			{
				result.RightItemLastModifiedResource = this.RightItemLastModifiedResource.ConvertToCoreModel();
				result.RightItemLastModifiedResource.AutomaticallyPopulate = false;
			}

			return result;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TCoreIdentityClass> coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.ItemState = (short)coreModelObject.ItemState;
			if (coreModelObject.LeftItem != null)
			{
				this.LeftItem = new TSdkIdentityClass();
				this.LeftItem.ConvertFromCoreModel(coreModelObject.LeftItem);
			}
			
			// A core date equal to DateTime.MinValue is treated as unset and replaced with the
			// local time at conversion; any other value is copied unchanged. The right-hand date
			// below is copied without this check.
			if (coreModelObject.LeftItemLastModifiedDate == DateTime.MinValue)
			{
				this.LeftItemLastModifiedDate = System.DateTime.Now;
			}
			else
			{
				this.LeftItemLastModifiedDate = coreModelObject.LeftItemLastModifiedDate;
			}

			if (coreModelObject.LeftItemLastModifiedResource != null)
			{
				// The flag is cleared on the caller's core object itself, before its values are
				// copied into the resource created by the constructor.
				coreModelObject.LeftItemLastModifiedResource.AutomaticallyPopulate = false;
				this.LeftItemLastModifiedResource.ConvertFromCoreModel(coreModelObject.LeftItemLastModifiedResource);
			}
			if (coreModelObject.RightItem != null)
			{
				this.RightItem = new TSdkIdentityClass();
				this.RightItem.ConvertFromCoreModel(coreModelObject.RightItem);
			}
			this.RightItemLastModifiedDate = coreModelObject.RightItemLastModifiedDate;
			if (coreModelObject.RightItemLastModifiedResource != null)
			{
				coreModelObject.RightItemLastModifiedResource.AutomaticallyPopulate = false;
				this.RightItemLastModifiedResource.ConvertFromCoreModel(coreModelObject.RightItemLastModifiedResource);
			}
		}
		#endregion
	}
}
