/*
 * Exposes asset operations as a service. Each public method checks its arguments and the caller's
 * session, hands the work to a newly created AssetWriter or AssetReader, and converts any
 * exception into a fault through ExceptionHandler before it reaches the client. Add paths pass the
 * data through ValidateSvgFile, fill in missing identity ids and stamp LastModifiedDate before
 * writing. Lookups by identity go through InternalGetAsset, which turns an AssetNotFound user
 * error into a null result so callers can skip missing assets. GetCaptureSolutionDataStream copies
 * an asset's bytes into a temporary file that is removed once the returned stream is closed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services;
using Exception = System.Exception;

[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
public class AssetService : DefaultServiceBehavior, IAssetService
{
    /// <summary>
    /// Checks run in this order: non-null asset, session with create permission on assets, then the
    /// SVG check. An id is assigned only after all of them pass, so a rejected call leaves the
    /// caller's asset unchanged. The same Identity object that came in is returned, now carrying
    /// the id.
    /// </summary>
    public AssetIdentity AddAsset(string sessionId, Asset asset)
    {
        try
        {
            // The null check sits inside the try, so a null asset reaches the client as a
            // processed fault and not as a raw exception.
            ArgumentValidator.ValidateForNotNull(nameof(asset), asset);
            SessionValidator.Validate(ref sessionId, false, AclType.Asset, PermissionType.Create);
            ValidationHelper.ValidateSvgFile(asset.AssetData, null, asset.Identity.Name);
            // Id is filled only when it is null, empty or whitespace; a caller-supplied id is kept
            // as it is.
            GenerateAssetId(asset);

            var assetWriter = new AssetWriter();
            // DateTime.Now stores local time, not UTC.
            asset.LastModifiedDate = DateTime.Now;
            assetWriter.AddAsset(asset, false);
            return asset.Identity;
        }
        catch (Exception ex)
        {
            // ProcessExceptionAsFault returns the fault object, which is then thrown here.
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Returns null instead of failing when the reader reports AssetNotFound; other errors become
    /// faults. The assetIdentity null check runs before the try, so its exception is not passed
    /// through ExceptionHandler.
    /// </summary>
    public Asset GetAsset(string sessionId, AssetIdentity assetIdentity)
    {
        ArgumentValidator.ValidateForNotNull(nameof(assetIdentity), assetIdentity);
        Asset asset = null;

        try
        {
            SessionValidator.Validate(ref sessionId, false, AclType.Asset, PermissionType.Create);

            asset = InternalGetAsset(assetIdentity);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return asset;
    }

    /// <summary>
    /// Session validation here covers both the asset and category-asset ACL types and returns a
    /// resource, which is stored on the filter. That resource is passed to CheckCategoryAccess for
    /// the requested category before the reader is queried with the same filter.
    /// </summary>
    public AssetSummaryCollection GetAssetSummaries(string sessionId, CategoryIdentity category,
        AssetType assetType)
    {
        ArgumentValidator.ValidateForNotNull(nameof(category), category);
        AssetSummaryCollection assetSummaries = null;

        try
        {
            var assetFilter = new AssetFilter();
            assetFilter.Category = category;
            assetFilter.AssetType = assetType;

            var aclTypeCollection = new AclTypeCollection { AclType.Asset, AclType.Category_Asset };

            assetFilter.Resource =
                SessionValidator.Validate(ref sessionId, aclTypeCollection, PermissionType.Create, false, false, true);

            var categoryReader = new Categories.CategoryAccessor();
            categoryReader.CheckCategoryAccess(category, assetFilter.Resource);

            var assetReader = new AssetReader();
            assetSummaries = assetReader.GetAssetSummaries(assetFilter);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return assetSummaries;
    }

    /// <summary>
    /// Unlike AddAsset, this method neither generates an id nor sets LastModifiedDate. The identity
    /// and timestamp sent by the caller go to the writer as they are.
    /// </summary>
    public void UpdateAsset(string sessionId, Asset asset)
    {
        ArgumentValidator.ValidateForNotNull(nameof(asset), asset);

        try
        {
            SessionValidator.Validate(ref sessionId, false, AclType.Asset, PermissionType.Create);
            ValidationHelper.ValidateSvgFile(asset.AssetData, null, asset.Identity.Name);
            var assetWriter = new AssetWriter();
            assetWriter.UpdateAsset(asset, false, false);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    public void DeleteAsset(string sessionId, AssetIdentity asset)
    {
        try
        {
            ArgumentValidator.ValidateForNotNull(nameof(asset), asset);
            SessionValidator.Validate(ref sessionId, false, AclType.Asset, PermissionType.Create);

            var assetWriter = new AssetWriter();
            assetWriter.DeleteAsset(asset);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    public string GetAssetId(string sessionId, AssetIdentity asset)
    {
        ArgumentValidator.ValidateForNotNull(nameof(asset), asset);
        var assetId = string.Empty;

        try
        {
            SessionValidator.Validate(ref sessionId, false, AclType.Asset, PermissionType.Create);

            var assetReader = new AssetReader();
            assetId = assetReader.GetAssetId(asset);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return assetId;
    }

    /// <summary>
    /// Ids are generated and a timestamp is set for every asset before the batch write. The writer
    /// returns the assets that conflicted. On an import these are returned to the caller. Otherwise
    /// any conflict becomes an AssetsConflict user fault that lists their names.
    /// </summary>
    public AssetCollection AddAssets(string sessionId, AssetCollection assets, bool isImport)
    {
        ArgumentValidator.ValidateForNotNull("asset", assets);

        try
        {
            SessionValidator.Validate(ref sessionId, false, AclType.Asset, PermissionType.Create);

            GenerateAssetIds(assets);

            var assetWriter = new AssetWriter();
            foreach (var asset in assets)
            {
                // Each asset gets its own DateTime.Now call, so timestamps within one batch can
                // differ slightly.
                asset.LastModifiedDate = DateTime.Now;
            }

            var conflictAssets = assetWriter.AddAssets(assets, isImport);
            // With no conflicts, the writer's empty collection is what the caller gets back.
            if (conflictAssets.Count > 0 && !isImport)
            {
                var conflictsAssetNames = string.Empty;
                foreach (var asset in conflictAssets)
                {
                    // Each name is preceded by a newline, so the text starts with a line break.
                    // Conflicts on A and B yield newline, A, newline, B.
                    conflictsAssetNames += Environment.NewLine + asset.Identity.Name;
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.AssetsConflict, null,
                    conflictsAssetNames), true);
            }

            return conflictAssets;
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Checks the session's asset create permission, then returns whatever the reader gives for
    /// this category and asset type.
    /// </summary>
    public AssetCollection GetAssets(string sessionId, CategoryIdentity category, AssetType assetType)
    {
        ArgumentValidator.ValidateForNotNull(nameof(category), category);
        var assets = new AssetCollection();

        try
        {
            SessionValidator.Validate(ref sessionId, false, AclType.Asset, PermissionType.Create);

            var assetReader = new AssetReader();
            assets = assetReader.GetAssets(category, assetType);
            return assets;
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// The reader's return value is not used. The caller gets back the same identity object it
    /// passed in, after the reader has been called with it.
    /// </summary>
    public AssetIdentity GetAssetIdentity(string sessionId, AssetIdentity assetIdentity)
    {
        try
        {
            ArgumentValidator.ValidateForNotNull(nameof(assetIdentity), assetIdentity);
            SessionValidator.Validate(ref sessionId, false);

            var assetReader = new AssetReader();
            assetReader.GetAssetIdentity(assetIdentity);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return assetIdentity;
    }

    /// <summary>
    /// Takes no session id and does no session validation. Identities are looked up one at a time,
    /// and those that raise AssetNotFound are skipped. The result keeps input order but can be
    /// shorter than the input.
    /// </summary>
    public AssetCollection GetAssets(AssetIdentityCollection assets)
    {
        ArgumentValidator.ValidateForNotNull(nameof(assets), assets);
        var returnAssets = new AssetCollection();

        try
        {
            foreach (var assetIdentity in assets)
            {
                var asset = InternalGetAsset(assetIdentity);
                if (asset != null)
                {
                    returnAssets.Add(asset);
                }
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return returnAssets;
    }

    /// <summary>
    /// The session is validated without an ACL type or permission, unlike the create-permission
    /// checks above.
    /// </summary>
    public DateTime GetAssetLastUpdatedTime(string sessionId, AssetIdentity asset)
    {
        ArgumentValidator.ValidateForNotNull(nameof(asset), asset);

        try
        {
            SessionValidator.Validate(ref sessionId, false);
            var assetReader = new AssetReader();
            return assetReader.GetAssetLastUpdatedTime(asset);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Returns null when the reader yields no asset or an asset without data. Unlike GetAsset, an
    /// AssetNotFound error from the reader is not caught here and becomes a fault. Otherwise the
    /// raw data is rendered by CaptureDocumentProcessor with the requested MIME type, size and
    /// pixel format.
    /// </summary>
    public Stream GetAssetImage(string sessionId, AssetIdentity assetIdentity, string mimeType, int desiredHeight,
        int desiredWidth, ImagePixelFormat imagePixelFormat)
    {
        ArgumentValidator.ValidateForNotNull(nameof(assetIdentity), assetIdentity);
        ArgumentValidator.ValidateForNotNull(nameof(imagePixelFormat), imagePixelFormat);

        try
        {
            SessionValidator.Validate(ref sessionId, false);

            var assetReader = new AssetReader();
            var asset = assetReader.GetAsset(assetIdentity);
            if (asset == null || asset.AssetData == null)
            {
                return null;
            }

            var documentProcessor = new CaptureDocumentProcessor();
            return documentProcessor.GetAssetImage(sessionId, asset.AssetData, mimeType, desiredHeight, desiredWidth,
                imagePixelFormat);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
        Justification = "Stream needs to be returned to client hence should not be closed")]
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode",
        Justification = "Required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Required")]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
        Justification = "Stream needs to be returned to client hence should not be closed")]
    internal Stream GetCaptureSolutionDataStream(string sessionId, AssetIdentity assetIdentity)
    {
        // The bytes go into a GUID-named file in the output folder, which is created if absent.
        // The file is opened with DeleteOnClose, so it disappears when the returned stream is
        // disposed. The caller owns that stream and must dispose it.
        var filePath = FileAccessor.GetOutputFolder;
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }

        var memoryStream = (Stream)new FileStream(Path.Combine(filePath, Guid.NewGuid().ToString()),
            FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
        try
        {
            // Calling the public GetAsset brings its session validation and fault conversion
            // along. If it returns null, the AssetData access throws, and the catch below handles
            // that.
            var asset = GetAsset(sessionId, assetIdentity);
            memoryStream.Write(asset.AssetData, 0, asset.AssetData.Length);
        }
        catch (Exception ex)
        {
            // Because of DeleteOnClose, disposing here also deletes the temporary file before the
            // fault is thrown.
            memoryStream.Dispose();
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
        finally
        {
            // After the dispose in the failure path, CanSeek is false, so the rewind is skipped.
            if (memoryStream.CanSeek)
            {
                // Rewinds so the caller reads from the first byte.
                memoryStream.Position = 0;
                memoryStream.Flush();
            }
        }

        return memoryStream;
    }

    /// <summary>
    /// Only a UserException with AssetNotFound is swallowed, yielding null. Other user errors are
    /// rethrown with their stack, and other exception types pass straight through.
    /// </summary>
    private Asset InternalGetAsset(AssetIdentity assetIdentity)
    {
        Asset asset = null;

        try
        {
            var assetReader = new AssetReader();
            asset = assetReader.GetAsset(assetIdentity);
        }
        catch (UserException userException)
        {
            if (userException.ErrorCode != ErrorCode.AssetNotFound)
            {
                throw;
            }
        }

        return asset;
    }

    private void GenerateAssetId(Asset asset)
    {
        if (string.IsNullOrWhiteSpace(asset.Identity.Id))
        {
            asset.Identity.Id = BinaryConverter.GenerateGuid();
        }
    }

    private void GenerateAssetIds(AssetCollection assets)
    {
        foreach (var asset in assets)
        {
            GenerateAssetId(asset);
        }
    }
}
