/*
 * Exposes asset operations by forwarding each call to a remote asset service over a channel built
 * for that one call. Every public method follows the same sequence: assert an unrestricted
 * permission set, create a channel factory from the stored binding, open a channel, and invoke the
 * remote operation of the same name with the caller's arguments unchanged. The factory is then
 * disposed and the assertion reverted in finally. The only state shared between calls is the
 * binding held by the instance, and no factory or channel is kept after a call. GetAssetImage is
 * the one method that reshapes a result before returning it.
 */
using System.IO;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Categories;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
    public class AssetService
    {
        /// <summary>
        /// Set once at construction and passed to every factory creation. It stays null when the
        /// parameterless constructor is used, and that null is what each call hands to the factory
        /// method.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetService" /> class using the default binding.
        /// </summary>
        public AssetService()
        {
            // Both constructors call this first, so it has run before any method of the instance
            // builds a channel.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetService" /> class using the binding specified.
        /// </summary>
        /// <param name="binding">The binding element.</param>
        public AssetService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            // The binding is stored as given, so a null argument leaves the instance in the same
            // state as the parameterless constructor.
            this.binding = binding;
        }

        /// <summary>
        /// This attribute lets security-transparent callers invoke the method even though it
        /// asserts permissions internally.
        /// </summary>
        [SecuritySafeCritical]
        public AssetIdentity AddAsset(string sessionId, Asset asset)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            // Asserting unrestricted permissions stops the permission stack walk at this frame.
            // Demands raised while building the channel and calling out then succeed even when a
            // caller further up lacks those permissions.
            permSet.Assert();
            // The assertion is taken before try, so finally only reverts an assertion that
            // actually succeeded.
            try
            {
                // A new factory is built for every call and disposed on leaving the block, so
                // nothing is reused between calls and the binding is read afresh each time.
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // The return value is obtained before the using block disposes the factory.
                    // The identity comes back from the remote operation as is.
                    return svc.CreateChannel().AddAsset(sessionId, asset);
                }
            }
            finally
            {
                // Runs on success and on exception, and removes the assertion so that later code
                // in this frame is again subject to normal permission checks.
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public Asset GetAsset(string sessionId, AssetIdentity assetIdentity)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // Uses the same per-call sequence as AddAsset. The asset returned is whatever
                    // the remote operation produces, passed back without inspection.
                    return svc.CreateChannel().GetAsset(sessionId, assetIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public AssetSummaryCollection GetAssetSummaries(string sessionId, CategoryIdentity category, short assetType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // The category and the short asset type are forwarded unconverted, with no
                    // range check on the type.
                    return svc.CreateChannel().GetAssetSummaries(sessionId, category, assetType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void UpdateAsset(string sessionId, Asset asset)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // Nothing is returned, so success shows only as the absence of an exception,
                    // which propagates out through finally.
                    svc.CreateChannel().UpdateAsset(sessionId, asset);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void DeleteAsset(string sessionId, AssetIdentity asset)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // Takes only the identity. As with the other void calls, a failing remote call
                    // surfaces as an exception after the assertion is reverted.
                    svc.CreateChannel().DeleteAsset(sessionId, asset);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string GetAssetId(string sessionId, AssetIdentity asset)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    return svc.CreateChannel().GetAssetId(sessionId, asset);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void AddAssets(string sessionId, AssetCollection assets)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // The whole collection is sent in one remote call on a single channel rather
                    // than one call per asset.
                    svc.CreateChannel().AddAssets(sessionId, assets);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public AssetCollection GetAssets(string sessionId, CategoryIdentity category, short assetType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // Takes the same arguments as GetAssetSummaries but returns an AssetCollection
                    // from a different remote operation.
                    return svc.CreateChannel().GetAssets(sessionId, category, assetType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The image is copied into memory inside the using block, so the returned stream does not
        /// depend on the factory. Height, width and pixel format are forwarded as given without any
        /// range check.
        /// </summary>
        [SecuritySafeCritical]
        public Stream GetAssetImage(string sessionId, AssetIdentity assetIdentity, string mimeType, int desiredHeight,
            int desiredWidth, short imagePixelFormat)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkAssetServiceChannelFactory(binding))
                {
                    // Evaluation is nested: the remote call runs first, its stream is passed to
                    // ConvertStreamToMemoryStream, and that result is what the method returns.
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(svc.CreateChannel().GetAssetImage(sessionId, assetIdentity, mimeType, desiredHeight, desiredWidth, imagePixelFormat));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
