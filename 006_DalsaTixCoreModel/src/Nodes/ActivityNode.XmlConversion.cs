/*
 * Serializes an activity node into an "activitydata" XML fragment appended after the base node's
 * XML, builds its design-time settings XML, loads and saves the node through a node repository,
 * and imports its settings from an XPDL node. ConvertToBasicXml lets the base class write first,
 * then reads the accumulated string and concatenates the new fragment, so base output always comes
 * before the activity data. ConvertFromXpdl likewise runs the base import before it fills
 * resources, variables, durations, costs and branching rules. SaveToRepository refreshes the
 * precondition and exit-condition rules before it stores the node, and then adopts the identity
 * the repository returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Base class for all activities.
    /// </summary>
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// converts to basic xml.
        /// </summary>
        /// <param name="existingXmlData">existing xml data</param>
        /// <returns>
        /// basic xml data
        /// </returns>
        /// <remarks>Needs to be a method as we cannot create an Xml fragment in a property.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public override DalsaTix.Common.Xml.XmlData ConvertToBasicXml(DalsaTix.Common.Xml.XmlData existingXmlData)
        {
            // Validation comes first because every element below is created from
            // existingXmlData.Document.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // The base call must run before xml is captured, since the captured string is the
            // prefix the activity fragment is appended to at the end; capturing it earlier would
            // drop whatever the base conversion added.
            base.ConvertToBasicXml(existingXmlData);

            ProcessExportOptions processExportOptions;
            string xml = existingXmlData.Xml;

            // The activitydata element is created by the document but never attached to it; it is
            // only serialized through OuterXml at the end, so apart from the base call this method
            // leaves the document tree unchanged.
            var activityData = existingXmlData.Document.CreateElement("activitydata");

            //Input Variables
            var inputVariablesElement = existingXmlData.Document.CreateElement("inputvariables");

            activityData.AppendChild(inputVariablesElement);

            // Each input variable becomes an inputvariable element holding its id; an empty
            // InputVariables collection still yields an empty inputvariables element.
            foreach (Variable variable in this.InputVariables)
            {
                var inputVariableElement = existingXmlData.Document.CreateElement("inputvariable");

                var variableIdElement = existingXmlData.Document.CreateElement("varid");
                variableIdElement.InnerText = variable.Identity.Id;

                inputVariableElement.AppendChild(variableIdElement);

                // In debug mode scope and type are written as their numeric enum values, cast to
                // short and formatted with the invariant culture so the digits do not depend on
                // the machine locale.
                if (this.DebugMode)
                {
                    var variableScopeElement = existingXmlData.Document.CreateElement("variablescope");
                    variableScopeElement.InnerText = ((short)variable.VariableScope).ToString(CultureInfo.InvariantCulture);
                    inputVariableElement.AppendChild(variableScopeElement);

                    var variableTypeElement = existingXmlData.Document.CreateElement("variabletype");
                    variableTypeElement.InnerText = ((short)variable.VariableType).ToString(CultureInfo.InvariantCulture);
                    inputVariableElement.AppendChild(variableTypeElement);
                }

                inputVariablesElement.AppendChild(inputVariableElement);
            }

            //Output Variables
            var outputVariablesElement = existingXmlData.Document.CreateElement("outputvariables");

            activityData.AppendChild(outputVariablesElement);

            // Output variables follow the same shape as inputs, but in debug mode they also carry
            // the display name and the current value.
            foreach (Variable variable in this.OutputVariables)
            {
                var outputVariableElement = existingXmlData.Document.CreateElement("outputvariable");

                var variableIdElement = existingXmlData.Document.CreateElement("varid");
                variableIdElement.InnerText = variable.Identity.Id;

                outputVariableElement.AppendChild(variableIdElement);

                if (this.DebugMode)
                {
                    var variablescopeElement = existingXmlData.Document.CreateElement("variablescope");
                    variablescopeElement.InnerText = ((short)variable.VariableScope).ToString(CultureInfo.InvariantCulture);
                    outputVariableElement.AppendChild(variablescopeElement);

                    var typeElement = existingXmlData.Document.CreateElement("variabletype");

                    if (typeElement != null)
                    {
                        typeElement.InnerText = ((short)variable.VariableType).ToString(CultureInfo.InvariantCulture);
                        outputVariableElement.AppendChild(typeElement);
                    }

                    var displayNameElement = existingXmlData.Document.CreateElement("displayname");
                    displayNameElement.InnerText = variable.Identity.DisplayName;
                    outputVariableElement.AppendChild(displayNameElement);

                    var outputVarValueElement = existingXmlData.Document.CreateElement("outputvarvalue");
                    // Convert.ToString with the invariant culture keeps the value culture-neutral;
                    // for example a double 1.5 is written as "1.5" even on a machine whose locale
                    // uses a comma separator.
                    outputVarValueElement.InnerText = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                    outputVariableElement.AppendChild(outputVarValueElement);
                }

                outputVariablesElement.AppendChild(outputVariableElement);
            }

            //Usable Resources
            var usableResources = existingXmlData.Document.CreateElement("usableresources");
            activityData.AppendChild(usableResources);

            // Every usable resource yields a resource element; the type, name, id and email
            // children are attached only when a static resource is set, while serverid,
            // unavailability, accesstype, seqassignorder and excluded are always written.
            foreach (ActivityResource activityResource in Resources.UsableResources)
            {
                var resource = existingXmlData.Document.CreateElement("resource");
                usableResources.AppendChild(resource);

                var resourceType = existingXmlData.Document.CreateElement("resourcetype");
                var resourceName = existingXmlData.Document.CreateElement("resourcename");
                var resourceId = existingXmlData.Document.CreateElement("resourceid");
                var resourceEmailAddress = existingXmlData.Document.CreateElement("emailaddress");

                if (activityResource.StaticResource != null)
                {
                    // ResourceType is converted to its numeric value first and then to text, so
                    // the element holds a number rather than the enum name.
                    resourceType.InnerText = Convert.ToInt16(activityResource.StaticResource.ResourceType, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                    resource.AppendChild(resourceType);

                    resourceName.InnerText = activityResource.StaticResource.Name;
                    resource.AppendChild(resourceName);

                    resourceId.InnerText = activityResource.StaticResource.Id;
                    resource.AppendChild(resourceId);

                    resourceEmailAddress.InnerText = activityResource.StaticResource.EmailAddress;
                    resource.AppendChild(resourceEmailAddress);
                }

                var serverId = existingXmlData.Document.CreateElement("serverid");
                // The server id comes from the owning process for every resource, not from the
                // resource itself; UpdateResourceInfo fills Process.ServerId when it is blank.
                serverId.InnerText = Process.ServerId;
                resource.AppendChild(serverId);

                var unavailability = existingXmlData.Document.CreateElement("unavailability");
                unavailability.InnerText = "Default";
                resource.AppendChild(unavailability);

                var accesstype = existingXmlData.Document.CreateElement("accesstype");
                accesstype.InnerText = "0";
                resource.AppendChild(accesstype);

                var seqassignorder = existingXmlData.Document.CreateElement("seqassignorder");
                seqassignorder.InnerText = Convert.ToString(activityResource.SequentialOrder, CultureInfo.InvariantCulture);
                resource.AppendChild(seqassignorder);

                var excluded = existingXmlData.Document.CreateElement("excluded");
                // The excluded flag is written as 1 or 0: true converts to Int16 1, false to 0.
                excluded.InnerText = Convert.ToInt16(activityResource.Excluded, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                resource.AppendChild(excluded);
            }

            //dynamic resources
            var dynResourcesData = existingXmlData.Document.CreateElement("dynamicresourcesdata");
            activityData.AppendChild(dynResourcesData);

            // Dynamic resources are always emitted with overwriteusableresources set to 0 and an
            // empty variables list; nothing in this method populates them.
            var overwriteUsableResources = existingXmlData.Document.CreateElement("overwriteusableresources");
            overwriteUsableResources.InnerText = "0";
            dynResourcesData.AppendChild(overwriteUsableResources);

            var dynResourcesVariables = existingXmlData.Document.CreateElement("dynamicresourcesvariables");
            dynResourcesData.AppendChild(dynResourcesVariables);

            //task type
            var taskType = existingXmlData.Document.CreateElement("tasktype");
            activityData.AppendChild(taskType);

            // The export options object only receives the .NET activity type; ProcessViewer is set
            // to true before the object is handed to GetDotNetNodeType.
            processExportOptions = new ProcessExportOptions();
            processExportOptions.ProcessViewer = true;

            int taskTypeValue;
            // Only nodes whose NodeType is DotNetActivity take their task type from
            // GetDotNetNodeType; every other node gets the fixed value 2.
            if (this.NodeType == NodeType.DotNetActivity)
            {
                (this as DotNetActivity).GetDotNetNodeType(processExportOptions);
                taskTypeValue = processExportOptions.DotNetActivityType;
            }
            else
            {
                taskTypeValue = 2;
            }

            var taskTypeText = existingXmlData.Document.CreateTextNode(
                taskTypeValue.ToString(CultureInfo.InvariantCulture));

            taskType.AppendChild(taskTypeText);

            //automatic
            var automaticElement = existingXmlData.Document.CreateElement("automatic");
            activityData.AppendChild(automaticElement);

            // Automatic is a bool, so Convert.ToInt32 writes "1" for an automatic activity and "0"
            // otherwise.
            var automaticText = existingXmlData.Document.CreateTextNode(
                Convert.ToInt32(this.Automatic).ToString(CultureInfo.InvariantCulture));

            automaticElement.AppendChild(automaticText);

            var activityInfo = existingXmlData.Document.CreateElement("activityinfo");
            activityData.AppendChild(activityInfo);

            // The activityinfo children are first written with defaults (0, and -1 for the
            // required resource count), so the elements exist even without advanced workflow
            // rules.
            var useAdvWorkflowRules = existingXmlData.Document.CreateElement("useadvworkflowrules");
            useAdvWorkflowRules.InnerText = "0";
            activityInfo.AppendChild(useAdvWorkflowRules);

            var seqActivityAssignment = existingXmlData.Document.CreateElement("seqactivityassignment");
            seqActivityAssignment.InnerText = "0";
            activityInfo.AppendChild(seqActivityAssignment);

            var concurActivityAccess = existingXmlData.Document.CreateElement("concuractivityaccess");
            concurActivityAccess.InnerText = "0";
            activityInfo.AppendChild(concurActivityAccess);

            var noofUsableResourcesReq = existingXmlData.Document.CreateElement("noofusableresourcesreq");
            noofUsableResourcesReq.InnerText = "-1";
            activityInfo.AppendChild(noofUsableResourcesReq);

            var exitCondition = existingXmlData.Document.CreateElement("exitcondition");
            activityInfo.AppendChild(exitCondition);

            var expandGroups = existingXmlData.Document.CreateElement("expandgroups");
            expandGroups.InnerText = "0";
            activityInfo.AppendChild(expandGroups);

            var noofResourcesReqVarId = existingXmlData.Document.CreateElement("noofusableresourcesreqvarid");
            activityInfo.AppendChild(noofResourcesReqVarId);

            // When advanced workflow rules exist, the defaults are overwritten in place; the
            // elements are already attached, so only their text changes, and for example a
            // NoOfResourcesRequired of 3 replaces "-1" with "3".
            if (Resources.AdvanceWorkflowRules != null)
            {
                useAdvWorkflowRules.InnerText = Convert.ToInt16(Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                seqActivityAssignment.InnerText = Convert.ToInt16(Resources.AdvanceWorkflowRules.SequentialActivityAssignment, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                concurActivityAccess.InnerText = Convert.ToInt16(Resources.AdvanceWorkflowRules.ConcurrentActivityAccess, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                noofUsableResourcesReq.InnerText = Convert.ToInt16(Resources.AdvanceWorkflowRules.NoOfResourcesRequired, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                expandGroups.InnerText = Convert.ToInt16(Resources.AdvanceWorkflowRules.ExpandGroupResources, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                exitCondition.InnerText = Resources.AdvanceWorkflowRules.ExitCondition;
            }

            var useSameAsPrevious = existingXmlData.Document.CreateElement("usesameasprevious");
            activityData.AppendChild(useSameAsPrevious);

            // usesameasprevious and taskid both receive the text "0"; a fresh text node is created
            // for each because one node cannot have two parents.
            var noValue = 0;
            var noValueText = existingXmlData.Document.CreateTextNode(noValue.ToString(CultureInfo.InvariantCulture));
            useSameAsPrevious.AppendChild(noValueText);

            var taskIdElement = existingXmlData.Document.CreateElement("taskid");
            activityData.AppendChild(taskIdElement);

            noValueText = existingXmlData.Document.CreateTextNode(noValue.ToString(CultureInfo.InvariantCulture));
            taskIdElement.AppendChild(noValueText);

            var taskNameElement = existingXmlData.Document.CreateElement("taskname");
            activityData.AppendChild(taskNameElement);

            var taskNameText = existingXmlData.Document.CreateTextNode(Identity.Name);
            taskNameElement.AppendChild(taskNameText);

            //target time
            var targetTime = existingXmlData.Document.CreateElement("targettime");
            // Durations are stored as seconds via Duration.ConvertIntoSeconds and formatted with
            // the invariant culture.
            targetTime.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.TargetDuration), CultureInfo.InvariantCulture);
            activityData.AppendChild(targetTime);

            //delay time
            var delayTime = existingXmlData.Document.CreateElement("delaytime");
            delayTime.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.LagDuration), CultureInfo.InvariantCulture);
            activityData.AppendChild(delayTime);

            var pendingDelayDuration = existingXmlData.Document.CreateElement("pendingdelayduration");
            pendingDelayDuration.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.PendingDelayDuration), CultureInfo.InvariantCulture);
            activityData.AppendChild(pendingDelayDuration);

            // expected cost
            var expectedcost = existingXmlData.Document.CreateElement("expectedcost");
            // Costs are formatted with six fixed decimals, so an ExpectedCost of 12.5 becomes
            // "12.500000" and 0 becomes "0.000000"; fixedcost below uses the same format.
            expectedcost.InnerText = this.ExpectedCost.ToString("0.000000", CultureInfo.InvariantCulture);

            activityData.AppendChild(expectedcost);

            //priority
            var priority = existingXmlData.Document.CreateElement("priority");
            priority.InnerText = Convert.ToString(this.Priority, CultureInfo.InvariantCulture);
            activityData.AppendChild(priority);

            var descriptionElement = existingXmlData.Document.CreateElement("description");
            descriptionElement.InnerText = Convert.ToString(this.Description, CultureInfo.InvariantCulture);
            activityData.AppendChild(descriptionElement);

            var fixedCostElement = existingXmlData.Document.CreateElement("fixedcost");
            fixedCostElement.InnerText = this.FixedCost.ToString("0.000000", CultureInfo.InvariantCulture);
            activityData.AppendChild(fixedCostElement);

            var duedatevar_id = existingXmlData.Document.CreateElement("dynduedatevar");

            // dynduedatevar takes the id of the lag duration's dynamic variable and stays empty
            // when there is none; dyntargetdurationvar does the same for the target duration.
            if (this.LagDuration.DynamicVariable != null)
            {
                duedatevar_id.InnerText = this.LagDuration.DynamicVariable.Id;
            }

            activityData.AppendChild(duedatevar_id);

            var targetdurationvar_id = existingXmlData.Document.CreateElement("dyntargetdurationvar");

            if (this.TargetDuration.DynamicVariable != null)
            {
                targetdurationvar_id.InnerText = this.TargetDuration.DynamicVariable.Id;
            }

            activityData.AppendChild(targetdurationvar_id);

            //Process Id
            var processIdElement = existingXmlData.Document.CreateElement("processid");
            // processid is written as an empty element, as is assocfile at the end.
            activityData.AppendChild(processIdElement);

            //Child Process Id
            XmlElement cnjProcessId;
            // cnjprocessid carries the job process id for a CreateNewJobActivity, the sub-job
            // process id for a CreateSubJobActivity, and is empty for any other activity; the
            // element is appended in every case.
            var createNewJobActivity = this as CreateNewJobActivity;
            if (createNewJobActivity != null)
            {
                cnjProcessId = existingXmlData.Document.CreateElement("cnjprocessid");
                cnjProcessId.InnerText = createNewJobActivity.CreateJobProcess.Id;
            }
            else
            {
                var createSubJobActivity = this as CreateSubJobActivity;
                if (createSubJobActivity != null)
                {
                    cnjProcessId = existingXmlData.Document.CreateElement("cnjprocessid");
                    cnjProcessId.InnerText = createSubJobActivity.CreateSubJobProcess.Id;

                    var overrideProcessId = existingXmlData.Document.CreateElement("isoverrideprocess");
                    // For sub-job activities isoverrideprocess is appended before cnjprocessid,
                    // and it holds the bool text "True" or "False" rather than the 1 or 0 used by
                    // the other flags.
                    overrideProcessId.InnerText = createSubJobActivity.IsDynamicProcess.ToString(CultureInfo.InvariantCulture);
                    activityData.AppendChild(overrideProcessId);
                }
                else
                {
                    cnjProcessId = existingXmlData.Document.CreateElement("cnjprocessid");
                }
            }

            activityData.AppendChild(cnjProcessId);

            var assocFile = existingXmlData.Document.CreateElement("assocfile");
            activityData.AppendChild(assocFile);

            // The result is the string captured after the base conversion followed by the
            // serialized fragment; the same XmlData instance is returned with its Xml replaced.
            existingXmlData.Xml = xml + activityData.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Gets the design time setting xml of the activity as string
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeSettingsAsXML()
        {
            // The base result is discarded; DesignTimeSettingsXml is then parsed and must have a
            // designtimesettings root, because SelectSingleNode returns null when no such node
            // exists and the AppendChild call below would then throw.
            base.GetDesignTimeSettingsAsXML();
            var xd = XmlHelper.GetXmlDocument(DesignTimeSettingsXml);
            var dpnode = xd.SelectSingleNode("designtimesettings");
            var resNotes = xd.CreateElement("resourcenotes");

            dpnode.AppendChild(resNotes);

            // The resource notes are always appended as the text of a resourcenotes child.
            var xmlText = xd.CreateTextNode(Resources.ResourceNotes);

            resNotes.AppendChild(xmlText);

            // Method and class names are copied into the settings only for a DotNetActivity that
            // has both names and no parameter mapping XML, and whose class name starts with a
            // fixed namespace prefix, compared case-insensitively.
            var activity = this as DotNetActivity;
            if (activity != null && !string.IsNullOrEmpty(activity.MethodName) && !string.IsNullOrEmpty(activity.ClassName) && string.IsNullOrEmpty(activity.ParamsMappingXML) &&
                (activity.ClassName.StartsWith("TaldeRo.Sdk.", StringComparison.OrdinalIgnoreCase)))
            {
                var methodNameNode = xd.CreateElement("methodname");
                var xmlTextMethodName = xd.CreateTextNode(activity.MethodName);

                methodNameNode.AppendChild(xmlTextMethodName);

                dpnode.AppendChild(methodNameNode);

                var classNameNode = xd.CreateElement("classname");
                var xmlTextClassName = xd.CreateTextNode(activity.ClassName);

                classNameNode.AppendChild(xmlTextClassName);

                dpnode.AppendChild(classNameNode);

                // MethodName is cleared after copying, so a second call on the same activity no
                // longer meets the condition and does not add the elements again.
                activity.MethodName = string.Empty;
            }

            // The root's outer XML replaces DesignTimeSettingsXml, so the stored value and the
            // return value are the same string.
            DesignTimeSettingsXml = dpnode.OuterXml;

            return DesignTimeSettingsXml;
        }

        /// <summary>
        /// Loads the activity node from the workflow database from various tables like designtime,userinfo,node and rules
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base load runs first, and only then does the node repository fill in the
            // activity data.
            base.LoadFromRepository();
            var nodeRep = RepositoryFactory.CreateNodeRepository();
            // The skin identity is passed only when it exists and has a non-empty Id; otherwise
            // null is passed instead.
            if (this.SkinIdentity != null && !string.IsNullOrEmpty(this.SkinIdentity.Id))
            {
                nodeRep.GetActivityNode(this, this.SkinIdentity, false);
            }
            else
            {
                nodeRep.GetActivityNode(this, null, false);
            }
        }

        public override void SaveToRepository()
        {
            // Order matters: base save, then the precondition and exit-condition rules are
            // refreshed, then the node is added and Identity is replaced with whatever the
            // repository returns, so callers should read Identity again after saving.
            base.SaveToRepository();
            UpdatePreconditionRules();
            UpdateExitConditionRules();
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            this.Identity = nodeRepository.AddActivityNode(this);
        }

        /// <summary>
        /// Updates the activity node's resource information in Activity-Resource tables.
        /// </summary>
        public virtual void UpdateResourceInfo()
        {
            var rep = RepositoryFactory.CreateNodeRepository();
            // A null, empty or whitespace ServerId is replaced with GlobalSettings.ServerId and
            // written back to the process, so this update and later reads such as serverid in
            // ConvertToBasicXml use the same id.
            this.Process.ServerId = string.IsNullOrWhiteSpace(this.Process.ServerId) ? GlobalSettings.ServerId : this.Process.ServerId;
            rep.UpdateActivityNodeResourceInfo(this, this.Process.Identity, this.Process.ServerId);
        }

        /// <summary>
        /// Imports from XPDL process.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="nodes">The nodes.</param>
        /// <param name="nodeTransitions">The node transitions.</param>
        /// <param name="defaultProperties">The default properties.</param>
        /// <param name="packageLevelElement">The package level element.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        public override void ConvertFromXpdl(
            XpdlNode node,
            XpdlNodeTransitionCollection nodeTransitions,
            XpdlNodeCollection nodes,
            XpdlDefaultProperties defaultProperties,
            XpdlPackageLevelElement packageLevelElement)
        {
            // nodeTransitions is not validated here and is passed on unchanged to the base import.
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("nodes", nodes);
            ArgumentValidator.ValidateForNotNull("defaultProperties", defaultProperties);
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            base.ConvertFromXpdl(node, nodeTransitions, nodes, defaultProperties, packageLevelElement);

            // Performers replace the usable resources only for an ordinary activity that lists at
            // least one; the resource notes are cleared in the same step, and any performer marks
            // the activity as not automatic.
            if (node.NodeType == NodeType.OrdinaryActivity && node.Performers != null && node.Performers.Count > 0)
            {
                this.Resources.UsableResources = new ActivityResourceCollection();
                this.Resources.ResourceNotes = string.Empty;
                foreach (var res in node.Performers)
                {
                    var usableRes = new ActivityResource();
                    usableRes.StaticResource = new ResourceIdentity();
                    usableRes.StaticResource.ResourceType = (ResourceType)res.ResourceType;
                    usableRes.StaticResource = res.Identity;
                    this.Automatic = false; // an activity with a standard resource is not automatic
                    this.Resources.UsableResources.Add(usableRes);
                }
            }

            // Every non-ordinary node is marked automatic, while an ordinary node without
            // performers keeps its current Automatic value.
            if (node.NodeType != NodeType.OrdinaryActivity)
            {
                this.Automatic = true;
            }

            if (node.NodeType == NodeType.OrdinaryActivity && node.InputVariables != null && node.InputVariables.Count > 0)
            {
                InputVariables = new VariableCollection();

                // If the ctivity has no input var, it is wrong to add a blank input into the InputVar collection, because later when we add $useAsSameAsPrevious to an empty var Collection, it results in two vars..
                InputVariables.PopulateVariables(node.InputVariables);
            }

            // Output variables, like inputs, are replaced only when the XPDL node has at least
            // one; otherwise the existing collection is kept.
            if (node.NodeType == NodeType.OrdinaryActivity && node.OutputVariables != null && node.OutputVariables.Count > 0)
            {
                OutputVariables = new VariableCollection();

                OutputVariables.PopulateVariables(node.OutputVariables);
            }

            // A positive XPDL priority wins; otherwise automatic activities get 1 and the rest
            // keep their current priority. Because this check reads Automatic, it must stay after
            // the performer and node-type steps above.
            if (node.Priority > 0)
            {
                this.Priority = node.Priority;
            }
            else if (this.Automatic)
            {
                this.Priority = 1;
            }

            // Skill and security levels are set to 10 on every import, whatever the XPDL content.
            this.skillLevel = 10;
            this.securityLevel = 10;

            // The target duration comes from the package defaults for the node's expected
            // duration, and lag and pending delay both come from a default lead time of 0; each is
            // assigned only when a duration is returned, so null keeps the current value.
            Duration duration = defaultProperties.GetActivityDuration(node.ExpectedDuration);
            if (duration != null)
            {
                this.TargetDuration = duration;
            }

            Duration leadTime = defaultProperties.GetActivityLeadTime(0);
            if (leadTime != null)
            {
                this.LagDuration = leadTime;
            }

            Duration pendingLeadTime = defaultProperties.GetActivityLeadTime(0);
            if (pendingLeadTime != null)
            {
                this.PendingDelayDuration = pendingLeadTime;
            }

            // The due-date triggers and their flag are set together, and only when at least one
            // escalation exists.
            if (node.DueDateEscalations != null && node.DueDateEscalations.Count > 0)
            {
                this.DueDateTriggers = node.DueDateEscalations;
                this.HasDueDateTriggers = true;
            }

            // A zero or negative cost leaves FixedCost as it was.
            if (node.Cost > 0)
            {
                this.FixedCost = node.Cost;
            }

            this.Description = node.Description;

            int activityId = 0;
            int defaultExceptionActivityId = 0;

            // Branching rules are built only when the node has more than one outgoing transition
            // reference, and references whose TransitionType is not NONE are skipped.
            if (node.OutTransitionRefs != null && node.OutTransitionRefs.Count > 1)
            {
                BranchingRuleCollection rules = new BranchingRuleCollection();
                foreach (XpdlNodeTransitionReference transitionReference in node.OutTransitionRefs)
                {
                    if (transitionReference.TransitionType == XpdlTransitionType.NONE)
                    {
                        string nextDestinationNode = transitionReference.NodeTransition.DestinationNode;
                        // The destination is looked up by name in nodes, and its NodeId is later
                        // narrowed to short for the rule's destination.
                        activityId = nodes.FindNode(nextDestinationNode).NodeId;

                        BranchingRule rule = new BranchingRule();
                        // Fallback to TRUE expression to support older processes during import.
                        if (node.JoinGatewayType == XpdlGatewayType.AND || node.JoinGatewayType == XpdlGatewayType.Parallel)
                        {
                            rule.ConditionText = "TRUE";
                        }
                        else if (!string.IsNullOrEmpty(transitionReference.NodeTransition.ConditionText))
                        {
                            rule.ConditionText = transitionReference.NodeTransition.ConditionText;
                        }
                        else
                        {
                            rule.ConditionText = "TRUE";
                        }

                        // A default-exception or otherwise transition marks its destination as the
                        // default node; if several are marked, the last one wins.
                        if ((transitionReference.NodeTransition.ConditionType == XpdlConditionType.DEFAULTEXCEPTIONTYPE) ||
                            (transitionReference.NodeTransition.ConditionType == XpdlConditionType.OTHERWISE))
                        {
                            defaultExceptionActivityId = activityId;
                        }

                        rule.DestinationNode = new NodeIdentity();
                        rule.DestinationNode.Id = (short)activityId;

                        rules.Add(rule);
                    }
                }

                // If no reference was of type NONE, BranchingRules is left untouched.
                if (rules.Count > 0)
                {
                    this.BranchingRules = new BranchingRules();
                    this.BranchingRules.Rules = rules;

                    // Without an explicit default, the destination of the last NONE transition
                    // becomes the default; transitions to nodes 4, 7 and 9 with none marked
                    // otherwise give default 9, and if the one to 7 were OTHERWISE the default
                    // would be 7. A marked destination whose NodeId is 0 is also treated as no
                    // default.
                    if (defaultExceptionActivityId == 0)
                    {
                        defaultExceptionActivityId = activityId;
                    }

                    this.BranchingRules.DefaultNode = new NodeIdentity();
                    this.BranchingRules.DefaultNode.Id = (short)defaultExceptionActivityId;
                }
            }
        }

        /// <summary>
        /// Validates activities with Activity assembly ids defined with Activity levels.
        /// </summary>
        /// <param name="saveProcessOptions">The save process options.</param>
        public override void ValidateActivitiesInIntegrationServer(SaveProcessOptions saveProcessOptions)
        {
            // The options are checked for null here before the base validation runs.
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);
            base.ValidateActivitiesInIntegrationServer(saveProcessOptions);
        }
    }
}
