/*
 * Client-side wrapper around a remote entity service contract. Each method makes exactly one
 * remote call through a freshly created channel factory and returns the remote result unchanged,
 * or nothing for the void methods. Around each call an unrestricted permission set is asserted on
 * the method's frame, and it is reverted in a finally block after the factory has been disposed.
 * The binding set at construction is the only state shared by the methods. Definitions, instances,
 * fields and list items are identified by the identity types passed in and returned, which is how
 * results of one call feed arguments of another.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Entities;
using DalsaTix.Common.Utilities;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    public class EntityService
    {
        /// <summary>
        /// Passed to SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory by every method.
        /// It is left null by the parameterless constructor.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Both constructors call WcfUtilities.SetSecurityProtocol first, so it has run before any
        /// method of this instance creates a factory.
        /// </summary>
        public EntityService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        public EntityService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        [SecuritySafeCritical]
        public EntityInstance GetEntityInstance(string sessionId, EntityInstanceIdentity entityInstanceIdentity, bool performActions, string language)
        {
            // The assert lets permission demands raised during factory creation, the remote call
            // and factory disposal stop at this frame. It lasts until RevertAssert in the finally
            // block.
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                // One factory per call, so no channel survives between methods. The return
                // expression is evaluated before the using block disposes the factory.
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    // performActions and language are forwarded unchanged. This side applies no
                    // default when language is null or empty.
                    return webService.GetEntityInstance(sessionId, entityInstanceIdentity, performActions, language);
                }
            }
            finally
            {
                // Always runs, whether the call returns or throws, so the assert ends with this
                // method. Exceptions from factory creation, channel creation or the call are not
                // caught.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a single EntityInstanceIdentity for the key fields.
        /// GetEntityInstancesUsingKeyFields sends the same arguments and returns a collection of
        /// summaries instead.
        /// </summary>
        [SecuritySafeCritical]
        public EntityInstanceIdentity GetEntityInstanceUsingKeyFields(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, EntityInstanceFieldCollection keyFields)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityInstanceUsingKeyFields(sessionId, entityDefinitionIdentity, keyFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same inputs as GetEntityInstanceUsingKeyFields, but the result is an
        /// EntityInstanceSummaryCollection rather than one identity.
        /// </summary>
        [SecuritySafeCritical]
        public EntityInstanceSummaryCollection GetEntityInstancesUsingKeyFields(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, EntityInstanceFieldCollection keyFields)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityInstancesUsingKeyFields(sessionId, entityDefinitionIdentity, keyFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Void: nothing comes back from the remote call, so the only sign of failure is an
        /// exception passing through the finally block.
        /// </summary>
        [SecuritySafeCritical]
        public void SetEntityInstanceFields(string sessionId, EntityInstanceIdentity entityInstance, EntityInstanceFieldCollection requiredFields)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    webService.SetEntityInstanceFields(sessionId, entityInstance, requiredFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The EntityFieldIdentityCollection names which fields to fetch, and the values come back
        /// as an EntityInstanceFieldCollection. That is the same type SetEntityInstanceFields
        /// sends.
        /// </summary>
        [SecuritySafeCritical]
        public EntityInstanceFieldCollection GetEntityInstanceFields(string sessionId, EntityInstanceIdentity entityInstance, EntityFieldIdentityCollection requiredFields)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityInstanceFields(sessionId, entityInstance, requiredFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Needs only the definition identity. The relationships object comes back from the remote
        /// service unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public EntityDefinitionRelationships GetEntityDefinitionRelationships(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityDefinitionRelationships(sessionId, entityDefinitionIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Void. The instance, list and attribute collection are forwarded together, and failures
        /// surface only as exceptions.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteEntityInstanceListItem(string sessionId, EntityInstanceIdentity entityInstanceIdentity, EntityListIdentity entityListIdentity, EntityListItemAttributeCollection entityListItemAttributes)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    webService.DeleteEntityInstanceListItem(sessionId, entityInstanceIdentity, entityListIdentity, entityListItemAttributes);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends a whole EntityDefinition and returns its EntityDefinitionIdentity, which is the
        /// argument type the other definition methods take.
        /// </summary>
        [SecuritySafeCritical]
        public EntityDefinitionIdentity AddEntityDefinition(string sessionId, EntityDefinition entityDefinition)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.AddEntityDefinition(sessionId, entityDefinition);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The overwrite flag goes to the remote service as given. How it affects the update is not
        /// decided on this side, and nothing is returned.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateEntityDefinition(string sessionId, EntityDefinition entityDefinition, bool overwrite)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    webService.UpdateEntityDefinition(sessionId, entityDefinition, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Unlike GetEntityDefinitionRelationships, this call also takes a language, which is
        /// forwarded unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public EntityDefinition GetEntityDefinition(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, string language)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityDefinition(sessionId, entityDefinitionIdentity, language);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the remote service's bool as is, with no local interpretation of false.
        /// </summary>
        [SecuritySafeCritical]
        public bool DeleteEntityDefinition(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.DeleteEntityDefinition(sessionId, entityDefinitionIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes and returns a full EntityInstance. AddEntityInstance2 instead builds from a
        /// definition identity plus fields and returns only the identity.
        /// </summary>
        [SecuritySafeCritical]
        public EntityInstance AddEntityInstance(string sessionId, EntityInstance entityInstance)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.AddEntityInstance(sessionId, entityInstance);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The filter is forwarded unchanged, and full instances come back as an
        /// EntityInstanceCollection.
        /// </summary>
        [SecuritySafeCritical]
        public EntityInstanceCollection GetEntityInstances(string sessionId, EntityInstanceFilter entityInstanceFilter)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityInstances(sessionId, entityInstanceFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Void. Only the instance identity is sent, and exceptions are the only failure signal.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteEntityInstance(string sessionId, EntityInstanceIdentity entityInstanceIdentity)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    webService.DeleteEntityInstance(sessionId, entityInstanceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns identities only. Their collection type is what GetEntityDefinitionsList takes to
        /// fetch the full definitions.
        /// </summary>
        [SecuritySafeCritical]
        public EntityDefinitionIdentityCollection GetEntityDefinitions(string sessionId, EntityFilter entityFilter)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityDefinitions(sessionId, entityFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Void. The overwrite flag is forwarded with the instance, and any failure surfaces as an
        /// exception through the finally block.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateEntityInstance(string sessionId, EntityInstance entityInstance, bool overwrite)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    webService.UpdateEntityInstance(sessionId, entityInstance, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes an EntityDefinitionIdentityCollection, for example one returned by
        /// GetEntityDefinitions, and returns the full definitions.
        /// </summary>
        [SecuritySafeCritical]
        public EntityDefinitionCollection GetEntityDefinitionsList(string sessionId, EntityDefinitionIdentityCollection entityDefinitionsIdentities)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.GetEntityDefinitionsList(sessionId, entityDefinitionsIdentities);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the definition identity, field values and language separately rather than a built
        /// EntityInstance, and returns only the new instance's identity.
        /// </summary>
        [SecuritySafeCritical]
        public EntityInstanceIdentity AddEntityInstance2(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, EntityInstanceFieldCollection entityInstanceFields, string language)
        {
            var outLogon = new PermissionSet(PermissionState.Unrestricted);
            outLogon.Assert();
            try
            {
                using (var service = SdkServicesCommunicator.CreateSdkEntityServiceChannelFactory(binding))
                {
                    var webService = service.CreateChannel();
                    return webService.AddEntityInstance2(sessionId, entityDefinitionIdentity, entityInstanceFields, language);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
