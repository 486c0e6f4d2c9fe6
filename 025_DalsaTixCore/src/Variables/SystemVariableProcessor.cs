/*
 * Fills in the values and types of built-in variables for a job. SetSystemVariable passes one
 * SystemVariable through a fixed chain of handlers: numeric, email, job, resource,
 * usable-resource, then other. The chain stops at the first handler that recognises the variable
 * id, and that handler writes JobVariable.Value and usually JobVariable.VariableType.
 * InitializeSystemVariables runs this chain over a job's Custom-typed variables, using one
 * SystemVariable context (job, usable and excluded resources, previous resource) and copying each
 * result back onto its Variable. ProcessAnySystemVariables separately overwrites the session-id
 * and embedded-process-count variables, and GetTypeOfSystemVariable maps a few ids to a fixed
 * type.
 */
namespace DalsaTix.Core.Variables
{
    using System;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.DynamicResources;
    using DalsaTix.Core.CaseProcesses;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Roles;

    /// <summary>A system variable processor.</summary>
    public class SystemVariableProcessor
    {
        /// <summary>Gets type of system variable.</summary>
        /// <param name="variableId">Identifier for the variable.</param>
        /// <returns>The type of system variable.</returns>
        public static VariableType GetTypeOfSystemVariable(string variableId)
        {
            // Any id not matched below keeps this String default, including unknown ids and a null
            // id, since a null switch value matches no case.
            VariableType vType = VariableType.String;
            switch (variableId)
            {
                case "SPP_JOB_STATE_PERCENTAGE":
                case "SPP_EPC":
                    vType = VariableType.Numeric;
                    break;
                case "JOB_SCORE":
                    vType = VariableType.ShortNumeric;
                    break;
                case "SPP_BUDGET":
                    vType = VariableType.Long;
                    break;
                // These two ids resolve to String, the same as the default, so
                // ProcessAnySystemVariables gets String back for both session-id variables.
                case "SPP_SYSTEM_SESSION_ID":
                case "LIMITED_USER_SESSION_ID":
                    vType = VariableType.String;    
                    break;
            }

            return vType;
        }

        /// <summary>Sets a system variable.</summary>
        /// <param name="systemVariable">The system variable.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        public bool SetSystemVariable(SystemVariable systemVariable)
        {
            // Only the wrapper is checked here; every handler below dereferences JobVariable and
            // most of them dereference Job, so callers must fill those in first.
            ArgumentValidator.ValidateForNotNull("systemVariable", systemVariable);

            systemVariable.JobVariable.Value = systemVariable.JobVariable.Value;
            // Each later handler runs only while the earlier ones have returned false, so the
            // first handler that knows the id decides the value. For example,
            // SPP_SYSTEM_SESSION_ID matches none of the first five handlers and reaches
            // ProcessOtherSystemVariable, which sets it to GlobalSettings.SystemSessionId.
            bool variableSet = this.ProcessNumericVariables(systemVariable);
            if (!variableSet)
            {
                variableSet = this.ProcessEmailSystemVariable(systemVariable);
            }
            
            if (!variableSet)
            {
                variableSet = this.ProcessJobSystemVariable(systemVariable);
            }
            
            if (!variableSet)
            {
                variableSet = this.ProcessResourceSystemVariable(systemVariable);
            }

            if (!variableSet)
            {
                variableSet = this.ProcessUsableResources(systemVariable);
            }

            if (!variableSet)
            {
                variableSet = this.ProcessOtherSystemVariable(systemVariable);
            }

            // False means no handler recognised the id, and in that case none of them assigned
            // Value or VariableType.
            return variableSet;
        }

        /// <summary>Process the any system variables.</summary>
        /// <param name="embeddedProcessCount">Number of embedded processes.</param>
        /// <param name="variables">          The variables.</param>
        public void ProcessAnySystemVariables(short embeddedProcessCount, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);
            // Only three ids are changed here; every other variable keeps its value and type.
            if (variables.Count > 0)
            {
                foreach (Variable item in variables)
                {
                    if (item.Identity.Id == "SPP_EPC")
                    {
                        // SPP_EPC takes the caller's count, replacing the zero placeholder that
                        // ProcessNumericVariables stores for it; its VariableType is left as it
                        // is, unlike the two session ids below.
                        item.Value = embeddedProcessCount;
                    }
                    else if (item.Identity.Id == "SPP_SYSTEM_SESSION_ID")
                    {
                        // The value is read from GlobalSettings at call time, so it reflects the
                        // session current when this runs, not when the variable was created.
                        item.Value = GlobalSettings.SystemSessionId;
                        item.VariableType = GetTypeOfSystemVariable(item.Identity.Id);
                    }
                    else if (item.Identity.Id == "LIMITED_USER_SESSION_ID")
                    {
                        item.Value = GlobalSettings.TaldeRoCustomerSessionId;
                        item.VariableType = GetTypeOfSystemVariable(item.Identity.Id);
                    }
                }
            }
        }

