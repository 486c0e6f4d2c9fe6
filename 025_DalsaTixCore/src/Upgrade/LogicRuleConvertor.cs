/*
 * Converts a business rule's release data into a calculation process and saves it through the
 * process service. ImportLogicRule and ConvertLogicRule first build a fresh Process from the
 * rule's identity and version. InternalConvertLogicRule then walks the rule's calculations and
 * outcomes and appends start, calculation, decision, sync and end nodes through the Add*Node
 * methods, most of which link the new node to the node passed in. Node IDs come from the shared
 * maxNodeId counter, and the two branch-end fields carry the ends of the latest decision's paths
 * into AddSyncNode and the next outcome. SaveProcess finally fills in the process metadata,
 * variables and access grants and sends the process to the service.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Core.Model.Activities;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// Holds the working state of a conversion: the source rule, the target process, the author
    /// resource, the node ID counter and the two branch-end fields. Nothing here resets that state
    /// between conversions, so node numbering continues from the counter's current value if one
    /// instance converts more than once.
    /// </summary>
    public class LogicRuleConvertor
    {
        #region Member Variables
        #region Private Member Variables
        /// <summary>
        /// End of the false (else) branch of the latest decision. It is the last else calculation
        /// when the else side has calculations and falls through; otherwise it is the decision node
        /// itself, as set during conversion. AddSyncNode reads it and then clears it.
        /// </summary>
        Node lastFalsePathNode = null;
        /// <summary>
        /// End of the true branch of the latest decision. It is the end node when the true side
        /// stops; otherwise it is the last embedded calculation, or the decision node when there is
        /// none. AddSyncNode and the mixed fall-through case read it to pick where the chain
        /// continues.
        /// </summary>
        Node lastTruePathNode = null;
        /// <summary>
        /// Rule being converted. Its ReleaseRuleData supplies the calculations, outcomes, inputs,
        /// outputs and variables. It starts as an empty rule when the one-argument constructor is
        /// used.
        /// </summary>
        BusinessRule theBusinessRule = new BusinessRule();
        /// <summary>
        /// Target process. ConvertLogicRule and ImportLogicRule replace it with a new Process built
        /// from the rule's identity before any nodes are added, so nodes, variables and save data
        /// all land on that instance.
        /// </summary>
        Process theProcess = new Process();
        /// <summary>
        /// Resource whose ID becomes the process author and last modifier in SaveProcess, so it
        /// must be non-null before saving.
        /// </summary>
        ResourceIdentity resource = null;
        /// <summary>
        /// ID for the next node created. The start node takes 0, so numbering begins at 1. Every
        /// other Add*Node call assigns this value and then adds one in a checked short context,
        /// which throws OverflowException past 32767. The decision false path also reads it to name
        /// the node that will be created next.
        /// </summary>
        short maxNodeId = 1;
        /// <summary>
        /// Passed as the last argument of the service's SaveProcess call.
        /// </summary>
        bool upgrade;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves BusinessRule as the empty default, so a caller must assign the BusinessRule
        /// property before converting.
        /// </summary>
        public LogicRuleConvertor(ResourceIdentity resource)
        {
            this.resource = resource;
        }
        /// <summary>
        /// Sets both the rule to convert and the author resource, so conversion can start right
        /// away.
        /// </summary>
        public LogicRuleConvertor(BusinessRule businessRule, ResourceIdentity resource)
        {
            this.BusinessRule = businessRule;
            this.resource = resource; 
        }
        #endregion

        #region Properties
        /// <summary>
        /// Public: Readwrite property that indicates the business rule
        /// that is being converted
        /// </summary>
        public BusinessRule BusinessRule
        {
            get
            {
                return this.theBusinessRule;
            }
            set
            {
                this.theBusinessRule = value;
            }
        }
        
        /// <summary>
        /// Public: Readwrite property that indicates the process
        /// that contains the converted logical rules.
        /// </summary>
        public Process Process
        {
            get
            {
                return this.theProcess;
            }
            set
            {
                this.theProcess = value;
            }
        }
        #endregion

        #region Methods
        #region Public Methods
#pragma warning disable 1801
        /// <summary>
        /// Public:  Saves the logical rule process.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public ProcessIdentity SaveProcess()
        {
            // The rule's process is saved as an import, which keeps its last modifier: the
            // resource, as it is the author below.
            ResourceIdentity user = new ResourceIdentity();
            user.Id = resource.Id;
            this.Process.Data.LastModifiedBy = user;

            // The import flag is set twice, on the process data here and on the save options
            // further down.
            SaveProcessOptions options = new SaveProcessOptions();
            this.Process.Data.IsImport = true;
            
            // Releases only whole-number versions. The checked cast truncates toward zero, so 3.0
            // casts to 3 and compares equal (released), while 3.5 casts to 3 and does not (saved
            // unreleased). A version outside the long range throws OverflowException here.
            if (checked((long)this.Process.Data.Identity.Version) == this.Process.Data.Identity.Version)
            {
                options.Release = true;
                this.Process.Data.Status = ProcessStatusType.Released;
            }
            else
            {
                options.Release = false;
            }
            // Save-time checks: server-variable checking is off, warnings are not ignored, and the
            // save is marked as an import to match Data.IsImport.
            options.CheckIfServerVariable = false;
            options.IgnoreSaveWarnings = false;
            options.IsImport = true;

            this.Process.Data.Description = this.BusinessRule.Description;

            // Uses the rule's own category when it has a non-empty ID. A null category or an empty
            // ID falls back to the fixed category ID in the else branch.
            if(this.BusinessRule.CategoryIdentity != null && !string.IsNullOrEmpty(this.BusinessRule.CategoryIdentity.Id))
            {
                this.Process.Data.Category.Id = this.BusinessRule.CategoryIdentity.Id;
            }
            else
            {
                this.Process.Data.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
            }

            // These settings are the same for every converted rule: this server, author taken from
            // the resource, priority 1, calculation process type, synchronous execution and no
            // history.
            this.Process.Data.ServerId = GlobalSettings.ServerId;
            this.Process.Data.Author.Id = resource.Id;
            this.Process.Data.Priority = 1;
            this.Process.Data.ProcessSummary.ProcessType = ProcessType.Calculation;
            this.Process.Data.Synchronous = true;
            this.Process.Data.RecordHistory = false;

            // Variables and access grants are added only now, at save time, so they reflect
            // ReleaseRuleData as it is when SaveProcess runs. Both variable methods skip IDs
            // already on the process, so a repeated save does not duplicate them; AddAccessTokens
            // replaces its collections instead.
            this.AddInitializationVariables();
            this.AddOutputVariables();
            this.AddAccessTokens();
            CoreServiceChannelFactory<IProcessService> spFactory = null;
            ProcessIdentity pi = null;
            try
            {
                // A new channel factory is created for each save and used for a single SaveProcess
                // call under the system session. The identity returned by the service is this
                // method's result.
                spFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory();
                pi = spFactory.CreateChannel().SaveProcess(GlobalSettings.SystemSessionId, this.Process, options, upgrade);
            }
            catch
            {
                throw;
            }
            finally
            {
                // The factory is disposed whether the save succeeds or throws. The null check
                // covers a failure inside CreateCoreProcessServiceChannelFactory, where nothing
                // was assigned.
                if (spFactory != null)
                {
                    spFactory.Dispose();
                }
            }
            return pi;
        }

        /// <summary>
        /// Public: Imports the logical rule.
        /// </summary>
        /// <returns></returns>
        public ProcessImportItemValidationData ImportLogicRule()
        {
            // Returned empty on a successful save; it gains an entry only when the service reports
            // a duplicate key.
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            // The process takes the rule's ID, name and version, so the rule's version decides in
            // SaveProcess whether the process is released.
            ProcessIdentity pi = new ProcessIdentity();
            pi.Id = theBusinessRule.Identity.Id;
            pi.Name = theBusinessRule.Identity.Name;
            pi.Version = theBusinessRule.Version;
            pi.AutomaticallyPopulate = false;
            this.Process = new Process(pi);
            this.Process.Data.CreationDate = DateTime.Now;
            // All nodes are built before the save, so SaveProcess sends the complete graph.
            this.InternalConvertLogicRule();
            try
            {
                this.SaveProcess();
            }
            catch (FaultException fe)
            {
                // A duplicate is recognised only by an exact, ordinal match of the fault message
                // text; any other wording rethrows. Convert.ToString on a string returns the same
                // text, so this is a plain string comparison.
                if (fe.Message == Convert.ToString("Error. There has been a primary key constraint.", CultureInfo.InvariantCulture))
                {
                    // The duplicate is reported with the rule's ID and name, and the method then
                    // returns normally instead of throwing.
                    ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
                    duplicateItem.Id = theBusinessRule.Identity.Id;
                    duplicateItem.Name = theBusinessRule.Identity.Name;
                    validationData.DuplicateData.Add(duplicateItem);
                }
                else
                {
                    // Faults with other messages propagate. Exceptions that are not FaultException
                    // are not caught here at all.
                    throw;
                }
            }
            return validationData;
        }

        /// <summary>
        /// Public: Converts the logical rule.
        /// </summary>
        /// <returns>Process Identity</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public ProcessIdentity ConvertLogicRule()
        {
            // Same setup as ImportLogicRule, but any save failure propagates, and the saved
            // process identity is returned.
            ProcessIdentity pi = new ProcessIdentity();
            pi.Id = theBusinessRule.Identity.Id;
            pi.Name = theBusinessRule.Identity.Name;
            pi.Version = theBusinessRule.Version;
            pi.AutomaticallyPopulate = false;
            // Replacing Process discards any earlier nodes. However, maxNodeId and the branch-end
            // fields keep their values, so a second conversion on the same instance numbers its
            // nodes after those of the first.
            this.Process = new Process(pi);
            this.Process.Data.CreationDate = DateTime.Now;
            this.InternalConvertLogicRule();
            return this.SaveProcess();
        }

        /// <summary>
        /// Public:  Internal method to convert a logical rule.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "for port")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public void InternalConvertLogicRule()
        {
            Node lastNode = null;
            Node lastDecisionNode = null;
            // Every graph starts with node 0. The start node has no origin, and on a fresh
            // instance the next node created gets ID 1.
            lastNode = this.AddStartNode(lastNode);

            #region Release Rule Data
            // Rule-level calculations are chained in order straight after the start node, before
            // any outcome. The first of them is flagged IsAfterStartNode in AddCalculationNode.
            if (this.BusinessRule.ReleaseRuleData != null && this.BusinessRule.ReleaseRuleData.BusinessRuleCalculations.Count > 0)
            {
                foreach (BusinessRuleCalculation calculation in this.BusinessRule.ReleaseRuleData.BusinessRuleCalculations)
                {
                    lastNode = this.AddCalculationNode(lastNode, calculation);
                }
            }
            // Outcomes are processed in list order. Each one either extends the main chain or
            // inserts a decision with a true branch and a false branch.
            foreach (Outcome outcome in this.BusinessRule.ReleaseRuleData.Outcomes)
            {
                bool hasNoCondition = true;
                if (outcome.Conditions != null && outcome.Conditions.Count > 0)
                {
                    hasNoCondition = false;
                }
                // An outcome without conditions is unconditional: its single calculation is
                // chained like a rule-level calculation, and no decision node is made.
                if (hasNoCondition)
                {
                    lastNode = this.AddCalculationNode(lastNode, outcome.BusinessRuleCalculation);
                }
                else
                {
                    // lastNode and lastDecisionNode both point at the new decision, so the first
                    // embedded calculation is linked from it as an ordinary destination.
                    lastNode = lastDecisionNode = this.AddDecisionNode(lastNode, outcome);
                    bool embeddedCalcExists = false;
                    bool isTruePathFirstNodeAssignmentPending = true;
                    // The embedded calculations form the true branch and are chained one after
                    // another from the decision.
                    foreach (BusinessRuleCalculation calculation in outcome.EmbeddedCalculations)
                    {
                        lastNode = this.AddCalculationNode(lastNode, calculation);
                        if (isTruePathFirstNodeAssignmentPending)
                        {
                            //there will be only one true path, so only first node needs to be assigned.
                            NodeIdentity ni = new NodeIdentity();
                            ni.Id = lastNode.Identity.Id;
                            ni.NodeType = lastNode.Identity.NodeType;
                            ni.Name = lastNode.Identity.Name;
                            ni.SubNodeId = lastNode.Identity.SubNodeId;
                            ((DecisionNode)lastDecisionNode).TruePath = ni;
                            isTruePathFirstNodeAssignmentPending = false;
                        }
                        embeddedCalcExists = true;
                    }
                    // A true side that does not fall through ends with its own end node. With no
                    // embedded calculations, that end node is linked directly from the decision
                    // and becomes its TruePath.
                    if (!outcome.FallThrough)
                    {
                        lastNode = this.AddEndNode(lastNode);
                        if (!embeddedCalcExists)
                        {
                            NodeIdentity ni = new NodeIdentity();
                            ni.Id = lastNode.Identity.Id;
                            ni.NodeType = lastNode.Identity.NodeType;
                            ni.Name = lastNode.Identity.Name;
                            ni.SubNodeId = lastNode.Identity.SubNodeId;
                            ((DecisionNode)lastDecisionNode).TruePath = ni;
                        }
                        embeddedCalcExists = true;
                        // The end node is kept as the true branch end. The mixed case below sees
                        // that it is an EndNode and resumes from the false side.
                        lastTruePathNode = lastNode;
                    }
                    else
                    {
                        // When the true side falls through, its end is the last embedded
                        // calculation, or the decision itself when there were none.
                        lastTruePathNode = lastNode;
                    }

                    //Correctly add decision node false path reference
                    NodeIdentity falsePathIdentity = new NodeIdentity();
                    // The false path is recorded only as an ID, set to the counter value, which is
                    // the ID the next created node will take. Example: decision 2, one embedded
                    // calculation 3, end node 4; the counter is now 5, so FalsePath is 5. That ID
                    // goes to the first else calculation or, if there is none, to whatever node is
                    // created next.
                    falsePathIdentity.Id = this.maxNodeId;
                    ((DecisionNode)lastDecisionNode).FalsePath = falsePathIdentity;
                    // Rewinding lastNode to the decision makes the else calculations, or the next
                    // node when there are none, originate from the decision. lastFalsePathNode
                    // also starts as the decision, and that value remains when there are no else
                    // calculations.
                    lastNode = lastDecisionNode;
                    this.lastFalsePathNode = lastDecisionNode;
                    //outer else
                    if (outcome.EmbeddedElseCalculations != null && outcome.EmbeddedElseCalculations.Count > 0)
                    {
                        // The else calculations form the false branch; the first of them receives
                        // the ID reserved as FalsePath above.
                        foreach (BusinessRuleCalculation calculation in outcome.EmbeddedElseCalculations)
                        {
                            lastNode = this.AddCalculationNode(lastNode, calculation);
                        }
                        // An else side that stops gets its own end node. One that falls through
                        // records its last calculation as the false branch end.
                        if (!outcome.ElseFallThrough)
                        {
                            lastNode = this.AddEndNode(lastNode);
                        }
                        else
                        {
                            lastFalsePathNode = lastNode;
                        }
                    }

                    // There are three endings: both sides stop, both sides fall through, or
                    // exactly one side falls through.
                    if (!outcome.FallThrough && !outcome.ElseFallThrough)
                    {
                        // If the else side already added an end node, nothing is added here. With
                        // no else calculations, lastNode is the decision, so an end node is added
                        // after it and takes the reserved FalsePath ID.
                        if (lastNode != null && lastNode.Identity.NodeType != NodeType.End)
                        {
                            lastNode = this.AddEndNode(lastNode);
                        }
                        //Add true path of decision node only when there is nothing in embedded true path.
                        if (!embeddedCalcExists)
                        {
                            this.AddDecisionTruePathDestination(ref lastDecisionNode, lastNode);
                        }
                        // Both branches have ended, so conversion stops here. Outcomes after this
                        // one are not converted, and the closing end-node step at the bottom is
                        // skipped.
                        return;
                    }
                    else if (outcome.FallThrough && outcome.ElseFallThrough)
                    {
                        // Both sides continue, so a sync node joins the true and false branch ends
                        // and becomes the node the next outcome chains from.
                        lastNode = this.AddSyncNode(lastNode);
                        //Add true path of decision node only when there is nothing in embedded true path.
                        if (!embeddedCalcExists)
                        {
                            this.AddDecisionTruePathDestination(ref lastDecisionNode, lastNode);
                        }
                    }
                    else
                    {
                        // One side stopped and the other continues. If the true side ended in an
                        // EndNode, chaining resumes from the false branch end; otherwise it
                        // resumes from the true branch end. Example: with FallThrough false,
                        // ElseFallThrough true and no else calculations, chaining resumes from the
                        // decision itself, so the next node receives the reserved FalsePath ID.
                        if (lastTruePathNode != null && lastTruePathNode is EndNode)
                        {
                            lastNode = lastFalsePathNode;
                        }
                        else
                        {
                            lastNode = lastTruePathNode;
                        }
                    }
                }
            }

            // Closes the main chain unless it already ends. After a final calculation or sync
            // node, this adds the single closing end node.
            if (lastNode != null && lastNode.Identity.NodeType != NodeType.End)
            {
                lastNode = this.AddEndNode(lastNode);
            }
            #endregion
        }

        /// <summary>
        /// Public:  Adds a new calculation node.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="calculation">The calculation.</param>
        /// <returns>Last node to be converted.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public Node AddCalculationNode(Node currentNode, BusinessRuleCalculation calculation)
        {
            // Builds one calculation activity. The ID and name are set before
            // PopulateCalculationNode because the parameter mapping embeds both. The links are
            // made afterwards because the destination summary copies the node type that
            // PopulateCalculationNode sets.
            DotNetActivity node = new DotNetActivity();
            node.Identity.Id = this.maxNodeId;
            if (!string.IsNullOrEmpty(calculation.Description))
            {
                // Names are capped at 40 characters: a 55-character description keeps its first
                // 40, and a 12-character one is kept whole. An empty or null description leaves
                // the name null.
                node.Identity.Name = calculation.Description.Substring(0, calculation.Description.Length > 40 ? 40 : calculation.Description.Length);
            }
            else
            {
                node.Identity.Name = null;
            }
            this.PopulateCalculationNode(ref node, calculation);

            // Links both ways: the new node lists the previous node as an origin, and the previous
            // node lists the new one as a destination, each as a copy of the identity fields. With
            // no previous node, the calculation is left unlinked.
            if (currentNode != null)
            {
                NodeSummary origin = new NodeSummary();
                origin.Identity.Id = currentNode.Identity.Id;
                origin.Identity.NodeType = currentNode.Identity.NodeType;
                origin.Identity.Name = currentNode.Identity.Name;
                origin.Identity.SubNodeId = currentNode.Identity.SubNodeId;
                node.Origins.Add(origin);
                NodeSummary destination = new NodeSummary();
                destination.Identity.Id = node.Identity.Id;
                destination.Identity.NodeType = node.Identity.NodeType;
                destination.Identity.Name = node.Identity.Name;
                destination.Identity.SubNodeId = node.Identity.SubNodeId;
                currentNode.Destinations.Add(destination);
            }
            // Marks a calculation that directly follows the start node.
            if(currentNode != null && currentNode.Identity.NodeType == NodeType.StartNode)
            {
                node.IsAfterStartNode = true;
            }
            // Advances the counter so the next node gets a fresh ID. The checked cast throws
            // instead of wrapping to a negative short.
            this.maxNodeId = checked((short)(this.maxNodeId + 1));
            this.Process.Nodes.Add(node);
            return node;
        }
        /// <summary>
        /// Public:  Adds a new decision node.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="outcome">The outcome.</param>
        /// <returns>Last node to be converted.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "ActualVariables is nullable")]
        public Node AddDecisionNode(Node currentNode, Outcome outcome)
        {
            // Both arguments are passed to the validator for null checks before any node is built.
            ArgumentValidator.ValidateForNotNull("currentNode", currentNode);
            ArgumentValidator.ValidateForNotNull("outcome", outcome);

            DecisionNode node = new DecisionNode();
            node.Identity.Id = this.maxNodeId;
            if (outcome.Name != null)
            {
                // The outcome name, capped at 40 characters like calculation names, becomes the
                // decision's name and, through PopulateDecisionNode, its description. A null name
                // leaves both null.
                node.Identity.Name = outcome.Name.Substring(0, outcome.Name.Length > 40 ? 40 : outcome.Name.Length);
            }
            else
            {
                node.Identity.Name = null;
            }
            // PopulateDecisionNode runs before linking, so the destination summary carries the
            // Decision node type and the description picks up the truncated name.
            this.PopulateDecisionNode(ref node, outcome);
            if (currentNode != null)
            {
                NodeSummary origin = new NodeSummary();
                origin.Identity.Id = currentNode.Identity.Id;
                origin.Identity.NodeType = currentNode.Identity.NodeType;
                origin.Identity.Name = currentNode.Identity.Name;
                origin.Identity.SubNodeId = currentNode.Identity.SubNodeId;
                node.Origins.Add(origin);
                NodeSummary destination = new NodeSummary();
                destination.Identity.Id = node.Identity.Id;
                destination.Identity.NodeType = node.Identity.NodeType;
                destination.Identity.Name = node.Identity.Name;
                destination.Identity.SubNodeId = node.Identity.SubNodeId;
                currentNode.Destinations.Add(destination);
            }
            // Flags a decision placed directly after the start node, which happens when no
            // rule-level calculation or earlier outcome node precedes it.
            if (currentNode.Identity.NodeType == NodeType.StartNode)
            {
                node.IsAfterStartNode = true;
            }
            this.maxNodeId = checked((short)(this.maxNodeId + 1));
            this.Process.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Public:  Adds a new start node.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <returns>Last node to be converted.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public Node AddStartNode(Node currentNode)
        {
            StartNode node = new StartNode();
            // The start node always takes ID 0 and does not advance the counter. It is added
            // without links; the first node created after it links back to it.
            node.Identity.Id = (short)0;

            this.PopulateStartNode(ref node);
            this.Process.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Public:  Adds a new end node.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <returns>Last node to be converted.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public Node AddEndNode(Node currentNode)
        {
            EndNode node = new EndNode();
            // End nodes take the next counter ID and, when a node is given, are linked from it in
            // both directions.
            node.Identity.Id = this.maxNodeId;

            this.PopulateEndNode(ref node);

            if (currentNode != null)
            {
                NodeSummary origin = new NodeSummary();
                origin.Identity.Id = currentNode.Identity.Id;
                origin.Identity.NodeType = currentNode.Identity.NodeType;
                origin.Identity.Name = currentNode.Identity.Name;
                origin.Identity.SubNodeId = currentNode.Identity.SubNodeId;
                node.Origins.Add(origin);
                NodeSummary destination = new NodeSummary();
                destination.Identity.Id = node.Identity.Id;
                destination.Identity.NodeType = node.Identity.NodeType;
                destination.Identity.Name = node.Identity.Name;
                destination.Identity.SubNodeId = node.Identity.SubNodeId;
                currentNode.Destinations.Add(destination);
            }
            this.maxNodeId = checked((short)(this.maxNodeId + 1));
            this.Process.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Public:  Adds a new Sync node.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <returns>Last node to be converted.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public Node AddSyncNode(Node currentNode)
        {
            // Builds the join point for a decision whose true and false sides both fall through.
            // Its ID is taken before any links are made. The links come from the stored branch
            // ends, not from currentNode, which only decides whether any linking happens.
            DesignActivity node = new DesignActivity();
            node.Identity.Id = this.maxNodeId;

            this.PopulateSyncNode(ref node);

            this.maxNodeId = checked((short)(this.maxNodeId + 1));

            if (currentNode != null)
            {
                // The true branch end (the last embedded calculation, or the decision when there
                // were none) becomes an origin of the sync node.
                if (lastTruePathNode != null)
                {
                    NodeSummary destination1 = new NodeSummary();
                    destination1.Identity.Id = lastTruePathNode.Identity.Id;
                    destination1.Identity.NodeType = lastTruePathNode.Identity.NodeType;
                    destination1.Identity.Name = lastTruePathNode.Identity.Name;
                    destination1.Identity.SubNodeId = lastTruePathNode.Identity.SubNodeId;
                    node.Origins.Add(destination1);
                    NodeSummary destination2 = new NodeSummary();
                    destination2.Identity.Id = node.Identity.Id;
                    destination2.Identity.NodeType = node.Identity.NodeType;
                    destination2.Identity.Name = node.Identity.Name;
                    destination2.Identity.SubNodeId = node.Identity.SubNodeId;
                    lastTruePathNode.Destinations.Add(destination2);
                }
                if (lastFalsePathNode != null)
                {
                    // When both branch ends are the same node, which means both are the decision,
                    // the false link is not added. Instead, an end node is chained after
                    // currentNode, and its result is not kept. That end node takes the ID after
                    // the sync node's, because the counter was already advanced above.
                    if (lastTruePathNode != null && lastTruePathNode.Identity.Id == lastFalsePathNode.Identity.Id)
                    {
                        this.AddEndNode(currentNode);
                    }
                    else
                    {
                        NodeSummary destination1 = new NodeSummary();
                        destination1.Identity.Id = lastFalsePathNode.Identity.Id;
                        destination1.Identity.NodeType = lastFalsePathNode.Identity.NodeType;
                        destination1.Identity.Name = lastFalsePathNode.Identity.Name;
                        destination1.Identity.SubNodeId = lastFalsePathNode.Identity.SubNodeId;
                        node.Origins.Add(destination1);
                        NodeSummary destination2 = new NodeSummary();
                        destination2.Identity.Id = node.Identity.Id;
                        destination2.Identity.NodeType = node.Identity.NodeType;
                        destination2.Identity.Name = node.Identity.Name;
                        destination2.Identity.SubNodeId = node.Identity.SubNodeId;
                        lastFalsePathNode.Destinations.Add(destination2);
                    }
                }

                // Both branch ends are cleared, so the next decision starts fresh and a later sync
                // node cannot pick them up again.
                lastTruePathNode = null;
                lastFalsePathNode = null;
            }

            this.Process.Nodes.Add(node);
            return node;
        }

        #endregion
        #region Private Methods
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void AddDecisionTruePathDestination(ref Node decisionNode, Node node)
        {
            // Copies the target's identity into a destination summary and sets the target as
            // TruePath. The destination is added only when the decision does not already list a
            // node with the same ID, so the link is not duplicated when the target was already
            // chained from the decision.
            NodeSummary truePath = new NodeSummary();
            truePath.Identity.Id = node.Identity.Id;
            truePath.Identity.NodeType = node.Identity.NodeType;
            truePath.Identity.Name = node.Identity.Name;
            truePath.Identity.SubNodeId = node.Identity.SubNodeId;
            bool pathAvailable = true;
            foreach (NodeSummary destinationNodeSummary in decisionNode.Destinations)
            {
                if (destinationNodeSummary.Identity.Id == node.Identity.Id)
                {
                    pathAvailable = false;
                    break;
                }
            }
            if (pathAvailable)
            {
                decisionNode.Destinations.Add(truePath);
            }
            ((DecisionNode)decisionNode).TruePath = node.Identity;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void AddAccessTokens()
        {
            // Replaces any existing grants with seven Allowed entries, one for each access type
            // (Read, Write, Execute, Export, Import, Test, Version), all for the same resource ID.
            this.Process.Data.ResourceAccessTokens = new ResourceAccessCollection();
            ResourceAccess ra = new ResourceAccess();
            ra.ResourceIdentity = new ResourceIdentity();
            ra.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ra.AccessType = AccessType.Read;
            ra.PermissionType = PermissionType.Allowed;
            this.Process.Data.ResourceAccessTokens.Add(ra);

            ra = new ResourceAccess();
            ra.ResourceIdentity = new ResourceIdentity();
            ra.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ra.AccessType = AccessType.Write;
            ra.PermissionType = PermissionType.Allowed;
            this.Process.Data.ResourceAccessTokens.Add(ra);

            ra = new ResourceAccess();
            ra.ResourceIdentity = new ResourceIdentity();
            ra.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ra.AccessType = AccessType.Execute;
            ra.PermissionType = PermissionType.Allowed;
            this.Process.Data.ResourceAccessTokens.Add(ra);

            ra = new ResourceAccess();
            ra.ResourceIdentity = new ResourceIdentity();
            ra.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ra.AccessType = AccessType.Export;
            ra.PermissionType = PermissionType.Allowed;
            this.Process.Data.ResourceAccessTokens.Add(ra);

            ra = new ResourceAccess();
            ra.ResourceIdentity = new ResourceIdentity();
            ra.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ra.AccessType = AccessType.Import;
            ra.PermissionType = PermissionType.Allowed;
            this.Process.Data.ResourceAccessTokens.Add(ra);

            ra = new ResourceAccess();
            ra.ResourceIdentity = new ResourceIdentity();
            ra.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ra.AccessType = AccessType.Test;
            ra.PermissionType = PermissionType.Allowed;
            this.Process.Data.ResourceAccessTokens.Add(ra);

            ra = new ResourceAccess();
            ra.ResourceIdentity = new ResourceIdentity();
            ra.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            ra.AccessType = AccessType.Version;
            ra.PermissionType = PermissionType.Allowed;
            this.Process.Data.ResourceAccessTokens.Add(ra);

            // The default usable resources are likewise replaced, here by a single group identity
            // with that ID, named Everyone.
            this.Process.Data.DefaultUsableResources = new ResourceIdentityCollection();
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            resourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceIdentity.Name = "Everyone";
            resourceIdentity.ResourceType = ResourceType.Group;
            this.Process.Data.DefaultUsableResources.Add(resourceIdentity);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void AddOutputVariables()
        {
            // Each rule output becomes an output variable whose ID is the name converted by
            // ConvertNameToID, for example Net Amount to NET_AMOUNT. An ID already present is not
            // added again; the comparison uses ==, so it is case-sensitive.
            foreach (ParameterDetails outputVariable in this.BusinessRule.ReleaseRuleData.Outputs)
            {
                VariableIdentity outputVariableIdentity = new VariableIdentity();
                outputVariableIdentity.Id = this.ConvertNameToID(outputVariable.Name);
                if (this.Process.Data.OutputVariables.Find(delegate(VariableIdentity item) { return item.Id == outputVariableIdentity.Id; }) == null)
                {
                    this.Process.Data.OutputVariables.Add(outputVariableIdentity);
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void AddInitializationVariables()
        {
            // Registers every rule input twice: once as an initialization variable that keeps the
            // raw name for display, and once as an input variable.
            foreach (ParameterDetails variable in this.BusinessRule.ReleaseRuleData.Inputs)
            {
                VariableIdentity initializationVariableIdentity = new VariableIdentity();
                VariableIdentity inputVariableIdentity = new VariableIdentity();
                initializationVariableIdentity.Id = variable.Name;
                // Because each entry comes from Inputs, IsProcessVariable always finds it, so both
                // IDs take the converted form. For example, Start Date gets the ID START_DATE and
                // keeps the display name Start Date.
                if (IsProcessVariable(variable.Name))
                {
                    inputVariableIdentity.Id = initializationVariableIdentity.Id = ConvertNameToID(variable.Name);
                }
                initializationVariableIdentity.DisplayName = variable.Name;
                // Each list is checked separately by exact ID. Two inputs that convert to the same
                // ID, such as Due Date and due date, therefore produce one entry in each list.
                if (this.Process.Data.InitializationVariables.Find(delegate(VariableIdentity item) { return item.Id == initializationVariableIdentity.Id; }) == null)
                {
                    this.Process.Data.InitializationVariables.Add(initializationVariableIdentity);
                }

                if (this.Process.Data.InputVariables.Find(delegate(VariableIdentity item) { return item.Id == inputVariableIdentity.Id; }) == null)
                {
                    this.Process.Data.InputVariables.Add(inputVariableIdentity);
                }
            }
        }


        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void PopulateStartNode(ref StartNode node)
        {
            // Start node metadata: the node type and the fixed display name.
            node.Identity.NodeType = NodeType.StartNode;
            node.Identity.Name = "Start";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void PopulateDecisionNode(ref DecisionNode node, Outcome outcome)
        {
            // Turns the outcome's conditions into one expression string. Each condition is written
            // as start parenthesis, left side, operator, right side and end parenthesis, with the
            // logical operator placed between conditions but not after the last. Rule variable
            // names on either side become converted IDs, and string and DateTime values are
            // quoted.
            node.Identity.NodeType = NodeType.Decision;
            node.CaseSensitive = false;
            node.DecisionText = string.Empty;
            int count = 0;
            int counter = 1;

            if (outcome != null && outcome.Conditions != null)
            {
                count = outcome.Conditions.Count;
                foreach (RuleCondition condition in outcome.Conditions)
                {
                    // Example with input Amount: conditions ( Amount > 100 AND and Region == West
                    // ) produce (AMOUNT > 100  AND Region == "West" ) followed by a trailing
                    // space. The double space comes from the separator after the value plus the
                    // separator after the empty end parenthesis.
                    if (!string.IsNullOrEmpty(condition.StartParenthesis))
                    {
                        node.DecisionText += condition.StartParenthesis;
                    }
                    if (IsProcessVariable(condition.Id.ToString()))
                    {
                        node.DecisionText += ConvertNameToID(condition.Id.ToString());
                    }
                    else
                    {
                        node.DecisionText += condition.Id.ToString();
                    }
                    node.DecisionText += " ";
                    node.DecisionText += condition.Operator;
                    node.DecisionText += " ";
                    // The variable check comes first, so a string value that matches a rule
                    // variable name is written as that variable's ID rather than as a quoted
                    // literal. Values are written with ToString, so DateTime text follows the
                    // current culture.
                    if (IsProcessVariable(condition.Value.ToString()))
                    {
                        node.DecisionText += ConvertNameToID(condition.Value.ToString());
                    }
                    else if (condition.Value is string || condition.Value is DateTime)
                    {
                        node.DecisionText += "\"" + condition.Value.ToString() + "\"";
                    }
                    else
                    {
                        node.DecisionText += condition.Value.ToString();
                    }
                    node.DecisionText += " ";
                    if (!string.IsNullOrEmpty(condition.EndParenthesis))
                    {
                        node.DecisionText += condition.EndParenthesis;
                    }
                    node.DecisionText += " ";
                    // counter is 1-based, so the logical operator follows conditions 1 to count-1.
                    // With a single condition, no logical operator is written.
                    if (counter < count)
                    {
                        node.DecisionText += condition.Logicalop;
                        node.DecisionText += " ";
                    }
                    counter = checked(counter + 1);
                }
            }
            // The description copies the node name, which AddDecisionNode set before calling this
            // method.
            node.Description = node.Identity.Name;
            node.Outcome = null;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void PopulateEndNode(ref EndNode node)
        {
            node.Identity.NodeType = NodeType.End;
            node.Identity.Name = "End";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void PopulateSyncNode(ref DesignActivity node)
        {
            // Sync node settings: a design activity named Sync Node, automatic, priority 1,
            // security and skill level 10, with fresh workflow rules and no design info.
            node.Identity.NodeType = NodeType.Design;
            node.Resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();
            node.Identity.Name = "Sync Node";
            node.Priority = (short)1;
            node.Automatic = true;
            node.SecurityLevel = (short)10;
            node.SkillLevel = (short)10;
            node.DesignInfo = null;
        }

        
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void PopulateCalculationNode(ref DotNetActivity node, BusinessRuleCalculation calculation)
        {
            // Configures the node to call the SDK calculation method named below with the
            // serialized parameter mapping, then makes sure every rule input, output and variable
            // exists on the process.
            node.Identity.NodeType = NodeType.DotNetActivity;
            node.Resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();

            VariableCollection inputVariables = new VariableCollection();
            // Builds the mapping XML and, through the ref argument, the list of variables the
            // calculation reads. This call must come before the process variable loops, because
            // GetParameterMappingsXml creates Process.Variables when it is null and
            // AddProcessVariable reads that collection.
            string paramsMappingXML = this.GetParameterMappingsXml(node, calculation, ref inputVariables);
            node.ParamsMappingXML = paramsMappingXML;
            node.AssemblyId = "TaldeRo.Sdk.dll";
            node.AssemblyLoadType = 0;
            node.AssemblyName = "TaldeRo.Sdk.dll";
            node.DuplicateMethodNo = 1;
            node.ClassName = "TaldeRo.Sdk.ServerService";
            node.MethodName = "ExecuteCalculationNode";
            node.NumberOfParameters = 3;
            node.Priority = 1;
            node.Automatic = true;
            node.SecurityLevel = 10;
            node.SkillLevel = 10;

            #region Add Variables
            // These loops run for every calculation node, but AddProcessVariable skips IDs already
            // present, so each rule input, output and variable appears once on the process.
            foreach (ParameterDetails inputVariable in this.BusinessRule.ReleaseRuleData.Inputs)
            {
                this.AddProcessVariable(inputVariable);
            }
            foreach (ParameterDetails outputVariable in this.BusinessRule.ReleaseRuleData.Outputs)
            {
                this.AddProcessVariable(outputVariable);
            }
            // Rule variables are copied into ParameterDetails so they go through the same ID
            // conversion and default-value rules as inputs and outputs.
            foreach (VariableDetails variable in this.BusinessRule.ReleaseRuleData.Variables)
            {
                ParameterDetails variableDetails = new ParameterDetails();
                variableDetails.DefaultValue = variable.DefaultValue;
                variableDetails.Description = variable.Description;
                variableDetails.Name = variable.Name;
                variableDetails.ParameterDetailsType = variable.VariableDetailsType;
                this.AddProcessVariable(variableDetails);
            }

            #endregion
            #region Add In Variables
            // The variables gathered while building the mapping become the node's input variables,
            // in the order in which they were first found.
            foreach (Variable inputVariable in inputVariables)
            {
                node.InputVariables.Add(inputVariable);
            }
            #endregion


        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int16.ToString", Justification = "Ok")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "This is class")]
        [SuppressMessage("Microsoft.Design", "CA1024:change to a property if appropriate", Justification = "This is class")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:cyclomatic complexity of 29", Justification = "This is class")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:Maintainability index of 18", Justification = "This is class")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will be called")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private string GetParameterMappingsXml(DotNetActivity node, BusinessRuleCalculation calculation, ref VariableCollection inputVariables)
        {
            // Builds the three top-level parameters for the calculation call: the system session
            // ID, a CalculationNode object that describes this node and its script, and the return
            // list with the target variable. The three are added to the collection in that order
            // at the end and then serialized.
            ParameterCollection parameters = new ParameterCollection();
            #region Session Id Param
            // The session ID parameter is bound by name to the system session variable through its
            // Source, Value and Field.
            Parameter parameter = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };
            //this AddInputvariable addes spp var(all) in input var list
            this.AddInputvariable(new VariableIdentity() { Id = "SPP_SYSTEM_SESSION_ID", Name = "SPP_SYSTEM_SESSION_ID" }, ref inputVariables);
            
            #endregion
            #region Process And Node ID Param
            // The CalculationNode parameter receives three members, added at the end: the
            // process-and-node identity, the input variables and the script collection.
            Parameter calPara = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Calculations.CalculationNode",
                Name = "CalculationNode",
                Selection = false,
                Member = new MemberCollection()
            };

            //Add direction to calc node member.
            Member pADirectionMember = new Member()
            {
                MemberType = "Agility.Sdk.Model.Activities.ProcessActivityIdentity",
                Name = "ProcessActivityIdentity",
                Selection = false,
                SubMember = new MemberCollection()
            };
            Member processIdentityMember = new Member()
            {
                MemberType = "Agility.Sdk.Model.Processes.ProcessIdentity",
                Name = "ProcessIdentity",
                Selection = false,
                SubMember = new MemberCollection()
            };
            // The process ID, version and name come from the process built in ConvertLogicRule or
            // ImportLogicRule, so this method must run after Process is replaced. The version uses
            // the invariant culture, so 2.5 is written as 2.5 in any locale.
            Member idMember = new Member()
            {
                MemberType = "System.String",
                Name = "Id",
                Value = this.Process.Data.Identity.Id,
                Source = "inline"
            };
            Member versionMember = new Member()
            {
                MemberType = "System.Double",
                Name = "Version",
                Value = this.Process.Data.Identity.Version.ToString(CultureInfo.InvariantCulture),
                Source = "inline"
            };
            Member nameMember = new Member()
            {
                MemberType = "System.String",
                Name = "Name",
                Value = this.Process.Data.Identity.Name,
                Source = "inline"
            };
            processIdentityMember.SubMember.Add(idMember);
            processIdentityMember.SubMember.Add(versionMember);
            processIdentityMember.SubMember.Add(nameMember);
            // NodeId and ActivityName read the node's ID and name, which AddCalculationNode sets
            // before populating the node.
            Member nodeIdMember = new Member()
            {
                MemberType = "System.Int16",
                Name = "NodeId",
                Selection = false,
                Source = "inline",
                Value = node.Identity.Id.ToString()
            };
            Member activityNameMember = new Member()
            {
                MemberType = "System.String",
                Name = "ActivityName",
                Selection = false,
                Source = "inline",
                Value = node.Identity.Name
            };
            pADirectionMember.SubMember.Add(processIdentityMember);
            pADirectionMember.SubMember.Add(nodeIdMember);
            pADirectionMember.SubMember.Add(activityNameMember);
            #endregion
            #region Input Variables Parameter
            Member inputVariablesMember = new Member()
            {
                MemberType = "Agility.Sdk.Model.Variables.InputVariable[]",
                Selection = false,
                Name = "InputVariables",
                SubMember = new MemberCollection()
            };
            Member ivMember = new Member()
            {
                MemberType = "Agility.Sdk.Model.Calculations.CalculationScript[]",
                Selection = false,
                Name = "CalculationScriptCollection",
                SubMember = new MemberCollection()
            };
            Member ivCSMember = new Member()
            {
                MemberType = "Agility.Sdk.Model.Calculations.CalculationScript",
                Selection = false,
                SubMember = new MemberCollection()
            };
            #region SCript

            // The script's target is the calculation's variable. It is written as the converted ID
            // when it is a rule variable and as the raw name otherwise, and the return parameter
            // further down follows the same rule.
            Member outputTargetMember = new Member()
            {
                MemberType = "Agility.Sdk.Model.Variables.OutputVariable",
                Name = "TargetVariable",
                SubMember = new MemberCollection()
            };
            Member outputTargetIdMember = new Member()
            {
                MemberType = "System.String",
                Name = "Id",
                Source = "inline",
                Value = calculation.VariableName
            };
            if (IsProcessVariable(calculation.VariableName))
            {
                outputTargetIdMember.Value = ConvertNameToID(calculation.VariableName);
            }
            Member outputValueMember = new Member()
            {
                MemberType = "System.Object",
                Name = "Value",
                Value = calculation.VariableName,
                Field = calculation.VariableName,
                Source = calculation.VariableName
            };


            if (IsProcessVariable(calculation.VariableName))
            {
                outputValueMember.Value = outputValueMember.Field = outputValueMember.Source = ConvertNameToID(calculation.VariableName);
            }
            outputTargetMember.SubMember.Add(outputTargetIdMember);
            outputTargetMember.SubMember.Add(outputValueMember);

            Member ivCSScriptMember = new Member()
            {
                MemberType = "System.String",
                Name = "Description",
                Source = "inline",
                Value = calculation.Description
            };
            // UseBusinessCalendar comes from the global setting, written as the bool's ToString
            // text, True or False.
            Member calIsUseBCalendar = new Member()
             {
                 MemberType = "System.Boolean",
                 Name = "UseBusinessCalendar",
                 Source = "inline",
                 Value = GlobalSettings.UseBusinessCalendar.ToString()
             };
            Member ivUBCalMember = new Member()
            {
                MemberType = "System.String",
                Name = "Script",
                Source = "inline"
            };
            // Builds the script text from the calculation elements, starting with one space. Each
            // element writes its start parenthesis, value, a space, end parenthesis, operator (X
            // or x becomes *) and another space. Example with input Unit Price: the elements
            // (iBusinessRuleParam Unit Price, X) and (inline 2, empty operator) give the text "
            // UNIT_PRICE * 2  ".
            string scriptVariable = String.Empty;
            scriptVariable += " ";
            for (int index = 0; index < calculation.CalculationElements.Count; index = checked(index + 1))
            {
                //if silo i.e. splitted is not inline then do not use the value as it is
                if (!string.IsNullOrEmpty(calculation.CalculationElements[index].StartParenthesis))
                {
                    scriptVariable += calculation.CalculationElements[index].StartParenthesis;
                }
                if (calculation.CalculationElements[index].Source != "inline")
                {
                    // A non-inline value that names a rule variable is written as that variable's
                    // ID. Any other non-inline value is written as its text, without quotes.
                    if (IsProcessVariable(calculation.CalculationElements[index].Value.ToString()))
                    {
                        scriptVariable += ConvertNameToID(calculation.CalculationElements[index].Value.ToString());
                    }
                    else
                    {
                        scriptVariable += calculation.CalculationElements[index].Value.ToString();
                    }

                }
                else if (calculation.CalculationElements[index].Value is bool)
                {
                    // Inline booleans are lowercased, so True becomes true. Inline strings and
                    // DateTimes are quoted, and other inline values, such as numbers, are written
                    // as their ToString text.
                    scriptVariable += calculation.CalculationElements[index].Value.ToString().ToLower(CultureInfo.InvariantCulture);
                }
                else if (calculation.CalculationElements[index].Value is string || calculation.CalculationElements[index].Value is DateTime)
                {
                    scriptVariable += "\"" + calculation.CalculationElements[index].Value.ToString() + "\"";
                }
                else
                {
                    scriptVariable += calculation.CalculationElements[index].Value.ToString();
                }
                scriptVariable += " ";
                if (!string.IsNullOrEmpty(calculation.CalculationElements[index].EndParenthesis))
                {
                    scriptVariable += calculation.CalculationElements[index].EndParenthesis;
                }
                // Operator must be non-null, because it is uppercased here. X in either case maps
                // to the multiplication sign, and every other operator is copied as is.
                if (calculation.CalculationElements[index].Operator.ToUpper(CultureInfo.InvariantCulture) == "X")
                {
                    scriptVariable += "*";
                }
                else
                {
                    scriptVariable += calculation.CalculationElements[index].Operator;
                }
                scriptVariable += " ";

                // Elements sourced from a rule parameter or a rule variable are also recorded as
                // input variables, with the converted ID when the name is a rule variable.
                // AddInputvariable skips IDs already gathered, ignoring case.
                if (calculation.CalculationElements[index].Source == "iBusinessRuleParam")
                {
                    VariableIdentity variable = new VariableIdentity();
                    variable.Name = calculation.CalculationElements[index].Value.ToString();
                    variable.Id = calculation.CalculationElements[index].Value.ToString();
                    if (IsProcessVariable(calculation.CalculationElements[index].Value.ToString()))
                    {
                        variable.Id = ConvertNameToID(calculation.CalculationElements[index].Value.ToString());
                    }
                    this.AddInputvariable(variable, ref inputVariables);
                }

                if (calculation.CalculationElements[index].Source == "RuleVariable")
                {
                    VariableIdentity variable = new VariableIdentity();
                    variable.Name = calculation.CalculationElements[index].Value.ToString();
                    variable.Id = calculation.CalculationElements[index].Value.ToString();
                    if (IsProcessVariable(calculation.CalculationElements[index].Value.ToString()))
                    {
                        variable.Id = ConvertNameToID(calculation.CalculationElements[index].Value.ToString());
                    }
                    this.AddInputvariable(variable, ref inputVariables);
                }
            }
            // The finished script keeps its leading and trailing spaces; the final Trim applies
            // only to the whole XML string.
            ivUBCalMember.Value = scriptVariable;
            #endregion
            // Inside the script object, the members are Script, Description, TargetVariable and
            // UseBusinessCalendar, in that order.
            ivCSMember.SubMember.Add(ivUBCalMember);
            ivCSMember.SubMember.Add(ivCSScriptMember);
            ivCSMember.SubMember.Add(outputTargetMember);
            ivCSMember.SubMember.Add(calIsUseBCalendar);
            ivMember.SubMember.Add(ivCSMember);

            // The target variable is added to the gathered inputs as well, after the script's
            // references.
            VariableIdentity variableIdentity = new VariableIdentity();
            variableIdentity.Name = calculation.VariableName;
            variableIdentity.Id = calculation.VariableName;
            if (IsProcessVariable(calculation.VariableName))
            {
                variableIdentity.Id = ConvertNameToID(calculation.VariableName);
            }

            // Creates the process variable collection on first use; PopulateCalculationNode relies
            // on this before it calls AddProcessVariable.
            if (this.Process.Variables == null)
            {
                this.Process.Variables = new VariableCollection();
            }

            this.AddInputvariable(variableIdentity, ref inputVariables);
            // Every rule input is added, whether or not the script uses it, and always by
            // converted ID. The gathered list is therefore: session ID, script references, target
            // variable, then the remaining inputs, with duplicates dropped case-insensitively.
            foreach (ParameterDetails variable in this.BusinessRule.ReleaseRuleData.Inputs)
            {
                VariableIdentity inputVariableIdentity = new VariableIdentity();
                inputVariableIdentity.Id = ConvertNameToID(variable.Name);
                inputVariableIdentity.Name = variable.Name;
                this.AddInputvariable(inputVariableIdentity, ref inputVariables);
            }
            // Each gathered variable becomes an InputVariable member whose Id, Value, Field and
            // Source all hold the variable's ID.
            foreach (Variable ivIn in inputVariables)
            {
                Member ivInMember = new Member()
                {
                    MemberType = "Agility.Sdk.Model.Variables.InputVariable",
                    SubMember = new MemberCollection()
                };
                Member ivVarMember = new Member()
                {
                    MemberType = "System.String",
                    Selection = false,
                    Name = "Id",
                    Source = "inline",
                    Value = ivIn.Identity.Id
                };
                Member ivVarValueMember = new Member()
                {
                    MemberType = "System.Object",
                    Selection = false,
                    Name = "Value",
                    Value = ivIn.Identity.Id,
                    Field = ivIn.Identity.Id,
                    Source = ivIn.Identity.Id
                };
                ivInMember.SubMember.Add(ivVarMember);
                ivInMember.SubMember.Add(ivVarValueMember);
                inputVariablesMember.SubMember.Add(ivInMember);
            }
            #endregion
            #region Script Param
            calPara.Member.Add(pADirectionMember);
            calPara.Member.Add(inputVariablesMember);
            calPara.Member.Add(ivMember);
            
            #endregion
            #region Return Param
            // The return parameter lists a single output variable for the calculation's target,
            // using the same ID conversion as the script target.
            Parameter returnReturn = new Parameter()
            {
                Direction = "ret",
                DataType = "Agility.Sdk.Model.Variables.OutputVariable[]",
                Name = "Return Parameter",
                Selection = false,
                Member = new MemberCollection()
            };
            Member retMember = new Member()
            {
                MemberType = "Agility.Sdk.Model.Variables.OutputVariable",
                Selection = false,
                SubMember = new MemberCollection()
            };
            Member retIdMember = new Member()
            {
                MemberType = "System.String",
                Selection = false,
                Name = "Id",
                Source = "inline",
                Value = calculation.VariableName
            };
            if (IsProcessVariable(calculation.VariableName))
            {
                retIdMember.Value = ConvertNameToID(calculation.VariableName);
            }
            Member retValueMember = new Member()
            {
                MemberType = "System.Object",
                Selection = false,
                Name = "Value",
                Value = calculation.VariableName,
                Field = calculation.VariableName,
                Source = calculation.VariableName
            };

            if (IsProcessVariable(calculation.VariableName))
            {
                retValueMember.Value = retValueMember.Field = retValueMember.Source = ConvertNameToID(calculation.VariableName);
            }
            retMember.SubMember.Add(retIdMember);
            retMember.SubMember.Add(retValueMember);
            returnReturn.Member.Add(retMember);
            #endregion
            // Parameter order in the XML is session ID, CalculationNode, then return.
            parameters.Add(parameter);
            parameters.Add(calPara);
            parameters.Add(returnReturn);
            return SerializeParameters(parameters).Trim();
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will be called")]
        private string Serialize<T>(T data)
        {
            // Serializes any object with XmlSerializer into an in-memory string. The text includes
            // the XML declaration that the serializer writes.
            using (TextWriter tw = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                serializer.Serialize(tw, data);
                return tw.ToString();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will be called")]
        private void AddNodeVariable(ParameterDetails parameterDetails, ref DotNetActivity node)
        {
            // Adds one rule parameter to the node's own input variables, with the converted ID
            // when the name is a rule variable, its default value, and a type mapped by the enum's
            // numeric value. A null parameter adds nothing.
            if (parameterDetails != null)
            {
                Variable calParam1 = new Variable();
                calParam1.Identity.DisplayName = parameterDetails.Name;
                calParam1.Identity.Id = parameterDetails.Name;

                if (IsProcessVariable(parameterDetails.Name))
                {
                    calParam1.Identity.Id = this.ConvertNameToID(parameterDetails.Name);
                }
                calParam1.Value = parameterDetails.DefaultValue;
                // The type is mapped by number, so ParameterDetailsType and VariableType must keep
                // matching underlying values.
                calParam1.VariableType = (VariableType)(int)parameterDetails.ParameterDetailsType;
                node.InputVariables.Add(calParam1);
            }
        }
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will be called")]
        private void AddProcessVariable(ParameterDetails parameterDetails)
        {
            // Adds the parameter as a process variable unless a variable with the same converted
            // ID already exists, compared ignoring case. Process.Variables must already exist, and
            // each existing variable must have a non-null ID for the comparison.
            if (parameterDetails != null && this.Process.Variables.FirstOrDefault(item => item.Identity.Id.Equals(this.ConvertNameToID(parameterDetails.Name), StringComparison.OrdinalIgnoreCase)) == null)
            {
                Variable calParam1 = new Variable();
                calParam1.Identity.DisplayName = parameterDetails.Name;
                calParam1.Identity.Id = this.ConvertNameToID(parameterDetails.Name);
                calParam1.Value = parameterDetails.DefaultValue;
                calParam1.VariableType = (VariableType)(int)parameterDetails.ParameterDetailsType;
                // A missing default is replaced by a type-specific one from GetDefaultValue; for
                // example, an Integer variable gets 0 and a Boolean gets false.
                if (parameterDetails.DefaultValue == null)
                {
                    calParam1.Value = this.GetDefaultValue(calParam1.VariableType);
                }
                this.Process.Variables.Add(calParam1);
            }
        }

        private object GetDefaultValue(VariableType variableType)
        {
            // Returns a boxed default for each type: false for Boolean, DateTime.MinValue for
            // DateTime, the int 0 for the numeric-like types listed, and an empty string for any
            // other type.
            switch (variableType)
            {
                case VariableType.Boolean:
                    return false;
                case VariableType.DateTime:
                    return DateTime.MinValue;
                case VariableType.Attachment:
                case VariableType.Currency:
                case VariableType.ListItem:
                case VariableType.Integer:
                case VariableType.Number:
                case VariableType.Time:
                case VariableType.Double:
                    return 0;
                default:
                    return String.Empty;
            }
        }
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will be called")]
        private void AddInputvariable(VariableIdentity variable, ref VariableCollection inputVariables)
        {
            // Adds a variable to the gathered list unless an entry with the same ID exists,
            // compared ignoring case, so unit_price and UNIT_PRICE count once and the first
            // spelling seen is kept. The stored variable keeps the ID and holds the name as its
            // Value. A null identity is ignored.
            if (variable != null)
            {
                VariableIdentity vi = new VariableIdentity();
                vi.Name = variable.Name;
                vi.Id = variable.Id;
                if (inputVariables.FirstOrDefault(item => item.Identity.Id.Equals(variable.Id, StringComparison.OrdinalIgnoreCase)) == null)
                {
                  
                    Variable v = new Variable();
                    v.Identity.Id = variable.Id;
                    v.Value = variable.Name;
                    inputVariables.Add(v);
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "will be called")]
        private string SerializeParameters(ParameterCollection parameters)
        {
            // Wraps the collection in the parameters root type, serializes it, turns the text into
            // an XDocument through XmlHelper and drops all root attributes, which removes the
            // namespace declarations XmlSerializer places on the root. XDocument.ToString omits
            // the XML declaration, so the result starts at the root element.
            parameters parms = new parameters();
            parms.param = parameters;
            XDocument doc = XmlHelper.GetXDocument(this.Serialize<parameters>(parms));
            doc.Root.RemoveAttributes();
            return doc.ToString();
        }
        private bool IsProcessVariable(string variableName)
        {
            // A name counts as a rule variable only when it exactly and case-sensitively matches
            // the name of a rule variable, input or output; only then is it rewritten by
            // ConvertNameToID. Example: with the input Unit Price, Unit Price matches, but unit
            // price does not and is written unchanged.
            if (this.BusinessRule.ReleaseRuleData.Variables.FirstOrDefault(x => x.Name == variableName) != null)
            {
                return true;
            }
            if (this.BusinessRule.ReleaseRuleData.Inputs.FirstOrDefault(x => x.Name == variableName) != null)
            {
                return true;
            }
            if (this.BusinessRule.ReleaseRuleData.Outputs.FirstOrDefault(x => x.Name == variableName) != null)
            {
                return true;
            }
            return false;
        }
        private string ConvertNameToID(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // IDs are the name uppercased with the invariant culture, with spaces replaced by
                // underscores: Unit Price becomes UNIT_PRICE. Other characters are kept, and null
                // or empty names are returned as given.
                name = name.ToUpperInvariant().Replace(" ", "_");
            }
            return name;
        }
        #endregion
        #endregion
    }
}
