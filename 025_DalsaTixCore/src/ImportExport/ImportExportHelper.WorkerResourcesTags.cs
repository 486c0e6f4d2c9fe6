/*
 * Helpers for moving artifacts in and out of packages. On export, GetResources collects worker and
 * group resources, following group members recursively. GetTagsForArtifacts and GetTagsForItem
 * collect the tags of each artifact, and GetOAuthServerCollectionFromWebServiceReferences gathers
 * the OAuth servers that web services point to. On import, SaveWorkerResources adds only resources
 * whose id is new, re-hashing passwords through EncryptPassword before each add. The other methods
 * bring forms and queries up to date by adding missing work queue columns or disabling Back
 * toolbar commands. No instance state is shared: each method creates its own readers and writers
 * and changes only the objects passed to it.
 */
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Upgrade;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using DalsaTix.Core.Resource;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Tags;
using Galtarix.TaldeRo.Install.Common;
using System.Xml.Serialization;

namespace DalsaTix.Core.ImportExport
{
    public partial class ImportExportHelper
    {
        /// <summary>
        /// Disables the back command of the capture controls on a thin client form
        /// </summary>
        /// <param name="form">Form</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]        
        public void UpdateToolBarCommandForThinClientForm(Form form)
        {
            // A null form is rejected here, before any control lookup runs.
            ArgumentValidator.ValidateForNotNull("form", form);

            // The controls of all five capture types are gathered first, and each collection is
            // then handled by a loop of its own that casts to the matching control class.
            FormControlCollection verificationCaptureControl = form.GetFormControlsBasedOnType(FormControlType.VERIFICATIONCAPTURECONTROL);
            FormControlCollection validationCaptureControl = form.GetFormControlsBasedOnType(FormControlType.VALIDATIONCAPTURECONTROL);
            FormControlCollection docReviewCaptureControl = form.GetFormControlsBasedOnType(FormControlType.DOCUMENTREVIEWCAPTURECONTROL);
            FormControlCollection createNewActivityScanCaptureControl = form.GetFormControlsBasedOnType(FormControlType.CREATENEWACTIVITYSCANCAPTURECONTROL);
            FormControlCollection createNewJobScanCaptureControl = form.GetFormControlsBasedOnType(FormControlType.CREATENEWJOBSCANCAPTURECONTROL);
            // The cast relies on every control returned for VERIFICATIONCAPTURECONTROL being a
            // VerificationCaptureControl. The loops below make the same assumption for their own
            // types. Only the main toolbar's BACK command is changed, and other commands keep
            // their Disabled state.
            foreach (FormControl control in verificationCaptureControl)
            {
                ((VerificationCaptureControl)control).ToolBarSettings.MainToolBarCommands.Find(
                                     x => x.Command == ToolBarCommandType.BACK).Disabled = true;
            }

            foreach (FormControl control in validationCaptureControl)
            {
                ((ValidationCaptureControl)control).ToolBarSettings.MainToolBarCommands.Find(
                                     x => x.Command == ToolBarCommandType.BACK).Disabled = true;
            }

            foreach (FormControl control in docReviewCaptureControl)
            {
                ((DocumentReviewCaptureControl)control).ToolBarSettings.MainToolBarCommands.Find(
                                     x => x.Command == ToolBarCommandType.BACK).Disabled = true;
            }

            foreach (FormControl control in createNewActivityScanCaptureControl)
            {
                ((CreateNewActivityScanCaptureControl)control).ToolBarSettings.MainToolBarCommands.Find(
                                     x => x.Command == ToolBarCommandType.BACK).Disabled = true;
            }
            
            foreach (FormControl control in createNewJobScanCaptureControl)
            {
                ((CreateNewJobScanCaptureControl)control).ToolBarSettings.MainToolBarCommands.Find(
                                     x => x.Command == ToolBarCommandType.BACK).Disabled = true;
            }
        }
         
