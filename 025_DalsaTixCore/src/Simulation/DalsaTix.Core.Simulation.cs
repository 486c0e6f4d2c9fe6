/*
 * SimulationReader is a read-only front for the simulation repository. Nearly every method follows
 * one pattern: it asks TransactionFactory for a scope, usually with
 * TransactionScopeOption.Suppress, makes a fresh ISimulationRepository from RepositoryFactory,
 * delegates one call, completes the scope, and then returns the result or leaves the values in the
 * caller's ref arguments. DoesSimResultsExists is the one method that asks for
 * TransactionScopeOption.Required instead. GetDynamicActivationProbabilities builds its result
 * itself: it loads every node of a process, collects the distinct destination identities named by
 * branching rules and decision nodes, and reports the activation probability of each destination
 * found among those nodes. No state is kept between calls.
 */
using System;
using System.Linq;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Common.Database;
using System.Transactions;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Interfaces.Repository;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;

namespace DalsaTix.Core.Simulation
{
    /// <summary>
    /// The class declares no fields and each method creates its own repository, so one instance can
    /// serve any number of calls in any order.
    /// </summary>
    public class SimulationReader
    {
        /// <summary>
        /// Hands the three ref collections to the repository by reference, so the caller holds
        /// whatever the repository leaves in them, whether it fills the passed objects or assigns
        /// new ones. No arguments are checked here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")] 
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void CalculateActivityResourceResults(string simulationId, ref SimulationActivityResultCollection simResultsActivity,
            ref SimulationResourceActivityResultCollection simResultsResourceActivity,
            ref SimulationResourceJobResultCollection simResultsResourceJob)
        {
            // Complete is reached only if the repository call returns; an exception skips it and
            // leaves the using block to dispose an uncompleted scope.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))

            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                repository.CalculateActivityResourceResults(simulationId, ref simResultsActivity, ref simResultsResourceActivity, ref
                                                           simResultsResourceJob);

                // Complete has to come before the scope is disposed at the closing brace, or
                // System.Transactions treats the scope as aborted, so it stays the last statement
                // in the block.
                scope.Complete();
            }
        }

