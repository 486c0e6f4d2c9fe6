/*
 * Wraps a set of SOAP operations of a remote document-composition service behind the
 * ICCMCommunicator methods, handling project and template discovery, interactive editing sessions,
 * composition, distribution and signing. The constructor builds one binding and two endpoint
 * addresses from the site URL and port, then copies the partner, customer, template-version and
 * credential settings into protected properties. Every service call creates a fresh generated
 * client, opens an OperationContextScope on its channel, and calls AddAuthenticationToClient
 * inside that scope so the optional Basic header attaches to that one request. Returned byte
 * arrays are deserialized or unzipped by helper processors. Failures pass through
 * ProcessException, which turns known WCF faults into system exceptions and otherwise lets the
 * caller rethrow the original.
 */
#region Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Text;
using System.Web;
using System.Net;
using System.Xml;
using System.Linq;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.CCM.ServiceReferences;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Interfaces.Integration;
using ServiceReferences = DalsaTix.Core.Integration.CCM.ServiceReferences;

#endregion

namespace DalsaTix.Core.Integration.CCM
{
    /// <summary>
    /// Communications client for the Customer Communication Management system
    /// This version of the communicator is compiled for .Net Framework 4.5
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Testing" )]
    public class CCMCommunicator45 : ICCMCommunicator
    {
        #region Constructors

        /// <summary>
        /// A new instance of the Communicator class
        /// </summary>
        /// <param name="siteSummary"></param>
        public CCMCommunicator45( IntegrationSiteSummary siteSummary )
        {
            // Fallback job id: each call that accepts a tracking id uses this value when the
            // caller's id is null or empty, and the capability, listing and designer calls always
            // send it.
            TraceJobId = "DefaultKTATraceId";

            // With a null summary no binding, endpoints, ids or credentials are set, so the
            // instance holds nothing to reach the service with.
            if ( siteSummary != null )
            {
                // The endpoint must be built from the URL and the PortNumber setting before any
                // call; CreateEndpoint reads the settings collection directly and fails if
                // PortNumber is absent.
                CreateEndpoint( siteSummary.WebServiceUrl, siteSummary.IntegrationSiteSettings );
                // Copies partner, customer, template version and credentials; settings not present
                // leave their property null.
                SetIntegrationSettings( siteSummary.IntegrationSiteSettings );
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sent as the job or tracking argument whenever no tracking id is supplied; set once in
        /// the constructor.
        /// </summary>
        protected string TraceJobId { get; set; }

        /// <summary>
        /// Customer Identification Number
        /// </summary>
        protected string CustomerId { get; set; }
        /// <summary>
        /// Partner Identification Number
        /// </summary>
        protected string PartnerId { get; set; }
        /// <summary>
        /// Template Version
        /// </summary>
        protected string TemplateVersion { get; set; }
        /// <summary>
        /// Endpoint
        /// </summary>
        protected EndpointAddress Endpoint { get; set; }
        /// <summary>
        /// Endpoint for Capabilities API
        /// </summary>
        protected EndpointAddress CapabilitiesEndpoint { get; set; }
        /// <summary>
        /// Binding
        /// </summary>
        protected HttpBindingBase Binding { get; set; }
        /// <summary>
        /// Application Key
        /// </summary>
        protected string ApplicationKey { get; set; }
        /// <summary>
        /// Application Name
        /// </summary>
        protected string ApplicationName { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Use Svcutil.exe to create proxy classes and the configuration file
        /// from a WSDL file. The proxy classes are based on Windows Communication Foundation
        /// (WCF) programming model, and the configuration file (App.config) contains
        /// parameters that a client application needs to access the services. For more information,
        /// see <see href="http://go.microsoft.com/fwlink/?LinkID=217038">Updating Service References</see>.
        /// </summary>
        public void GetContract()
        {
        }

        /// <summary>
        /// A site counts as valid when listing its projects succeeds and returns at least one
        /// project; any exception, already translated by GetProjects, becomes the error summary
        /// instead of propagating.
        /// </summary>
        public IntegrationSiteValidationResults ValidateIntegrationSite( IntegrationSite integrationSite )
        {
            // Null is rejected here, outside the try, so it throws rather than being reported as
            // an invalid site.
            ArgumentValidator.ValidateForNotNull( "integrationSite", integrationSite );

            var results = new IntegrationSiteValidationResults();
            try
            {
                // Uses the endpoint and credentials built in the constructor, not the passed site,
                // so it checks the configuration this instance was created with.
                CCMProjectIdentityCollection projects = GetProjects();
                // A successful but empty project list leaves IsValidSite and ErrorSummery at
                // whatever a new results object holds.
                if ( projects != null && projects.Count > 0 )
                {
                    results.IsValidSite = true;
                    results.ErrorSummery = String.Empty;
                }
            }
            catch ( System.Exception e )
            {
                // The message of the translated or original exception is what the caller sees as
                // the reason.
                results.IsValidSite = false;
                results.ErrorSummery = e.Message;
            }

            return results;
        }

        /// <summary>
        /// Query CCM to determine if distribution is enabled
        /// </summary>
        public bool IsDistributionEnabled()
        {
            // Out arguments must start assigned; they stay false if the service reply leaves them
            // unchanged.
            var version1Available = false;
            var version1Enabled = false;
            var output = String.Empty;

            try
            {
                // Capability queries go to the Capabilities endpoint rather than the main one,
                // sharing the same binding.
                using ( TPInTheCloudVerificationClient client = new TPInTheCloudVerificationClient( Binding, CapabilitiesEndpoint ) )
                {
                    // The scope makes OperationContext.Current refer to this client's channel,
                    // which AddAuthenticationToClient writes the header into.
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        // Must run inside the scope and before the call; outside it there is no
                        // current operation context to attach the header to.
                        AddAuthenticationToClient();
                        // Asks about the distribution contract at version V1;
                        // IsOutputManagementAvailable asks the same question for V3.
                        client.CCMCapabilitiesVerifyContractTypeAvailableV1( PartnerId, CustomerId, "KTACCMDistribution", "V1", TraceJobId, out version1Available, out version1Enabled, out output );
                    }
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            // Both flags must be true: a contract that is available but not enabled, or enabled
            // but not available, reports false.
            return version1Available && version1Enabled;
        }

        /// <summary>
        /// Performs GetProjects call to CCM Web Service
        /// </summary>
        /// <example>
        /// CCM.GetProjects()
        /// </example>
        public CCMProjectIdentityCollection GetProjects()
        {
            // Starts empty so that a response with no projects yields an empty collection rather
            // than null.
            var projectCollection = new CCMProjectIdentityCollection();

            try
            {
                Byte[] data;
                // The client is disposed after the call; deserialization happens afterwards on the
                // received bytes only.
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // The interactive contract at V1 is used for all designer listing calls in
                        // this class.
                        client.DesignerListProjectsV2( PartnerId, CustomerId, "KTACCMInteractive", "V1", TraceJobId, out data );
                    }
                }
                // The reply is a serialized document; each project element's name becomes one
                // identity, in reply order.
                projects projects = CCMSerializer.DeserializeResponse<projects>( data );
                // Only the name is copied; any other project fields in the reply are dropped.
                foreach ( projectsProject project in projects.project )
                {
                    projectCollection.Add( new CCMProjectIdentity { Name = project.name } );
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return projectCollection;
        }

        /// <summary>
        /// Performs GetDataBackboneXSD to CCM Web Service
        /// </summary>
        /// <param name="projectIdentity"></param>
        public string GetDataBackboneXSD( CCMProjectIdentity projectIdentity )
        {
            // The project name is the only part of the identity sent to the service.
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );

            string xsd = String.Empty;

            try
            {
                Byte[] data;
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // Always requests the in-development status of the project, so unpublished
                        // changes are included.
                        client.DesignerGetDataBackBoneDefinitionV1( PartnerId,
                                CustomerId,
                                "KTACCMInteractive",
                                "V1",
                                TraceJobId,
                                projectIdentity.Name,
                                CCMDocumentTemplateStatus.InDevelopment.ToString(),
                                out data );
                    }
                }
                // The reply is a zip archive; only the schema text inside it is returned.
                xsd = CCMZipFileProcessor.ExtractXsdFromZipFile( data );
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return xsd;
        }

        /// <summary>
        /// Performs GetDocumentTemplatesForProject to CCM Web Service
        /// </summary>
        /// <param name="projectIdentity"></param>
        /// <param name="onDemandOnly">Get On Demand Templates Only</param>
        public CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForProject( CCMProjectIdentity projectIdentity, bool onDemandOnly )
        {
            // Shares its service call with GetDocumentPackTemplates; only the filter applied
            // afterwards differs.
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );

            CCMDocumentTemplateIdentityCollection templates = new CCMDocumentTemplateIdentityCollection();
            try
            {
                Byte[] data;
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // The onDemandOnly flag is passed through to the service, which does the
                        // filtering by that flag.
                        client.DesignerListTemplatesV1( PartnerId, CustomerId, "KTACCMInteractive", "V1", TraceJobId, projectIdentity.Name, CCMDocumentTemplateStatus.InDevelopment.ToString(), onDemandOnly, out data );
                    }
                }

                // The raw template list passes through RemovePackTemplates before being returned,
                // replacing the empty collection created above.
                templates = CCMGeneralProcessor.RemovePackTemplates( CCMSerializer.DeserializeResponse<templates>( data ).template );
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return templates;
        }

