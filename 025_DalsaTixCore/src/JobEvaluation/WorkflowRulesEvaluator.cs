using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.DynamicResources;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.JobEvaluation;

namespace DalsaTix.Core.JobEvaluation
{
    /// <summary>
    /// This class is used to process advanced workflow rules for an activity node
    /// </summary>
    public class WorkflowRulesEvaluator
    {
        #region Methods

        #region Public Methods and Operators

        /// <summary>
        /// Evaluates the advanced workflow rules of the input's node. The rules are read from the
        /// node and left on the input. When they are satisfied the evaluation goes on to the next
        /// nodes; when a sequential assignment is not yet satisfied, the node data keeps only the
        /// resources of the next sequential order, for the next sub-job.
        /// </summary>
        /// <param name="jobEvaluator">The job evaluator running the evaluation.</param>
        /// <param name="advWorkflowEvaluatorInput"><see cref="WorkflowRuleEvaluatorInput"/></param>
        /// <param name="syncType">The synchronisation stage of the evaluation.</param>
        /// <param name="evaluationOutcome">The current job evaluation outcome.</param>
        /// <param name="subJobActivityCreated">Whether the node's activity is a sub-job that has just completed.</param>
        /// <param name="testDebugInput">The test and debug input, if any.</param>
        /// <returns>The <see cref="WorkflowRuleEvaluationResult"/>.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Part of the evaluator contract")]
        public WorkflowRuleEvaluationResult Evaluate(
            JobEvaluator jobEvaluator,
            WorkflowRuleEvaluatorInput advWorkflowEvaluatorInput,
            SyncType syncType,
            JobEvaluationOutcome evaluationOutcome,
            bool subJobActivityCreated,
            JobTestDebugInput testDebugInput)
        {
            ArgumentValidator.ValidateForNotNull("advWorkflowEvaluatorInput", advWorkflowEvaluatorInput);
            ArgumentValidator.ValidateForNotNull("CurrentNode", advWorkflowEvaluatorInput.CurrentNode);

            var result = new WorkflowRuleEvaluationResult();
            result.SubJobActivityCreated = subJobActivityCreated;
            result.NodeData = new NodeRuntimeData();
            result.NodeData.ActivityNode = advWorkflowEvaluatorInput.CurrentNode as ActivityNode;
            if (result.NodeData.ActivityNode == null)
            {
                result.GetNextNode = true;
                return result;
            }

            result.NodeData.ActivityNode.LoadFromDBForEvaluation();
            AdvancedWorkflowRules rules = result.NodeData.ActivityNode.Resources == null ? null : result.NodeData.ActivityNode.Resources.AdvanceWorkflowRules;
            if (rules == null || (!rules.UseExitCondition && !rules.UseResourceSettings))
            {
                // No rule applies, so nothing holds the node back.
                result.GetNextNode = true;
                return result;
            }

            advWorkflowEvaluatorInput.AdvancedWorkflowRules = rules;
            advWorkflowEvaluatorInput.UseAdvancedWorkflowRule = (AdvancedWorkflowRuleSettings)rules.RetrieveUseAdvWorkflowRules();
            result.GetNextNode = this.CheckIfAdvancedRulesSatisfied(advWorkflowEvaluatorInput, result);

            ActivityResourceCollection usableResources = result.NodeData.ActivityNode.Resources.UsableResources;
            if (!result.GetNextNode && rules.UseResourceSettings && rules.SequentialActivityAssignment && usableResources != null)
            {
                // The next turn goes to the resources with the lowest order above the live one.
                int liveOrder = new ActivityReader().GetLatestLiveNodeSequenceOrder(new JobNodeIdentity(advWorkflowEvaluatorInput.Job.Id, advWorkflowEvaluatorInput.CurrentNode));
                var laterResources = new ActivityResourceCollection();
                laterResources.AddRange(usableResources.FindAll(resource => resource.SequentialOrder > liveOrder));
                usableResources.Clear();
                if (laterResources.Count > 0)
                {
                    this.GetLatestSeqResources(laterResources, usableResources);
                }
            }

            return result;
        }

