/*
 * Exposes resource queries and updates about groups, supervisors, categories, case participants
 * and skill levels as service operations on the partial ResourceService class. Each operation
 * follows the same order: check arguments, validate the session, then hand the work to a new
 * ResourceReader, ResourceWriter or ResourceProcessor. The session id is passed by reference to
 * the validator, so later calls use whatever id the validator leaves in it. Argument checks run
 * before the try block. Any exception raised inside the try block is rethrown through
 * ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using System.ServiceModel.Activation;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.Server;
namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class ResourceService: DefaultServiceBehavior, IResourceService
    {
        /// <summary>
        /// Returns the groups the reader reports for the resource at runtime. Any authenticated
        /// session may call it, because no ACL or permission is demanded.
        /// </summary>
        public ResourceSummaryCollection GetAssociatedGroups(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Only null is rejected here, and this check runs outside the try block, so its
            // failure does not go through the fault conversion.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

            // Starts as null, and the catch always rethrows, so the value returned is whatever the
            // reader produced, null included.
            ResourceSummaryCollection groups = null;
            try
            {

                // Validate permissions 

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                
                ResourceReader resourceReader = new ResourceReader();
                groups = resourceReader.GetRuntimeAssociatedGroups(resourceIdentity);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return groups;
        }

        /// <summary>
        /// Unlike GetAssociatedGroups, this takes a raw id string and forwards the session id to
        /// the reader alongside it.
        /// </summary>
        public ResourceIdentityCollection GetDirectAssociatedGroups(string sessionId, string resourceId)
        {
            // Only null is rejected; an empty resourceId passes this check and reaches the reader.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceId);

            ResourceIdentityCollection resourcesColl = new ResourceIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ResourceReader resourceReader = new ResourceReader();
                // Uses sessionId after Validate has had the chance to replace it through the ref
                // parameter.
                resourcesColl = resourceReader.GetDirectAssociatedGroups(sessionId, resourceId);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return resourcesColl;
        }
        /// <summary>
        /// Picks one of two reader queries depending on whether the filter names a category.
        /// </summary>
        public SubordinateCollection GetSupervisors(string sessionId, SupervisorFilter supervisorFilter)
        {
            ArgumentValidator.ValidateForNotNull("supervisorFilter", supervisorFilter);
            SubordinateCollection supervisors = new SubordinateCollection();
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                /* Fetch supervisors */
                ResourceReader resourceReader = new ResourceReader();
                // With a category, the search is narrowed by managerial level, category and the
                // filter's resource. Without one, only the managerial level is used and the
                // filter's ResourceIdentity is ignored.
                supervisors = supervisorFilter.CategoryIdentity != null ? resourceReader.GetSupervisorsInCategory(supervisorFilter.ManagerialLevel, supervisorFilter.CategoryIdentity, supervisorFilter.ResourceIdentity) : resourceReader.GetSupervisors(supervisorFilter.ManagerialLevel);
            }
            catch(Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return supervisors;
        }
        /// <summary>
        /// Builds the Supervisor view of GetSupervisors, so it gets the same session check and the
        /// same category branch.
        /// </summary>
        public SupervisorCollection GetSupervisors2(string sessionId, SupervisorFilter supervisorFilter)
        {
            ArgumentValidator.ValidateForNotNull("supervisorFilter", supervisorFilter);
            // Any exception, including a fault already produced inside GetSupervisors, is handed
            // to ProcessExceptionAsFault again by this method's catch.
            SupervisorCollection supervisors2 = new SupervisorCollection();
            try
            {
                // Convert subordinates into supervisors
                foreach (Subordinate sub in GetSupervisors(sessionId, supervisorFilter))
                {
                    // Copies only identity, server, managerial level and email address. Any other
                    // Subordinate data is dropped, and the source order is kept.
                    Supervisor sup = new Supervisor();
                    sup.Identity = sub.Identity;
                    sup.Server = sub.Server;
                    sup.ManagerialLevel = sub.ManagerialLevel;
                    sup.EmailAddress = sub.EmailAddress;
                    supervisors2.Add(sup);
                }
            }
            catch(Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return supervisors2;
        }
        /// <summary>
        /// Looks up the category linked to a resource, and localizes its name depending on how the
        /// caller logged on.
        /// </summary>
        public CategoryIdentity GetCategoryForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            CategoryIdentity categoryIdentity = null;
            try
            {
                /* Validate Session */
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);

                /* Fetch if any category id for resource id */
                ResourceReader resourceReader = new ResourceReader();
                categoryIdentity = resourceReader.GetCategoryForResource(resourceIdentity);

                //If cross platform client return non localize name
                if (sessionData != null)
                {
                    // Localization is skipped for the TwoFivePointSdk and Portal protocols, and
                    // also when sessionData is null. Every other protocol gets a localized
                    // category name.
                    if (!(sessionData.LogOnProtocol == LogOnProtocol.TwoFivePointSdk) && !(sessionData.LogOnProtocol == LogOnProtocol.Portal))
                    { 
                        //Localize category name
                        LocalizationHelper.LocalizeCategoryIdentity(categoryIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return categoryIdentity;
        }

        /// <summary>
        /// Returns the number of users the reader counts for a working category; a null or empty id
        /// is rejected up front.
        /// </summary>
        public int GetUsersCountForWorkingCategory(string sessionId, string workingCategoryId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("workingCategoryId", workingCategoryId);
            // Stays 0 only if the reader returns 0, since a failure always ends in a thrown fault.
            int count = 0;
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                /* Fetch working category Id */
                ResourceReader resourceReader = new ResourceReader();
                count = resourceReader.GetUsersCountForWorkingCategory(workingCategoryId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return count;
        }

        /// <summary>
        /// Both ids must be non-empty. The reader receives the session id as well as the two ids.
        /// </summary>
        public ResourceCollection GetResourcesForCategory(string sessionId, string categoryId, string groupId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(categoryId), categoryId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(groupId), groupId);
            ResourceCollection resourceCollection = new ResourceCollection();
            try
            {
                // Uses ValidateSession rather than Validate, with the same arguments as the other
                // read operations.
                SessionValidator.ValidateSession(ref sessionId, false, AclType.None, PermissionType.None);
                resourceCollection = new ResourceReader().GetResourcesForCategory(sessionId, categoryId, groupId);
            }
            catch (Exception ex)
            {
                //Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return resourceCollection;
        }
        /// <summary>
        /// Returns the reader's resources for the group. Null is returned as is if the reader gives
        /// null.
        /// </summary>
        public ResourceCollection GetResourcesForGroup(string sessionId, string groupId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(groupId), groupId);
            ResourceCollection resourceCollection = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                resourceCollection = new ResourceReader().GetResourcesForGroup(groupId);
            }
            catch (Exception ex)
            {
                //Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return resourceCollection;
        }

        /// <summary>
        /// Requires a non-empty category id and non-null icon settings. The resource type is a
        /// short and is passed on unchecked.
        /// </summary>
        public ResourceSummaryCollection GetResourcesUsingCategoryAndType(string sessionId, string categoryId, short resourceType, ResourceIconSettings resourceIconSetting)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(categoryId), categoryId);
            ArgumentValidator.ValidateForNotNull(nameof(resourceIconSetting), resourceIconSetting);
            ResourceSummaryCollection _resourceColection = new ResourceSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                _resourceColection = new ResourceReader().GetResourcesUsingCategoryAndType(sessionId, categoryId,resourceType, resourceIconSetting);
            }
            catch (Exception ex)
            {
                //Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return _resourceColection;
        }
        /// <summary>
        /// Returns the name the reader finds for the id. The empty-string starting value is always
        /// replaced on success, because a failure always throws.
        /// </summary>
        public string GetResourceNameUsingId(string sessionId, string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            string resourceName = string.Empty;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                resourceName = new ResourceReader().GetResourceNameUsingId(resourceId);
            }
            catch (Exception ex)
            {
                // Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return resourceName;
        }
        /// <summary>
        /// The caller's collection is given to the reader, and that same instance is returned. The
        /// reader's return value, if any, is not used, so the result depends on the reader writing
        /// into the passed collection.
        /// </summary>
        public ResourceIdentityCollection GetResourceNamesUsingIds(string sessionId, ResourceIdentityCollection resourceIdentities)
        {
            ArgumentValidator.ValidateForNotNull(nameof(resourceIdentities), resourceIdentities);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ResourceReader resourceReader = new ResourceReader();
                resourceReader.GetResourceNamesUsingIds(resourceIdentities);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return resourceIdentities;
        }
        /// <summary>
        /// Changing a resource's working group requires write permission on the Resource ACL.
        /// workingGroupId is not checked and may be null or empty when it reaches the writer.
        /// </summary>
        public void ModifyResourceWorkingGroup(string sessionId, string resourceId, string workingGroupId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.Resource, PermissionType.Write);

                ResourceWriter resourceWriter = new ResourceWriter();
                resourceWriter.ModifyResourceWorkingGroup(resourceId, workingGroupId);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        /// <summary>
        /// Both ids must be non-empty. No ACL or permission beyond a valid session is demanded
        /// before the rule is removed.
        /// </summary>
        public void RemoveWorkAllocationRuleFromGroup(string sessionId, string groupId, string ruleId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupId", groupId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ruleId", ruleId);
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                /* Delete */
                ResourceWriter resourceWriter = new ResourceWriter();
                resourceWriter.RemoveWorkAllocationRuleFromGroup(groupId, ruleId);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        /// <summary>
        /// Only the identity objects are null-checked, not their Id values. The writer receives the
        /// Id strings, whatever they hold.
        /// </summary>
        public void AssignWorkAllocationRuleToGroup(string sessionId, ResourceIdentity groupIdentity, WorkAllocationRuleIdentity ruleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("groupId", groupIdentity);
            ArgumentValidator.ValidateForNotNull("ruleId", ruleIdentity);
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                /* Add */
                ResourceWriter resourceWriter = new ResourceWriter();
                resourceWriter.AssignWorkAllocationRuleToGroup(groupIdentity.Id, ruleIdentity.Id);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        /// <summary>
        /// The optional parameter triggers a code-analysis rule, which this attribute suppresses.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public ResourceSummary GetResourceSummary(string sessionId, ResourceIdentity resourceIdentity,bool getNoteCount = false)
        {
            // The identity is only null-checked, and its Id is not examined here.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ResourceSummary resourceSummary = new ResourceSummary();
            try
            {
                // Validate Permissions
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                resourceSummary = new ResourceReader().GetResourceSummary(resourceIdentity);
                // The reader marks a missing resource with the name "Unknown". This throw happens
                // inside the try block, so it is also converted by ProcessExceptionAsFault below.
                if(resourceSummary.Identity.Name == "Unknown") {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ItemNotFoundOnDataBase, null);
                }
                // The note count is only fetched on request, saving the extra lookup when
                // getNoteCount is false.
                if (getNoteCount)
                {
                    // Calls the class's GetResourceNoteCount with the validated session id and the
                    // Entry ACL value cast to int.
                    resourceSummary.NoteCount = GetResourceNoteCount(sessionId, resourceIdentity, (int) AclType.Entry);
                }

            }
            catch (Exception ex)
            {
                // Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return resourceSummary;            
        }

        /// <summary>
        /// Requires a non-null identity with a non-empty Id before asking the reader for the groups
        /// that contain the resource.
        /// </summary>
        public ResourceIdentityCollection GetGroupsForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            ResourceIdentityCollection resourceGroups = null;

            try
            {
                // Validate Permissions
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // Read
                ResourceReader reader = new ResourceReader();
                resourceGroups = reader.GetGroupsForResource(resourceIdentity);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return resourceGroups;
        }

        /// <summary>
        /// No argument check is made, so a null or empty emailId reaches the reader unchanged. The
        /// result may hold several identities for one address.
        /// </summary>
        public ResourceIdentityCollection GetResourceIdentitiesUsingEmailId(string sessionId, string emailId)
        {
            ResourceIdentityCollection resourceIdentityCollection = null;
            
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                ResourceReader resourceReader = new ResourceReader();
                resourceIdentityCollection = resourceReader.GetResourceIdentitiesUsingEmailId(emailId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return resourceIdentityCollection;
        }
        /// <summary>
        /// Requires a non-null group identity with a non-empty Id. Only that Id string is passed to
        /// the reader.
        /// </summary>
        public WorkAllocationRuleEntity GetWorkAllocationRuleForGroup(string sessionId, ResourceIdentity groupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupId", groupIdentity.Id);
            // This empty entity is replaced by the reader's result, or discarded when a fault is
            // thrown.
            WorkAllocationRuleEntity workAllocationRule = new WorkAllocationRuleEntity();
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                /* Fetch */
                ResourceReader resourceReader = new ResourceReader();
                workAllocationRule = resourceReader.GetWorkAllocationRuleForGroup(groupIdentity.Id);
            }
            catch (Exception ex)
            {
                //Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return workAllocationRule;
        }
        /// <summary>
        /// Both ids must be non-empty. Changing a supervisor requires write permission on the
        /// Resource ACL.
        /// </summary>
        public void ModifySupervisor(string sessionId, string resourceId, string supervisorId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("supervisorId", supervisorId);
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.Resource, PermissionType.Write);

                ResourceWriter resourceWriter = new ResourceWriter();
                resourceWriter.ModifySupervisor(resourceId, supervisorId);



            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        /// <summary>
        /// Returns the reader's yes/no answer. The reader takes categoryId first and resourceId
        /// second, which matches this method's parameter order.
        /// </summary>
        public bool DoesResourceHasAccessToCategory(string sessionId, string categoryId, string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);

            bool access = false;
            try
            {
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ResourceReader reader = new ResourceReader();
                access = reader.DoesResourceHasAccessToCategory(categoryId, resourceId);


            }
            catch (Exception ex)
            {
                // Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return access;
        }

        /// <summary>
        /// Returns the reader's collection, not the one passed in. The input collection is only
        /// null-checked.
        /// </summary>
        public ResourceIdentityCollection GetResourcesEmailAddresses(string sessionId, ResourceIdentityCollection resources)
        {
            ArgumentValidator.ValidateForNotNull("resources", resources);

            ResourceIdentityCollection output = new ResourceIdentityCollection();

            try
            {
                // When no session id is given and the call is not running inside a WCF operation,
                // such as a call made from inside the server, the system session id is used so
                // validation can still proceed. A null id inside a WCF call is left for Validate
                // to deal with.
                if (sessionId == null && global::System.ServiceModel.OperationContext.Current == null)
                {
                    sessionId = GlobalSettings.SystemSessionId;
                }
                /* Validate Session */
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ResourceReader reader = new ResourceReader();
                output = reader.GetResourcesEmailAddresses(resources);

            }
            catch (Exception ex)
            {
                // Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return output;
        }
        /// <summary>
        /// Only null is rejected, so an empty categoryId reaches the writer. Beyond a valid
        /// session, no permission is demanded before the delete.
        /// </summary>
        public void DeleteResourcesInCategory(string sessionId,string categoryId)
        {
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);

            try
            {

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ResourceWriter resourceWriter = new ResourceWriter();
                resourceWriter.DeleteResourcesInCategory(categoryId);
                
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }


        /// <summary>
        /// Creates a case participant. The resource must carry a non-empty password and a valid
        /// email address before the session is even checked.
        /// </summary>
        public ResourceIdentity AddCaseParticipant(string sessionId, WorkerResource resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("password", resource.Password);
            ArgumentValidator.ValidateEmail("Email", resource.EmailAddress);

            ResourceIdentity identity = new ResourceIdentity();

            try
            {
                // The identity returned by Validate is the acting resource, and it is passed to
                // the processor with the new participant.
                ResourceIdentity sessionRes = SessionValidator.Validate(ref sessionId, false, AclType.Resource, PermissionType.Write);

                //Will throw PasswordValidation Exception
                ValidatePassword(resource.Password);

                // Runs only after ValidatePassword has succeeded, so a rejected password means
                // nothing is created.
                ResourceProcessor processor = new ResourceProcessor();
                identity = processor.AddCaseParticipant(resource, sessionRes);
            }
            catch (Exception ex)
            {
                // Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return identity;
        }
        /// <summary>
        /// Updates a case participant as the resource bound to the session. A password is optional
        /// here, unlike in AddCaseParticipant.
        /// </summary>
        public void UpdateCaseParticipant(string sessionId, WorkerResource resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateEmail("Email", resource.EmailAddress);

            try
            {
                var sessionRes = SessionValidator.ValidateSession(ref sessionId, false, AclType.Resource, PermissionType.Write);
                // Builds an identity holding only the session's ResourceId, which the processor
                // receives as the acting resource.
                ResourceIdentity ri = new ResourceIdentity() { Id = sessionRes.ResourceId };

                /* 
                 * When we update Email Notifications, PasswordChanged is false and We end up getting insufficient Rights exception in ValidatePassword function. 
                 * That's the reason why we only validate password if PasswordChanged is true.
                 */
                if (!String.IsNullOrEmpty(resource.Password) && resource.PasswordChanged == true)
                {
                    //Will throw PasswordValidation Exception
                    ValidatePassword(resource.Password);
                }

                ResourceProcessor processor = new ResourceProcessor();
                processor.UpdateCaseParticipant(resource, ri, sessionId);
            }
            catch (Exception ex)
            {
                // Handle  the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        
        /// <summary>
        /// The filter and its SearchText must be non-null. An empty SearchText passes and is
        /// handled by the reader.
        /// </summary>
        public ResourceSummaryCollection GetResourcesUsingSearchCriteria(string sessionId,ResourceSearchFilter resourceSearchFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceSearchFilter", resourceSearchFilter);
            ArgumentValidator.ValidateForNotNull("searchText", resourceSearchFilter.SearchText);


            ResourceSummaryCollection resColl = null;
            try
            {

                // Validate permissions
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                resColl = (new ResourceReader()).GetResourcesUsingSearchCriteria(resourceSearchFilter);
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return resColl;
        }


        /// <summary>
        /// Adds a member to a group after checking that both identities exist. The caller chooses
        /// whether members are validated.
        /// </summary>
        public void AddGroupResourceMember(string sessionId, ResourceIdentity groupResourceId, ResourceIdentity memberResourceId, bool validateMembers)
        {
            ArgumentValidator.ValidateForNotNull("groupResourceId", groupResourceId);
            ArgumentValidator.ValidateForNotNull("memberResourceId", memberResourceId);

            // These checks reject only a null Id, not an empty one. Existence is checked against
            // stored data below.
            ArgumentValidator.ValidateForNotNull("groupResourceId", groupResourceId.Id);
            ArgumentValidator.ValidateForNotNull("memberResourceId", memberResourceId.Id);

            try
            {
                // Validate session
                ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Resource, PermissionType.Write);

                ResourceReader rr = new ResourceReader();
                // Both lookups report a missing item with the same ItemNotFoundOnDataBase error,
                // so the caller cannot tell which id failed.
                if (!rr.ValidateResourceId(groupResourceId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ItemNotFoundOnDataBase, null);
                }

                // Validate the member
                if (!rr.ValidateResourceId(memberResourceId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ItemNotFoundOnDataBase, null);
                }
                
                // Create and save the group member
                ResourceProcessor engine = new ResourceProcessor();
                // Passes the session identity, the caller's validateMembers value and true as the
                // final flag. AddResourceToGroup below passes null, false and false in those
                // positions.
                engine.AddResourceToGroup(groupResourceId.Id, memberResourceId.Id, true, false, true, ResourceType.Unknown, validateMembers, sessionResourceIdentity, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Same goal as AddGroupResourceMember, but it demands no ACL permission, never validates
        /// members and reports a missing resource and a missing group with different error codes.
        /// </summary>
        public void AddResourceToGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity);
            ArgumentValidator.ValidateForNotNull("groupIdentity", groupIdentity.Id);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity.Id);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ResourceReader resourceReader = new ResourceReader();
                
                // The resource is looked up first, so a request where both are missing reports
                // InvalidResourceIdForResourceAssignment rather than ItemNotFoundOnDataBase.
                if (resourceReader.GetResourceDetails(resourceIdentity).Found)
                {
                    // Reaches the group lookup only when the resource exists, using the same
                    // reader instance.
                    if (resourceReader.GetResourceDetails(groupIdentity).Found)
                    {
                        ResourceProcessor resourceProcessor = new ResourceProcessor();

                        bool validateMembers = false;
                        
                        // No acting identity is passed and the final flag is false, unlike the
                        // call in AddGroupResourceMember.
                        resourceProcessor.AddResourceToGroup(groupIdentity.Id, resourceIdentity.Id, true, false, true, ResourceType.Unknown, validateMembers, null, false);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ItemNotFoundOnDataBase, null);
                    }

                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceIdForResourceAssignment, null);
                }
            }
            catch (Exception ex)
            {
                // Handle the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Sets a skill level for a resource on a process and returns the DateTime the writer
        /// reports. Both identities need non-empty Ids, and the skill level must be non-null.
        /// Comments are not checked.
        /// </summary>
        public DateTime ApplySkillLevelToResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processId, SkillLevel skillLevel, string comments, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId valid", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processId", processId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId valid", processId.Id);
            ArgumentValidator.ValidateForNotNull("skillLevel", skillLevel);
            try
            {
                /* Validate Session */
                ResourceIdentity sessionResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Skills, PermissionType.Write);

                // The return inside the try block means a writer failure still goes through the
                // catch and comes out as a processed fault.
                return new ResourceWriter().ApplySkillLevelToResourceAndProcess(sessionResourceIdentity, resourceIdentity, processId, skillLevel, comments, overwrite);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

    }
}
