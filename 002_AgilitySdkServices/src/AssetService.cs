using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using SDK = Agility.Sdk;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents actions related to asset handling
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Class need to have more methods")]
    public class AssetService : DefaultSdkServiceBehavior, IAssetService
    {
        /// <summary>
        /// Adds a new Asset.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="asset">The asset.</param>
        /// <returns>The unique id of the Asset being added.</returns>
        public AssetIdentity AddAsset(string sessionId, Asset asset)
        {
            // Stays null when the core returns no identity, so the caller gets null rather than an
            // empty identity object.
            AssetIdentity sdkReturnValue = null;

            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("asset", asset);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory
                    = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel::Assets.Asset coreAsset = asset.ConvertToCoreModel();

                    // Call the core service
                    var coreReturnValue = proxy.AddAsset(sessionId, coreAsset);
                    // Conversion runs only on a non-null core result; a null result falls through
                    // to return null.
                    if (coreReturnValue != null)
                    {
                        // Convert the core service result
                        sdkReturnValue = new AssetIdentity();
                        sdkReturnValue.ConvertFromCoreModel(coreReturnValue);
                    }

                    // The return sits inside the using block, so the channel factory is disposed
                    // before the value leaves the method.
                    return sdkReturnValue;
                }
            }
            catch (Exception ex)
            {
                // A null asset fails validation before any channel is opened and reaches the
                // caller as a fault like any core error.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the specified Asset.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetIdentity">The unique Identity of the Asset.</param>
        /// <returns>The Asset.</returns>
        public Asset GetAsset(string sessionId, AssetIdentity assetIdentity)
        {
            // Stays null when the identity has no id or the core finds no asset.
            Asset sdkAsset = null;

            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Assets.AssetIdentity coreAssetIdentity = assetIdentity.ConvertToCoreModel();

                    // An identity whose converted id is null or empty never reaches the core; the
                    // method then returns null without a remote call.
                    if (coreAssetIdentity != null && !string.IsNullOrEmpty(coreAssetIdentity.Id))
                    {
                        // Call the core service, and Convert the core service result
                        CoreModel.Assets.Asset coreAsset = proxy.GetAsset(sessionId, coreAssetIdentity);
                        if (coreAsset != null)
                        {
                            sdkAsset = new Asset();
                            // A new SDK asset is filled from the core asset, so the caller never
                            // holds the core object itself.
                            sdkAsset.ConvertFromCoreModel(coreAsset);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Validation, channel, call and conversion errors all reach the caller as one kind
                // of fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkAsset;
        }

        /// <summary>
        /// Gets the AssetSummaries in specified Category and having specified Asset Type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="category">The category.</param>
        /// <param name="assetType">Type of the asset.</param>
        /// <returns>The Asset Summaries.</returns>
        public AssetSummaryCollection GetAssetSummaries(string sessionId, CategoryIdentity category, short assetType)
        {
            // Starts empty so callers get an empty collection, not null, when the core returns
            // nothing.
            AssetSummaryCollection sdkAssetSummaries = new AssetSummaryCollection();

            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("category", category);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory
                    = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Categories.CategoryIdentity coreCategory
                        = category.ConvertToCoreModel();
                    // The short is cast straight to the core enum with no range check; a number
                    // with no matching member is passed on as it is.
                    var coreAssetType = (CoreModel.Enumerations.AssetType)assetType;

                    // Call the core service, and Convert the core service result
                    var coreReturnValue
                        = proxy.GetAssetSummaries(sessionId, coreCategory, coreAssetType);
                    if (coreReturnValue != null)
                    {
                        sdkAssetSummaries.ConvertFromCoreModel(coreReturnValue);
                    }

                    // Returned from inside the using block, so the factory is disposed first.
                    return sdkAssetSummaries;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the specified Asset.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="asset">The asset.</param>
        public void UpdateAsset(string sessionId, Asset asset)
        {
            // Nothing is returned; the only sign of failure is the fault thrown from the catch.
            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("asset", asset);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory
                    = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Assets.Asset coreAsset = asset.ConvertToCoreModel();

                    // Call the core service
                    proxy.UpdateAsset(sessionId, coreAsset);
                }
            }
            catch (Exception ex)
            {
                // Core update errors surface here as faults.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the specified asset.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="asset">The asset.</param>
        public void DeleteAsset(string sessionId, AssetIdentity asset)
        {
            // Only a null identity is rejected here; its content goes to the core unchecked.
            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("asset", asset);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory
                    = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Assets.AssetIdentity coreAsset = asset.ConvertToCoreModel();

                    // Call the core service
                    proxy.DeleteAsset(sessionId, coreAsset);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the id of the specified asset.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="asset">The asset.</param>
        /// <returns>The unique id of the asset.</returns>
        public string GetAssetId(string sessionId, AssetIdentity asset)
        {
            // Holds whatever id the core returns, null included, and stays null only if an
            // exception is thrown first.
            string result = null;

            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("asset", asset);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory
                    = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Assets.AssetIdentity coreAsset = asset.ConvertToCoreModel();

                    // Call the core service
                    result = proxy.GetAssetId(sessionId, coreAsset);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Reached only after a successful core call.
            return result;
        }

        /// <summary>
        /// Bulk add assets.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assets">The assets.</param>
        public void AddAssets(string sessionId, AssetCollection assets)
        {
            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("assets", assets);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory
                    = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    var coreAssets = new CoreModel.Assets.AssetCollection();
                    // Conversion writes into the core collection created above rather than
                    // returning a new one, so that instance must exist before this call.
                    assets.ConvertCollectionToCoreModel(coreAssets);

                    // Call the core service
                    proxy.AddAssets(sessionId, coreAssets, false);
                }
            }
            catch (Exception ex)
            {
                // A failure of the bulk call is reported as one fault for the whole collection.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the Assets in specified Category and having specified Asset Type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="category">The category.</param>
        /// <param name="assetType">Type of the asset.</param>
        /// <returns>The Asset Collection.</returns>
        public AssetCollection GetAssets(string sessionId, CategoryIdentity category, short assetType)
        {
            // Starts empty so callers get an empty collection, not null, when the core returns
            // nothing.
            var sdkAssets = new AssetCollection();

            try
            {
                // Validate parameters
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("category", category);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Categories.CategoryIdentity coreCategory = category.ConvertToCoreModel();
                    // The short is cast straight to the enum, the same as in GetAssetSummaries,
                    // with no range check.
                    var coreAssetType = (AssetType)assetType;

                    // Call the core service
                    var coreReturnValue = proxy.GetAssets(sessionId, coreCategory, coreAssetType);
                    // A null core result leaves the empty collection in place.
                    if (coreReturnValue != null)
                    {
                        sdkAssets.ConvertFromCoreModel(coreReturnValue);
                    }
                }

                // Returned after the factory has been disposed by the using block.
                return sdkAssets;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the asset image stream.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetIdentity">The asset identity.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <param name="desiredHeight">Height of the desired.</param>
        /// <param name="desiredWidth">Width of the desired.</param>
        /// <param name="imagePixelFormat">The image pixel format.</param>
        /// <returns>The image's stream.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        public System.IO.Stream GetAssetImage(
            string sessionId,
            SDK.Model.Assets.AssetIdentity assetIdentity,
            string mimeType,
            int desiredHeight,
            int desiredWidth,
            short imagePixelFormat)
        {
            // The caller receives the core's stream directly; it is not copied or wrapped here.
            try
            {
                // Validate parameters
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);
                Agility.Common.Validation
                    .ArgumentValidator.ValidateForNotNull("imagePixelFormat", imagePixelFormat);

                // Creates the channel to AssetService at the core 
                using (var coreAssetServiceChannelFactory
                    = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = coreAssetServiceChannelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Assets.AssetIdentity coreAssetIdentity = assetIdentity.ConvertToCoreModel();
                    // The short is cast straight to the pixel format enum; values with no member
                    // are passed through unchanged.
                    var coreImagePixelFormat = (ImagePixelFormat)imagePixelFormat;

                    // Call the core service
                    if (coreAssetIdentity != null && !string.IsNullOrEmpty(coreAssetIdentity.Id))
                    {
                        return proxy.GetAssetImage(
                            sessionId, 
                            coreAssetIdentity, 
                            mimeType, 
                            desiredHeight, 
                            desiredWidth, 
                            coreImagePixelFormat);
                    }
                }

                // Reached when the identity has no id; the caller then gets null instead of a
                // stream, without a remote call.
                return null;
            }
            catch (Exception ex)
            {
                // Stream retrieval errors are rethrown as faults, so a failing call never yields
                // null.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
