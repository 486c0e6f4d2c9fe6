using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Integration.CCM;
using Agility.Sdk.Model.Integration;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// This is the service interface for the Agility SDK that exposes services that talk to CCM.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ICCMIntegrationService")]
    public interface ICCMIntegrationService
    {
        /// <summary>
        /// Gets the CCMProjectIdentityCollection from from the CCM Server.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverSummary"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/70_getProjects
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMProjectIdentityCollection GetProjects(string sessionId, IntegrationSiteSummary serverSummary);

        /// <summary>
        /// Gets the distribution contract.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverSummary"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/61_getContract
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void GetContract(string sessionId, IntegrationSiteSummary serverSummary);

        /// <summary>
        /// Whether distribution activities are enabled in the external system configured by the site.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverSummary"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/66_isDistributionEnabled
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsDistributionEnabled(string sessionId, IntegrationSiteSummary serverSummary);

        /// <summary>
        /// Gets the data backbone XSD for CCM.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="projectIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDataBackboneXSD(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity);

        /// <summary>
        /// Gets the data backbone for CCM.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverSummary"></param>
        /// <param name="projectIdentity">The project identity that has the configuration remote id set.
        /// Retrieved using <see cref="ICCMIntegrationService.GetProjects"/>.</param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/62_getDataBackbone
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDataBackbone GetDataBackbone(string sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentity projectIdentity);

        /// <summary>
        /// Gets the data backbone for CCM for each of the given projects.
        /// The data backbone XML will then be supplied to the proper interactive service block, ie.
        /// CCMFormStart for continuing an interactive session with a data backbone XML.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverSummary"></param>
        /// <param name="projects">The project identities that have the configuration remote id set.
        /// Retrieved using <see cref="ICCMIntegrationService.GetProjects"/>.</param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/62_getDataBackbone
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMProjectDataCollection GetDataBackboneForProjects(string sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentityCollection projects);

        /// <summary>
        /// Gets a collection of CCMDocumentPackTemplateIdentity
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="projectIdentity"></param>
        /// <param name="onDemandOnly"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/83_listPackTemplates
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDocumentPackTemplateIdentityCollection GetDocumentPackTemplates(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, bool onDemandOnly = false);

        /// <summary>
        /// Gets a collection of CCMLetterbookIdentity.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="projectIdentity"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/81_listLetterBooks
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMLetterbookIdentityCollection GetLetterbooks(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity);

        /// <summary>
        /// Gets a a pack template.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="projectIdentity"></param>
        /// <param name="packIdentity">Retrieved from GetDocumentPackTemplates</param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/84_getPackTemplateData
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMPackTemplateData GetPackTemplateData(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, CCMDocumentPackTemplateIdentity packIdentity);

        /// <summary>
        /// Gets a collection of <see cref="CCMDocumentTemplateIdentity"/> for a project.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="projectIdentity">The project identity that has the configuration remote id set.
        /// Retrieved using <see cref="ICCMIntegrationService.GetProjects"/>.</param>
        /// <param name="onDemandOnly"></param>
        /// <returns>A collection of <see cref="CCMDocumentTemplateIdentity"/>.</returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/64_listTemplatesForProject
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForProject(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, bool onDemandOnly = false);

        /// <summary>
        /// Gets a collection of <see cref="CCMDocumentTemplateIdentity"/> for a letterbook.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="projectIdentity">The project identity that has the configuration remote id set.
        /// Retrieved using <see cref="ICCMIntegrationService.GetProjects"/>.</param>
        /// <param name="letterbookIdentity">The letterbook identity that has the configuration remote id set.
        /// Retrieved using <see cref="ICCMIntegrationService.GetLetterbooks"/>.</param>
        /// <returns>A collection of <see cref="CCMDocumentTemplateIdentity"/>.</returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/82_listTemplatesForLetterBook
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForLetterbook(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, CCMLetterbookIdentity letterbookIdentity);

        /// <summary>
        /// Starts an interactive session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSiteIdentity"></param>
        /// <param name="projectIdentity">The project identity that has the configuration remote id set.
        /// Retrieved using <see cref="ICCMIntegrationService.GetProjects"/>.</param>
        /// <param name="templateIdentity">The template identity can be a <see cref="CCMDistributionListIdentity"/>,
        /// <see cref="CCMDocumentTemplateIdentity"/>, <see cref="CCMPackTemplateIdentity"/> depending on whether getting the output
        /// from a form, a pack, a letter or a distribution list.</param>
        /// <param name="dataBackboneXml">The data backbone XML.</param>
        /// <param name="trackingJobId">The tracking job id.</param>
        /// <param name="modeOfOperation">The mode of operation. 0 for full mode, 1 for simple mode.
        /// In simple mode the Complete Interactive Session call will decrypt the data passed in the <see cref="CCMInteractiveSession.InteractiveSessionFinishData"/> property.
        /// In full mode the data is then processed by more complex CCM blocks, ie. CCMFormOutput, CCMLineOutput or CCMSegmentOutput</param>
        /// <param name="packId"></param>
        /// <param name="startSettings"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/67_defineInteractiveSession
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMInteractiveSession StartInteractiveSession(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity,
            CCMProjectIdentity projectIdentity, CCMTemplateIdentity templateIdentity, string dataBackboneXml, string trackingJobId, short modeOfOperation, string packId, CCMInteractiveSessionStartSettings startSettings);

        /// <summary>
        /// Completes an interactive session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSiteIdentity"></param>
        /// <param name="interactiveSession"></param>
        /// <param name="documentsConfiguration"></param>
        /// <param name="distributionType">The distribution type to use. The distribution channel must 
        /// already be pre-configured with Content Transformation Services.</param>
        /// <param name="organisationalMetaData">The organisational metadata.</param>
        /// <param name="trackingJobId"></param>
        /// <param name="sessionSettings"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/68_completeInteractiveSession
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMInteractiveSessionOutput CompleteInteractiveSession(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity,
            CCMInteractiveSession interactiveSession, CCMDocumentFormConfigurationCollection documentsConfiguration, CCMDistributionType distributionType,
            OrganisationalMetaDataCollection organisationalMetaData, string trackingJobId, CCMInteractiveSessionSettings sessionSettings);

        /// <summary>
        /// Compose content based on a letter or form in CCM.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="composeActivityConfiguration">The compose activity configuration to use for the composition.</param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/71_execute
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMComposeActivityOutput ExecuteCCMComposeActivity(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMComposeActivityConfiguration composeActivityConfiguration);

        /// <summary>
        /// Distribute content to the configured distribution channels..
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverIdentity"></param>
        /// <param name="distributeActivityConfiguration"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/71_execute
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDistributeActivityOutput ExecuteCCMDistributeActivity(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMDistributeActivityConfiguration distributeActivityConfiguration);

        /// <summary>
        /// Gets the URL for the Document Template Design.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="userId"></param>
        /// <returns>Returns the URL to the Documentum Document Template Designer or Galtarix Control Center Design.</returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This service returns a URL")]
        string GetDesignerUrl(string sessionId, string userId);

        /// <summary>
        /// Packages content in CCM using the given pack activity configuration. Unlike the compose
        /// and distribute operations, this returns nothing, so a caller can only tell that it
        /// succeeded because no fault came back. Failures reach WCF clients as a typed
        /// CustomExceptionDetail fault. The operation name on the wire comes from the method name,
        /// so renaming the method or changing its parameters breaks clients built against the
        /// current contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteCCMPackActivity(string sessionId, IntegrationSiteIdentity2 serverIdentity, CCMPackageActivityConfiguration packActivityConfiguration);

        /// <summary>
        /// Whether output management is available in the external system configured by the site.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="serverSummary"></param>
        /// <returns></returns>
        /// https://developer.emc.com/docs/software/documentum/Documentum_Web_Services_10.2/Interface_WSDL_Endpoints_and_Services/60_isOutputManagementAvailable
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsOutputManagementAvailable(string sessionId, IntegrationSiteSummary serverSummary);
    }
}
