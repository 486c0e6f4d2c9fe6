/*
 * Builds audit entries for operations across the product and hands each one to an AuditWriter,
 * which does the writing. Most methods follow one path: validate the arguments with
 * ArgumentValidator, create an AuditEntry from an entry type and the acting ResourceIdentity, set
 * any extra entry fields, then call AddAuditEntry with the values for that entry type in a fixed
 * order. Some methods pick between value lists or description templates, or return without writing
 * because of the resource type or the license-usage setting. Others look up data first, through
 * the resource repository or the server service that returns the stored import connection. The
 * class keeps no state, and each call creates its own writer and entry.
 */
using System;
using System.Globalization;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common.Audit;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Audit
{
    /// <summary>
    /// Static class containing methods that record information about operations that
    /// are to be logged. These methods are called either by the a business logic method
    /// or wherever it is most appropriate. In terms of the architecture, code in this assembly
    /// does not perform the auditing, it issues requests to audit, and the implementation
    /// is performed by the host.
    /// </summary>
    public static class AuditExecutor
    {
        /// <summary>
        /// Writes only when the changed resource is not a user, group or role, or global workgroup,
        /// and lastModifiedResource has a non-empty Id; otherwise it returns silently. The entry is
        /// attributed to lastModifiedResource, and the changed resource appears only as its Name
        /// value. Example: a resource of type User, or a lastModifiedResource with Id "" or null,
        /// records nothing.
        /// </summary>
        public static void AddResourceAuditLog(AuditEntryType auditEntryType, ResourceIdentity resource, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            // All four conditions must hold; failing any one skips the whole write rather than
            // throwing.
            if (resource.ResourceType != ResourceType.User
                && resource.ResourceType != ResourceType.GroupOrRole
                && resource.ResourceType != ResourceType.GlobalWorkgroup
                && !string.IsNullOrEmpty(lastModifiedResource.Id))
            {
                AuditWriter auditWriter = new AuditWriter();
                // The acting resource of the entry is the one that made the change, not the
                // resource that was changed.
                AuditEntry auditEntry = new AuditEntry(auditEntryType, lastModifiedResource);

                // ResourceName is set from the same modifying resource, so the entry carries that
                // resource's name directly.
                auditEntry.ResourceName = lastModifiedResource.Name;

                auditWriter.AddAuditEntry(auditEntry, resource.Name);
            }
        }

        /// <summary>
        /// The process is passed as two values, name then version, after the entry.
        /// </summary>
        public static void AddProcessAuditLog(AuditEntryType auditEntryType, ProcessIdentity process, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, process.Name, process.Version);
        }

        /// <summary>
        /// Records that audit entries were removed. The entry type is fixed to
        /// Maintenance_LogRemove whatever auditEntryType is passed; auditEntryType only supplies
        /// the text naming what was removed. Whether a date range was given decides the description
        /// and the number of values.
        /// </summary>
        public static void AddLogForRemoveAuditLogEntries(AuditEntryType auditEntryType, DateTime fromDate, DateTime toDate, ResourceIdentity resource, string ipaddress)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            AuditWriter auditWriter = new AuditWriter();
            // This type is fixed, so every call records a removal entry of the same type even
            // though callers pass different removed types.
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.Maintenance_LogRemove, resource);
            auditEntry.SourceIP = ipaddress;
            AuditReader auditReader = new AuditReader();
            // The description of the removed type is looked up by the enum's integer value.
            String auditTypeDescription = auditReader.GetAuditEntryTypeDescription((int)auditEntryType);
            if (auditEntryType == AuditEntryType.Maintenance_AuditLogAllDelete)
            {
                // Deleting all entries has no single type to name, so the localized "All" string
                // is used instead.
                auditTypeDescription = Strings.GetString(StringName.All);
            }
            Object[] dataFormats = null;
            // A year above 1900 counts as a real date range. Example: fromDate left at
            // DateTime.MinValue (year 1) takes the else branch, so no dates appear in the entry;
            // the to-date is not checked here.
            if (fromDate.Year > 1900)
            {
                // Four values in this order: resource name, removed type's description, then the
                // from and to dates as short date strings, which follow the current culture.
                dataFormats = new Object[] { resource.Name, auditTypeDescription, Convert.ToDateTime(fromDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString(), Convert.ToDateTime(toDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString() };
                // The description comes from the Maintenance_LogRemoveDates template filled with
                // the same four values, while the entry keeps the Maintenance_LogRemove type.
                auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.Maintenance_LogRemoveDates, dataFormats);
            }
            else
            {
                // Without a date range, the entry keeps the description of its own type and gets
                // two arguments: the resource name and the removed type's description.
                dataFormats = new Object[] { resource.Name, auditTypeDescription };
            }
            // The same array built in either branch is passed to the writer, so it holds two or
            // four values depending on the date check.
            auditWriter.AddAuditEntry(auditEntry, dataFormats);
        }

        /// <summary>
        /// Deleted rules are recorded by Id and Name; every other entry type records Name and
        /// Version. auditEntryType is not validated here.
        /// </summary>
        public static void AddBusinessRuleAuditLog(AuditEntryType auditEntryType, BusinessRuleIdentity businessRule, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            // Only BusinessRule_Deleted takes the Id path; any other type, including other
            // deletion-like types, falls to Name and Version.
            if (auditEntryType == AuditEntryType.BusinessRule_Deleted)
            {
                auditWriter.AddAuditEntry(auditEntry, businessRule.Id, businessRule.Name);
            }
            else
            {
                auditWriter.AddAuditEntry(auditEntry, businessRule.Name, businessRule.Version);
            }
        }

        /// <summary>
        /// The custom service is passed as three values: Id, Name, Version.
        /// </summary>
        public static void AddCustomServiceAuditLog(AuditEntryType entryType, CustomServiceIdentity customService, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("customService", customService);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditEntry auditEntry = new AuditEntry(entryType, resource);
            new AuditWriter().AddAuditEntry(auditEntry, customService.Id, customService.Name, customService.Version);
        }

        /// <summary>
        /// Always ProcessPropertyUpdated, with four values: property name, process name, process
        /// Id, process version.
        /// </summary>
        public static void AddProcessPropertyUpdatedAuditLog(string propertyName, ProcessIdentity process, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("propertyName", propertyName);
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.ProcessPropertyUpdated, resource);
            auditWriter.AddAuditEntry(auditEntry, propertyName, process.Name, process.Id, process.Version);
        }

        /// <summary>
        /// Always ActivityPropertyUpdated, with six values in this order: property name, node name,
        /// node Id, process name, process Id, process version.
        /// </summary>
        public static void AddActivityPropertyUpdatedAuditLog(string propertyName, NodeIdentity node, ProcessIdentity process, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("propertyName", propertyName);
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.ActivityPropertyUpdated, resource );
            auditWriter.AddAuditEntry(auditEntry, propertyName, node.Name, node.Id, process.Name, process.Id, process.Version);
        }

        /// <summary>
        /// Records a case property change with the fixed, non-localized label "Language" as the
        /// property, followed by the job id.
        /// </summary>
        public static void AddJobPropertyUpdatedAuditLog(string jobId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.Case_PropertyUpdated, resource);
            auditWriter.AddAuditEntry(auditEntry, "Language", jobId);
        }

        /// <summary>
        /// Same entry type as the language change, with the fixed label "Job Source". Here jobId is
        /// only checked for null, so an empty string passes.
        /// </summary>
        public static void AddJobSourceUpdatedAuditLog(string jobId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.Case_PropertyUpdated, resource);
            auditWriter.AddAuditEntry(auditEntry, "Job Source", jobId);
        }

        /// <summary>
        /// The job id is the only value; the entry type decides what the activity event means.
        /// </summary>
        public static void AddActivityAuditLog(AuditEntryType auditEntryType, string jobId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();

            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);
            auditWriter.AddAuditEntry(auditEntry, jobId);
        }

        /// <summary>
        /// Needs a display name for the acting resource. A fixed id maps to a fixed name with no
        /// lookup; any other id is resolved through the resource repository. The description is
        /// always built from the DigitalAssistantActivity template, whatever auditEntryType was
        /// passed.
        /// </summary>
        public static void AddDigitalAssistantActivityAuditLog(AuditEntryType auditEntryType, string jobId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            
            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);
            string resourceName;
            // This fixed id is the same one AddAutomaticActivityAssignAuditLog assigns, so entries
            // made for that identity get the fixed name without a repository call.
            if (auditEntry.ResourceId == "7DF43CCDF24611D2804B00104B71BD10")
            {
                resourceName = "TaldeRo";
            }
            else
            {               
                // A new resource repository is created for each call that reaches this branch.
                resourceName = RepositoryFactory.CreateResourceRepository().GetResourceName(auditEntry.Resource);
            }
            // The description is set before writing, from the job id and the resolved name; the
            // same two values are then passed to the writer.
            auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.DigitalAssistantActivity, jobId, resourceName);
            auditWriter.AddAuditEntry(auditEntry, jobId, resourceName);
        }

        /// <summary>
        /// upgradeFailedError may be null, which is why only the job details are validated.
        /// Validation reaches into JobIdentity.Id and ResourceIdentity, reporting them under the
        /// names "jobId" and "resource". Failed upgrades record five values, ending with the
        /// failure reason; any other type records four: job id, from version, to version, process
        /// name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "This is Reqired, because upgradeFailedError can be null")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public static void AddJobUpgradeAuditLog(AuditEntryType auditEntryType, UpgradeJobDetailsForAudit upgradeJobDetailsForAudit, String upgradeFailedError)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("upgradeJobDetailsForAudit", upgradeJobDetailsForAudit);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", upgradeJobDetailsForAudit.JobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("resource", upgradeJobDetailsForAudit.ResourceIdentity);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, upgradeJobDetailsForAudit.ResourceIdentity);

            // The branch is decided by the entry's AuditType, which comes from the type given to
            // the constructor.
            if (auditEntry.AuditType == AuditEntryType.JobUpgradeFailed)
            {
                // A null or empty error keeps whatever ReasonForFailure the caller already set, so
                // a failure entry still carries a reason when one was set earlier.
                if (!string.IsNullOrEmpty(upgradeFailedError))
                {
                    // This writes to the caller's object, so the new reason is still on
                    // upgradeJobDetailsForAudit after the method returns.
                    upgradeJobDetailsForAudit.ReasonForFailure = upgradeFailedError;
                }                
                
                auditWriter.AddAuditEntry(auditEntry, upgradeJobDetailsForAudit.JobIdentity.Id, upgradeJobDetailsForAudit.FromVersion, upgradeJobDetailsForAudit.ToVersion, upgradeJobDetailsForAudit.ProcessName, upgradeJobDetailsForAudit.ReasonForFailure);
            }
            else
            {
                auditWriter.AddAuditEntry(auditEntry, upgradeJobDetailsForAudit.JobIdentity.Id, upgradeJobDetailsForAudit.FromVersion, upgradeJobDetailsForAudit.ToVersion, upgradeJobDetailsForAudit.ProcessName);
            }
        }

        /// <summary>
        /// Two values, node name then job id; auditEntryType itself is not validated here.
        /// </summary>
        public static void AddJobActivityNameAuditLog(AuditEntryType auditEntryType, string nodeName, string jobId, ResourceIdentity resource)
        {

            ArgumentValidator.ValidateStringForNotNullOrEmpty("nodeName", nodeName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();

            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);
            auditWriter.AddAuditEntry(auditEntry, nodeName, jobId);
        }

        /// <summary>
        /// Always Notifications_ActivityOverdue. The job id and the two short values are passed in
        /// that order.
        /// </summary>
        public static void AddOverdueActivityAuditLog(string jobId, short nodeId, short epc, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.Notifications_ActivityOverdue, resource);
            auditWriter.AddAuditEntry(auditEntry, jobId, nodeId, epc);
        }

        /// <summary>
        /// scheduleId is not validated, so a null or empty id reaches the writer as given.
        /// </summary>
        public static void AddScheduleAuditLog(AuditEntryType auditEntryType, string scheduleId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("resource", resource); AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);
            auditWriter.AddAuditEntry(auditEntry, scheduleId);
        }

        /// <summary>
        /// Only delegator is required. When delegateName is null or empty the entry gets one value,
        /// otherwise two.
        /// </summary>
        public static void AddDelegationAuditLog(AuditEntryType auditEntryType, string delegator, string delegateName, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("delegator", delegator);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            // Example: delegateName "" records only the delegator, so the entry type must work
            // with either one or two values.
            if (String.IsNullOrEmpty(delegateName))
            {
                auditWriter.AddAuditEntry(auditEntry, delegator);
            }
            else
            {
                auditWriter.AddAuditEntry(auditEntry, delegator, delegateName);
            }
        }

        /// <summary>
        /// Always ActivityAssociatedFileUpdated, with three required values: form name, node name,
        /// process name.
        /// </summary>
        public static void AddActivityAssociatedFileUpdatedAuditLog(string formName, string nodeName, string processName, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("nodeName", nodeName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processName);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.ActivityAssociatedFileUpdated, resource);
            auditWriter.AddAuditEntry(auditEntry, formName, nodeName, processName);
        }

        /// <summary>
        /// Only loggedOnResource is validated. Target resource and process are stored on the entry
        /// as given and may be null. A skill level of -1 or lower leaves the level out of the
        /// values.
        /// </summary>
        public static void AddResourceSkillAuditLog(AuditEntryType auditEntryType, short skillLevel, string comments, ResourceIdentity loggedOnResource, ResourceIdentity targetResource, ProcessIdentity targetProcess)
        {
            ArgumentValidator.ValidateForNotNull("loggedOnResource", loggedOnResource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, loggedOnResource);

            // The targets go on entry properties rather than in the value list, so they are stored
            // separately from the description values.
            auditEntry.TargetResource = targetResource;
            auditEntry.TargetProcess = targetProcess;
            // Zero counts as a real level. Example: skillLevel 0 records level and comments, while
            // -1 records comments only.
            if (skillLevel > -1)
                auditWriter.AddAuditEntry(auditEntry, skillLevel, comments);
            else
                auditWriter.AddAuditEntry(auditEntry, comments);
        }
        /// <summary>
        /// The acting resource is a fixed identity built here, not one supplied by the caller.
        /// resourceName, the only value, is the resource that received the assignment.
        /// </summary>
        public static void AddAutomaticActivityAssignAuditLog(string resourceName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceName", resourceName);

            ResourceIdentity resource = new ResourceIdentity();
            // AddDigitalAssistantActivityAuditLog checks for this same id to skip its name lookup,
            // so the two must stay equal.
            resource.Id = "7DF43CCDF24611D2804B00104B71BD10";
            resource.Name = "TaldeRo";

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.AutoAssignActivity, resource );
            auditWriter.AddAuditEntry(auditEntry, resourceName);
        }

        /// <summary>
        /// Form name and version are the two values.
        /// </summary>
        public static void AddFormAuditLog(AuditEntryType auditEntryType, FormIdentity form, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, form.Name, form.Version);
        }

        /// <summary>
        /// Form template name and version are the two values.
        /// </summary>
        public static void AddFormTemplateAuditLog(AuditEntryType auditEntryType, FormTemplateIdentity formTemplate, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("formTemplate", formTemplate);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, formTemplate.Name, formTemplate.Version);
        }

        /// <summary>
        /// Only the job's Id is recorded as a value.
        /// </summary>
        public static void AddJobAuditLog(AuditEntryType auditEntryType, JobIdentity job, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, job.Id);
        }

        /// <summary>
        /// Classification group name and version are the two values.
        /// </summary>
        public static void AddClassificationGroupAuditLog(AuditEntryType auditEntryType, ClassificationGroupIdentity classificationGroupIdentity, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, classificationGroupIdentity.Name, classificationGroupIdentity.Version);
        }

        /// <summary>
        /// The extraction group is given as a DocumentGroupIdentity and recorded by its name and
        /// version.
        /// </summary>
        public static void AddExtractionGroupAuditLog(AuditEntryType auditEntryType, DocumentGroupIdentity documentGroup, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("documentGroup", documentGroup);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, documentGroup.Name, documentGroup.Version);
        }

        /// <summary>
        /// Only the query name is recorded; no Id or version.
        /// </summary>
        public static void AddDeleteQueryAuditLog(AuditEntryType auditEntryType, QueryIdentity queryIdentity, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            var auditWriter = new AuditWriter();
            var auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, queryIdentity.Name);
        }

        /// <summary>
        /// Skin name and version are the two values.
        /// </summary>
        public static void AddSkinAuditLog(AuditEntryType auditEntryType, SkinIdentity skin, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("skin", skin);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, skin.Name, skin.Version);
        }

        /// <summary>
        /// Generic form for entries whose only value is one required artifact id.
        /// </summary>
        public static void AddAuditLogEntry(AuditEntryType auditEntryType, string artifactId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("artifactId", artifactId);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            var auditWriter = new AuditWriter();
            var auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, artifactId);
        }

        /// <summary>
        /// artifactId is required, but varId is not validated and reaches the writer as given, null
        /// included.
        /// </summary>
        public static void AddBusinessDataAuditLog(AuditEntryType auditEntryType, string artifactId, string varId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("artifactId", artifactId);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            var auditWriter = new AuditWriter();
            var auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, artifactId, varId);
        }

        /// <summary> 
        /// Adds mulitple audit entries in bulk mode
        /// </summary>
        /// <param name="auditEntryBulkDataCollection"></param>
        public static void AddAuditEntries(AuditEntryBulkDataCollection auditEntryBulkDataCollection)
        {
            // Nothing is validated here; the whole collection goes straight to the writer's bulk
            // method.
            var auditWriter = new AuditWriter();
            auditWriter.AddAuditEntries(auditEntryBulkDataCollection);
        }

        /// <summary>
        /// Only the entry type is validated; jobId and resource reach the entry and writer as
        /// given.
        /// </summary>
        public static void AddArchiveJobAuditLog(AuditEntryType entry, string jobId, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("entry", entry);

            var auditWriter = new AuditWriter();
            var auditEntry = new AuditEntry(entry, resource);

            auditWriter.AddAuditEntry(auditEntry, jobId);
        }

        /// <summary>
        /// Three values: case id, current case reference, then the new reference. The old reference
        /// is read from caseIdentity, so it must still hold the value from before the update.
        /// </summary>
        public static void AddUpdateCaseReferenceAuditLog(AuditEntryType entry, CaseIdentity caseIdentity, string newCaseReference, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("entry", entry);
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newCaseReference", newCaseReference);

            var auditWriter = new AuditWriter();
            var auditEntry = new AuditEntry(entry, resource);

            auditWriter.AddAuditEntry(auditEntry, caseIdentity.CaseId, caseIdentity.CaseReference, newCaseReference);
        }

        /// <summary>
        /// Package name and version are the two values.
        /// </summary>
        public static void AddPackageAuditLog(AuditEntryType auditEntryType, SpaPackageIdentity package, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("package", package);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, package.Name, package.Version);
        }

        /// <summary>
        /// Builds the same entry as AddPackageAuditLog; only the auditEntryType the caller passes
        /// tells the two apart.
        /// </summary>
        public static void DeletePackageAuditLog(AuditEntryType auditEntryType, SpaPackageIdentity package, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("package", package);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, package.Name, package.Version);
        }

        /// <summary>
        /// Always Activity_Reset, with node name then job id. Only activity is validated, so
        /// resource reaches the entry as given.
        /// </summary>
        public static void AddActivityResetAuditLog(JobActivityIdentity activity,ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("activity", activity);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.Activity_Reset, resource);
            auditWriter.AddAuditEntry(auditEntry, activity.NodeName, activity.JobId);
        }

        /// <summary>
        /// The package is recorded by name only, with no version, unlike the other package methods.
        /// </summary>
        public static void AddSolutionRollbackAuditLog(AuditEntryType auditEntryType, SpaPackageIdentity packageIdentity, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, packageIdentity.Name);
        }

        /// <summary>
        /// Records an AI prompt run with four values: item type, provider name, a localized
        /// technical-reference string, and the token count. itemType is not validated.
        /// </summary>
        public static void AddAIExecutePromptAuditLog(ResourceIdentity resource, string itemType, string providerName, int usedTokens)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("providerName", providerName);

            //Removing the provider prefix to avoid the same provider name displaying for each AI Category
            providerName = providerName.Replace("64764AFA26104A1BAB01CED3D4F4C4B7", string.Empty);

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.AIExecuteDataBasedGeneratePrompt, resource);
            // The third value is looked up from localized strings on each call rather than taken
            // from the caller.
            new AuditWriter().AddAuditEntry(auditEntry, itemType, providerName, Strings.GetString(StringName.AIPromptDetailsTechnicalReference), usedTokens);
        }

        /// <summary>
        /// Writes only when GlobalSettings.AuditRecordLicenseUsage is true; otherwise the call does
        /// nothing after validation. usedVolume is stored on the entry and also passed as its only
        /// value.
        /// </summary>
        public static void AddKnowledgeBaseVolumeAuditLog(ResourceIdentity resource, string categoryId, int usedVolume)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            if (GlobalSettings.AuditRecordLicenseUsage)
            {
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.KnowledgeBaseVolumeUsed, resource);
                // The category id is not validated and may be null.
                auditEntry.TargetCategoryId = categoryId;
                auditEntry.LicenseVolumeUsed = usedVolume;
                new AuditWriter().AddAuditEntry(auditEntry, usedVolume);
            }
        }
        /// <summary>
        /// Same pattern as the knowledge base volume method, with the ImagingLicenseVolumeUsed type
        /// and the same license-usage setting check.
        /// </summary>
        public static void AddImagingLicenseVolumeUsedAuditLog(ResourceIdentity resource, string categoryId, int usedVolume)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            if (GlobalSettings.AuditRecordLicenseUsage)
            {
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.ImagingLicenseVolumeUsed, resource);
                auditEntry.TargetCategoryId = categoryId;
                auditEntry.LicenseVolumeUsed = usedVolume;
                new AuditWriter().AddAuditEntry(auditEntry, usedVolume);
            }
        }

        /// <summary>
        /// Same pattern again, with the TransformationLicenseVolumeUsed type.
        /// </summary>
        public static void AddTransformationLicenseVolumeUsedAuditLog(ResourceIdentity resource, string categoryId, int usedVolume)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            if (GlobalSettings.AuditRecordLicenseUsage)
            {
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.TransformationLicenseVolumeUsed, resource);
                auditEntry.TargetCategoryId = categoryId;
                auditEntry.LicenseVolumeUsed = usedVolume;
                new AuditWriter().AddAuditEntry(auditEntry, usedVolume);
            }
        }

        /// <summary>
        /// The item type is the only value and is not validated.
        /// </summary>
        public static void AddGenerateItemUsingAIAuditLog(ResourceIdentity resource, string itemType)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.AIGenerateItemPrompt, resource);
            new AuditWriter().AddAuditEntry(auditEntry, itemType);
        }

        /// <summary>
        /// Locator name and the number of documents it ran on, in that order.
        /// </summary>
        public static void AddLocatorExecutedAuditLog(ResourceIdentity resource, string locatorName, int numberOfDocuments)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("locatorName", locatorName);

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.LocatorExecuted, resource);
            new AuditWriter().AddAuditEntry(auditEntry, locatorName, numberOfDocuments);
        }

        /// <summary>
        /// Always PredefinedDocumentTypeLocatorExecuted, with required document id and type as the
        /// two values.
        /// </summary>
        public static void AddPredefinedDocumentTypeLocatorExecutedAuditLog(ResourceIdentity resource, string documentId, string documentType)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentType", documentType);

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.PredefinedDocumentTypeLocatorExecuted, resource);
            new AuditWriter().AddAuditEntry(auditEntry, documentId, documentType);
        }

        /// <summary>
        /// ACL type then permission type, both required non-empty.
        /// </summary>
        public static void AddAccessCheckAuditLog(AuditEntryType auditEntryType, ResourceIdentity resource, string aclType, string permissionType)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("aclType", aclType);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("permissionType", permissionType);

            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);
            new AuditWriter().AddAuditEntry(auditEntry, aclType, permissionType);
        }

        /// <summary>
        /// Records a chat control prompt with four values: provider name, token count, a localized
        /// prompt-type label, and the prompt response, which is not validated.
        /// </summary>
        public static void AddAIChatControlLog(ResourceIdentity resource, string providerName, int usedTokens, bool isGenAIProvider, string promptResponse)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("providerName", providerName);

            //Removing the provider prefix to avoid the same provider name displaying for each AI Category
            providerName = providerName.Replace("64764AFA26104A1BAB01CED3D4F4C4B7", string.Empty);

            // The flag selects the label. Example: isGenAIProvider false records the OCR prompt
            // label.
            var promptType = isGenAIProvider ? Strings.GetString(StringName.GenAIPrompt) : Strings.GetString(StringName.OCRPrompt);

            AuditEntry auditEntry = new AuditEntry(AuditEntryType.AIChatControlPromptExecuted, resource);
            new AuditWriter().AddAuditEntry(auditEntry, providerName, usedTokens, promptType, promptResponse);   
        }

        /// <summary>
        /// The acting resource's name is passed as a value after the connection name, in addition
        /// to being the entry's resource.
        /// </summary>
        public static void AddImportConnectionAuditLog(AuditEntryType auditEntryType, ImportConnectionIdentity importConnectionIdentity, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, importConnectionIdentity.Name, resource.Name);
        }

        /// <summary>
        /// Three values: message connector name, connection name, acting resource name. All three
        /// identities are required.
        /// </summary>
        public static void AddMessageConnectorAuditLog(AuditEntryType auditEntryType, ImportConnectionIdentity importConnectionIdentity, MessageConnectorIdentity importMessageConnector, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("importMessageConnector", importMessageConnector);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, importMessageConnector.Name, importConnectionIdentity.Name, resource.Name);
        }

        /// <summary>
        /// Three values: import source name, connection name, acting resource name.
        /// </summary>
        public static void AddImportSourceAuditLog(AuditEntryType auditEntryType, ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);

            auditWriter.AddAuditEntry(auditEntry, importSourceIdentity.Name, importConnectionIdentity.Name, resource.Name);
        }

        /// <summary>
        /// Logs one ImportConnectorAdded entry per message connector, then one source-added entry
        /// per import source. No entry is written for the connection itself. resourceIdentity is
        /// not checked here; the inner methods reject a null one on the first item, and with both
        /// collections empty nothing is checked or written.
        /// </summary>
        public static void AddAuditLogsForAddImportConnection(ImportConnection importConnection, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

            foreach (var item in importConnection.Settings.MessageConnectorCollection)
            {
                AddMessageConnectorAuditLog(AuditEntryType.ImportConnectorAdded, importConnection.Identity, item.Identity, resourceIdentity);
            }
            foreach (var item in importConnection.ImportSources)
            {
                AddImportSourceAuditLog(AuditEntryType.ImportConnectorImportSourceAdded, importConnection.Identity, item.Identity, resourceIdentity);
            }
        }

        /// <summary>
        /// Reads the stored connection through the server service, diffs it with importConnection,
        /// and logs added, updated and deleted entries, first for message connectors and then for
        /// import sources. isConnectionUpdated is set last, and is true when the two connections
        /// compare unequal. If the stored connection already holds the new settings, every diff is
        /// empty and the flag comes back false, so this must run before the new settings are saved.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Required to know if the connection is updated to record audit log")]
        public static void AddAuditLogsForUpdateImportConnection(string sessionId, ImportConnection importConnection, ResourceIdentity resourceIdentity, ref bool isConnectionUpdated)
        {
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

            ImportConnection oldImportConnection = new ImportConnection();
            // The channel factory is disposed as soon as the stored connection has been fetched;
            // the remaining work uses only the returned object.
            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                oldImportConnection = factory.CreateChannel().GetImportConnection(sessionId, importConnection.Identity, true);
            }

            // Each diff helper is called on the new collection with the stored collection as its
            // argument, so "new", "updated" and "deleted" are measured against the stored state.
            foreach (var newCon in importConnection.Settings.MessageConnectorCollection.GetNewlyAddedMessageConnectors(oldImportConnection.Settings.MessageConnectorCollection))
            {
                AddMessageConnectorAuditLog(AuditEntryType.ImportConnectorAdded, importConnection.Identity, newCon.Identity, resourceIdentity);
            }
            foreach (var updatedCon in importConnection.Settings.MessageConnectorCollection.GetUpdatedMessageConnectors(oldImportConnection.Settings.MessageConnectorCollection))
            {
                AddMessageConnectorAuditLog(AuditEntryType.ImportConnectorUpdated, importConnection.Identity, updatedCon.Identity, resourceIdentity);
            }
            foreach (var deletedCon in importConnection.Settings.MessageConnectorCollection.GetDeletedMessageConnectors(oldImportConnection.Settings.MessageConnectorCollection))
            {
                AddMessageConnectorAuditLog(AuditEntryType.ImportConnectorDeleted, importConnection.Identity, deletedCon.Identity, resourceIdentity);
            }


            // Import sources are diffed the same way after all connector entries are written.
            foreach (var newSrcCon in importConnection.ImportSources.GetNewlyAddedImportSources(oldImportConnection.ImportSources))
            {
                AddImportSourceAuditLog(AuditEntryType.ImportConnectorImportSourceAdded, importConnection.Identity, newSrcCon.Identity, resourceIdentity);
            }
            foreach (var updatedSrcCon in importConnection.ImportSources.GetUpdatedImportSources(oldImportConnection.ImportSources))
            {
                AddImportSourceAuditLog(AuditEntryType.ImportConnectorImportSourceUpdated, importConnection.Identity, updatedSrcCon.Identity, resourceIdentity);
            }
            foreach (var deletedSrcCon in importConnection.ImportSources.GetDeletedImportSources(oldImportConnection.ImportSources))
            {
                AddImportSourceAuditLog(AuditEntryType.ImportConnectorImportSourceDeleted, importConnection.Identity, deletedSrcCon.Identity, resourceIdentity);
            }

            // The flag is set whether or not any entries were written, so a change to a connection
            // field outside the connector and source collections also yields true.
            isConnectionUpdated = !JsonConverter.CompareComplexValues(importConnection, oldImportConnection);
        }

        /// <summary>
        /// Reads the stored connection, then logs a delete entry for each of its message connectors
        /// and import sources, using the stored connection's Identity. Since it needs the stored
        /// state, it must run before the connection is deleted.
        /// </summary>
        public static void AddAuditLogsForDeleteImportConnection(string sessionId, ImportConnectionIdentity importConnectionIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);

            ImportConnection oldImportConnection = new ImportConnection();
            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                oldImportConnection = factory.CreateChannel().GetImportConnection(sessionId, importConnectionIdentity, true);
            }

            // Connectors are logged before sources; a connection with neither records nothing.
            foreach (var updatedCon in oldImportConnection.Settings.MessageConnectorCollection)
            {
                AddMessageConnectorAuditLog(AuditEntryType.ImportConnectorDeleted, oldImportConnection.Identity, updatedCon.Identity, resourceIdentity);
            }
            foreach (var updatedSrcCon in oldImportConnection.ImportSources)
            {
                AddImportSourceAuditLog(AuditEntryType.ImportConnectorImportSourceDeleted, oldImportConnection.Identity, updatedSrcCon.Identity, resourceIdentity);
            }

        }

        /// <summary>
        /// testCaseName and processName are not validated and reach the writer as given.
        /// </summary>
        public static void AddTestScriptAuditLog(AuditEntryType auditEntryType, string testCaseName, string processName, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("auditEntryType", auditEntryType);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(auditEntryType, resource);
            auditWriter.AddAuditEntry(auditEntry, testCaseName, processName);
        }

        /// <summary>
        /// Same steps as AddAIExecutePromptAuditLog, with the fixed string removed from the
        /// provider name the same way, but recorded under the WordCloudExecutePrompt type.
        /// </summary>
        public static void AddWordCloudExecutePromptAuditLog(ResourceIdentity resource, string itemType, string providerName, int usedTokens)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("providerName", providerName);

            //Removing the provider prefix to avoid the same provider name displaying for each AI Category
            providerName = providerName.Replace("64764AFA26104A1BAB01CED3D4F4C4B7", string.Empty);
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.WordCloudExecutePrompt, resource);
            new AuditWriter().AddAuditEntry(auditEntry, itemType, providerName, Strings.GetString(StringName.AIPromptDetailsTechnicalReference), usedTokens);
        }
    }
}