        /// <summary>Initializes the system variables.</summary>
        /// <param name="job">                The job.</param>
        /// <param name="existingVariables">  The existing variables.</param>
        /// <param name="usableResources">    The usable resources.</param>
        /// <param name="excludedResources">  The excluded resources.</param>
        public void InitializeSystemVariables(Job job, VariableCollection existingVariables, ActivityResourceCollection usableResources, ActivityResourceCollection excludedResources)
        {
            // A null argument throws before any variable is touched, so from here on only the
            // Count test can skip the work: an empty collection leaves everything unchanged.
            ArgumentValidator.ValidateForNotNull("existingVariables", existingVariables);
            ArgumentValidator.ValidateForNotNull("usableResources", usableResources);
            ArgumentValidator.ValidateForNotNull("excludedResources", excludedResources);
            ArgumentValidator.ValidateForNotNull("job", job);
            if (existingVariables != null && existingVariables.Count > 0)
            {
                // The resource collections are converted once and shared by every Custom variable
                // in this pass.
                ResourceIdentityCollection usables = usableResources.ConvertToResourceIdentityCollection();
                ResourceIdentityCollection excludes = excludedResources.ConvertToResourceIdentityCollection();
                // The context is built lazily on the first Custom variable and then reused, so a
                // collection with no Custom variables never builds it and Job and the resource
                // sets carry over unchanged between variables.
                SystemVariable systemVariable = null;
                foreach (Variable item in existingVariables)
                {
                    // Only Custom-typed variables are offered to the handler chain; all other
                    // types are left as stored.
                    if (item.VariableType == VariableType.Custom)
                    {
                        if (systemVariable == null)
                        {
                            systemVariable = new SystemVariable();
                            systemVariable.Job = job;
                            systemVariable.ExcludedResources = excludes;
                            systemVariable.UsableResources = usables;
                            // The job's own resource identity acts as the previous resource that
                            // SPP_PREV_RES_EMAIL, SPP_PREV_RES_SUP_EMAIL and AWF_RES_PREVIOUS_ACT
                            // read.
                            systemVariable.PreviousResource = job.ResourceIdentity;
                        }

                        // A fresh JobVariable is built from item for every variable, and the
                        // results are copied back onto item only when a handler claims the id.
                        systemVariable.JobVariable = new JobVariable(item);
                        if (this.SetSystemVariable(systemVariable))
                        {
                            // The stored type comes from VariableConverter.GetTypeOfValue, which
                            // is given both the new value and the type the handler chose.
                            item.VariableType = VariableConverter.GetTypeOfValue(systemVariable.JobVariable.Value, systemVariable.JobVariable.VariableType);
                            item.Value = systemVariable.JobVariable.Value;
                        }
                    }
                }
            }
        }

