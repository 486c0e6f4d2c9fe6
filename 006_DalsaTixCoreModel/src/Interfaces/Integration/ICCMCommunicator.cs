#region Using

using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;


#endregion

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Contract for the document composition integration. It covers validation of the site and
    /// project lookups, the data backbone, interactive sessions, composing and distributing
    /// documents, templates, letterbooks and the designer URL. An interactive session is started,
    /// can have its document pack or output read, and is then completed. For distribution,
    /// documentPack must be null for containerless jobs. Pass ktaActivityId only when neither the
    /// media folder setting nor a job activity supplies one. GetContract returns nothing, so the
    /// contract package it gets does not come back through this call.
    /// </summary>
    public interface ICCMCommunicator
    {
        /// <summary>
        ///   Validates the integration site.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite);
        
        /// <summary>
        ///   Gets the CCM Projects.
        /// </summary>
        ///<returns>A CCM project identity collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        CCMProjectIdentityCollection GetProjects();

        /// <summary>
        ///   Returns True if the distribution module is available otherwise false
        /// </summary>
        bool IsDistributionEnabled();

        /// <summary>
        ///   Gets the data backbone XSD for a particular project.
        /// </summary>
        /// <param name="projectIdentity">The project.</param>
        string GetDataBackboneXSD(CCMProjectIdentity projectIdentity);

        /// <summary>
        ///   Gets the data backbone for a particular project
        /// </summary>
        /// <param name="projectIdentity">The project.</param> 
        CCMDataBackbone GetDataBackbone(CCMProjectIdentity projectIdentity);

        /// <summary>
        ///   Gets the data backbone for a particular project.
        /// </summary>
        /// <param name="projects">The projects.</param>
        CCMProjectDataCollection GetDataBackboneForProjects(CCMProjectIdentityCollection projects);

        /// <summary>
        ///   Starts an interactive session.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="templateIdentity">The template identity.</param>
        /// <param name="dataBackboneXml">The data backbone XML.</param>
        /// <param name="trackingJobId">the KTA activity id</param>
        /// <param name="modeOfOperation">The mode of operation either Compose or Review</param>
        /// <param name="documentPack">Document pack zip as binary</param>
        /// <param name="startSettings">The CCMInteractiveSession Start settings</param> 
        CCMInteractiveSession StartInteractiveSession(CCMProjectIdentity projectIdentity, CCMTemplateIdentity templateIdentity, string dataBackboneXml, string trackingJobId, CCMModeOfOperation modeOfOperation, byte[] documentPack, CCMInteractiveSessionStartSettings startSettings);

        /// <summary>
        ///   Gets all the document runtime data for an interactive session
        /// </summary>
        /// <param name="interactiveSession">The coillaboration session.</param>
        CCMDocumentPackRuntimeData GetDocumentPack(CCMInteractiveSession interactiveSession, string trackingJobId);


        /// <summary>
        ///   Completes the interactive session.
        /// </summary>
        /// <param name="interactiveSession">The interactive session.</param>
        /// <param name="documentsConfiguration">The documents configuration.</param>
        /// <param name="distributionType">Type of the distribution.</param>
        /// <param name="organisationalMetaData">The organisational meta data.</param>
        void CompleteInteractiveSession(CCMInteractiveSession interactiveSession, CCMDocumentFormConfigurationCollection documentsConfiguration, CCMDistributionType distributionType, OrganisationalMetaDataCollection organisationalMetaData, string trackingJobId);

        /// <summary>
        ///   Gets the CCM session output.
        /// </summary>
        /// <param name="interactiveSession">The interactive session.</param>
        /// <param name="outputType">Type of the output.</param>
        CCMInteractiveSessionOutput GetDocument(CCMInteractiveSession interactiveSession, CCMDocumentOutputType outputType);

        /// <summary>
        ///     Used by the Define Document CCM activity.
        /// </summary>
        /// <param name="composeActivityConfiguration">The compose activity configuration which includes the document pack and the CCM Job activity ID.</param>
        /// <param name="ktaActivityId">Provide this id only when not using "Cust.CCM.CreateMediaFolder" setting nor CCM Job activity. Use with caution!</param>
        CCMComposeActivityOutput ExecuteCCMComposeActivity(CCMComposeActivityConfiguration composeActivityConfiguration, string ktaActivityId = null);

        /// <summary>
        ///     Used by the Distribute CCM activity.
        /// </summary>
        /// <param name="distributeActivityConfiguration">The distribute activity configuration.</param>
        /// <param name="documentPack">The document pack for legacy CCM, it must be null for modern (containerless) CCM jobs.</param>
        /// <param name="ktaActivityId">Provide this id only when not using "Cust.CCM.CreateMediaFolder" setting nor CCM Job activity. Use with caution!</param>
        CCMDistributeActivityOutput ExecuteCCMDistributeActivity(CCMDistributeActivityConfiguration distributeActivityConfiguration, Asset documentPack, string ktaActivityId = null);


        /// <summary>
        /// 	Distributes to one of the following targets defined in <see cref="CCMDistributionTargetType"/>.
        /// </summary>
        /// <param name="interactiveSession">The interactive session.</param>
        /// <param name="organisationalMetaData">The organisational meta data.</param>
        /// <param name="distributionType">Type of the distribution.</param>
        /// <param name="trackingId">The trackingid</param>
        void CCMDistribute(CCMInteractiveSession interactiveSession, OrganisationalMetaDataCollection organisationalMetaData, CCMDistributionType distributionType, string trackingId);

        /// <summary>
        /// Gets the pack template data which will be used to populate the UI ready for Document Composition
        /// </summary>
        /// <param name="projectIdentity">The project.</param>
        /// <param name="packIdentity">The identity.</param>
        CCMPackTemplateData GetPackTemplateData(CCMProjectIdentity projectIdentity, CCMDocumentPackTemplateIdentity packIdentity);

        /// <summary>
        /// Gets the document templates for a project
        /// </summary>
        /// <param name="projectIdentity">The project.</param>
        /// <param name="onDemandOnly">if set to <c>true</c> [on demand only].</param>
        CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForProject(CCMProjectIdentity projectIdentity, bool onDemandOnly);

        /// <summary>
        /// Gets the letter book documents templates.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="letterbookIdentity">The letterbook identity.</param>
        CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForLetterbook(CCMProjectIdentity projectIdentity, CCMLetterbookIdentity letterbookIdentity);

        /// <summary>
        /// Gets the pack templates for a project.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="onDemandOnly">if set to <c>true</c> [on demand only].</param>
        CCMDocumentPackTemplateIdentityCollection GetDocumentPackTemplates(CCMProjectIdentity projectIdentity, bool onDemandOnly);  

        /// <summary>
        /// Gets the list of letter books mapped for the project
        /// </summary>
        /// <param name="projectIdentity">The project.</param>
        CCMLetterbookIdentityCollection GetLetterbooks(CCMProjectIdentity projectIdentity);

        /// <summary>
        /// Gets the CCM contract in WSDL and XSD format, packaged in a zip file.
        /// </summary>
        void GetContract();

        /// <summary>
        /// Gets dynamic designer url for the specified user id and option.
        /// </summary>
        /// <param name="userId">The CCM user id. e.g. KCM-CLI@specifiedDomain </param>
        [return: SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This service returns a URL")]
        string GetDesignerUrl(string userId);

        /// <summary>
        /// Returns True if the distribution module is available otherwise false
        /// </summary>
        bool IsOutputManagementAvailable();

        /// <summary>
          /// Gets the designer URL.
          /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok.")]
        [return: SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This service returns a URL")]
        string GetKCMDesignerURL();
    }
}
