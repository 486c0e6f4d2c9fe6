/*
 * Wraps a WCF client for the IClientService contract so that each public method makes one call on
 * a channel and hands back whatever that call returns. Every method takes the same path: assert an
 * unrestricted permission set, build a new channel factory from the stored binding through
 * SdkServicesCommunicator, create a channel and forward the arguments, dispose the factory, and
 * revert the assertion in a finally block. The binding chosen at construction is the only state
 * the methods share, and no method changes it. No session is kept here: log-on methods return a
 * session object, and every later call that needs a session takes its id from the caller.
 */
namespace TaldeRo.Sdk
{
    /// <summary>
    /// Holds no channel or factory between calls. Each method opens and disposes its own channel
    /// factory, so nothing but the binding carries over from one call to the next, and calls do not
    /// depend on each other's client-side state.
    /// </summary>
    public class ClientService
    {
        /// <summary>
        /// This binding is passed to CreateSdkClientServiceChannelFactory on every call. It stays
        /// null when the parameterless constructor is used, and only a constructor ever assigns it.
        /// </summary>
        private System.ServiceModel.Channels.Binding binding;

        /// <summary>
        /// Leaves binding null, so every call passes null to the channel factory method, and the
        /// endpoint setup is whatever that method chooses when given a null binding.
        /// </summary>
        public ClientService()
        {
            // Runs when the instance is built, before any method can create a channel, so whatever
            // it configures is already in place for the first remote call.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Lets the caller supply the binding that every channel factory from this instance will
        /// use.
        /// </summary>
        public ClientService(System.ServiceModel.Channels.Binding binding)
        {
            // This is the same setup step as in the parameterless constructor. It runs before the
            // binding is stored, so if it throws, no instance is created.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // The binding is stored as given, with no null check. Passing null therefore behaves
            // exactly like the parameterless constructor.
            this.binding = binding;
        }
        
        /// <summary>
        /// Sends clientIdentity to the service's password log-on and returns the ClientSession it
        /// gets back. This class does not keep the session, so the caller must hold on to it for
        /// the later calls that take a sessionId.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession LogOnWithPassword(Agility.Sdk.Model.Client.ClientIdentity clientIdentity)
        {
            // The try starts before the Assert, so the finally that reverts it covers the whole
            // call, including a throw from building the factory or from the remote operation.
            try
            {
                // An unrestricted set covers every code access permission. Demands raised by the
                // channel and serialization code below therefore stop at this frame instead of
                // walking up to less trusted callers.
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                // Only security-critical code may call Assert. The SecuritySafeCritical attribute
                // on the method makes it critical while still letting transparent callers reach
                // it.
                permissionSet.Assert();
                
                // A new factory is built for every call from the stored binding. The using block
                // disposes it before the finally runs, so disposal still happens while the
                // assertion is active.
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    // The channel call is evaluated before the factory is disposed, and its result
                    // is then returned. If the call throws, the using block and then the finally
                    // both run before the exception reaches the caller.
                    return channelFactory.CreateChannel().LogOnWithPassword(clientIdentity);
                }
            }
            finally
            {
                // Removes the assertion made in this frame so that it does not outlast the call.
                // It runs on both the normal return path and the exception path.
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Forwards clientIdentity to the service's Windows-authentication log-on and returns its
        /// ClientSession. No credential is added in this method, so any Windows credentials sent
        /// depend on the binding and on the factory method.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession LogOnUsingWindowsAuthentication(Agility.Sdk.Model.Client.ClientIdentity clientIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                // Each log-on builds its own factory, so two log-ons in a row share nothing on the
                // client side except the binding.
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().LogOnUsingWindowsAuthentication(clientIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Ends the server session named by sessionId. Success has no return value, so the caller
        /// learns of a failure only through an exception that passes through the using block and
        /// the finally.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void LogOff(System.String sessionId)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    // The void channel call is the last step inside the using block. The factory
                    // is disposed whether or not that call throws.
                    channelFactory.CreateChannel().LogOff(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Passes sessionId and the Int16 clientPlatform through without checking either one, so
        /// which platform codes are valid is decided by the service.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ModuleInfoCollection GetModules(System.String sessionId, System.Int16 clientPlatform)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetModules(sessionId, clientPlatform);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Works like GetModules but also sends a PersonaInfo, as given. A null personaInfo is not
        /// caught here and goes to the service unchanged.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ModuleInfoCollection GetModulesForPersona(System.String sessionId, System.Int16 clientPlatform, Agility.Sdk.Model.Client.PersonaInfo personaInfo)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetModulesForPersona(sessionId, clientPlatform, personaInfo);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Takes no session id, so nothing on this side requires a log-on first. It returns the
        /// string the service sends back, which may be null or empty.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public System.String GetBrowserLanguage()
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetBrowserLanguage();
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Asks the service for document type identities in the given document group. Nothing is
        /// cached, so each call creates a new factory and makes a new remote call.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentityCollection GetDocumentTypes(System.String sessionId, Agility.Sdk.Model.Capture.DocumentGroupIdentity docGroup)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetDocumentTypes(sessionId, docGroup);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Takes the same arguments as GetDocumentTypes but calls a separate service operation that
        /// returns a DocumentTypeSummary3Collection. This class neither combines nor compares the
        /// two results.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.DocumentTypeSummary3Collection GetDocumentTypes3(System.String sessionId, Agility.Sdk.Model.Capture.DocumentGroupIdentity docGroup)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetDocumentTypes3(sessionId, docGroup);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Returns the field groups for one document type. This pairs with GetFields, which takes a
        /// FieldGroupIdentity, so a caller can step from document type to field group to field with
        /// one call per level.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.FieldGroupIdentityCollection GetFieldGroups(System.String sessionId, Agility.Sdk.Model.Capture.DocumentTypeIdentity docType)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetFieldGroups(sessionId, docType);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Returns the fields of one field group. As with the other lookups, a null fieldGroup is
        /// forwarded without checking and any rejection comes back from the service as an
        /// exception.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.FieldIdentityCollection GetFields(System.String sessionId, Agility.Sdk.Model.Capture.FieldGroupIdentity fieldGroup)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetFields(sessionId, fieldGroup);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// The filter object is forwarded untouched, so any narrowing of the resource tree is done
        /// by the service, not by this method.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Resources.ResourceTreeData GetResourceTreeData(System.String sessionId, Agility.Sdk.Model.Resources.ResourceTreeFilter resourceTreeFilter)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetResourceTreeData(sessionId, resourceTreeFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Takes a DocumentTypeIdentityCollection, the same type that GetDocumentTypes returns, so
        /// that result can be passed straight in to get summaries. An empty or null collection is
        /// sent as it is.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.DocumentTypeSummary2Collection GetDocumentTypes2(System.String sessionId, Agility.Sdk.Model.Capture.DocumentTypeIdentityCollection documentTypes)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetDocumentTypes2(sessionId, documentTypes);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Sends a collection of folder type identities and returns their summaries. This method
        /// adds no paging or batching, so the whole collection goes in a single call.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.FolderTypeSummary2Collection GetFolderTypes(System.String sessionId, Agility.Sdk.Model.Capture.FolderTypeIdentityCollection folderTypes)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetFolderTypes(sessionId, folderTypes);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Fetches one process with its data by identity under the given session, using a new
        /// factory for this one call.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ProcessWithData GetProcess(System.String sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetProcess(sessionId, processIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Forwards to the service's four-argument GetProcess2 operation. Only three of those
        /// arguments are exposed to the caller.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ProcessWithData GetProcess2(System.String sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, System.Boolean updateRecentItems)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    // The last argument is always sent as false, so callers of this class cannot
                    // set it. Callers that need the other value must go through the channel
                    // contract directly.
                    return channelFactory.CreateChannel().GetProcess2(sessionId, processIdentity, updateRecentItems, false);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Returns a VariableSummaryCollection for the filter given. A single variable's value is
        /// fetched separately through GetServerVariableValue, so reading N values takes N further
        /// calls, each with its own factory.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.VariableSummaryCollection GetServerVariablesWithoutValues(System.String sessionId, Agility.Sdk.Model.Server.ServerVariablesFilter serverVariablesFilter)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetServerVariablesWithoutValues(sessionId, serverVariablesFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Looks up one variable by its string id under sessionId. The id is not checked here, so
        /// an unknown id is handled by the service.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Variables.Variable GetServerVariableValue(System.String sessionId, System.String variableId)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetServerVariableValue(sessionId, variableId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Fetches one quick app together with its supporting data. The returned object is whatever
        /// the service serialises back, passed on without change.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.QuickApps.QuickAppWithSupportingData GetQuickApp(System.String sessionId, Agility.Sdk.Model.QuickApps.QuickAppIdentity identity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetQuickApp(sessionId, identity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Fetches one form by identity. This is a single remote call with no client-side caching,
        /// so repeated calls each reach the service.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Forms.Form GetForm(System.String sessionId, Agility.Sdk.Model.Forms.FormIdentity formIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetForm(sessionId, formIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Takes the same ClientIdentity as LogOnWithPassword but calls a separate operation that
        /// returns a ClientSession2. The two log-ons are independent, and neither one calls the
        /// other.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession2 LogOnWithPassword2(Agility.Sdk.Model.Client.ClientIdentity clientIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().LogOnWithPassword2(clientIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Takes a UserIdentityWithPassword instead of a ClientIdentity and forwards the
        /// checkForSecureSession flag unchanged. It returns a ClientSession3, the same type that
        /// ValidateSession returns.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession3 LogOnWithPassword3(Agility.Sdk.Model.Users.UserIdentityWithPassword userIdentityWithPassword, System.Boolean checkForSecureSession)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().LogOnWithPassword3(userIdentityWithPassword, checkForSecureSession);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// The answer comes from the service on every call. Nothing is cached, so each check costs
        /// a new factory and a remote call.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public System.Boolean IsAzure()
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().IsAzure();
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Like IsAzure, this takes no session and caches nothing. Callers that test this flag
        /// often should keep the result themselves.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public System.Boolean IsMultitenantDeployment()
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().IsMultitenantDeployment();
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Returns the string the service gives for the session. This method neither parses it nor
        /// checks that it is non-empty.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public System.String GetCCMServerLocation(System.String sessionId)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetCCMServerLocation(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Works like LogOnUsingWindowsAuthentication but calls the operation that returns a
        /// ClientSession2 instead of a ClientSession.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession2 LogOnUsingWindowsAuthentication2(Agility.Sdk.Model.Client.ClientIdentity clientIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().LogOnUsingWindowsAuthentication2(clientIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Unlike the other log-ons, this one sends no ClientIdentity. Only the Int16 logOnProtocol
        /// and the two flags are forwarded, and the flags are passed in the order the channel
        /// operation takes them.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession3 LogOnUsingWindowsAuthentication3(System.Int16 logOnProtocol, System.Boolean unconditionalLogOn, System.Boolean checkForSecureSession)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    // The argument order matches the parameter order. Swapping the two Boolean
                    // flags would still compile, so any change here must keep them in place.
                    return channelFactory.CreateChannel().LogOnUsingWindowsAuthentication3(logOnProtocol, unconditionalLogOn, checkForSecureSession);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Fetches extra process data separately from GetProcess, so callers that need both make
        /// two remote calls with two factories.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ProcessExtraData GetProcessExtraData(System.String sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetProcessExtraData(sessionId, processIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Takes a language string and no session, and forwards it unchanged. A null or unknown
        /// language is handled by the service.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Localization.LocaleInfo GetLocaleInfo(System.String language)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetLocaleInfo(language);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Takes no arguments and returns the TDCompatibility object sent by the service.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.TDCompatibility GetTDCompatibility()
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetTDCompatibility();
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Returns the Int32 the service reports for the session. This method does not state or
        /// convert its unit.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public System.Int32 GetMaxCaptureProjectSize(System.String sessionId)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetMaxCaptureProjectSize(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Sends the package to the service and returns nothing. Any outcome beyond completing
        /// without an exception has to be checked through other calls.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void SaveAndExportPackage(System.String sessionId, Agility.Sdk.Model.SpaPackages.SpaPackage packageInfo)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    // The package object is passed by reference into the channel call, and
                    // serialisation happens inside it while the assertion is still active.
                    channelFactory.CreateChannel().SaveAndExportPackage(sessionId, packageInfo);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Re-checks an existing sessionId with a log-on protocol code and a client identity, and
        /// returns a ClientSession3, the same type returned by the third-generation log-ons.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession3 ValidateSession(System.String sessionId, System.Int16 logOnProtocol, Agility.Sdk.Model.Client.ClientIdentity clientIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().ValidateSession(sessionId, logOnProtocol, clientIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Returns the help address string exactly as the service sends it. Nothing is checked or
        /// formatted here.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public System.String GetHelpURL()
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetHelpURL();
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Lists PDF generation profile identities for the session. This method takes only
        /// sessionId and applies no filter.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentityCollection GetPdfProfiles(System.String sessionId)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetPdfProfiles(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Lists scan profile identities for the session. It has the same shape as GetPdfProfiles,
        /// with its own factory and its own remote call.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentityCollection GetScanVrsProfiles(System.String sessionId)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetScanVrsProfiles(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

        /// <summary>
        /// Lists separation profile identities for the session. It is the third of the profile
        /// lookups that take only a sessionId.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentityCollection GetSeparationProfiles(System.String sessionId)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetSeparationProfiles(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Returns job schedule summaries that match the filter. The filter is applied by the
        /// service, not here.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.JobSchedulers.JobScheduleSummaryCollection GetJobSchedules(System.String sessionId, Agility.Sdk.Model.JobSchedulers.JobScheduleFilter jobScheduleFilter)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetJobSchedules(sessionId, jobScheduleFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Starts a test plan for a process and returns nothing. No handle is kept, so the result
        /// must later be fetched with the same sessionId and process identity.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void ExecuteTestPlan(System.String sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    // The factory is disposed right after this call returns, so nothing from this
                    // run stays open on the client while the test plan is pending.
                    channelFactory.CreateChannel().ExecuteTestPlan(sessionId, processIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Fetches test plan output for the given process. Its link to an earlier ExecuteTestPlan
        /// exists only through the sessionId and identity that the caller passes again.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.Test.TestPlanOutputCollection GetExecuteTestPlanResult(System.String sessionId, Agility.Sdk.Model.Processes.ProcessIdentity process)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetExecuteTestPlanResult(sessionId, process);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Asks the service to cancel a test plan for the process. Like the other void calls, it
        /// reports failure only by throwing.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void CancelExecuteTestPlan(System.String sessionId, Agility.Sdk.Model.Processes.ProcessIdentity process)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    channelFactory.CreateChannel().CancelExecuteTestPlan(sessionId, process);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Starts a test suite by identity and returns nothing, in the same pattern as
        /// ExecuteTestPlan but keyed by TestSuiteIdentity.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void ExecuteTestSuite(System.String sessionId, Agility.Sdk.Model.Processes.Test.TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    channelFactory.CreateChannel().ExecuteTestSuite(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Fetches test suite output. The caller must pass the same sessionId and suite identity
        /// that were used to start it, because this class does not remember them.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.Test.TestSuiteOutputCollection GetExecuteTestSuiteResult(System.String sessionId, Agility.Sdk.Model.Processes.Test.TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    return channelFactory.CreateChannel().GetExecuteTestSuiteResult(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }
        
        /// <summary>
        /// Asks the service to cancel a test suite. It uses a new factory like every other method,
        /// so it does not depend on the factory used to start the suite.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void CancelExecuteTestSuite(System.String sessionId, Agility.Sdk.Model.Processes.Test.TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                permissionSet.Assert();
                using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientService> channelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientServiceChannelFactory(this.binding))
                {
                    channelFactory.CreateChannel().CancelExecuteTestSuite(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                // RevertAssert affects only the current frame, so each method reverts its own
                // assertion, and none can clear one made by its caller.
                System.Security.CodeAccessPermission.RevertAssert(); 
            }
        }

    }
}