        /// <summary>Process the usable resources.</summary>
        /// <param name="systemVariable">The system variable.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        private bool ProcessUsableResources(SystemVariable systemVariable)
        {
            bool variableSet = false;
            // This handler claims only AWF_USABLE_RESOURCE, and it returns true for that id even
            // when both resource collections are null or empty.
            if (systemVariable.JobVariable.Id == "AWF_USABLE_RESOURCE")
            {
                DynamicResourceHelper resourceHelper = new DynamicResourceHelper();
                string dynamicResource = string.Empty;
                // With no usable resources, Value is not assigned here, yet the variable still
                // counts as set and its type becomes String.
                if (systemVariable.UsableResources != null && systemVariable.UsableResources.Count > 0)
                {
                    foreach (ResourceIdentity identity in systemVariable.UsableResources)
                    {
                        // Each usable resource starts as a one-element collection holding only its
                        // Id, which is what gets added unless a role expands it.
                        ResourceIdentityCollection resources = new ResourceIdentityCollection();
                        resources.Add(new ResourceIdentity { Id = identity.Id });
                        // A role is resolved against the case id of the job's associated case job;
                        // for this id, Job.AssociatedCaseJob must therefore be set whenever a role
                        // is present.
                        if (identity.ResourceType == ResourceType.Role)
                        {
                            JobIdentity jobId = new JobIdentity();
                            jobId.Id = systemVariable.Job.AssociatedCaseJob.CaseId;
                            JobReader jobReader = new JobReader();
                            RoleIdentity role = new RoleIdentity();
                            role.Id = identity.Id;
                            role.Name = identity.Name;
                            // A null result keeps the static role's own id in the one-element
                            // collection.
                            role = jobReader.GetFloatingRoleIdForStaticRole(jobId, role);
                            if (role != null)
                            {
                                // This overwrites Id on the identity inside the shared
                                // UsableResources collection, so later variables in the same
                                // InitializeSystemVariables pass see the resolved role id.
                                identity.Id = role.Id;
                                ResourceReader resourceReader = new ResourceReader();
                                ResourceIdentityCollection members = resourceReader.GetMembersOfRole(new RoleIdentity { Id = identity.Id });
                                resources.Clear();
                                // Members of the resolved role replace the single entry; a role
                                // with no members falls back to the resolved role id itself.
                                if (members.Count > 0)
                                {
                                    resources = members;
                                }
                                else
                                {
                                    resources.Add(new ResourceIdentity { Id = identity.Id });
                                }
                            }
                        }

                        // The accumulated string is fed back in each time, so with usable
                        // resources A and B the result is AddResources([B], AddResources([A],
                        // "")).
                        dynamicResource = resourceHelper.AddResources(resources, dynamicResource);
                    }

                    systemVariable.JobVariable.Value = dynamicResource;
                }

                // Excluded resources are each passed through AddResource after the usable ones.
                if (systemVariable.ExcludedResources != null && systemVariable.ExcludedResources.Count > 0)
                {
                    foreach (ResourceIdentity identity in systemVariable.ExcludedResources)
                    {
                        dynamicResource = resourceHelper.AddResource(identity, dynamicResource);
                    }
                }

                variableSet = true;
                // The type is forced to String whichever branches ran above.
                systemVariable.JobVariable.VariableType = VariableType.String;
            }

            return variableSet;
        }

        /// <summary>Process the numeric variables.</summary>
        /// <param name="systemVariable">The system variable.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        private bool ProcessNumericVariables(SystemVariable systemVariable)
        {
            bool variableSet = false;
            // These cases store zero placeholders with fixed numeric types; the embedded-process
            // count is later written by ProcessAnySystemVariables.
            switch (systemVariable.JobVariable.Id)
            {
                case "SPP_JOB_STATE_PERCENTAGE":
                case "SPP_EPC":

                    /* No need to set value here, since these are getting overitten by system value */
                    systemVariable.JobVariable.Value = (short)0;
                    systemVariable.JobVariable.VariableType = VariableType.Numeric;
                    variableSet = true;
                    break;
                case "JOB_SCORE":
                    systemVariable.JobVariable.Value = (long)0;
                    systemVariable.JobVariable.VariableType = VariableType.ShortNumeric;
                    variableSet = true;
                    break;
                case "SPP_BUDGET":
                    // SPP_BUDGET is the only numeric id that takes a real value here, copied from
                    // the job's Budget.
                    systemVariable.JobVariable.Value = systemVariable.Job.Budget;
                    systemVariable.JobVariable.VariableType = VariableType.Long;
                    variableSet = true;
                    break;
            }

            return variableSet;
        }

        /// <summary>Process the email system variable.</summary>
        /// <param name="systemVariable">The system variable.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        private bool ProcessEmailSystemVariable(SystemVariable systemVariable)
        {
            bool variableSet = false;
            switch (systemVariable.JobVariable.Id)
            {
                case "SPP_JOB_CREATOR_EMAIL":
                    JobWriter jobWriter = new JobWriter();
                    // The creator's address is looked up through JobWriter using both the job's
                    // Creator and its JobIdentity.
                    systemVariable.JobVariable.Value = jobWriter.GetJobCreatorEmailAddress(systemVariable.Job.Creator, systemVariable.Job.JobIdentity);
                    variableSet = true;
                    break;
                case "SPP_JOB_CREATOR_SUP_EMAIL":
                    JobWriter jobWriter2 = new JobWriter();
                    systemVariable.JobVariable.Value = jobWriter2.GetJobCreatorSupervisorEmailAddress(systemVariable.Job.Creator, systemVariable.Job.JobIdentity);
                    variableSet = true;
                    break;
                case "SPP_PREV_RES_SUP_EMAIL":
                    ResourceReader resourceReader = new ResourceReader();
                    // The supervisor is looked up by the previous resource's id; PreviousResource
                    // must be non-null on this path.
                    ResourceIdentity resource = resourceReader.GetResourceIdOfSupervisor(systemVariable.PreviousResource.Id);
                    // When no supervisor id comes back, Value is left as it was, but the variable
                    // still counts as set and becomes String.
                    if (!string.IsNullOrEmpty(resource.Id))
                    {
                        // Only the supervisor's Id is carried into the email lookup; other fields
                        // of the returned identity are not passed on.
                        ResourceIdentity resourceWithSuper = new ResourceIdentity();
                        resourceWithSuper.Id = resource.Id;
                        systemVariable.JobVariable.Value = resourceReader.GetResourceEmailAddress(resourceWithSuper);
                    }
                    variableSet = true;
                    break;
                case "SPP_PREV_RES_EMAIL":
                    ResourceReader resourceReader1 = new ResourceReader();
                    systemVariable.JobVariable.Value = resourceReader1.GetResourceEmailAddress(systemVariable.PreviousResource);
                    variableSet = true;
                    break;
            }

            // The String type is applied only after a match, so unmatched ids reach the next
            // handler with their type untouched.
            if (variableSet)
            {
                systemVariable.JobVariable.VariableType = VariableType.String;
            }

            return variableSet;
        }

