/*
 * Walks the nodes of a process and builds a collection of references to the external items its
 * activities depend on, such as integration sites, web services, linked servers, custom services,
 * AI providers and .NET assemblies. GetIntegrationSiteReferencesFromProcessNodes is the entry
 * point. It deserializes each .NET activity's parameter mapping XML and picks a branch by class
 * name, method name or design-time type. It then appends references from compose/distribute, web
 * service and document-signing nodes. Site and web service ids are resolved through repositories,
 * and the results are kept in WebServicesUsed and IntegrationSitesUsed, so a name already seen by
 * this instance is not looked up again. Where no id can be resolved, a value from
 * BinaryConverter.GenerateGuid stands in for it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Integration.Restful;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.References.DotNet;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// The IntegrationAssociater class finds named for any connectors needed for
    /// integration sites.
    /// </summary>
    public class IntegrationAssociater
    {
        #region Fields

        /// <summary>
        /// Created once per instance through RepositoryFactory. It serves the web service identity
        /// lookups in RetrieveWebServiceId and the .NET reference lookups for component-loaded
        /// assemblies.
        /// </summary>
        private IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
        #endregion

        #region Constructors

        /// <summary>
        /// Both lookup collections start empty here, so a new instance repeats every repository
        /// lookup once. Because the properties are settable, a caller can hand in collections
        /// already filled by earlier work.
        /// </summary>
        public IntegrationAssociater()
        {
            WebServicesUsed = new WebServiceIdentityCollection();
            IntegrationSitesUsed = new IntegrationSiteIdentityCollection();
        }


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a property to store identities of all web services used.
        /// </summary>
        public WebServiceIdentityCollection WebServicesUsed
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the site identities that GetIntegrationSiteId has already resolved, matched by
        /// both site name and add-in id. An entry may carry a generated id when the repository
        /// returned none.
        /// </summary>
        public IntegrationSiteIdentityCollection IntegrationSitesUsed
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Finds out all the integrations sites references from a process node collection.
        /// </summary>
        /// <param name="processNodes">The process nodes.</param>
        /// <returns>The process reference.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode",
            Justification = "Required")]
        public ProcessReferenceCollection GetIntegrationSiteReferencesFromProcessNodes(NodeCollection processNodes)
        {
            // Throws on a null collection before any node is read. An empty collection skips every
            // loop and returns an empty result.
            ArgumentValidator.ValidateForNotNull(nameof(processNodes), processNodes);
            var processReferences = new ProcessReferenceCollection();

            // Only nodes whose NodeType is DotNetActivity reach this loop. The as-cast yields each
            // of them as a DotNetActivity; other node kinds are handled by the three helper calls
            // after the loop.
            foreach (DotNetActivity dotNetNode in processNodes
                .Where(x => x.NodeType == NodeType.DotNetActivity)
                .Select(x => x as DotNetActivity))
            {
                // Nodes with no parameter mapping XML produce no reference, since every branch
                // below reads from the deserialized parameters.
                if (!string.IsNullOrEmpty(dotNetNode.ParamsMappingXML))
                {
                    // A fresh reference is created for each node. Any branch that fails to set a
                    // non-empty Name leaves it to be discarded by the check at the end of the loop
                    // body.
                    var processReference = new ProcessReference();

                    DotNet.parameters parameterEntity = null;
                    var xmlSerializer = new XmlSerializer(typeof(parameters));
                    using (StringReader stringReader = new StringReader(dotNetNode.ParamsMappingXML))
                    {
                        XmlTextReader txtReader = new XmlTextReader(stringReader);
                        // With a null resolver the reader fetches no external resources, such as
                        // DTDs or entities named in the XML, while it deserializes.
                        txtReader.XmlResolver = null;
                        parameterEntity = (parameters)xmlSerializer.Deserialize(txtReader);
                    }

                    // This check stands outside the else-if chain that follows. A node with this
                    // class name is therefore still tested against the later conditions, including
                    // the design-time type checks that do not look at the class name.
                    if (dotNetNode.ClassName == "TaldeRo.Sdk.CCMIntegrationService")
                    {
                        // SingleOrDefault throws if both parameter names are present. It returns
                        // null if neither is, and param.Member then fails on that null.
                        var param = parameterEntity.param.SingleOrDefault(param => param.Name == "serverIdentity" ||
                                                                                   param.Name == "integrationSiteIdentity");
                        processReference.ReferenceType = ProcessReferenceType.CCMServer;
                        // Site names are looked up under the "Name" member of the parameter's
                        // members. Passing null for the parameter collection tells
                        // RetrieveIntegrationSiteReferenceDetails to search the members instead.
                        RetrieveIntegrationSiteReferenceDetails(null, param.Member, "6A12292D5B064DF7B498402543EE7D52",
                            "Name", dotNetNode.Process.Identity, processReference);
                    }

                    if (dotNetNode.ClassName == "TaldeRo.Sdk.ExchangeIntegrationService")
                    {
                        processReference.ReferenceType = ProcessReferenceType.ExchangeIntegrationService;
                        // Here the site name is a top-level parameter called "SiteName", so the
                        // parameter collection is passed and the members argument is null.
                        RetrieveIntegrationSiteReferenceDetails(parameterEntity.param, null,
                            "A6A972607BA711E0A307CFED4824019B",
                            "SiteName", dotNetNode.Process.Identity, processReference);
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.DynamicsCrmIntegrationService")
                    {
                        // Only the parameter named "crmAction" is read. Its members must contain a
                        // "SiteName" entry for a reference to be produced.
                        var param =
                            parameterEntity.param.SingleOrDefault(param => param.Name == "crmAction");
                        processReference.ReferenceType = ProcessReferenceType.DynamicsCrmIntegrationService;
                        RetrieveIntegrationSiteReferenceDetails(null, param.Member,
                            "99D095FAAB2D4D29B6DC0FFB9A0D713F",
                            "SiteName", dotNetNode.Process.Identity, processReference);
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.TrimIntegrationService")
                    {
                        // GetTrimReferences sets the reference type itself and picks the search
                        // location from the design-time type.
                        GetTrimReferences(dotNetNode, processReference, parameterEntity);
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.CmisIntegrationService")
                    {
                        var param = parameterEntity.param.SingleOrDefault(param => param.Name == "siteIdentity");
                        processReference.ReferenceType = ProcessReferenceType.CmisIntegrationService;
                        RetrieveIntegrationSiteReferenceDetails(null, param.Member, "C4D19F8FADF94857BE17748E04745A2D",
                            "Name", dotNetNode.Process.Identity, processReference);
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.SharepointIntegrationService")
                    {
                        // The three input parameters are mutually exclusive here. SingleOrDefault
                        // throws if more than one of these names is present.
                        var param = parameterEntity.param.SingleOrDefault(param => param.Name == "uploadDocumentInput" ||
                                                                                   param.Name == "addItemInput" ||
                                                                                   param.Name == "moveItemInput");
                        MemberCollection members = null;
                        // When none of the three inputs exists, the site members come from a
                        // "getDocumentInput" parameter if there is one. Otherwise they come from a
                        // top-level parameter named "integrationSiteIdentity" or
                        // "integrationSite".
                        if (param == null)
                        {
                            var getDocumentInputParam = parameterEntity.param.Find(param => param.Name == "getDocumentInput");
                            if (getDocumentInputParam != null)
                            {
                                // Inside the get-document input, the site member may be named in
                                // any of three ways. Find returns the first match, and that
                                // match's sub-members hold the "Name" entry.
                                members = getDocumentInputParam.Member
                                    .Find(member => member.Name == "integrationSiteIdentity" || member.Name == "integrationSite" || member.Name == "Site")
                                    .SubMember;
                            }
                            else
                            {
                                members = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationSiteIdentity" || param.Name == "integrationSite").Member;
                            }
                        }
                        else
                        {
                            // The member name is matched without regard to case, so
                            // "IntegrationSiteIdentity" and "integrationSiteIdentity" both match.
                            members = param.Member.SingleOrDefault(member => member.Name.Equals("integrationSiteIdentity", System.StringComparison.OrdinalIgnoreCase)).SubMember;
                        }
                        processReference.ReferenceType = ProcessReferenceType.SharepointIntegrationService;
                        RetrieveIntegrationSiteReferenceDetails(null, members, "31F6C9E4B1624B77983D8D3C136667E3",
                            "Name", dotNetNode.Process.Identity, processReference);
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.CloudStorageService")
                    {
                        DotNet.Parameter param = null;
                        MemberCollection members = null;

                        // Only the import and export method names pick a settings parameter. For
                        // any other method, param stays null, no reference type or name is set,
                        // and the reference is dropped at the end.
                        if (dotNetNode.MethodName == "ExecuteAzureBlobStorageImportActivity")
                        {
                            param = parameterEntity.param.SingleOrDefault(param => param.Name == "azureStorageImportSettings");
                        }
                        else if (dotNetNode.MethodName == "ExecuteAzureBlobStorageExportActivity")
                        {
                            param = parameterEntity.param.SingleOrDefault(param => param.Name == "azureStorageExportSettings");
                        }
                        if (param != null)
                        {
                            // The site identity sits one level deeper here: its sub-members, not
                            // the settings members, are searched for "Name".
                            members = param.Member.SingleOrDefault(member => member.Name.Equals("integrationSiteIdentity", System.StringComparison.OrdinalIgnoreCase)).SubMember;

                            processReference.ReferenceType = ProcessReferenceType.AzureBlobStorage;
                            RetrieveIntegrationSiteReferenceDetails(null, members, "1618B744CE774ECD859A0C9A24F8D33F",
                                "Name", dotNetNode.Process.Identity, processReference);
                        }
                    }
                    else if (dotNetNode.AssemblyName == "KapowRobot" && dotNetNode.DesignTimeType == 125 && dotNetNode.ClassName.Contains("DalsaTix.Integration.Kapow.Robot"))
                    {
                        // The site identity is nested inside the "robotSettings" parameter. The
                        // name is then looked up among that member's sub-members.
                        var param = parameterEntity.param.SingleOrDefault(param => param.Name == "robotSettings").Member.SingleOrDefault(param => param.Name == "IntegrationSiteIdentity");
                        processReference.ReferenceType = ProcessReferenceType.KapowRobot;
                        RetrieveIntegrationSiteReferenceDetails(null, param.SubMember, "C455AF48D8DC4B7C834437ACEE38C092",
                            "Name", dotNetNode.Process.Identity, processReference);
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.ServerService" && dotNetNode.DesignTimeType == 147)
                    {
                        var param = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationSiteIdentity");
                        processReference.ReferenceType = ProcessReferenceType.ServerService;
                        RetrieveIntegrationSiteReferenceDetails(null, param.Member, "B3B51604C4D4599DBBA1D5AC77C20C0B",
                            "Name", dotNetNode.Process.Identity, processReference);

                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.LinkedServerService" && dotNetNode.DesignTimeType == 126)
                    {
                        // FirstOrDefault tolerates repeated "linkedServerIdentity" parameters,
                        // whereas the nested "Name" member must be unique. An empty or missing
                        // name leaves the reference unnamed, so it is discarded.
                        var param = parameterEntity.param.FirstOrDefault(param => param.Name == "linkedServerIdentity").Member.SingleOrDefault(param => param.Name == "Name");
                        if (param != null && !string.IsNullOrEmpty(param.Value))
                        {
                            GetLinkedServerReferences(dotNetNode.Process.Identity, processReference, param.Value);
                        }
                    }
                    else if (dotNetNode.DesignTimeType == 104)
                    {
                        // For this design-time type, the web service name comes from
                        // RestfulServiceHelper rather than from a fixed parameter name. The
                        // reference type and process are set even when no name is found, but such
                        // a reference is still discarded at the end.
                        var webServiceMember = RestfulServiceHelper.GetWebServiceMember(parameterEntity.param);
                        processReference.ReferenceType = ProcessReferenceType.WebService;
                        processReference.ProcessIdentity = dotNetNode.Process.Identity;
                        if (webServiceMember != null && !string.IsNullOrEmpty(webServiceMember.Value))
                        {
                            processReference.Name = webServiceMember.Value;
                            // Resolves the id through the per-instance web service list, falling
                            // back to the repository and then to a generated value.
                            RetrieveWebServiceId(processReference);
                        }
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.CustomActivityTypeService"
                        && (dotNetNode.MethodName == "ExecuteCustomService" || dotNetNode.MethodName == "ExecuteCustomService2"))
                    {
                        // The helper returns a new reference, replacing the one built above. Its
                        // Name is empty unless both name and id were found.
                        processReference = GetCustomServiceReference(dotNetNode, parameterEntity);
                    }
                    else if (dotNetNode.DesignTimeType == 10
                        && !string.IsNullOrEmpty(dotNetNode.AssemblyId)
                        && (dotNetNode.AssemblyLoadType == 0 || dotNetNode.AssemblyLoadType == 3))
                    {
                        // The assembly id doubles as the reference name. The reference is
                        // therefore always non-empty and always added, even when no id lookup
                        // succeeds.
                        processReference.Name = dotNetNode.AssemblyId;
                        processReference.ProcessIdentity = dotNetNode.Process.Identity;
                        var assemblyNameCollection = new StringCollection();
                        assemblyNameCollection.Add(dotNetNode.AssemblyId);
                        // Load type 3 is resolved as an asset of type DotNetAssembly, and load
                        // type 0 as a server-side .NET reference. No other load type reaches this
                        // branch.
                        if (dotNetNode.AssemblyLoadType == 3)
                        {
                            processReference.ReferenceType = ProcessReferenceType.DotNetActivity;

                            // Only the first returned asset identity is used. Its Id becomes the
                            // reference id.
                            AssetIdentityCollection assetIdentities = RepositoryFactory.CreateAssetRepository().GetAssetIdentitiesFromNameAndType(assemblyNameCollection, AssetType.DotNetAssembly);
                            if (assetIdentities.Count > 0)
                            {
                                processReference.Id = assetIdentities[0].Id;
                            }
                        }
                        if (dotNetNode.AssemblyLoadType == 0)
                        {
                            processReference.ReferenceType = ProcessReferenceType.DotNetActivityComponent;

                            // The lookup is first by URL load type. If that finds nothing, it
                            // tries again by full-name load type, and the first match of whichever
                            // search succeeds supplies the id.
                            DotNetReferenceIdentityCollection dotNetReferenceIdentities = this.serverRepository.GetDotNetReferenceIdentitiesFromRefPathsAndType(assemblyNameCollection, ComponentLoadType.LoadFromUrl);
                            if (dotNetReferenceIdentities.Count > 0)
                            {
                                processReference.Id = dotNetReferenceIdentities[0].ReferenceId;
                            }
                            else
                            {
                                dotNetReferenceIdentities = this.serverRepository.GetDotNetReferenceIdentitiesFromRefPathsAndType(assemblyNameCollection, ComponentLoadType.LoadFromFullName);
                                if (dotNetReferenceIdentities.Count > 0)
                                {
                                    processReference.Id = dotNetReferenceIdentities[0].ReferenceId;
                                }
                            }
                        }

                        // Reached by both load types. If neither repository search found anything,
                        // a generated value fills the id so the reference is never left without
                        // one.
                        if (string.IsNullOrEmpty(processReference.Id))
                        {
                            processReference.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
                        }
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.AIService" && dotNetNode.MethodName == "ExecuteGenerativeAIPrompt")
                    {
                        // The provider name is nested in the "inputs" parameter. A missing or
                        // empty name produces no reference.
                        var member = parameterEntity.param.SingleOrDefault(param => param.Name == "inputs").Member
                            .SingleOrDefault(param => param.Name == "AIProviderName");
                        if (member != null && !string.IsNullOrEmpty(member.Value))
                        {
                            processReference.ReferenceType = ProcessReferenceType.AIProvider;
                            processReference.ProcessIdentity = dotNetNode.Process.Identity;
                            processReference.Name = member.Value;
                            IAIRepository aiRepository = RepositoryFactory.CreateAIRepository();
                            AIProviderIdentity identity = new AIProviderIdentity()
                            {
                                Name = processReference.Name
                            };

                            // The provider is fetched by name only so that its summary identity
                            // can supply the id.
                            try
                            {
                                var provider = aiRepository.GetAIProvider(identity);
                                processReference.Id = provider.Summary.Identity.Id;
                            }
                            catch (UserException ex)
                            {
                                // Only this specific error code is absorbed and replaced by a
                                // generated id. Every other UserException is rethrown with its
                                // original stack, and other exception types are not caught.
                                if ((int)ex.ErrorCode == -2147197784)
                                {
                                    processReference.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                    }
                    else if (dotNetNode.ClassName == "TaldeRo.Sdk.AIService")
                    {
                        // Other methods of this class fall through with nothing set, so their
                        // reference is discarded.
                        if (dotNetNode.MethodName == "ExecuteAddUpdateDocsRagActivity" ||
                            dotNetNode.MethodName == "ExecuteDeleteDocsRagActivity" ||
                            dotNetNode.MethodName == "ExecuteRagSearch2")
                        {
                            if (dotNetNode.MethodName == "ExecuteRagSearch2")
                            {
                                // For this method the settings live in the second parameter by
                                // position, not by name. Its "settings" member is matched without
                                // regard to case, and that member's sub-members hold the
                                // configuration id.
                                var param = parameterEntity.param[1].Member.Find(i => i.Name.Equals("settings", StringComparison.OrdinalIgnoreCase));
                                processReference.ReferenceType = ProcessReferenceType.RAGConfig;
                                // The "site name" here is the member "AIRagConfigurationId". Its
                                // value is used as both the name and the lookup key for the id.
                                RetrieveIntegrationSiteReferenceDetails(null, param.SubMember,
                                    "D4B2CE6ED88743ACBE8AF5992C0082D2",
                                    "AIRagConfigurationId", dotNetNode.Process.Identity, processReference);
                            }
                            else
                            {
                                // For the add/update and delete methods, "settings" is a top-level
                                // parameter whose members hold the configuration id.
                                var param = parameterEntity.param.SingleOrDefault(param => param.Name == "settings");
                                processReference.ReferenceType = ProcessReferenceType.RAGConfig;
                                RetrieveIntegrationSiteReferenceDetails(null, param.Member,
                                    "D4B2CE6ED88743ACBE8AF5992C0082D2",
                                    "AIRagConfigurationId", dotNetNode.Process.Identity, processReference);
                            }
                        }
                    }

                    // Branches that found no name leave Name empty, and those references are
                    // dropped here rather than added.
                    if (!string.IsNullOrEmpty(processReference.Name))
                    {
                        processReferences.AddUniqueItem(processReference);
                    }
                }
            }

            // These three passes run after the .NET activity loop and add to the same collection.
            // The order only decides the order of items in the result.
            this.GetKcmReferences(processNodes, processReferences);
            this.GetWebServiceReferences(processNodes, processReferences);
            this.GetSignDocReferences(processNodes, processReferences);

            return processReferences;
        }

        /// <summary>
        /// Builds a custom service reference from either of two parameter layouts. It fills the
        /// reference only when both name and id are present and non-empty; otherwise it returns a
        /// reference with an empty Name, which the caller then discards.
        /// </summary>
        private ProcessReference GetCustomServiceReference(DotNetActivity dotNetNode, DotNet.parameters parameterEntity)
        {
            var processReference = new ProcessReference();

            // The older layout keeps the identity in a top-level "customServiceIdentity"
            // parameter. When that is absent, the identity is read from the
            // "CustomServiceIdentity" member of "customServiceExecutionData".
            DotNet.Parameter param = parameterEntity.param.FirstOrDefault(param => param.Name == "customServiceIdentity");
            if (param != null)
            {

                var nameMember = param.Member.SingleOrDefault(param => param.Name == "Name");
                var idMember = param.Member.SingleOrDefault(param => param.Name == "Id");
                if (nameMember != null && !string.IsNullOrEmpty(nameMember.Value) && idMember != null && !string.IsNullOrEmpty(idMember.Value))
                {
                    // The id is taken straight from the parameters, so no repository lookup or
                    // generated fallback applies to custom services.
                    processReference.Id = idMember.Value;
                    processReference.Name = nameMember.Value;
                    processReference.ReferenceType = ProcessReferenceType.CustomService;
                    processReference.ProcessIdentity = dotNetNode.Process.Identity;
                }
            }
            else
            {
                // Find returns null when no "customServiceExecutionData" parameter exists, and
                // .Member is then read from that null.
                var customServiceMember = parameterEntity.param.Find(x => x.Name == "customServiceExecutionData")
                    .Member.Find(x => x.Name == "CustomServiceIdentity");
                if (customServiceMember != null)
                {
                    var nameMember = customServiceMember.SubMember.SingleOrDefault(param => param.Name == "Name");
                    var idMember = customServiceMember.SubMember.SingleOrDefault(param => param.Name == "Id");
                    if (nameMember != null && !string.IsNullOrEmpty(nameMember.Value) && idMember != null && !string.IsNullOrEmpty(idMember.Value))
                    {
                        processReference.Id = idMember.Value;
                        processReference.Name = nameMember.Value;
                        processReference.ReferenceType = ProcessReferenceType.CustomService;
                        processReference.ProcessIdentity = dotNetNode.Process.Identity;
                    }
                }
            }
            return processReference;
        }

        /// <summary>
        /// Sets the reference type up front. Unlike other branches, the type is therefore set even
        /// when no site name is found, though such a reference is still discarded by the caller.
        /// </summary>
        private void GetTrimReferences(DotNetActivity dotNetNode, ProcessReference processReference, DotNet.parameters parameterEntity)
        {
            processReference.ReferenceType = ProcessReferenceType.TrimConnector;
            // For design-time types 111 and 112, the site name is a member of one parameter chosen
            // from three names. For every other type it is a top-level parameter named
            // "IntegrationSiteName".
            if (dotNetNode.DesignTimeType == 111 || dotNetNode.DesignTimeType == 112)
            {
                // SingleOrDefault throws if more than one of the three parameter names is present.
                var param = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationSiteIdentity" ||
                                                                           param.Name == "folderInput" ||
                                                                           param.Name == "documentInput");
                this.RetrieveIntegrationSiteReferenceDetails(null, param.Member, "9CABF9D14886442488EC9359570F0034",
                    "IntegrationSiteName", dotNetNode.Process.Identity, processReference);
            }
            else
            {
                this.RetrieveIntegrationSiteReferenceDetails(parameterEntity.param, null, "9CABF9D14886442488EC9359570F0034",
                    "IntegrationSiteName", dotNetNode.Process.Identity, processReference);
            }
        }

        /// <summary>
        /// Gets all KCMs from Distribute/Compose activities.
        /// </summary>
        /// <param name="processNodes">The process nodes.</param>
        /// <param name="processReferences">The process references.</param>
        private void GetKcmReferences(NodeCollection processNodes, ProcessReferenceCollection processReferences)
        {
            // Compose and distribute activities each add two references, the CCM server and the
            // Garrotix site from the distribution settings.
            foreach (DotNetActivity dotNetNode in processNodes
                .Where(x => x.NodeType == NodeType.CCMCompose || x.NodeType == NodeType.CCMDistribute)
                .Select(x => x as DotNetActivity))
            {
                // Nodes without activity settings add nothing.
                if (dotNetNode.ActivitySettings != null)
                {
                    var processReference = new ProcessReference();

                    // Declared dynamic so that the same property path, CCMServer.Name and
                    // SignDocDistributionSettings, can be read from either configuration class
                    // without a shared base type.
                    dynamic ccmSettings = null;
                    if (dotNetNode.NodeType == NodeType.CCMCompose)
                    {
                        // The cast through object lets the settings value be converted to the
                        // concrete configuration class, whatever its declared type.
                        ccmSettings =
                            (CCMComposeActivityConfiguration)(object)dotNetNode.ActivitySettings;
                    }
                    else
                    {
                        ccmSettings =
                            (CCMDistributeActivityConfiguration)(object)dotNetNode.ActivitySettings;
                    }

                    // The first of the two references names the CCM server and resolves its id
                    // under the CCM add-in id constant, the same one used by the .NET activity
                    // branch.
                    processReference.Name = ccmSettings.CCMServer.Name;
                    processReference.ProcessIdentity = dotNetNode.Process.Identity;
                    processReference.ReferenceType = ProcessReferenceType.CCMServer;
                    processReference.ProcessIdentity = dotNetNode.Process.Identity;
                    processReference.Id = GetIntegrationSiteId("6A12292D5B064DF7B498402543EE7D52", processReference.Name);
                    processReferences.AddUniqueItem(processReference);

                    // A second, separate reference object is created so the first one, already
                    // added, is not altered.
                    processReference = new ProcessReference();
                    // This site reference has no empty-name check, so it is added even if the site
                    // name is empty.
                    processReference.Name = ccmSettings.SignDocDistributionSettings.GarrotixSite.Name;
                    processReference.ReferenceType = ProcessReferenceType.GarroTixSite;
                    processReference.ProcessIdentity = dotNetNode.Process.Identity;
                    processReference.Id = GetIntegrationSiteId("A2B41603C4D4499DABA1D5AC71C20C0C", processReference.Name);
                    processReferences.AddUniqueItem(processReference);
                }
            }
        }

        /// <summary>
        /// Gets all webservices from webservice activities.
        /// </summary>
        /// <param name="processNodes">The process nodes.</param>
        /// <param name="processReferences">The process references.</param>
        private void GetWebServiceReferences(NodeCollection processNodes, ProcessReferenceCollection processReferences)
        {
            // Every web service activity node adds one reference, with no check on the name.
            foreach (WebServiceActivity webServiceNode in processNodes
                .Where(x => x.NodeType == NodeType.WebServiceActivity)
                .Select(x => x as WebServiceActivity))
            {
                var processReference = new ProcessReference();
                processReference.Name = webServiceNode.WebServiceActivitySummary.WebServiceName;
                processReference.ReferenceType = ProcessReferenceType.WebService;
                processReference.ProcessIdentity = webServiceNode.Process.Identity;

                this.RetrieveWebServiceId(processReference);
                processReferences.AddUniqueItem(processReference);
            }
        }

        /// <summary>
        /// Looks the name up first in WebServicesUsed. Only on a miss does it ask the repository,
        /// passing a new identity object and then reading Id back from that same object. The new
        /// identity is cached even when it comes back without an id.
        /// </summary>
        private void RetrieveWebServiceId(ProcessReference processReference)
        {
            WebServiceIdentity webServiceIdentity = this.WebServicesUsed.FirstOrDefault(x => x.Name == processReference.Name);
            if (webServiceIdentity != null)
            {
                processReference.Id = webServiceIdentity.Id;
            }
            else
            {
                var newWebServiceIdentity = new WebServiceIdentity
                {
                    Name = processReference.Name, AutomaticallyPopulate = false
                };
                serverRepository.GetWebServiceIdentity(newWebServiceIdentity, false);
                processReference.Id = newWebServiceIdentity.Id;
                this.WebServicesUsed.Add(newWebServiceIdentity);
            }

            // The generated fallback is stored on the reference only, not on the cached identity.
            // Each later reference to the same unresolved name therefore gets its own new value.
            if (string.IsNullOrEmpty(processReference.Id))
            {
                processReference.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
            }
        }

        /// <summary>
        /// Adds one site reference for each document-signing node that names a site. The site id is
        /// resolved under the same add-in id constant as the sites found by GetKcmReferences.
        /// </summary>
        private void GetSignDocReferences(NodeCollection processNodes, ProcessReferenceCollection processReferences)
        {
            foreach (SignDocumentsActivity signDocumentNode in processNodes
                        .Where(x => x.NodeType == NodeType.GarrotixSignDocuments)
                        .Select(x => x as SignDocumentsActivity))
            {
                // The Garrotix site is optional; activities without one add nothing.
                SignDocumentsActivitySettings settings = (SignDocumentsActivitySettings)(object)signDocumentNode.ActivitySettings;
                // A node whose settings have no site object is skipped. Settings that are
                // themselves null would fail on this read.
                if (settings.GarrotixSite != null)
                {
                    ProcessReference processReference = new ProcessReference();
                    processReference.Name = settings.GarrotixSite.Name;
                    processReference.ReferenceType = ProcessReferenceType.GarroTixSite;
                    processReference.ProcessIdentity = signDocumentNode.Process.Identity;
                    processReference.Id = this.GetIntegrationSiteId("A2B41603C4D4499DABA1D5AC71C20C0C", processReference.Name);
                    processReferences.AddUniqueItem(processReference);
                }
            }
        }

        /// <summary>
        /// Finds the entry whose Name equals siteNameConstant, searching the top-level parameters
        /// when they are given and the members otherwise. A non-empty value becomes the reference
        /// name, the process is recorded, and the id is resolved under addinIdConstant. The
        /// reference type is left to the caller.
        /// </summary>
        private void RetrieveIntegrationSiteReferenceDetails(
            ParameterCollection parameters,
            MemberCollection members,
            string addinIdConstant,
            string siteNameConstant,
            ProcessIdentity processIdentity,
            ProcessReference reference)
        {
            // Declared dynamic because the match is either a parameter or a member. Both are read
            // the same way through Value.
            dynamic uploadDocumentsStorageSitenameParam = null;
            if (parameters != null)
            {
                uploadDocumentsStorageSitenameParam = parameters.SingleOrDefault(param => param.Name == siteNameConstant);
            }
            else
            {
                uploadDocumentsStorageSitenameParam = members.SingleOrDefault(param => param.Name == siteNameConstant);
            }

            // Without a non-empty value the reference keeps an empty Name, so the caller drops it.
            if (uploadDocumentsStorageSitenameParam != null && !string.IsNullOrEmpty(uploadDocumentsStorageSitenameParam.Value))
            {
                reference.Id = this.GetIntegrationSiteId(addinIdConstant, uploadDocumentsStorageSitenameParam.Value);
                reference.Name = uploadDocumentsStorageSitenameParam.Value;
                reference.ProcessIdentity = processIdentity;
            }
        }

        /// <summary>
        /// Always names the reference and sets its type. The id comes from the linked server
        /// repository, with a generated fallback when the returned identity has no id.
        /// </summary>
        private void GetLinkedServerReferences(ProcessIdentity processIdentity, ProcessReference processReference, string name)
        {
            processReference.Name = name;
            processReference.ReferenceType = ProcessReferenceType.LinkedServer;
            processReference.ProcessIdentity = processIdentity;
            LinkedServerIdentity linkedServerIdentity = new LinkedServerIdentity();
            linkedServerIdentity.Name = name;
            var linkedServer = RepositoryFactory.CreateLinkedServerRepository().GetLinkedServer(linkedServerIdentity, false);
            if (string.IsNullOrEmpty(linkedServer.Identity.Id))
            {
                // The generated id is written onto the returned linked server identity and then
                // copied to the reference.
                linkedServer.Identity.Id = BinaryConverter.GenerateGuid();
            }
            processReference.Id = linkedServer.Identity.Id;
        }

        /// <summary>
        /// Resolves a site id by name and add-in id, checking IntegrationSitesUsed first and the
        /// integration repository second. Both the name and the add-in id must match a cached
        /// entry; the same name under a different add-in id is looked up separately.
        /// </summary>
        private string GetIntegrationSiteId(string addinIdConstant, string integrationSiteName)
        {
            IntegrationSiteIdentity siteIdenity = new IntegrationSiteIdentity();
            siteIdenity.Name = integrationSiteName;
            siteIdenity.AddInId = new IntegrationAddInIdentity();
            siteIdenity.AddInId.Id = addinIdConstant;
            IntegrationSiteIdentity siteIdentityInList = this.IntegrationSitesUsed.FirstOrDefault(x => x.Name == siteIdenity.Name && x.AddInId.Id == addinIdConstant);
            if (siteIdentityInList != null)
            {
                siteIdenity.Id = siteIdentityInList.Id;
            }
            else
            {
                IIntegrationRepository integrationRepository = RepositoryFactory.CreateIntegrationRepository();
                // The repository is expected to fill the id on the identity object passed in,
                // since nothing is returned. That same object is then cached.
                integrationRepository.GetIntegrationSiteIdUsingName(siteIdenity);
                this.IntegrationSitesUsed.Add(siteIdenity);
            }

            if (string.IsNullOrEmpty(siteIdenity.Id))
            {
                // Because the cached entry is the same object, the generated id is also stored in
                // IntegrationSitesUsed. For example, a site name that is unknown to the repository
                // gets one generated id on its first lookup, and every later lookup of that name
                // and add-in id returns that same id.
                siteIdenity.Id = BinaryConverter.GenerateGuid();
            }
            return siteIdenity.Id;
        }

        #endregion
    }
}