        /// <summary>
        /// Get Resources data
        /// </summary>
        /// <param name="resourcesIdentities">resources Identities</param>
        /// <param name="resources">Resources data</param>
        /// <param name="groupResources">Group Resources data</param>
        /// <param name="exportGroupResourceMembers">exportGroupResourceMembers flag that determines whether group resource will get exported with its members</param>
        public void GetResources(ResourceIdentityCollection resourcesIdentities, WorkerResourceCollection resources, WorkerGroupResourceCollection groupResources, bool exportGroupResourceMembers)
        {
            // get details of resources and embed them
            if (resourcesIdentities != null && resourcesIdentities.Count > 0)
            {
                // One reader serves every identity in this call. A recursive call for group
                // members creates its own reader.
                ResourceReader resourceReader = new ResourceReader();
                foreach (ResourceIdentity identity in resourcesIdentities)
                {
                    // An identity is skipped when a resource with the same Id is already
                    // collected, which also stops repeat reads when several groups share a member.
                    // Identities of any other ResourceType fall through both branches and are
                    // ignored.
                    if (identity.ResourceType == ResourceType.WorkerResource && !resources.Any(r => r.Identity.Id == identity.Id))
                    {
                        WorkerResource resource = new WorkerResource(identity);
                        try
                        {
                            // This replaces the placeholder built from the identity. A
                            // UserException from the read is passed on, so the placeholder, which
                            // holds only the identity, is never exported.
                            resource = resourceReader.GetWorkerResource(identity, true);
                            // ExtraSettings is cleared on the resource that is added to the
                            // collection, so it does not travel with the collected data.
                            resource.ExtraSettings = null;
                        }
                        catch (UserException exception)
                        {
                            // Only a missing security identity is turned into a
                            // FailedToRetrieveInfo error naming the resource, with "Resource" as
                            // the kind.
                            if (exception.ErrorCode == ErrorCode.SecurityIdentityNotFound)
                            {
                                throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.FailedToRetrieveInfo), "Resource", identity.Name));
                            }
                            // A bare throw keeps the original exception and its stack trace for
                            // every other error code.
                            throw;
                        }
                        if (resources != null)
                        {
                            resources.AddUniqueDataItem(resource);
                        }
                    }
                    // get group resource data along with its associated data
                    else if (identity.ResourceType == ResourceType.WorkerGroupResource && !groupResources.Any(r => r.Identity.Id == identity.Id))
                    {
                        // The group branch mirrors the worker branch: it checks for an existing Id
                        // in groupResources, then reads the full group from the identity.
                        WorkerGroupResource groupResource = new WorkerGroupResource(identity);
                        try
                        {
                            groupResource = resourceReader.GetWorkerGroupResource(identity);
                            // The group is added before its members are walked. If a member list
                            // leads back to this group, the Id check in the group branch then
                            // finds it and the walk stops instead of repeating.
                            groupResources.AddUniqueDataItem(groupResource);

                            // get associated resource data for group resource
                            if (exportGroupResourceMembers)
                            {
                                // The members are passed through this same method with the same
                                // collections and flag. Member groups are therefore expanded too,
                                // and worker members join resources under the same duplicate rule.
                                GetResources(groupResource.AssociatedResources, resources, groupResources, exportGroupResourceMembers);
                            }
                        }
                        catch (UserException exception)
                        {
                            // A missing group identity becomes a user-facing error. Any other
                            // UserException is passed on.
                            if (exception.ErrorCode == ErrorCode.ResourceGroupIdentityNotFound)
                            {
                                throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.FailedToRetrieveInfo), "GroupResource", identity.Name));
                            }
                            throw;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Rebuilds a worker resource's stored password hash with this installation's AES key,
        /// keeping every other hash parameter taken from the existing value. In the shown code
        /// SaveWorkerResources calls it just before adding the resource.
        /// </summary>
        public void EncryptPassword(WorkerResource workerResource, string databaseVersion)
        {
            // The version string is parsed first, before the resource or password is checked.
            ProductVersionInfo databaseProductVersion = DBHelper.GetProductVersionInfo(databaseVersion);

            if (workerResource != null && !string.IsNullOrEmpty(workerResource.Password)
                /*If source database version compares equal to 7.6.0.0 and 
                    if Server Setting.PasswordHashingAlgorithm = PBKDF2
                */ 
                && databaseProductVersion.Compare(new ProductVersionInfo(7, 6, 0, 0)) == ProductVersionComparisonResult.Equal
                && GlobalSettings.ServerSettings.ServerEntity.PasswordHashingAlgorithm == PasswordHashingAlgorithm.PBKDF2
            )
            {
                // Extract relevant data from the hash.
                string saltAsHexStringFromExistingPassword = string.Empty;
                // These starting values are only placeholders. The out parameters of the
                // extraction call replace them all.
                int iterationsFromExistingPassword = 0;
                int actualRequiredLengthFromExistingPassword = 0;
                int maxRequiredLengthFromExistingPassword = 0;
                int? numericCornerCaseFromExistingPassword = null;
                int hashingAlgorithmFromExistingPassword = 0;
                // The existing hash is split into its salt, iteration count, required lengths,
                // numeric corner case and algorithm, with the resource Id given as an input. The
                // next call feeds the same values and Id back in, and the only new input is
                // ApplicationSettings.AesKey.
                EncryptionUpgrader.ExtractParametersFromHashedPasswordForUpgrade(
                    workerResource.Password,
                    workerResource.Identity.Id,
                    out saltAsHexStringFromExistingPassword,
                    out iterationsFromExistingPassword,
                    out actualRequiredLengthFromExistingPassword,
                    out maxRequiredLengthFromExistingPassword,
                    out numericCornerCaseFromExistingPassword,
                    out hashingAlgorithmFromExistingPassword);


                // Insert the relevant data into a hash.  Use the AesKey from the application settings.
                workerResource.Password = EncryptionUpgrader.InsertParametersIntoHashedPasswordForUpgrade(
                    saltAsHexStringFromExistingPassword,
                    workerResource.Identity.Id,
                    ApplicationSettings.AesKey,
                    iterationsFromExistingPassword,
                    actualRequiredLengthFromExistingPassword,
                    maxRequiredLengthFromExistingPassword,
                    numericCornerCaseFromExistingPassword,
                    hashingAlgorithmFromExistingPassword);
            }
        }

