/*
 * Keeps asset records in the database in step with their content in blob storage. Each public
 * method works inside a Required transaction scope, so it joins a caller's ambient transaction or
 * starts one, and it commits only when Complete is reached. When storage is not Local, adding
 * uploads the content and records the returned storage id, while updating and deleting find the
 * blob from the storage id and a blob id. For AzureAsync that blob id is the asset data itself,
 * kept as ASCII text; other storage types use the asset's Id. Assets whose storage id is 0 are
 * handled as having no blob.
 */
using System;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Azure;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Assets
{
	public class AssetWriter
	{
		#region Methods		

		/// <summary>
		/// Each asset gets its own scope, so without an ambient transaction one failing asset
		/// leaves the earlier ones committed. Only the non-null results of
		/// AddPossibleDuplicateAsset are returned, and an empty input gives an empty collection.
		/// </summary>
		public AssetCollection AddAssets(AssetCollection assets, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("assets", assets);

			var addedAssets = new AssetCollection();
			IAssetRepository assetRepository = RepositoryFactory.CreateAssetRepository();
			// This is read once for the whole batch, and an Azure configuration forces Azure
			// whatever the global setting says.
			BlobStorageType blobStorageType = ConfigSettings.IsAzure() ? BlobStorageType.Azure : GlobalSettings.GetBlobStorageType;
			foreach (Asset asset in assets)
			{
				using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
				{
					var addDuplicateForUpdate = assetRepository.AddPossibleDuplicateAsset(asset, isImport);
					// A non-null result is returned to the caller and skips the upload; content is
					// uploaded only for a null result when storage is not Local.
					if (addDuplicateForUpdate == null && blobStorageType != BlobStorageType.Local)
					{
						var blob = new Blob();
						if (blobStorageType == BlobStorageType.AzureAsync)
						{
							// AzureAsync uploads without a name and uses the BlobId returned by
							// UploadBlob, which is then saved as the asset data.
							blob.BlobName = null;
						}
						else
						{
							blob.BlobName = asset.Identity.Id.Trim();
						}
						blob.BlobData = asset.AssetData;
						var blobIdentity = CloudStorageHelper.UploadBlob(blob);
						if (!ConfigSettings.IsAzure())
						{
							if (blobStorageType == BlobStorageType.Azure || blobStorageType == BlobStorageType.Generic || blobStorageType == BlobStorageType.AzureAsync)
							{
								assetRepository.UpdateAssetStorageId(asset.Identity, Convert.ToInt16(blobIdentity.StorageId));
							}
							// Later updates and deletes decode these ASCII bytes back into the
							// blob id, so in this mode AssetData must hold the id rather than the
							// content.
							if (blobStorageType == BlobStorageType.AzureAsync)
							{
								//At this point asset data contains azure blob id as a string
								byte[] bytes = System.Text.Encoding.ASCII.GetBytes(blobIdentity.BlobId);
								asset.AssetData = bytes;
								assetRepository.UpdateAssetData(asset);
							}
						}
					}
					if (addDuplicateForUpdate != null)
					{
						addedAssets.Add(addDuplicateForUpdate);
					}
					transaction.Complete();
				}
			}
			return addedAssets;
		}

		/// <summary>
		/// Unlike AddAssets, this uses the global storage type with no Azure override, and outside
		/// Azure it records the storage id for every non-Local type.
		/// </summary>
		public void AddAsset(Asset asset, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);

			using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				IAssetRepository assetRepository = RepositoryFactory.CreateAssetRepository();
				// Save the asset in database and if configured, append the blob/file content
				assetRepository.AddAsset(asset, isImport);
				if (GlobalSettings.GetBlobStorageType != BlobStorageType.Local)
				{
					var blob = new Blob();
					if (GlobalSettings.GetBlobStorageType == BlobStorageType.AzureAsync)
					{
						blob.BlobName = null;
					}
					else
					{
						blob.BlobName = asset.Identity.Id.Trim();
					}
					// When AssetData is null, the blob is uploaded with its data left unset.
					if (asset.AssetData != null)
					{
						blob.BlobData = asset.AssetData;
					}
					var blobIdentity = CloudStorageHelper.UploadBlob(blob);
					if (!ConfigSettings.IsAzure())
					{
						if (GlobalSettings.GetBlobStorageType == BlobStorageType.AzureAsync)
						{
							//At this point asset data contains blob id string
							byte[] assetData = System.Text.Encoding.ASCII.GetBytes(blobIdentity.BlobId);
							asset.AssetData = assetData;
							assetRepository.UpdateAssetData(asset);
						}
						//Attach storage id to asset in database
						assetRepository.UpdateAssetStorageId(asset.Identity, Convert.ToInt16(blobIdentity.StorageId));
					}
				}
				transaction.Complete();
			}
		}

		/// <summary>
		/// Returns the asset as it was before the update; getRollbackLogData only decides whether
		/// that copy is read through AssetReader or straight from the repository.
		/// </summary>
		public Asset UpdateAsset(Asset asset, bool isImport, bool getRollbackLogData)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);

			Asset originalAsset = null;
			using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				IAssetRepository assetRepository = RepositoryFactory.CreateAssetRepository();
				if (getRollbackLogData)
				{
					originalAsset = new AssetReader().GetAsset(asset.Identity);
				}
				else
				{
					originalAsset = assetRepository.GetAsset(asset.Identity);
				}
				// Restore the storage id to allow nullable storage id update on repository layer even when repository is getting blob data only for binding properties update for config file hosted assets

				asset.Identity.StorageId = originalAsset.Identity.StorageId;

				if (isImport)
				{
					// On import the incoming Id is replaced with the stored one, so both the
					// record update and the blob name target the existing asset.
					asset.Identity.Id = originalAsset.Identity.Id;
				}

				assetRepository.UpdateAsset(asset, isImport);
				// Blob content changes only when new data is supplied and either Azure is
				// configured or storage is non-Local with a non-zero storage id; otherwise only
				// the repository update applies.
				if (asset.AssetData != null)
				{
					if (ConfigSettings.IsAzure() || (GlobalSettings.GetBlobStorageType != BlobStorageType.Local && originalAsset.Identity.StorageId != 0))
					{
						if (GlobalSettings.GetBlobStorageType == BlobStorageType.AzureAsync)
						{
							// The original AssetData holds the blob id as ASCII text, so it is
							// decoded to find the blob to overwrite.
							var blobIdentity = new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(originalAsset.Identity.StorageId), System.Text.Encoding.ASCII.GetString(originalAsset.AssetData));
							CloudStorageHelper.UpdateBlob(blobIdentity, asset.AssetData);
						}
						else
						{
							var blobIdentity = new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(originalAsset.Identity.StorageId), asset.Identity.Id);
							CloudStorageHelper.UpdateBlob(blobIdentity, asset.AssetData);
						}
					}
				}
				transaction.Complete();
			}
			return originalAsset;
		}

		/// <summary>
		/// New content goes to the blob when the stored asset has one and to the database
		/// otherwise; both the asset and its data must be non-null.
		/// </summary>
		public void UpdateAssetData(Asset asset)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			ArgumentValidator.ValidateForNotNull("asset", asset.AssetData);

			using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				IAssetRepository assetRepository = RepositoryFactory.CreateAssetRepository();
				var existingAsset = assetRepository.GetAsset(asset.Identity);
				if (ConfigSettings.IsAzure() || (GlobalSettings.GetBlobStorageType != BlobStorageType.Local && existingAsset.Identity.StorageId != 0))
				{
					if (GlobalSettings.GetBlobStorageType == BlobStorageType.AzureAsync)
					{
						var blobIdentity = new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(existingAsset.Identity.StorageId), System.Text.Encoding.ASCII.GetString(existingAsset.AssetData));
						CloudStorageHelper.UpdateBlob(blobIdentity, asset.AssetData);
					}
					else
					{
						var blobIdentity = new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(existingAsset.Identity.StorageId), existingAsset.Identity.Id);
						CloudStorageHelper.UpdateBlob(blobIdentity, asset.AssetData);
					}
				}
				else
				{
					assetRepository.UpdateAssetData(asset);
				}
				transaction.Complete();
			}
		}

		/// <summary>
		/// When nothing was deleted this throws a user exception with AssetNotRetrieved before
		/// Complete, so the scope rolls back.
		/// </summary>
		public void DeleteAsset(AssetIdentity asset)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);

			using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				if (!DeleteAssetInternal(asset))
				{
					throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.AssetNotRetrieved);
				}

				transaction.Complete();
			}
		}

		/// <summary>
		/// Works like DeleteAsset but ignores whether anything was deleted.
		/// </summary>
		public void DeleteAssetIfExists(AssetIdentity asset)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);

			using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				DeleteAssetInternal(asset);

				transaction.Complete();
			}
		}

		/// <summary>
		/// The repository removes the assets that match the retention policy and returns them, and
		/// their blobs are then deleted one at a time.
		/// </summary>
		public void DeleteAssets(DateTime currentDateTime, Model.RetentionPolicy.RetentionPolicyDuration retentionPolicyDuration, AssetType assetType)
		{
			AssetCollection assets = new AssetCollection();
			using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				IAssetRepository assetRepository = RepositoryFactory.CreateAssetRepository();
				assets = assetRepository.DeleteAssets(currentDateTime, retentionPolicyDuration, assetType);
				if (assets != null && GlobalSettings.GetBlobStorageType != BlobStorageType.Local)
				{
					foreach (Asset asset in assets)
					{
						if (asset.Identity.StorageId != 0)
						{
							if (GlobalSettings.GetBlobStorageType == BlobStorageType.AzureAsync)
							{
								// Without AssetData there is no blob id to use, so an AzureAsync
								// asset that lacks it keeps its blob.
								if (asset.AssetData != null)
								{
									CloudStorageHelper.DeleteBlob(new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(asset.Identity.StorageId), System.Text.Encoding.ASCII.GetString(asset.AssetData)));
								}
							}
							else
							{
								CloudStorageHelper.DeleteBlob(new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(asset.Identity.StorageId), asset.Identity.Id));
							}
						}
					}
				}
				transaction.Complete();
			}
		}

		/// <summary>
		/// Reads the asset before deleting it so that its storage id and blob id are still
		/// available. Deletes a blob only when a row was deleted and the storage id is non-zero,
		/// then returns the repository's result.
		/// </summary>
		private bool DeleteAssetInternal(AssetIdentity asset)
		{
			IAssetRepository assetRepository = RepositoryFactory.CreateAssetRepository();
			var assetToUpdateFromDB = assetRepository.GetAsset(asset);
			bool deleted = assetRepository.DeleteAsset(asset);
			if (deleted && assetToUpdateFromDB.Identity.StorageId != 0)
			{
				if (GlobalSettings.GetBlobStorageType == BlobStorageType.AzureAsync)
				{
					if (assetToUpdateFromDB.AssetData != null)
					{
						CloudStorageHelper.DeleteBlob(new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(assetToUpdateFromDB.Identity.StorageId), System.Text.Encoding.ASCII.GetString(assetToUpdateFromDB.AssetData)));
					}
				}
				else
				{
					CloudStorageHelper.DeleteBlob(new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(Convert.ToUInt16(assetToUpdateFromDB.Identity.StorageId), assetToUpdateFromDB.Identity.Id));
				}
			}
			return deleted;
		}

		#endregion
	}
}
