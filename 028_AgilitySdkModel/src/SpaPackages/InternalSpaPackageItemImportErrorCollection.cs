/*
 * Holds SPA package item import errors in their internal wire form and copies them to and from the
 * public SpaPackageItemImportErrorCollection. AddToCollection appends one internal entry per
 * public entry. ConvertToSdkCollection builds a new public collection from the current contents.
 * Both copy Identity, Error, Warning and Duplicate field by field, with no core-model conversion
 * of the identity.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SpaPackages;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.SpaPackages
{
	/// <summary>
	/// {0} takes the first generic argument's contract name.
	/// </summary>
	[CollectionDataContract(Name = "InternalSpaPackageItemImportErrorCollection{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	internal class InternalSpaPackageItemImportErrorCollection<TSdkIdentityClass, TCoreIdentityClass> : BaseCollection<InternalSpaPackageItemImportError<TSdkIdentityClass, TCoreIdentityClass>, DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TCoreIdentityClass>>
		where TSdkIdentityClass : class, ICoreModelConvertible<TCoreIdentityClass>, new()
		where TCoreIdentityClass : class
	{
		/// <summary>
		/// Appends without clearing first, so calling it twice with the same input holds each error
		/// twice.
		/// </summary>
		public void AddToCollection(SpaPackageItemImportErrorCollection<TSdkIdentityClass> currentItem)
		{
			ArgumentValidator.ValidateForNotNull("currentItem", currentItem);

			foreach (SpaPackageItemImportError<TSdkIdentityClass> newItem in currentItem)
			{
				InternalSpaPackageItemImportError<TSdkIdentityClass, TCoreIdentityClass> errorItem =
					new InternalSpaPackageItemImportError<TSdkIdentityClass, TCoreIdentityClass>();

				errorItem.Error = newItem.Error;
				errorItem.Warning = newItem.Warning;
				errorItem.Duplicate = newItem.Duplicate;
				errorItem.Identity = newItem.Identity;

				this.Add(errorItem);
			}
		}

		/// <summary>
		/// Returns a new collection on every call; an empty collection yields an empty result.
		/// </summary>
		public SpaPackageItemImportErrorCollection<TSdkIdentityClass> ConvertToSdkCollection()
		{
			SpaPackageItemImportErrorCollection<TSdkIdentityClass> itemCollection = new SpaPackageItemImportErrorCollection<TSdkIdentityClass>();

			foreach (InternalSpaPackageItemImportError<TSdkIdentityClass, TCoreIdentityClass> aStandardCodeKey in this)
			{
				SpaPackageItemImportError<TSdkIdentityClass> newItem = new SpaPackageItemImportError<TSdkIdentityClass>();

				newItem.Identity = aStandardCodeKey.Identity; 
				newItem.Error = aStandardCodeKey.Error;
				newItem.Warning = aStandardCodeKey.Warning;
				newItem.Duplicate = aStandardCodeKey.Duplicate;

				itemCollection.Add(newItem);
			}
			return itemCollection;
		}
	}
}
