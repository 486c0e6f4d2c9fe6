/*
 * Turns directory data (organizational units, groups and users read through
 * ActiveDirectoryWrapper) into categories, worker groups and worker resources through the core
 * category and resource services, and deletes or deactivates resources listed for removal.
 * Synchronize runs a full pass from a synchronization input, while ProcessErrors replays the items
 * held in an earlier error XML. Both follow the same order: categories first, which yields the ids
 * of invalid parent categories; then correction of resource parent categories; then groups, users
 * and deletions; then one server-side UpdateInvalidParentCategories call. Failures on single items
 * are caught and gathered into a container collection that is finally serialized to XML, and only
 * failures outside those per-item loops mark the result as a critical error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;

namespace DalsaTix.Core.ActiveDirectory
{
    /// <summary>
    /// Holds no fields, so every call builds its own readers, directory wrapper and service channel
    /// factories, and nothing is carried between calls.
    /// </summary>
    public class LdapWrapper
    {
        /// <summary>
        /// Reprocesses the groups, users and deletions described in errorData.ErrorXml against a
        /// directory connection built from errorData, and returns the remaining errors as XML
        /// together with success and critical flags.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Method should catch all exceptions")]
        public Model.ActiveDirectory.LdapErrorProcessingResult ProcessErrors(Model.Resources.ResourceIdentity modifiedByResource,
           Model.ActiveDirectory.LdapErrorData errorData)
        {
            #region Input Validation
            // ServerName, UserName and Password are required because they build the connection
            // below; Port, DisplayNameField and UseSecuredConnection are passed on unchecked.
            ArgumentValidator.ValidateForNotNull("errorData", errorData);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("errorData.ServerName", errorData.ServerName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("errorData.UserName", errorData.UserName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("errorData.Password", errorData.Password);
            ArgumentValidator.ValidateForNotNull("modifiedByResource", modifiedByResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("modifiedByResource", modifiedByResource.Id);
            #endregion
            // The result starts with default flags; Successful is only set at the end of the try
            // block or by HandleCriticalErrors.
            Model.ActiveDirectory.LdapErrorProcessingResult output = new Model.ActiveDirectory.LdapErrorProcessingResult();
            // Declared outside the try block so that the catch handler can still serialize any
            // errors gathered before the failure.
            Model.ActiveDirectory.ActiveDirectoryContainerCollection activeDirectoryErrorList = new Model.ActiveDirectory.ActiveDirectoryContainerCollection();

            // The wrapper follows referrals and is disposed when this using block ends, after the
            // catch handler has run.
            using (ActiveDirectoryWrapper ldapWrapper = new ActiveDirectoryWrapper(new Model.ActiveDirectory.ActiveDirectorySynchronizationInput() { UserName = errorData.UserName, Password = errorData.Password, ServerName = errorData.ServerName, ReferralChase = true, UseSecuredConnection = errorData.UseSecuredConnection, Port = errorData.Port, DisplayNameField = errorData.DisplayNameField }))
            {
                // The error processor gets the live connection through ADWrapper before it parses
                // the XML.
                ActiveDirectoryErrorProcessor errorProcessor = new ActiveDirectoryErrorProcessor { ADWrapper = ldapWrapper };

                try
                {
                    Model.ActiveDirectory.ActiveDirectoryContainerCollection adGroupUserContainer = new Model.ActiveDirectory.ActiveDirectoryContainerCollection();
                    Model.ActiveDirectory.ActiveDirectoryContainerCollection adUserOnlyContainer = new Model.ActiveDirectory.ActiveDirectoryContainerCollection();
                    // Splits the XML into three collections: adGroupUserContainer is later
                    // dispatched to the group and user methods, adUserOnlyContainer is later
                    // passed to DeleteItems, and parse errors go straight into
                    // activeDirectoryErrorList.
                    errorProcessor.ConvertXmlToADResourceList(errorData.ErrorXml, adGroupUserContainer, adUserOnlyContainer, activeDirectoryErrorList);

                    Model.ActiveDirectory.ActiveDirectoryContainerCollection orgResourceCollection = null;
                    // Every organization unit is read from the directory, not only those named in
                    // the XML, so CreateOrModifyCategory can find the parents of a unit that
                    // failed before and create them first.
                    orgResourceCollection = ldapWrapper.GetAllOrganizationUnits();
                    // Returns the ids of categories that could not be created or whose name
                    // clashed; resources placed under them are then corrected on the next line.
                    var invalidParentCategories = CreateOrModifyCategories(orgResourceCollection, activeDirectoryErrorList, modifiedByResource);
                    //Correct invalid parent categories for resources
                    adGroupUserContainer.CorrectInvalidParentCategoriesForResource(invalidParentCategories);

                    // Shared by every group and user below, so the details of a category that a
                    // resource left are looked up only once per call.
                    CategoryIdentityCollection movedCategories = new CategoryIdentityCollection();

                    // Each item is wrapped in a one-element collection so groups and users are
                    // handled in the order they appear in the XML; other object types reach the
                    // default branch and are skipped, because units were already handled as
                    // categories.
                    foreach (var resource in adGroupUserContainer)
                    {
                        var resourceCollection = new Model.ActiveDirectory.ActiveDirectoryContainerCollection();
                        resourceCollection.Add(resource);
                        switch (resource.ResourceType)
                        {
                            case ActiveDirectoryObjectType.Group:
                                CreateOrModifyGroups(errorData.DefaultSecurityLevel, resourceCollection, movedCategories, activeDirectoryErrorList);
                                break;
                            case ActiveDirectoryObjectType.User:
                                CreateOrModifyUsers(errorData.DefaultSecurityLevel, resourceCollection, movedCategories, activeDirectoryErrorList);
                                break;
                            default:
                                break;
                        }
                    }
                    // Deletions run after all creates and updates, using the flag in errorData to
                    // decide whether a worker that cannot be deleted is deactivated.
                    DeleteItems(adUserOnlyContainer, activeDirectoryErrorList, errorData.DeactivateUser, modifiedByResource);

                    #region Update parent categories
                    var processInvalidParentCategoryObject = new Model.ActiveDirectory.UpdateInvalidParentCategoryResult();

                    // One server-side call under the system session, made after every category and
                    // resource has been written; it reports categories whose parent is still
                    // invalid.
                    using (var catChannelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                        processInvalidParentCategoryObject = catChannelFactory.CreateChannel().UpdateInvalidParentCategories(GlobalSettings.SystemSessionId);

                    //Add the errors to the error list
                    if (processInvalidParentCategoryObject != null && processInvalidParentCategoryObject.Errors != null && processInvalidParentCategoryObject.Errors.Count > 0)
                    {
                        // Server errors are merged into the same list so they appear in the
                        // returned XML.
                        activeDirectoryErrorList.AddRange(processInvalidParentCategoryObject.Errors);
                        output.CriticalError = processInvalidParentCategoryObject.CriticalError;
                        if (processInvalidParentCategoryObject.CriticalError)
                        {
                            output.Successful = false;
                        }
                    }
                    #endregion

                    // Success depends only on the final error count, which covers XML parse
                    // errors, per-item failures and server errors alike.
                    output.Successful = activeDirectoryErrorList.Count <= 0;
                    // The XML is produced even when the list is empty.
                    output.ErrorXml = errorProcessor.ConvertADListToXml(activeDirectoryErrorList);
                }
                catch (System.Exception)
                {
                    // Reached by exceptions that escape the per-item handlers, for example from
                    // XML parsing, reading the units or the category service call.
                    HandleCriticalErrors(output, activeDirectoryErrorList, errorProcessor);
                }
            }
            return output;
        }

        /// <summary>
        /// Runs a full synchronization: reads the directory changes into an output object, applies
        /// categories, groups, users and deletions, and returns success, critical error text, error
        /// XML and the latest change number.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="absorb exception")]
        public Model.ActiveDirectory.ActiveDirectorySynchronizationResult Synchronize(Model.Resources.ResourceIdentity modifiedByResource, Model.ActiveDirectory.ActiveDirectorySynchronizationInput input)
        {
            #region Input Validation

            ArgumentValidator.ValidateForNotNull("input", input);
            ArgumentValidator.ValidateForNotNull("modifiedByResource", modifiedByResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("modifiedByResource", modifiedByResource.Id);

            #endregion

            // Shared between the group and user passes so a category's details are fetched only
            // once per call.
            CategoryIdentityCollection movedCategories = new CategoryIdentityCollection();
            // Has no ADWrapper assigned here; it is used only to turn the error list into XML.
            ActiveDirectoryErrorProcessor errorProcessor = new ActiveDirectoryErrorProcessor();

            // Seeded with the caller's last change number; its LatestSequenceChangedNumber is
            // copied to the result in the finally block, so the caller gets a value even after a
            // failure.
            Model.ActiveDirectory.ActiveDirectorySynchronizationOutput adoutput = new Model.ActiveDirectory.ActiveDirectorySynchronizationOutput(input.LastChangeNumber);
            Model.ActiveDirectory.ActiveDirectorySynchronizationResult output = new Model.ActiveDirectory.ActiveDirectorySynchronizationResult();

            // Built without connection settings, because the input is handed to Synchronize on the
            // next line.
            using (ActiveDirectoryWrapper ldapWrapper = new ActiveDirectoryWrapper())
            {
                try
                {
                    // Fills the OrganizationalUnits, Groups, Users, ItemsToDelete and Errors
                    // collections of adoutput that the steps below consume.
                    ldapWrapper.Synchronize(input, adoutput);

                    // Categories are written before groups and users so the category ids those
                    // resources carry refer to categories that exist.
                    var invalidParentCategories = CreateOrModifyCategories(adoutput.OrganizationalUnits, adoutput.Errors, modifiedByResource);
                    //Correct invalid parent categories for resources
                    adoutput.Groups.CorrectInvalidParentCategoriesForResource(invalidParentCategories);
                    // Users need the same correction as groups, since both carry an organizational
                    // unit id as their category.
                    adoutput.Users.CorrectInvalidParentCategoriesForResource(invalidParentCategories);

                    //methods catch and absorb exceptions and put the errors in the correct adoutput error collection
                    CreateOrModifyGroups(input.DefaultSecurityLevel, adoutput.Groups, movedCategories, adoutput.Errors);
                    CreateOrModifyUsers(input.DefaultSecurityLevel, adoutput.Users, movedCategories, adoutput.Errors);
                    // Deletions come last so an item removed in the directory is not re-created by
                    // the passes above.
                    DeleteItems(adoutput.ItemsToDelete, adoutput.Errors, input.DeactivateUser, modifiedByResource);


                    //adds invalid parent category errors to adoutput errors list
                    output.CriticalError = ProcessInvalidCategories(adoutput);

                    // A critical result from the server step replaces the detail with the fixed
                    // too-many-errors text.
                    if (output.CriticalError)
                    {
                        output.Successful = false;
                        output.CriticalErrorText = Common.ErrorHandling.ErrorStrings.GetErrorString(ErrorCode.ErrorActiveDirectorySynchronizationTooManyErrors);
                    }

                    // Successful is set true only when no errors were collected at all.
                    if (adoutput.Errors.Count == 0)
                    {
                        output.Successful = true;
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception that escapes the per-item handlers, such as a failure reading
                    // the directory, makes the whole pass critical.
                    output.CriticalError = true;
                    output.CriticalErrorText = ex.Message;
                    // An empty message, or one that contains "Unknown error" (ordinal and
                    // case-sensitive), is replaced by the generic text; for example "Unknown error
                    // occurred" becomes the generic synchronization error string.
                    if (string.IsNullOrEmpty(ex.Message) || ex.Message.IndexOf("Unknown error", StringComparison.Ordinal) >= 0)
                    {
                        output.CriticalErrorText = Common.ErrorHandling.ErrorStrings.GetErrorString(ErrorCode.ErrorActiveDirectorySynchronizationGeneric);
                    }
                    output.Successful = false;
                }
                finally
                {
                    // XML is produced only when errors exist, so on a clean pass ErrorXML keeps
                    // its default.
                    if (adoutput != null && adoutput.Errors.Count > 0)
                    {
                        output.ErrorXML = errorProcessor.ConvertADListToXml(adoutput.Errors);
                    }
                    output.LatestSequenceChangedNumber = adoutput.LatestSequenceChangedNumber;
                }
            }
            return output;
        }

        /// <summary>
        /// Writes the gathered errors to XML only when there are any, and in every case marks the
        /// result as critical and unsuccessful.
        /// </summary>
        private void HandleCriticalErrors(Model.ActiveDirectory.LdapErrorProcessingResult errorProcessingResult, Model.ActiveDirectory.ActiveDirectoryContainerCollection activeDirectoryNewErrorList, ActiveDirectoryErrorProcessor errorProcessor)
        {
            if (activeDirectoryNewErrorList.Count > 0)
            {
                errorProcessingResult.ErrorXml = errorProcessor.ConvertADListToXml(activeDirectoryNewErrorList);
            }

            errorProcessingResult.CriticalError = true;
            errorProcessingResult.Successful = false;
        }

        /// <summary>
        /// Creates each group that does not exist yet and updates the name, email and membership of
        /// each one that does; every group runs in its own try block, so one failure is recorded
        /// and the loop goes on, and a null collection does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        private void CreateOrModifyGroups(short securityLevel, Model.ActiveDirectory.ActiveDirectoryContainerCollection groups, CategoryIdentityCollection movedCategories, Model.ActiveDirectory.ActiveDirectoryContainerCollection errors)
        {
            if (groups != null)
            {
                ResourceReader resourceReader = new ResourceReader();

                foreach (Model.ActiveDirectory.ActiveDirectoryContainer group in groups)
                {
                    try
                    {
                        ResourceIdentity newGroup = new ResourceIdentity();
                        newGroup.Id = group.Id;
                        // Existence is decided by Id alone; the directory name plays no part in
                        // matching.
                        if (!resourceReader.CheckIfResourceExists(newGroup))
                        {
                            //Add the group if it doesn't already exist
                            WorkerGroupResource groupResource = new WorkerGroupResource(newGroup);
                            groupResource.Identity.Name = group.Name;
                            groupResource.Identity.ResourceType = ResourceType.WorkerGroupResource;
                            groupResource.ResourceType = (short)ResourceType.WorkerGroupResource;
                            groupResource.SecurityLevel = securityLevel;
                            groupResource.ServerIdentity = new Model.Server.ServerIdentity();
                            groupResource.ServerIdentity.Id = GlobalSettings.ServerId;
                            groupResource.SkillLevelMin = 10;
                            groupResource.SkillLevelMax = 1;
                            groupResource.EmailAddress = group.EmailAddress;
                            groupResource.Category = new CategoryIdentity();
                            // The new group is filed under the group's organizational unit id,
                            // which may already have been replaced by
                            // CorrectInvalidParentCategoriesForResource.
                            groupResource.Category.Id = group.OrganizationalUnitId;
                            // On creation the directory member list is passed as it is; the
                            // membership diff is only computed for existing groups.
                            groupResource.AssociatedResources = group.AssociatedMembers;
                            groupResource.Internal = false;
                            using (CoreServiceChannelFactory<Model.Interfaces.Services.IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                                channelFactory.CreateChannel().AddGroupResource(GlobalSettings.SystemSessionId, groupResource, false, false);
                        }
                        else
                        {
                            //Update worker group
                            WorkerGroupResource updatedGroup = resourceReader.GetWorkerGroupResourceInfo(newGroup, true);
                            // On update only the name, email and membership change; security
                            // level, category and the other stored values are kept.
                            updatedGroup.Identity.Name = group.Name;
                            updatedGroup.EmailAddress = group.EmailAddress;

                            ResourceIdentityCollection itemsToAdd = new ResourceIdentityCollection();
                            ResourceIdentityCollection itemsToRemove = new ResourceIdentityCollection();

                            // Both lists come from an Id comparison of the directory members with
                            // the stored members. For example, directory {A, B} and stored {B, C}
                            // give itemsToAdd {A} and itemsToRemove {C}; the empty collections
                            // created above are simply replaced.
                            itemsToAdd = GetMembersToAdd(group.AssociatedMembers, updatedGroup.AssociatedResources);
                            itemsToRemove = GetMembersToRemove(group.AssociatedMembers, updatedGroup.AssociatedResources);
                            // Set so that the service applies the add and remove lists passed with
                            // this update.
                            updatedGroup.UpdateGroupMembers = true;
                            using (CoreServiceChannelFactory<Model.Interfaces.Services.IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                                channelFactory.CreateChannel().UpdateGroupResource(GlobalSettings.SystemSessionId, updatedGroup, itemsToAdd, itemsToRemove, false, true);
                            // Runs after the update has been sent, so a category mismatch is
                            // recorded as this group's error while the name, email and membership
                            // changes already stand.
                            RaiseErrorIfUserMovedToDifferentCategory(updatedGroup, group.OrganizationalUnitId, movedCategories);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (errors != null)
                        {
                            // The inner exception's message is preferred when it has text, because
                            // the service wrapper's own message can be less specific.
                            if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                            {
                                errors.AddError(ex.InnerException.Message, group.Path, group);
                            }
                            else
                            {
                                errors.AddError(ex.Message, group.Path, group);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates each user that does not exist yet and updates the identity fields of each one
        /// that does; every user runs in its own try block, so one failure is recorded and the loop
        /// goes on, and a null collection does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        private void CreateOrModifyUsers(short securityLevel, Model.ActiveDirectory.ActiveDirectoryContainerCollection users, CategoryIdentityCollection movedCategories, Model.ActiveDirectory.ActiveDirectoryContainerCollection errors)
        {
            if (users != null)
            {
                ResourceReader resourceReader = new ResourceReader();

                foreach (Model.ActiveDirectory.ActiveDirectoryContainer user in users)
                {
                    try
                    {
                        // A user without a user name cannot be given an NT name, so it is turned
                        // into an error for this user and skipped.
                        if (string.IsNullOrEmpty(user.UserName))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ErrorActiveDirectoryNoUsername, null);
                        }

                        ResourceIdentity newUser = new ResourceIdentity();
                        newUser.Id = user.Id;

                        //Check if the user exists
                        bool userFound = true;
                        WorkerResource oldUser = null;
                        // Absence is detected through the WorkerResourceDoesNotExist error code;
                        // any other reader failure is rethrown to the outer handler and recorded
                        // as this user's error.
                        try
                        {
                            oldUser = resourceReader.GetWorkerResource(newUser, false);
                        }
                        catch (UserException ex)
                        {
                            if (ex.ErrorCode == ErrorCode.WorkerResourceDoesNotExist)
                                userFound = false;
                            else
                                throw;
                        }

                        //Create the user if it doesn't already exist
                        if (!userFound)
                        {
                            WorkerResource resource = new WorkerResource(newUser);
                            // The directory user name becomes both the NT name and the identity's
                            // user id.
                            resource.NTName = user.UserName;
                            resource.Identity.UserId = user.UserName;
                            resource.Identity.Name = user.Name;
                            resource.Identity.ResourceType = ResourceType.WorkerResource;
                            resource.ResourceType = (short)ResourceType.WorkerResource;
                            resource.SecurityLevel = securityLevel;
                            resource.SkillLevelMin = 10;
                            resource.SkillLevelMax = 1;
                            resource.ManagerialLevel = 99;
                            resource.FixedCostRate = 0d;
                            resource.VariableCostPeriod = PeriodType.Time;
                            resource.VariableCostPeriod = PeriodType.Time;
                            resource.EmailAddress = user.EmailAddress;
                            resource.Category = new CategoryIdentity();
                            // A new user gets the same organizational unit as both its category
                            // and its working category.
                            resource.Category.Id = user.OrganizationalUnitId;
                            resource.WorkingCategory = new CategoryIdentity();
                            resource.WorkingCategory.Id = user.OrganizationalUnitId;
                            using (CoreServiceChannelFactory<Model.Interfaces.Services.IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                            {
                                Model.Interfaces.Services.IResourceService resourceChannel = channelFactory.CreateChannel();
                                bool skipSecurityPlan = false;
                                resourceChannel.AddWorkerResource(GlobalSettings.SystemSessionId, resource, null, skipSecurityPlan);
                            }
                        }
                        else
                        {
                            //Update worker
                            oldUser.NTName = user.UserName;
                            // An update touches only the NT name, user id, display name and email;
                            // the stored category is left unchanged and is checked against the
                            // directory afterwards.
                            oldUser.Identity.UserId = user.UserName;
                            oldUser.Identity.Name = user.Name;
                            oldUser.EmailAddress = user.EmailAddress;
                            using (CoreServiceChannelFactory<Model.Interfaces.Services.IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                            {
                                Model.Interfaces.Services.IResourceService resourceChannel = channelFactory.CreateChannel();
                                bool skipSecurityPlan = false;
                                resourceChannel.UpdateWorkerResource(GlobalSettings.SystemSessionId, oldUser, null, null, skipSecurityPlan);
                            }
                            // Throws when the stored category differs from the directory unit; the
                            // update above has already been sent by then.
                            RaiseErrorIfUserMovedToDifferentCategory(oldUser, user.OrganizationalUnitId, movedCategories);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (errors != null)
                        {
                            // Unlike the group pass, only the outer exception message is recorded
                            // here.
                            errors.AddError(ex.Message, user.Path, user);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each listed item that still exists as a resource; items whose type lookup finds
        /// nothing are skipped silently and produce no error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        private void DeleteItems(Model.ActiveDirectory.ActiveDirectoryContainerCollection deletedItems, Model.ActiveDirectory.ActiveDirectoryContainerCollection errors, bool deactivateUser, ResourceIdentity modifiedByResource)
        {
            if (deletedItems != null)
            {
                ResourceReader resourceReader = new ResourceReader();

                foreach (Model.ActiveDirectory.ActiveDirectoryContainer deleteItem in deletedItems)
                {
                    // Declared outside the try block so the catch handler can tell whether the
                    // failure happened for a known worker resource.
                    ResourceTypeSearch type = null;
                    try
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        resourceIdentity.Id = deleteItem.Id;

                        type = resourceReader.GetResourceType(resourceIdentity);

                        if (type.Found)
                        {
                            // The item's object type is filled in from the stored resource type so
                            // the error XML shows whether it was a group or a user.
                            if (type.ResourceType == ResourceType.WorkerGroupResource)
                            {
                                deleteItem.ResourceType = ActiveDirectoryObjectType.Group;
                            }
                            else
                            {
                                deleteItem.ResourceType = ActiveDirectoryObjectType.User;
                            }

                            using (CoreServiceChannelFactory<Model.Interfaces.Services.IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                                channelFactory.CreateChannel().DeleteResource(GlobalSettings.SystemSessionId, resourceIdentity, true, false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // When deleting a worker fails and deactivation is enabled, the worker is
                        // deactivated instead, and an error is recorded only if that also fails; a
                        // failure of the type lookup itself leaves type null and is always
                        // recorded.
                        if (type != null && type.ResourceType == ResourceType.WorkerResource && deactivateUser)
                        {
                            DeactivateResource(deleteItem, modifiedByResource, ref errors);
                        }
                        else
                        {
                            errors.AddError(ex.Message, deleteItem.Path, deleteItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deactivates the resource with the given id on behalf of modifiedByResource and records a
        /// failure against the item instead of throwing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        private void DeactivateResource(Model.ActiveDirectory.ActiveDirectoryContainer deletedItem, ResourceIdentity modifiedByResource, ref Model.ActiveDirectory.ActiveDirectoryContainerCollection errors)
        {
            try
            {
                using (CoreServiceChannelFactory<Model.Interfaces.Services.IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                    channelFactory.CreateChannel().DeactivateResource(GlobalSettings.SystemSessionId, deletedItem.Id, modifiedByResource);
            }
            catch (System.Exception ex)
            {
                // The collection is passed by reference but only has an error added here; the
                // reference is never replaced.
                errors.AddError(ex.Message, deletedItem.Path, deletedItem);
            }
        }

        /// <summary>
        /// Walks every unit and creates or updates its category unless recursion for an earlier
        /// child already did so, and returns the ids of categories that failed or clashed so
        /// resources can be re-parented; a null collection throws into the caller's catch handler.
        /// </summary>
        private StringCollection CreateOrModifyCategories(Model.ActiveDirectory.ActiveDirectoryContainerCollection orgResourceCollection, Model.ActiveDirectory.ActiveDirectoryContainerCollection errors, Model.Resources.ResourceIdentity modifiedByResource)
        {
            StringCollection invalidParentCategories = new StringCollection();
            // Shared with every recursive call so each unit is written at most once per pass.
            StringCollection processedCategories = new StringCollection();

            foreach (Model.ActiveDirectory.ActiveDirectoryContainer org in orgResourceCollection)
            {
                if (!processedCategories.Contains(org.OrganizationalUnitId))
                {
                    CreateOrModifyCategory(org, orgResourceCollection, invalidParentCategories, processedCategories, errors, modifiedByResource);
                }
            }

            return invalidParentCategories;
        }

        /// <summary>
        /// Creates or updates the category for one unit, first recursing into an unprocessed parent
        /// so parents always exist before their children; any failure is stored in the unit's
        /// SyncError, the unit is added to errors and nothing is rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="need to supress message")]
        private void CreateOrModifyCategory(Model.ActiveDirectory.ActiveDirectoryContainer orgUnit, Model.ActiveDirectory.ActiveDirectoryContainerCollection orgResourceCollection, StringCollection invalidParentCategories, StringCollection processedCategories, Model.ActiveDirectory.ActiveDirectoryContainerCollection errors, Model.Resources.ResourceIdentity modifiedByResource)
        {
            CategoryReader reader = new CategoryReader();

            try
            {
                // The category id is the unit's OrganizationalUnitId, falling back to its Id when
                // that is empty.
                string orgCategoryId = orgUnit.Id;
                string parentCategoryId = orgUnit.ParentOrganizationalUnitId;

                if (!string.IsNullOrEmpty(orgUnit.OrganizationalUnitId))
                {
                    orgCategoryId = orgUnit.OrganizationalUnitId;
                }

                CategoryIdentity parentCategoryIdentity = new CategoryIdentity(parentCategoryId, string.Empty);

                if (!string.IsNullOrEmpty(parentCategoryId))
                {
                    // A parent that is not among the read units, or that is already invalid, is
                    // dropped, and the unit is placed at the top level by clearing its parent on
                    // the unit itself.
                    if (!(orgResourceCollection.FindObject(parentCategoryId)) || invalidParentCategories.Contains(parentCategoryIdentity.Id))
                    {
                        orgUnit.ParentOrganizationalUnitId = string.Empty;
                        parentCategoryIdentity = new CategoryIdentity();
                    }
                    else if (!processedCategories.Contains(parentCategoryId))
                    {
                        // Only a parent present in the collection and not yet processed is written
                        // first, which creates the whole chain above this unit.
                        Model.ActiveDirectory.ActiveDirectoryContainer parentOrg = orgResourceCollection.GetObject(parentCategoryId);
                        if (parentOrg != null)
                        {
                            //Recursive call to create the parent and all parents ABOVE IT before adding the child category and its subcats
                            CreateOrModifyCategory(parentOrg, orgResourceCollection, invalidParentCategories, processedCategories, errors, modifiedByResource);
                        }
                    }
                }


                // Checked again after the recursion, because the parent may have failed just now.
                // For example, child C has parent P and P's name clashes: P is added to
                // invalidParentCategories, and C is then created at the top level.
                if (invalidParentCategories.Contains(parentCategoryIdentity.Id))
                {
                    orgUnit.ParentOrganizationalUnitId = string.Empty;
                    parentCategoryIdentity = new CategoryIdentity();
                }

                // Marked as processed before any write, so a unit that fails is not retried by the
                // outer loop or by another child's recursion.
                processedCategories.Add(orgCategoryId);
                CategoryIdentity newCategory = new CategoryIdentity(orgCategoryId, string.Empty);

                if (!reader.CheckCategoryIdExists(newCategory))
                {
                    CategoryIdentity duplicateCategoryName = new CategoryIdentity(string.Empty, orgUnit.Name);
                    // Only a new id is checked for a clashing name, using the new identity and the
                    // parent chosen above; a clash marks the id invalid before throwing, so its
                    // children move to the top level.
                    if (reader.CheckCategoryNameExists(duplicateCategoryName, true, newCategory, parentCategoryIdentity))
                    {
                        invalidParentCategories.Add(orgCategoryId);
                        throw ExceptionHandler.CreateUserException(ErrorCode.ErrorActiveDirectoryCategoryNameAlreadyExists, null);
                    }

                    Category newOrgCategory = new Category();
                    newOrgCategory.Identity = new CategoryIdentity(orgCategoryId, orgUnit.Name);
                    newOrgCategory.ParentCategory = parentCategoryIdentity;
                    newOrgCategory.Identity.Name = orgUnit.Name;
                    newOrgCategory.Description = orgUnit.Description;
                    ResourceAccess resourceAccess = new ResourceAccess();
                    resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
                    newOrgCategory.ResourceAccessList.Add(resourceAccess);
                    // The category records the resource that ran the synchronization as its last
                    // modifier.
                    newOrgCategory.LastModifiedUser = modifiedByResource.Id;
                    newOrgCategory.LastModifiedUserName = modifiedByResource.Name;

                    try
                    {
                        using (CoreServiceChannelFactory<Model.Interfaces.Services.ICategoryService> catChannelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                            catChannelFactory.CreateChannel().AddCategory(GlobalSettings.SystemSessionId, newOrgCategory);
                    }
                    catch (System.Exception)
                    {
                        // A failed add also marks the id invalid so children and resources under
                        // it are corrected, then rethrows to record the unit's error.
                        invalidParentCategories.Add(orgCategoryId);
                        throw;
                    }
                }
                else
                {
                    // An existing category only has its name and description refreshed; its stored
                    // parent is not changed by this step.
                    Model.Categories.Category orgCategory = reader.GetCategoryDetails(newCategory);
                    orgCategory.Identity = newCategory;
                    orgCategory.Identity.Name = orgUnit.Name;
                    orgCategory.Description = orgUnit.Description;
                    using (CoreServiceChannelFactory<Model.Interfaces.Services.ICategoryService> catChannelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                        catChannelFactory.CreateChannel().UpdateCategory(GlobalSettings.SystemSessionId, orgCategory);
                }
            }
            catch (System.Exception ex)
            {
                //Use the inner exception message when there is one, otherwise the exception's own message
                if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                {
                    // The inner exception's message is preferred when it has text; the unit is
                    // added to errors with that text and processing goes on with the next unit.
                    orgUnit.SyncError = ex.InnerException.Message;
                }
                else
                {
                    orgUnit.SyncError = ex.Message;
                }

                errors.Add(orgUnit);
            }
        }

        /// <summary>
        /// Calls the server-side invalid parent category update, merges its errors into the output,
        /// adds each reported invalid unit found in OrganizationalUnits with the invalid-parent
        /// message, and returns the server's critical flag.
        /// </summary>
        private bool ProcessInvalidCategories(Model.ActiveDirectory.ActiveDirectorySynchronizationOutput output)
        {
            var processInvalidParentCategoryObject = new Model.ActiveDirectory.UpdateInvalidParentCategoryResult();
            using (var catChannelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
                processInvalidParentCategoryObject = catChannelFactory.CreateChannel().UpdateInvalidParentCategories(GlobalSettings.SystemSessionId);

            //Add the errors to the error list
            if (processInvalidParentCategoryObject != null && processInvalidParentCategoryObject.Errors != null && processInvalidParentCategoryObject.Errors.Count > 0)
            {
                // When the output has no error collection yet, the server's collection is used in
                // its place.
                if (output.Errors != null)
                {
                    output.Errors.AddRange(processInvalidParentCategoryObject.Errors);
                }
                else
                {
                    output.Errors = processInvalidParentCategoryObject.Errors;
                }
            }

            if (processInvalidParentCategoryObject.AllInvalidParentCategories != null && processInvalidParentCategoryObject.AllInvalidParentCategories.Count > 0)
            {
                foreach (var invalidId in processInvalidParentCategoryObject.AllInvalidParentCategories)
                {
                    // Ids reported by the server that match no unit read in this pass are ignored.
                    var invalidCategory = output.OrganizationalUnits.GetObject(invalidId);
                    if (invalidCategory != null)
                    {
                        invalidCategory.SyncError = ErrorStrings.GetErrorString(ErrorCode.ErrorActiveDirectoryInvalidParentCategory);
                        output.Errors.Add(invalidCategory);
                    }
                }
            }

            return processInvalidParentCategoryObject.CriticalError;
        }

        /// <summary>
        /// Throws an incorrect-parent-category error when a resource's stored category differs from
        /// its directory unit, comparing the lowercased ids so that "ABC" and "abc" count as equal;
        /// a resource without a stored category passes.
        /// </summary>
        private void RaiseErrorIfUserMovedToDifferentCategory(Model.Resources.Resource resource, string organizationalUnitId, CategoryIdentityCollection movedCategories)
        {
            if (resource.Category != null && !string.IsNullOrEmpty(resource.Category.Id))
            {
                if (resource.Category.Id.ToLower(System.Globalization.CultureInfo.CurrentCulture) != organizationalUnitId.ToLower(System.Globalization.CultureInfo.CurrentCulture))
                {
                    // A category already in movedCategories with a name is reported without
                    // another details lookup; otherwise its details are read and cached for later
                    // resources.
                    CategoryIdentity movedCatIdentity = movedCategories.FindCategory(resource.Category);
                    if (movedCatIdentity != null && !string.IsNullOrEmpty(movedCatIdentity.Name))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ErrorActiveDirectoryIncorrectParentCategory, null, movedCatIdentity.Name, resource.Category.Id);
                    }
                    else
                    {
                        CategoryReader catReader = new CategoryReader();
                        Model.Categories.Category orgCategory = catReader.GetCategoryDetails(resource.Category);
                        // When the category details cannot be found, no error is raised and the
                        // resource passes.
                        if (orgCategory != null)
                        {
                            movedCategories.Add(orgCategory.Identity); //Add it to the moved category collection
                            throw ExceptionHandler.CreateUserException(ErrorCode.ErrorActiveDirectoryIncorrectParentCategory, null, orgCategory.Identity.Name, resource.Category.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the directory members whose Id has no exact, case-sensitive match among the
        /// stored members; directory duplicates are returned once per occurrence, and the lookup is
        /// a linear scan for each member.
        /// </summary>
        private Model.Resources.ResourceIdentityCollection GetMembersToAdd(Model.Resources.ResourceIdentityCollection activeDirectoryMembers, Model.Resources.ResourceIdentityCollection taldeRoMembers)
        {
            Model.Resources.ResourceIdentityCollection membersToAdd = new Model.Resources.ResourceIdentityCollection();

            foreach (Model.Resources.ResourceIdentity possibleAdd in activeDirectoryMembers)
            {
                if (taldeRoMembers.FindIndex(x => x.Id == possibleAdd.Id) == -1)
                {
                    membersToAdd.Add(possibleAdd);
                }
            }

            return membersToAdd;
        }

        /// <summary>
        /// Returns the stored members whose Id has no exact, case-sensitive match among the
        /// directory members, which the group update then removes.
        /// </summary>
        private Model.Resources.ResourceIdentityCollection GetMembersToRemove(Model.Resources.ResourceIdentityCollection activeDirectoryMembers, Model.Resources.ResourceIdentityCollection taldeRoMembers)
        {
            Model.Resources.ResourceIdentityCollection membersToRemove = new Model.Resources.ResourceIdentityCollection();

            foreach (Model.Resources.ResourceIdentity possibleRemove in taldeRoMembers)
            {
                if (activeDirectoryMembers.FindIndex(x => x.Id == possibleRemove.Id) == -1)
                {
                    membersToRemove.Add(possibleRemove);
                }
            }

            return membersToRemove;
        }
    }
}