         /// <summary>
         /// Returns two counters for one simulation and resource pair through ref arguments; their
         /// incoming values go to the repository unchanged, and no argument is validated.
         /// </summary>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]  
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void CalculateResultsForResource(string simulationId, string resourceId,
            ref long totalNoOfJobsCreated,
            ref long totalActivitiesPerformed)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                repository.CalculateResultsForResource(simulationId,
                                          resourceId, ref totalNoOfJobsCreated, ref totalActivitiesPerformed);
                scope.Complete();
            }
        }

         /// <summary>
         /// Returns nine summary values for a simulation through ref arguments; simulationStartTime
         /// is only forwarded, and how it bears on the figures is decided in the repository.
         /// </summary>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]  
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public void CalculateResultsSummary(string simulationId, DateTime simulationStartTime, ref long numberOfJobsCreated, ref long numberOfJobsCompleted, ref long  numberOfExceptionsCreated,
                                            ref double overallCost, ref double overallCostOfCompletedJobs, ref double overallDuration, ref long numberOfJobsCompletedWithCost, ref long numberOfJobsCompletedWithDuration,
                                            ref long actualNumberOfJobsCompleted)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                // Arguments are passed by position in the repository's order, and several
                // neighbours share a type (long or double), so swapping two of them would still
                // compile but give wrong figures; keep the order matched to the interface.
                repository.CalculateResultsSummary(simulationId, simulationStartTime, ref numberOfJobsCreated, ref numberOfJobsCompleted, ref numberOfExceptionsCreated, ref overallCost, ref overallCostOfCompletedJobs, ref overallDuration, ref numberOfJobsCompletedWithCost,
                                                ref numberOfJobsCompletedWithDuration, ref actualNumberOfJobsCompleted);

                scope.Complete();
            }
        }


        /// <summary>
        /// Returns exactly what the repository returns, null included; the null initializer only
        /// satisfies definite assignment for the return after the using block.
        /// </summary>
        public SimulationAssociatedProcessResultCollection GetAssociatedCreateNewJobResults(Model.Simulation.Simulation simulation)
        {
            SimulationAssociatedProcessResultCollection createNewJobCollection = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                createNewJobCollection = repository.GetAssociatedCreateNewJobResults(simulation);

                scope.Complete();
            }

            return createNewJobCollection;
        }


        /// <summary>
        /// Same shape as GetAssociatedCreateNewJobResults, but delegates to the exceptions query; a
        /// null result passes straight through.
        /// </summary>
        public SimulationAssociatedProcessResultCollection GetAssociatedExceptionsResults(Model.Simulation.Simulation simulation)
        {
            SimulationAssociatedProcessResultCollection exceptionsCollection = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                exceptionsCollection = repository.GetAssociatedExceptionsResults(simulation);

                scope.Complete();
            }

            return exceptionsCollection;
        }

         /// <summary>
         /// Computes totals limited to one process within a simulation and writes six values back
         /// through ref arguments; like the summary method, it relies on the positional order of
         /// arguments with matching types.
         /// </summary>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:Remove unused parameters", Justification = "Need method to allow build to succeed")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]  
        public void CalculateResultsForProcessMap(string simulationId, 
                                                    string processId, DateTime simulationStartTime,
                                                   ref long numberOfJobsCreated,
                                                    ref long numberOfJobsCompleted,
                                                    ref long numberOfExceptionsCreated,
                                                    ref double totalCost,
                                                    ref double totalDuration,
                                                    ref long actualNoOfJobsCompleted)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                repository.CalculateResultsForProcessMap(simulationId, processId, simulationStartTime,
                    ref
                    numberOfJobsCreated, ref numberOfJobsCompleted, ref numberOfExceptionsCreated, ref totalCost, ref totalDuration, ref actualNoOfJobsCompleted);

                scope.Complete();
            }
        }


        /// <summary>
        /// The simulation identity is not checked for null here, unlike DoesSimResultsExists, so
        /// any null handling is left to the repository.
        /// </summary>
        public Model.Simulation.Simulation GetSimulation(SimulationIdentity simulationIdentity)
        {
            Model.Simulation.Simulation simulation = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                simulation = repository.GetSimulation(simulationIdentity);

                scope.Complete();
            }

            return simulation;
        }

        /// <summary>
        /// Returns the resource identity the repository reports for the simulation, with a null
        /// result passed on unchanged.
        /// </summary>
        public ResourceIdentity IsLockedBy(SimulationIdentity simulationIdentity)
        {
            ResourceIdentity resourceIdentity = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                resourceIdentity = repository.IsLockedBy(simulationIdentity);

                scope.Complete();
            }

            return resourceIdentity;
        }


        /// <summary>
        /// The identity is validated before any scope opens. The method returns nothing, so the
        /// repository's outcome reaches the caller only as an exception.
        /// </summary>
        public void DoesSimResultsExists(SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            // Required joins the caller's ambient transaction if one exists, or starts a new one;
            // inside an outer scope, Complete only votes to commit and the outer scope decides the
            // outcome.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                repository.DoesSimResultsExists(simulationIdentity);

                scope.Complete();
            }
        }

        /// <summary>
        /// Delegates to GetSimulatorResultsData; the repository member's name differs from this
        /// method's, so search for that name when tracing the call.
        /// </summary>
        public SimulationResults GetSimulationResults(SimulationIdentity simulationIdentity)
        {
            SimulationResults simResults = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                simResults = repository.GetSimulatorResultsData(simulationIdentity);

                scope.Complete();
            }

            return simResults;
        }
        public SimSummaryCollection GetRecentSimulations(ResourceIdentity resource,string userId)
        {
            // Both checks run before the scope and the repository are created, so a rejected
            // argument never reaches the data layer.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userId", userId);
           

            SimSummaryCollection list = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                list = repository.GetRecentSimulations(resource,userId);

                scope.Complete();
            }

            return list;
        }

        public SimulationIdentityCollection GetSimulations(SimulationFilter simulationFilter)
        {
            // The empty collection created here is overwritten by the repository's return value,
            // so the caller receives exactly what the repository returns, null included.
            SimulationIdentityCollection simIdCollection = new SimulationIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                simIdCollection = repository.GetSimulations(simulationFilter);

                scope.Complete();
            }
            return simIdCollection;
        }
        /// <summary>
        /// Passes three node ids and a version through to GetActivationProbs and takes back two
        /// probabilities and two pending counts by ref. Which node each pair belongs to is set in
        /// the repository.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void GetActivationProbabilities(string simulationId, string processId, double version, short nodeId, 
                                                short nodeId1, short nodeId2,
                                                ref short activationProbability1, ref short activationProbability2,
                                                ref long pendingCount1, ref long pendingCount2)
        {
            ArgumentValidator.ValidateForNotNull("activationProbability1", activationProbability1);
            ArgumentValidator.ValidateForNotNull("activationProbability2", activationProbability2);
            ArgumentValidator.ValidateForNotNull("pendingCount1", pendingCount1);
            ArgumentValidator.ValidateForNotNull("pendingCount2", pendingCount2);
            // The string identifiers are checked for null or empty before the scope opens; version
            // and the node ids pass through unchecked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                repository.GetActivationProbs(simulationId, processId, version, nodeId, nodeId1, nodeId2,
                                                    ref activationProbability1, ref activationProbability2, 
                                                        ref pendingCount1, ref pendingCount2);
                
                scope.Complete();
            }
        }
         /// <summary>
         /// This method will return the activation probabilities for the supplied dest ids.
         /// </summary>
         /// <param name="originNodeId">Node Id for which for pending count need to calculate</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        public SimActProbCollection GetActivationProbabilities2(string simulationId, string processId, double version,
                                                                 NodeSummaryCollection destIds, short originNodeId, bool retrivePendingCount,
                                                                 bool getPendingCountFromJobHistory)
        {
            // Only simulationId is validated; processId, version and destIds go to the repository
            // as given, so a null destIds reaches it unchecked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);


            SimActProbCollection actProbColl = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                // The two bool flags are forwarded unchanged; whether pending counts are filled,
                // and from which source, is decided by GetActivationProbs2.
                actProbColl = repository.GetActivationProbs2(simulationId, processId, version, destIds,
                    originNodeId, retrivePendingCount, getPendingCountFromJobHistory);

                scope.Complete();
            }

            return actProbColl;
        }
        /// <summary>
        /// Builds the collection without the simulation repository: it reads the process's node
        /// summaries, loads each node, and reads each probability from the loaded node objects.
        /// </summary>
        public SimActProbCollection GetDynamicActivationProbabilities(ProcessAssociation associatedProcess)
        {
            ArgumentValidator.ValidateForNotNull("associatedProcess", associatedProcess);
            SimActProbCollection actProbColl = new SimActProbCollection();
            NodeIdentityCollection nodeIdCol = new NodeIdentityCollection();
            NodeReader reader = new NodeReader();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Node summaries come from the process named by AssociatedProcess; the same
                // process supplies the ProcessId and Version stamped on each result.
                NodeSummaryCollection nodeSummaryCol = reader.GetProcessNodes(associatedProcess.AssociatedProcess);
               NodeCollection nodecoll = new NodeCollection();
                foreach (NodeSummary nodeSum in nodeSummaryCol)
                {   
                    // A new ProcessSummary is built from the same associated process on each pass,
                    // so every node gets its own summary instance.
                    ProcessSummary process = new ProcessSummary(associatedProcess.AssociatedProcess);
                    Node node = NodeFactory.CreateNode(nodeSum.Identity.NodeType, nodeSum.Identity, process, null);
                    // Loading has to happen before BranchingRules, Destinations and
                    // ActivationProbability are read below, since those come from the loaded node.
                    node.LoadFromRepository();
                    nodecoll.Add(node);
                    // A node with no branching rules adds destinations only if it is a
                    // DecisionNode. The node itself is never added as its own entry, so a node
                    // appears in the result only when some node targets it.
                    if (node.BranchingRules != null)
                    {
                        if (!nodeIdCol.Any(destinationNode => destinationNode.Id == node.BranchingRules.DefaultNode.Id))
                        nodeIdCol.Add(node.BranchingRules.DefaultNode);
                        foreach (BranchingRule rule in node.BranchingRules.Rules)
                        {
                            // Only destinations whose Id is not already collected are added, so
                            // each node is reported at most once. The default node is added
                            // with the same check.
                            if (!nodeIdCol.Any(destinationNode => destinationNode.Id == rule.DestinationNode.Id))
                            nodeIdCol.Add(rule.DestinationNode);

                        }
                    }
                    // A node that has branching rules and is also a DecisionNode adds destinations
                    // from both sources, and the same Id check keeps any duplicates out.
                    if (node is DecisionNode)
                    {
                        foreach (NodeSummary nodeRef in node.Destinations)
                        {
                            if (!nodeIdCol.Any(destinationNode => destinationNode.Id == nodeRef.Identity.Id))
                                nodeIdCol.Add(nodeRef.Identity);
                        }
                    }
                }
                // This second pass runs only after every node is loaded, so a destination listed
                // before its source node in the summaries is still matched. Example: node 1 has
                // default 2 and a rule to 3, and node 2 is a decision to 3 and 4, so nodeIdCol is
                // [2, 3, 4]. Node 4 is not a node of this process, so the result holds 2 then 3,
                // in first-seen order.
                foreach (NodeIdentity nodeIdentity in nodeIdCol)
                {
                    // Matches on Id alone and takes the first loaded node with that Id;
                    // FirstOrDefault gives null when the destination is not one of this process's
                    // nodes.
                    Node processNode = (
                                           from Node node in nodecoll
                                           where (node.Identity.Id == nodeIdentity.Id)
                                           select node
                                       ).FirstOrDefault();
                    // Destinations outside the loaded node set are dropped silently rather than
                    // reported with an empty probability.
                    if (processNode != null)
                    {
                        SimActProb simActObj = new SimActProb();

                        simActObj.Node.NodeId = processNode.Identity.Id;
                        simActObj.Node.NodeName = processNode.Identity.Name;
                        simActObj.Node.ProcessId = associatedProcess.AssociatedProcess.Id;
                        simActObj.Node.Version = associatedProcess.AssociatedProcess.Version;
                        // The probability is the destination node's own ActivationProbability, not
                        // a value taken from the branching rule or decision path that points to
                        // it.
                        simActObj.ActivationProbability = processNode.ActivationProbability;
                        actProbColl.Add(simActObj);
                    }
                }
                // Complete is reached only after every node has loaded; a failure while loading
                // any node skips it.
                scope.Complete();
            }
            return actProbColl;
        }
        /// <summary>
        /// The collection created here is passed by ref, so the caller gets it back filled, or
        /// whatever object the repository assigns in its place. None of the arguments is validated.
        /// </summary>
        public SimDynResourceCollection GetDynamicResourceOverride(string simulationId, string processId, double version, short nodeId)
        {
            SimDynResourceCollection simDynResCol = new SimDynResourceCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                repository.GetDynResOverrides(simulationId, processId, version, nodeId, ref simDynResCol);

                scope.Complete();
            }
            return simDynResCol;
        }
    }
}