        /// <summary>
        /// Performs GetDataBackbone to CCM Web Service
        /// </summary>
        /// <param name="projectIdentity"></param>
        public CCMDataBackbone GetDataBackbone( CCMProjectIdentity projectIdentity )
        {
            // Combines two steps: fetching the schema over the service and turning it into a field
            // set locally.
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );

            var dataBackbone = new CCMDataBackbone();

            try
            {
                // An exception from GetDataBackboneXSD has already passed through ProcessException
                // there, then passes through it again in this method's catch.
                dataBackbone = CCMDataBackboneProcessor.GetDataBackboneFieldSetFromXSD( GetDataBackboneXSD( projectIdentity ) );
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return dataBackbone;
        }

        /// <summary>
        /// Performs GetDataBackbone to CCM Web Service
        /// </summary>
        /// <param name="projects"></param>
        public CCMProjectDataCollection GetDataBackboneForProjects( CCMProjectIdentityCollection projects )
        {
            // An empty input collection makes no service calls and returns an empty result.
            ArgumentValidator.ValidateForNotNull( "projects", projects );

            var projectDataCollection = new CCMProjectDataCollection();

            try
            {
                // One schema request per project, made in sequence; the first failure aborts the
                // loop and discards the results gathered so far.
                foreach ( CCMProjectIdentity projectIdentity in projects )
                {
                    var projectData = new CCMProjectData();
                    projectData.Project = projectIdentity;
                    // Each entry pairs the caller's identity object with the field set parsed from
                    // that project's schema.
                    projectData.DataBackbone = CCMDataBackboneProcessor.GetDataBackboneFieldSetFromXSD( GetDataBackboneXSD( projectIdentity ) );

                    projectDataCollection.Add( projectData );
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return projectDataCollection;
        }

        /// <summary>
        /// Returns the names of template entries in one letterbook of a project, in reply order.
        /// </summary>
        public CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForLetterbook( CCMProjectIdentity projectIdentity, CCMLetterbookIdentity letterbookIdentity )
        {
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );
            ArgumentValidator.ValidateForNotNull( "letterbookIdentity", letterbookIdentity );

            var templates = new CCMDocumentTemplateIdentityCollection();

            try
            {           
                Byte[] data;               
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();

                        client.DesignerGetLetterbookV2( PartnerId,
                                CustomerId, 
                                "KTACCMInteractive",
                                "V1",
                                TraceJobId,
                                projectIdentity.Name,
                                letterbookIdentity.Name,
                                CCMDocumentTemplateStatus.InDevelopment.ToString(), out data );
                    }
                }
                // The letterbook reply holds mixed item types in Items; a null reply or a null
                // Items list yields an empty collection.
                letterbook letterbook = CCMSerializer.DeserializeResponse<ServiceReferences.letterbook>( data );

                if ( letterbook != null && letterbook.Items != null )
                {
                    foreach ( var letterbookItem in letterbook.Items )
                    {
                        // Items that are not template entries are skipped rather than rejected.
                        letterbookTemplateType templateType = letterbookItem as letterbookTemplateType;
                        if ( templateType != null )
                        {
                            templates.Add( new CCMDocumentTemplateIdentity { Name = templateType.name } );
                        }
                    }
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return templates;
        }

        /// <summary>
        /// Splits the items of a document pack template into document templates and import slots.
        /// </summary>
        public CCMPackTemplateData GetPackTemplateData( CCMProjectIdentity projectIdentity, CCMDocumentPackTemplateIdentity packIdentity )
        {
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );
            ArgumentValidator.ValidateForNotNull( "packIdentity", packIdentity );

            var packData = new CCMPackTemplateData();

            // Both lists start empty so that the returned pack data never carries null
            // collections.
            var templates = new CCMDocumentTemplateIdentityCollection();
            var importSlots = new CCMImportSlotCollection();

            try
            {
                Byte[] data;
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();

                        client.DesignerGetDocumentPackTemplateV1( PartnerId,
                                CustomerId, 
                                "KTACCMInteractive",
                                "V1",
                                TraceJobId,
                                projectIdentity.Name,
                                packIdentity.Name,
                                CCMDocumentTemplateStatus.InDevelopment.ToString(),
                                out data );
                    }
                }

                ServiceReferences.documentPackTemplate template = CCMSerializer.DeserializeResponse<ServiceReferences.documentPackTemplate>( data );
                // Example: an item with a document template and no import document goes to
                // templates; one with an import document and no template becomes a slot with its
                // required flag; an item with both or with neither is dropped.
                foreach ( var templateItem in template.item )
                {
                    // Checking both fields keeps each item in at most one of the two lists.
                    if ( templateItem.importDocument == null && templateItem.documentTemplate != null )
                    {
                        templates.Add( new CCMDocumentTemplateIdentity { Name = templateItem.name } );
                    }

                    // The slot's IsRequired comes straight from the import document's required
                    // flag.
                    if ( templateItem.importDocument != null && templateItem.documentTemplate == null )
                    {
                        importSlots.Add( new CCMImportSlot { SlotName = templateItem.name, IsRequired = templateItem.importDocument.required } );
                    }
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
             
            packData.DocumentTemplates = templates;
            packData.ImportSlots = importSlots;

            return packData;
        }

