/*
 * Wraps a remote integration service behind a plain class: each public method forwards its
 * arguments unchanged to the matching operation of an IIntegrationService channel and hands back
 * the reply. Every call follows the same fixed sequence: assert an unrestricted permission set,
 * build a channel factory from the stored binding, open a channel, make exactly one call, dispose
 * the factory, then revert the assert in a finally block. The only state shared between calls is
 * the binding chosen at construction. No factory or channel is kept between calls, so on this side
 * no call depends on an earlier one.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Holds no connection of its own; each method opens and tears down its own factory, so one
    /// instance can serve any number of calls, and exceptions from the factory or the remote call
    /// reach the caller because the methods catch nothing.
    /// </summary>
    public class IntegrationService
    {
        /// <summary>
        /// Binding handed to every factory the methods create; only the second constructor sets it,
        /// so after the parameterless constructor it stays null and that null is what the
        /// communicator receives.
        /// </summary>
        Binding binding;

        /// <summary>
        /// Runs the WcfUtilities setup on each construction, so it has happened before any method
        /// here can open a channel; the binding field keeps its default of null.
        /// </summary>
        public IntegrationService ()
        {
            WcfUtilities.SetSecurityProtocol ();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, then keeps the given binding for every
        /// later call; it is stored as passed, with no null check.
        /// </summary>
        public IntegrationService (Binding binding)
        {
            WcfUtilities.SetSecurityProtocol ();
            this.binding = binding;
        }

        /// <summary>
        /// The attribute lets security-transparent callers reach this method even though it
        /// performs the critical Assert below; every method in the class carries it for the same
        /// reason.
        /// </summary>
        [SecuritySafeCritical]
        public MappedIntegrationEventCollection GetIntegrationEventMappings(string sessionId, IntegrationSiteIdentity integrationSite)
        {
            try
            {
                // Asserting an unrestricted set stops code access security stack walks at this
                // frame, so demands raised while building the factory and calling the service
                // succeed even when callers higher up the stack lack those permissions.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                // A fresh factory per call, disposed when the using block ends; it is created
                // after the Assert so any permission demands it raises fall under the assertion.
                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    // The reply is taken from the channel before the using block disposes the
                    // factory, so the caller receives the result of a completed call; the channel
                    // itself is not stored anywhere.
                    return factory.CreateChannel().GetIntegrationEventMappings(sessionId, integrationSite);
                }
            }
            finally
            {
                // Removes the assertion whether the call returns or throws, pairing each Assert
                // with exactly one revert; a second Assert in the same frame without a revert in
                // between would throw.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Single-event counterpart of the collection lookup above: the event identity goes to the
        /// service unchanged and the mapped event comes back exactly as the channel returns it.
        /// </summary>
        [SecuritySafeCritical]
        public MappedIntegrationEvent GetIntegrationEventMapping(string sessionId, IntegrationEventIdentity integrationEvent)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationEventMapping(sessionId, integrationEvent);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Lists sites for the given add-in identity; GetIntegrationSites2 at the end of the class
        /// takes an extra category id and calls a separate service operation.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationSiteCollection GetIntegrationSites(string sessionId, IntegrationAddInIdentity addInEntity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationSites(sessionId, addInEntity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Looks up one site by IntegrationSiteIdentity; the method below does the same with
        /// IntegrationSiteIdentity2 through a differently named operation, so callers pick the
        /// method by which identity type they hold.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationSite GetIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationSite(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Kept apart from GetIntegrationSite because the two identity types go to two distinct
        /// service operations, not to one overloaded call.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationSite GetIntegrationSite2(string sessionId, IntegrationSiteIdentity2 integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationSite2(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the service's answer as is; a failed call surfaces as an exception rather than
        /// as false, since nothing here catches it.
        /// </summary>
        [SecuritySafeCritical]
        public bool IsIntegrationSiteInUse(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().IsIntegrationSiteInUse(sessionId, integrationSiteIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// There is no reply to return, so the using block only makes the call; the overwrite flag
        /// is passed through without being read here.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateIntegrationEventMapping(string sessionId, bool overwrite, MappedIntegrationEvent mappedIntegrationEvent)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    factory.CreateChannel().UpdateIntegrationEventMapping(sessionId, overwrite, mappedIntegrationEvent);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the identity the service replies with, which has the same type the lookup,
        /// in-use and delete methods of this class take for a site.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationSiteIdentity AddIntegrationSite(string sessionId, IntegrationSite integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().AddIntegrationSite(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Mirrors UpdateIntegrationEventMapping for sites: the same overwrite pass-through and no
        /// result.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateIntegrationSite(string sessionId, bool overwrite, IntegrationSite integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    factory.CreateChannel().UpdateIntegrationSite(sessionId, overwrite, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a MappedIntegrationEventIdentity, whereas the delete method below takes the
        /// whole MappedIntegrationEvent rather than an identity.
        /// </summary>
        [SecuritySafeCritical]
        public MappedIntegrationEventIdentity AddIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().AddIntegrationEventMapping(sessionId, mappedIntegrationEvent);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void DeleteIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    factory.CreateChannel().DeleteIntegrationEventMapping(sessionId, mappedIntegrationEvent);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends only the site identity; whether the site is in use is asked through
        /// IsIntegrationSiteInUse, which this method does not call.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    factory.CreateChannel().DeleteIntegrationSite(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gives a yes-or-no answer for a whole site, while ValidateIntegrationSite further down
        /// takes the same argument type and returns a results object instead.
        /// </summary>
        [SecuritySafeCritical]
        public bool IsValidSite(string sessionId, IntegrationSite integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().IsValidSite(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the site as an IntegrationSiteIdentity, while the category and metadata lookups
        /// below take an IntegrationSiteSummary; all three arguments are forwarded in the order the
        /// operation declares them.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationEventCollection GetIntegrationEvents(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteIdentity integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationEvents(sessionId, eventCategory, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Needs an IntegrationSiteSummary rather than an identity, as GetIntegrationMetadata does,
        /// so callers must hold a summary object for these two calls.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationEventCategories(sessionId, eventCategory, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Pairs the site summary with an IntegrationEventIdentity2, the only method in the class
        /// that takes that event identity type.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationDataCollection GetIntegrationMetadata(string sessionId, IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationMetadata(sessionId, integrationSite, integrationEvent);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the service's IntegrationSiteValidationResults object unchanged; nothing here
        /// inspects it or turns it into an exception.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationSiteValidationResults ValidateIntegrationSite(string sessionId, IntegrationSite integrationSite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().ValidateIntegrationSite(sessionId, integrationSite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The only lookup keyed by a plain site name string and a short integration type instead
        /// of an identity object; both values are forwarded without any check.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationAssociationCollection GetIntegrationAssociations(string sessionId, string siteName, short integrationType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationAssociations(sessionId, siteName, integrationType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same add-in lookup as GetIntegrationSites plus a category id string, sent through its
        /// own service operation with the same assert, factory, call and revert sequence as every
        /// other method.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationSiteCollection GetIntegrationSites2(string sessionId, IntegrationAddInIdentity addInEntity, string categoryId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IIntegrationService> factory = SdkServicesCommunicator.CreateSdkIntegrationServiceChannelFactory(binding))
                {
                    return factory.CreateChannel().GetIntegrationSites2(sessionId, addInEntity, categoryId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