        /// <summary>
        /// SaveArtifactAsXml
        /// </summary>
        /// <param name="memoryStream">memoryStream</param>
        /// <param name="artifactXmlData">artifactXmlData</param>
        /// <param name="fileName">fileName</param>
        /// <param name="folderName">folderName</param>  
        public void SaveArtifactAsXml(Stream memoryStream, string artifactXmlData, string fileName, string folderName)
        {
            // A package entry is built from the XML text under the given folder, and that entry is
            // then copied into the same stream that was handed to CreatePackageStreamFromString.
            PackageHelper packageHelper = new PackageHelper();
            // The extension is always appended, so a fileName of "Forms" becomes "Forms.xml". A
            // name that already ends in ".xml" gets a second one.
            fileName = fileName + ".xml";
            packageHelper.CopyStream(packageHelper.CreatePackageStreamFromString(fileName, artifactXmlData, memoryStream, folderName), memoryStream);
        }

        /// <summary>
		/// Save WorkerResources
		/// </summary>
        /// <param name="workerResources">workerResources</param>
        /// <param name="resource">resource</param>
        /// <param name="databaseVersion">databaseVersion</param>
        public void SaveWorkerResources(WorkerResourceCollection workerResources, ResourceIdentity resource, string databaseVersion)
        {
            // The reader checks existence and email use, and the writer performs the adds. Both
            // are shared by every resource in the loop.
            ResourceReader resourceReader = new ResourceReader();
            ResourceWriter resourceWriter = new ResourceWriter();
            // A null or empty collection leaves nothing to do and returns at once.
            if (workerResources != null && workerResources.Count > 0)
            {
                foreach (WorkerResource workerResource in workerResources)
                {
                    // A resource without a SecurityKey gets a newly generated GUID. The key is
                    // written onto the passed-in object before the existence check, so it stays on
                    // the object even when the resource is later skipped.
                    if (string.IsNullOrEmpty(workerResource.SecurityKey))
                    {
                        workerResource.SecurityKey = BinaryConverter.GenerateGuid();
                    }

                    // The result decides the rest: a resource whose identity already exists is
                    // never added or updated by this method.
                    bool resourceIdExists = resourceReader.ValidateResourceId(workerResource.Identity);
                    bool canResourceWithSameEmailBeAddedOrUpdated = true;
                    // The email check runs for a resource whose id does not exist yet, the only
                    // kind added at the next step.
                    if (!string.IsNullOrWhiteSpace(workerResource.EmailAddress) & !resourceIdExists)
                    {
                        // The reader is given both the address and the resource Id, so the check
                        // can tell another resource's use of the address apart from this
                        // resource's own.
                        canResourceWithSameEmailBeAddedOrUpdated =
                                resourceReader.CanResourceBeAddedOrUpdatedWithSameEmail(workerResource.EmailAddress, workerResource.Identity.Id);
                    }
                    // Both conditions must hold. A new resource whose email is refused is skipped
                    // without an error, and so is any existing resource.
                    if (!resourceIdExists & canResourceWithSameEmailBeAddedOrUpdated)
                    {
                        SpaPackageImport packageImport = new SpaPackageImport();
                        // The resource's category is passed to a package import helper before the
                        // resource itself is written.
                        packageImport.UpdateCategory(workerResource.Category);
                        // The password must be re-hashed before AddWorkerResource stores it, or
                        // the stored hash would keep the source database's key.
                        EncryptPassword(workerResource, databaseVersion);

                        // The caller's resource identity is passed straight through, along with
                        // two true flags and a null final argument.
                        resourceWriter.AddWorkerResource(workerResource, resource, true, true, null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets TagForArtifacts
        /// </summary>
        /// <param name="taggedItemCollection">taggedItemCollection</param>
        /// <param name="processIdentities">processIdentities</param>
        /// <param name="brRules">brRules</param>
        /// <param name="folderTypes">folderTypes</param>
        /// <param name="documentGroups">documentGroups</param>
        /// <param name="classificationGroups">classificationGroups</param>
        /// <param name="dataModels">dataModels</param>
        public void GetTagsForArtifacts(TaggedItemCollection taggedItemCollection, ProcessIdentityCollection processIdentities, 
            ProcessIdentityCollection brRules, FolderTypeCollection folderTypes, DocumentGroupCollection documentGroups, ClassificationGroupCollection classificationGroups, DataModelCollection dataModels)
        {
            // Each of the six collections is optional: a null or empty one is skipped. The others
            // are walked in a fixed order: processes, business rules, folder types, data models,
            // document groups, then classification groups.
            if(processIdentities != null && processIdentities.Count > 0)
            {
                foreach (ProcessIdentity  identity in processIdentities)
                {
                    GetTagsForItem(identity.Id, TagItemType.ProcessDefinition, taggedItemCollection);
                }
            }
            // Business rules arrive as process identities, but they are looked up under
            // BusinessRuleDefinition rather than ProcessDefinition.
            if (brRules != null && brRules.Count > 0)
            {
                foreach (ProcessIdentity identity in brRules)
                {
                    GetTagsForItem(identity.Id, TagItemType.BusinessRuleDefinition, taggedItemCollection);
                }
            }
            // Folder types, data models and both group kinds take their Id from Identity.Id, while
            // the two process lists use the identity's Id directly.
            if (folderTypes != null && folderTypes.Count > 0)
            {
                foreach (var folderType in folderTypes)
                {
                    GetTagsForItem(folderType.Identity.Id, TagItemType.FolderType, taggedItemCollection);
                }
            }
            if (dataModels != null && dataModels.Count > 0)
            {
                foreach (var dataModel in dataModels)
                {
                    GetTagsForItem(dataModel.Identity.Id, TagItemType.DataModel, taggedItemCollection);
                }
            }
            if (documentGroups != null && documentGroups.Count > 0)
            {
                foreach (var documentGroup in documentGroups)
                {
                    GetTagsForItem(documentGroup.Identity.Id, TagItemType.DocumentGroups, taggedItemCollection);
                }
            }
            
            if (classificationGroups != null && classificationGroups.Count > 0)
            {
                foreach (var classificationGroup in classificationGroups)
                {
                    GetTagsForItem(classificationGroup.Identity.Id, TagItemType.ClassificationGroup, taggedItemCollection);
                }
            }
        }

        /// <summary>
        /// Gets tag for the artifact
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="tagItemType">tag item type</param>
        /// <param name="taggedItemCollection">tagged item collection</param>
        public void GetTagsForItem(string id, TagItemType tagItemType, TaggedItemCollection taggedItemCollection)
        {
            // Only the target collection is checked for null. The id is passed to the tag reader
            // as given.
            ArgumentValidator.ValidateForNotNull("taggedItemCollection", taggedItemCollection);

            TagReader tagReader = new TagReader();
            TaggedItem taggedItem = new TaggedItem();
            TagItemIdentity tagItemIdentity = new TagItemIdentity();
            tagItemIdentity.Id = id;
            tagItemIdentity.ItemType = tagItemType;
            // The identity pairs the artifact's Id with its item type, so the same Id under two
            // types is looked up and stored separately.
            TagIdentityCollection tagIdentityCollection = tagReader.GetTagsForItem(tagItemIdentity);
            // An artifact with zero tags adds nothing, so the collection holds only artifacts that
            // carry at least one tag.
            if (tagIdentityCollection.Count > 0) //Fetching the artifacts which are tagged only
            {
                taggedItem.ItemIdentity = tagItemIdentity;
                taggedItem.Tags = tagIdentityCollection;
                // AddUnique is used so that a repeated call for the same item is meant not to
                // store a second entry.
                taggedItemCollection.AddUnique(taggedItem);
            }
        }

        /// <summary>
        /// Gets OAuthServerCollection From WebServiceReferences
        /// </summary>
        /// <param name="webServiceCollection">webServiceCollection</param>
        /// <returns>OAuthServerCollection</returns>
        public OAuthServerCollection GetOAuthServerCollectionFromWebServiceReferences(WebServiceCollection webServiceCollection)
        {
            // nameof keeps the reported parameter name in step with the parameter.
            ArgumentValidator.ValidateForNotNull(nameof(webServiceCollection), webServiceCollection);

            OAuthServerCollection oAuthServerCollection = new OAuthServerCollection();

            foreach (WebService webService in webServiceCollection)
            {
                // Each web service's settings entity is replaced with one freshly parsed from its
                // WebServiceSettings XML. This overwrites the caller's objects, and it happens
                // even for services without an OAuth server.
                webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
                XmlData xmlData = new XmlData(webService.WebServiceSettings);
                webService.WebServiceSettingsEntity.ConvertFromXml(xmlData, null);

                // Services whose parsed settings name no OAuth server add nothing.
                if (webService.WebServiceSettingsEntity.OAuthServerIdentity != null)
                {
                    Model.OAuthServer.OAuthServer oAuthServer = new Model.OAuthServer.OAuthServer();
                    OAuthServerReader oAuthServerReader = new OAuthServerReader();

                    // The result collection itself is the lookup, so each server Id is read from
                    // the database only once, however many services refer to it.
                    if (oAuthServerCollection.Find(x => x.Identity.Id == webService.WebServiceSettingsEntity.OAuthServerIdentity.Id) == null)
                    {
                        //get it from the database;
                        oAuthServer = oAuthServerReader.GetOAuthServer(webService.WebServiceSettingsEntity.OAuthServerIdentity);
                        // Servers are added in the order services first refer to them. The object
                        // created just above is always replaced by the one that was read.
                        oAuthServerCollection.Add(oAuthServer);
                    }
                }
            }

            // The result can be empty, but it is never null.
            return oAuthServerCollection;
        }

        /// <summary>
        /// Update system queries depending on package version
        /// </summary>
        /// <param name="query">Query</param>
        public void UpdateSystemQuery(Query query)
        {
            // A null query is rejected before its type or data is read.
            ArgumentValidator.ValidateForNotNull("query", query);

            // Only work queue queries that filter on completed work are changed. All other queries
            // are returned untouched.
            if (query.QueryType == QueryType.WorkQueue && query.Data.WorkQueueFilter.CompletedWork)
            {
                // The answer is taken once and used for both the AutomatedViaRule and TimeSaved
                // columns, so those two are added or left out together.
                bool addDigitalAssistantColumns = shouldAddDigitalAssistantColumns(query);
                // check the system query and add columns if it is not available.
                if (addDigitalAssistantColumns)
                {
                    // Each column is added only when no column of that name exists, so running the
                    // update again adds nothing. New columns go at the end, in the order
                    // AutomatedViaRule, TargetDuration, TimeSaved.
                    if (query.Data.ColumnsSettings.FindIndex(column => column.Name == "AutomatedViaRule") == -1)
                    {
                        query.Data.ColumnsSettings.Add(new QueryColumn() { Name = "AutomatedViaRule", Width = 180 });
                    }
                }

                // Add 'Target Duration'
                if (query.Data.ColumnsSettings.FindIndex(column => column.Name == "TargetDuration") == -1)
                {
                    // TargetDuration is added whether or not the digital assistant columns are.
                    query.Data.ColumnsSettings.Add(new QueryColumn() { Name = "TargetDuration", Width = 280 });
                }

                // Add 'Time Saved'
                if (addDigitalAssistantColumns)
                {
                    if (query.Data.ColumnsSettings.FindIndex(column => column.Name == "TimeSaved") == -1)
                    {
                        query.Data.ColumnsSettings.Add(new QueryColumn() { Name = "TimeSaved", Width = 280 });
                    }
                }
            }
        }

        /// <summary>
        /// Fills an empty or missing FunctionalAccess list from the query's ResourcePermissions.
        /// Every resource allowed to view, or to view and modify, gets a plain View entry. A list
        /// that already has entries is left as it is.
        /// </summary>
        private void UpdateQueryWithfunctionalAccess(Query query)
        {
            ArgumentValidator.ValidateForNotNull("query", query);

            if (query.FunctionalAccess == null || query.FunctionalAccess.Count == 0)
            {
                query.FunctionalAccess = new ResourcePermissionCollection();

                // The new entries share the ResourceIdentity object of the permission they come
                // from.
                foreach (ResourcePermission resourcePermission in query.ResourcePermissions)
                {
                    // Example: permissions of A as View, B as ViewAndModify and C of any other
                    // type give functional access of A as View and B as View, with C left out.
                    if (resourcePermission.PermissionType == PermissionType.View || resourcePermission.PermissionType == PermissionType.ViewAndModify)
                    {
                        ResourcePermission access = new ResourcePermission();
                        access.ResourceIdentity = resourcePermission.ResourceIdentity;
                        access.PermissionType = PermissionType.View;

                        query.FunctionalAccess.Add(access);
                    }
                }
            }
        }

        /// <summary>
        /// Update workload queue control, if the version of the source package is less than 7.11, 
        /// to include the missing query columns for automated workload completed work (Column name - {Automated via rule, Target Duration,Time saved for digital assistant columns}).
        /// </summary>
        /// <param name="form">Form</param>
        public void UpdateWorkloadControlsTo711(Form form)
        {
            // A null form is rejected. A form without workload controls is left unchanged.
            ArgumentValidator.ValidateForNotNull("form", form);

            var formWorkloadControls = form.GetFormControlsBasedOnType(FormControlType.WORKLOADCONTROL);
            if (formWorkloadControls != null && formWorkloadControls.Count > 0)
            {
                foreach (FormControl control in formWorkloadControls)
                {
                    // The cast relies on each WORKLOADCONTROL entry being a WorkloadControl.
                    WorkloadControl workloadControl = (WorkloadControl)control;

                    // A missing column list is created, so the three checks below always have a
                    // list to search.
                    if (workloadControl.QueryColumns == null)
                    {
                        workloadControl.QueryColumns = new WorkQueueColumnIdentityCollection();
                    }
                    // Columns are matched by Name only. An existing column with that name keeps
                    // all of its settings, which makes repeated runs add nothing.
                    if (workloadControl.QueryColumns.FirstOrDefault(column => column.Name == "AutomatedViaRule") == null)
                    {
                        WorkQueueColumnIdentity workQueueColumnIdentity = new WorkQueueColumnIdentity();
                        workQueueColumnIdentity.Name = "AutomatedViaRule";
                        workQueueColumnIdentity.DisplayName = "Automated via rule";
                        // New columns start with UseColumn false and IsDefaultColumn true. Their
                        // pixel widths of 180, 280 and 280 match the widths that UpdateSystemQuery
                        // gives the same three columns.
                        workQueueColumnIdentity.UseColumn = false;
                        workQueueColumnIdentity.IsDefaultColumn = true;
                        workQueueColumnIdentity.DateFormat = DateFormat.DateTimePattern;
                        workQueueColumnIdentity.Width = 180;
                        workQueueColumnIdentity.PercentageWidth = 10;
                        workloadControl.QueryColumns.Add(workQueueColumnIdentity);
                    }

                    if (workloadControl.QueryColumns.FirstOrDefault(column => column.Name == "TargetDuration") == null)
                    {
                        WorkQueueColumnIdentity workQueueColumnIdentity = new WorkQueueColumnIdentity();
                        workQueueColumnIdentity.Name = "TargetDuration";
                        workQueueColumnIdentity.DisplayName = "Target Duration";
                        workQueueColumnIdentity.UseColumn = false;
                        workQueueColumnIdentity.IsDefaultColumn = true;
                        workQueueColumnIdentity.DateFormat = DateFormat.DateTimePattern;
                        workQueueColumnIdentity.Width = 280;
                        workQueueColumnIdentity.PercentageWidth = 12;
                        workloadControl.QueryColumns.Add(workQueueColumnIdentity);
                    }

                    // The percentage widths are 10 for AutomatedViaRule and 12 each for
                    // TargetDuration and TimeSaved, so a control missing all three gets 34 in
                    // total added.
                    if (workloadControl.QueryColumns.FirstOrDefault(column => column.Name == "TimeSaved") == null)
                    {
                        WorkQueueColumnIdentity workQueueColumnIdentity = new WorkQueueColumnIdentity();
                        workQueueColumnIdentity.Name = "TimeSaved";
                        workQueueColumnIdentity.DisplayName = "Time Saved";
                        workQueueColumnIdentity.UseColumn = false;
                        workQueueColumnIdentity.IsDefaultColumn = true;
                        workQueueColumnIdentity.DateFormat = DateFormat.DateTimePattern;
                        workQueueColumnIdentity.Width = 280;
                        workQueueColumnIdentity.PercentageWidth = 12;
                        workloadControl.QueryColumns.Add(workQueueColumnIdentity);
                    }
                }
            }
        }
    }
}
