/*
 * Holds import options for several package items in their internal wire form and copies them from
 * and to the public SpaPackageItemImportOptionsCollection. Each entry's Identity and
 * OverwriteExisting are copied directly, without converting the identity to its core form.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SpaPackages;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.SpaPackages
{
	[CollectionDataContract(Name = "InternalSpaPackageItemImportOptionsCollection{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	internal class InternalSpaPackageItemImportOptionsCollection<TSdkIdentityClass, TCoreIdentityClass> : BaseCollection<InternalSpaPackageItemImportOptions<TSdkIdentityClass, TCoreIdentityClass>, DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TCoreIdentityClass>>
		where TSdkIdentityClass : class, ICoreModelConvertible<TCoreIdentityClass>, new()
		where TCoreIdentityClass : class
	{
		public void AddToCollection(SpaPackageItemImportOptionsCollection<TSdkIdentityClass> currentItem)
		{
			// A null source is ignored and leaves the collection unchanged, unlike the error
			// collection's AddToCollection, which validates its argument.
			if (currentItem != null)
			{
				foreach (SpaPackageItemImportOptions<TSdkIdentityClass> newItem in currentItem)
				{
					InternalSpaPackageItemImportOptions<TSdkIdentityClass, TCoreIdentityClass> errorItem = new InternalSpaPackageItemImportOptions<TSdkIdentityClass, TCoreIdentityClass>();

					errorItem.OverwriteExisting = newItem.OverwriteExisting;
					errorItem.Identity = newItem.Identity;
					// Entries are appended to whatever is already held; nothing is cleared first.
					base.Add(errorItem);
				}
			}
		}

		/// <summary>
		/// Builds a fresh public collection on each call; an empty collection gives an empty
		/// result.
		/// </summary>
		public SpaPackageItemImportOptionsCollection<TSdkIdentityClass> ConvertToSdkCollection()
		{
			SpaPackageItemImportOptionsCollection<TSdkIdentityClass> itemCollection = new SpaPackageItemImportOptionsCollection<TSdkIdentityClass>();

			foreach (InternalSpaPackageItemImportOptions<TSdkIdentityClass, TCoreIdentityClass> aStandardCodeKey in this)
			{
				SpaPackageItemImportOptions<TSdkIdentityClass> newItem = new SpaPackageItemImportOptions<TSdkIdentityClass>();
				newItem.Identity = aStandardCodeKey.Identity;
				newItem.OverwriteExisting = aStandardCodeKey.OverwriteExisting;
				itemCollection.Add(newItem);
			}
			return itemCollection;
		}
	}
}
