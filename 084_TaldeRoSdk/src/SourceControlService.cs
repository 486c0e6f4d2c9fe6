/*
 * Forwards five source control operations to an ISourceControlService channel, creating one fresh
 * channel factory per call from the binding fixed at construction. Each method asserts an
 * unrestricted permission set and makes its single call inside a using block. It reverts the
 * assertion in a finally block, so failures propagate to the caller only after the revert.
 */
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.SourceControl;

// ReSharper disable CheckNamespace

/* *************************
 * DO NOT RENAME NAMESPACE *
 ***************************/

namespace TaldeRo.Sdk
{
    public class SourceControlService
    {
        /// <summary>
        /// Being readonly, the binding chosen by the constructor cannot change afterwards. The
        /// parameterless constructor leaves it null, and that null still reaches
        /// CreateSdkSourceControlServiceChannelFactory.
        /// </summary>
        private readonly Binding binding;

        /// <summary>
        /// Initializes a new instance of the SourceControlService class
        /// </summary>
        public SourceControlService()
        {
            // Called in both constructors, so it has run before any method of this instance
            // creates a factory.
            WcfUtilities.SetSecurityProtocol();
        }

        public SourceControlService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Returns nothing, and item and addPackageOptions go to the service unchanged. A failure
        /// is visible to the caller only as an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void AddPackage(string sessionId, SourceControlItem item, AddPackageOptions addPackageOptions)
        {
            try
            {
                // Asserted before the factory is created, so factory creation, the channel call
                // and the factory's disposal all run under it.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISourceControlService> channelFactory = SdkServicesCommunicator.CreateSdkSourceControlServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddPackage(sessionId, item, addPackageOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The only method here with a result. The StringCollection is returned from inside the
        /// using block, before the factory is disposed.
        /// </summary>
        [SecuritySafeCritical]
        public StringCollection GetWorkingFolders(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISourceControlService> channelFactory = SdkServicesCommunicator.CreateSdkSourceControlServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetWorkingFolders(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// checkoutAssociatedItems is forwarded as a plain flag; this method does nothing different
        /// for true or false.
        /// </summary>
        [SecuritySafeCritical]
        public void CheckoutItem(string sessionId, SourceControlItem item, bool checkoutAssociatedItems)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISourceControlService> channelFactory = SdkServicesCommunicator.CreateSdkSourceControlServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().CheckoutItem(sessionId, item, checkoutAssociatedItems);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// force is forwarded unchanged and is not used in this method itself.
        /// </summary>
        [SecuritySafeCritical]
        public void UndoCheckoutItem(string sessionId, SourceControlItem item, bool force)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISourceControlService> channelFactory = SdkServicesCommunicator.CreateSdkSourceControlServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UndoCheckoutItem(sessionId, item, force);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void CheckinItem(string sessionId, SourceControlItem item, CheckinOptions checkinOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISourceControlService> channelFactory = SdkServicesCommunicator.CreateSdkSourceControlServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().CheckinItem(sessionId, item, checkinOptions);
                }
            }
            finally
            {
                // Reverting in finally keeps the assertion from outliving a checkin that throws.
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
