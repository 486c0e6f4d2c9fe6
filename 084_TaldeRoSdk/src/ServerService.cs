using System;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.CurrencyCodes;
using Agility.Sdk.Model.CloudExtract;
using Agility.Sdk.Model.AIProxyServices;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// This class provides an interface for client applications to use when communicating with the Dalsatix.
    /// </summary>
    public class ServerService
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used. Every call passes it unchanged to
        /// the channel factory helper, so that helper decides which transport to use when none is
        /// given.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// The constructor used when communicating locally (in the same space, usually)
        /// </summary>
        public ServerService()
        {
            // The security protocol is set before any channel can be created. This way the first
            // call made through this instance already uses it.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// The constructor to use when communicating with this using a non TCP binding.
        /// </summary>
        /// <param name="binding">The binding to connect with.</param>
        public ServerService(Binding binding)
        {
            // The protocol is set before the binding is stored, the same as in the parameterless
            // constructor. Both constructors therefore leave the process in the same state.
            WcfUtilities.SetSecurityProtocol();
            // The binding is kept as given, with no copy or null check, and every later call
            // reuses this one instance.
            this.binding = binding;
        }

        /// <summary>
        /// Gets an object that provides information on the server settings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>Information relating to the structure of the ServerSettings type.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.ServerSettings GetServerSettings(string sessionId)
        {
            // Every method in this class follows this pattern: assert full trust, create a new
            // factory, make one call, dispose the factory, then revert the assert in finally. Keep
            // that order when adding members.
            try
            {
                // The assert ends the permission stack walk at this frame. Callers that lack a
                // permission the channel code demands still pass those demands until RevertAssert
                // runs. The assert comes before the factory is created, so creating the factory is
                // covered as well.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                // Each call builds and disposes its own factory, so no channel state is shared
                // between calls or threads. The cost is one factory setup per request.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    // The return value is taken before the factory is disposed, so the result
                    // leaves this method with the factory already closed. Callers must not expect
                    // a live connection behind the returned object.
                    return channelFactory.CreateChannel().GetServerSettings(sessionId);
                }
            }
            finally
            {
                // This runs on success and on every exception, including faults from the remote
                // call. That keeps the full-trust assert from outliving this method on the current
                // frame.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets an object that provides information on the server settings with some optimisations to do with returning the license usage.
        /// This method should only be used in new code as it is optimised and returns less information than the legacy GetServerSettings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>Information relating to the structure of the ServerSettings type.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.ServerSettings2 GetServerSettings2(string sessionId)
        {
            try
            {
                // Same assert, factory and revert sequence as GetServerSettings; only the remote
                // operation differs.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    // This is the ServerSettings2 variant of the call; its shape differs from the
                    // one GetServerSettings returns.
                    return channelFactory.CreateChannel().GetServerSettings2(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets an object that provides information on the server settings with some optimisations to do with returning the license usage.
        /// This method should only be used in new code as it is optimised and returns less information than the legacy GetServerSettings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="settingsSection">Determines which settings will be returned.</param>
        /// <returns>Information relating to the structure of the ServerSettings type.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.ServerSettings3 GetServerSettings3(string sessionId, short settingsSection)
        {
            // The section selector is passed through without range checking; the server interprets
            // its value.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    // Both arguments reach the remote call untouched.
                    return channelFactory.CreateChannel().GetServerSettings3(sessionId, settingsSection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets scan&#160;&#247;&#160;verification and separate profile summaries.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A ScanVrsProfileIdentityCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId)
        {
            // Read-only listing of scan and verification profile identities.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetScanVrsProfiles(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets document conversion profile summaries.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A DocConversionProfileIdentityCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.DocConversionProfileIdentityCollection GetDocConversionProfiles(string sessionId)
        {
            // Returns identities only; fetching full profile details is done by other calls.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDocConversionProfiles(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets document conversion profile summaries, filtering based on user group access to the folders or webforms.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A DocConversionProfileSummaryCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.DocConversionProfileSummaryCollection GetDocConversionProfileSummaries(string sessionId)
        {
            // Returns a summary collection type, which differs from the identity collection
            // returned by GetDocConversionProfiles.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDocConversionProfileSummaries(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets all associations that the specified document conversion profile.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A DocumentConversionProfileAssociation object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.DocumentConversionProfileAssociations GetDocumentConversionProfileAssociations(string sessionId, Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity profileIdentity)
        {
            // The profile identity is forwarded unchanged; this client does no lookup or
            // validation.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDocumentConversionProfileAssociations(sessionId, profileIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the specified document conversion profile.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="identity">Identifies the profile to delete.</param>
        [SecuritySafeCritical]
        public void DeleteDocConversionProfile(string sessionId, Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity identity, bool force)
        {
            // Destructive call; the force flag is forwarded without interpretation.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    // A void call, so a failure on the server can only show up as an exception
                    // from the channel. The finally still reverts the assert in that case.
                    channelFactory.CreateChannel().DeleteDocConversionProfile(sessionId, identity, force);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a listing of PDF generation profiles that are currently available on the server.
        /// </summary>
        /// <param name="sessionId">The session serviced by the reqest.</param>
        /// <returns>A PdfGenerationProfileIdentityCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentityCollection GetPdfProfileIdentities(string sessionId)
        {
            // Read-only listing of PDF generation profiles.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetPdfProfileIdentities(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets separation profiles.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A SeparationProfileIdentityCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId)
        {
            // Read-only listing of separation profiles.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSeparationProfiles(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves information related to a specified lookup qualifier.
        /// </summary>
        /// <param name="lookupIdentity">An identity comprising the lookup's ID and from and to dates.</param>
        /// <returns>A Lookup object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Lookups.Lookup GetLookup(Agility.Sdk.Model.Lookups.LookupIdentity lookupIdentity)
        {
            // This method takes no session ID; only the lookup identity is sent.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    // The remote operation receives just the identity argument.
                    return channelFactory.CreateChannel().GetLookup(lookupIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves information about all available lookup qualifiers to which the specified session had access.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="lookupFilter">An object of filter that should be applied to the returned collection.
        /// </param>
        /// <returns>A LookupSummaryCollection object containing brief information about all the available lookups to which the session had access.
        /// </returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Lookups.LookupSummaryCollection GetLookups(string sessionId, Agility.Sdk.Model.Lookups.LookupFilter lookupFilter)
        {
            // The filter is forwarded as given, null included; this client applies no default.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetLookups(sessionId, lookupFilter);
                }                
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a lookup qualifier.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="lookup">Information on the lookup qualifier to be added.</param>
        [SecuritySafeCritical]
        public void AddLookup(string sessionId, Agility.Sdk.Model.Lookups.Lookup lookup)
        {
            // Adds the lookup; no result is returned to the caller.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddLookup(sessionId, lookup);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a lookup qualifier.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="lookup">Information on the lookup qualifier to be updated.</param>
        /// <param name="overwrite">False to prevent the qualifier from being updated if it has been modified by another user after you retrieved it.</param>
        [SecuritySafeCritical]
        public void UpdateLookup(string sessionId, Agility.Sdk.Model.Lookups.Lookup lookup, bool overwrite)
        {
            // The overwrite flag is forwarded unchanged. Its meaning for concurrent edits is
            // decided by the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateLookup(sessionId, lookup, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the specified lookup qualifier.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="lookupIdentity">An identity for the qualifier to be deleted.</param>
        /// <returns><c>True</c> if the lookup qualifier was deleted, <c>false</c> if one or more categories of which it is a member are locked. 
        /// If it is false, you will need to delete the qualifier manually from within Designer.</returns>
        [SecuritySafeCritical]
        public bool DeleteLookup(string sessionId, Agility.Sdk.Model.Lookups.LookupIdentity lookupIdentity)
        {
            // The boolean result comes straight from the server and is not checked here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().DeleteLookup(sessionId, lookupIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Method to add a new text code.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply</param>
        /// <param name="textCode">The text code to be added, including new default data if required.</param>
        [SecuritySafeCritical]
        public void AddTextCode(string sessionId, Agility.Sdk.Model.Server.TextCodes.TextCode textCode)
        {
            // Forwards the text code object unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddTextCode(sessionId, textCode);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a text code.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply</param>
        /// <param name="textCode">The new version of the text code to update the current version with.</param>
        /// <param name="overwrite">Determines if the text code should be overwritten if changed by another user.</param>
        [SecuritySafeCritical]
        public void UpdateTextCode(string sessionId, Agility.Sdk.Model.Server.TextCodes.TextCode textCode, bool overwrite)
        {
            // The overwrite flag passes straight through, as in the other update calls.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateTextCode(sessionId, textCode, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets text codes database content.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="textCodeFilter">Filter to apply to the text code list.</param>
        /// <returns>A TextCodeCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.TextCodes.TextCodeCollection GetTextCodes(string sessionId, Agility.Sdk.Model.Server.TextCodes.TextCodeFilter textCodeFilter)
        {
            // The text code filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetTextCodes(sessionId, textCodeFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a text code by its ID.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="textCodeID">The ID for this text code.</param>
        /// <returns>A TextCode object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.TextCodes.TextCode GetTextCode(string sessionId, string textCodeID)
        {
            // The text code ID string is sent as given; empty or null values are not checked here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetTextCode(sessionId, textCodeID);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a text code.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply</param>
        /// <param name="textCodeID">The ID of the text code being deleted.</param>
        [SecuritySafeCritical]
        public void DeleteTextCode(string sessionId, string textCodeID)
        {
            // The deletion is done by the server; no result comes back.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteTextCode(sessionId, textCodeID);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Add a new currency code.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="currencyCode">The new CurrencyCode to be added.</param>
        [SecuritySafeCritical]
        public void AddCurrencyCode(string sessionId, CurrencyCode currencyCode)
        {
            // CurrencyCode resolves through the CurrencyCodes using directive rather than a full
            // namespace.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddCurrencyCode(sessionId, currencyCode);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a currency code.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="currencyCode">The new CurrencyCode.</param>
        /// <param name="overwrite">Determines if the option code should be overwritten if changed by another user.</param>
        [SecuritySafeCritical]
        public void UpdateCurrencyCode(string sessionId, CurrencyCode currencyCode, bool overwrite)
        {
            // The overwrite flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateCurrencyCode(sessionId, currencyCode, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets currency codes.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A CurrencyCodeCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.CurrencyCodes.CurrencyCodeCollection GetCurrencyCodes(string sessionId)
        {
            // Read-only listing of currency codes.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetCurrencyCodes(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a currency code.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="currencyCode">Currency code of the CurrencyCode to be deleted.</param>
        /// <returns>True if the CurrencyCode was deleted, otherwise false.</returns>
        [SecuritySafeCritical]
        public bool DeleteCurrencyCode(string sessionId, string currencyCode)
        {
            // The parameter is a code string, not a CurrencyCode object; the boolean comes
            // straight from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().DeleteCurrencyCode(sessionId, currencyCode);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a server setting.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="serverSettingInformation">A ServerSetting object that contains the updated setting information.</param>
        [SecuritySafeCritical]
        public void UpdateServerSettings(string sessionId, Agility.Sdk.Model.Server.ServerSettings serverSettingInformation)
        {
            // This takes the original ServerSettings type; the numbered variants below take newer
            // types.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateServerSettings(sessionId, serverSettingInformation);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a server setting.  This method should only be used in new code as it is optimised and requires less information than the legacy UpdateServerSettings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="serverSettingInformation2">A ServerSetting2 object that contains the updated setting information.</param>
        [SecuritySafeCritical]
        public void UpdateServerSettings2(string sessionId, Agility.Sdk.Model.Server.ServerSettings2 serverSettingInformation2)
        {
            // Takes ServerSettings2, so the result from GetServerSettings2 fits here directly.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateServerSettings2(sessionId, serverSettingInformation2);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a server setting.  This method should only be used in new code as it is optimised and requires less information than the other UpdateServerSettings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="serverSettingInformation">A ServerSetting3 object that contains the updated setting information.</param>
        [SecuritySafeCritical]
        public void UpdateServerSettings3(string sessionId, Agility.Sdk.Model.Server.ServerSettings3 serverSettingInformation)
        {
            // Takes ServerSettings3 with no section selector.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateServerSettings3(sessionId, serverSettingInformation);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a server setting.  This method should only be used in new code as it is optimised and requires less information than the other UpdateServerSettings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="serverSettingInformation">A ServerSetting3 object that contains the updated setting information.</param>
        /// <param name="settingsSection">Determines which settings will be updated.</param>
        [SecuritySafeCritical]
        public string UpdateServerSettings4(string sessionId, Agility.Sdk.Model.Server.ServerSettings3 serverSettingInformation, short settingsSection)
        {
            // The only settings update that returns a value, and it also takes a section selector.
            // The string comes back from the server unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().UpdateServerSettings4(sessionId, serverSettingInformation, settingsSection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Creates the Resource extension table if it does not currently exist, and returns its schema.  If the table
        /// already exists, an exception will be thrown.  Additional entities must be added through the Designer.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>An EntityDefinition object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Entities.EntityDefinition GetResourceEntityDefinition(string sessionId)
        {
            // A single remote call covers both the create and the fetch of the schema.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetResourceEntityDefinition(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of the cultures in use.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A CultureCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.CultureCollection GetCultures(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetCultures(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the Server ID.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>The Server ID.</returns>
        [SecuritySafeCritical]
        public string GetServerId(string sessionId)
        {
            // The server ID string is returned as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetServerId(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets exception objects from Runtime.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="exceptionFilter">Determines what exceptions to return.</param>
        /// <returns>A ProcessExceptionCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ProcessExceptionCollection GetExceptions(string sessionId, short exceptionFilter)
        {
            // The exception filter is a raw short and is passed through unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetExceptions(sessionId, exceptionFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the specified navigation menu.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenuIdentity">Identifies the menu to delete.</param>
        /// <param name="categoryIdentity">Identifies the folder associated with this menu, if it is associated.</param>
        [SecuritySafeCritical]
        public void DeleteNavigationMenu(string sessionId, Agility.Sdk.Model.Navigation.NavigationMenuIdentity navigationMenuIdentity, Agility.Sdk.Model.Categories.CategoryIdentity categoryIdentity)
        {
            // The category identity is forwarded even when it may not apply; the server handles
            // that.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteNavigationMenu(sessionId, navigationMenuIdentity, categoryIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a navigation menu.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenu">The new Navigation Menu to replace the existing matching menu.</param>
        /// <param name="newNavigationMenuId">New navigation menu ID if name changed, otherwise NULL.</param>
        [SecuritySafeCritical]
        public void UpdateNavigationMenu(string sessionId, Agility.Sdk.Model.Navigation.NavigationMenu navigationMenu, string newNavigationMenuId)
        {
            // The new ID argument is forwarded as given, null included.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateNavigationMenu(sessionId, navigationMenu, newNavigationMenuId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the specified navigation menu.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenu">The new Navigation Menu.</param>
        /// <returns>The ID of the newly added record.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentity AddNavigationMenu(string sessionId, Agility.Sdk.Model.Navigation.NavigationMenu navigationMenu)
        {
            // Returns the identity created on the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddNavigationMenu(sessionId, navigationMenu);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates an allowed process.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="allowedProcess">Information on allowed process to be updated.</param>
        /// <param name="quickAppProcessSettings">Project settings for quick apps.</param>
        /// <param name="associatedBusinessRule">Business rule for quick apps.</param>
        [SecuritySafeCritical]
        public void UpdateQuickAppProcessSettings(string sessionId, Agility.Sdk.Model.Processes.AllowedProcess allowedProcess, Agility.Sdk.Model.QuickApps.QuickAppProcessSettings quickAppProcessSettings, Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity associatedBusinessRule)
        {
            // Four arguments are passed in order to a single remote operation.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateQuickAppProcessSettings(sessionId, allowedProcess, quickAppProcessSettings, associatedBusinessRule);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

    /// <summary>
    /// Gets a collection of available navigation controls.
    /// </summary>
    /// <param name="sessionId">Identifies the session to which the return values apply.</param>
    /// <returns>A list of navigation controls.</returns>
    [SecuritySafeCritical]
    public Agility.Sdk.Model.Navigation.NavigationControlCollection GetNavigationControls(string sessionId)
    {
      // Uses the short PermissionSet and PermissionState names brought in by the using directives.
      // It behaves the same as the fully qualified form used elsewhere.
      try
      {
        // Same full-trust assert as the other members.
        new PermissionSet(PermissionState.Unrestricted).Assert();
        using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
        {
          return channelFactory.CreateChannel().GetNavigationControls(sessionId);
        }
      }
      finally
      {
        // Reverts the assert on every exit path.
        CodeAccessPermission.RevertAssert();
      }
    }

        /// <summary>
        /// Gets a collection of all available navigation menus.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenuFilter">A NavigationMenuFilter object that specifies the filtering parameters.</param>
        /// <returns>A NavigationMenuIdentityCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentityCollection GetNavigationMenus(string sessionId, Agility.Sdk.Model.Forms.NavigationMenuFilter navigationMenuFilter)
        {
            // The filter type comes from the Forms namespace, unlike the navigation model types
            // used elsewhere.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetNavigationMenus(sessionId, navigationMenuFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the physical information relating to the specified navigation menu.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenuIdentity">Unique identifier for the navigation menu to be retrieved.</param>
        /// <returns>A NavigationMenu object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Navigation.NavigationMenu GetNavigationMenu(string sessionId, Agility.Sdk.Model.Navigation.NavigationMenuIdentity navigationMenuIdentity)
        {
            // Returns the original NavigationMenu model; GetNavigationMenu2 returns the newer
            // model.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetNavigationMenu(sessionId, navigationMenuIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of available session variables.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="sessionVariableFilter">Object that determines which session variables will be retrieved.</param>
        /// <returns>A SessionVariableCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.SessionVariableCollection GetSessionVariables(string sessionId, Agility.Sdk.Model.Variables.SessionVariableFilter sessionVariableFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSessionVariables(sessionId, sessionVariableFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a new session variable.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="sessionVariable">The new session variable to be added.</param>
        [SecuritySafeCritical]
        public void AddSessionVariable(string sessionId, Agility.Sdk.Model.Variables.SessionVariable sessionVariable)
        {
            // No result is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddSessionVariable(sessionId, sessionVariable);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the definition of a session variable.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="sessionVariable">The new version of the session variable to overwrite the existing version.</param>
        [SecuritySafeCritical]
        public void UpdateSessionVariable(string sessionId, Agility.Sdk.Model.Variables.SessionVariable sessionVariable)
        {
            // This update has no overwrite flag.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateSessionVariable(sessionId, sessionVariable);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a session variable.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="sessionVariableIdentity">Unique identifier for the session variable to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteSessionVariable(string sessionId, Agility.Sdk.Model.Variables.SessionVariableIdentity sessionVariableIdentity)
        {
            // Deletes by identity on the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteSessionVariable(sessionId, sessionVariableIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a collection of skill levels.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="skillLevelCollection">The collection of skill levels to be updated.</param>
        [SecuritySafeCritical]
        public void UpdateSkillLevels(string sessionId, Agility.Sdk.Model.Server.SkillLevelCollection skillLevelCollection, bool overwrite)
        {
            // The whole collection goes out in a single call, with the overwrite flag alongside
            // it.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateSkillLevels(sessionId, skillLevelCollection, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the Resource extension table, including any data that may exist in it.  This action cannot be undone.</summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="entityDefinitionIdentity">The name of the entity to delete.</param>
        [SecuritySafeCritical]
        public void DeleteResourceExtensionEntity(string sessionId, Agility.Sdk.Model.Entities.EntityDefinitionIdentity entityDefinitionIdentity)
        {
            // The deletion is done remotely. This client holds no state that needs clearing
            // afterwards.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteResourceExtensionEntity(sessionId, entityDefinitionIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of regular expressions, accessible to the specified session.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A RegularExpressionCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.RegularExpressionCollection GetRegularExpressions(string sessionId)
        {
            // Returns the original collection type; GetRegularExpressions2 returns the newer type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetRegularExpressions(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets full information on a regular expression on the server.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="regularExpressionIdentity">The name (Identity) for the regular expression.</param>
        /// <returns>A RegularExpression2 object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.RegularExpression2 GetRegularExpression(string sessionId, Agility.Sdk.Model.Server.RegularExpressionIdentity regularExpressionIdentity)
        {
            // Returns RegularExpression2 even though this is the unnumbered method name.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetRegularExpression(sessionId, regularExpressionIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of regular expressions, accessible to the specified session.  This returns information on regular expressions in a manner closer to that in which it is stored in the database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A RegularExpression2Collection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.RegularExpression2Collection GetRegularExpressions2(string sessionId)
        {
            // Returns the numbered collection type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetRegularExpressions2(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a regular expression to the database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="expressionToAdd">The RegularExpression object containing data to add to the database.</param>
        [SecuritySafeCritical]
        public void AddRegularExpression(string sessionId, Agility.Sdk.Model.Server.RegularExpression2 expressionToAdd)
        {
            // Takes the RegularExpression2 type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddRegularExpression(sessionId, expressionToAdd);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates an existing regular expression in the database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="expressionToUpdate">The RegularExpression object containing the updated data.</param>
        [SecuritySafeCritical]
        public void UpdateRegularExpression(string sessionId, Agility.Sdk.Model.Server.RegularExpression2 expressionToUpdate)
        {
            // Same model type as AddRegularExpression.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateRegularExpression(sessionId, expressionToUpdate);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a Regular Expression from the server.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="identity">The ID of the expression to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteRegularExpression(string sessionId, Agility.Sdk.Model.Server.RegularExpressionIdentity identity)
        {
            // Deletes by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteRegularExpression(sessionId, identity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates conditional text.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="conditionText">The condition text.</param>
        /// <param name="variables">The variables used to evaluate the condition text</param>
        /// <returns>A ConditionValidationResult object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.ConditionValidationResult ValidateConditionText(string sessionId, string conditionText, Agility.Sdk.Model.Variables.InputVariableCollection variables)
        {
            // The condition is validated remotely and the result is returned unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ValidateConditionText(sessionId, conditionText, variables);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        /// <summary>
        /// Gets work allocation rule models filtered by access control.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="workAllocationFilter">The parameters that specify the filter behaviour.</param>
        /// <returns>A WorkAllocationRuleSummaryCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleSummaryCollection GetWorkAllocationRules(string sessionId, Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleFilter workAllocationFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetWorkAllocationRules(sessionId, workAllocationFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a DAS connection string to the current known collection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="connectionString">The new string to be added to the collection.</param>
        [SecuritySafeCritical]
        public void AddDASConnectionString(string sessionId, string connectionString)
        {
            // The connection string is forwarded as a plain string and is not validated here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddDASConnectionString(sessionId, connectionString);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a DAS connection string from the current known collection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="connectionString">The string to be removed from the collection.</param>
        [SecuritySafeCritical]
        public void DeleteDASConnectionString(string sessionId, string connectionString)
        {
            // Removal is matched by the server using the string value.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteDASConnectionString(sessionId, connectionString);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a DAS connection string within the current known collection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="connectionString">The new DAS connection string.</param>
        /// <param name="oldConnectionString">The connection string being modified.</param>
        [SecuritySafeCritical]
        public void UpdateDASConnectionString(string sessionId, string connectionString, string oldConnectionString)
        {
            // New value first, old value second; swapping these arguments would reverse the
            // update.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateDASConnectionString(sessionId, connectionString, oldConnectionString);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the current collection of DAS connection strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A collection of DAS connection strings.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.StringCollection GetDASConnectionStrings(string sessionId)
        {
            // Returns the server's string collection.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDASConnectionStrings(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the specified job schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobSchedule">A JobSchedule object that contains the new job schedule information.</param>
        /// <returns>A JobScheduleIdentity object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity AddJobSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.JobSchedule jobSchedule)
        {
            // Returns the identity assigned on the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddJobSchedule(sessionId, jobSchedule);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the specified schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="newSchedule">A Schedule object that contains the new schedule information.</param>
        /// <returns>A ScheduleIdentity object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.JobSchedulers.ScheduleIdentity AddSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.NewSchedule newSchedule)
        {
            // Takes a NewSchedule model and returns its identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddSchedule(sessionId, newSchedule);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of time categories.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A TimeCategoryCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessCalendars.TimeCategoryCollection GetTimeCategories(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetTimeCategories(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets skill levels accessible by the current session.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A set of skill level values.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.SkillLevelCollection GetSkillLevels(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSkillLevels(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of server variables.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="serverVariablesFilter">Filtering parameters for variable retrieval.</param>
        /// <returns>A VariableSummaryCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.VariableSummaryCollection GetServerVariables(string sessionId, Agility.Sdk.Model.Server.ServerVariablesFilter serverVariablesFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetServerVariables(sessionId, serverVariablesFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a job schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobScheduleIdentity">The unique identifier for the job schedule to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteJobSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity)
        {
            // Deletes by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteJobSchedule(sessionId, jobScheduleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="scheduleIdentity">The unique identifier for the schedule to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.ScheduleIdentity scheduleIdentity)
        {
            // Deletes by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteSchedule(sessionId, scheduleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets an individual skill level.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="skillLevel">An integer that identifies the skill level to be returned.</param>
        /// <returns>A SkillLevel object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.SkillLevel GetSkillLevel(string sessionId, short skillLevel)
        {
            // The skill level is sent as a short, with no range check.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSkillLevel(sessionId, skillLevel);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of summary information relating to each of the available note types.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A NoteTypeCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.NoteTypeCollection GetNoteTypes(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetNoteTypes(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes all entries in the server audit log.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        [SecuritySafeCritical]
        public void RemoveAllAuditLogEntries(string sessionId)
        {
            // Clears the whole audit log in one remote call; nothing is confirmed here.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().RemoveAllAuditLogEntries(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Removes all completed jobs from the database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        [SecuritySafeCritical]
        public void RemoveAllCompletedJobs(string sessionId)
        {
            // Removes every completed job, with no filter.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().RemoveAllCompletedJobs(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Removes completed jobs from the database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="dateFrom">The earliest end date of the jobs to delete.</param>
        /// <param name="dateTo">The latest end date of the jobs to delete.</param>
        [SecuritySafeCritical]
        public void RemoveCompletedJobs(string sessionId, DateTime dateFrom, DateTime dateTo)
        {
            // The dates are sent as given; this client does not check their order or kind.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().RemoveCompletedJobs(sessionId, dateFrom, dateTo);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Removes audit log entries from the database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="auditType">An AuditType value that determines which entries to remove.</param>
        /// <param name="fromDate">The earliest end date of the entries to remove.</param>
        /// <param name="toDate">The latest end date of the entries to remove.</param>
        [SecuritySafeCritical]
        public void RemoveAuditLogEntries(string sessionId, short auditType, DateTime fromDate, DateTime toDate)
        {
            // The audit type is a raw short; the dates are forwarded unchecked.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().RemoveAuditLogEntries(sessionId, auditType, fromDate, toDate);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the saved auditing entries from the database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="auditTypes">A AuditTypeCollection object that determines that type of data to retrieve.</param>
        /// <param name="fromDate">The earliest start date of the audit data to retrieve.</param>
        /// <param name="toDate">The latest end date of the audit data to retrieve.</param>
        /// <returns>An AuditEntryCollection object containing audit data retrieved from the database.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Audit.AuditEntryCollection GetAuditEntries(string sessionId, Agility.Sdk.Model.Audit.AuditTypeCollection auditTypes, DateTime fromDate, DateTime toDate)
        {
            // The date range and types are forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuditEntries(sessionId, auditTypes, fromDate, toDate);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the types of audit available on the server.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>An AuditTypeCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Audit.AuditTypeCollection GetAuditEntryTypes(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuditEntryTypes(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the specified job schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobSchedule">A JobSchedule object that contains the updated job schedule information.</param>
        [SecuritySafeCritical]
        public void UpdateJobSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.JobSchedule jobSchedule)
        {
            // No overwrite flag is sent.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateJobSchedule(sessionId, jobSchedule);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }        

        /// <summary>
        /// Updates the specified schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="updatedSchedule">A Schedule object that contains the updated schedule information.</param>
        [SecuritySafeCritical]
        public void UpdateSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.UpdatedSchedule updatedSchedule)
        {
            // Takes an UpdatedSchedule model.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateSchedule(sessionId, updatedSchedule);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the specified server variable.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="variableSummary">A VariableSummary object containing the new variable's information.</param>
        [SecuritySafeCritical]
        public void AddServerVariable(string sessionId, Agility.Sdk.Model.Variables.VariableSummary variableSummary)
        {
            // No result is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddServerVariable(sessionId, variableSummary);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a server variable.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="variableSummary">A VariableSummary object that contains the new data that will replace the existing variable's data.</param>
        [SecuritySafeCritical]
        public void UpdateServerVariable(string sessionId, Agility.Sdk.Model.Variables.VariableSummary variableSummary)
        {
            // The whole variable summary is sent.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateServerVariable(sessionId, variableSummary);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates collection of server variable values
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>        
        /// <param name="updatedVariables">A collection of variables containing update data.</param>
        [SecuritySafeCritical]
        public void UpdateServerVariables(string sessionId, Agility.Sdk.Model.Variables.VariableValue2Collection updatedVariables)
        {
            // Sends the value collection in one call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateServerVariables(sessionId, updatedVariables);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a server variable.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="variableSummary">A VariableSummary object containing information on the variable to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteServerVariable(string sessionId, Agility.Sdk.Model.Variables.VariableSummary variableSummary)
        {
            // Deletion is keyed by the summary object rather than an identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteServerVariable(sessionId, variableSummary);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of job schedules identified by filtering criteria.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobScheduleFilter">Parameters to filter by.</param>
        /// <returns>A JobScheduleSummaryCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.JobSchedulers.JobScheduleSummaryCollection GetJobSchedules(string sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleFilter jobScheduleFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetJobSchedules(sessionId, jobScheduleFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a single job schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobScheduleIdentity">Unique identifier for the job schedule to be retrieved.</param>
        /// <returns>A JobSchedule object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.JobSchedulers.JobSchedule GetJobSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity)
        {
            // Fetches by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetJobSchedule(sessionId, jobScheduleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a single schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="scheduleIdentity">Unique identifier for the schedule to be retrieved.</param>
        /// <param name="categoryIdentity">The folder identifier for which the schedule was last invoked.</param>
        /// <returns>A Schedule object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.JobSchedulers.Schedule GetSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.ScheduleIdentity scheduleIdentity, Agility.Sdk.Model.Categories.CategoryIdentity categoryIdentity)
        {
            // Both identities are forwarded; the category is passed through as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSchedule(sessionId, scheduleIdentity, categoryIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the specified note type.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="noteType">Information relating to the note type to be added.</param>
        [SecuritySafeCritical]
        public void AddNoteType(string sessionId, Agility.Sdk.Model.Server.NoteType noteType)
        {
            // No result is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddNoteType(sessionId, noteType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Interrogates the runtime controller settings
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="componentIdentity">Version, culture, public key token, etc.</param>
        /// <returns>A DotNetComponent object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Component.DotNetComponent InterrogateDotNetComponent(string sessionId, Agility.Sdk.Model.Component.DotNetComponentIdentity componentIdentity)
        {
            // Inspection of the component happens remotely.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().InterrogateDotNetComponent(sessionId, componentIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Obtains a list of the methods accessible through the specified .NET controller.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="dotNetMethodIdentity">An identity object comprising a DotNetComponentIdentity, a namespace, a class and a method on the class.</param>
        /// <returns>A DotNetMethod object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Component.DotNetMethod InterrogateDotNetMethod(string sessionId, Agility.Sdk.Model.Component.DotNetMethodIdentity dotNetMethodIdentity)
        {
            // The method identity is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().InterrogateDotNetMethod(sessionId, dotNetMethodIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Tries to load a .NET runtime controller assembly for operation.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="componentIdentity">Version, culture, public key token, etc.</param>
        /// <returns>A DotNetComponent object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Component.DotNetComponent VerifyDotNetComponent(string sessionId, Agility.Sdk.Model.Component.DotNetComponentIdentity componentIdentity)
        {
            // Loading the assembly happens on the server, not in this process.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().VerifyDotNetComponent(sessionId, componentIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of class names from the specified .NET component.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="dotNetComponentIdentity">Identifies the specific .NET component.</param>
        /// <returns>A StringCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.StringCollection GetDotNetComponentClasses(string sessionId, Agility.Sdk.Model.Component.DotNetComponentIdentity dotNetComponentIdentity)
        {
            // Returns class names as a string collection.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDotNetComponentClasses(sessionId, dotNetComponentIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of .NET references available to the specified session.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="dotNetReferenceFilter">A DotNetReferenceFilter object that defines the filter to be applied.</param>
        /// <returns>A DotNetReferenceCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.References.DotNet.DotNetReferenceCollection GetDotNetReferences(string sessionId, Agility.Sdk.Model.References.DotNet.DotNetReferenceFilter dotNetReferenceFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDotNetReferences(sessionId, dotNetReferenceFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Interrogates the runtime controller settings for a class.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="dotNetClassIdentity">Identifying information for the class.</param>
        /// <returns>A DotNetClass object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Component.DotNetClass InterrogateDotNetClass(string sessionId, Agility.Sdk.Model.Component.DotNetClassIdentity dotNetClassIdentity)
        {
            // The class identity is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().InterrogateDotNetClass(sessionId, dotNetClassIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether the specified server variable is in use.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="variableIdentity">Information identifying the variable.</param>
        /// <returns>True if the variable is in use, otherwise false.</returns>
        [SecuritySafeCritical]
        public bool IsServerVariableInUse(string sessionId, Agility.Sdk.Model.Variables.VariableIdentity variableIdentity)
        {
            // The boolean comes straight from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().IsServerVariableInUse(sessionId, variableIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the variable associations.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="variableIdentity">Specifies a server variable to retrieve associations for.</param>
        /// <returns>A VariableAssociationCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.VariableAssociationCollection GetServerVariableAssociations(string sessionId, Agility.Sdk.Model.Variables.VariableIdentity variableIdentity)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetServerVariableAssociations(sessionId, variableIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the system variable associations.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="sessionVariableIdentity">Specifies a session variable to retrieve associations for.</param>
        /// <returns>A SessionVariableAssociationCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.SessionVariableAssociationCollection GetSessionVariableAssociations(string sessionId, Agility.Sdk.Model.Variables.SessionVariableIdentity sessionVariableIdentity)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSessionVariableAssociations(sessionId, sessionVariableIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the specified dot net reference available to the specified session.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="referenceIdentity">Unique identifier for the .NET reference.</param>
        /// <returns>A DotNetReference object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.References.DotNet.DotNetReference GetDotNetReference(string sessionId, Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity referenceIdentity)
        {
            // Fetches by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDotNetReference(sessionId, referenceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a web service reference.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="webServiceReference">An object identifying the Web Service reference to add.</param>
        [SecuritySafeCritical]
        public void AddWebServiceReference(string sessionId, Agility.Sdk.Model.References.WebServices.WebServiceReference webServiceReference)
        {
            // No result is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddWebServiceReference(sessionId, webServiceReference);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a web service reference.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="webServiceReference">An object identifying the Web Service reference to update.</param>
        /// <param name="regenerateProxy">If true an new proxy class will attempt to be generated before the web reference is updated.</param>
        [SecuritySafeCritical]
        public void UpdateWebServiceReference(string sessionId, Agility.Sdk.Model.References.WebServices.WebServiceReference webServiceReference, bool regenerateProxy)
        {
            // The regenerateProxy flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateWebServiceReference(sessionId, webServiceReference, regenerateProxy);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a web service reference.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="webServiceReferenceIdentity">Identifies a Web Service reference to delete.</param>
        [SecuritySafeCritical]
        public void DeleteWebServiceReference(string sessionId, Agility.Sdk.Model.References.WebServices.WebServiceReferenceIdentity webServiceReferenceIdentity)
        {
            // Deletes by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteWebServiceReference(sessionId, webServiceReferenceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a Web service model.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="webServiceReferenceIdentity">Identifies the Web Service model to retrieve.</param>
        /// <returns>A WebServiceReference object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.References.WebServices.WebServiceReference GetWebServiceReference(string sessionId, Agility.Sdk.Model.References.WebServices.WebServiceReferenceIdentity webServiceReferenceIdentity)
        {
            // Fetches by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetWebServiceReference(sessionId, webServiceReferenceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a set of Web service objects based on the supplied filter parameters.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="webServiceReferenceFilter">Holds the parameters to filter by.</param>
        /// <returns>A WebServiceReferenceCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.References.WebServices.WebServiceReferenceCollection GetWebServiceReferences(string sessionId, Agility.Sdk.Model.References.WebServices.WebServiceReferenceFilter webServiceReferenceFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetWebServiceReferences(sessionId, webServiceReferenceFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a .NET reference.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="dotNetReference">An object identifying the .NET reference to add.</param>
        [SecuritySafeCritical]
        public void AddDotNetReference(string sessionId, Agility.Sdk.Model.References.DotNet.DotNetReference dotNetReference)
        {
            // No result is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddDotNetReference(sessionId, dotNetReference);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a .NET reference.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="reference">An object identifying the .NET reference to update.</param>
        /// <param name="overwrite">Determines if we should overwrite records marked as out-of-date.</param>
        [SecuritySafeCritical]
        public void UpdateDotNetReference(string sessionId, Agility.Sdk.Model.References.DotNet.DotNetReference reference, bool overwrite)
        {
            // The overwrite flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateDotNetReference(sessionId, reference, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the product database version.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>The current production database schema number.</returns>
        [SecuritySafeCritical]
        public string GetProductDatabaseVersion(string sessionId)
        {
            // The version string is returned as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductDatabaseVersion(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the product version details.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A ProductVersionDetails object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.ProductVersionDetails GetProductVersionDetails(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductVersionDetails(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the information relating to the available thread pools.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A ThreadPoolCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ThreadPoolCollection GetThreadPools(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetThreadPools(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a list of the available scripting languages.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="scriptingEngineName">The reference name for the engine for which we want to retrieve language names.</param>
        /// <returns>The list of scripting languages.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Scripting.ScriptingLanguageCollection GetScriptingLanguages(string sessionId, string scriptingEngineName)
        {
            // The engine name is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetScriptingLanguages(sessionId, scriptingEngineName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a ScriptingSettings object containing details on the available scripting engines.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A ScriptingSettings object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.ScriptingSettings GetScriptingSettings(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetScriptingSettings(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Locks the specified job schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobScheduleIdentity">An object identifying the job schedule to be locked.</param>
        [SecuritySafeCritical]
        public void LockJobSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity)
        {
            // The lock is taken on the server; this client tracks no lock state.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().LockJobSchedule(sessionId, jobScheduleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Unlocks a specified job schedule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobScheduleIdentity">An object identifying the job schedule to be unlocked.</param>
        /// <param name="force">Determines if the job schedule is to be forcibly unlocked (overriding any locks).</param>
        [SecuritySafeCritical]
        public void UnlockJobSchedule(string sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity, bool force)
        {
            // The force flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UnlockJobSchedule(sessionId, jobScheduleIdentity, force);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the Installation Type from the product database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A ProductInstallationType enumeration converted into a short.</returns>
        [SecuritySafeCritical]
        public short GetInstallationType(string sessionId)
        {
            // The short value is returned without conversion to an enum.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetInstallationType(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Searches the entire site for a given text phrase.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="filter">Parameters to determine the filtering of items to be returned.</param>
        /// <returns>A collection of search results.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Search.SearchItemResultCollection SearchItems(string sessionId, Agility.Sdk.Model.Search.SearchItemsFilter filter)
        {
            // The search runs remotely.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().SearchItems(sessionId, filter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a work allocation rule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="workAllocationRule">The WorkAllocationRule to add.</param>
        [SecuritySafeCritical]
        public void AddWorkAllocationRule(string sessionId, Agility.Sdk.Model.WorkAllocation.WorkAllocationRule workAllocationRule)
        {
            // No result is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().AddWorkAllocationRule(sessionId, workAllocationRule);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a work allocation rule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="workAllocationRule">The new version of the WorkAllocationRule to replace the existing one.</param>
        /// <param name="overwrite">Whether or not to overwrite if the item is out of date.</param>
        [SecuritySafeCritical]
        public void UpdateWorkAllocationRule(string sessionId, Agility.Sdk.Model.WorkAllocation.WorkAllocationRule workAllocationRule, bool overwrite)
        {
            // The overwrite flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateWorkAllocationRule(sessionId, workAllocationRule, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a work allocation rule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="workAllocationRuleIdentity">Unique identifier for the record to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteWorkAllocationRule(string sessionId, Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            // Deletes by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteWorkAllocationRule(sessionId, workAllocationRuleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a work allocation rule.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="workAllocationRuleIdentity">Unique identifier for the record to be retrieved.</param>
        /// <returns>A WorkAllocationRule object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.WorkAllocation.WorkAllocationRule GetWorkAllocationRule(string sessionId, Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            // Fetches by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetWorkAllocationRule(sessionId, workAllocationRuleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a .NET reference.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="reference">An object identifying the .NET reference to delete.</param>
        [SecuritySafeCritical]
        public void DeleteDotNetReference(string sessionId, Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity reference)
        {
            // Deletes by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteDotNetReference(sessionId, reference);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates the specified VBScript.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="script">The script to be validated.</param>
        /// <returns>A VBScriptValidationResult object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.VBScriptValidationResult ValidateVBScript(string sessionId, string script)
        {
            // The script text is sent as is.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ValidateVBScript(sessionId, script);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates the specified .net script.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="script">The .NET script to be validated.</param>
        /// <returns>A DotNetScriptValidationResult object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.DotNetController.DotNetScriptValidationResult ValidateDotNetScript(string sessionId, Agility.Sdk.Model.DotNetController.DotNetScript script)
        {
            // The script object is sent as is.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ValidateDotNetScript(sessionId, script);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Interrogates the specified method.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="assemblyType">.NET controller or component.</param>
        /// <param name="method">A method on the specified .NET controller or component.</param>
        /// <returns>A MethodInfo object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.DotNet.MethodInfo GetDotNetMethodInfo(string sessionId, Agility.Sdk.Model.Server.AddIn assemblyType, Agility.Sdk.Model.DotNet.MethodIdentity method)
        {
            // The three arguments are forwarded in order.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDotNetMethodInfo(sessionId, assemblyType, method);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the supported server languages.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A set of supported languages.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.LanguageCollection GetServerLanguages(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetServerLanguages(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The product license settings
        /// </summary>
        /// <param name="sessionId">Encrypted session token</param>
        /// <param name="licenseKey">The product-specific public license key</param>
        /// <param name="options">Options that alter how the license is retrieved (eg online or offline)</param>
        /// <returns>A ProductLicenseSettings object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.License.ProductLicenseSettings GetProductLicenseSettings(string sessionId, string licenseKey, Agility.Sdk.Model.License.LicenseValidationOptions options)
        {
            // The license key and options are forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductLicenseSettings(sessionId, licenseKey, options);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// See SDK help
        /// </summary>
        /// <param name="sessionId">Encrypted session token</param>
        /// <returns>A ProductLicenseSettings object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.License.ProductLicenseSettings GetProductLicense(string sessionId)
        {
            // Session-scoped license query.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductLicense(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// See SDK help
        /// </summary>
        /// <returns>A ProductLicenseSettings object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.License.ProductLicenseSettings GetProductLicense2()
        {
            // This variant sends no session ID to the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductLicense2();
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// See SDK help
        /// </summary>
        /// <param name="sessionId">Encrypted session token</param>
        /// <returns>A LicenseServers object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.License.LicenseServers GetProductLicenseServers(string sessionId)
        {
            // Session-scoped query.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductLicenseServers(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// See SDK help
        /// </summary>
        /// <returns>A LicenseServers object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.License.LicenseServers GetProductLicenseServers2()
        {
            // This variant sends no session ID.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductLicenseServers2();
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// See SDK help.
        /// </summary>
        /// <param name="sessionId">Encrypted session token</param>
        /// <param name="licenseServers">License servers</param>
        [SecuritySafeCritical]
        public void UpdateProductLicenseServers(string sessionId, Agility.Sdk.Model.License.LicenseServers licenseServers)
        {
            // Session-scoped update.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateProductLicenseServers(sessionId, licenseServers);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// See SDK help.
        /// </summary>
        /// <param name="licenseServers">License servers</param>
        [SecuritySafeCritical]
        public void UpdateProductLicenseServers2(Agility.Sdk.Model.License.LicenseServers licenseServers)
        {
            // This variant sends no session ID.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateProductLicenseServers2(licenseServers);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// See SDK help.
        /// </summary>
        /// <param name="sessionId">Encrypted session token</param>
        /// <param name="licenseServer">The product-specific license server being queried</param>
        /// <param name="getExpiredLicenses">Boolean flag to identify whether requesting expired license too</param>
        /// <returns>A ProductLicenses collection.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.License.ProductLicenses GetProductLicenses(string sessionId, Agility.Sdk.Model.License.LicenseServer licenseServer, bool getExpiredLicenses = false)
        {
            // Defaults to false when the caller leaves out the last argument; the value is
            // forwarded as is.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductLicenses(sessionId, licenseServer, getExpiredLicenses);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether the specified web service reference is in use.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="webServiceReferenceIdentity">Identifies the Web service reference.</param>
        /// <returns>True if the web service reference is in use, false otherwise.</returns>
        [SecuritySafeCritical]
        public bool IsWebServiceReferenceInUse(string sessionId, Agility.Sdk.Model.References.WebServices.WebServiceReferenceIdentity webServiceReferenceIdentity)
        {
            // The boolean comes straight from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().IsWebServiceReferenceInUse(sessionId, webServiceReferenceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Obtains a package which contains data that will be requested by the options.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="options">The item that identifies what data and folders will be exported.</param>
        /// <returns>The exported data in bytes. Returns these as a package.</returns>
        [SecuritySafeCritical]
        public byte[] ExportPackage(string sessionId, Agility.Sdk.Model.Package.PackageExportOptions options)
        {
            // The whole package comes back as one byte array held in memory.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExportPackage(sessionId, options);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports data based on the parameters and package data specified.
        /// </summary>
        /// <param name="importParameter">The item that holds data and parameters for import.</param>
        [SecuritySafeCritical]
        public void ImportPackage(Agility.Sdk.Model.Package.ImportPackageParameter importParameter)
        {
            // The parameter object carries the session and data; there is no separate session
            // argument.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ImportPackage(importParameter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get information about package.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="packageData">The package data whose information wants to be retrieved.</param>
        /// <returns>The package information.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Package.PackageInformation GetPackageInformation(string sessionId, byte[] packageData)
        {
            // The whole package byte array is sent in one call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetPackageInformation(sessionId, packageData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// This is no longer used. Use ExecuteLoop2 instead.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="complexVariableValue">Identifies the repeating group collection variable value.</param>
        /// <param name="numberOfColumns">Number of columns.</param>
        /// <param name="startIndex">Start column.</param>
        /// <param name="varMembers">Identifies the column values.</param>
        /// <returns>The loop output.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.LoopOutput ExecuteLoop(string sessionId, object complexVariableValue, int numberOfColumns, double startIndex, Agility.Sdk.Model.Variables.ComplexVarColumnMappingCollection varMembers)
        {
            // The object argument is serialised by the channel as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExecuteLoop(sessionId, complexVariableValue, numberOfColumns, startIndex, varMembers);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates and executed the specified loop and returns output variable values.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="loopInput">Parameters to execute the loop with.</param>
        /// <returns>A LoopOutput object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.LoopOutput ExecuteLoop2(string sessionId, Agility.Sdk.Model.Server.LoopInput loopInput)
        {
            // Takes the LoopInput model.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExecuteLoop2(sessionId, loopInput);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends an e-mail message.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="emailInfo">An object containing information about the email to be sent.</param>
        /// <param name="smtpServerName">SMTP server name to use to send email.</param>
        [SecuritySafeCritical]
        public void SendEmail(string sessionId, Agility.Sdk.Model.Email.EmailInfo emailInfo, string smtpServerName)
        {
            // The SMTP server name is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SendEmail(sessionId, emailInfo, smtpServerName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends an email message
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="emailInfo">An object containing information about the email to be sent.</param>
        [SecuritySafeCritical]
        public void SendEmail2(string sessionId, Agility.Sdk.Model.Email.EmailInfo2 emailInfo)
        {
            // No server name is sent; only the EmailInfo2 model.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SendEmail2(sessionId, emailInfo);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends an e-mail message.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="emailInfo">An object containing information about the email to be sent.</param>
        /// <param name="smtpServerName">SMTP server name to use to send email.</param>
        /// <param name="inputVariables">Collection of variables to provide information for substitutions in email.</param>
        [SecuritySafeCritical]
        public void SendEmail3(string sessionId, Agility.Sdk.Model.Email.EmailInfo3 emailInfo, string smtpServerName, Agility.Sdk.Model.Variables.InputVariableCollection inputVariables)
        {
            // Input variables are forwarded for substitution on the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SendEmail3(sessionId, emailInfo, smtpServerName, inputVariables);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Executes the calculation node configuration.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="calculationNode">The configuration to execute.</param>
        /// <returns>An OutputVariableCollection, containing the results of execution.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.OutputVariableCollection ExecuteCalculationNode(string sessionId, Agility.Sdk.Model.Calculations.CalculationNode calculationNode)
        {
            // The calculation is executed remotely.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExecuteCalculationNode(sessionId, calculationNode);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validates a calculation configuration.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="calculationNode">A Calculation node object containing calculation node data.</param>
        /// <returns>A ConditionValidationResult object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.ConditionValidationResult ValidateCalculationNode(string sessionId, Agility.Sdk.Model.Calculations.CalculationNode calculationNode)
        {
            // Validation only; returns the result unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ValidateCalculationNode(sessionId, calculationNode);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the SLA Status
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A SLAStatusCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.SLAStatusCollection GetSLAStatuses(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSLAStatuses(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether the specified job schedule is locked.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="scheduleIdentity">Identifies the job schedule and its version.</param>
        /// <returns>A ResourceIdentity object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Resources.ResourceIdentity IsJobScheduleLocked(string sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity scheduleIdentity)
        {
            // Returns a ResourceIdentity rather than a boolean.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().IsJobScheduleLocked(sessionId, scheduleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the specified note type.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="noteTypeId">Identifies the note type ID.</param>
        [SecuritySafeCritical]
        public void DeleteNoteType(string sessionId, string noteTypeId)
        {
            // Deletes by ID string.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteNoteType(sessionId, noteTypeId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the specified note type.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="noteType">Specified note type.</param>
        [SecuritySafeCritical]
        public void UpdateNoteType(string sessionId, Agility.Sdk.Model.Server.NoteType noteType)
        {
            // No overwrite flag is sent.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateNoteType(sessionId, noteType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the specified notes.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="noteIds">Specified note IDs to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteNotes(string sessionId, Agility.Sdk.Model.Server.StringCollection noteIds)
        {
            // All IDs go in one call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteNotes(sessionId, noteIds);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the localisation strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="localisationIdentity">The object that contains multi identity details.</param>
        /// <returns>A collection of localisation string liaisons.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.LocalisationStringsCollection GetLocalisationStrings(string sessionId, Agility.Sdk.Model.Server.LocalisationIdentity localisationIdentity)
        {
            // The identity is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetLocalisationStrings(sessionId, localisationIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the localisation strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="localisationIdentity">The object that contains multi identity details.</param>
        /// <param name="localisationStrings">A collection of localisation string liaisons.</param>
        /// <remarks>Use this method if the web content being targeted for localisation is only available from a single folder.</remarks>
        [SecuritySafeCritical]
        public void SaveLocalisationStrings(string sessionId, Agility.Sdk.Model.Server.LocalisationIdentity localisationIdentity, Agility.Sdk.Model.Server.LocalisationStringsCollection localisationStrings)
        {
            // Single-folder variant using LocalisationIdentity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SaveLocalisationStrings(sessionId, localisationIdentity, localisationStrings);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the localisation strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="localisationIdentity">The object that contains multi identity details.</param>
        /// <param name="localisationStrings">A collection of localisation string liaisons.</param>
        /// <remarks>Use this method if the web content being targeted for localisation is only available from multiple folders.</remarks>
        [SecuritySafeCritical]
        public void SaveLocalisationStrings2(string sessionId, Agility.Sdk.Model.Server.LocalisationIdentity2 localisationIdentity, Agility.Sdk.Model.Server.LocalisationStringsCollection localisationStrings)
        {
            // Multi-folder variant using LocalisationIdentity2.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SaveLocalisationStrings2(sessionId, localisationIdentity, localisationStrings);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports work allocation rules.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="workAllocationRulesToImport">Work allocation rule to be imported.</param>
        /// <param name="overwrite">To overwrite existing work allocation rules.</param>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleImportErrorCollection ImportWorkAllocationRules(string sessionId, Agility.Sdk.Model.WorkAllocation.ExportedWorkAllocationRuleCollection workAllocationRulesToImport, bool overwrite)
        {
            // Returns the error collection from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ImportWorkAllocationRules(sessionId, workAllocationRulesToImport, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Executes a restful web method from the specified restful service.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="restfulService">Rest method of a given web service to be run.</param>
        /// <param name="inputs">Input parameters.</param>
        /// <param name="expressions">Xpath expressions used to obtain results.</param>
        /// <returns>The results of the restful method call.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.References.WebServices.RestfulServiceOutput ExecuteRestfulWebService(string sessionId, Agility.Sdk.Model.References.WebServices.RestfulService restfulService, Agility.Sdk.Model.References.WebServices.RestfulServiceInputCollection inputs, Agility.Sdk.Model.References.WebServices.RestfulServiceExpressionCollection expressions)
        {
            // The inputs and expressions are forwarded as separate collections.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExecuteRestfulWebService(sessionId, restfulService, inputs, expressions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Executes a restful web method from the specified restful service.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="restfulServiceInput">Restful web method to be run along with inputs and expressions information.</param>
        /// <returns>The results of the restful method call.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.References.WebServices.RestfulServiceOutputData ExecuteRestfulWebService2(string sessionId, Agility.Sdk.Model.References.WebServices.RestfulServiceInputData restfulServiceInput)
        {
            // A single combined input model is sent.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExecuteRestfulWebService2(sessionId, restfulServiceInput);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports localisation strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="localisationStringsToImport">Localisation string to be imported.</param>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.LocalisationStringsImportErrorCollection ImportLocalisationStrings(string sessionId, Agility.Sdk.Model.Server.ExportedLocalisationStringsCollection localisationStringsToImport)
        {
            // Returns import errors.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ImportLocalisationStrings(sessionId, localisationStringsToImport);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports localisation strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="localisationStringsToImport">Localisation string to be imported.</param>
        /// <param name="autoReleaseForms">Auto release webforms.</param>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.LocalisationStringsImportErrorCollection ImportLocalisationStrings2(string sessionId, Agility.Sdk.Model.Server.ExportedLocalisationStringsCollection localisationStringsToImport, bool autoReleaseForms)
        {
            // The autoReleaseForms flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ImportLocalisationStrings2(sessionId, localisationStringsToImport, autoReleaseForms);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the specified navigation menu 2.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenuIdentity">Unique identifier for the navigation menu to be retrieved.</param>
        /// <returns>A NavigationMenu2 object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Navigation.NavigationMenu2 GetNavigationMenu2(string sessionId, Agility.Sdk.Model.Navigation.NavigationMenuIdentity navigationMenuIdentity)
        {
            // Returns the NavigationMenu2 model.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetNavigationMenu2(sessionId, navigationMenuIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the specified navigation menu 2.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenu">The new Navigation Menu 2.</param>
        /// <returns>The ID of the newly added record.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentity AddNavigationMenu2(string sessionId, Agility.Sdk.Model.Navigation.NavigationMenu2 navigationMenu)
        {
            // Returns the identity assigned on the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddNavigationMenu2(sessionId, navigationMenu);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a navigation menu 2.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="navigationMenu">The new Navigation Menu 2 to replace the existing matching menu.</param>
        /// <param name="newNavigationMenuId">New navigation menu ID if name changed, otherwise NULL.</param>
        [SecuritySafeCritical]
        public void UpdateNavigationMenu2(string sessionId, Agility.Sdk.Model.Navigation.NavigationMenu2 navigationMenu, string newNavigationMenuId)
        {
            // The new ID is forwarded as given, null included.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateNavigationMenu2(sessionId, navigationMenu, newNavigationMenuId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a snapshot of the tasks.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A snapshot of the system tasks.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.WorkerTaskSummaryCollection GetSystemTasks(string sessionId)
        {
            // Returns the original summary type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSystemTasks(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a snapshot of the MonitorReportingCount table.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A snapshot of the MonitorReportingCount table.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.MonitorReportingCountCollection GetMonitorReportingCounts(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetMonitorReportingCounts(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a snapshot of the tasks.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A snapshot of the system tasks.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.WorkerTaskSummary2Collection GetSystemTasks2(string sessionId)
        {
            // Returns the numbered summary type.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSystemTasks2(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a snapshot of the non-system tasks.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A snapshot of the non-system tasks.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.FailedNonSystemTasksCollection GetFailedNonSystemTasks(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetFailedNonSystemTasks(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Activates all the failed non-system tasks.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="nonSystemTasksFilter">Non-system tasks filter.</param>
        [SecuritySafeCritical]
        public void ActivateFailedNonSystemTasks(string sessionId, Agility.Sdk.Model.Server.NonSystemTasksFilter nonSystemTasksFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ActivateFailedNonSystemTasks(sessionId, nonSystemTasksFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes all the failed non-system worker tasks.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="nonSystemTasksFilter">Non-system tasks filter.</param>
        [SecuritySafeCritical]
        public void DeleteFailedNonSystemWorkerTasks(string sessionId, Agility.Sdk.Model.Server.NonSystemTasksFilter nonSystemTasksFilter)
        {
            // Destructive; the filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteFailedNonSystemWorkerTasks(sessionId, nonSystemTasksFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the system task settings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="identity">System task identity data.</param>
        /// <returns>System task settings model.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.SystemTaskSettings GetSystemTaskSettings(string sessionId, Agility.Sdk.Model.Server.WorkerTaskIdentity identity)
        {
            // Fetches by task identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSystemTaskSettings(sessionId, identity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a system task settings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="systemTaskSettings">The system task information.</param>
        [SecuritySafeCritical]
        public void UpdateSystemTaskSettings(string sessionId, Agility.Sdk.Model.Server.WorkerTaskSummary systemTaskSettings)
        {
            // Takes WorkerTaskSummary.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateSystemTaskSettings(sessionId, systemTaskSettings);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a system task settings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="systemTaskSettings">The new system task information.</param>
        [SecuritySafeCritical]
        public void UpdateSystemTaskSettings2(string sessionId, Agility.Sdk.Model.Server.WorkerTaskSummary2 systemTaskSettings)
        {
            // Takes WorkerTaskSummary2.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateSystemTaskSettings2(sessionId, systemTaskSettings);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates federated authentication setting value.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="useFederatedAuthentication">Is federated authentication enabled on the server ?</param>
        [SecuritySafeCritical]
        public void UpdateFederatedAuthenticationSetting(string sessionId, bool useFederatedAuthentication)
        {
            // The flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateFederatedAuthenticationSetting(sessionId, useFederatedAuthentication);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the collection of fax users.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importFaxServer">Imapper or hylafax.</param>
        /// <param name="importSourceIdentity">Import source (id and version).</param>
        /// <param name="importConnectionIdentity">Import connection (id and version).</param>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.FaxUserCollection GetFaxUsers(string sessionId, Agility.Sdk.Model.Capture.Import.ImportFaxServer importFaxServer,
            Agility.Sdk.Model.Capture.Import.ImportSourceIdentity importSourceIdentity,
            Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentity)
        {
            // All four arguments are forwarded in order.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetFaxUsers(sessionId, importFaxServer, importSourceIdentity, importConnectionIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Tests the import sources mailbox.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importSource">Public properties on an import source.</param>
        /// <param name="importConnectionSummary">Public properties on an import connection server.</param>
        [SecuritySafeCritical]
        public void TestMailbox(string sessionId, Agility.Sdk.Model.Capture.Import.ImportSource importSource,
            Agility.Sdk.Model.Capture.Import.ImportConnectionSummary importConnectionSummary)
        {
            // Any failure of the test surfaces as an exception from the channel.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().TestMailbox(sessionId, importSource, importConnectionSummary);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Tests the import source archive path.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="archivePath">The archive path.</param>
        /// <param name="importConnectionSummary">Public properties on an import connection server.</param>
        [SecuritySafeCritical]
        public void TestArchivePath(string sessionId, string archivePath, Agility.Sdk.Model.Capture.Import.ImportConnectionSummary importConnectionSummary)
        {
            // The path string is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().TestArchivePath(sessionId, archivePath, importConnectionSummary);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Tests the import connection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importConnection">An import connection object containing data to test.</param>
        [SecuritySafeCritical]
        public void TestImportConnection(string sessionId, Agility.Sdk.Model.Capture.Import.ImportConnection importConnection)
        {
            // Any failure surfaces as an exception from the channel.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().TestImportConnection(sessionId, importConnection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a new import connection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importConnection">An import connection object containing data to add</param>
        /// <returns>A new ImportConnectionIdentity.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity AddImportConnection(string sessionId, Agility.Sdk.Model.Capture.Import.ImportConnection importConnection)
        {
            // Returns the new identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddImportConnection(sessionId, importConnection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the import connection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importConnectionIdentity">A data object containing the id and version for the record to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteImportConnection(string sessionId, Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentity)
        {
            // Deletes by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteImportConnection(sessionId, importConnectionIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets an import connection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="identity">Identifies the import connection to get.</param>
        /// <returns>An object definining an import connection.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.ImportConnection GetImportConnection(string sessionId, Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity identity)
        {
            // Fetches by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetImportConnection(sessionId, identity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of import connections.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>An ImportConnectionIdentityCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.ImportConnectionIdentityCollection GetImportConnections(string sessionId)
        {
            // Returns identities only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetImportConnections(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of import connections.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>An ImportConnectionCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.ImportConnectionCollection GetImportConnections2(string sessionId)
        {
            // Returns full connection objects.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetImportConnections2(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates an import connection.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importConnection">An import connection containing data to update.</param>
        /// <param name="overwrite">True to overwrite an existing record.</param>
        [SecuritySafeCritical]
        public void UpdateImportConnection(string sessionId, Agility.Sdk.Model.Capture.Import.ImportConnection importConnection, bool overwrite)
        {
            // The overwrite flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateImportConnection(sessionId, importConnection, overwrite);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Activates an import source.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importConnectionIdentity">An import connection identity to be activated.</param>
        [SecuritySafeCritical]
        public void ActivateImportSource(string sessionId, Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentity, Agility.Sdk.Model.Capture.Import.ImportSourceIdentity importSourceIdentity)
        {
            // Both identities are forwarded.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ActivateImportSource(sessionId, importConnectionIdentity, importSourceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deactivates an import source.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="importConnectionIdentity">An import connection identity to be deactivated.</param>
        [SecuritySafeCritical]
        public void DeactivateImportSource(string sessionId, Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentity, Agility.Sdk.Model.Capture.Import.ImportSourceIdentity importSourceIdentity)
        {
            // Both identities are forwarded.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeactivateImportSource(sessionId, importConnectionIdentity, importSourceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Activates the specified product license.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="activationCode">Code to be used to activate the license.</param>
        /// <param name="serverName">Name of the server that hold the TA license database.</param>
        [SecuritySafeCritical]
        public void ActivateProductLicense(string sessionId, string activationCode, string serverName)
        {
            // The code and server name are forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ActivateProductLicense(sessionId, activationCode, serverName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Activates the specified product license.
        /// </summary>
        /// <param name="activationCode">Code to be used to activate the license.</param>
        /// <param name="serverName">Name of the server that hold the TA license database.</param>
        [SecuritySafeCritical]
        public void ActivateProductLicense2(string activationCode, string serverName)
        {
            // This variant sends no session ID.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ActivateProductLicense2(activationCode, serverName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the product license activation code.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="serialNumber">Product serial number</param>
        /// <param name="productCode">Product code.</param>
        /// <param name="machineId">Machine ID</param>
        /// <returns>The activation code to activate the license.</returns>
        [SecuritySafeCritical]
        public string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode, string machineId)
        {
            // The four strings are forwarded in order.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProductLicenseActivationCode(sessionId, serialNumber, productCode, machineId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets Machine ID
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A string object.</returns>
        [SecuritySafeCritical]
        public string GetMachineId(string sessionId)
        {
            // The ID string is returned as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetMachineId(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets machine information from license database.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A MachineCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.MachineCollection GetMachines(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetMachines(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Activate the product license in automated way.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="serialNumber">Product serial number.</param>
        /// <param name="productCode">Product code.</param>
        /// <param name="machineId">Machine ID.</param>
        /// <param name="serverName">Server name</param>
        [SecuritySafeCritical]
        public void ActivateProductLicenseAutomatically(string sessionId, string serialNumber, string productCode, string machineId, string serverName)
        {
            // Five strings are forwarded in order.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ActivateProductLicenseAutomatically(sessionId, serialNumber, productCode, machineId, serverName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Activate the product license in automated way.
        /// </summary>
        /// <param name="serialNumber">Product serial number.</param>
        /// <param name="productCode">Product code.</param>
        /// <param name="machineId">Machine ID.</param>
        /// <param name="serverName">Server name</param>
        [SecuritySafeCritical]
        public void ActivateProductLicenseAutomatically2(string serialNumber, string productCode, string machineId, string serverName)
        {
            // This variant sends no session ID.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ActivateProductLicenseAutomatically2(serialNumber, productCode, machineId, serverName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Obtains a package which contains data that will be requested by the options.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="options">The item that identifies what data and folders will be exported.</param>
        /// <returns>The exported data in bytes. Returns these as a package.</returns>
        [SecuritySafeCritical]
        public byte[] ExportPackage2(string sessionId, Agility.Sdk.Model.Package.PackageExportOptions2 options)
        {
            // Takes the PackageExportOptions2 model; the whole package comes back as one byte
            // array.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExportPackage2(sessionId, options);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets package information.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="packageData">The package data whose information wants to be retrieved.</param>
        /// <param name="isLegacy">To identify package is created from locaisation designer or package designer.</param>
        /// <returns>The package information.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Package.PackageInformation2 GetPackageInformation2(string sessionId, byte[] packageData, bool isLegacy)
        {
            // The isLegacy flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetPackageInformation2(sessionId, packageData, isLegacy);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports data based on the parameters and package data specified.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="packageData">Package data file.</param>
        /// <param name="importOptions">Import options settings.</param>
        /// <returns>The import results.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Package.ImportPackageResult ImportPackage2(string sessionId, byte[] packageData, Agility.Sdk.Model.Package.PackageImportOptions2 importOptions)
        {
            // Returns the import result from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ImportPackage2(sessionId, packageData, importOptions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the variable owner type (server level, process level or system).
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="variableIdentity">Identifies the variable to retrieve owner for.</param>
        /// <returns>The type of the variables owner.</returns>
        [SecuritySafeCritical]
        public short GetVariableOwnerType(string sessionId, Agility.Sdk.Model.Variables.VariableIdentity2 variableIdentity)
        {
            // Returns a raw short.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetVariableOwnerType(sessionId, variableIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Exports work allocation rules.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="workAllocationRuleIdentityCollection">Work allocation rule identity to be exported.</param>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.WorkAllocation.ExportedWorkAllocationRuleCollection ExportWorkAllocationRules(string sessionId, Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentityCollection workAllocationRuleIdentityCollection)
        {
            // Returns the exported rule collection.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExportWorkAllocationRules(sessionId, workAllocationRuleIdentityCollection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Exports localisation strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="localisationIdentityCollection">Localisation identity collection to be exported.</param>
        /// <returns>A collection of ExportedLocalisationStrings object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.ExportedLocalisationStringsCollection ExportLocalisationStrings(string sessionId, Agility.Sdk.Model.Server.LocalisationIdentityCollection localisationIdentityCollection)
        {
            // Returns the exported strings.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ExportLocalisationStrings(sessionId, localisationIdentityCollection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the protected item.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="itemToDelete">Protected item that is to be removed.</param>
        [SecuritySafeCritical]
        public void DeleteProtectedItem(string sessionId, Agility.Sdk.Model.Security.ProtectedItemSummary itemToDelete)
        {
            // The summary object is forwarded as the key for deletion.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteProtectedItem(sessionId, itemToDelete);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the protected items.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="protectedItemFilter">The filter that restricts retrieval of the items.</param>
        /// <returns>A collection of ProtectedItemSummary object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Security.ProtectedItemSummaryCollection GetProtectedItems(string sessionId, Agility.Sdk.Model.Security.ProtectedItemFilter protectedItemFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetProtectedItems(sessionId, protectedItemFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports data based on the parameters and package data specified.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="packageData">Package data file.</param>
        /// <param name="importOptions">Import options settings.</param>
        /// <param name="packageImportType">Identify does package import as a new package or legacy package.</param>
        /// <returns>The import results.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Package.ImportPackageResult ImportPackage3(string sessionId, byte[] packageData, Agility.Sdk.Model.Package.PackageImportOptions3 importOptions, short packageImportType)
        {
            // The import type short is forwarded unchecked.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().ImportPackage3(sessionId, packageData, importOptions, packageImportType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets package data.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="packageData">Package data file.</param>
        /// <param name="packageImportType">Identify does package import as a new package or legacy package.</param>
        /// <returns>Load the package data from the server.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Package.ImportPackageInfo GetImportPackageData(string sessionId, byte[] packageData, short packageImportType)
        {
            // The import type short is forwarded unchecked.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetImportPackageData(sessionId, packageData, packageImportType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether the specified session is an integration server.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>True if session is an integration server.</returns>
        [SecuritySafeCritical]
        public bool IsIntegrationServer(string sessionId)
        {
            // The boolean comes straight from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().IsIntegrationServer(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get all possible retention policy failure types.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>Collection of retention policy failure types as pairs (ID, Name).</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.RetentionPolicy.RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetRetentionPolicyFailureTypes(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get list of retention policy failures for given filter criteria.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="filter">Filter criteria.</param>
        /// <returns>Collection of retention policy failures.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.RetentionPolicy.RetentionPolicyFailureCollection GetRetentionPolicyFailures(string sessionId, Agility.Sdk.Model.RetentionPolicy.RetentionPolicyFailureFilterCriteria filter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetRetentionPolicyFailures(sessionId, filter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Forces all users to change their password on next expiry - only applies if standalone security is set to TA security only
        /// </summary>
        /// <param name="sessionId">The ID of the passed session</param>
        [SecuritySafeCritical]
        public void ForceAllUsersToChangePasswordOnNextLogon(string sessionId)
        {
            // Affects all users in a single remote call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ForceAllUsersToChangePasswordOnNextLogon(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of page renditions.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A PageRenditionCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.PageRenditionCollection GetPageRenditions(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetPageRenditions(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of reporting tag objects.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A ReportingTagCollection collection.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.ReportingTagCollection GetReportingTags(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetReportingTags(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves page renditions.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="pageRenditions">The PageRenditionCollection to be saved.</param>
        [SecuritySafeCritical]
        public void SavePageRenditions(string sessionId, Agility.Sdk.Model.Capture.PageRenditionCollection pageRenditions)
        {
            // The whole collection is saved in one call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SavePageRenditions(sessionId, pageRenditions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves reporting tags.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="reportingTags">The ReportingTagCollection to save.</param>
        [SecuritySafeCritical]
        public void SaveReportingTags(string sessionId, Agility.Sdk.Model.Capture.ReportingTagCollection reportingTags)
        {
            // The whole collection is saved in one call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SaveReportingTags(sessionId, reportingTags);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the server settings summary.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>The server settings summary.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.ServerSettingsSummary GetServerSettingsSummary(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetServerSettingsSummary(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Generates a new security key.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        [SecuritySafeCritical]
        public void GenerateNewSecurityKey(string sessionId)
        {
            // Key generation happens remotely; nothing is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().GenerateNewSecurityKey(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a list of projects to load to image cache when it is started. 
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A ProjectIdentityCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.ProjectIdentityCollection GetCaptureProjectsToPreload(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetCaptureProjectsToPreload(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets information related to one or more lookup qualifiers.
        /// </summary>
        /// <param name="lookupIdentityCollection">A collection of lookup identity objects.</param>
        /// <returns>The collection of requested lookups.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Lookups.LookupCollection GetLookups2(Agility.Sdk.Model.Lookups.LookupIdentityCollection lookupIdentityCollection)
        {
            // This method takes no session ID.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetLookups2(lookupIdentityCollection);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves the saved auditing entries and organises them by the entry points.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="auditTypes">Determines that type of data to retrieve.</param>
        /// <param name="fromDate">The earliest start date of the audit data to retrieve.</param>
        /// <param name="toDate">The latest end date of the audit data to retrieve.</param>
        /// <param name="category">The category of audit data to retrieve.</param>
        /// <param name="level">The minimum audit level of audit data to retrieve.</param>
        /// <returns>An AuditEntry2Collection object containing audit data retrieved from the database.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Audit.AuditEntry2Collection GetAuditEntries2(string sessionId, Agility.Sdk.Model.Audit.AuditTypeCollection auditTypes, DateTime fromDate, DateTime toDate, short category, short level)
        {
            // The category and level shorts are forwarded unchecked.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuditEntries2(sessionId, auditTypes, fromDate, toDate, category, level);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieves the saved auditing entries and organises them by the entry points.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="filter">The filter to apply when getting audit entries.</param>
        /// <returns>An AuditEntry2Collection object containing audit data retrieved from the database.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Audit.AuditEntry2Collection GetAuditEntries3(string sessionId, Agility.Sdk.Model.Audit.AuditEntriesFilter filter)
        {
            // A single filter model replaces the separate arguments.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuditEntries3(sessionId, filter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the available auditing categorisations from the audit entry repository.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>The available audit categorisations.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Audit.AuditCategorisations GetAuditCategorisations(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuditCategorisations(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets scan&#160;&#247;&#160;verification and profiles.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="vrsProfileIdentities">Profile identities to retrieve.</param>
        /// <returns>A Scan VRS ProfileCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection GetScanVrsProfilesConfiguration(string sessionId, Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentityCollection vrsProfileIdentities)
        {
            // The identity collection is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetScanVrsProfilesConfiguration(sessionId, vrsProfileIdentities);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the asset data.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="assetId">The asset id.</param>
        /// <returns>Returns asset data.</returns>
        [SecuritySafeCritical]
        public byte[] GetAssetData(string sessionId, string assetId)
        {
            // Returns the asset bytes as one array.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAssetData(sessionId, assetId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the asset data.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="assetName">Name of the asset.</param>
        /// <param name="assetType">Type of the asset.</param>
        /// <returns>Returns asset data.</returns>
        [SecuritySafeCritical]
        public byte[] GetAssetDataByNameAndType(string sessionId, string assetName, short assetType)
        {
            // The asset type short is forwarded unchecked.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAssetDataByNameAndType(sessionId, assetName, assetType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the asset data.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="assetName">Name of the asset.</param>
        /// <param name="assetData">The asset data.</param>
        /// <param name="assetType">Type of the asset.</param>
        /// <param name="categoryIdentity">Category identify.</param>
        [SecuritySafeCritical]
        public string AddAssetData2(string sessionId, string assetName, byte[] assetData, short assetType, Agility.Sdk.Model.Categories.CategoryIdentity categoryIdentity)
        {
            // Returns a string from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddAssetData2(sessionId, assetName, assetData, assetType, categoryIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the asset data.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="assetName">Name of the asset.</param>
        /// <param name="assetData">The asset data.</param>
        /// <returns>Return added certificate id.</returns>
        [SecuritySafeCritical]
        public string AddAssetData(string sessionId, string assetName, byte[] assetData)
        {
            // Returns a string from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddAssetData(sessionId, assetName, assetData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the asset data.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="assetId">Identifies the certification to be deleted.</param>
        [SecuritySafeCritical]
        public void DeleteAssetData(string sessionId, string assetId)
        {
            // Deletes by asset ID.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteAssetData(sessionId, assetId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Obtains the latest imports from the Temp folder.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>A list of imports.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.LatestImportConnections GetLatestImportConnections(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetLatestImportConnections(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a list of recent item data models.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="recentItemFilter">Filter items by this criteria.</param>
        /// <returns>Collection of RecentItem data models.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.RecentItems.RecentItemCollection GetRecentItems(string sessionId, Agility.Sdk.Model.RecentItems.RecentItemFilter recentItemFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetRecentItems(sessionId, recentItemFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the recent items.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        [SecuritySafeCritical]
        public void DeleteRecentItems(string sessionId)
        {
            // Takes no filter.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteRecentItems(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether a certain feature is licensed and available for current server/client requests.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="licenseId">Feature license identifier.</param>
        /// <returns><c>true</c> if feature license is available, otherwise <c>false</c>.</returns>
        [SecuritySafeCritical]
        public bool IsFeatureLicenseAvailable(string sessionId, int licenseId)
        {
            // The license ID int is forwarded unchecked.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().IsFeatureLicenseAvailable(sessionId, licenseId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Executes a single AutoStore node against the specified document.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="integrationSiteIdentity">Master node.</param>
        /// <param name="documentId">The document ID to use.</param>
        /// <param name="folderId">The folder ID to target.</param>
        /// <param name="fileType">The document file type.</param>
        /// <param name="submitRejectedDocuments">True to submit rejected documents downstream, false to hold them</param>
        [SecuritySafeCritical]
        public void ExecuteAutoStoreNode(string sessionId,
                                         Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 integrationSiteIdentity,
                                         string documentId,
                                         string folderId,
                                         short fileType,
                                         bool submitRejectedDocuments)
        {
            // Six arguments are forwarded in order.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ExecuteAutoStoreNode(sessionId, integrationSiteIdentity, documentId, folderId, fileType, submitRejectedDocuments);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Obtains the Capture repository configuration.
        /// </summary>
        /// <returns>Capture repository configuration.</returns>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.CaptureRepositoryConfiguration GetCaptureRepositoryConfiguration(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetCaptureRepositoryConfiguration(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Tests the expression.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="inputVariables">Input variables.</param>
        /// <param name="ruleText">The rule text.</param>
        /// <returns>The expression test result.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.VariableValue2 TestExpression(string sessionId, Agility.Sdk.Model.Variables.VariableValue3Collection inputVariables, string ruleText)
        {
            // The rule text is evaluated remotely.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().TestExpression(sessionId, inputVariables, ruleText);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the machine services.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="machineServiceFilter">Filter settings .such as Machine name, Local hostname.</param>
        /// <returns>MachineService collection.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.MachineServiceCollection GetMachineServices(string sessionId, Agility.Sdk.Model.Server.MachineServiceFilter machineServiceFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetMachineServices(sessionId, machineServiceFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Encrypts one or more strings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="unencryptedData">A collection of string to be encrypted.</param>
        /// <returns>A collection of encrypted data.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.StringCollection EncryptStrings(string sessionId, Agility.Sdk.Model.Server.StringCollection unencryptedData)
        {
            // Encryption is done on the server, and the plain values travel over the channel to
            // get there.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().EncryptStrings(sessionId, unencryptedData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the messaging mail connectors.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>Messaging server sftp mail connection collection.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Import.MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetMessageConnectorPoolIdentities(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the custom security storage settings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="customSecureStorageProcesses">Custom security storage settings.</param>
        [SecuritySafeCritical]
        public void SaveCustomSecurityStorageSettings(string sessionId, Agility.Sdk.Model.Server.CustomSecureStorageProcesses customSecureStorageProcesses)
        {
            // No result is returned.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SaveCustomSecurityStorageSettings(sessionId, customSecureStorageProcesses);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

        }

        /// <summary>
        /// Gets the help URL.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        [SecuritySafeCritical]
        public string GetHelpURL(string sessionId)
        {
            // The string is returned as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetHelpURL(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the KCM designer URL.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        [SecuritySafeCritical]
        public string GetKCMDesignerURL(string sessionId)
        {
            // The string is returned as given.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetKCMDesignerURL(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a collection of the deployment schedule history.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="jobScheduleIdentity">Filter by job schedule identity.</param>
        /// <returns>A DeploymentScheduleHistoryCollection object.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.DeploymentSchedules.DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(string sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity)
        {
            // The identity is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDeploymentScheduleHistory(sessionId, jobScheduleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets Cloud Extract information.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="refreshKey">True to refresh the key.</param>
        /// <returns>Cloud Extract information.</returns>
        [SecuritySafeCritical]
        public CloudExtractInfo GetCloudExtractInfo(string sessionId, bool refreshKey)
        {
            // The refreshKey flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetCloudExtractInfo(sessionId, refreshKey);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates whether resource passwords will be encrypted with the system security key ID or an ID specified by the administrator.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="useSecurityKeyForResourcePasswords">Determines what option will be selected going forward.</param>
        [SecuritySafeCritical]
        public void UpdateUseSecurityKeyForResourcePasswords(string sessionId, bool useSecurityKeyForResourcePasswords)
        {
            // The flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateUseSecurityKeyForResourcePasswords(sessionId, useSecurityKeyForResourcePasswords);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Determines whether a security key exists.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>True if a security key exists.</returns>
        [SecuritySafeCritical]
        public bool DoesSecurityKeyExist(string sessionId)
        {
            // The boolean comes straight from the server.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().DoesSecurityKeyExist(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the quick app access settings.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <returns>QuickAppAccessSettings model</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.QuickApps.QuickAppAccessSettings GetQuickAppAccessSettings(string sessionId)
        {
            // Read-only.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetQuickAppAccessSettings(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Generates a JSON payload file between TaldeRo and designer.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="dotNetMethodIdentity">An identity object comprising a DotNetComponentIdentity, a Namespace, a Class and a Method name.</param>
        /// <returns>JSON payload string.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.JsonPayload GenerateSdkJsonPayload(string sessionId, Agility.Sdk.Model.Component.DotNetMethodIdentity dotNetMethodIdentity)
        {
            // Returns the payload model.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GenerateSdkJsonPayload(sessionId, dotNetMethodIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Query from system database to see if data is pending upgrade, and what the new version is.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="currentClientProductVersion">Product version from the client applicaion.</param>
        /// <param name="clientProductType">The product installed type on client application.</param>
        /// <returns>System database pending updatgrade configuration.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Tenants.PendingUpgradeConfiguration GetPendingUpgradeConfiguration(string sessionId, string currentClientProductVersion, short clientProductType)
        {
            // The version string and type short are forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetPendingUpgradeConfiguration(sessionId, currentClientProductVersion, clientProductType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validate the certificate
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="base64Cert">Certificate which supposed to be ASCII text.</param>
        /// <param name="certPassword">Password for the certificate.</param>
        [SecuritySafeCritical]
        public void ValidateCertificate(string sessionId, string base64Cert, string certPassword)
        {
            // The certificate and password strings are forwarded unchanged; any failure surfaces
            // as an exception.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().ValidateCertificate(sessionId, base64Cert, certPassword);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets information about TaldeRo Cloud Extract AIProxyService.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="generateNewAPIKey">True if generate a new API key.</param>
        /// <returns>AIProxyService model.</returns>
        [SecuritySafeCritical]
        public AIProxyServiceInfo GetAIProxyServiceInfo(string sessionId, bool generateNewAPIKey)
        {
            // The generateNewAPIKey flag is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAIProxyServiceInfo(sessionId, generateNewAPIKey);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets Station License Usage information.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="licenseUsageFilter">Filter settings such as counting floating licenses, resetting licenses counts etc.</param>
        /// <returns>StationLicenseUsage model.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.StationLicenseUsage GetStationLicenseUsage(string sessionId, Agility.Sdk.Model.Server.LicenseUsageFilter licenseUsageFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetStationLicenseUsage(sessionId, licenseUsageFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets Volume License Usage information.
        /// </summary>
        /// <param name="sessionId">Identifies the session to which the return values apply.</param>
        /// <param name="licenseUsageFilter">Filter settings such as counting floating licenses, resetting licenses counts etc.</param>
        /// <returns>VolumeLicenseUsage model.</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Server.VolumeLicenseUsage GetVolumeLicenseUsage(string sessionId, Agility.Sdk.Model.Server.LicenseUsageFilter licenseUsageFilter)
        {
            // The filter is forwarded unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkServerServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetVolumeLicenseUsage(sessionId, licenseUsageFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
