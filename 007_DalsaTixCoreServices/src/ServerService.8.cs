using Agility.Common.Validation;
using Agility.Data.Common.ADO;
using Agility.Data.Common.ADO.Interfaces;
using Agility.Data.Common.Enumerations;
using DalsaTix.Common;
using DalsaTix.Common.ADO.DatabaseAdapters.Interfaces.Client;
using DalsaTix.Common.ADO.DatabaseAdapters.Interfaces.Process;
using DalsaTix.Common.ADO.DatabaseAdapters.Interfaces.Server;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Containers;
using DalsaTix.Common.CustomExceptions.Messages;
using DalsaTix.Common.IisNativeCalls;
using DalsaTix.Common.Logging.Sinks;
using DalsaTix.Common.Metadata;
using DalsaTix.Common.Schema.PasswordPolicy;
using DalsaTix.Common.Xml;
using DalsaTix.Core.BusinessLogic.Classification;
using DalsaTix.Core.BusinessLogic.Classification.Validate;
using DalsaTix.Core.BusinessLogic.DistributedComputing.Validate;
using DalsaTix.Core.BusinessLogic.Extension.Compilation.Adapters.Base;
using DalsaTix.Core.BusinessLogic.Extension.Configuration.Index;
using DalsaTix.Core.BusinessLogic.Extension.ProblemResolution.Validate;
using DalsaTix.Core.BusinessLogic.Extension.Server.Adapters.Base;
using DalsaTix.Core.BusinessLogic.Extension.Server.Validate;
using DalsaTix.Core.BusinessLogic.Extension.Utils;
using DalsaTix.Core.BusinessLogic.Extension.Utils.Adapters.Base;
using DalsaTix.Core.BusinessLogic.Extension.Utils.Validate;
using DalsaTix.Core.BusinessLogic.Extension.Validation;
using DalsaTix.Core.BusinessLogic.Extension.Web.Validate;
using DalsaTix.Core.BusinessLogic.File;
using DalsaTix.Core.BusinessLogic.Resilience.ClusterManagement;
using DalsaTix.Core.BusinessLogic.Resilience.ClusterManagement.Validate;
using DalsaTix.Core.Common.Constants;
using DalsaTix.Core.Common.Enumerations;
using DalsaTix.Core.Common.ExceptionHandling.Exceptions;
using DalsaTix.Core.DataAccess.Azure.Adapters.Platform;
using DalsaTix.Core.DataAccess.Azure.QueueManagement;
using DalsaTix.Core.DataAccess.Azure.Tables;
using DalsaTix.Core.DataAccess.BaseClasses;
using DalsaTix.Core.Model.Business.Base;
using DalsaTix.Core.Model.ClassificationManagement;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Configration.Product;
using DalsaTix.Core.Model.DataMart;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.FileInfos;
using DalsaTix.Core.Model.FileSystems;
using DalsaTix.Core.Model.Instrumentation;
using DalsaTix.Core.Model.Instrumentation.Realtime;
using DalsaTix.Core.Model.Instrumentation.Request;
using DalsaTix.Core.Model.Instrumentation.Report;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Presentation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Process.Message;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.ServerManagement;
using DalsaTix.Core.Model.Service;
using DalsaTix.Core.Model.Utils;
using DalsaTix.Core.Remoting;
using DalsaTix.Core.Remoting.Model.Diagnostics;
using DalsaTix.Core.Remoting.Work;
using DalsaTix.Core.Services.Clients;
using DalsaTix.Core.Services.Forms;
using DalsaTix.Integration.Common.Constants;
using DalsaTix.Integration.Model.TaskProcess.Constants;
using Agility.Sdk.Model.Exceptions;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Entities;
using Galtarix.Kas.Admin.Helpers.Common.ObjectConverter;
using Galtarix.Reporting.Client;
using Galtarix.TaldeRo.Common.DTO.DeploymentPackage;
using Galtarix.TaldeRo.Common.DTO.SmartSens;
using Galtarix.TaldeRo.Common.DTO.TemporalWorkflowConfiguration;
using Galtarix.TaldeRo.Common.DTO.TemporalWorkflowConfiguration.Enums;
using Galtarix.TaldeRo.Common.Entities;
using Galtarix.TaldeRo.Common.Enums;
using Galtarix.TaldeRo.DMS.Common.Constants;
using Galtarix.TaldeRo.DMS.Common.Helpers;
using Galtarix.TaldeRo.DMS.Interfaces.Bulk;
using Galtarix.TaldeRo.DMS.Interfaces.Configuration;
using Galtarix.TaldeRo.DMS.Interfaces.ContentManagement;
using Galtarix.TaldeRo.DMS.Interfaces.ContentManagement.Archival;
using Galtarix.TaldeRo.DMS.Interfaces.ContentManagement.Containment;
using Galtarix.TaldeRo.DMS.Interfaces.ContentManagement.Property;
using Galtarix.TaldeRo.DMS.Interfaces.ContentManagement.Search;
using Galtarix.TaldeRo.DMS.Interfaces.ContentManagement.Security;
using Galtarix.TaldeRo.DMS.Interfaces.ContentManagement.View;
using Galtarix.TaldeRo.DMS.Interfaces.ContentTransfer;
using Galtarix.TaldeRo.DMS.Interfaces.Entities;
using Galtarix.TaldeRo.DMS.Interfaces.Helpers;
using Galtarix.TaldeRo.DMS.Interfaces.Locking;
using Galtarix.TaldeRo.DMS.Interfaces.Repository;
using Galtarix.TaldeRo.DMS.Interfaces.Security;
using Galtarix.TaldeRo.DMS.Search.Entities;
using Galtarix.TaldeRo.DMS.Search.Entities.Common;
using Galtarix.TaldeRo.DocumentServices.Core.ContentManagement.DTO;
using Galtarix.TaldeRo.DocumentServices.Core.ServiceContracts;
using Galtarix.TaldeRo.DocumentServices.Core.ServiceContracts.ContentManagement;
using Newtonsoft.Json;
using Singularity;
using Singularity.CaptureSetup;
using Singularity.Ftr;
using Singularity.Proc;
using Singularity.SolutionVersion;
using Singularity.Spp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Xml;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Job;
using DalsaTix.Core.Model.Services;
using FastResolver;
using DalsaTix.Core.BusinessLogic.Resources;
using DalsaTix.Common.ADO.DatabaseAdapters.Adapters.Client;
using DalsaTix.Core.Model.Configuration;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.NotificationTemplates;
using DalsaTix.Core.Model.Themes;
using DalsaTix.Core.BusinessLogic.ExportImport;
using DalsaTix.Core.Common.Constants.Portal;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations.ScriptTypes;
using DalsaTix.Core.Upgrade.AscFiles;
using DalsaTix.Core.Upgrade.Interfaces;
using DalsaTix.Core.Upgrade.Utilities;
using DalsaTix.Common.Validation;
using System.Web;
using DalsaTix.Core.Remoting.Metadata;
using DalsaTix.Core.Remoting.ProblemResolution;
using DalsaTix.Core.Remoting.Processing;
using DalsaTix.Core.BusinessLogic;
using DalsaTix.Core.BusinessLogic.DistributedComputing;
using DalsaTix.Core.Model.DistributedComputing;
using DalsaTix.Core.BusinessLogic.ProblemResolution;
using DalsaTix.Core.Enterprise.SystemHealth.Model;
using DalsaTix.Core.Services.Messaging;
using DalsaTix.Core.Services.Messaging.Producer;
using DalsaTix.Core.Services.Messaging.Consumer;
using DalsaTix.core.Services.Authentication;
using DalsaTix.Core.Services.Authorization;
using DalsaTix.Core.BusinessLogic.Messaging.Kafka;
using DalsaTix.Core.Model.Messaging;
using DalsaTix.Core.Model.EVS;
using DalsaTix.Core.Common;
using DalsaTix.Core.BusinessLogic.Resilience.Validate;
using DalsaTix.Core.Remoting.Resilience;
using DalsaTix.Common.Logging;
using DalsaTix.Common.ADO.DatabaseRepos.Adapters.Client;
using Microsoft.SharePoint;
using DalsaTix.Core.Model.Upgrades.Releases;
using static System.Net.Mime.MediaTypeNames;
using Application = Singularity.Application;
using DalsaTix.Core.BusinessLogic.DataSources.StaticList;
using DalsaTix.Core.Model.Query;
using DalsaTix.Core.Model.Upgrades.Releases.FileInfo;
using DalsaTix.Core.Model.Upgrades.Releases.Solutions;
using Galtarix.CEBPM.DataLayer.Delegates;
using DalsaTix.Core.Model.Upgrades.DataMart;
using DalsaTix.Core.Model.Integrations;
using DalsaTix.Core.Model.Upgrades.Security;
using DalsaTix.Core.Enterprise.Scalability.SMB.ContentRepository;
using DalsaTix.Core.Enterprise.Scalability.SMB.FaultTolerance;
using DalsaTix.Core.Utilities;
using DalsaTix.Core.Model.DataSources.ConnectorSources;
using DalsaTix.Core.Services.Forms.ServicesServer.Adapters.PackagesAdapters;
using DalsaTix.Core.Services.Forms.ServicesServer.Adapters.XmlsAdapters;
using KSALicenseUtility.Internal;
using DalsaTix.Core.Model.Upgrades.FileSystemRepository;
using DalsaTix.Core.BusinessLogic.Extension.Content.Adapters;
using DalsaTix.Core.BusinessLogic.Extension.Content.Validate;
using DalsaTix.Core.DotNetRemoting.Types.Support;
using DalsaTix.Core.BusinessLogic.DataSources.StaticList.Validate;
using DalsaTix.Core.BusinessLogic.Extension.Utils.SysAdmin;
using DalsaTix.Core.Enterprise.Authentication.Model;
using DalsaTix.Core.BusinessLogic.Utils;
using DalsaTix.Core.BusinessLogic.Trigger;
using DalsaTix.Core.Model.Trigger;
using DalsaTix.Core.Model.Enumerations.Trigger;
using System.Web.Hosting;
using DalsaTix.Core.Services.Diagnostics;
using DalsaTix.Core.Agent.Interfaces;
using DalsaTix.Core.Agent;
using DalsaTix.Core.BusinessLogic.Logging.Request;
using System.Web.Http;
using System.Net.Http.Headers;
using DalsaTix.Common.Constants.Registry.Product;
using DalsaTix.Core.Common.Portal;
using DalsaTix.Core.BusinessLogic.Extension.Portal.Adapters;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.BusinessLogic.JobScheduling.Adapters;
using DalsaTix.Core.BusinessLogic.JobScheduling.Validate;
using DalsaTix.Core.BusinessLogic.JobScheduling.LogParsers;
using DalsaTix.Core.Model.BackgroundJobs;
using DalsaTix.Common.Support;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Upgrade.AssemblyHelpers;
using DalsaTix.Core.Upgrade.ServerUpgrade;
using DalsaTix.Core.Common.Constants.Product;
using DalsaTix.Core.Model.Upgrades.Forms;
using DalsaTix.Core.Common.FileSystems;
using DalsaTix.Core.Model.File;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.BusinessLogic.SpaPackages;
using DalsaTix.Core.BusinessLogic.SpaPackages.Validate;
using DalsaTix.Core.Model.Plugins;
using DalsaTix.Core.BusinessLogic.Plugins;
using DalsaTix.Core.BusinessLogic.Plugins.Validate;
using DalsaTix.Core.BusinessLogic.NotificationTemplates.Validate;
using DalsaTix.Core.BusinessLogic.EventNotifications;
using DalsaTix.Core.BusinessLogic.EventNotifications.Validate;
using DalsaTix.Core.BusinessLogic.NotificationTemplates;
using DalsaTix.Core.Model.Request;
using DalsaTix.Core.BusinessLogic.Resources.Validate;
using DalsaTix.Core.BusinessLogic.ApprovalWorkflow.Validate;
using DalsaTix.Core.Services.FileSystems;
using DalsaTix.Core.Model.Logging.Service;
using DalsaTix.Core.Model.Upgrades;
using DalsaTix.Core.Model.UserSessions;
using DalsaTix.Core.Model.Upgrade.Server.API.Actions;
using DalsaTix.Scripting.Utilities;
using DalsaTix.Common.Schema.PasswordPolicy.Enums;
using DalsaTix.Core.BusinessLogic.Utils.Adapters;
using DalsaTix.Scripting.Factories;
using DalsaTix.Core.Common.Constants.Resource;
using DalsaTix.Core.CoreSystemAdministration.Common.Constants;
using DalsaTix.Core.Common.Constants.Service;
using DalsaTix.Core.Enterprise.Scalability.SMB.Services.Diagnostics;
using DalsaTix.Core.BusinessLogic.Database;
using DalsaTix.Scripting.Constants;
using DalsaTix.Scripting.StaticClasses;
using DalsaTix.Core.Model.Upgrades.Forms.AscFiles;
using DalsaTix.Core.Model.Upgrades.File;
using DalsaTix.Core.Upgrade.Interactions;
using DalsaTix.Core.Model.File.AscFiles;
using DalsaTix.Core.Model.ApprovalWorkflow;
using DalsaTix.Core.Model.Nodes.MonitoringReadDtos;
using DalsaTix.Core.Enterprise.Facility.Model;
using DalsaTix.Core.Model.Web;
using DalsaTix.Core.Common.DTO;
using DalsaTix.Core.BusinessLogic.Nodes;
using DalsaTix.Common.Constants.Tasks;
using DalsaTix.Integration.Common;
using DalsaTix.Core.Model.ExternalWorker;
using DalsaTix.Core.BusinessLogic.QuickReceive;
using DalsaTix.Core.Model.QuickReceive;
using System.Xml.Serialization;
using DalsaTix.Common.GlobalConstants;
using DalsaTix.Core.Enterprise.Scalability.SMB.RabbitMq;
using DalsaTix.Common.Diagnostics.Logging.Level;
using DalsaTix.Core.Model.Download;
using DalsaTix.Core.Model.Localization;
using DalsaTix.Integration.Model.AmtImportExport;
using DalsaTix.Core.Model.Migration;
using Galtarix.Telemetry.Generator;
using Agility.Sdk.Model.Exceptions.CaptureException;
using Galtarix.TaldeRo.Common.Enums.ScriptType;
using DalsaTix.Core.Model.Documents.Content;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Documents.Stream;
using DalsaTix.Core.Model.Documents.Argument;
using DalsaTix.Core.Model.Documents.Policies;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Kubernetes.Configuration;
using DalsaTix.Core.Remoting.Downloads;
using DalsaTix.Core.Template.Common.Constants;
using DalsaTix.Core.BusinessLogic.Documents;
using DalsaTix.Core.Model.Documents.Download;
using DalsaTix.Core.Enterprise.Scalability.SMB.Storage;
using DalsaTix.Core.BusinessLogic.Security;
using DalsaTix.Core.Model.Documents.Types;
using DalsaTix.Core.BusinessLogic.Documents.Validate;
using DalsaTix.Integration.Common.Services;
using DalsaTix.Core.Enterprise.Scalability.SMB.Messaging;
using DalsaTix.Core.BusinessLogic.Navigations.Validate;
using DalsaTix.Core.Model.Navigations;
using DalsaTix.Core.BusinessLogic.Presentation.Validate;
using DalsaTix.Core.BusinessLogic.Forms;
using DalsaTix.Core.Model.Forms.FormsProcessing;
using DalsaTix.Core.Template.Common.Constants.Utils;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.FormZoom;
using DalsaTix.Common.Validation;
using DalsaTix.Core.Model.Forms.PurgeForm;
using DalsaTix.Core.Model.Web.Request;
using DalsaTix.Core.BusinessLogic.Forms.Validate;
using DalsaTix.Core.Remoting.Model.Upgrades;
using Galtarix.TaldeRo.Common.DTO.Transaction;
using static DalsaTix.Scripting.StaticClasses.XMLValidator;
using DalsaTix.Core.Services.Forms.System;
using DalsaTix.Core.Common.Constants.OData.Metadata;
using DalsaTix.Core.BusinessLogic.Authorization;
using DalsaTix.Core.Model.Reporting;
using DalsaTix.Core.Model.Security;
using DalsaTix.Common.Constants.Configuration;
using DalsaTix.Core.BusinessLogic.Methods;
using DalsaTix.Core.Model.SystemConfiguration;
using DalsaTix.Common.Constants.Security;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Common.Constants.OData.Metadata;
using DalsaTix.Core.Model.Assemblies;
using DalsaTix.Core.Model.TrustedIssuers;
using System.Web.UI.WebControls;
using DalsaTix.Core.Common.Enumerations.OData;
using DalsaTix.Core.BusinessLogic.Resiliency.DeploymentAttribution;
using DalsaTix.Core.Model.Processes.BreadCrumbs.Validate;
using DalsaTix.Core.DataAccess.BaseClasses.SQL;
using DalsaTix.Core.DataAccess.BaseClasses.AWS;
using Galtarix.TaldeRo.Common.Entities.ExternalUser;
using DalsaTix.Core.Enterprise.Scalability.SMB.Services.Work;
using Galtarix.TaldeRo.Common.DTO.File;
using static DalsaTix.Common.Constants.RevisionControl.SPPDeploymentProperties;
using DalsaTix.Core.Enterprise.Azure;
using DalsaTix.Azure.Common;
using Galtarix.TaldeRo.Common.Constants;
using DalsaTix.Common.SysAdmin;
using DalsaTix.Core.Enterprise.Scalability.SMB.Services.SystemManager;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using DalsaTix.Core.Model.TemporalWorkflowConfiguration;
using Galtarix.TaldeRo.Common.DTO.Deployment.Azure;
using DalsaTix.Core.Model.Keycloak;
using DalsaTix.Core.Model.Tasks;
using DalsaTix.Core.Model.Instrumentation.Response;
using DalsaTix.Core.Security;
using DalsaTix.Core.Common.Constants.Database;
using DalsaTix.Core.Agent.Constants;
using Galtarix.TaldeRo.Common.Constants.Configuration;
using DalsaTix.Core.Model.ServerManagement.Jobs;
using DalsaTix.Core.BusinessLogic.ServerManagement.Implementations;
using DalsaTix.Core.BusinessLogic.ServerManagement.Interfaces;
using DalsaTix.Common.Support.ServerUpgrade;
using DalsaTix.Core.BusinessLogic.ExportImport.Validate;
using DalsaTix.Core.Model.CapturePersistenceFacility;
using DalsaTix.Core.Model.SkillsManagement;
using DalsaTix.Core.BusinessLogic.CapturePersistenceFacility;
using DalsaTix.Core.BusinessLogic.SkillsManagement;
using DalsaTix.Core.Services.Navigations.Client.OData;
using System.Web.Http.Cors;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Service agent for the purpose of web service - mainly for internal web servers (see the web.config file.)
    /// </summary>
    public partial class ServerService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IServerService
    {
        /// <summary>
        /// Converts the legacy package's navigation items into navigation menus on formInfo2, one
        /// menu per item, each with a rebuilt node tree and localised string mappings.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "this is ok for now")]
        private void ConvertNavigations(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            // IncludeNavigation is set even when the package carries no navigation data. In that
            // case NavigationMenus stays unassigned.
            if (packageEntity.IncludeNavigation)
            {
                formInfo2.IncludeNavigation = true;
                if (packageEntity.Navigation != null)
                {
                    formInfo2.NavigationMenus = new DalsaTix.Core.Model.Navigation.NavigationMenuCollection();

                    // The source collection is copied with ToList, and each item produces exactly
                    // one NavigationMenu in the same order.
                    foreach (Singularity.NavigationItem navigationItem in packageEntity.Navigation.ToList())
                    {
                        DalsaTix.Core.Model.Navigation.NavigationMenu navigationMenu = new DalsaTix.Core.Model.Navigation.NavigationMenu();
                        navigationMenu.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();

                        navigationMenu.Control = new DalsaTix.Core.Model.Navigation.NavigationControlIdentity();

                        navigationMenu.Control.Id = navigationItem.NavControlID;

                        navigationMenu.Identity = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity();

                        navigationMenu.Identity.Id = navigationItem.ID;

                        navigationMenu.Identity.Name = navigationItem.Name;

                        navigationMenu.LastModifiedDate = navigationItem.LastModifiedDate;
                        // The legacy menu tree is held as XML text. A null result means no tree,
                        // and the menu is still added below with only its identity, control and
                        // date.
                        SPPForm.treenodeentity treeNodeEntity = (SPPForm.treenodeentity)XmlConverter.ConvertFromXml(navigationItem.NavigationData, typeof(SPPForm.treenodeentity));
                        if (treeNodeEntity != null)
                        {
                            navigationMenu.NavigationData = new DalsaTix.Core.Model.Navigation.treenodeentity();
                            if (treeNodeEntity.treenode != null)
                            {
                                navigationMenu.NavigationData.treenode = new DalsaTix.Core.Model.Navigation.treenodecollection();
                                foreach (SPPForm.treenode childNode in treeNodeEntity.treenode)
                                {
                                    DalsaTix.Core.Model.Navigation.treenode childTree = ConvertTreeNode(childNode);

                                    // Top-level nodes point at the menu identity object itself.
                                    // Deeper nodes get a fresh identity built from their parent
                                    // node in ConvertTreeNode.
                                    childTree.parent = navigationMenu.Identity;

                                    navigationMenu.NavigationData.treenode.Add(childTree);
                                }
                            }
                            if (treeNodeEntity.localisedstringmappings != null)
                            {
                                navigationMenu.StringMappings = new DalsaTix.Core.Model.Entities.StringMappingEntityCollection();
                                foreach (SPPForm.stringmapping sppStringMapping in treeNodeEntity.localisedstringmappings.stringmapping)
                                {
                                    DalsaTix.Core.Model.Entities.StringMappingEntity stringMappingEntity = new DalsaTix.Core.Model.Entities.StringMappingEntity();
                                    stringMappingEntity.ControlID = sppStringMapping.ControlId;
                                    stringMappingEntity.StringId = sppStringMapping.StringId;
                                    stringMappingEntity.VarId = sppStringMapping.VarId;
                                    stringMappingEntity.Property = sppStringMapping.Property;
                                    // A mapping whose StringId equals the entity's own id belongs
                                    // to the menu as a whole. Its ControlID is therefore switched
                                    // to the menu identity id, and every other mapping keeps the
                                    // control id from the source.
                                    if (sppStringMapping.StringId == treeNodeEntity.properties.id)
                                    {
                                        stringMappingEntity.ControlID = navigationMenu.Identity.Id;
                                    }
                                    navigationMenu.StringMappings.Add(stringMappingEntity);
                                    // The same mapping instance is added to both the menu and its
                                    // navigation data. A later edit through one collection is seen
                                    // through the other.
                                    navigationMenu.NavigationData.StringMappings.Add(stringMappingEntity);
                                }
                            }
                        }
                        // Every menu is wrapped in one synthetic root node that carries the menu's
                        // own id and name. The converted top-level nodes become its children, so
                        // the stored tree always has exactly one root per menu. With three source
                        // top-level nodes, the result is one root whose nodes collection holds
                        // those three.
                        DalsaTix.Core.Model.Navigation.treenode tn = new DalsaTix.Core.Model.Navigation.treenode();
                        tn.id = navigationMenu.Identity.Id;
                        tn.name = navigationMenu.Identity.Name;
                        // This reads NavigationData.treenode before it is replaced. If the source
                        // XML yields no treenodeentity, NavigationData is never created above, so
                        // this line depends on the conversion returning an entity.
                        tn.nodes = navigationMenu.NavigationData.treenode;
                        navigationMenu.NavigationData.treenode = new DalsaTix.Core.Model.Navigation.treenodecollection();
                        navigationMenu.NavigationData.treenode.Add(tn);
                        formInfo2.NavigationMenus.Add(navigationMenu);
                    }
                }
            }
        }
        /// <summary>
        /// Recursively converts one legacy tree node and all of its descendants. Recursion depth
        /// equals the depth of the source tree.
        /// </summary>
        private DalsaTix.Core.Model.Navigation.treenode ConvertTreeNode(SPPForm.treenode sppTreenode)
        {
            DalsaTix.Core.Model.Navigation.treenode tn = new DalsaTix.Core.Model.Navigation.treenode();
            tn.accesskey = sppTreenode.accesskey;
            if (sppTreenode.accesslist != null)
            {
                tn.accesslist = new DalsaTix.Core.Model.Navigation.useraccess();
                // The flag is stored inverted: a source list with defaultallowall true becomes
                // false here, and the reverse. Copying it straight across would flip the default
                // access of every converted node.
                tn.accesslist.defaultallowall = !sppTreenode.accesslist.defaultallowall;
                if (sppTreenode.accesslist.group != null)
                {
                    tn.accesslist.group = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                    // Group entries are bare resource ids; only Id is filled, and name and type
                    // stay unset.
                    foreach (string resId in sppTreenode.accesslist.group)
                    {
                        DalsaTix.Core.Model.Resources.ResourceIdentity ri = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                        ri.Id = resId;
                        tn.accesslist.group.Add(ri);
                    }
                }
            }
            tn.externalform = sppTreenode.externalform;
            tn.height = sppTreenode.height;
            tn.id = sppTreenode.id;
            tn.image = sppTreenode.image;
            tn.ismodal = sppTreenode.ismodal;
            if (sppTreenode.mappings != null)
            {
                tn.mappings = new DalsaTix.Core.Model.Navigation.ParamMappingCollection();
                foreach (SPPForm.ParamMapping sppParamMapping in sppTreenode.mappings)
                {
                    DalsaTix.Core.Model.Navigation.ParamMapping pm = new DalsaTix.Core.Model.Navigation.ParamMapping();
                    // The legacy solutionvar flag maps to isGlobalVariable.
                    pm.isGlobalVariable = sppParamMapping.solutionvar;
                    pm.mappedvalue = sppParamMapping.mappedvalue;
                    pm.varname = sppParamMapping.varname;
                    tn.mappings.Add(pm);
                }
            }
            tn.name = sppTreenode.name;
            tn.redirect = sppTreenode.redirect;
            tn.sectionbreak = sppTreenode.sectionbreak;
            tn.solutionform = sppTreenode.solutionform;
            // A missing target defaults to SameWindow, the same fallback
            // ConvertTargetTypeFromString uses for unrecognised text.
            if (sppTreenode.target != null)
            {
                tn.target = ConvertTargetTypeFromString(sppTreenode.target);
            }
            else
            {
                tn.target = WindowType.SameWindow;
            }
            tn.width = sppTreenode.width;
            if (sppTreenode.nodes != null)
            {
                tn.nodes = new DalsaTix.Core.Model.Navigation.treenodecollection();
                foreach (SPPForm.treenode sppTreeChild in sppTreenode.nodes)
                {
                    // This instance is immediately replaced by the result of ConvertTreeNode.
                    DalsaTix.Core.Model.Navigation.treenode tnChild = new DalsaTix.Core.Model.Navigation.treenode();

                    tnChild = ConvertTreeNode(sppTreeChild);

                    // Each child gets its own parent identity holding the parent's id and name,
                    // not a shared reference to a parent object.
                    tnChild.parent = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity();

                    tnChild.parent.Id = tn.id;

                    tnChild.parent.Name = tn.name;

                    tn.nodes.Add(tnChild);
                }
            }


            return tn;
        }

        /// <summary>
        /// Maps the legacy display text of a window target to WindowType. The text is trimmed
        /// first, so " Popup Window " still matches. Matching is case sensitive, and any other text
        /// falls back to SameWindow. A null argument would throw on Trim, so callers check for null
        /// first.
        /// </summary>
        private WindowType ConvertTargetTypeFromString(string target)
        {
            switch (target.Trim())
            {
                case "New Window":
                    return WindowType.NewWindow;
                case "Popup Window":
                    return WindowType.Popup;
                case "Same Window":
                    return WindowType.SameWindow;
            }
            return WindowType.SameWindow;
        }


        /// <summary>
        /// Checks that a deployment schedule is complete before use. Each level is validated
        /// top-down, so a missing outer object is reported by its own name and the next line never
        /// dereferences null. The package id must be non-empty, and every listed server must have a
        /// non-empty id. An empty server list passes.
        /// </summary>
        private void ValidateScheduleSettings(DalsaTix.Core.Model.JobSchedulers.JobSchedule jobSchedule)
        {
            ArgumentValidator.ValidateForNotNull("ScheduleSettings", jobSchedule.ScheduleSettings);
            ArgumentValidator.ValidateForNotNull("DeploymentScheduleSettings", jobSchedule.ScheduleSettings.DeploymentScheduleSettings);
            ArgumentValidator.ValidateForNotNull("DeploymentSettings", jobSchedule.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings);
            ArgumentValidator.ValidateForNotNull("DeploymentServers", jobSchedule.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings.DeploymentServers);
            ArgumentValidator.ValidateForNotNull("PackageIdentity", jobSchedule.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings.PackageIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Package Id", jobSchedule.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings.PackageIdentity.Id);
            foreach (DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity spaPackageIdentity in jobSchedule.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings.DeploymentServers)
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Server Id", spaPackageIdentity.Id);
            }
        }


        /// <summary>
        /// Converts web service references only when the package both opts in and carries them. The
        /// whole collection is then also serialised into WebServicesXml.
        /// </summary>
        private void ConvertWebservices(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.IncludeWebServices && packageEntity.WebServices != null)
            {
                formInfo2.WebServices = new DalsaTix.Core.Model.References.WebServices.WebServiceCollection();
                foreach (Singularity.WebServiceInfo webservice in packageEntity.WebServices.ToList())
                {
                    DalsaTix.Core.Model.References.WebServices.WebService ws = new DalsaTix.Core.Model.References.WebServices.WebService();
                    ws.CategoryIdentity = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                    ws.CategoryIdentity.Id = webservice.CategoryID;
                    ws.LastModifiedDate = webservice.LastModifiedDate;
                    ws.ProxyDllName = webservice.WebServiceProxyDllName;
                    // The Uri constructor throws on a null or malformed URL, which stops the whole
                    // conversion.
                    ws.Url = new Uri(webservice.WebServiceURL);
                    ws.WebServiceIdentity = new DalsaTix.Core.Model.References.WebServices.WebServiceIdentity();
                    ws.WebServiceIdentity.Name = webservice.WebServiceName;
                    ws.WebServiceIdentity.Id = webservice.WebServiceID;
                    if (webservice.WebServiceSettings != null)
                    {
                        ws.WebServiceSettingsEntity = new DalsaTix.Core.Model.References.WebServices.WebServiceSettingsEntity();
                        ws.WebServiceSettingsEntity.EndPointUrl = webservice.WebServiceSettings.EndPointURL;
                        ws.WebServiceSettingsEntity.Password = webservice.WebServiceSettings.Password;
                        ws.WebServiceSettingsEntity.RestfulWebService = webservice.WebServiceSettings.RestfulWebService;
                        ws.WebServiceSettingsEntity.UserName = webservice.WebServiceSettings.UserName;
                        ws.WebServiceSettingsEntity.WcfEnabled = webservice.WebServiceSettings.WCFEnabled;
                        // The settings are kept twice: as an entity and as its XML form. Both are
                        // built from the same values at this point.
                        ws.WebServiceSettings = XmlConverter.ConvertToXml(ws.WebServiceSettingsEntity);
                    }
                    formInfo2.WebServices.Add(ws);
                }
                XmlData data = new XmlData();
                formInfo2.WebServicesXml = formInfo2.WebServices.ConvertToXml(data, null).Xml;
            }

        }

        /// <summary>
        /// Conversion here is driven by the presence of SolutionTokensInfo, not by an include flag.
        /// IncludeSecurityTokens is set whenever that object exists, even if its token list is
        /// null.
        /// </summary>
        private void ConvertSecurityTokens(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.SolutionTokensInfo != null)
            {
                formInfo2.IncludeSecurityTokens = true;
                if (packageEntity.SolutionTokensInfo.SolutionTokens != null)
                {
                    formInfo2.SecurityTokens = new DalsaTix.Core.Model.Security.SecurityTokenCollection();
                    foreach (Singularity.Spp.SolutionSecurityToken tokenEntity in packageEntity.SolutionTokensInfo.SolutionTokens.ToList())
                    {
                        DalsaTix.Core.Model.Security.SecurityToken st = new DalsaTix.Core.Model.Security.SecurityToken();
                        st.Description = tokenEntity.Description;
                        st.Identity = new DalsaTix.Core.Model.Security.SecurityTokenIdentity();
                        // Each token gets a new, empty category identity; the category id is not
                        // carried over.
                        st.Identity.Id = tokenEntity.TokenID;
                        st.Identity.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                        st.Name = tokenEntity.Name;
                        st.Selected = tokenEntity.Selected;
                        st.LastModifiedDate = tokenEntity.LastModifiedDate;
                        st.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                        st.LastModifiedUser.Id = tokenEntity.LastModifiedUser;
                        st.Name = tokenEntity.Name;
                        st.Selected = tokenEntity.Selected;
                        formInfo2.SecurityTokens.Add(st);
                    }
                }
            }
        }

        /// <summary>
        /// Converts security roles with their tokens and resources. IncludeSecurityRoles is set
        /// from the package flag alone, whether or not role data is present.
        /// </summary>
        private void ConvertSecurityRoles(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.IncludeSecurityRoles)
            {
                formInfo2.IncludeSecurityRoles = true;
                if (packageEntity.SecurityRolesInfo != null)
                {
                    formInfo2.IncludeSecurityRoles = true;
                    if (packageEntity.SecurityRolesInfo.SecurityRoles != null)
                    {
                        foreach (Singularity.Spp.SolutionSecurityRole role in packageEntity.SecurityRolesInfo.SecurityRoles.ToList())
                        {
                            DalsaTix.Core.Model.Security.SecurityRole sr = new DalsaTix.Core.Model.Security.SecurityRole();
                            sr.Description = role.Description;
                            sr.LastModifiedDate = role.LastModifiedDate;
                            sr.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                            sr.LastModifiedUser.Id = role.LastModifiedUser;
                            sr.LastModifiedUser.Name = role.LastModifiedUserName;
                            sr.Name = role.Name;
                            if (role.RoleTokens != null)
                            {
                                sr.Tokens = new DalsaTix.Core.Model.Security.SecurityTokenCollection();
                                foreach (Singularity.Spp.SolutionSecurityToken tokenEntity in role.RoleTokens.ToList())
                                {
                                    DalsaTix.Core.Model.Security.SecurityToken st = new DalsaTix.Core.Model.Security.SecurityToken();
                                    st.Description = tokenEntity.Description;
                                    st.Identity = new DalsaTix.Core.Model.Security.SecurityTokenIdentity();
                                    st.Identity.Id = tokenEntity.TokenID;
                                    st.Identity.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                                    st.Name = tokenEntity.Name;
                                    st.Selected = tokenEntity.Selected;
                                    st.LastModifiedDate = tokenEntity.LastModifiedDate;
                                    st.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                                    st.LastModifiedUser.Id = tokenEntity.LastModifiedUser;
                                    st.Name = tokenEntity.Name;
                                    st.Selected = tokenEntity.Selected;
                                    sr.Tokens.Add(st);
                                }
                            }
                            sr.Identity = new DalsaTix.Core.Model.Security.SecurityRoleIdentity();
                            sr.Identity.Id = role.ID;
                            if (role.RoleResources != null)
                            {
                                sr.Resources = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                                foreach (Singularity.Spp.Resources resource in role.RoleResources.ToList())
                                {
                                    DalsaTix.Core.Model.Resources.ResourceIdentity ri = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                                    ri.Id = resource.ID;
                                    ri.Name = resource.Name;
                                    // Resource type is a direct numeric cast, so both enums must
                                    // keep the same underlying values.
                                    ri.ResourceType = (DalsaTix.Core.Model.Enumerations.ResourceType)resource.Type;
                                    sr.Resources.Add(ri);
                                }
                            }

                            // SecurityRoles is not created in this method, so formInfo2 must
                            // already hold a collection.
                            formInfo2.SecurityRoles.Add(sr);
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Every form goes into Forms. Forms that have a folder id are also recorded by name in
        /// FormWithFolderCollection, which makes the form name the link between the two
        /// collections.
        /// </summary>
        private void ConvertForms(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.Forms != null)
            {
                formInfo2.Forms = new DalsaTix.Core.Model.Forms.FormIdentityCollection();
                formInfo2.FormWithFolderCollection = new DalsaTix.Core.Model.Upgrades.Forms.FormWithFolderCollection();
                foreach (Singularity.FormInfo info in packageEntity.Forms.ToList())
                {
                    DalsaTix.Core.Model.Forms.FormIdentity fi = new DalsaTix.Core.Model.Forms.FormIdentity();
                    fi.Name = info.Name;
                    // Converted form identities are never set to populate automatically.
                    fi.AutomaticallyPopulate = false;
                    formInfo2.Forms.Add(fi);
                    if (!String.IsNullOrEmpty(info.FolderId))
                    {
                        DalsaTix.Core.Model.Upgrades.Forms.FormWithFolder formWithFolder = new DalsaTix.Core.Model.Upgrades.Forms.FormWithFolder();

                        formWithFolder.FolderId = info.FolderId;

                        formWithFolder.FormName = info.Name;

                        formInfo2.FormWithFolderCollection.Add(formWithFolder);
                    }
                }
            }

        }
        /// <summary>
        /// Converts static data lists into lookups, keeping each list's items and their ids.
        /// </summary>
        private void ConvertLookps(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.IncludeStaticDataLists)
            {
                formInfo2.IncludeStaticDataLists = true;
                if (packageEntity.StaticLists != null)
                {
                    formInfo2.IncludeStaticDataLists = true;
                    formInfo2.StaticLists = new DalsaTix.Core.Model.Lookups.LookupCollection();
                    foreach (Singularity.Spp.StaticDataList sList in packageEntity.StaticLists.ToList())
                    {
                        DalsaTix.Core.Model.Lookups.Lookup lu = new DalsaTix.Core.Model.Lookups.Lookup();
                        lu.DefaultValue = sList.DefaultValue;
                        lu.Description = sList.Description;
                        lu.CategoryIdentity = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                        lu.CategoryIdentity.Id = sList.CategoryID;
                        lu.HasTranslatedItems = sList.HasTranslatedItems;
                        lu.Identity = new DalsaTix.Core.Model.Lookups.LookupIdentity();
                        lu.Identity.Id = sList.ID;
                        lu.LastModifiedDate = sList.LastModifiedDate;
                        // A last-modified user identity is created but left without an id.
                        lu.LastModifiedUser = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                        lu.Identity.Name = sList.Name;
                        if (sList.Items != null)
                        {
                            lu.Items = new DalsaTix.Core.Model.Entities.ChoiceDataSourceEntityCollection();
                            foreach (Singularity.Spp.ChoiceDataSourceEntity cdse in sList.Items)
                            {
                                DalsaTix.Core.Model.Entities.ChoiceDataSourceEntity csse =
                                    new DalsaTix.Core.Model.Entities.ChoiceDataSourceEntity();

                                csse.DisplayMember = cdse.DisplayMember;
                                csse.Id = cdse.ID;
                                csse.IsInputPrompt = cdse.IsInputPrompt;
                                csse.ValueMember = cdse.ValueMember;
                                lu.Items.Add(csse);
                            }
                        }
                        formInfo2.StaticLists.Add(lu);
                    }
                }
            }
        }
        /// <summary>
        /// Converts entity definitions when the package includes them. Entities is read without a
        /// null check, and formInfo2.Entities must already exist.
        /// </summary>
        private void ConvertEntities(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.IncludeEntities)
            {
                formInfo2.IncludeEntities = true;
                List<Singularity.Spp.SPPEntityDefinition> spplist = new List<Singularity.Spp.SPPEntityDefinition>();
                spplist = packageEntity.Entities.ToList();
                for (int i = 0; i < spplist.Count; i++)
                {
                    DalsaTix.Core.Model.Entities.SPPEntityDefinition newEntity = new DalsaTix.Core.Model.Entities.SPPEntityDefinition();
                    newEntity.AuditLog = spplist[i].AuditLogFlag;
                    newEntity.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                    newEntity.Category.Id = spplist[i].CategoryId;
                    newEntity.CreateNewEventProcess = spplist[i].CreateNewEventProcess;
                    newEntity.Description = spplist[i].Description;
                    // The legacy entity is serialised to XML and parsed back into the new model,
                    // instead of being mapped field by field.
                    string entityXml = XmlConverter.ConvertToXml(spplist[i].Entity);
                    DalsaTix.Core.Model.Upgrade.Entity entity = new DalsaTix.Core.Model.Upgrade.Entity();
                    newEntity.Entity = entity.CreateEntityFromXml(entityXml);

                    newEntity.EntityType = spplist[i].EntityType;
                    newEntity.EventProcess = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                    newEntity.EventProcess.Id = spplist[i].EventProcessID;
                    newEntity.EventProcess.Name = spplist[i].EventProcessName;
                    newEntity.GroupID = spplist[i].GroupID;
                    newEntity.HasInstances = spplist[i].HasInstances;
                    newEntity.Identity = new DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity();
                    // The id comes from the entity's Ref, while the name comes from the definition
                    // itself.
                    newEntity.Identity.ID = spplist[i].Ref.ID;
                    newEntity.Identity.Name = spplist[i].Name;
                    newEntity.Identity.RetrieveEntityData = spplist[i].Ref.RetrieveEntityData;

                    newEntity.LastModifiedDate = spplist[i].LastModifiedDate;
                    newEntity.LastModifiedUser = spplist[i].LastModifiedUser;

                    formInfo2.Entities.Add(newEntity);
                }
            }
        }
        private void ConvertBusinessruleParameters(PackageEntity packageEntity)
        {
            if (packageEntity.IncludeBusinessRuleParameters)
            {
                _ = packageEntity.BusinessRuleParameters;
            }
        }
        /// <summary>
        /// Converts business rules, including the current, work-in-progress and released rule data.
        /// An empty array gives no rules but still sets IncludeBusinessRules.
        /// </summary>
        private void ConvertBusinessRules(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.IncludeBusinessRules)
            {
                formInfo2.IncludeBusinessRules = true;
                if (packageEntity.BusinessRules != null)
                {
                    if (packageEntity.BusinessRules.Length != 0)
                    {
                        List<Singularity.Spp.BusinessRuleEntity> convertedData = new List<Singularity.Spp.BusinessRuleEntity>();
                        convertedData = packageEntity.BusinessRules.ToList();
                        for (int i = 0; i < convertedData.Count; i++)
                        {
                            DalsaTix.Core.Model.BusinessRules.BusinessRule businessRule = new DalsaTix.Core.Model.BusinessRules.BusinessRule();
                            businessRule.Description = convertedData[i].Description;
                            // RuleStatus and RuleType are numeric casts from the legacy values, so
                            // the enum numbering must match on both sides.
                            businessRule.CurrentRuleView = (DalsaTix.Core.Model.Enumerations.RuleStatus)convertedData[i].CurrentRuleView;
                            businessRule.CategoryIdentity = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                            businessRule.CategoryIdentity.Id = convertedData[i].CategoryID;
                            businessRule.FlaggedForRelease = convertedData[i].FlaggedForRelease;
                            businessRule.Identity = new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity();
                            businessRule.Identity.Id = convertedData[i].ID;
                            businessRule.Identity.Name = convertedData[i].Name;
                            businessRule.Identity.Version = convertedData[i].Version;
                            businessRule.IsRuleInUse = convertedData[i].IsRuleInUse;
                            businessRule.LastModifiedDate = convertedData[i].LastModifiedDate;
                            businessRule.LastModifiedUser = convertedData[i].LastModifiedUser;
                            businessRule.LastModifiedUserName = convertedData[i].LastModifiedUserName;
                            businessRule.LatestVersion = convertedData[i].LatestVersion;
                            businessRule.ProcessIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                            businessRule.ProcessIdentity.Id = convertedData[i].ProcessID;
                            businessRule.RuleType = (DalsaTix.Core.Model.Enumerations.RuleType)convertedData[i].Type;
                            if (convertedData[i].Rule != null)
                            {
                                businessRule.Rule = ConvertBusinessRuleData(convertedData[i].Rule);
                            }
                            if (convertedData[i].WIPRuleData != null)
                            {
                                businessRule.WIPRuleData = ConvertBusinessRuleData(convertedData[i].WIPRuleData);
                            }
                            if (convertedData[i].ReleasedRuleData != null)
                            {
                                businessRule.ReleaseRuleData = ConvertBusinessRuleData(convertedData[i].ReleasedRuleData);
                            }

                            // Only the released rule data is also kept as XML.
                            if (businessRule.ReleaseRuleData != null)
                            {
                                businessRule.ReleasedRuleDataXml = XmlConverter.ConvertToXml(businessRule.ReleaseRuleData);
                            }
                            businessRule.Version = convertedData[i].Version;
                            // BusinessRules is not created in this method, so formInfo2 must
                            // already hold a collection.
                            formInfo2.BusinessRules.Add(businessRule);
                        }
                    }
                }
            }
        }
    }
}