        /// <summary>
        /// Performs GetDocumentTemplatesForProject to CCM Web Service and removes all Pack Templates
        /// </summary>
        /// <param name="projectIdentity"></param>
        /// <param name="onDemandOnly">Get On Demand Templates Only</param>
        public CCMDocumentPackTemplateIdentityCollection GetDocumentPackTemplates( CCMProjectIdentity projectIdentity, bool onDemandOnly )
        {
            // Same request as GetDocumentTemplatesForProject, but the list goes through
            // RemoveDocumentTemplates instead, and the result type is the pack-template
            // collection.
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );

            var templates = new CCMDocumentPackTemplateIdentityCollection();

            try
            {
                Byte[] data;
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();

                        client.DesignerListTemplatesV1( PartnerId,
                                CustomerId,
                                "KTACCMInteractive",
                                "V1",
                                TraceJobId,
                                projectIdentity.Name,
                                CCMDocumentTemplateStatus.InDevelopment.ToString(),
                                onDemandOnly,
                                out data );
                    }
                }

                // Replaces the empty collection created above with the filtered list.
                templates = CCMGeneralProcessor.RemoveDocumentTemplates( CCMSerializer.DeserializeResponse<templates>( data ).template );
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return templates;
        }

        /// <summary>
        /// Lists the letterbooks of a project in their in-development status, returning one
        /// identity per name.
        /// </summary>
        public CCMLetterbookIdentityCollection GetLetterbooks( CCMProjectIdentity projectIdentity )
        {
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );

            var letterbooks = new CCMLetterbookIdentityCollection();
            try
            {
                Byte[] data;
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();

                        client.DesignerListLetterbooksV2( PartnerId,
                                CustomerId,
                                "KTACCMInteractive",
                                "V1",
                                TraceJobId,
                                projectIdentity.Name,
                                CCMDocumentTemplateStatus.InDevelopment.ToString(),
                                out data );
                    }
                }

                letterbooks lbooks = CCMSerializer.DeserializeResponse<letterbooks>( data );

                // A null reply or missing letterbook list results in an empty collection.
                if ( lbooks != null && lbooks.letterbook != null )
                {
                    foreach ( var letterbook in lbooks.letterbook )
                    {
                        letterbooks.Add( new CCMLetterbookIdentity { Name = letterbook.name } );
                    }
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            return letterbooks;
        }

        public CCMInteractiveSessionOutput GetDocument( CCMInteractiveSession interactiveSession, CCMDocumentOutputType outputType )
        {
            ArgumentValidator.ValidateForNotNull( "interactiveSession", interactiveSession );

            CCMInteractiveSessionOutput output = new CCMInteractiveSessionOutput();
            Byte[] data = null;
            Byte[] dataBackbone = null;

            if ( dataBackbone != null )
            {
                output.DataBackboneXml = Encoding.UTF8.GetString( dataBackbone );
                output.DataBackboneXml = ExtractXmlWithoutDeclarationTag( output.DataBackboneXml );
            }

            output.DocumentData = data;

            return output;
        }

        /// <summary>
        /// For Designer v2.1
        /// </summary>
        /// <param name="userId"></param>
        public string GetDesignerUrl( string userId )
        {
            return String.Empty;
        }

        /// <summary>
        /// Starts an interactive editing session and returns its id and URL; the mode decides
        /// whether a new pack is composed from data or an existing pack is opened.
        /// </summary>
        public CCMInteractiveSession StartInteractiveSession( CCMProjectIdentity projectIdentity, CCMTemplateIdentity templateIdentity, string dataBackboneXml, string trackingJobId, CCMModeOfOperation modeOfOperation, Byte[] documentPack, CCMInteractiveSessionStartSettings startSettings )
        {
            ArgumentValidator.ValidateForNotNull( "projectIdentity", projectIdentity );
            ArgumentValidator.ValidateForNotNull( "templateIdentity", templateIdentity );
            ArgumentValidator.ValidateForNotNull( "startSettings", startSettings );

            // Only Create composes from the data backbone, so only that mode requires it to be
            // non-empty; Review and Modify work from documentPack instead.
            if ( modeOfOperation == CCMModeOfOperation.Create )
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty( "dataBackboneXml", dataBackboneXml );
            }

            try
            {
                String cloudSessionId = String.Empty;
                Uri url = null;

                // StartSession builds the request; the session id and URL arrive through its out
                // parameters.
                StartSession( projectIdentity.Name, templateIdentity, dataBackboneXml, modeOfOperation, documentPack, trackingJobId, startSettings, out cloudSessionId, out url );

                // OriginalString keeps the URL text exactly as the service returned it, without
                // normalization.
                var session = new CCMInteractiveSession() { SessionId = cloudSessionId, Url = url.OriginalString };

                return session;
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
        }

        /// <summary>
        /// Fetches the current document pack of a session and pulls its data backbone out of the
        /// zip.
        /// </summary>
        public CCMDocumentPackRuntimeData GetDocumentPack( CCMInteractiveSession interactiveSession, String trackingJobId )
        {
            ArgumentValidator.ValidateForNotNull( "interactiveSession", interactiveSession );

            try
            {
                var packData = new CCMDocumentPackRuntimeData();

                Byte[] documentPackData = null;

                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // A caller-supplied tracking id takes precedence; an empty one falls back
                        // to TraceJobId.
                        var jobId = String.IsNullOrEmpty( trackingJobId ) ? TraceJobId : trackingJobId;

                        client.ComposeDocumentPackGetV1( PartnerId,
                            CustomerId,
                            "KTACCMInteractive",
                            "V1",
                            jobId,
                            interactiveSession.SessionId,
                            out documentPackData );

                        // The pack is a zip; the backbone extraction may yield an empty string,
                        // which is why it is checked before stripping.
                        packData.DataBackboneXml = CCMZipFileProcessor.ExtractDataBackboneFromDocumentPack( documentPackData );
                        
                        // ExtractXmlWithoutDeclarationTag rejects null or empty input, so empty
                        // backbones are kept as they are.
                        if ( !String.IsNullOrEmpty( packData.DataBackboneXml ) )
                        {
                            packData.DataBackboneXml = ExtractXmlWithoutDeclarationTag( packData.DataBackboneXml );
                        }
                        
                        // The raw pack bytes are returned alongside the stripped backbone text.
                        packData.DocumentPack = documentPackData;
                    }
                }
                return packData;
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
        }

        /// <summary>
        /// Ends the remote session identified by the session id, using the caller's tracking id or
        /// the default.
        /// </summary>
        public void CompleteInteractiveSession( CCMInteractiveSession interactiveSession, CCMDocumentFormConfigurationCollection documentsConfiguration, CCMDistributionType distributionType, OrganisationalMetaDataCollection organisationalMetaData, string trackingJobId )
        {
            ArgumentValidator.ValidateForNotNull( "interactiveSession", interactiveSession );
            ArgumentValidator.ValidateForNotNull( "documentsConfiguration", documentsConfiguration );
            ArgumentValidator.ValidateForNotNull( "organisationalMetaData", organisationalMetaData );
            
            try
            {
                // Resolved before the client is created so the same id would apply to every call
                // in this method.
                var jobId = String.IsNullOrEmpty( trackingJobId ) ? TraceJobId : trackingJobId;

                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // Only the session id and tracking id are sent to the service.
                        client.FinishSessionV1( PartnerId, CustomerId, "KTACCMInteractive", "V1", jobId, interactiveSession.SessionId );
                    }
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
        }

        /// <summary>
        /// Executes the CCM Distribute Or Sign document activity.
        /// </summary>
        /// <returns>
        /// CCMDistributeActivityOutput - When Connecting to Garrotix Sign Doc, this outputs a Sign Doc Package ID.  Otherwise, CCMDistributeActivityOutput will be null.
        /// </returns>
        public CCMDistributeActivityOutput ExecuteCCMDistributeActivity( CCMDistributeActivityConfiguration distributeActivityConfiguration, Asset documentPack, string ktaActivityId = null )
        {
            // Dispatches on the distribution type; only the sign path fills the returned output.
            ArgumentValidator.ValidateForNotNull( "distributeActivityConfiguration", distributeActivityConfiguration );
            ArgumentValidator.ValidateForNotNull( "documentPack", documentPack );
            
            try
            {
                var distributeActivityOutput = new CCMDistributeActivityOutput();

                // SignDoc sends the stored pack for signing and returns the package id from the
                // service.
                if ( distributeActivityConfiguration.DistributionType == CCMDistributionType.SignDoc )
                {
                    distributeActivityOutput = ExecuteSignDoc( distributeActivityConfiguration, documentPack, ktaActivityId );
                }
                else if ( distributeActivityConfiguration.DistributionType == CCMDistributionType.CustomerCommunicationManagement )
                {
                    // The CustomerCommunicationManagement type uses the V3 output-management
                    // contract and validates its configuration first.
                    ExecuteDistributeWithBOM( distributeActivityConfiguration, documentPack );
                }
                else
                {
                    // All other distribution types are sent over a channel derived from the type
                    // by GetDistributionChannel.
                    ExecuteDistribute( distributeActivityConfiguration, documentPack );
                }

                // For the two non-sign branches this is the freshly created output with no package
                // id set.
                return distributeActivityOutput;
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
        }

        /// <summary>
        /// Distributes the pack held by a live interactive session rather than a stored asset.
        /// </summary>
        public void CCMDistribute( CCMInteractiveSession interactiveSession, OrganisationalMetaDataCollection organisationalMetaData, CCMDistributionType distributionType, string trackingId )
        {
            ArgumentValidator.ValidateForNotNull( "interactiveSession", interactiveSession );
            ArgumentValidator.ValidateForNotNull( "organisationalMetaData", organisationalMetaData );

            try
            {
                // Empty or null tracking ids fall back to TraceJobId.
                var jobId = String.IsNullOrEmpty( trackingId ) ? TraceJobId : trackingId;
                // The channel is derived from the distribution type; the metadata is serialized to
                // bytes before the call.
                var channel = CCMGeneralProcessor.GetDistributionChannel( distributionType );
                // Built before the client exists, so a serialization failure happens before any
                // network work.
                var metaDataXml = CCMSerializer.SerializeToByteArray( CCMGeneralProcessor.CreateMetaDataForDistribution( organisationalMetaData ) );

                using ( TPInTheCloudClientDistribute client = new TPInTheCloudClientDistribute( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // Uses the distribution contract at V1 on the distribute client, not the
                        // interactive one.
                        client.DistributeDocumentPackFromSessionV1( PartnerId, CustomerId, "KTACCMDistribution", "V1", jobId, interactiveSession.SessionId, channel, metaDataXml );
                    }
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
        }

        /// <summary>
        /// Chooses one of four compose paths from the distribution type and returns that path's
        /// output.
        /// </summary>
        public CCMComposeActivityOutput ExecuteCCMComposeActivity( CCMComposeActivityConfiguration composeActivityConfiguration, string ktaActivityId = null )
        {
            ArgumentValidator.ValidateForNotNull( "composeActivityConfiguration", composeActivityConfiguration );

            try
            {
                var outputData = new CCMComposeActivityOutput();

                // None means compose only: the pack and its backbone are returned without
                // distribution.
                if ( composeActivityConfiguration.DistributionType == CCMDistributionType.None )
                {
                    // Compose-only uses the interactive contract and returns the composed pack
                    // bytes.
                    outputData = ExecuteCompose( composeActivityConfiguration );
                }
                else if ( composeActivityConfiguration.DistributionType == CCMDistributionType.SignDoc )
                {
                    // SignDoc composes and sends for signing in one service call, returning the
                    // sign package id.
                    outputData = ExecuteComposeAndSign( composeActivityConfiguration, ktaActivityId );
                }
                else if ( composeActivityConfiguration.DistributionType == CCMDistributionType.CustomerCommunicationManagement )
                {
                    // This type goes through output management at contract version V3.
                    outputData = ExecuteComposeAndDistributeWithBOM( composeActivityConfiguration );
                }
                else
                {
                    // Every other type composes and distributes over the channel mapped from the
                    // type.
                    outputData = ExecuteComposeAndDistribute( composeActivityConfiguration );
                }

                return outputData;
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
        }

        /// <summary>
        /// Same capability query as IsDistributionEnabled but for contract version V3.
        /// </summary>
        public bool IsOutputManagementAvailable()
        {
            var version3Available = false;
            var version3Enabled = false;
            var output = String.Empty;

            try
            {
                using ( TPInTheCloudVerificationClient client = new TPInTheCloudVerificationClient( Binding, CapabilitiesEndpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // Both out flags must come back true for output management to count as
                        // available.
                        client.CCMCapabilitiesVerifyContractTypeAvailableV1( PartnerId, CustomerId, "KTACCMDistribution", "V3", TraceJobId, out version3Available, out version3Enabled, out output );
                    }
                }
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }

            // Returns true only when V3 is both available and enabled.
            return version3Available && version3Enabled;
        }
        /// <summary>
        /// Performs GetDesignerURL call to CCM Web Service
        /// </summary>
        public String GetKCMDesignerURL()
        {
            // Starts a designer session and returns only its URL; the session id is discarded.
            try
            {
                string cloudSession = String.Empty;
                Uri url = null;
                using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
                {
                    using ( new OperationContextScope( client.InnerChannel ) )
                    {
                        AddAuthenticationToClient();
                        // Uses TraceJobId because this method takes no tracking id.
                        client.DesignerStartSessionV2( PartnerId, CustomerId, "KTACCMInteractive", "V1", TraceJobId, out cloudSession, out url );
                    }
                }
                // ToString may present the URL in normalized form, unlike the OriginalString used
                // for interactive sessions.
                return url.ToString();
            }
            catch ( System.Exception e )
            {
                ProcessException( e );
                throw;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Composes a pack from the data backbone and hands it to the signing service in a single
        /// call; virtual so a subclass can replace the behaviour.
        /// </summary>
        protected virtual CCMComposeActivityOutput ExecuteComposeAndSign( CCMComposeActivityConfiguration composeActivityConfiguration, string ktaActivityId )
        {
            ArgumentValidator.ValidateForNotNull( "composeActivityConfiguration", composeActivityConfiguration );
            // The signing site is required because the signing URL and API key are both read from
            // it.
            ArgumentValidator.ValidateForNotNull( "composeActivityConfiguration.SignDocDistributionSettings", composeActivityConfiguration.SignDocDistributionSettings );
            ArgumentValidator.ValidateForNotNull( "composeActivityConfiguration.SignDocDistributionSettings.GarrotixSite", composeActivityConfiguration.SignDocDistributionSettings.GarrotixSite );
            
            var composeActivityOutput = new CCMComposeActivityOutput();
            // The helper supplies the base URL and API key of the configured signing site.
            var signDocHelper = new CCMSignDocHelper( composeActivityConfiguration.SignDocDistributionSettings.GarrotixSite );
            string documentData = String.Empty;
            string resultVirtualVaultPackageId = String.Empty;

            using ( TPInTheCloudClientDistribute client = new TPInTheCloudClientDistribute( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();

                    // The signing endpoint is built as base URL plus "/cirrus/rest"; for base B
                    // the service receives B/cirrus/rest, so a base ending in a slash yields a
                    // double slash.
                    client.KTAComposeAndSignDocumentPackV1(
                            PartnerId,
                            CustomerId,
                            "KTACCMDistribution",
                            "V1",
                            String.IsNullOrEmpty( composeActivityConfiguration.TrackingId ) ? TraceJobId : composeActivityConfiguration.TrackingId,
                            composeActivityConfiguration.Project.Name,
                            CCMGeneralProcessor.GetTemplateTypeAsString( composeActivityConfiguration.Template.TemplateType ),
                            CCMGeneralProcessor.GetTemplateName( composeActivityConfiguration.Template ),
                            Encoding.UTF8.GetBytes( composeActivityConfiguration.DataBackboneXml ),
                            new Uri( string.Format( CultureInfo.InvariantCulture, "{0}/{1}", signDocHelper.GetSignDocUrl(), "cirrus/rest" ) ),
                            signDocHelper.GetSignDocAPIKey(),
                            ktaActivityId,
                            null,
                            TemplateVersion,
                            CCMSerializer.SerializeToByteArray( CCMGeneralProcessor.CreateOutputFormats( composeActivityConfiguration ) ),
                            String.Empty,
                            out documentData,
                            out resultVirtualVaultPackageId );
                }
            }

            // Only the package id is copied to the output; the document data returned by the
            // service is not used.
            composeActivityOutput.SignDocPackageId = resultVirtualVaultPackageId;

            return composeActivityOutput;
        }

        /// <summary>
        /// Parses the text as XML and returns it without the XML declaration and without the root's
        /// xmlns attribute.
        /// </summary>
        protected string ExtractXmlWithoutDeclarationTag( string dataBackbone )
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "dataBackbone", dataBackbone );

            // Trimming lets input with leading whitespace load, since a declaration must come
            // first in an XML document.
            string backbone = dataBackbone.Trim();
            // A null resolver keeps the parser from fetching external resources such as DTDs while
            // loading.
            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            doc.LoadXml( backbone );

            // Walks the document's top-level nodes; the declaration can only appear there.
            foreach ( XmlNode node in doc )
            {
                if ( node.NodeType == XmlNodeType.XmlDeclaration )
                {
                    doc.RemoveChild( node );
                }
            }

            // RemoveNamedItem returns null and changes nothing when the root has no attribute
            // named xmlns.
            doc.DocumentElement.Attributes.RemoveNamedItem( "xmlns" );

            // InnerXml serializes what remains, so the result starts directly with any remaining
            // top-level nodes and the root element.
            return doc.InnerXml;
        }

        /// <summary>
        /// Adds an HTTP Basic Authorization header to the outgoing request of the current operation
        /// context when both credentials are set.
        /// </summary>
        protected void AddAuthenticationToClient()
        {
            // If either the key or the name is missing, no header is added and the request goes
            // without credentials.
            if ( !String.IsNullOrEmpty( ApplicationKey ) && !String.IsNullOrEmpty( ApplicationName ) )
            {
                var requestProperty = new HttpRequestMessageProperty();

                // The header value is "Basic " followed by the Base64 of the ASCII bytes of name,
                // colon, key; non-ASCII characters become question marks under ASCII encoding.
                requestProperty.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String( Encoding.ASCII.GetBytes( ApplicationName + ":" + ApplicationKey ) );
                // Setting the property on OperationContext.Current attaches it only to the message
                // sent within the caller's scope.
                OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = requestProperty;
            }
        }

        /// <summary>
        /// Issues the start call matching the mode and returns the session id and URL through out
        /// parameters.
        /// </summary>
        [SuppressMessage( "Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lowercase is fine" )]
        void StartSession( string projectName, CCMTemplateIdentity templateIdentity, string dataBackboneXml, CCMModeOfOperation modeOfOperation, byte[] documentPack, string trackingJobId, CCMInteractiveSessionStartSettings startSettings, out string cloudSessionId, out Uri url )
        {
            // Out parameters must be assigned on every path; a mode other than the three handled
            // leaves these defaults.
            cloudSessionId = String.Empty;
            url = null;

            // Output formats are built from the start settings for every mode, though only the
            // Create call sends them.
            var outputFormats = CCMSerializer.SerializeToByteArray( CCMGeneralProcessor.CreateOutputFormatsForInteractiveControl( startSettings.DocumentsConfiguration ) );
            // Empty tracking ids fall back to TraceJobId, as in the public methods.
            var jobId = String.IsNullOrEmpty( trackingJobId ) ? TraceJobId : trackingJobId;

            using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();
                    // Create composes a new pack from the data backbone; Review and Modify open
                    // the pack passed in.
                    if ( modeOfOperation == CCMModeOfOperation.Create )
                    {
                        // dataBackboneXM is being sent with &amp; after bad replacement by CCM and so converting it back
                        dataBackboneXml = dataBackboneXml.Replace( "&amp;amp;", "&amp;" );
                        // The backbone is sent as UTF-8 bytes after the entity repair above, which
                        // undoes one level of doubling: "&amp;amp;" becomes "&amp;".
                        byte[] dataBackboneData = Encoding.UTF8.GetBytes( dataBackboneXml );
                        // These three values are fixed: no different template version flag, no
                        // pack data and no Base64 pack are sent.
                        bool differentTemplateVersion = false;
                        string documentPackDataBase64 = null;
                        byte[] packData = null;
                        string templateType = CCMGeneralProcessor.GetTemplateTypeAsString( templateIdentity.TemplateType );
                        string templateName = CCMGeneralProcessor.GetTemplateName( templateIdentity );

                        client.KTAComposeDocumentPackInteractiveStartV1( PartnerId,
                                CustomerId,
                                "KTACCMInteractive",
                                "V1",
                                jobId,
                                projectName,
                                templateType,
                                templateName,
                                dataBackboneData,
                                differentTemplateVersion,
                                packData,
                                TemplateVersion,
                                outputFormats,
                                documentPackDataBase64,
                                out cloudSessionId,
                                out url );
                    }
                    else if ( modeOfOperation == CCMModeOfOperation.Review )
                    {
                        // Review opens the supplied pack bytes; no template or backbone is sent.
                        client.DocumentPackInteractiveReviewV1( PartnerId,
                                CustomerId,
                                "KTACCMInteractive",
                                "V1",
                                jobId,
                                documentPack,
                                out cloudSessionId,
                                out url );
                    }
                    else if ( modeOfOperation == CCMModeOfOperation.Modify )
                    {
                        // Modify opens the supplied pack bytes through the modify operation
                        // instead of the review one.
                        client.DocumentPackInteractiveModifyV1( PartnerId,
                                CustomerId, 
                                "KTACCMInteractive",
                                "V1",
                                jobId,
                                documentPack,
                                out cloudSessionId,
                                out url );
                    }
                }
            }
        }

        /// <summary>
        /// Creates Basic Http Endpoint
        /// </summary>
        void CreateEndpoint( string webServiceUrl, IntegrationSiteSettingCollection siteSettings )
        {
            // An empty URL leaves the binding and both endpoints null.
            if ( !String.IsNullOrEmpty( webServiceUrl ) )
            {
                if ( webServiceUrl.StartsWith( "https://", StringComparison.OrdinalIgnoreCase ) )
                {
                    Binding = CreateBasicHttpsBinding();
                }
                else
                {
                    Binding = CreateBasicHttpBinding();
                }
                
                var portNumber = String.Empty;
                // First throws if no setting is named PortNumber, and Parse throws if its value is
                // not an integer.
                int port =  Int32.Parse( siteSettings.First( x => x.Name == "PortNumber" ).Value, CultureInfo.InvariantCulture );
                var url = "{0}:{1}/ccm/";
                // For site URL U and port 8443 the main endpoint becomes U:8443/ccm/; the URL must
                // therefore be given without a port or trailing path.
                portNumber = String.Format( CultureInfo.InvariantCulture, url, webServiceUrl, port );

                // The same binding serves both endpoints, so the security mode chosen above
                // applies to both.
                Endpoint = new EndpointAddress( portNumber );

                var capabilitiesUrl = String.Empty;
                var url1 = "{0}:{1}/ccm/Capabilities/";
                // For the same U and port the capability endpoint becomes
                // U:8443/ccm/Capabilities/.
                capabilitiesUrl = String.Format( CultureInfo.InvariantCulture, url1, webServiceUrl, port );
                CapabilitiesEndpoint = new EndpointAddress( capabilitiesUrl );
            }
        }

        /// <summary>
        /// Create BasicHttpBinding
        /// </summary>
        BasicHttpBinding CreateBasicHttpBinding()
        {
            // A binding with no security for plain http URLs; the receive limit is Int32.MaxValue
            // so large packs are not rejected by the default limit.
            var binding = new BasicHttpBinding()
            {
                Name = "ITPInTheCloud",
                MaxReceivedMessageSize = 2147483647,
                Security =
                {
                    Mode = BasicHttpSecurityMode.None,
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.None
                    }
                }
            };

            return binding;
        }

        /// <summary>
        /// Create BasicHttpsBinding
        /// </summary>
        BasicHttpsBinding CreateBasicHttpsBinding()
        {
            // Transport security with no client credential type: the connection is encrypted, and
            // any authentication comes from the Basic header added per call.
            var binding = new BasicHttpsBinding()
            {
                Name = "ITPInTheCloud",
                MaxReceivedMessageSize = 2147483647,
                Security =
                {
                    Mode = BasicHttpsSecurityMode.Transport,
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.None
                    }
                }
            };

            return binding;
        }

        /// <summary>
        /// Copies five named settings into properties; names are matched case-sensitively and the
        /// first match wins on duplicates.
        /// </summary>
        void SetIntegrationSettings( IntegrationSiteSettingCollection settings )
        {
            // A null collection leaves all five properties null.
            if ( settings != null )
            {
                // The template version is converted by GetTemplateVersion rather than copied as
                // text.
                var version = settings.FirstOrDefault( setting => setting.Name == "DocumentTemplateVersion" );
                if ( version != null )
                {
                    // Sent in the compose and start-session calls that take a template version.
                    TemplateVersion = CCMGeneralProcessor.GetTemplateVersion( version.Value );
                }

                var partner = settings.FirstOrDefault( setting => setting.Name == "PartnerId" );
                if ( partner != null )
                {
                    PartnerId = partner.Value;
                }

                var customer = settings.FirstOrDefault( setting => setting.Name == "CustomerId" );
                if ( customer != null )
                {
                    CustomerId = customer.Value;
                }

                var applicationKey = settings.FirstOrDefault( setting => setting.Name == "ApplicationKey" );
                if ( applicationKey != null )
                {
                    ApplicationKey = applicationKey.Value;
                }

                var applicationName = settings.FirstOrDefault( setting => setting.Name == "ApplicationName" );
                if ( applicationName != null )
                {
                    ApplicationName = applicationName.Value;
                }
            }
        }

        /// <summary>
        /// Throws a system exception for four exact exception types; for any other type it returns
        /// normally and the caller's throw rethrows the original.
        /// </summary>
        void ProcessException( System.Exception ex )
        {
            // The comparison uses the exact runtime type, so subclasses of the listed exception
            // types are not translated.
            if ( ex.GetType() == typeof( FaultException<DorvivioFaultV1>) )
            {
                var error = ex as FaultException<DorvivioFaultV1>;
                // Use FaultException's detail message and errorcode to get the ccm error code
                if ( error.Detail.errorcode == "101" )
                {
                    // Account Deleted or Disabled
                    throw ExceptionHandler.CreateSystemException( ErrorCode.CCMAccountDeletedOrDisabled, ex );
                }

                // Service faults other than code "101" carry the fault's own message into the new
                // exception.
                throw ExceptionHandler.CreateSystemException( ErrorCode.InvocationTargetException, ex, error.Detail.message );
            }

            // An unreachable endpoint is reported with the FileNotFound error code.
            if ( ex.GetType() == typeof( EndpointNotFoundException ) )
            {
                throw ExceptionHandler.CreateSystemException( ErrorCode.FileNotFound, ex );
            }

            if ( ex.GetType() == typeof( MessageSecurityException ) )
            {
                throw ExceptionHandler.CreateSystemException( ErrorCode.InvalidUserOrPassword, ex );
            }

            // Null arguments raised inside the try blocks are also translated.
            if ( ex.GetType() == typeof( ArgumentNullException ) )
            {
                throw ExceptionHandler.CreateSystemException( ErrorCode.InvalidArgument, ex );
            }
        }

        /// <param name="composeActivityConfiguration"></param>
        CCMComposeActivityOutput ExecuteComposeAndDistribute( CCMComposeActivityConfiguration composeActivityConfiguration )
        {
            // Composes and distributes over the channel mapped from the distribution type;
            // StorePackage decides whether the composed pack comes back.
            var composeActivityOutput = new CCMComposeActivityOutput();
            Byte[] data = null;
            string resultVirtualVaultPackageId = String.Empty;

            using ( TPInTheCloudClientDistribute client = new TPInTheCloudClientDistribute( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();

                    // Sends the backbone, metadata and import documents as UTF-8 or serialized
                    // bytes, plus StorePackage so the service knows whether to return the pack.
                    client.KTAComposeAndDistributeDocumentPackV1( PartnerId, CustomerId, "KTACCMDistribution", "V1", String.IsNullOrEmpty( composeActivityConfiguration.TrackingId ) ? TraceJobId : composeActivityConfiguration.TrackingId, composeActivityConfiguration.Project.Name, CCMGeneralProcessor.GetTemplateTypeAsString( composeActivityConfiguration.Template.TemplateType ), CCMGeneralProcessor.GetTemplateName( composeActivityConfiguration.Template ), Encoding.UTF8.GetBytes( composeActivityConfiguration.DataBackboneXml ), CCMGeneralProcessor.GetDistributionChannel( composeActivityConfiguration.DistributionType ), CCMSerializer.SerializeToByteArray( CCMGeneralProcessor.CreateMetaDataForDistribution( composeActivityConfiguration.OrganisationalMetaData ) ), Encoding.UTF8.GetBytes( CCMGeneralProcessor.CreateImportDocumentXml( composeActivityConfiguration.ImportSlotDocuments ) ),
                        TemplateVersion,
                        CCMSerializer.SerializeToByteArray( CCMGeneralProcessor.CreateOutputFormats( composeActivityConfiguration ) ),
                        string.Empty,
                        composeActivityConfiguration.StorePackage,
                        out resultVirtualVaultPackageId,
                        out data );
                }
            }

            // When the pack is stored, its bytes are returned and the backbone is read back out of
            // them.
            if ( composeActivityConfiguration.StorePackage )
            {
                composeActivityOutput.DocumentData = data;
                composeActivityOutput.DataBackboneXml = CCMZipFileProcessor.ExtractDataBackboneFromDocumentPack( data );

                if ( !String.IsNullOrEmpty( composeActivityOutput.DataBackboneXml ) )
                {
                    composeActivityOutput.DataBackboneXml = ExtractXmlWithoutDeclarationTag( composeActivityOutput.DataBackboneXml );
                }
            }
            else
            {
                // Without a stored pack there are no bytes to read, so the caller's own backbone
                // is returned after stripping, and DocumentData stays unset.
                composeActivityOutput.DataBackboneXml = composeActivityConfiguration.DataBackboneXml;

                if ( !String.IsNullOrEmpty( composeActivityOutput.DataBackboneXml ) )
                {
                    composeActivityOutput.DataBackboneXml = ExtractXmlWithoutDeclarationTag( composeActivityOutput.DataBackboneXml );
                }
            }

            return composeActivityOutput;
        }

        /// <summary>
        /// Composes and distributes through output management using the V3 contract on a separate
        /// generated client type.
        /// </summary>
        CCMComposeActivityOutput ExecuteComposeAndDistributeWithBOM( CCMComposeActivityConfiguration composeActivityConfiguration )
        {
            ArgumentValidator.ValidateForNotNull( "composeActivityConfiguration", composeActivityConfiguration );
            // The configuration object must exist before its references and brand can be checked.
            ArgumentValidator.ValidateForNotNull( "OutputManagementConfiguration", composeActivityConfiguration.OutputManagementConfiguration );

            // Length and presence checks run before any network call, so oversized references fail
            // fast as user errors.
            ValidateOutputManagementConfiguration( composeActivityConfiguration.OutputManagementConfiguration );
            
            var distributeOMActivityOutput = new CCMComposeActivityOutput();
            string resultVirtualVaultPackageId = String.Empty;
            string documentData = String.Empty;

            // This client comes from the NewDistributeReference namespace, not the distribute
            // client used elsewhere.
            using ( ServiceReferences.NewDistributeReference.TPInTheCloudClient client = new ServiceReferences.NewDistributeReference.TPInTheCloudClient( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();

                    // The distribution document is built from the output configuration, metadata,
                    // document pack template name and project name, then sent as UTF-8.
                    client.KTAComposeAndDistributeOMDocumentPackV1( PartnerId,
                        CustomerId,
                        "KTACCMDistribution",
                        "V3",
                        String.IsNullOrEmpty( composeActivityConfiguration.TrackingId ) ? TraceJobId : composeActivityConfiguration.TrackingId,
                        composeActivityConfiguration.Project.Name,
                        CCMGeneralProcessor.GetTemplateTypeAsString( composeActivityConfiguration.Template.TemplateType ),
                        CCMGeneralProcessor.GetTemplateName( composeActivityConfiguration.Template ),
                        Encoding.UTF8.GetBytes( composeActivityConfiguration.DataBackboneXml ),
                        Encoding.UTF8.GetBytes( CCMGeneralProcessor.CreateOutputManagementDistribution( composeActivityConfiguration.OutputManagementConfiguration, composeActivityConfiguration.OrganisationalMetaData, composeActivityConfiguration.Template.DocumentPackTemplate.Name, composeActivityConfiguration.Project.Name ) ),
                        Encoding.UTF8.GetBytes( CCMGeneralProcessor.CreateImportDocumentXml( composeActivityConfiguration.ImportSlotDocuments ) ),
                        null,
                        String.Empty,
                        out resultVirtualVaultPackageId,
                        out documentData );
                }
            }

            // The returned output carries only the caller's backbone, stripped of its declaration;
            // no document data is returned.
            distributeOMActivityOutput.DataBackboneXml = composeActivityConfiguration.DataBackboneXml;

            if ( !String.IsNullOrEmpty( distributeOMActivityOutput.DataBackboneXml ) )
            {
                distributeOMActivityOutput.DataBackboneXml = ExtractXmlWithoutDeclarationTag( distributeOMActivityOutput.DataBackboneXml );
            }

            return distributeOMActivityOutput;
        }

        /// <summary>
        /// Checks the references and brand of the output management configuration against their maximum lengths
        /// </summary>
        /// <param name="outputManagementConfiguration"></param>
        void ValidateOutputManagementConfiguration( CCMOutputManagementConfiguration outputManagementConfiguration )
        {
            // Both references must be non-empty; validation throws before the length checks run.
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "Import Request Reference", outputManagementConfiguration.ImportRequestReference );
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "Import Correspondence Reference", outputManagementConfiguration.ImportCorrespondenceReference );

            // Limit is 100 characters: a 101-character reference throws with the limit and the
            // value as arguments.
            if ( outputManagementConfiguration.ImportRequestReference.Length > 100 )
            {
                throw ExceptionHandler.CreateUserException( ErrorCode.ImportRequestReferenceTooLong, null, 100, outputManagementConfiguration.ImportRequestReference );
            }

            if ( outputManagementConfiguration.ImportCorrespondenceReference.Length > 100 )
            {
                throw ExceptionHandler.CreateUserException( ErrorCode.ImportCorrespondenceReferenceTooLong, null, 100, outputManagementConfiguration.ImportCorrespondenceReference );
            }

            // Brand is optional; null or whitespace-only brands skip the 250-character check
            // entirely.
            if ( !String.IsNullOrWhiteSpace( outputManagementConfiguration.Brand ) && outputManagementConfiguration.Brand.Length > 250 )
            {
                throw ExceptionHandler.CreateUserException( ErrorCode.BrandTooLong, null, 250, outputManagementConfiguration.Brand );
            }
        }

        /// <param name="composeActivityConfiguration"></param>
        CCMComposeActivityOutput ExecuteCompose( CCMComposeActivityConfiguration composeActivityConfiguration )
        {
            // Composes a pack without distribution and returns its bytes and backbone.
            var composeActivityOutput = new CCMComposeActivityOutput();
            Byte[] data = null;
            string resultVirtualVaultPackageId = String.Empty;

            using ( TPInTheCloudClient client = new TPInTheCloudClient( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();

                    // Uses the interactive contract; the tracking id falls back to TraceJobId when
                    // empty.
                    client.KTAComposeDocumentPackV1( PartnerId, CustomerId, "KTACCMInteractive", "V1", String.IsNullOrEmpty( composeActivityConfiguration.TrackingId ) ? TraceJobId : composeActivityConfiguration.TrackingId, composeActivityConfiguration.Project.Name, CCMGeneralProcessor.GetTemplateTypeAsString( composeActivityConfiguration.Template.TemplateType ), CCMGeneralProcessor.GetTemplateName( composeActivityConfiguration.Template ), Encoding.UTF8.GetBytes( composeActivityConfiguration.DataBackboneXml ), Encoding.UTF8.GetBytes( CCMGeneralProcessor.CreateImportDocumentXml( composeActivityConfiguration.ImportSlotDocuments ) ),
                        TemplateVersion,
                        CCMSerializer.SerializeToByteArray( CCMGeneralProcessor.CreateOutputFormats( composeActivityConfiguration ) ),
                        string.Empty,
                        out resultVirtualVaultPackageId,
                        out data );
                }
            }

            // The backbone is read from the returned pack bytes, not from the configuration's
            // input.
            composeActivityOutput.DocumentData = data;
            composeActivityOutput.DataBackboneXml = CCMZipFileProcessor.ExtractDataBackboneFromDocumentPack( data );

            // Stripping is skipped for empty backbones because the stripping method rejects them.
            if ( !String.IsNullOrEmpty( composeActivityOutput.DataBackboneXml ) )
            {
                composeActivityOutput.DataBackboneXml = ExtractXmlWithoutDeclarationTag( composeActivityOutput.DataBackboneXml );
            }

            return composeActivityOutput;
        }

        /// <param name="distributeActivityConfiguration"></param>
        /// <param name="documentPack"></param>
        void ExecuteDistribute( CCMDistributeActivityConfiguration distributeActivityConfiguration, Asset documentPack )
        {
            // Receives the package id from the service but does not return it.
            string resultVirtualVaultPackageId = String.Empty;

            // Falls back to TraceJobId when the configuration has no tracking id.
            var trackingId = String.IsNullOrEmpty( distributeActivityConfiguration.TrackingId ) ? TraceJobId : distributeActivityConfiguration.TrackingId;

            var channel = CCMGeneralProcessor.GetDistributionChannel( distributeActivityConfiguration.DistributionType );
            var orgMetaDataXml = CCMSerializer.SerializeToByteArray( CCMGeneralProcessor.CreateMetaDataForDistribution( distributeActivityConfiguration.OrganisationalMetaData ) );

            using ( TPInTheCloudClientDistribute client = new TPInTheCloudClientDistribute( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();

                    // Sends the stored asset's bytes together with the channel and serialized
                    // metadata built above.
                    client.DistributeDocumentPackV1( PartnerId,
                        CustomerId,
                        "KTACCMDistribution",
                        "V1",
                        trackingId,
                        documentPack.AssetData,
                        channel,
                        orgMetaDataXml,
                        out resultVirtualVaultPackageId );
                }
            }
        }

        /// <param name="distributeActivityConfiguration"></param>
        /// <param name="documentPack"></param>
        void ExecuteDistributeWithBOM( CCMDistributeActivityConfiguration distributeActivityConfiguration, Asset documentPack )
        {
            // Validation runs first, before the pack is opened or any request is sent.
            ValidateOutputManagementConfiguration( distributeActivityConfiguration.OutputManagementConfiguration );
            
            string resultVirtualVaultPackageId = String.Empty;

            string manifestContent;
            // The manifest is read from the pack zip and then split into its elements.
            CCMZipFileProcessor.ExtractManifestFromDocumentPack( documentPack.AssetData, out manifestContent );
            // Element 0 is the document kind, element 1 the project name and element 2 the
            // template name, as the call below uses them.
            var templateElementsCollection = CCMGeneralProcessor.GetDocumentPackElements( manifestContent );

            // Only packs whose manifest names a document pack template, compared ignoring case,
            // can be sent through output management.
            if ( !templateElementsCollection[0].Equals( "documentpacktemplate", StringComparison.OrdinalIgnoreCase ) )
            {
                throw ExceptionHandler.CreateUserException( ErrorCode.DistributationDocumentTypeNotSupported, null );
            }

            var trackingId = String.IsNullOrEmpty( distributeActivityConfiguration.TrackingId ) ? TraceJobId : distributeActivityConfiguration.TrackingId;

            using ( ServiceReferences.NewDistributeReference.TPInTheCloudClient client = new ServiceReferences.NewDistributeReference.TPInTheCloudClient( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();
                    // The project and template names come from the pack manifest, not from the
                    // configuration.
                    client.KTADistributeOMDocumentPackV1( PartnerId,
                        CustomerId,
                        "KTACCMDistribution",
                        "V3",
                        trackingId,
                        documentPack.AssetData,
                        Encoding.UTF8.GetBytes( CCMGeneralProcessor.CreateOutputManagementDistribution( distributeActivityConfiguration.OutputManagementConfiguration, distributeActivityConfiguration.OrganisationalMetaData, templateElementsCollection[2] /* Template Name */, templateElementsCollection[1] /* Project Name */ ) ),
                        out resultVirtualVaultPackageId );
                }
            }
        }

        /// <param name="distributeActivityConfiguration"></param>
        /// <param name="documentPack"></param>
        /// <param name="ktaActivityId"></param>
        CCMDistributeActivityOutput ExecuteSignDoc( CCMDistributeActivityConfiguration distributeActivityConfiguration, Asset documentPack, string ktaActivityId )
        {
            // Sends an existing pack for signing and returns the package id from the signing
            // service.
            var distributeActivityOutput = new CCMDistributeActivityOutput();
            var signDocHelper = new CCMSignDocHelper( distributeActivityConfiguration.SignDocDistributionSettings.GarrotixSite );
            string documentData = String.Empty;
            string resultVirtualVaultPackageId = String.Empty;

            using ( TPInTheCloudClientDistribute client = new TPInTheCloudClientDistribute( Binding, Endpoint ) )
            {
                using ( new OperationContextScope( client.InnerChannel ) )
                {
                    AddAuthenticationToClient();

                    // The signing URL is built as base URL plus "/cirrus/rest", the same form used
                    // when composing and signing.
                    client.KTASignDocumentPackV1(
                            PartnerId,
                            CustomerId,
                            "KTACCMDistribution",
                            "V1",
                            String.IsNullOrEmpty( distributeActivityConfiguration.TrackingId ) ? TraceJobId : distributeActivityConfiguration.TrackingId,
                            documentPack.AssetData,
                            new Uri( string.Format( CultureInfo.InvariantCulture, "{0}/{1}", signDocHelper.GetSignDocUrl(), "cirrus/rest" ) ),
                            signDocHelper.GetSignDocAPIKey(),
                            ktaActivityId,
                            out documentData,
                            out resultVirtualVaultPackageId );
                }
            }

            // Only the package id is returned; the document data from the service is discarded.
            distributeActivityOutput.SignDocPackageId = resultVirtualVaultPackageId;

            return distributeActivityOutput;
        }

        #endregion        
    }
}
