/*
 * Exposes work queue definition operations as a WCF service that allows, but does not require,
 * ASP.NET compatibility. Most operations follow the same pattern. They check their arguments for
 * null or empty values, validate the session against an ACL area and a minimum permission, then
 * hand the work to a newly created WorkQueueDefinitionReader or WorkQueueDefinitionWriter. Any
 * exception is turned into a fault through ExceptionHandler. Reads that return named items
 * localise them unless the session logged on in process or through the workflow site. The class
 * keeps no fields, so one call shares no state with another.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Service operations for work queue definitions.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class WorkQueueDefinitionService : DefaultServiceBehavior, IWorkQueueDefinitionService
    {
        /// <summary>
        /// Adds a work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        public void AddWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool isImport, bool overwrite)
        {
            try
            {
                // The null check runs before session validation, so a missing definition is
                // reported as an argument error even when the session is also invalid. Either
                // failure still leaves through the catch below as a fault.
                ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

                // Requires ReadWrite on the work queue definitions ACL. The session id is passed
                // by ref, so Validate can replace the value held in sessionId for the rest of the
                // method. The resource identity it returns is not needed here.
                SessionValidator.Validate(ref sessionId, false, AclType.WORKQUEUEDEFINITIONS, PermissionType.ReadWrite);

                Core.WorkQueueDefinitions.WorkQueueDefinitionWriter workQueueDefinitionWriter = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                // The rollback log starts as null and is passed to the writer by ref. Whatever the
                // writer assigns to it is dropped when this method returns, because the service
                // does not pass it on.
                RollbackLog rollbackLog = null;
                // isImport and overwrite reach the writer unchanged. This method gives neither
                // flag any meaning of its own.
                workQueueDefinitionWriter.AddWorkQueueDefinition(workQueueDefinition, isImport, overwrite, ref rollbackLog);
            }
            catch (Exception exception)
            {
                // Every exception raised in the try goes through ProcessExceptionAsFault,
                // including validation failures and user exceptions, and the exception it returns
                // is thrown. Callers therefore receive a fault rather than the raw exception. Most
                // operations below end with this same catch.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Copy a Work Queue Definition includes work queue definition and its localisation
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The Work Queue Definition Identity</param>
        public WorkQueueDefinitionIdentity CopyWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.WORKQUEUEDEFINITIONS, PermissionType.ReadWrite);

                // The source id is taken from the argument into a LocalisationIdentity before the
                // definition is read. This object later fetches the source's localisation strings
                // and marks which entries to re-key, after the loaded definition's own Identity.Id
                // has been cleared.
                Model.Server.LocalisationIdentity identity = new Model.Server.LocalisationIdentity();
                identity.Id = workQueueDefinitionIdentity.Id;

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitions.WorkQueueDefinitionReader();
                // The stored definition is read so that the same object can be renamed and added
                // again as the copy.
                Model.WorkQueueDefinitions.WorkQueueDefinition workQueueDefinition = workQueueDefinitionReader.GetWorkQueueDefinition(workQueueDefinitionIdentity);

                // A blank id on the loaded definition is treated as a failed lookup. No copy is
                // made and copyWorkQueueDefinitionFailed is raised, which the catch below still
                // converts into a fault.
                if (!string.IsNullOrWhiteSpace(workQueueDefinition.Identity.Id))
                {
                    // Update name
                    workQueueDefinition.Identity.Id = null;
                    // The id is cleared just before this line so that the loaded object no longer
                    // stands for the source. The name is then replaced with one the reader derives
                    // from the source identity and the definition's category, so the copy can be
                    // stored next to the original.
                    workQueueDefinition.Identity.Name = workQueueDefinitionReader.GetUniqueWorkQueueDefinitionName(workQueueDefinitionIdentity, workQueueDefinition.CategoryIdentity, 1); // by default add there is no old name to compare

                    // Add work queue definition
                    WorkQueueDefinitions.WorkQueueDefinitionWriter workQueueDefinitionWriter = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                    // The rollback log again starts as null and is discarded after the add, as in
                    // AddWorkQueueDefinition.
                    Model.Package.RollbackLog rollbackLog = null;
                    // The copy is added with isImport and overwrite both false. After this call
                    // the code reads Identity.Id as the copy's id, so it depends on the writer
                    // setting that id on the object it was given.
                    workQueueDefinitionWriter.AddWorkQueueDefinition(workQueueDefinition, false, false, ref rollbackLog);
                    
                    // Copy localisation
                    LocalisationStringsCollection localStringsCollection = new LocalisationStringsCollection();
                    // Loads the localisation groups stored under the source id. These same objects
                    // are edited in place and then saved under the copy's id, so nothing is copied
                    // field by field.
                    localStringsCollection = new ServerReader().GetLocalisationStrings(identity);
                    // In each group, the first string whose Id equals the source id is re-pointed
                    // to the copy's id. The break ends the scan of that group only, so later
                    // groups are still visited. Example: groups [x, src] and [src, y] become [x,
                    // new] and [new, y].
                    foreach (LocalisationStrings locStrings in localStringsCollection)
                    {
                        foreach (LocalisedString locString in locStrings.LocalisedStrings)
                        {
                            if (locString.Id == identity.Id)
                            {
                                locString.Id = workQueueDefinition.Identity.Id;
                                break;
                            }
                        }
                    }

                    // The save target is the copy's id with language "base" and owner type work
                    // queue definitions. The re-keyed strings are therefore written as the copy's
                    // own localisation.
                    LocalisationIdentity id = new LocalisationIdentity();
                    id.Id = workQueueDefinition.Identity.Id;
                    id.Language = "base";
                    id.OwnerType = OwnerType.WORKQUEUEDEFINITIONS;
                    ServerWriter serverWriter = new ServerWriter();
                    // Saving localisation requires a second session check, against the ADMIN ACL
                    // with ReadWrite, and its resource identity is passed to
                    // SaveLocalisationStrings. This check runs after the writer has already added
                    // the copy. A session without that access therefore gets a fault at this
                    // point, after the add.
                    var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.ADMIN, PermissionType.ReadWrite);
                    serverWriter.SaveLocalisationStrings(resourceIdentity, id, localStringsCollection, false);
                    // Returns the copy's identity, holding the new id and the new name, not the
                    // source identity passed in.
                    return workQueueDefinition.Identity;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.copyWorkQueueDefinitionFailed, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes a work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        public void DeleteWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

                // Authorisation takes two steps. The session must have ReadWrite on the work queue
                // definitions ACL, and the resource identity returned by that check must then have
                // at least ReadWrite access to this particular definition id. Passing the ACL
                // check alone does not allow the deletion.
                if (!Enums.IsPermissionAtLeastReadWrite(SessionValidator.GetArtifactAccess((SessionValidator.Validate(ref sessionId, false, AclType.WORKQUEUEDEFINITIONS, PermissionType.ReadWrite)), AccessType.Resource, workQueueDefinitionIdentity.Id)))
                {
                    // Raised as a user exception, then turned into a fault by the catch below like
                    // any other failure.
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
                }

                Core.WorkQueueDefinitions.WorkQueueDefinitionWriter workQueueDefinitionWriter = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                // The two further writer arguments, false and null, are fixed by this service, so
                // callers cannot set them.
                workQueueDefinitionWriter.DeleteWorkQueueDefinition(workQueueDefinitionIdentity, false, null);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Get work queue definitions.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionFilter">The work queue definition filter.</param>
        /// <returns>Work Queue Definition Identity collection.</returns>
        public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(string sessionId, WorkQueueDefinitionFilter workQueueDefinitionFilter)
        {
            // Starts as an empty collection so the variable has a value for the return after the
            // try. Any failure throws instead of returning, so this empty collection is not what a
            // failed call produces.
            WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection = new WorkQueueDefinitionIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionFilter", workQueueDefinitionFilter);

                // Validate3 returns the whole session data rather than only the resource identity,
                // because the logon protocol is needed below to decide on localisation.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.ANY, PermissionType.ReadOnly);

                // The filter's resource is always overwritten with the session's resource. Any
                // value set by the caller is therefore ignored, and the results are scoped to the
                // resource that owns the session.
                workQueueDefinitionFilter.ResourceIdentity = sessionData.ResourceIdentity;

                CategoryAccessor categoryAccessor = new CategoryAccessor();
                // Category access is checked for the session's resource before any query runs. The
                // filter's category is passed exactly as the caller set it.
                categoryAccessor.CheckCategoryAccess(workQueueDefinitionFilter.Category, workQueueDefinitionFilter.ResourceIdentity);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                workQueueDefinitionIdentityCollection = workQueueDefinitionReader.GetWorkQueueDefinitions(workQueueDefinitionFilter);

                // Localisation runs only when the logon protocol is neither InProcess nor
                // WorkFlowSite. Example: a session with LogOnProtocol.InProcess receives the
                // identities exactly as the reader returned them.
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.InProcess && sessionData.LogOnProtocol != LogOnProtocol.WorkFlowSite)
                {
                    Core.Localization.LocalizationHelper.LocalizeWorkQueueDefinitionIdentityCollection(workQueueDefinitionIdentityCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinitionIdentityCollection;
        }

        /// <summary>
        /// Get the fields for the specified work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>Work queue definition field collection.</returns>
        public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
            try
            {
                // Any resource with ReadOnly access passes. No per-definition access check is made
                // before the fields are read.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                workQueueDefinitionFieldCollection = workQueueDefinitionReader.GetFieldDetailsForDefinition(workQueueDefinitionIdentity);

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.InProcess && sessionData.LogOnProtocol != LogOnProtocol.WorkFlowSite)
                {
                    // The fields are wrapped in a temporary definition because the localisation
                    // helper takes a whole definition. The wrapper is then discarded, so the
                    // returned collection holds localised text only through the field objects it
                    // shares with the wrapper.
                    WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
                    workQueueDefinition.Identity = workQueueDefinitionIdentity;
                    workQueueDefinition.Fields = workQueueDefinitionFieldCollection;
                    Core.Localization.LocalizationHelper.LocalizeWorkQueueDefinition(workQueueDefinition);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinitionFieldCollection;
        }

        /// <summary>
        /// Get the fields for the specified work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>Work queue definition field collection.</returns>
        public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinitionName(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
            try
            {
                // Unlike the method above, this one validates only the resource identity and
                // returns the fields without localisation, whatever the logon protocol.
                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                // The whole identity object is handed to the reader. This method does not choose
                // which of its members the lookup uses.
                workQueueDefinitionFieldCollection = workQueueDefinitionReader.GetFieldDetailsForDefinitionName(workQueueDefinitionIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinitionFieldCollection;
        }


        /// <summary>
        /// Get the specified work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="workTypeOptions">Specifies filtering criteria for the selection of workflows.</param>
        /// <returns>Work Queue Definition.</returns>
        public WorkQueueDefinition GetWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkTypeOptions workTypeOptions)
        {
            WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

                ArgumentValidator.ValidateForNotNull("workTypeOptions", workTypeOptions);

                // Validate3 is used so that both the session's resource and its logon protocol are
                // available below.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.ANY, PermissionType.ReadOnly);

                // The session's access to this definition id is read before the definition is
                // loaded. It is always stored on the result, even when it is not enforced.
                PermissionType permission = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.Resource, workQueueDefinitionIdentity.Id);
                // The access check is enforced only when ApplyMaintenanceAccess is set. Example:
                // with the flag false and a permission below ReadOnly, the definition is still
                // read and returned, and ResourcePermissionType carries that permission for the
                // caller to act on.
                if (workTypeOptions.ApplyMaintenanceAccess && !Enums.IsPermissionAtLeastReadOnly(permission))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
                }

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                workQueueDefinition = workQueueDefinitionReader.GetWorkQueueDefinition(workQueueDefinitionIdentity);

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.InProcess && sessionData.LogOnProtocol != LogOnProtocol.WorkFlowSite)
                {
                    Core.Localization.LocalizationHelper.LocalizeWorkQueueDefinition(workQueueDefinition);
                }

                // Assigned last, so the permission computed above is what the caller sees and
                // replaces any value the reader placed on the object.
                workQueueDefinition.ResourcePermissionType = permission;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinition;
        }

        /// <summary>
        /// Gets the Work Queue Definition metadata in XML format.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionId">Work Queue Definition id.</param>
        /// <returns>XML string representing the work queue definition.</returns>
        public string GetWorkQueueMetadata(string sessionId, string workQueueDefinitionId)
        {
            string WorkQueueMetadataXML = string.Empty;
            try
            {
                // The id must be non-null and non-empty. On any failure the method throws, so an
                // empty string is returned only if the reader itself produced one.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueDefinitionId", workQueueDefinitionId);
                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                WorkQueueMetadataXML = workQueueDefinitionReader.GetWorkQueueMetadata(workQueueDefinitionId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return WorkQueueMetadataXML;
        }

        /// <summary>
        /// Looks up metadata by definition name instead of by id. Apart from the argument it
        /// validates and the reader call it makes, it follows GetWorkQueueMetadata step for step.
        /// </summary>
        public string GetWorkQueueMetadataForName(string sessionId, string workQueueDefinitionName)
        {
            string WorkQueueMetadataXML = string.Empty;
            try
            {
                // Rejects a null or empty name before the session check. ReadOnly on any ACL is
                // enough to read the metadata.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueDefinitionName", workQueueDefinitionName);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                WorkQueueMetadataXML = workQueueDefinitionReader.GetWorkQueueMetadataForName(workQueueDefinitionName);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return WorkQueueMetadataXML;
        }

        /// <summary>
        /// Get a work queue definition name using its id.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The Work Queue Definition Identity object.</param>
        /// <returns>Work queue definition name.</returns>
        public WorkQueueDefinitionIdentity GetWorkQueueDefinitionNameForId(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            WorkQueueDefinitionIdentity workQueueDefinitionIdentityResult = new WorkQueueDefinitionIdentity();
            try
            {
                // Only the identity object is checked. The reader's result replaces the empty
                // identity created above, and a new object is returned rather than the argument.
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                workQueueDefinitionIdentityResult = workQueueDefinitionReader.GetWorkQueueDefinitionNameForId(workQueueDefinitionIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinitionIdentityResult;
        }

        /// <summary>
        /// Get a work queue definitionid & undatedon using job id.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="jobIdentity">The job identity object.</param>
        /// <returns>Work Queue Definition Id.</returns>
        public WorkQueueDefinitionSummary GetDefinitionIdAndUpdateIdForJob(string sessionId, JobIdentity jobIdentity)
        {
            WorkQueueDefinitionSummary areaDefinition = new WorkQueueDefinitionSummary();
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                // Both the identity and its Id must be present before the session is validated,
                // since the reader is asked about this specific job.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentityId", jobIdentity.Id);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                // The reader's summary is returned as it comes, with no localisation and no
                // per-definition access check.
                areaDefinition = workQueueDefinitionReader.GetDefinitionIdAndUpdateIdForJob(jobIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return areaDefinition;
        }

        /// <summary>
        /// Applies the same checks as GetDefinitionIdAndUpdateIdForJob but returns only the
        /// identity the reader gives for the job.
        /// </summary>
        public WorkQueueDefinitionIdentity GetDefinitionIdForJob(string sessionId, JobIdentity jobIdentity)
        {
            WorkQueueDefinitionIdentity workQueueDefinition = new WorkQueueDefinitionIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentityId", jobIdentity.Id);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                workQueueDefinition = workQueueDefinitionReader.GetDefinitionIdForJob(jobIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinition;
        }

        /// <summary>
        /// Get the areaDefinitionName based on the specified work queue definition id
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueName">The work queue definition identity</param> 
        public WorkQueueDefinitionIdentity GetWorkQueueDefinitionId(string sessionId, WorkQueueDefinitionIdentity workQueueName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueName);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                // The reader's return value is not kept. The method returns the same instance it
                // received, so the caller sees only what that object holds after the reader call.
                workQueueDefinitionReader.GetWorkQueueDefinitionId(workQueueName);

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueName;
        }

        /// <summary>
        /// Get a work queue definitions name for the specified process (map) including referenced definition.
        /// This should be called when creating new process instance.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Work queue definition identity.</returns>
        public WorkQueueDefinitionIdentity GetDefinitionNameForMap(string sessionId, ProcessIdentity processIdentity)
        {
            // Starts as an empty identity. This empty identity is what the caller receives when
            // the reader raises a user exception with ErrorCode.zero before a result is assigned.
            WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity", processIdentity.Id);

                // Requires EXECUTE on the workflows ACL, a different area and permission from most
                // operations in this class.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.WORKFLOWS, PermissionType.EXECUTE);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                workQueueDefinitionIdentity = workQueueDefinitionReader.GetDefinitionNameForMap(processIdentity);
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.InProcess && sessionData.LogOnProtocol != LogOnProtocol.WorkFlowSite)
                {
                    // Localises through a throwaway definition that wraps the identity. Any
                    // localised name reaches the caller only through the identity object the
                    // wrapper shares.
                    Core.Localization.LocalizationHelper.LocalizeWorkQueueDefinition(new WorkQueueDefinition { Identity = workQueueDefinitionIdentity });
                }
            }
            catch (UserException ex)
            {
                // A user exception carrying ErrorCode.zero is swallowed, and execution falls
                // through to the return. Any other user exception becomes a fault here. Because
                // this catch comes before the general one, user exceptions never reach the generic
                // handler.
                if (!ex.ErrorCode.Equals(ErrorCode.zero))
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return workQueueDefinitionIdentity;
        }

        /// <summary>
        /// Get data entry field names and references for the specified work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>Work queue definition field collection.</returns>
        public WorkQueueDefinitionFieldCollection GetFieldNamesForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                // The reader's collection is returned unchanged, without localisation and without
                // a per-definition access check.
                workQueueDefinitionFieldCollection = workQueueDefinitionReader.GetFieldNamesForDefinition(workQueueDefinitionIdentity); ;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinitionFieldCollection;
        }

        /// <summary>
        /// Get the work queue definition last updated date/time.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>DateTime object.</returns>
        public DateTime GetLastUpdateDateTimeForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);
                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                // Returns the reader's value from inside the try. With no default value declared,
                // every path either returns this value or throws a fault.
                return workQueueDefinitionReader.GetLastUpdateDateTimeForDefinition(workQueueDefinitionIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Get the processes associated with the specified work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>Process Summary Collection</returns>
        public ProcessSummaryCollection GetMapAssociationsForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            ProcessSummaryCollection mapSummaryCollection = new ProcessSummaryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
                // Both the identity and its Id must be present before the session is checked.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionIdentity.Id);

                // Requires EXECUTE on the work queue definitions ACL rather than the ReadOnly
                // access on any ACL used by most reads here.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.WORKQUEUEDEFINITIONS, PermissionType.EXECUTE);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                mapSummaryCollection = workQueueDefinitionReader.GetMapAssociationsForDefinition(workQueueDefinitionIdentity);
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.InProcess && sessionData.LogOnProtocol != LogOnProtocol.WorkFlowSite)
                {
                    // Localises the process summaries, not the definition, under the same logon
                    // protocol rule as the other reads.
                    Core.Localization.LocalizationHelper.LocalizeProcessSummaryCollection(mapSummaryCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return mapSummaryCollection;
        }

        /// <summary>
        /// Get scopes (if any) for each field in the specified work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinition">The work queue definition identity.</param>
        /// <returns>Work queue definition field collection.</returns>
        public WorkQueueDefinitionFieldCollection GetScopeForFieldInDefinition(string sessionId, WorkQueueDefinition workQueueDefinition)
        {
            WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
                // Both the definition object and its Id must be present. Both failures report the
                // argument under the same name.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueDefinition", workQueueDefinition.Id);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                workQueueDefinitionFieldCollection = workQueueDefinitionReader.GetScopeForFieldInDefinition(workQueueDefinition);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinitionFieldCollection;
        }


        /// <summary>
        /// Gets all Work Queue Definitions for the given resource.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="categoryIdentity">The category.</param>
        /// <param name="resourceIdentity">The Resource.</param>      
        /// <returns>A WorkQueueDefinitionIdentityCollection object.</returns>
        public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitionsForResource(string sessionId, CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity)
        {
            // These checks run before the try. A null category or resource therefore raises its
            // validation exception without passing through ProcessExceptionAsFault, unlike the
            // argument checks in the other operations.
            ArgumentValidator.ValidateForNotNull("CategoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection = new WorkQueueDefinitionIdentityCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader reader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                // The reader is given the category and resource passed in as arguments, not the
                // resource of the validated session.
                workQueueDefinitionIdentityCollection = reader.GetWorkQueueDefinitionsForResource(categoryIdentity, resourceIdentity);

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workQueueDefinitionIdentityCollection;
        }

        /// <summary>
        /// Updates a work queue definition.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <returns>True is succesful.</returns>
        public Boolean UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite, UpdateWorkQueueDefinitionOptions updateOptions)
        {
            // Stays false only when the writer returns false. Every failure throws rather than
            // returning false.
            Boolean updated = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

                ArgumentValidator.ValidateForNotNull("updateOptions", updateOptions);

                // Uses the same two-step check as DeleteWorkQueueDefinition. The session needs
                // ReadWrite on the ACL, and then at least ReadWrite access to this definition's
                // Id.
                PermissionType rights = SessionValidator.GetArtifactAccess((SessionValidator.Validate(ref sessionId, false, AclType.WORKQUEUEDEFINITIONS, PermissionType.ReadWrite)), AccessType.Resource, workQueueDefinition.Id);

                if (!Enums.IsPermissionAtLeastReadWrite(rights))
                {
                        throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
                }

                QuickAppService quickAppService = new QuickAppService();
                // The quick workflow solution is looked up before the update. A null result means
                // the definition belongs to no such solution, and nothing is removed afterwards.
                Model.QuickApps.QuickAppIdentity quickAppIdentity = quickAppService.IsArtefactInQuickWorkflowSolution(QuickWorkflowSolutionArtefactType.WORKQUEUEDEFINITION, workQueueDefinition.Identity.Id);

                Core.WorkQueueDefinitions.WorkQueueDefinitionWriter workQueueDefinitionWriter = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                // The last writer argument is fixed to false by this service. The boolean the
                // writer returns becomes this method's result.
                updated = workQueueDefinitionWriter.UpdateWorkQueueDefinition(workQueueDefinition, overwrite, false);

                // The quick app is deleted only when three conditions hold. The definition belongs
                // to one, the caller asked to remove the association, and the update is not part
                // of publishing that solution. Example: RemoveQuickWorkflowSolutionAssociation
                // true with IsQuickWorkflowSolutionPublish true keeps the quick app.
                if (quickAppIdentity != null && updateOptions.RemoveQuickWorkflowSolutionAssociation && !updateOptions.IsQuickWorkflowSolutionPublish)
                {
                    // Runs after the writer has returned, using the session id as possibly updated
                    // by Validate. If this deletion fails, the caller gets a fault even though the
                    // update call has already completed.
                    quickAppService.DeleteQuickApp(sessionId, quickAppIdentity, true, false, false);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return updated;
        }

        /// <summary>
        /// Add work queue definition variables to a specified job's workdata_xref table if they do not already exist.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="jobIdentity">The current process identity.</param> 
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="variableCollection">The collection of variables to add.</param>
        /// <param name="updateJobIdentity">The job identity when variables are not associated with the current work queue definition.</param>
        /// <param name="deleteDataFirst">Indicates if the dataize=0 record is to be deleted first.</param>
        public void AddWorkQueueDefinitionVariablesToJob(string sessionId, JobIdentity jobIdentity,
                                                         WorkQueueDefinitionIdentity workQueueDefinitionIdentity,
                                                         VariableCollection variableCollection,
                                                         JobIdentity updateJobIdentity,
                                                         bool deleteDataFirst)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
                ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
                // All four object arguments must be non-null, including updateJobIdentity. None of
                // their ids are checked for empty here.
                ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);

                // Adding variables to a job requires ReadWrite on the work queue definitions ACL.
                SessionValidator.Validate(ref sessionId, false, AclType.WORKQUEUEDEFINITIONS, PermissionType.ReadWrite);

                Core.WorkQueueDefinitions.WorkQueueDefinitionWriter writer = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                // Every argument, including deleteDataFirst, reaches the writer unchanged.
                writer.AddWorkQueueDefinitionVariablesToJob(jobIdentity, workQueueDefinitionIdentity, variableCollection, updateJobIdentity, deleteDataFirst);

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Updates a specific variable for a specified job.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="jobIdentity">The job id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="variable">The variable.</param>
        public void UpdateWorkQueueDefinitionVariableForJob(string sessionId, JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, Variable variable)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
                ArgumentValidator.ValidateForNotNull("Variable", variable);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                // Both ids must be non-empty. variable.Identity is read without its own null
                // check, so a null Identity fails inside the try and is returned as a fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("VariableId", variable.Identity.Id);

                // This write needs only ReadOnly on any ACL, unlike
                // AddWorkQueueDefinitionVariablesToJob, which requires ReadWrite on the work queue
                // definitions ACL.
                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionWriter writer = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                writer.UpdateWorkQueueDefinitionVariableForJob(jobIdentity, workQueueDefinitionIdentity, variable);

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Update the work queue variables for all variables for a job once it has been released.
        /// Only update the variables associated with the current work queue definition in the CaptiveJobSxess.
        /// If the job is part of a project then also carry the ownerId, otherwise update only variables for the specified job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="updateJobIdentity">The job to be released.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="jobIdentity">The identity of the new job.</param>
        /// <param name="variableCollection">The VariableCollection of job variables.</param>
        public void UpdateWorkQueueDefinitionVariablesForJob(string sessionId, bool singleOwnerId, JobIdentity updateJobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, JobIdentity jobIdentity, VariableCollection variableCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("UpdateId", updateJobIdentity.Id);
                // Both job identities need non-empty ids. The work queue definition identity and
                // the variable collection are checked only for null.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                // As in UpdateWorkQueueDefinitionVariableForJob, ReadOnly on any ACL is enough for
                // this write.
                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionWriter writer = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                // singleOwnerId is passed straight to the writer. This method does not inspect it.
                writer.UpdateWorkQueueDefinitionVariablesForJob(singleOwnerId, updateJobIdentity, workQueueDefinitionIdentity, jobIdentity, variableCollection);

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Transfer a work queue definition from the database to a file.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        public void TransferWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

                // The transfer needs only ReadOnly on any ACL. The definition passed in goes to
                // the writer as given, with no per-definition access check.
                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionWriter workQueueDefinitionWriter = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
                workQueueDefinitionWriter.TransferWorkQueueDefinition(workQueueDefinition);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Get all the work queue definitions for the session's resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>The work queue definition collections.</returns>
        public WorkQueueDefinitionCollection GetWorkQueueDefinitionCollection(string sessionId,WorkQueueDefinitionIdentity workQueueDefinitionIdentity )
        {
            WorkQueueDefinitionCollection workQueueDefinitionCollection = new WorkQueueDefinitionCollection();
            try
            {
                // The identity argument must be non-null but is not passed to the reader.
                ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.WorkQueueDefinitions.WorkQueueDefinitionReader workQueueDefinitionReader = new Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                // The collection is selected by the resource identity that the session check
                // returned, so it depends only on the session.
                workQueueDefinitionCollection = workQueueDefinitionReader.GetWorkQueueDefinitionCollection(resourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return workQueueDefinitionCollection;
        }

        /// <summary>
        /// Get the work patterns for the resource.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>WorkPatternsCollection.</returns>
        public DalsaTix.Core.Model.Resources.WorkPatternCollection GetWorkPatternsForResource(string sessionId, DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity)
        {
            Core.Model.Resources.WorkPatternCollection workPatternsCollection = new Core.Model.Resources.WorkPatternCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.ReadOnly);

                Core.Resource.ResourceReader resourceReader = new Core.Resource.ResourceReader();
                // Only the id of the resource argument goes to ResourceReader. The work patterns
                // come from the resource side, not from a work queue definition reader.
                workPatternsCollection = resourceReader.GetWorkPatternsForResource(resourceIdentity.Id);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return workPatternsCollection;
        }
    }
}
