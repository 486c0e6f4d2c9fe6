/*
 * Gives SDK callers a local object whose methods each forward one call to a remote
 * ICCMIntegrationService over WCF. Every method follows the same path: it asserts an unrestricted
 * permission set, builds a channel factory from the binding chosen at construction, opens a
 * channel and passes its arguments through unchanged. It then returns the service's result,
 * disposes the factory and reverts the assertion. The binding is the only shared state, so the
 * methods can be called in any order. Several of them return identity types that other methods
 * take as input, such as projects, letterbooks, pack templates and interactive sessions.
 */
namespace TaldeRo.Sdk
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Client;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Integration.CCM;
    using System.Security;
    using System.Security.Permissions;
    using System.ServiceModel.Channels;
    
    
    /// <summary>
    /// Keeps no connection between calls: each method builds and disposes its own channel factory,
    /// so nothing opened by one call survives into the next, and every call pays for building a
    /// factory.
    /// </summary>
    public class CCMIntegrationService
    {
        
        /// <summary>
        /// Set only by the binding constructor and never changed afterwards. It stays null under
        /// the parameterless constructor, and in both cases it is handed unchanged to each factory
        /// the methods create.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Leaves binding null, so every method on this instance hands null to the factory helper.
        /// </summary>
        public CCMIntegrationService()
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }
        
        /// <summary>
        /// Lets the caller choose the transport and its settings once for all later calls on this
        /// instance. The binding is kept by reference in the field.
        /// </summary>
        public CCMIntegrationService(Binding binding)
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // Assigned after the protocol call, so the field is set only when that call returns
            // without throwing.
            this.binding = binding;
        }

        /// <summary>
        ///     The GetProjects web method
        /// </summary>
        
        /// <remarks>
        ///     <para>
        ///         GetProjects returns an array of Project identity objects.  The caller has
        ///         read access to the identified projects.  If there are no projects on the
        ///         server then the method returns zero length array.
        ///     </para>
        /// </remarks>
        
        /// <exception cref="Agility.Sdk.Model.LogonRequiredException">
        ///     The "Logon Required" exception occurs when the endpoint on the server is
        ///     called without starting a session.  To correct this problem call LogOn and
        ///     pass the returned unique session identifier to all subsequent method calls.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.PermissionDeniedException">
        ///     The "Permission Denied" exception occurs when the caller is attempting to
        ///     perform a function on the server for which they do not have
        ///     sufficient privilege.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.VersionMismatchException">
        ///     The Caller is using a different version of the DalsaTix.Web.Service
        ///     web service to that which is running on the server and therefore might be
        ///     requesting the execution of a function that does not exist on the server.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.SystemFailureException">
        ///     The "System Failure" exception occurs when an unexpected error has been
        ///     detected.  The exception message will describe the detected problem.
        /// </exception>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMProjectIdentityCollection GetProjects(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteSummary serverSummary)
        {
            // There is no catch clause, so any exception from the factory helper, from channel
            // creation or from the remote call, including the server faults listed above, reaches
            // the caller unchanged. The finally block still ends the assertion.
            try
            {
                // An unrestricted set covers every code-access permission that the channel and
                // network work below might demand.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                // Asserting makes a code-access demand stop its stack walk at this frame, so
                // callers higher up the stack need not hold those permissions themselves. It has
                // to come before the factory is built so that creation, the remote call and
                // disposal all run under it.
                permissions.Assert();

                // A new factory is built on every call from the stored binding, so a different
                // binding can only be used through a new instance of this class.
                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                // The return expression is evaluated before the block ends, so the result is taken
                // from the service first and only then is the factory disposed.
                using (sdkServiceChannelFactory)
                {
                    // The channel is typed to ICCMIntegrationService, so each wrapper call maps to
                    // the same-named operation on the service with the same argument order.
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetProjects(sessionId, serverSummary);
                }
            }
            finally
            {
                // Runs after the using block has disposed the factory, so disposal is still
                // covered by the assertion. It runs on a normal return and on every exception
                // path.
                PermissionSet.RevertAssert();
            }
        }

        //
        // Generated CCMIntegration services class code
        //
        
        //
        // SdkCCMIntegrationServiceProxy methods
        //
        
        [
        SecuritySafeCritical]
        public void GetContract(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteSummary serverSummary)
        {
            // Returns nothing, so a successful return is the only sign that the server accepted
            // the request, and any failure surfaces only as an exception. It takes the same
            // session and site summary pair as GetProjects.
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    cCMIntegrationService.GetContract(sessionId, serverSummary);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Returns the service's flag as given, with no default substituted, so a failed call
        /// throws instead of reporting false.
        /// </summary>
        [
        SecuritySafeCritical]
        public bool IsDistributionEnabled(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteSummary serverSummary)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.IsDistributionEnabled(sessionId, serverSummary);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Unlike GetDataBackbone, this method identifies the site with IntegrationSiteIdentity2
        /// rather than IntegrationSiteSummary, so callers need the matching site object for each.
        /// The XSD text comes back exactly as the service returned it, with no parsing or checks
        /// here.
        /// </summary>
        [
        SecuritySafeCritical]
        public string GetDataBackboneXSD(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetDataBackboneXSD(sessionId, serverIdentity, projectIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Fetches the data backbone for one project. The projectIdentity has the type of the items
        /// in the collection GetProjects returns, so an item from that result can be passed here.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMDataBackbone GetDataBackbone(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteSummary serverSummary, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetDataBackbone(sessionId, serverSummary, projectIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Batch counterpart of GetDataBackbone. The projects argument has the type GetProjects
        /// returns, so that whole result can be forwarded in a single remote call instead of one
        /// call per project. The collection goes to the service as passed, whether it is empty or
        /// not.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMProjectDataCollection GetDataBackboneForProjects(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteSummary serverSummary, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentityCollection projects)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetDataBackboneForProjects(sessionId, serverSummary, projects);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// The onDemandOnly flag is forwarded untouched, so any filtering it implies happens on the
        /// server. The returned collection holds pack template identities of the type
        /// GetPackTemplateData accepts one at a time.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMDocumentPackTemplateIdentityCollection GetDocumentPackTemplates(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity, bool onDemandOnly)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetDocumentPackTemplates(sessionId, serverIdentity, projectIdentity, onDemandOnly);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Returns letterbook identities for one project. Each item has the type
        /// GetDocumentTemplatesForLetterbook takes as its letterbookIdentity.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMLetterbookIdentityCollection GetLetterbooks(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetLetterbooks(sessionId, serverIdentity, projectIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Takes both a project identity and a pack identity of the type GetDocumentPackTemplates
        /// returns. The two are forwarded together, and nothing here checks that they belong to
        /// each other.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMPackTemplateData GetPackTemplateData(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity, Agility.Sdk.Model.Integration.CCM.CCMDocumentPackTemplateIdentity packIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetPackTemplateData(sessionId, serverIdentity, projectIdentity, packIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Takes the same parameters as GetDocumentPackTemplates, including onDemandOnly, but asks
        /// for document templates of the project rather than pack templates. Its result type is
        /// shared with GetDocumentTemplatesForLetterbook.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForProject(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity, bool onDemandOnly)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetDocumentTemplatesForProject(sessionId, serverIdentity, projectIdentity, onDemandOnly);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Narrows the template lookup to one letterbook of the project and returns the same
        /// collection type as GetDocumentTemplatesForProject, so callers can treat both results
        /// alike. Unlike that method, it has no onDemandOnly flag.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForLetterbook(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity, Agility.Sdk.Model.Integration.CCM.CCMLetterbookIdentity letterbookIdentity)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetDocumentTemplatesForLetterbook(sessionId, serverIdentity, projectIdentity, letterbookIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Takes the widest argument list in this class: the data backbone XML as a plain string, a
        /// tracking job id, a short modeOfOperation, a pack id and start settings. None of these is
        /// validated locally, so null or out-of-range values reach the server as given. The
        /// returned session object has the type that CompleteInteractiveSession expects.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMInteractiveSession StartInteractiveSession(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 integrationSiteIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity, Agility.Sdk.Model.Integration.CCM.CCMTemplateIdentity templateIdentity, string dataBackboneXml, string trackingJobId, short modeOfOperation, string packId, Agility.Sdk.Model.Integration.CCM.CCMInteractiveSessionStartSettings startSettings)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.StartInteractiveSession(sessionId, integrationSiteIdentity, projectIdentity, templateIdentity, dataBackboneXml, trackingJobId, modeOfOperation, packId, startSettings);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Accepts an interactive session of the type StartInteractiveSession returns, along with
        /// document form settings, a distribution type, organisational metadata, a tracking job id
        /// and session settings. All of them are forwarded in one remote call, and the output
        /// object is returned unchanged.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMInteractiveSessionOutput CompleteInteractiveSession(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 integrationSiteIdentity, Agility.Sdk.Model.Integration.CCM.CCMInteractiveSession interactiveSession, Agility.Sdk.Model.Integration.CCM.CCMDocumentFormConfigurationCollection documentsConfiguration, Agility.Sdk.Model.CCMDistributionType distributionType, Agility.Sdk.Model.Integration.CCM.OrganisationalMetaDataCollection organisationalMetaData, string trackingJobId, Agility.Sdk.Model.Integration.CCM.CCMInteractiveSessionSettings sessionSettings)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.CompleteInteractiveSession(sessionId, integrationSiteIdentity, interactiveSession, documentsConfiguration, distributionType, organisationalMetaData, trackingJobId, sessionSettings);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Sends the whole distribute activity configuration in a single call and returns the
        /// service's output object. Apart from the session and site, the configuration is the only
        /// input.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMDistributeActivityOutput ExecuteCCMDistributeActivity(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMDistributeActivityConfiguration distributeActivityConfiguration)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.ExecuteCCMDistributeActivity(sessionId, serverIdentity, distributeActivityConfiguration);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// The only method in this class that takes no site argument: only the session id and a
        /// user id are forwarded, and the URL string is returned exactly as the service produced
        /// it.
        /// </summary>
        [
        SecuritySafeCritical]
        public string GetDesignerUrl(string sessionId, string userId)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.GetDesignerUrl(sessionId, userId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Compose counterpart of ExecuteCCMDistributeActivity with the same shape: a session, a
        /// site identity and one configuration object go in, and one output object comes back.
        /// </summary>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Integration.CCM.CCMComposeActivityOutput ExecuteCCMComposeActivity(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMComposeActivityConfiguration composeActivityConfiguration)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.ExecuteCCMComposeActivity(sessionId, serverIdentity, composeActivityConfiguration);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Unlike the compose and distribute activities, this one returns nothing, so callers get
        /// no output object on success and learn of failure only through an exception.
        /// </summary>
        [
        SecuritySafeCritical]
        public void ExecuteCCMPackActivity(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteIdentity2 serverIdentity, Agility.Sdk.Model.Integration.CCM.CCMPackageActivityConfiguration packActivityConfiguration)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    cCMIntegrationService.ExecuteCCMPackActivity(sessionId, serverIdentity, packActivityConfiguration);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        /// Takes the site summary, as IsDistributionEnabled does, and returns the service's bool
        /// directly. Because each call builds a fresh factory, every repeated check costs a full
        /// remote round trip.
        /// </summary>
        [
        SecuritySafeCritical]
        public bool IsOutputManagementAvailable(string sessionId, Agility.Sdk.Model.Integration.IntegrationSiteSummary serverSummary)
        {
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                permissions.Assert();

                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCCMIntegrationServiceChannelFactory(this.binding);

                using (sdkServiceChannelFactory)
                {
                    Agility.Sdk.Model.Interfaces.Services.ICCMIntegrationService cCMIntegrationService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cCMIntegrationService.IsOutputManagementAvailable(sessionId, serverSummary);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        
    }
}