        /// <summary>Process the other system variable.</summary>
        /// <param name="systemVariable">The system variable.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        private bool ProcessOtherSystemVariable(SystemVariable systemVariable)
        {
            bool variableSet = false;
            switch (systemVariable.JobVariable.Id)
            {
                case "SPP_ID":
                    // SPP_ID takes the job's VariableOwnerId rather than its JobIdentity, which
                    // AWF_JOBID uses.
                    systemVariable.JobVariable.Value = systemVariable.Job.VariableOwnerId;
                    variableSet = true;
                    break;
                case "SPP_SYSTEM_SESSION_ID":
                    systemVariable.JobVariable.Value = GlobalSettings.SystemSessionId;
                    variableSet = true;
                    break;
                case "SPP_PROCESS_ID":
                    systemVariable.JobVariable.Value = systemVariable.Job.ProcessId;
                    variableSet = true;
                    break;
                case "SPP_PROCESS_NAME":
                    systemVariable.JobVariable.Value = systemVariable.Job.ProcessName;
                    variableSet = true;
                    break;
                case "SPP_CASE_ID":
                    systemVariable.JobVariable.Value = systemVariable.Job.AssociatedCaseJob.CaseId;
                    variableSet = true;
                    break;
                case "SPP_CASE_REFERENCE":
                    // A normal job reads the reference straight from its associated case job,
                    // while a pseudo stage queries it through CaseReader; any other job type
                    // leaves Value unchanged but still returns true.
                    if (systemVariable.Job.JobType == JobType.NormalJob)
                    {
                        systemVariable.JobVariable.Value = systemVariable.Job.AssociatedCaseJob.CaseReference;
                    }
                    else
                    {
                        if (systemVariable.Job.JobType == JobType.PseudoStage)
                        {
                            CaseReader caseReader = new CaseReader();
                            DBFilter dbFilter = new DBFilter();
                            // The filter selects the PersistAndHistory connection type for the
                            // case reference query.
                            dbFilter.DatabaseConnectionType = DalsaTix.Core.Model.Enumerations.DatabaseConnectionType.PersistAndHistory;
                            CaseIdentity cIdentity = caseReader.GetCaseReference(systemVariable.Job.AssociatedCaseJob, dbFilter, false);
                            systemVariable.JobVariable.Value = cIdentity.CaseReference;
                        }
                    }

                    variableSet = true;
                    break;
            }

            if (variableSet)
            {
                // Every id in this handler ends up typed String, including SPP_ID and
                // SPP_PROCESS_ID.
                systemVariable.JobVariable.VariableType = VariableType.String;
            }

            return variableSet;
        }

        /// <summary>Process the job system variable.</summary>
        /// <param name="systemVariable">The system variable.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        private bool ProcessJobSystemVariable(SystemVariable systemVariable)
        {
            bool variableSet = false;
            switch (systemVariable.JobVariable.Id)
            {
                case "AWF_JOBID":
                    // AWF_JOBID takes the Id of the job's JobIdentity.
                    systemVariable.JobVariable.Value = systemVariable.Job.JobIdentity.Id;
                    variableSet = true;
                    break;
                case "SPP_JOB_STATE":
                    //// Setting the status to empty as this is not supported anymore.
                    systemVariable.JobVariable.Value = string.Empty;
                    variableSet = true;
                    break;
                case "SKIN_ID":
                    // SKIN_ID takes the job's SkinId and, like the other ids in this handler, is
                    // typed String below.
                    systemVariable.JobVariable.Value = systemVariable.Job.SkinId;
                    variableSet = true;
                    break;
            }

            if (variableSet)
            {
                systemVariable.JobVariable.VariableType = VariableType.String;
            }

            return variableSet;
        }

