/*
 * Reads assets through the asset repository, running each read inside a transaction scope from
 * TransactionFactory and completing it only after all work, including any blob fetch, has
 * finished. When blob storage applies, the asset content is pulled from cloud storage and written
 * over AssetData. The storage id is the blob container number. In Quick mode the repository's
 * AssetData bytes, read as ASCII, give the blob name; in other modes the asset id is the blob
 * name. Single-asset reads fetch their blob directly, while collection reads go through
 * GetAssetsData, which exports all needed blobs in one batch and matches them back by name.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.SpaPackages;
using StringCollection = DalsaTix.Core.Model.StringCollection;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Transactions;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Azure;
using Galtarix.CEBPM.DataLayer.Api.Cloud;

namespace DalsaTix.Core.Assets
{
    /// <summary>
    /// Asset reader.
    /// </summary>
    public class AssetReader
    {
        /// <summary>
        /// Gets asset id
        /// </summary>
        /// <param name="asset">Input asset</param>
        /// <returns>Asset id</returns>
        public string GetAssetId(AssetIdentity asset)
        {
            string assetID = string.Empty;
            // If the repository call throws, Complete is never reached, so disposing the scope
            // rolls the transaction back instead of committing it.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                assetID = RepositoryFactory.CreateAssetRepository().GetAssetId(asset);
                scope.Complete();
            }
            return assetID;
        }

        /// <summary>
        /// Gets the asset.
        /// </summary>
        /// <param name="assetIdentity">The asset identity.</param>
        public Asset GetAsset(AssetIdentity assetIdentity)
        {
            Asset asset = null;

            // Validation runs before the scope is opened, so a null identity fails without any
            // repository call.
            ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                asset = RepositoryFactory.CreateAssetRepository().GetAsset(assetIdentity);

                // A blob is fetched either on Azure, whatever the storage id, or when a blob
                // storage type is set and the asset has a nonzero storage id. Otherwise AssetData
                // stays as the repository returned it. For example, type Quick with StorageId 3
                // fetches a blob, while type None off Azure does not.
                if (ConfigSettings.IsAzure() || (GlobalSettings.GetBlobStorageType != BlobStorageType.None && asset.Identity.StorageId != 0))
                {
                    if (GlobalSettings.GetBlobStorageType == BlobStorageType.Quick)
                    {
                        // In Quick mode the stored AssetData holds the blob name as ASCII bytes,
                        // so it must be decoded before being replaced with the exported content.
                        // Convert.ToUInt16 throws OverflowException for a storage id below 0 or
                        // above 65535.
                        var blobIdentity = new BlobIdentity(Convert.ToUInt16(asset.Identity.StorageId), Encoding.ASCII.GetString(asset.AssetData));
                        asset.AssetData = CloudStorageHelper.ExportFile(blobIdentity);
                    }
                    else
                    {
                        // Other storage types key the blob by the requested identity's id rather
                        // than by the stored data.
                        var blobIdentity = new BlobIdentity(Convert.ToUInt16(asset.Identity.StorageId), assetIdentity.Id);
                        asset.AssetData = CloudStorageHelper.ExportFile(blobIdentity);
                    }
                }
                
                // Completing after the export keeps the blob fetch inside the transaction, so a
                // failing export leaves the scope uncompleted.
                scope.Complete();
            }

            return asset;
        }

        /// <summary>
        /// Check whether an asset is exists or not.
        /// </summary>
        /// <param name="assetIdentity">The asset identity.</param>
        /// <returns></returns>
        public bool DoesAssetExists(AssetIdentity assetIdentity)
        {
            bool doesAssetExists = false;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                doesAssetExists = RepositoryFactory.CreateAssetRepository().DoesAssetExists(assetIdentity);
                scope.Complete();
            }

            return doesAssetExists;
        }

        /// <summary>
        /// Gets the asset summaries.
        /// </summary>
        /// <param name="assetFilter">The asset filter.</param>
        public AssetSummaryCollection GetAssetSummaries(AssetFilter assetFilter)
        {
            AssetSummaryCollection assetSummaryCollection = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                assetSummaryCollection = RepositoryFactory.CreateAssetRepository().GetAssetSummaries(assetFilter);
                scope.Complete();
            }

            return assetSummaryCollection;
        }

        /// <summary>
        /// Gets the assets.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="assetType"></param>
        public AssetCollection GetAssets(CategoryIdentity category, AssetType assetType)
        {
            AssetCollection assetCollection = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                assetCollection = RepositoryFactory.CreateAssetRepository().GetAssets(category, assetType);
                // Blob content is resolved inside the same scope and after the repository read,
                // because GetAssetsData needs each asset's stored identity and data.
                GetAssetsData(assetCollection);
                scope.Complete();
            }

            return assetCollection;
        }

        /// <summary>
        /// Gets the asset identity.
        /// </summary>
        /// <param name="assetIdentity">assetIdentity</param>
        public AssetIdentity GetAssetIdentity(AssetIdentity assetIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The method returns the same object it passed to the repository.
                RepositoryFactory.CreateAssetRepository().GetAssetIdentity(assetIdentity);
                scope.Complete();
            }

            return assetIdentity;
        }

        /// <summary>
        /// Gets the latest asset last updated time.
        /// </summary>
        /// <param name="asset">assetIdentity</param>
        public DateTime GetAssetLastUpdatedTime(AssetIdentity asset)
        {
            DateTime dateTime = DateTime.Now;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                dateTime = RepositoryFactory.CreateAssetRepository().GetAssetLastUpdatedTime(asset);
                scope.Complete();
            }

            return dateTime;
        }

        /// <summary>
        /// Get All Assets By List of Identities.
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public AssetCollection GetAssetsByIdentities(StringCollection collection)
        {
            AssetCollection assetCollection = new AssetCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The empty collection created above is replaced by the repository's result.
                assetCollection = RepositoryFactory.CreateAssetRepository().GetAssetsByIdentities(collection);
                GetAssetsData(assetCollection);
                scope.Complete();
            }

            return assetCollection;
        }

        /// <summary>
        /// Gets the assets by identity and name.
        /// </summary>
        /// <param name="assetIdCollection">The asset identifier collection.</param>
        /// <param name="assetNameCollection">The asset name collection.</param>
        /// <param name="isAssetDataRequired">if set to <c>true</c> [is asset data required].</param>
        /// <returns></returns>
        public AssetCollection GetAssetsByIdAndName(StringCollection assetIdCollection, StringCollection assetNameCollection, bool isAssetDataRequired)
        {
            AssetCollection assetCollection = new AssetCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The flag only goes to the repository; GetAssetsData still runs on whatever the
                // repository returns.
                assetCollection = RepositoryFactory.CreateAssetRepository().GetAssetsByIdAndName(assetIdCollection, assetNameCollection, isAssetDataRequired);
                GetAssetsData(assetCollection);
                scope.Complete();
            }
            return assetCollection;
        }

        /// <summary>
        /// Get Asset Identities from list of asset name
        /// </summary>
        /// <param name="names"></param>
        /// <param name="assetType"></param>
        /// <returns></returns>
        public AssetIdentityCollection GetAssetIdentitiesFromNameAndType(StringCollection names, AssetType assetType)
        {
            AssetIdentityCollection identites = new AssetIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The repository result replaces the preallocated empty collection.
                identites = RepositoryFactory.CreateAssetRepository().GetAssetIdentitiesFromNameAndType(names, assetType);
                scope.Complete();
            }
            return identites;
        }

        /// <summary>
        /// Get Asset Identities from category ids
        /// </summary>
        /// <param name="packageArtifactFilter"></param>
        /// <returns></returns>
        public AssetIdentityCollection GetAssetIdentitiesByCategories(PackageArtifactFilter packageArtifactFilter)
        {
            AssetIdentityCollection identites = new AssetIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                identites = RepositoryFactory.CreateAssetRepository().GetAssetIdentitiesByCategories(packageArtifactFilter);
                scope.Complete();
            }
            return identites;
        }

        /// <summary>
        /// Gets the asset data.
        /// </summary>
        /// <param name="assetCollection">The asset collection.</param>
        private void GetAssetsData(AssetCollection assetCollection)
        {
            // Works in two passes. First it collects blob identities for assets with a nonzero
            // storage id and exports them in one ExportFiles call. Then it looks up each asset's
            // blob by name and overwrites its AssetData. Unlike GetAsset, this path ignores the
            // Azure setting and goes only by the blob storage type.
            BlobCollection blobCollection = null;

            if (GlobalSettings.GetBlobStorageType != BlobStorageType.None)
            {
                var blobIdentityList = new List<BlobIdentity>();
                foreach (Asset a in assetCollection)
                {
                    // Assets with StorageId 0 add no blob identity, so they keep their stored
                    // data.
                    if (a.Identity.StorageId != 0)
                    {
                        // The blob name rule matches GetAsset: in Quick mode it is the decoded
                        // AssetData, in other modes it is the asset id.
                        if (GlobalSettings.GetBlobStorageType == BlobStorageType.Quick)
                        {
                            blobIdentityList.Add(new BlobIdentity(Convert.ToUInt16(a.Identity.StorageId), Encoding.ASCII.GetString(a.AssetData)));
                        }
                        else
                        {
                            blobIdentityList.Add(new BlobIdentity(Convert.ToUInt16(a.Identity.StorageId), a.Identity.Id));
                        }

                    }
                }
                // ExportFiles is called only when at least one asset needs a blob; otherwise
                // blobCollection stays null and the matching pass is skipped.
                if (blobIdentityList != null && blobIdentityList.Count > 0)
                {
                    blobCollection = CloudStorageHelper.ExportFiles(blobIdentityList);
                }
            }

            if (blobCollection != null && blobCollection.Count > 0)
            {
                foreach (var asset in assetCollection)
                {
                    Blob b = null;
                    if (GlobalSettings.GetBlobStorageType == BlobStorageType.Quick)
                    {
                        // The Quick-mode name is decoded from the asset's current AssetData, and
                        // that happens before the same asset's data is overwritten below. For
                        // example, AssetData bytes spelling "img1" match the blob named "img1".
                        b = blobCollection.Find(x => x.BlobName == Encoding.ASCII.GetString(asset.AssetData));
                    }
                    else
                    {
                        b = blobCollection.Find(x => x.BlobName == asset.Identity.Id);
                    }
                    // An asset with no matching blob, such as one with StorageId 0, keeps its
                    // data. Find returns the first blob whose name matches.
                    if (b != null)
                        asset.AssetData = b.BlobData;
                }
            }
        }
    }
}
