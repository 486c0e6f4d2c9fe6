/*
 * Implements the integration proxy for CMIS repositories, reached through WCF SOAP clients for the
 * repository, object and navigation services. Each operation that talks to the server builds a
 * fresh client through one of the three private factories. The factory reads credentials, binding
 * and endpoint address from the site through CmisHelper, and the operation closes or aborts the
 * client in a finally block. Site validation and event-category listing both depend on
 * GetRepositories, which turns any failure or empty answer into null. Folder browsing turns the
 * tree returned by getFolderTree, recursively, into IntegrationRepositoryFolder objects. Event
 * registration and the CRM and SharePoint members do nothing, return null or throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.Cmis.NavigationService;
using DalsaTix.Core.Integration.Cmis.ObjectService;
using DalsaTix.Core.Integration.Cmis.RepositoryService;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Model.Interfaces;

namespace DalsaTix.Core.Integration.Cmis
{
    /// <summary>
    /// The class has no fields, so each call works only from its arguments, and one instance can
    /// serve any number of sites.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "OK")]
    public class CmisIntegrationProxy : IIntegrationProxy
    {
        #region Methods

        #region Creator Region

        #region Constructor

        /// <summary>
        /// Constructor of the class CmisIntegrationProxy.
        /// </summary>
        public CmisIntegrationProxy()
        {
        }

        #endregion Constructor

        #endregion Creator Region

        #region Public Region

        /// <summary>
        /// Registering event handlers is not needed for CMIS sites.
        /// </summary>
        /// <param name="mappedIntegrationEvent">The mapped integration event.</param>
        /// <param name="serviceLocation">service end point of web service.</param>
        /// <param name="addIn">The addIn.</param>
        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
        }

        /// <summary>
        /// Removing event handlers is not needed for CMIS sites.
        /// </summary>
        /// <param name="mappedIntegrationEvent"><see cref="MappedIntegrationEvent"/>.</param>
        /// <param name="serviceLocation"> Service locations.</param>
        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
        }

        /// <summary>
        /// Not supported for CMIS sites.
        /// </summary>
        /// <param name="site">The site to be validated</param>
        /// <returns>If the site is valid.</returns>
        public bool IsValidSite(IntegrationSite site)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// To check is the URL is a valid one.
        /// </summary>
        /// <param name="integrationSite"><see cref="IntegrationSite"/></param>
        /// <returns><see cref="IntegrationSiteValidationResults"></see> structure containing the result</returns>
        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            // Stays null for a null site, so callers must handle a null result as well as an
            // invalid one.
            IntegrationSiteValidationResults result = null;
            if (integrationSite != null)
            {
                result = new IntegrationSiteValidationResults();
                StringBuilder sbErrors = new StringBuilder();

                // Each failed check clears IsValidSite and appends its message; the summary header
                // is written only before the first message, so a site with an empty name and no
                // reachable repositories yields three lines: header, name error, invalid-site
                // error.
                if (integrationSite.Name.Length == 0)
                {
                    result.IsValidSite = false;
                    if (sbErrors.Length == 0)
                    {
                        sbErrors = sbErrors.AppendLine(Strings.GetString(StringName.ErrorSummeryHeader));
                    }
                    sbErrors = sbErrors.AppendLine(Strings.GetString(StringName.SiteNameEmptyError));
                }

                // An empty URL counts as an error only when the site is not online; null is
                // normalised to empty so the Length test cannot throw.
                string webServiceUrl = integrationSite?.WebServiceUrl;
                webServiceUrl = string.IsNullOrEmpty(webServiceUrl) ? string.Empty : webServiceUrl;

                if (webServiceUrl.Length == 0 && !integrationSite.Online)
                {
                    result.IsValidSite = false;
                    if (sbErrors.Length == 0)
                    {
                        sbErrors = sbErrors.AppendLine(Strings.GetString(StringName.ErrorSummeryHeader));
                    }
                    sbErrors = sbErrors.AppendLine(Strings.GetString(StringName.SiteUrlEmptyError));
                }

                // This check always runs, even when earlier ones failed, and makes a live
                // getRepositories call; an exception and an empty repository list both count as
                // invalid, because GetRepositories returns null for both.
                if (GetRepositories(integrationSite) == null)
                {
                    result.IsValidSite = false;
                    if (sbErrors.Length == 0)
                    {
                        sbErrors = sbErrors.AppendLine(Strings.GetString(StringName.ErrorSummeryHeader));
                    }
                    sbErrors = sbErrors.AppendLine(Strings.GetString(StringName.InvalidSiteError));
                }
                // Empty when every check passed, since the header is only added together with a
                // message.
                result.ErrorSummery = sbErrors.ToString();
            }
            return result;
        }

        /// <summary>
        /// Used to fetch integration event meta data.
        /// </summary>
        /// <param name="integrationSite">Site to get data from.</param>
        /// <param name="integrationEvent">Event to get data for.</param>
        /// <returns>Collection of integration data.</returns>
        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            // These checks run before the try block, so their exceptions reach the caller
            // unwrapped.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);
            IntegrationDataCollection integrationData = null;
            RepositoryServicePortClient repositoryService = null;
            try
            {
                // The summary is copied into an IntegrationSite carrying only settings, identity
                // and URL, because CmisHelper and the client factories take IntegrationSite.
                IntegrationSite tempSite = null;
                if (integrationSite != null)
                {
                    tempSite = new IntegrationSite();
                    tempSite.IntegrationSiteSettings = integrationSite.IntegrationSiteSettings;
                    tempSite.Identity = integrationSite.Identity;
                    tempSite.WebServiceUrl = integrationSite.WebServiceUrl;
                }

                // Without a RepositoryService setting no call is made and the method returns null.
                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(tempSite, "RepositoryService")))
                {
                    repositoryService = GetRepositoryService(tempSite);

                    // The event's source id is used as the CMIS repository id; a null id also
                    // leaves the result null.
                    if (integrationEvent.EventSourceId != null)
                    {
                        IntegrationDataCollection properties = new IntegrationDataCollection();
                        cmisRepositoryInfoType info = repositoryService.getRepositoryInfo(integrationEvent.EventSourceId, null);
                        // Per CMIS, a null type id lists the base types, and
                        // includePropertyDefinitions true makes each type carry its property
                        // definitions in Items.
                        foreach (cmisTypeDefinitionType type in repositoryService.getTypeChildren(info.repositoryId, null, true, null, null, null).types)
                        {
                            // Only document types contribute; properties is one collection shared
                            // across matches, so the definitions of several document types would
                            // accumulate in it, and if no document type appears the result stays
                            // null.
                            if (type.baseId == RepositoryService.enumBaseObjectTypeIds.cmisdocument)
                            {
                                foreach (cmisPropertyDefinitionType definition in type.Items)
                                {
                                    // Type is the enum name of the property type via
                                    // Convert.ToString; ReadOnly uses Convert.ToBoolean on the
                                    // updatability enum, which is true for any non-zero underlying
                                    // value, so only the enum's zero member marks a property
                                    // read-only.
                                    IntegrationData integrationDataItem = new IntegrationData
                                    {
                                        Name = definition.displayName,
                                        RuntimeName = definition.id,
                                        Required = definition.required,
                                        Type = Convert.ToString(definition.propertyType, System.Globalization.CultureInfo.InvariantCulture),
                                        Description = definition.description,
                                        ReadOnly = !Convert.ToBoolean(definition.updatability, System.Globalization.CultureInfo.InvariantCulture),
                                        Hidden = false,
                                        Queryable = definition.queryable
                                    };
                                    // cmis:objectTypeId is left out of the returned list.
                                    if (definition.id != "cmis:objectTypeId")
                                    {
                                        properties.Add(integrationDataItem);
                                    }
                                }
                                integrationData = properties;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any failure inside the try, including WCF faults and communication errors, is
                // rethrown as a user exception with the metadata-list error code and the original
                // message.
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationEventMetadataListError, e, e.Message);
            }
            finally
            {
                // Runs on success and failure; repositoryService is still null here when the site
                // has no RepositoryService setting.
                WcfExceptionHandler.CloseOrAbortServiceChannel(repositoryService);
            }

            return integrationData;
        }

        /// <summary>
        /// This will fetch the folders of the given repository, starting at its root folder when no folder id is given.
        /// </summary>
        /// <param name="integrationSite">Repository site url</param>
        /// <param name="repositoryFolder">folder</param>
        /// <param name="getChildren">Should get children</param>
        /// <returns>Collection of folders</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            IntegrationRepositoryFolderCollection folders = new IntegrationRepositoryFolderCollection();
            // A folder without a repository id yields an empty collection and no server call.
            if (repositoryFolder == null || repositoryFolder.Identity == null || string.IsNullOrEmpty(repositoryFolder.Identity.RepositoryId))
            {
                return folders;
            }

            RepositoryServicePortClient repositoryService = null;
            NavigationServicePortClient navigationService = null;
            try
            {
                // An empty folder id means the root: its id is fetched with getRepositoryInfo and
                // written back into the caller's folder identity, so the caller's object changes.
                if (string.IsNullOrEmpty(repositoryFolder.Identity.Id))
                {
                    repositoryService = GetRepositoryService(integrationSite);
                    RepositoryService.cmisExtensionType info = new RepositoryService.cmisExtensionType();
                    cmisRepositoryInfoType repositoryInfo = repositoryService.getRepositoryInfo(repositoryFolder.Identity.RepositoryId, info);
                    repositoryFolder.Identity.Id = repositoryInfo.rootFolderId;
                }

                navigationService = GetNavigationService(integrationSite);
                NavigationService.cmisExtensionType extension = new NavigationService.cmisExtensionType();
                cmisObjectInFolderContainerType[] cmisObjectInFolderContainerTypes = null;

                // Per CMIS, depth -1 returns the whole subtree and 1 only direct children; with
                // getChildren false one level is listed and GetFoldersFromObjects leaves
                // ChildFolders null.
                string depth = "-1";
                if (!getChildren)
                {
                    depth = "1";
                }

                // Filter * asks for all properties; allowable actions are included because
                // CanCreateFolder and CanAddDocument read them; relationships are excluded and the
                // rendition filter is empty; path segments are included because each folder's Name
                // comes from pathSegment.
                cmisObjectInFolderContainerTypes = navigationService.getFolderTree(repositoryFolder.Identity.RepositoryId, repositoryFolder.Identity.Id, depth, "*", true, NavigationService.enumIncludeRelationships.none, string.Empty, true, extension);
                if (cmisObjectInFolderContainerTypes != null)
                {
                    folders = GetFoldersFromObjects(cmisObjectInFolderContainerTypes, repositoryFolder.Identity.RepositoryId, getChildren);
                }
            }
            catch (System.Exception)
            {
                // Any failure, such as an unreachable server or an unknown repository, is
                // swallowed and gives the empty collection, while the metadata and category
                // methods throw instead.
                return folders;
            }
            finally
            {
                // Both clients are closed here; repositoryService is null when the folder id was
                // already given.
                WcfExceptionHandler.CloseOrAbortServiceChannel(repositoryService);
                WcfExceptionHandler.CloseOrAbortServiceChannel(navigationService);
            }
            return folders;
        }

        /// <summary>
        /// Gets the CMIS event categories.
        /// </summary>
        /// <returns>Event Categories.</returns>
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            IntegrationEventCategoryCollection integrationEventCategories = null;
            ObjectServicePortClient objectService = null;

            try
            {
                // A null category asks for the top level: one parent category whose name and id
                // come from resource strings, with no server call.
                if (eventCategory == null)
                {
                    integrationEventCategories = new IntegrationEventCategoryCollection();

                    IntegrationEventCategory category = new IntegrationEventCategory
                    {
                        Name = Strings.GetString(StringName.CmisRepositoryEventName),
                        Id = Strings.GetString(StringName.CmisRepositoryEventId),
                        Type = 0,
                        IsParentCategory = true
                    };
                    integrationEventCategories.Add(category);
                }
                else if (integrationSite != null)
                {
                    // Otherwise the site's repositories become child categories, but only those
                    // whose root folder allows creating documents.
                    IntegrationSite tempSite = new IntegrationSite();
                    tempSite.IntegrationSiteSettings = integrationSite.IntegrationSiteSettings;
                    tempSite.Identity = integrationSite.Identity;
                    tempSite.WebServiceUrl = integrationSite.WebServiceUrl;
                    // Without a RepositoryService setting the method returns null, as it also does
                    // for a non-null category with a null site.
                    if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(tempSite, "RepositoryService")))
                    {
                        cmisRepositoryEntryType[] repositories = null;
                        // GetRepositories swallows its own failures and returns null, which leaves
                        // the list empty and gives an empty collection rather than an exception.
                        repositories = GetRepositories(tempSite);
                        objectService = GetObjectService(tempSite);
                        List<cmisRepositoryEntryType> repositoryEntries = new List<cmisRepositoryEntryType>();
                        if (repositories != null)
                        {
                            foreach (cmisRepositoryEntryType repository in repositories)
                            {
                                ObjectService.cmisObjectType fileObject = new ObjectService.cmisObjectType();
                                // Each repository costs one getObjectByPath call on the shared
                                // object client; a repository whose check throws is only left out.
                                if (CanAddDocumentToRepository(objectService, repository.repositoryId, fileObject))
                                {
                                    repositoryEntries.Add(repository);
                                }
                            }
                        }
                        integrationEventCategories = GetCategories(repositoryEntries.ToArray());

                        return integrationEventCategories;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures while creating clients or building categories are rethrown as user
                // exceptions with the category-list error code.
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationEventCategoryListError, ex, ex.Message);
            }
            finally
            {
                // Runs on every path, including the early return above; objectService is null when
                // no client was created.
                WcfExceptionHandler.CloseOrAbortServiceChannel(objectService);
            }

            return integrationEventCategories;
        }

        /// <summary>
        /// CMIS sites provide no events.
        /// </summary>
        /// <param name="category">The event category.</param>
        /// <returns>Always null.</returns>
        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            return null;
        }

        /// <summary>
        /// Not supported for CMIS sites.
        /// </summary>
        /// <param name="integrationSite">The integrationSite.</param>
        /// <returns>template collection<see cref="IntegrationTemplateDataCollection"/>.</returns>
        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported for CMIS sites.
        /// </summary>
        /// <param name="integrationSite">The Site to query.</param>
        /// <returns>Returns the business units.</returns>
        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported for CMIS sites.
        /// </summary>
        /// <param name="integrationSite">Integration Site</param>
        /// <param name="businessUnit">CRM business unit</param>
        /// <returns>CRMEntities</returns>
        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported for CMIS sites.
        /// </summary>
        /// <param name="integrationSite">Integration Site</param>
        /// <param name="businessUnit">CRM business unit</param>
        /// <param name="entityName1">Class name.</param>
        /// <returns>The list of attributes belonging to the given class.</returns>
        public CrmAttributeCollection GetCrmEntityAttributes(
            IntegrationSite integrationSite,
            CrmBusinessUnit businessUnit,
            string entityName1)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// CMIS sites have no organisations.
        /// </summary>
        /// <param name="integrationSite">the integration site.</param>
        /// <returns>Always null.</returns>
        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            return null;
        }

        /// <summary>
        /// Not supported for CMIS sites.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        /// <returns>The result of the action.</returns>
        public string ExecuteCrmAction(CrmAction action)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported for CMIS sites.
        /// </summary>
        /// <param name="crmAction">The crm action we want to retrieve</param>
        /// <returns>Crm Record</returns>
        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            throw new NotImplementedException();
        }

        #endregion Public Region

        #region Private Region

        /// <summary>
        /// Returns null for a null site; otherwise the client is built from the site's binding and
        /// repository service URL.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private RepositoryServicePortClient GetRepositoryService(IntegrationSite integrationSite)
        {
            RepositoryServicePortClient repositoryClient = null;

            if (integrationSite != null)
            {
                string username = string.Empty;
                string password = string.Empty;
                // Username and password come back through the ref arguments and are applied to the
                // client once it exists.
                CmisHelper.GetUserCredentials(integrationSite, ref username, ref password);
                // A new WCF client is made on each call, and callers close it. The same binding, credentials
                // and behaviour setup is repeated in the object and navigation factories below.
                repositoryClient = new RepositoryServicePortClient(CmisHelper.GetServiceBinding(integrationSite), new System.ServiceModel.EndpointAddress(CmisHelper.GetRepositoryServiceUrl(integrationSite)));
                // Credentials and endpoint behaviour are set before the first call, since WCF
                // fixes them when the channel opens.
                CmisHelper.SetServiceCredentials(username, password, repositoryClient.ClientCredentials, integrationSite);
                CmisHelper.AddEndpointBehavior(integrationSite, repositoryClient);
            }
            return repositoryClient;
        }

        /// <summary>
        /// Same construction as GetRepositoryService, pointed at the object service URL.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private ObjectServicePortClient GetObjectService(IntegrationSite integrationSite)
        {
            ObjectServicePortClient objectClient = null;
            if (integrationSite != null)
            {
                string username = string.Empty;
                string password = string.Empty;
                CmisHelper.GetUserCredentials(integrationSite, ref username, ref password);
                objectClient = new ObjectServicePortClient(CmisHelper.GetServiceBinding(integrationSite), new System.ServiceModel.EndpointAddress(CmisHelper.GetObjectServiceUrl(integrationSite)));
                CmisHelper.SetServiceCredentials(username, password, objectClient.ClientCredentials, integrationSite);
                CmisHelper.AddEndpointBehavior(integrationSite, objectClient);
            }
            return objectClient;
        }

        /// <summary>
        /// Same construction as GetRepositoryService, pointed at the navigation service URL.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private NavigationServicePortClient GetNavigationService(IntegrationSite integrationSite)
        {
            NavigationServicePortClient navigationClient = null;

            if (integrationSite != null)
            {
                string username = string.Empty;
                string password = string.Empty;
                CmisHelper.GetUserCredentials(integrationSite, ref username, ref password);
                navigationClient = new NavigationServicePortClient(CmisHelper.GetServiceBinding(integrationSite), new System.ServiceModel.EndpointAddress(CmisHelper.GetNavigationServiceUrl(integrationSite)));
                CmisHelper.SetServiceCredentials(username, password, navigationClient.ClientCredentials, integrationSite);
                CmisHelper.AddEndpointBehavior(integrationSite, navigationClient);
            }
            return navigationClient;
        }

        /// <summary>
        /// Maps each repository to a non-parent category holding its id and name; an empty array
        /// gives an empty collection.
        /// </summary>
        private IntegrationEventCategoryCollection GetCategories(cmisRepositoryEntryType[] repositories)
        {
            IntegrationEventCategoryCollection categories = new IntegrationEventCategoryCollection();
            foreach (cmisRepositoryEntryType repository in repositories)
            {
                IntegrationEventCategory category = new IntegrationEventCategory
                {
                    Id = Convert.ToString(repository.repositoryId, System.Globalization.CultureInfo.InvariantCulture),
                    Name = repository.repositoryName,
                    IsParentCategory = false
                };
                categories.Add(category);
            }
            return categories;
        }

        /// <summary>
        /// Returns null when the call throws, after the exception is passed to
        /// ProcessExceptionAsFault, and also when the server lists no repositories.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ok")]
        private cmisRepositoryEntryType[] GetRepositories(IntegrationSite integrationsite)
        {
            cmisRepositoryEntryType[] repositories = null;
            RepositoryServicePortClient repositoryService = null;

            try
            {
                repositoryService = GetRepositoryService(integrationsite);
                RepositoryService.cmisExtensionType extension = new RepositoryService.cmisExtensionType();
                repositories = repositoryService.getRepositories(extension);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
                return null;
            }
            finally
            {
                // Runs even after the catch block returns, so the client is closed on every path.
                WcfExceptionHandler.CloseOrAbortServiceChannel(repositoryService);
            }

            if (repositories == null || repositories.Length == 0)
            {
                return null;
            }

            return repositories;
        }

        /// <summary>
        /// Recursive: each container becomes one folder, and with getChilds its children become
        /// ChildFolders by the same method. Id, Path and ParentFolderId are looked up by CMIS
        /// property id, so a container with pathSegment Invoices and cmis:path /Finance/Invoices
        /// becomes a folder named Invoices with that path.
        /// </summary>
        private IntegrationRepositoryFolderCollection GetFoldersFromObjects(cmisObjectInFolderContainerType[] objects, string repositoryId, bool getChilds)
        {
            IntegrationRepositoryFolderCollection folders = new IntegrationRepositoryFolderCollection();

            foreach (cmisObjectInFolderContainerType folderContainer in objects)
            {
                IntegrationRepositoryFolder folder = new IntegrationRepositoryFolder
                {
                    Identity = { Id = GetPropertyValue(folderContainer.objectInFolder.@object.properties, "cmis:objectId"), Name = folderContainer.objectInFolder.pathSegment, RepositoryId = repositoryId },
                    Path = GetPropertyValue(folderContainer.objectInFolder.@object.properties, "cmis:path"),
                    ParentFolderId = GetPropertyValue(folderContainer.objectInFolder.@object.properties, "cmis:parentId"),
                    CanCreateFolder = folderContainer.objectInFolder.@object.allowableActions.canCreateFolder,
                    CanAddDocument = folderContainer.objectInFolder.@object.allowableActions.canCreateDocument,
                    ChildFolders = null
                };
                if (getChilds)
                {
                    // A leaf folder gets null, not an empty collection.
                    if (folderContainer.children == null)
                    {
                        folder.ChildFolders = null;
                    }
                    else
                    {
                        folder.ChildFolders = this.GetFoldersFromObjects(folderContainer.children, repositoryId, getChilds);
                    }
                }
                folders.Add(folder);
            }
            return folders;
        }

        /// <summary>
        /// Returns the first entry of the value array of the first property whose definition id
        /// matches, ignoring case. Id, string, integer and date-time properties are handled; a
        /// match of any other type ends the search with null, and a missing property also gives
        /// null.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Ok")]
        private string GetPropertyValue(NavigationService.cmisPropertiesType properties, string id)
        {
            string propertyValue = null;
            foreach (NavigationService.cmisProperty property in properties.Items)
            {
                if (property.propertyDefinitionId.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    if (property is NavigationService.cmisPropertyId)
                    {
                        propertyValue = ((NavigationService.cmisPropertyId)property).value[0];
                        break;
                    }
                    if (property is NavigationService.cmisPropertyString)
                    {
                        propertyValue = ((NavigationService.cmisPropertyString)property).value[0];
                        break;
                    }
                    if (property is NavigationService.cmisPropertyInteger)
                    {
                        // Assigned without conversion, so the proxy holds integer values as
                        // strings.
                        propertyValue = ((NavigationService.cmisPropertyInteger)property).value[0];
                        break;
                    }
                    if (property is NavigationService.cmisPropertyDateTime)
                    {
                        // Invariant culture keeps the date text the same whatever the server's
                        // culture settings.
                        propertyValue = ((NavigationService.cmisPropertyDateTime)property).value[0].ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    }
                    break;
                }
            }
            return propertyValue;
        }

        /// <summary>
        /// Reads the repository's root folder by path / with all properties and allowable actions,
        /// and reports whether it allows creating documents; any exception is passed to
        /// ProcessExceptionAsFault and gives false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ok")]
        private bool CanAddDocumentToRepository(ObjectServicePortClient objectService, string repositoryId, ObjectService.cmisObjectType cmsObject)
        {
            try
            {
                ObjectService.cmisExtensionType extension = new ObjectService.cmisExtensionType();
                cmsObject = objectService.getObjectByPath(repositoryId, "/", "*", true, ObjectService.enumIncludeRelationships.none, null, false, false, extension);
                if (cmsObject.allowableActions.canCreateDocument)
                {
                    cmsObject.allowableActions.canUpdateProperties = true;
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
                return false;
            }
            return false;
        }

        #endregion Private Region
        #endregion Methods
    }
}
