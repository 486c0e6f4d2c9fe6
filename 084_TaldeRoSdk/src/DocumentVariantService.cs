/*
 * Exposes document type variant and activity variant operations as instance methods, each
 * forwarding its arguments unchanged to an IDocumentVariantService channel and handing back the
 * channel's result. Every method follows the same sequence: assert an unrestricted permission set,
 * build a fresh channel factory from the stored binding, create a channel, make one call, dispose
 * the factory, and finally revert the assertion. The only state shared between calls is the
 * binding chosen at construction. No channel or factory outlives a single method call, so this
 * class imposes no call order beyond passing a session id.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Resources;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Holds nothing but the binding, so an instance can be kept and reused; all network objects
    /// are created and torn down inside each method.
    /// </summary>
    public class DocumentVariantService
    {
        /// <summary>
        /// Assigned only by the binding constructor and never changed afterwards; with the
        /// parameterless constructor it stays null, and that null is what every method passes to
        /// CreateSdkDocumentVariantServiceChannelFactory.
        /// </summary>
        private Binding binding;
        /// <summary>
        /// Leaves the binding unset, so the channel factory method alone decides what a null
        /// binding means.
        /// </summary>
        public DocumentVariantService()
        {
            // Called in both constructors, so it has run before any method below can open a
            // channel.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Keeps the caller's binding for use by every later call on this instance.
        /// </summary>
        public DocumentVariantService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Saves a whole document type variant along with its options and returns the
        /// VariantIdentity the service reports, the same type the lookup, copy, lock and delete
        /// methods below take.
        /// </summary>
        [SecuritySafeCritical]
        public VariantIdentity SaveDocumentTypeVariant(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentVariantOptions options)
        {
            try
            {
                // The assertion lets the factory and channel work go ahead without every caller
                // further up the stack holding those permissions, and SecuritySafeCritical is what
                // lets transparent callers reach it. It must be reverted on this same frame, hence
                // the try/finally.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new factory per call: nothing is cached, so each method pays the setup cost
                // but never shares a channel with another call or thread. The using block disposes
                // the factory whether the call returns or throws.
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    // The result is obtained before the using block ends, so the factory is
                    // disposed only after the reply has arrived.
                    return channel.SaveDocumentTypeVariant(sessionId, documentTypeVariant, options);
                }
            }
            finally
            {
                // Runs after the factory is disposed and also when factory creation or the channel
                // call throws, so the assertion never outlives the method; any exception still
                // propagates to the caller.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Sends one variant together with a collection of child document type identities in a
        /// single call; nothing is returned, so a failure reaches the caller only as an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveVariantToDocumentTypes(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentTypeIdentityCollection childDocumentTypes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    channel.SaveVariantToDocumentTypes(sessionId, documentTypeVariant, childDocumentTypes);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches the full DocumentTypeVariant for one identity, whereas GetDocumentTypeVariants
        /// returns only summaries.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentTypeVariant GetDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    return channel.GetDocumentTypeVariant(sessionId, variantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a VariantSummaryCollection for one document type rather than full variant
        /// objects.
        /// </summary>
        [SecuritySafeCritical]
        public VariantSummaryCollection GetDocumentTypeVariants(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    return channel.GetDocumentTypeVariants(sessionId, documentTypeIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Needs both the owning variant identity and the activity variant identity, and returns
        /// the DocumentTypeActivityVariant the service gives back for them.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentTypeActivityVariant CopyActivityVariant(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    return channel.CopyActivityVariant(sessionId, documentVariantIdentity, activityVariantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the ActivityVariantIdentity the service reports for the added activity variant,
        /// the same type DeleteActivityVariant and CopyActivityVariant expect.
        /// </summary>
        [SecuritySafeCritical]
        public ActivityVariantIdentity AddActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    return channel.AddActivityVariant(sessionId, activityVariant);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Unlike AddActivityVariant, no separate identity is passed and nothing is returned; the
        /// whole object is sent as given.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    channel.UpdateActivityVariant(sessionId, activityVariant);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the same pair of identities as CopyActivityVariant; void, so errors surface only
        /// as exceptions.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteActivityVariant(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    channel.DeleteActivityVariant(sessionId, documentVariantIdentity, activityVariantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Lists activity variant summaries under one document variant identity.
        /// </summary>
        [SecuritySafeCritical]
        public ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    return channel.GetActivityVariantSummaryCollection(sessionId, variantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Removes a variant by identity with no return value, so success is known only by the
        /// absence of an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    channel.DeleteDocumentTypeVariant(sessionId, variantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a full DocumentTypeVariant rather than a VariantIdentity, unlike
        /// SaveDocumentTypeVariant.
        /// </summary>
        [SecuritySafeCritical]
        public DocumentTypeVariant CopyDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    return channel.CopyDocumentTypeVariant(sessionId, variantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Lock, unlock and the lock query each open their own factory, so any lock is tied to the
        /// session id and identity passed in, not to a channel kept by this object.
        /// </summary>
        [SecuritySafeCritical]
        public void LockDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    channel.LockDocumentTypeVariant(sessionId, variantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The force flag is passed through untouched; this method adds no checks of its own.
        /// </summary>
        [SecuritySafeCritical]
        public void UnlockDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity, bool force)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    channel.UnlockDocumentTypeVariant(sessionId, variantIdentity, force);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Answers with a ResourceIdentity rather than a bool, so callers inspect the returned
        /// value themselves.
        /// </summary>
        [SecuritySafeCritical]
        public ResourceIdentity IsDocumentTypeVariantLocked(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IDocumentVariantService> channelFactory = SdkServicesCommunicator.CreateSdkDocumentVariantServiceChannelFactory(this.binding))
                {
                    IDocumentVariantService channel = channelFactory.CreateChannel();
                    return channel.IsDocumentTypeVariantLocked(sessionId, variantIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
