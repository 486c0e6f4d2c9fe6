/*
 * Converts a legacy package's contents into the upgrade model held by a LegacyFormInfo. Most
 * converters take the same source package and target object, check an Include flag or a null
 * collection, build new model objects field by field, and add them to collections on the target.
 * Navigation menus are rebuilt from stored XML: their nodes are converted recursively through
 * ConvertTreeNode, which resolves window targets through ConvertTargetTypeFromString. Entities,
 * security roles and business rules are appended to target collections that these methods never
 * create, so those collections must already exist on the target. A separate validator walks a job
 * schedule's deployment settings chain.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common.Constants;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Newtonsoft.Json;
using Singularity;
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
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model;
using System.Web;
using DalsaTix.Common.Logging;
using static System.Net.Mime.MediaTypeNames;
using System.Web.Hosting;
using System.Web.Http;
using System.Net.Http.Headers;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Model.Upgrades.Forms;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Upgrades;
using DalsaTix.Scripting.Utilities;
using DalsaTix.Integration.Common;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Entities;
using System.Web.UI.WebControls;
using DalsaTix.Azure.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using DalsaTix.Core.Security;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Service agent for the purpose of web service - mainly for internal web servers (see the web.config file.)
    /// </summary>
    public partial class ServerService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IServerService
    {
        /// <summary>
        /// Converts legacy navigation items into NavigationMenu objects on the target, and only
        /// when the package opts in. IncludeNavigation is set to true even when Navigation is null,
        /// and in that case NavigationMenus is left unset. For each item, the stored NavigationData
        /// XML is deserialised into the legacy tree type. Its top-level nodes are converted
        /// recursively, and its localised string mappings are copied onto the menu.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "this is ok for now")]
        private void ConvertNavigations(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.IncludeNavigation)
            {
                formInfo2.IncludeNavigation = true;
                if (packageEntity.Navigation != null)
                {
                    formInfo2.NavigationMenus = new DalsaTix.Core.Model.Navigation.NavigationMenuCollection();

                    // ToList copies the items into a list before the loop, so the loop body never
                    // iterates the source collection directly.
                    foreach (Singularity.NavigationItem navigationItem in packageEntity.Navigation.ToList())
                    {
                        DalsaTix.Core.Model.Navigation.NavigationMenu navigationMenu = new DalsaTix.Core.Model.Navigation.NavigationMenu();
                        // The category identity is created empty, because the navigation item
                        // supplies no category id to copy.
                        navigationMenu.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();

                        navigationMenu.Control = new DalsaTix.Core.Model.Navigation.NavigationControlIdentity();

                        navigationMenu.Control.Id = navigationItem.NavControlID;

                        navigationMenu.Identity = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity();

                        navigationMenu.Identity.Id = navigationItem.ID;

                        navigationMenu.Identity.Name = navigationItem.Name;

                        navigationMenu.LastModifiedDate = navigationItem.LastModifiedDate;
                        // When this conversion yields null, the menu gets no NavigationData and no
                        // string mappings. It is still added below with only its identity, control
                        // id and modified date filled in.
                        SPPForm.treenodeentity treeNodeEntity = (SPPForm.treenodeentity)XmlConverter.ConvertFromXml(navigationItem.NavigationData, typeof(SPPForm.treenodeentity));
                        if (treeNodeEntity != null)
                        {
                            navigationMenu.NavigationData = new DalsaTix.Core.Model.Navigation.treenodeentity();
                            if (treeNodeEntity.treenode != null)
                            {
                                navigationMenu.NavigationData.treenode = new DalsaTix.Core.Model.Navigation.treenodecollection();
                                foreach (SPPForm.treenode childNode in treeNodeEntity.treenode)
                                {
                                    // Top-level nodes get the menu's own identity as their parent,
                                    // while deeper nodes get a parent identity built by
                                    // ConvertTreeNode from the enclosing node. For example,
                                    // top-level node n1 under menu m1 has parent m1, and n1's
                                    // child has parent n1.
                                    DalsaTix.Core.Model.Navigation.treenode childTree = ConvertTreeNode(childNode);

                                    childTree.parent = navigationMenu.Identity;

                                    navigationMenu.NavigationData.treenode.Add(childTree);
                                }
                            }
                            if (treeNodeEntity.localisedstringmappings != null)
                            {
                                navigationMenu.StringMappings = new DalsaTix.Core.Model.Entities.StringMappingEntityCollection();
                                // Each legacy string mapping is copied into a new
                                // StringMappingEntity with the same control, string, variable and
                                // property values.
                                foreach (SPPForm.stringmapping sppStringMapping in treeNodeEntity.localisedstringmappings.stringmapping)
                                {
                                    DalsaTix.Core.Model.Entities.StringMappingEntity stringMappingEntity = new DalsaTix.Core.Model.Entities.StringMappingEntity();
                                    stringMappingEntity.ControlID = sppStringMapping.ControlId;
                                    stringMappingEntity.StringId = sppStringMapping.StringId;
                                    stringMappingEntity.VarId = sppStringMapping.VarId;
                                    stringMappingEntity.Property = sppStringMapping.Property;
                                    // A mapping whose StringId equals the tree entity's own
                                    // properties id refers to the menu itself, so its ControlID is
                                    // replaced with the menu's id. For example, if properties.id
                                    // is "abc", a mapping with StringId "abc" and ControlID "x"
                                    // ends up with ControlID set to the menu id. Every other
                                    // mapping keeps its source control id.
                                    if (sppStringMapping.StringId == treeNodeEntity.properties.id)
                                    {
                                        stringMappingEntity.ControlID = navigationMenu.Identity.Id;
                                    }
                                    navigationMenu.StringMappings.Add(stringMappingEntity);
                                    // The same entity instance goes into both collections, so a
                                    // later change made through either one is visible in the
                                    // other.
                                    navigationMenu.NavigationData.StringMappings.Add(stringMappingEntity);
                                }
                            }
                        }
                        // Every menu with navigation data is wrapped in one synthetic root node that
                        // carries the menu's own id and name. The converted top-level nodes become its children, so
                        // the stored tree always has exactly one root per menu. With three source
                        // top-level nodes, the result is one root whose nodes collection holds
                        // those three.
                        DalsaTix.Core.Model.Navigation.treenode tn = new DalsaTix.Core.Model.Navigation.treenode();
                        tn.id = navigationMenu.Identity.Id;
                        tn.name = navigationMenu.Identity.Name;
                        // This reads NavigationData.treenode before it is replaced. If the source
                        // XML yields no treenodeentity, NavigationData is never created above, so
                        // the root wrapping is skipped for that menu.
                        if (navigationMenu.NavigationData != null)
                        {
                            tn.nodes = navigationMenu.NavigationData.treenode;
                            navigationMenu.NavigationData.treenode = new DalsaTix.Core.Model.Navigation.treenodecollection();
                            navigationMenu.NavigationData.treenode.Add(tn);
                        }
                        // The menu is added whether or not navigation data could be read from its
                        // XML.
                        formInfo2.NavigationMenus.Add(navigationMenu);
                    }
                }
            }
        }
        /// <summary>
        /// Recursively converts one legacy tree node and all of its descendants into the model
        /// treenode. Scalar fields are copied directly. The access list, parameter mappings and
        /// child nodes are rebuilt only when present in the source, and a missing target falls back
        /// to the same window. Recursion depth equals the depth of the source tree.
        /// </summary>
        private DalsaTix.Core.Model.Navigation.treenode ConvertTreeNode(SPPForm.treenode sppTreenode)
        {
            DalsaTix.Core.Model.Navigation.treenode tn = new DalsaTix.Core.Model.Navigation.treenode();
            tn.accesskey = sppTreenode.accesskey;
            if (sppTreenode.accesslist != null)
            {
                tn.accesslist = new DalsaTix.Core.Model.Navigation.useraccess();
                // The legacy defaultallowall value is stored negated, so true in the source
                // becomes false in the model and false becomes true.
                tn.accesslist.defaultallowall = !sppTreenode.accesslist.defaultallowall;
                if (sppTreenode.accesslist.group != null)
                {
                    tn.accesslist.group = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                    // Each group entry is a plain string id, so it becomes a ResourceIdentity with
                    // only Id set.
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
                    // The legacy solutionvar flag becomes the model's isGlobalVariable flag.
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
            // The null check comes first because ConvertTargetTypeFromString calls Trim on its
            // argument, which would throw on null.
            if (sppTreenode.target != null)
            {
                tn.target = ConvertTargetTypeFromString(sppTreenode.target);
            }
            else
            {
                tn.target = WindowType.SameWindow;
            }
            tn.width = sppTreenode.width;
            // Child collections are created only when the source has them, so a leaf node keeps
            // nodes as null rather than an empty collection.
            if (sppTreenode.nodes != null)
            {
                tn.nodes = new DalsaTix.Core.Model.Navigation.treenodecollection();
                foreach (SPPForm.treenode sppTreeChild in sppTreenode.nodes)
                {
                    DalsaTix.Core.Model.Navigation.treenode tnChild = new DalsaTix.Core.Model.Navigation.treenode();

                    tnChild = ConvertTreeNode(sppTreeChild);

                    tnChild.parent = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity();

                    // The id and name of this node were assigned above, before this loop runs, so
                    // each child's parent identity receives the final values of this node.
                    tnChild.parent.Id = tn.id;

                    tnChild.parent.Name = tn.name;

                    tn.nodes.Add(tnChild);
                }
            }


            return tn;
        }

        /// <summary>
        /// Maps a legacy target label to a WindowType after trimming surrounding whitespace.
        /// Matching is exact and case-sensitive, so " Popup Window " becomes Popup. "new window",
        /// an empty string or any unknown label falls through to SameWindow. A null argument throws
        /// from Trim, which is why the caller checks for null first.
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
        /// Checks a job schedule's deployment settings from the outermost object inward. Each level
        /// is validated before the next line reads a property through it. The package id and every
        /// deployment server id must be non-empty strings. The jobSchedule argument itself is not
        /// checked, and an empty server collection passes the loop without any check.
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
        /// Converts web service references, but only when the package both opts in and actually
        /// carries a collection. Unlike the other converters, no Include flag is set on the target
        /// here. Each service's connection settings, when present, are kept twice: as a settings
        /// entity and as that entity serialised to XML. After the loop, the whole collection is
        /// also serialised into WebServicesXml.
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
                    // The Uri constructor throws for a null, relative or malformed address, so a
                    // single bad URL ends the whole conversion with an exception.
                    ws.Url = new Uri(webservice.WebServiceURL);
                    ws.WebServiceIdentity = new DalsaTix.Core.Model.References.WebServices.WebServiceIdentity();
                    ws.WebServiceIdentity.Name = webservice.WebServiceName;
                    ws.WebServiceIdentity.Id = webservice.WebServiceID;
                    if (webservice.WebServiceSettings != null)
                    {
                        ws.WebServiceSettingsEntity = new DalsaTix.Core.Model.References.WebServices.WebServiceSettingsEntity();
                        ws.WebServiceSettingsEntity.EndPointUrl = webservice.WebServiceSettings.EndPointURL;
                        // Credential fields are copied unchanged, so they also appear in the
                        // settings XML produced below.
                        ws.WebServiceSettingsEntity.Password = webservice.WebServiceSettings.Password;
                        ws.WebServiceSettingsEntity.RestfulWebService = webservice.WebServiceSettings.RestfulWebService;
                        ws.WebServiceSettingsEntity.UserName = webservice.WebServiceSettings.UserName;
                        ws.WebServiceSettingsEntity.WcfEnabled = webservice.WebServiceSettings.WCFEnabled;
                        // Serialising after all settings fields are assigned means the XML
                        // reflects the complete settings entity.
                        ws.WebServiceSettings = XmlConverter.ConvertToXml(ws.WebServiceSettingsEntity);
                    }
                    formInfo2.WebServices.Add(ws);
                }
                XmlData data = new XmlData();
                // This serialises the finished collection, so it must run after the loop has added
                // every service.
                formInfo2.WebServicesXml = formInfo2.WebServices.ConvertToXml(data, null).Xml;
            }

        }

        /// <summary>
        /// Converts solution security tokens. There is no package-level Include flag here: a
        /// non-null SolutionTokensInfo alone sets IncludeSecurityTokens. The token collection is
        /// created only when tokens exist. Each token gets an empty category identity and a
        /// last-modified user that carries only an id.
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
        /// Converts security roles, together with their tokens and member resources, and appends
        /// them to the target's existing SecurityRoles collection. IncludeSecurityRoles is set as
        /// soon as the package opts in, even if it has no roles info. Each role token is converted
        /// the same way as in ConvertSecurityTokens.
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
                            // The role identity carries only the id, and the role name is held on
                            // the role itself.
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
                                    // The cast keeps the underlying integer, so the legacy and
                                    // model enums must use the same numbering. A value with no
                                    // matching model member still casts without an error.
                                    ri.ResourceType = (DalsaTix.Core.Model.Enumerations.ResourceType)resource.Type;
                                    sr.Resources.Add(ri);
                                }
                            }

                            formInfo2.SecurityRoles.Add(sr);
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Converts the package's form list into name-only form identities with automatic
        /// population turned off. Forms that have a folder id are also recorded by name in
        /// FormWithFolderCollection. For example, three forms of which one has folder F1 give three
        /// entries in Forms and one in FormWithFolderCollection. Both collections are replaced
        /// whenever Forms is non-null, even if it is empty.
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
        /// Converts static data lists into Lookup objects, and only when the package opts in. Each
        /// list's choice items become ChoiceDataSourceEntity objects with the same display, value,
        /// id and input-prompt fields. Lists without items keep Items as null.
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
                        // The last-modified user is created empty, because no user value is copied
                        // from the static list.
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
        /// Converts entity definitions into the model type and appends them to the target's
        /// existing Entities collection. Identity id and RetrieveEntityData come from the source's
        /// Ref, while the name comes from the definition itself.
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
                    // The legacy entity is serialised to XML and rebuilt through
                    // CreateEntityFromXml. This moves it between the two unrelated entity types
                    // without mapping each field by hand.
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
        /// Converts business rules, and only when the package opts in and the array is non-empty;
        /// the target's BusinessRules collection must already exist. The status and type values are
        /// cast between enums by number. The current, work-in-progress and released rule data are
        /// each converted through ConvertBusinessRuleData, but only when present in the source.
        /// </summary>
        private void ConvertBusinessRules(PackageEntity packageEntity, DalsaTix.Core.Upgrade.Forms.LegacyFormInfo formInfo2)
        {
            if (packageEntity.IncludeBusinessRules)
            {
                formInfo2.IncludeBusinessRules = true;
                if (packageEntity.BusinessRules != null)
                {
                    // An empty array leaves IncludeBusinessRules set to true with nothing added to
                    // the target.
                    if (packageEntity.BusinessRules.Length != 0)
                    {
                        List<Singularity.Spp.BusinessRuleEntity> convertedData = new List<Singularity.Spp.BusinessRuleEntity>();
                        convertedData = packageEntity.BusinessRules.ToList();
                        for (int i = 0; i < convertedData.Count; i++)
                        {
                            DalsaTix.Core.Model.BusinessRules.BusinessRule businessRule = new DalsaTix.Core.Model.BusinessRules.BusinessRule();
                            businessRule.Description = convertedData[i].Description;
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

                            // Only the released rule data also gets an XML copy. The check reads
                            // the converted value, so the XML is produced only when the conversion
                            // produced an object.
                            if (businessRule.ReleaseRuleData != null)
                            {
                                businessRule.ReleasedRuleDataXml = XmlConverter.ConvertToXml(businessRule.ReleaseRuleData);
                            }
                            // The version is stored both on the identity above and on the rule
                            // itself.
                            businessRule.Version = convertedData[i].Version;
                            formInfo2.BusinessRules.Add(businessRule);
                        }
                    }
                }
            }
        }
    }
}
