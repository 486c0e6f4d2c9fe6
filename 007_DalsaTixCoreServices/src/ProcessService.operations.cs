/*
 * Process design operations of the service. Each method validates the caller's session with
 * SessionValidator. It then forwards its arguments to a ProcessReader, ProcessWriter or
 * VariableReader created for that one call, and returns that object's result either unchanged or
 * with light conversion. Only the delete operations ask for Workflow delete rights, and only
 * GetMapContents asks for read rights; the rest pass AclType.None and PermissionType.None. No
 * state is kept between calls. Every method wraps its work in a single try block, and any
 * exception raised there, whether from validation, argument checks or the reader or writer, goes
 * to ExceptionHandler.ProcessExceptionAsFault, which returns the exception the method throws in
 * its place.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Users;
    using DalsaTix.Core.Variables;
    using DeleteArtefactOptions = DalsaTix.Core.Model.CaptureSolutions.DeleteArtefactOptions;

    /// <summary>
    /// The process design operations of the contract that hand straight on to the process reader
    /// and writer.
    /// </summary>
    public partial class ProcessService
    {
        /// <summary>
        /// Deletes a process map once the session passes the Workflow delete check. The
        /// ResourceIdentity returned by validation goes to the writer along with the map identity
        /// and forceDelete.
        /// </summary>
        public void DeleteMap(string sessionId, ProcessIdentity processIdentity, bool forceDelete, DeleteArtefactOptions options)
        {
            try
            {
                // sessionId is passed by ref, so Validate can change the local copy; nothing after
                // this line reads it.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Delete);
                new ProcessWriter().DeleteMap(processIdentity, resourceIdentity, forceDelete);
            }
            catch (System.Exception ex)
            {
                // The exception returned by ProcessExceptionAsFault is thrown instead of ex, so
                // callers receive what it builds rather than the raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes one skin under the same Workflow delete check as DeleteMap.
        /// </summary>
        public void DeleteSkin(string sessionId, SkinIdentity skin, bool forceDelete)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Delete);
                // The writer's last argument is fixed at false here; only forceDelete comes from
                // the caller.
                new ProcessWriter().DeleteSkin(skin, resourceIdentity, forceDelete, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the skins of a process template under the Workflow delete check.
        /// </summary>
        public void DeleteSkins(string sessionId, ProcessTemplate processTemplate)
        {
            try
            {
                // The identity returned by validation is not kept here, unlike in DeleteMap and
                // DeleteSkin; the writer receives only the template.
                SessionValidator.Validate(ref sessionId, false, AclType.Workflow, PermissionType.Delete);
                new ProcessWriter().DeleteSkins(processTemplate);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read-only query answered by the process reader for the given map.
        /// </summary>
        public bool DoesMapUseDynamicServiceStandards(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().DoesMapUseDynamicServiceStandards(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the skin's export as the string the process reader produces.
        /// </summary>
        public string ExportProcessSkin(string sessionId, SkinIdentity skinToExport)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // The Skin is built from the identity's Id, Name and Version only; every other
                // Skin member keeps the value a new Skin starts with.
                var skin = new Skin();
                skin.SkinId = skinToExport.Id;
                skin.SkinName = skinToExport.Name;
                skin.Version = skinToExport.Version;
                return new ProcessReader().ExportProcessSkin(skin);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The contract carries both the access type and the result as short values.
        /// </summary>
        public short GetAccessPermission(string sessionId, ProcessIdentity processIdentity, string resourceId, short accessType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // Casting a short to AccessType does not check that the value is a defined member,
                // so an unknown number reaches the reader unchanged. The reader's result is
                // narrowed back to short.
                return (short)new ProcessReader().GetAccessPermission(processIdentity, resourceId, (AccessType)accessType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public PerformanceDetails GetProcessPerformanceStats(string sessionId, PerformanceDetails performanceDetails)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // The repository reads the archive database when finished jobs are archived, and
                // the procedure must be the one of that database.
                string storedProcName = GlobalSettings.ServerSettings.ArchiveFinishedJobs
                    ? GeneralConstants.FinishedJobsProcessPerformanceStatStoreProcedure
                    : GeneralConstants.MainProcessPerformanceStatStoreProcedure;
                // The reader receives the caller's performanceDetails together with the procedure
                // name chosen above.
                return new ProcessReader().GetProcessPerformanceStats(performanceDetails, storedProcName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the processes the reader reports as associated with the given one.
        /// </summary>
        public ProcessAssociationCollection GetAllAssociatedProcesses(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetAllAssociatedProcesses(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Looks up, through the process reader, the process activities linked to a business rule.
        /// </summary>
        public ProcessActivityIdentityCollection GetBusinessRuleProcessAssociations(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetBusinessRuleProcessAssociations(businessRuleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the case event associations the reader holds for the process.
        /// </summary>
        public EventAssociationCollection GetCaseEventAssociations(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetCaseEventAssociations(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the case milestone associations the reader holds for the process.
        /// </summary>
        public MilestoneAssociationCollection GetCaseMilestoneAssociations(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetCaseMilestoneAssociations(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Entities are read from a ProcessSummary rather than from a ProcessIdentity.
        /// </summary>
        public SPPEntityDefinitionCollection GetEntities(string sessionId, ProcessSummary processSummary)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetEntities(processSummary);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the events the reader lists for the process.
        /// </summary>
        public ProcessEventCollection GetProcessEvents(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetProcessEvents(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The contract name GetSkinSummary maps onto the reader's GetSkinsSummary.
        /// </summary>
        public SkinSummary2Collection GetSkinSummary(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetSkinsSummary(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Combines two readers: the process reader supplies the summary and the variable reader
        /// produces the result.
        /// </summary>
        public VariableSummaryCollection GetSkinRuleVariables(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                // The new template carries only Id, Name and the summary; its other members keep
                // the values of a new ProcessTemplate.
                var processTemplate = new ProcessTemplate();
                processTemplate.Id = processIdentity.Id;
                processTemplate.Name = processIdentity.Name;
                // The process's summary, as GetSkinRuleVariables' other callers give it (it names the case whose skin variables are added).
                processTemplate.ProcessSummary = new ProcessReader().GetProcessSummary(processIdentity);
                // Must come after the summary assignment, since the template is passed with
                // whatever summary it holds at call time.
                return new VariableReader().GetSkinRuleVariables(processTemplate);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads each process map export in importMapsInfo and returns the names of the maps it holds.
        /// </summary>
        public string[] GetMapContents(string sessionId, string[] importMapsInfo)
        {
            try
            {
                // The session must pass the combined ModifyAcl | View flags with Read permission,
                // a narrower check than the None/None used by the other reads in this class.
                SessionValidator.Validate(ref sessionId, false, AclType.ModifyAcl | AclType.View, PermissionType.Read);
                // Runs after the session check. A null array is rejected, but null entries inside
                // it are not checked here.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("importMapsInfo", importMapsInfo);
                // One reader parses every export in turn.
                var processReader = new ProcessReader();
                var mapNames = new System.Collections.Generic.List<string>();
                // Names are appended in input order with no de-duplication. For example, exports
                // holding maps A, B and B give ["A", "B", "B"], and an empty array gives an empty
                // result.
                foreach (string mapsXml in importMapsInfo)
                {
                    foreach (ProcessIdentity process in processReader.GetMapsInXml(mapsXml).Processes)
                    {
                        mapNames.Add(process.Name);
                    }
                }

                return mapNames.ToArray();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the dependencies the reader computes for one map.
        /// </summary>
        public ProcessDependencies GetMapDependencies(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetMapDependencies(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// All filter arguments go to the reader as given; none is checked here.
        /// </summary>
        public ProcessDataCollection GetMapsForUserUsingCategory(string sessionId, string resourceId, AccessType accessType, bool allVersions, string categoryId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetMapsForUserUsingCategory(resourceId, accessType, allVersions, categoryId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ProcessTemplateCollection GetProcessTemplates(string sessionId, ProcessTemplateFilter processTemplateFilter)
        {
            try
            {
                // The filter's ResourceIdentity is overwritten with the identity returned by
                // validation, which changes the caller's object. A null filter fails inside the
                // try and so surfaces as a fault.
                processTemplateFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetProcessTemplates(processTemplateFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the predictive model entity the reader holds for the map.
        /// </summary>
        public PredictiveModelEntity GetPredictiveRules(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetPredictiveRules(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes a bare process id string rather than a ProcessIdentity.
        /// </summary>
        public ProcessDataSummaryEntity GetProcessDataSummary(string sessionId, string processId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new ProcessReader().GetProcessDataSummary(processId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