        /// <summary>
        /// This method is used to create Sub-Jobs for Multiple Instance
        /// depending on whether sequential activity assignment is true or not.
        /// </summary>
        /// <param name="jobEvaluator">Evaluator Transaction Manager to help in creating a Sub-Job</param>
        /// <param name="nodeData">Node Runtime Data needed for table</param>
        /// <param name="advWorkflowEvaluatorInput"><see cref="WorkflowRuleEvaluatorInput"/></param>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "adv",
            Justification = "Ported as is")]
        public void CreateAdvancedWorkflowRulesSubJob(
            JobEvaluator jobEvaluator, NodeRuntimeData nodeData, WorkflowRuleEvaluatorInput advWorkflowEvaluatorInput)
        {
            ArgumentValidator.ValidateForNotNull("jobEvaluator", jobEvaluator);
            ArgumentValidator.ValidateForNotNull("nodeData", nodeData);
            ArgumentValidator.ValidateForNotNull("ActivityNode", nodeData.ActivityNode);
            ArgumentValidator.ValidateForNotNull("advWorkflowEvaluatorInput", advWorkflowEvaluatorInput);
            ArgumentValidator.ValidateForNotNull("job", advWorkflowEvaluatorInput.Job);
            ArgumentValidator.ValidateForNotNull("NodeCollection", advWorkflowEvaluatorInput.NodeCollection);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", advWorkflowEvaluatorInput.ProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "ProcessId", advWorkflowEvaluatorInput.ProcessIdentity.Id);
            var jobVariables = new JobVariableCollection();
            var adHocJobVariables = new JobVariableCollection();

            var dynamicResourcesProcessor = new DynamicResourceHelper();
            // Dynamic usable resources are resolved into concrete entries before any expansion or
            // exclusion runs. Exclusions must be resolved the same way, or they could not be
            // matched.
            if (nodeData.ActivityNode.Resources.UsableResources.UseDynamicResources())
            {
                dynamicResourcesProcessor.ExtractResourcesFromDynamicResourcesXml(
                    nodeData.ActivityNode.Resources.UsableResources,
                    nodeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources,
                    nodeData.ActivityNode.Resources.DynamicResourcesOverwriteStatic,
                    advWorkflowEvaluatorInput.Job,
                    jobVariables,
                    adHocJobVariables);
            }

            // Dynamic Resource for Excluded Resources.
            if (nodeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources.UseDynamicResources())
            {
                dynamicResourcesProcessor.ExtractResourcesFromDynamicResourcesXml(
                    nodeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources,
                    nodeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources,
                    nodeData.ActivityNode.Resources.DynamicResourcesOverwriteStatic,
                    advWorkflowEvaluatorInput.Job,
                    jobVariables,
                    adHocJobVariables);
            }

            // The working collection starts empty and is filled by the call below with delegates
            // of the usable resources.
            var workingUsableResources = new ActivityResourceCollection();

            // Determine the usable list of resources based on
            // advanced workflow rules property
            this.DetermineActualUsableResources(
                nodeData.ActivityNode.Resources.AdvanceWorkflowRules,
                nodeData.ActivityNode.Resources.UsableResources,
                workingUsableResources);

            // Declare a collection to hold the latest sequential resource(s)
            var latestSequenceResources = new ActivityResourceCollection();
            // A null usable list leaves this collection empty, so the loop below creates no
            // sub-tasks.
            if (nodeData.ActivityNode.Resources.UsableResources != null)
            {
                latestSequenceResources.AddRange(nodeData.ActivityNode.Resources.UsableResources);
            }

            // Check for sequential order
            if (nodeData.ActivityNode.Resources.AdvanceWorkflowRules.SequentialActivityAssignment && nodeData.ActivityNode.Resources.AdvanceWorkflowRules.UseResourceSettings)
            {
                // This replaces the full copy made above with only the resources that share the
                // lowest sequential order, which is the first turn.
                this.GetLatestSeqResources(nodeData.ActivityNode.Resources.UsableResources, latestSequenceResources);

                // Only create one sub-job for the first sequential level of resources.
                var determinedUsableResources = new ActivityResourceCollection();

                // Prepare the collection of usable resources
                this.DetermineSubJobUsableResources(latestSequenceResources, workingUsableResources, determinedUsableResources);
                
                // Create the sub-jobs based on the usable resource collection
                jobEvaluator.CreateSubJob(nodeData.ActivityNode, advWorkflowEvaluatorInput.AdvancedWorkflowRules, advWorkflowEvaluatorInput.Job.ResourceIdentity, determinedUsableResources, nodeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources, true);

                // This is the same collection object as the node's usable resources, not a copy.
                // Appending the working resources here also changes the node's list.
                var liveNodeResSeq = nodeData.ActivityNode.Resources.UsableResources;
                liveNodeResSeq.Append(workingUsableResources, true);
                
                // The combined list is recorded against the job's current embedded process count,
                // which ties the sequence to this instance of the node.
                this.AddLiveNodeResSeq(advWorkflowEvaluatorInput.Job, advWorkflowEvaluatorInput.Job.EmbeddedProcessCount, liveNodeResSeq);
            }
            else
            {
                // Create a sub-job for all the resources.                    
                bool flag = false;
                int i = 0;
                // Non-sequential mode creates one sub-task per resource. The flag is true only for
                // the last one, so the final call can be told it closes the batch.
                foreach (ActivityResource resource in latestSequenceResources)
                {
                    i = checked (i + 1);
                    var determinedUsableResources = new ActivityResourceCollection();
                    var latestSequenceResourcesTemp = new ActivityResourceCollection();
                    latestSequenceResourcesTemp.Add(resource);
                    this.DetermineSubJobUsableResources(latestSequenceResourcesTemp,workingUsableResources, determinedUsableResources);
                    if (latestSequenceResources.Count == i)
                        flag = true;
                    // The job's resource identity is replaced on each pass. After the loop it
                    // holds the last resource's id.
                    advWorkflowEvaluatorInput.Job.ResourceIdentity = new ResourceIdentity();
                    advWorkflowEvaluatorInput.Job.ResourceIdentity.Id = resource.Id;
                    jobEvaluator.CreateSubJob(nodeData.ActivityNode, advWorkflowEvaluatorInput.AdvancedWorkflowRules, advWorkflowEvaluatorInput.Job.ResourceIdentity, determinedUsableResources, nodeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources, flag);
                }
            }
        }

        /// <summary>
        /// Parses the UseConcurrency flag and UseExludedResources flag
        /// to determine the actual resources to use
        /// </summary>
        /// <param name="workflowRules">
        /// <see cref="AdvancedWorkflowRules"/>
        /// </param>
        /// <param name="usableResources">
        /// <see cref="ActivityResourceCollection"/>
        /// </param>   
        /// <param name="delegateResources">
        /// <see cref="ActivityResourceCollection"/>
        /// </param>  
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        public void DetermineActualUsableResources(
            AdvancedWorkflowRules workflowRules,
            ActivityResourceCollection usableResources,
            ActivityResourceCollection delegateResources)
        {
            ArgumentValidator.ValidateForNotNull("workflowRules", workflowRules);

            // Groups are expanded before exclusions are removed, so a person excluded by name is
            // still dropped when they are reached through a group.
            if (workflowRules.ExpandGroupResources)
            {
                // Duplicates are ignored only when assignment is not sequential. In sequential
                // mode the same person may appear at different orders.
                this.ExpandOutGroupsInResourceList(
                    usableResources,
                    true,
                    true,
                    !workflowRules.SequentialActivityAssignment,
                    workflowRules.SequentialActivityAssignment); 

                if (workflowRules.UseExcludedResources)
                {
                    // needed to get resource types if any of the resources are dynamic
                    this.ExpandOutGroupsInResourceList(workflowRules.ExcludedResources, false, true, true, false);
                }
            }

            if (workflowRules.UseExcludedResources)
            {
                if (usableResources != null)
                {
                    usableResources.RemoveResources(workflowRules.ExcludedResources);
                }
            }

            // Delegates are looked up after exclusions are applied, so an excluded person's
            // delegate is never added through them.
            this.GetDelegations(usableResources, delegateResources);     

            if (usableResources != null)
            {
                usableResources.ProcessUsableResources(workflowRules.ConcurrentActivityAccess, delegateResources);
            }   

            // Delegates may themselves be groups. They are expanded after the lookup, and
            // exclusions are applied to them again below.
            if (workflowRules.ExpandGroupResources)
            {
                // Go through the delegation list and expand them out too
                this.ExpandOutGroupsInResourceList(delegateResources, true, true, true, false); 
            }

            if (workflowRules.UseExcludedResources)
            {
                if (delegateResources != null)
                {
                    // Remove the excluded resources from the delegated list as well
                    delegateResources.RemoveResources(workflowRules.ExcludedResources);
                }
            }
        }

        /// <summary>
        /// Gets the list of delegates for the primary resources supplied via external providers
        /// </summary>
        /// <param name="usableResources">The primary usable resources</param>
        /// <param name="delegationList">The resulting collection of resources representing the delegates</param>
        public void GetDelegations(ActivityResourceCollection usableResources, ActivityResourceCollection delegationList)
        {
            // An empty or null usable list skips the delegation lookup, and the delegation list is
            // left unchanged.
            if (usableResources != null && usableResources.Count > 0)
            {
                ResourceIdentityCollection resourceIdentityCollection = usableResources.ConvertToResourceIdentityCollection();
                ResourceReader resourceReader = new ResourceReader();
                DelegateInfoCollection delegatorInfo = resourceReader.RetrieveDelegationForResources(resourceIdentityCollection);

                if (delegatorInfo != null && delegationList != null)
                {
                    delegationList.SetDelegate(delegatorInfo);
                }
            }
        }

        /// <summary>
        /// Get latest sequential resources by order no
        /// </summary>
        /// <param name="resources">
        /// <see cref="List&lt;ActivityResource&gt;"/>
        /// </param>
        /// <param name="latestSequenceResources">
        /// <see cref="List&lt;ActivityResource&gt;"/>
        /// </param>
        public void GetLatestSeqResources(ActivityResourceCollection resources, ActivityResourceCollection latestSequenceResources)
        {
            if (resources != null && latestSequenceResources != null)
            {
                // The target is cleared first, so only the current lowest-order level remains in
                // it.
                latestSequenceResources.Clear();
                short minSeq = resources.RetrieveMinOrderNoResource();
                foreach (ActivityResource resource in resources)
                {
                    // Every resource that shares the minimum order is included, so one turn can
                    // hold several people.
                    if(resource.SequentialOrder == minSeq)
                        latestSequenceResources.Add(resource);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method is used to check if the exit condition can be satisfied or if the number of activities satisify
        /// the number of resource required to satisfy the rule
        /// </summary>
        /// <param name="advWorkflowEvaluatorInput">
        /// The adv workflow evaluator input.
        /// </param>
        /// <param name="workflowRuleEvaluationResult">
        /// The workflow rule evaluation result.
        /// </param>
        /// <returns>
        /// True if the rules are satisfied
        /// </returns>
        private bool CheckIfAdvancedRulesSatisfied(WorkflowRuleEvaluatorInput advWorkflowEvaluatorInput, WorkflowRuleEvaluationResult workflowRuleEvaluationResult)
        {
            bool rulesSatisfied = false;
            if (advWorkflowEvaluatorInput.AdvancedWorkflowRules.UseExitCondition)
            {                
                // The exit condition is checked first. When it holds, the resource count is never
                // consulted.
                rulesSatisfied = this.EvaluateExitCondition(advWorkflowEvaluatorInput, advWorkflowEvaluatorInput.AdvancedWorkflowRules, workflowRuleEvaluationResult);
            }

            if(rulesSatisfied == false)
            {
                if (advWorkflowEvaluatorInput.AdvancedWorkflowRules.UseResourceSettings)
                {
                    // Get the NumberOfResourcesRequiredToPerformActivity value from job variable
                    long noOfResourcesRequired = this.GetNoOfResourcesReqToPerformActivity(advWorkflowEvaluatorInput);

                    // Get the total count of resources that have completed the activity
                    var jobReader = new JobReader();
                    int resourceCount = jobReader.GetNumberOfResourcesWhoCompletedActivity(new JobNodeIdentity(advWorkflowEvaluatorInput.Job.Id, advWorkflowEvaluatorInput.CurrentNode));

                    // If sub-job activity created set the count accordingly
                    if (workflowRuleEvaluationResult.SubJobActivityCreated)
                    {
                        // The sub-task created in this evaluation is counted as one more
                        // completion on top of what the reader returns. For example, 2 stored
                        // completions plus this one gives 3, which meets a requirement of 3.
                        resourceCount = checked(resourceCount + 1);
                    }

                    // Evaluate Advanced Workflow Rules evaluation is true if resource count of activities completed is greater or equal 
                    // than No Of Resources Required To Perform Activity.
                    if (resourceCount >= noOfResourcesRequired && noOfResourcesRequired != -1)
                    {
                        rulesSatisfied = true;
                    }
                    else
                    {
                        //Advanced Workflow Rules evaluation is NOT-Satisfied if there are no more subjobs to be created.
                        ActivityReader activityReader = new ActivityReader();

                        // Get count of active actiivities that are live i.e. not completed
                        int count = 0;
                        if (advWorkflowEvaluatorInput.AdvancedWorkflowRules.SequentialActivityAssignment == true)
                        {
                            // Condition added for sub-job activity created as in case of exit condition failure node variable retrieved value is not updated.
                            if (workflowRuleEvaluationResult.SubJobActivityCreated)
                            {
                                // in case of exit condition failure node variable retrieved value is not updated.
                                int liveNodeSeq = activityReader.GetLatestLiveNodeSequenceOrder(new JobNodeIdentity(advWorkflowEvaluatorInput.Job.Id, advWorkflowEvaluatorInput.CurrentNode));
                                // In sequential mode with a sub-task just created, the count
                                // leaves out the latest live sequence order, so the turn that was
                                // just opened is not counted as outstanding work.
                                count = activityReader.GetLiveActivityResourceSeqCountExclOrder(new JobNodeIdentity(advWorkflowEvaluatorInput.Job.Id, advWorkflowEvaluatorInput.CurrentNode), System.Convert.ToInt16(liveNodeSeq));
                            }
                            else
                            {
                                count = activityReader.GetLiveActivityResourceSeqCount(new JobNodeIdentity(advWorkflowEvaluatorInput.Job.Id, advWorkflowEvaluatorInput.CurrentNode));
                            }
                        }
                        else
                        {
                            if (workflowRuleEvaluationResult.SubJobActivityCreated)
                            {
                                // In parallel mode with a sub-task just created, the live count
                                // comes from the in-memory embedded processes for this node
                                // instead of the activity reader.
                                count = advWorkflowEvaluatorInput.EmbeddedProcesses.GetCountOfEmbeddedProcesses(advWorkflowEvaluatorInput.CurrentNode.Identity.Id, advWorkflowEvaluatorInput.CurrentNode.EmbeddedProcessCount);
                            }
                            else
                            {
                                count = activityReader.GetLiveActivityResourceCount(new JobNodeIdentity(advWorkflowEvaluatorInput.Job.Id, advWorkflowEvaluatorInput.CurrentNode));
                            }
                        }
                        // A required count of -1 cannot be met by completions alone. It counts as
                        // satisfied only once no live activities remain, meaning everyone assigned
                        // has finished.
                        if (noOfResourcesRequired == -1 && count == 0)
                        {
                            rulesSatisfied = true;
                        }
                        if (!rulesSatisfied)
                        {
                            // Zero live activities with the rule still unmet means no further
                            // sub-task can move the node forward, so a stalled-process exception
                            // is raised instead of waiting forever.
                            if (count == 0)
                            {
                                CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();

                                customExceptionProcessor.CreateProcessStalledException(ErrorCode.NoMoreSubJobActivitiesCanBeCreated, advWorkflowEvaluatorInput.Job.JobIdentity, advWorkflowEvaluatorInput.CurrentNode.Process.Identity);
                            }
                        }

                        // Check whether the node needs to be added to node collection as its not satisfied and there are active Activities.
                        if (advWorkflowEvaluatorInput.AdvancedWorkflowRules.SequentialActivityAssignment)
                        {
                            // Only sequential assignment sends the node back into the node
                            // collection, so the next turn can be created while work is still
                            // live.
                            if (count > 0)
                            {
                                workflowRuleEvaluationResult.AddToNodeCollection = true;
                            }
                        }
                    }
                }
            }
            return rulesSatisfied;
        }

        /// <summary>
        /// This method is to evaluate Exit Condition
        /// </summary>
        /// <param name="advWorkflowEvaluatorInput">
        /// The adv workflow evaluator input.
        /// </param>
        /// <param name="advanceWorkflowRules">
        /// The advance workflow rules.
        /// </param>
        /// <param name="workflowRuleEvaluationResult">
        /// The workflow rule evaluation result.
        /// </param>
        /// <returns>
        /// True if exit condition evaluates to true
        /// </returns>
        private bool EvaluateExitCondition(WorkflowRuleEvaluatorInput advWorkflowEvaluatorInput, AdvancedWorkflowRules advanceWorkflowRules, WorkflowRuleEvaluationResult workflowRuleEvaluationResult)
        {
            bool rulesSatisfied = false;
            if (advanceWorkflowRules != null && !string.IsNullOrEmpty(advanceWorkflowRules.ExitCondition))
            {
                var ruleInputCollection = new RuleInputCollection();

                // Now check if the exit condition is an XML string
                Rule exitConditionRule = new Rule();
                // A non-XML condition is plain text. Its variable names are parsed out here to
                // serve as rule inputs, while an XML condition already carries them.
                if (!XmlValidation.IsValidXml(advanceWorkflowRules.ExitCondition))
                {
                    var variables = ConditionTextParser.GetVariablesFromCondition(advanceWorkflowRules.ExitCondition);
                    ruleInputCollection.ConvertFromVariables(variables);
                }

                var workingRule = exitConditionRule.ConvertRule(
                       advanceWorkflowRules.ExitCondition, RuleEditorType.RulePropertiesPage, ruleInputCollection);

                var jobVars = new JobVariableCollection();
                foreach (var ruleInput in workingRule.RuleInputs)
                {
                    var jobVariable = new JobVariable(ruleInput.Id);
                    jobVars.Add(jobVariable);
                }

                // Get the job variable for those variables
                var jobVariableProcessor = new JobVariableProcessor();
                // Values are read from the job as it stands now, so the condition sees the latest
                // variable state.
                jobVariableProcessor.GetValuesForJobVariables(advWorkflowEvaluatorInput.Job, ref jobVars, false); 

                // Now convert them to actual variables
                var variableCollection = jobVars.ConvertToVariables();

                // Evaulate whether to complete the activity instance at this point
                var processAssemblyExecutor = new ProcessAssemblyExecutor();
                var jobIdentity = new AssemblyJobIdentity(
                    new JobNodeIdentity(
                        advWorkflowEvaluatorInput.Job.Id, advWorkflowEvaluatorInput.CurrentNode));

                bool conditionSatisfies = processAssemblyExecutor.ExecuteCondition(variableCollection, jobIdentity, advWorkflowEvaluatorInput.CurrentNode.Process.Identity);
                if (conditionSatisfies)
                {
                    // A satisfied exit condition asks the caller to delete the activities still
                    // open, because the remaining people no longer need to act.
                    workflowRuleEvaluationResult.DeleteActiveActivities = true;
                    rulesSatisfied = true;
                }
            }
            return rulesSatisfied;
        }

        /// <summary>
        /// This method is used to expand out all group level resources in 
        /// resource collection into individual sub-resources
        /// </summary>
        /// <param name="resources">
        /// <see cref="ActivityResourceCollection"/>
        /// </param>
        /// <param name="removeGroupResource">
        /// The remove Group Resource flag
        /// </param>
        /// <param name="getResourceType">
        /// The Get Resource Type flag
        /// </param>
        /// <param name="ignoreDuplicates">
        /// This flag indicates whether or not to ignore duplicate resources
        /// </param>
        /// <param name="sequentialActivityAssignment">
        /// The sequential Activity Assignment flag    
        /// </param>
        private void ExpandOutGroupsInResourceList(
            ActivityResourceCollection resources, bool removeGroupResource, bool getResourceType, bool ignoreDuplicates, bool sequentialActivityAssignment)
        {            
            var resourceReader = new ResourceReader();
            var newResources = new ActivityResourceCollection();
            for (int i = 0; i < resources.Count; i = checked (i + 1))
            {
                ActivityResource resource = resources[i];
                // The type is read from the store when the entry is dynamic or when asked.
                // Otherwise the stored type decides whether this is a group.
                if (resource.Dynamic || getResourceType)
                {
                    ResourceTypeSearch resShell = resourceReader.GetResourceType(resource.StaticResource);
                    resource.StaticResource.ResourceType = resShell.ResourceType;
                }

                // First check if its a group type resource
                if (resource.StaticResource.ResourceType == ResourceType.UserGroup)
                {
                    // Get all resources of the group
                    var resColl = resourceReader.GetMembersOfGroup(resource.StaticResource, false, false);
                    foreach (var res in resColl)
                    {
                        // Allocate it to the resource
                        var newResource = new ActivityResource();
                        newResource.StaticResource = res.Identity;
                        newResource.SequentialOrder = resource.SequentialOrder;
                        newResource.Excluded = resource.Excluded;
                        newResource.SubNodeId = resource.SubNodeId;
                        newResource.DelegatorResourceId = resource.DelegatorResourceId;
                        newResource.Dynamic = resource.Dynamic;

                        if (sequentialActivityAssignment)
                        {
                            // In sequential mode a member already present at the same order is
                            // skipped, so one person is not given two turns at the same level.
                            if (!resources.FindSameResourceWithOrder(newResource, sequentialActivityAssignment))
                            {
                                newResources.Add(newResource);
                            }
                        }
                        else
                        {
                            newResources.Add(newResource);
                        }                        
                    }

                    if (removeGroupResource)
                    {
                        // Remove the resource thats a group
                        resources.RemoveAt(i);
                        // Removing the group entry shifts every later entry down by one, so the
                        // index steps back to revisit the slot the next entry moved into. The
                        // checked arithmetic throws rather than wraps if it ever overflows.
                        i = checked (i - 1);
                    }
                }
            }
            
            // New member entries are appended only after the loop, so expanded members are never
            // scanned again in this pass. A group nested inside a group stays unexpanded until a
            // later call.
            resources.Append(newResources, ignoreDuplicates);
        }

        /// <summary>
        /// This method is used to prepare The collection of usable resources
        /// </summary>
        /// <param name="workingUsableResources">
        /// <see cref="ActivityResourceCollection"/>
        /// </param>
        /// <param name="delegates">
        /// <see cref="ActivityResourceCollection"/>
        /// </param>
        /// <param name="usableResources">
        /// <see cref="ActivityResourceCollection"/>
        /// </param>
        private void DetermineSubJobUsableResources(ActivityResourceCollection workingUsableResources, ActivityResourceCollection delegates, ActivityResourceCollection usableResources)
        {
            foreach (ActivityResource resource in workingUsableResources)
            {
                // Resources are de-duplicated by id, so the same resource is never given two
                // sub-tasks in one call.
                if (usableResources.FindResource(resource.Id) == null)
                {
                    usableResources.Add(resource);
                }
            }

            foreach (ActivityResource resource in delegates)
            {
                // A delegate is added here only when this whole condition holds for its delegator
                // id.
                if (resource.DelegatorResourceId != null && !string.IsNullOrEmpty(resource.DelegatorResourceId.Id) &&
                        delegates.FindResource(resource.DelegatorResourceId.Id) == null)
                {
                    usableResources.Add(resource);
                }
            }
        }

        /// <summary>
        /// This method is used to add a list of activity resources to the live latest resource sequence
        /// </summary>
        /// <param name="job">
        /// The job
        /// </param>
        /// <param name="embeddedProcessCount">
        /// Embedded Process Count
        /// </param>
        /// <param name="liveNodeResSeq">
        /// live Node ResSeq
        /// </param>     
        private void AddLiveNodeResSeq(Job job, short embeddedProcessCount, ActivityResourceCollection liveNodeResSeq)
        {
            var LiveNodeResSeq = new LiveActivityResourceSequence();
            LiveNodeResSeq.EmbeddedProcessCount = embeddedProcessCount;
            LiveNodeResSeq.ActivityResources = liveNodeResSeq;
            job.LiveNodeResSeq.Add(LiveNodeResSeq);
        }

        private long GetNoOfResourcesReqToPerformActivity(WorkflowRuleEvaluatorInput advWorkflowEvaluatorInput)
        {
            // This default of zero applies only until one of the two branches below sets the
            // value.
            long noOfResourcesRequired = 0;
            if (advWorkflowEvaluatorInput.AdvancedWorkflowRules.NoOfResourcesRequiredVariable != null && !string.IsNullOrEmpty(advWorkflowEvaluatorInput.AdvancedWorkflowRules.NoOfResourcesRequiredVariable.Id))
            {
                JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                JobVariableCollection jobVariables = new JobVariableCollection();
                jobVariables.Add(new JobVariable(advWorkflowEvaluatorInput.AdvancedWorkflowRules.NoOfResourcesRequiredVariable.Id));
                jobVariableProcessor.GetValuesForJobVariables(advWorkflowEvaluatorInput.Job, ref jobVariables, false);
                // The variable value is converted with the invariant culture, so the number parses
                // the same on any server locale. A value that is not numeric, or is outside the
                // Int32 range, throws here.
                noOfResourcesRequired = Convert.ToInt32(jobVariables[0].Value, CultureInfo.InvariantCulture);
            }
            else
            {
                // With no variable configured, the fixed setting is used, under the same
                // conversion rules.
                noOfResourcesRequired = Convert.ToInt32(advWorkflowEvaluatorInput.AdvancedWorkflowRules.NoOfResourcesRequired, CultureInfo.InvariantCulture);
            }
            return noOfResourcesRequired;
        }

        #endregion

        #endregion
    }
}
