/*
 * Wire form of one item's import options: the item's identity and whether an existing item is
 * overwritten. ConvertToCoreModel converts the SDK identity into its core counterpart and copies
 * the flag. ConvertFromCoreModel goes the other way, building a new SDK identity with its
 * parameterless constructor.
 */
using DalsaTix.Core.Model.SpaPackages;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.SpaPackages
{
	[DataContract(Name = "InternalSpaPackageItemImportOptions{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	internal class InternalSpaPackageItemImportOptions<TSdkIdentityClass, TCoreIdentityClass> : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TCoreIdentityClass>>
		where TSdkIdentityClass : class, ICoreModelConvertible<TCoreIdentityClass>, new()
		where TCoreIdentityClass : class
	{
		#region Properties

		[DataMember(Name = "Identity", Order = 1, IsRequired = false)]
		public TSdkIdentityClass Identity
		{
			get;
			set;
		}

		/// <summary>
		/// Copied unchanged in both directions, and false when never set.
		/// </summary>
		[DataMember(Name = "OverwriteExisting", Order = 2, IsRequired = false)]
		public bool OverwriteExisting { get; set; }

		public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}
		#endregion

		#region ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TCoreIdentityClass>ConvertToCoreModel

		public DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TCoreIdentityClass> ConvertToCoreModel()
		{

			DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TCoreIdentityClass> remoteItemImportOptions =
				new DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TCoreIdentityClass>();

			remoteItemImportOptions.Identity = this.Identity.ConvertToCoreModel();
			remoteItemImportOptions.OverwriteExisting = this.OverwriteExisting;
            return remoteItemImportOptions;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TCoreIdentityClass> coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Identity is replaced only when the core object has one; with a null core identity,
			// any identity already on this object is kept. OverwriteExisting is always copied.
			if (coreModelObject.Identity != null)
			{
				this.Identity = new TSdkIdentityClass();
				Identity.ConvertFromCoreModel(coreModelObject.Identity);
			}
			OverwriteExisting = coreModelObject.OverwriteExisting;
		}
		#endregion
	}
}