        /// <summary>Process the resource system variable.</summary>
        /// <param name="systemVariable">The system variable.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        private bool ProcessResourceSystemVariable(SystemVariable systemVariable)
        {
            bool variableSet = false;
            // One helper serves whichever case matches; each case builds its value from an empty
            // string, so the result names exactly one resource.
            DynamicResourceHelper resourceHelper = new DynamicResourceHelper();
            switch (systemVariable.JobVariable.Id)
            {
                case "AWF_RES_JOB_CREATOR":
                    this.SetJobCreator(systemVariable, resourceHelper);
                    variableSet = true;
                    break;
                case "SPP_RES_JOB_OWNER":
                    this.SetJobOwner(systemVariable, resourceHelper);
                    variableSet = true;
                    break;
                case "AWF_RES_PREVIOUS_ACT":
                    // In InitializeSystemVariables, PreviousResource comes from
                    // job.ResourceIdentity, so a job without a resource identity gets its creator
                    // here instead.
                    if (systemVariable.PreviousResource != null)
                    {
                        systemVariable.JobVariable.Value = resourceHelper.AddResource(systemVariable.PreviousResource, string.Empty);
                    }
                    else
                    {
                        this.SetJobCreator(systemVariable, resourceHelper);
                    }

                    variableSet = true;
                    break;
                case "AWF_RES_JOB_CREATOR_SUP":
                    JobWriter jobWriter = new JobWriter();
                    // The creator is taken from JobWriter first and from the in-memory Job.Creator
                    // when the lookup returns null or an empty id, matching SetJobCreator.
                    ResourceIdentity resource = jobWriter.GetJobCreator(systemVariable.Job.JobIdentity);
                    if (resource == null || string.IsNullOrEmpty(resource.Id))
                    {
                        resource = systemVariable.Job.Creator;
                    }

                    // The supervisor is looked up for the creator that was resolved above; when
                    // none is found, the creator itself becomes the value.
                    ResourceIdentity resourceSupervisor = jobWriter.GetJobCreatorsSupervisor(resource, systemVariable.Job.JobIdentity);
                    if (resourceSupervisor != null && !string.IsNullOrEmpty(resourceSupervisor.Id))
                    {
                        systemVariable.JobVariable.Value = resourceHelper.AddResource(resourceSupervisor, string.Empty);
                    }
                    else
                    {
                        systemVariable.JobVariable.Value = resourceHelper.AddResource(resource, string.Empty);
                    }

                    variableSet = true;
                    break;
            }

            if (variableSet)
            {
                systemVariable.JobVariable.VariableType = VariableType.String;
            }

            return variableSet;
        }

        /// <summary>Sets the job creator.</summary>
        /// <param name="systemVariable">   The system variable.</param>
        /// <param name="resourceHelper">   The resource helper.</param>
        private void SetJobCreator(SystemVariable systemVariable, DynamicResourceHelper resourceHelper)
        {
            // The creator lookup goes through JobWriter first and falls back to Job.Creator when
            // that returns null or an empty id.
            JobWriter jobWriter = new JobWriter();
            ResourceIdentity resource = jobWriter.GetJobCreator(systemVariable.Job.JobIdentity);
            if (resource == null || string.IsNullOrEmpty(resource.Id))
            {
                resource = systemVariable.Job.Creator;
            }

            // Starting from an empty string makes the value name only the creator.
            systemVariable.JobVariable.Value = resourceHelper.AddResource(resource, string.Empty);
        }

        /// <summary>Sets the job owner.</summary>
        /// <param name="systemVariable">   The system variable.</param>
        /// <param name="resourceHelper">   The resource helper.</param>
        private void SetJobOwner(SystemVariable systemVariable, DynamicResourceHelper resourceHelper)
        {
            // Resolution falls through owner, stored creator, then Job.Creator; for example, a job
            // with no recorded owner but a stored creator C yields a value built from C.
            JobWriter jobWriter = new JobWriter();
            ResourceIdentity resource = jobWriter.GetJobOwner(systemVariable.Job.JobIdentity);
            if (resource == null || string.IsNullOrEmpty(resource.Id))
            {
                resource = jobWriter.GetJobCreator(systemVariable.Job.JobIdentity);
                if (resource == null || string.IsNullOrEmpty(resource.Id))
                {
                    resource = systemVariable.Job.Creator;
                }
            }

            // The resource chosen may still be Job.Creator's value, whatever that holds, since the
            // last fallback is not checked.
            systemVariable.JobVariable.Value = resourceHelper.AddResource(resource, string.Empty);
        }
    }
}
