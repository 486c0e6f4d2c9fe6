/*
 * Declares the data-access contract for assets. It covers adding, reading, updating and deleting
 * assets by AssetIdentity, bulk lookups by id and name strings, by category and type or by package
 * artifact filter, and a purge driven by the current time and a retention policy. The add and
 * update members take an isImport flag along with the asset.
 */
using System;
using System.Collections.Specialized;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	public interface IAssetRepository
	{
		void AddAsset(Asset asset, bool isImport);
		/// <summary>
		/// Unlike AddAsset, this returns an Asset, so the caller gets an asset back rather than
		/// nothing.
		/// </summary>
		Asset AddPossibleDuplicateAsset(Asset asset, bool isImport);
		Asset GetAsset(AssetIdentity assetIdentity);
		AssetSummaryCollection GetAssetSummaries(AssetFilter assetFilter);
		void UpdateAsset(Asset asset, bool isImport);
		void UpdateAssetData(Asset asset);
		bool DeleteAsset(AssetIdentity asset);
		/// <summary>
		/// Takes the current time and a RetentionPolicyDuration and returns the deleted assets as a
		/// collection, whereas DeleteAsset reports only a bool.
		/// </summary>
		AssetCollection DeleteAssets(DateTime currentDateTime, RetentionPolicyDuration retentionPolicyDuration, AssetType assetType);
		string GetAssetId(AssetIdentity asset);
		AssetCollection AddAssets(AssetCollection assets, bool isImport);
	    AssetCollection GetAssets(CategoryIdentity category, AssetType assetType);
		AssetIdentity GetAssetIdentity(AssetIdentity assetIdentity);
        DateTime GetAssetLastUpdatedTime(AssetIdentity asset);
        AssetCollection GetAssetsByIdentities(StringCollection collection);
        AssetCollection GetAssetsByIdAndName(StringCollection assetIdCollection, StringCollection assetNameCollection, bool isAssetDataRequired);
        AssetIdentityCollection GetAssetIdentitiesByCategories(PackageArtifactFilter packageArtifactFilter);
        AssetIdentityCollection GetAssetIdentitiesFromNameAndType(StringCollection names, AssetType assetType);
        /// <summary>
        /// The storage id is an Int16, so it must fit in the range -32768 to 32767.
        /// </summary>
        void UpdateAssetStorageId(AssetIdentity assetIdentity, Int16 storageId);
        bool DoesAssetExists(AssetIdentity assetIdentity);
	}
}
