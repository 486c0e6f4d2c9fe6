/*
 * Reads the fields of an activity from its activitydata XML into this node's properties, and
 * writes some of them back as XML elements. Each Set method takes the same activitydata navigator,
 * looks up one or a few child elements by tag, converts the text with invariant culture or XPath
 * typed accessors, and assigns the result. Several setters depend on Initialize having created
 * Resources, Rag, the collections and DigitalAssistantRuleData first. Some depend on each other's
 * order: the same-as-previous pair and the notification helpers. The Get methods append child
 * elements to an XmlElement so that the matching setters can read them back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Defines an activity
    /// </summary>
    public partial class ActivityNode : Node,IRepositoryPersistable,IXmlConvertible
    {
        private void SetSuspendReasonVarId(XPathNavigator activityDataNode)
        {
            // The element is optional; when it is absent, SuspendReasonVarId keeps its current
            // value.
            var temp = activityDataNode.SelectSingleNode("suspendreasonvarid");
            if (temp != null)
            {
                this.SuspendReasonVarId = temp.Value;
            }
        }
        private void SetDigitalAssistantRuleData(XPathNavigator activityDataNode)
        {
            // When present, the child is handed to the rule data object created in Initialize,
            // which parses its own contents.
            var digitalAssistantRuleDataNode = activityDataNode.SelectSingleNode("digitalassistantruledata");
            if (digitalAssistantRuleDataNode != null)
            {
                this.DigitalAssistantRuleData.ConvertFromXml(digitalAssistantRuleDataNode);
            }
        }
        private void SetSecurityLevel(XPathNavigator activityDataNode)
        {
            var nav = activityDataNode.SelectSingleNode("securitylevel");

            // The element must be present, and its text must parse as a 16-bit integer: "3" gives
            // 3, and "40000" makes Convert.ToInt16 throw an OverflowException.
            this.SecurityLevel = Convert.ToInt16(nav.Value, CultureInfo.InvariantCulture);
        }
        private void SetSkillLevel(XPathNavigator activityDataNode)
        {
            XPathNavigator skillLevelNode = activityDataNode.SelectSingleNode("skilllevel");

            // Like securitylevel, this expects an existing skilllevel element holding an Int16
            // value.
            this.SkillLevel = Convert.ToInt16(skillLevelNode.Value, CultureInfo.InvariantCulture);
        }
        private void SetUsePreviousUser(XPathNavigator activityDataNode)
        {
            XPathNavigator usePreviousUserNode = activityDataNode.SelectSingleNode("useprevioususer");

            // ValueAsBoolean uses XML boolean rules, so "1" and "true" both read as true, and "0"
            // and "false" as false.
            this.UsePreviousUser = usePreviousUserNode.ValueAsBoolean;

            // A true flag replaces any existing SameAsResource with a new, empty one. The null
            // check skips this when Resources has not been created.
            if (this.UsePreviousUser && this.Resources != null)
            {
                this.Resources.SameAsResource = new SameAsResource();
            }
        }
        private void SetPriority(XPathNavigator activityDataNode)
        {
            XPathNavigator priorityNode = activityDataNode.SelectSingleNode("priority");
            // The priority element must exist and fit in an Int16.
            this.Priority = Convert.ToInt16(priorityNode.Value, CultureInfo.InvariantCulture);
        }
        private void SetTaskType(XPathNavigator activityDataNode)
        {
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);

            // The integer tasktype is cast to ActivityType and mapped to the node's NodeType. An
            // element that is missing or not an integer makes this line throw.
            ActivityType activityType = (ActivityType)(activityDataNode.SelectSingleNode("tasktype").ValueAsInt);
            this.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
        }
        private void SetAutomatic(XPathNavigator activityDataNode)
        {
            XPathNavigator automaticNode = activityDataNode.SelectSingleNode("automatic");

            // Reads the same XML boolean forms as useprevioususer.
            this.Automatic = automaticNode.ValueAsBoolean;
        }
        private void SetTrackStoreJvh(XPathNavigator activityDataNode)
        {
            // The value is parsed as an Int32 and only exactly 1 turns tracking on: "1" gives
            // true, while "0" or "2" give false.
            var trackStoreJvh = Convert.ToInt32(activityDataNode.SelectSingleNode("trackstorejvh").Value, CultureInfo.InvariantCulture);
            this.TrackVariableChanges = trackStoreJvh == 1;
        }
        private void SetUseSameAsPrevious(XPathNavigator activityDataNode)
        {
            XPathNavigator useSameAsPreviousNode = activityDataNode.SelectSingleNode("usesameasprevious");
            // The integer is read once as a boolean, where any non-zero value means true. When it
            // is true, the same integer is also cast to SameAsResourceType. For example, a value
            // of 2 gives UseSameAsPrevious true and a SameAsType of 2.
            this.UseSameAsPrevious = Convert.ToBoolean(useSameAsPreviousNode.ValueAsInt, CultureInfo.InvariantCulture);
            if (this.UseSameAsPrevious)
            {
                // Resources is not null-checked here, so Initialize must have run. Any earlier
                // SameAsResource, including the one from SetUsePreviousUser, is replaced.
                this.Resources.SameAsResource = new SameAsResource();
                this.Resources.SameAsResource.SameAsType = (SameAsResourceType)useSameAsPreviousNode.ValueAsInt;
            }
        }
        private void SetUseSameAsPreviousType(XPathNavigator activityDataNode)
        {
            // This must run after SetUseSameAsPrevious. It reads the UseSameAsPrevious flag that
            // method sets and writes into the SameAsResource it created.
            this.UseSameAsPreviousType = Convert.ToBoolean(activityDataNode.SelectSingleNode("usesameasprevioustype").ValueAsInt, CultureInfo.InvariantCulture);
            if (this.UseSameAsPrevious)
            {
                // The usesameasprevioustype integer serves twice: as a non-zero flag above and as
                // the SpecificActivityResourceType value here.
                this.Resources.SameAsResource.SpecificActivityResourceType = (SpecificActivityResourceType)activityDataNode.SelectSingleNode("usesameasprevioustype").ValueAsInt;
                // The taskid value is stored as the id of the specific activity, which relies on
                // SameAsResource exposing a non-null SpecificActivity. The int is narrowed with a
                // cast to short, so a value outside the Int16 range is not rejected here.
                this.Resources.SameAsResource.SpecificActivity.Id = (short)activityDataNode.SelectSingleNode("taskid").ValueAsInt;
            }
        }
        private void SetTaskId(XPathNavigator activityDataNode)
        {
            // The int is narrowed with an explicit cast rather than Convert.ToInt16, so an
            // out-of-range id does not throw here the way the Convert-based setters do.
            this.TaskId = (short)activityDataNode.SelectSingleNode("taskid").ValueAsInt;
        }
        private void SetTaskName(XPathNavigator activityDataNode)
        {
            // The task name becomes the node's identity name. The taskname element is required.
            this.Identity.Name = activityDataNode.SelectSingleNode("taskname").Value;
        }
        private void SetResourceId(XPathNavigator activityDataNode)
        {
            // Only the argument check runs; no field is read from the XML.
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);
        }
        private void SetPurpose(XPathNavigator activityDataNode)
        {
            // Required element; an empty purpose element yields an empty string.
            this.Purpose = activityDataNode.SelectSingleNode("purpose").Value;
        }
        private void SetDescription(XPathNavigator activityDataNode)
        {
            XPathNavigator descriptionNode = activityDataNode.SelectSingleNode("description");
            // Required element; the text is copied as is.
            this.Description = descriptionNode.Value;
        }
        private void SetCreationDate(XPathNavigator activityDataNode)
        {
            XPathNavigator createDateNode = activityDataNode.SelectSingleNode("creationdate");
            // ValueAsDateTime expects XML Schema date-time text, such as "2020-01-31T10:00:00",
            // and throws a FormatException on other formats.
            this.CreationDate = createDateNode.ValueAsDateTime;
        }
        private void SetRagAmberThreshold(XPathNavigator activityDataNode)
        {
            XPathNavigator ragAmberNode = activityDataNode.SelectSingleNode("activityragamberthreshold");
            if (ragAmberNode != null)
            {
                // The four optional threshold elements feed the Rag object from Initialize: amber
                // sets SlaStatus2Threshold, red sets 3, black sets 4 and purple sets 5. An absent
                // element leaves that threshold untouched.
                this.Rag.SlaStatus2Threshold = new Duration(ragAmberNode.ValueAsInt);
            }
        }
        private void SetRagRedThreshold(XPathNavigator activityDataNode)
        {
            XPathNavigator ragRedNode = activityDataNode.SelectSingleNode("activityragredthreshold");
            if (ragRedNode != null)
            {
                // Red maps to SlaStatus3Threshold; the integer is passed straight to the Duration
                // constructor.
                this.Rag.SlaStatus3Threshold = new Duration(ragRedNode.ValueAsInt);
            }
        }
        private void SetRagPurpleThreshold(XPathNavigator activityDataNode)
        {
            XPathNavigator ragPurpleNode = activityDataNode.SelectSingleNode("activityragpurplethreshold");
            if (ragPurpleNode != null)
            {
                // Purple maps to SlaStatus5Threshold, which comes after black in the numbering,
                // not before it.
                this.Rag.SlaStatus5Threshold = new Duration(ragPurpleNode.ValueAsInt);
            }
        }
        private void SetRagBlackThreshold(XPathNavigator activityDataNode)
        {
            XPathNavigator ragBlackNode = activityDataNode.SelectSingleNode("activityragblackthreshold");
            if (ragBlackNode != null)
            {
                // Black maps to SlaStatus4Threshold.
                this.Rag.SlaStatus4Threshold = new Duration(ragBlackNode.ValueAsInt);
            }
        }
        private void SetAppendAssociatedFile(XPathNavigator activityDataNode)
        {
            // The same appendassocfile element is read again into
            // Notification.AppendAssociatedFile when e-mail is enabled.
            this.AppendAssociatedFile = activityDataNode.SelectSingleNode("appendassocfile").ValueAsBoolean;
        }
        private void SetDesignInfo(XPathNavigator activityDataNode)
        {
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);
            XPathNavigator designInfoNode = activityDataNode.SelectSingleNode("designinfo");
            // Unlike the optional elements, designinfo must be present after the argument check
            // passes.
            this.DesignInfo = designInfoNode.Value;
        }
        private void SetScriptInfo(XPathNavigator activityDataNode)
        {
            // Only the argument check runs; no script data is read here.
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);
        }
        private void SetActivityNotification(XPathNavigator activityDataNode)
        {
            // A notification object is created only when sendemail reads true. Otherwise
            // Notification keeps its prior value, null after Initialize, so the e-mail fields are
            // ignored. GetActivityNotification writes a notification whose SendEmail is false as
            // sendemail 0, so reading that XML back leaves Notification null.
            if (activityDataNode.SelectSingleNode("sendemail").ValueAsBoolean)
            {
                this.Notification = new ActivityNotification();
                this.Notification.SendEmail = activityDataNode.SelectSingleNode("sendemail").ValueAsBoolean;
                // The emailto value is parsed as an Int16 and cast to EmailToType; the element
                // must be present.
                this.Notification.SendTo = (EmailToType)Convert.ToInt16(activityDataNode.SelectSingleNode("emailto").Value, CultureInfo.InvariantCulture);
                this.Notification.SubjectText = activityDataNode.SelectSingleNode("subjecttext").Value;
                // The subject-variable helper runs before the content-text helper. It may assign
                // ContentText itself, which the next call then overwrites only with non-empty
                // text.
                this.SetActivityNotificationSubjectVar(activityDataNode);
                this.SetActivityNotificationContentText(activityDataNode);
                this.SetActivityNotificationContentVariable(activityDataNode);
                this.SetActivityNotificationUrlText(activityDataNode);
                // The url-variable and url-text helpers both assume Notification was just created
                // above; they are only called from inside this branch.
                this.SetActivityNotoficationUrlVarNode(activityDataNode);
                this.Notification.AppendAssociatedFile = activityDataNode.SelectSingleNode("appendassocfile").ValueAsBoolean;
            }
        }
        private void SetActivityNotificationContentText(XPathNavigator activityDataNode)
        {
            var contentTextNode = activityDataNode.SelectSingleNode("contenttext");
            // An empty contenttext leaves any ContentText already set by
            // SetActivityNotificationSubjectVar in place.
            if (!string.IsNullOrEmpty(contentTextNode.Value))
            {
                this.Notification.ContentText = contentTextNode.Value;
            }
        }
        private void GetActivityNotification(XmlData existingXmlData, XmlElement activityDataNode)
        {
            // Writes the nine notification elements in a fixed order, each with a default first:
            // "0" for sendemail, emailto and appendassocfile, and empty text for the rest. Without
            // a notification, the XML still carries every tag that SetActivityNotification and its
            // helpers require.
            XmlElement sendEmailNode = existingXmlData.Document.CreateElement("sendemail");
            sendEmailNode.InnerText = "0";
            activityDataNode.AppendChild(sendEmailNode);

            XmlElement emailToNode = existingXmlData.Document.CreateElement("emailto");
            emailToNode.InnerText = "0";
            activityDataNode.AppendChild(emailToNode);

            XmlElement subjectTextNode = existingXmlData.Document.CreateElement("subjecttext");
            activityDataNode.AppendChild(subjectTextNode);

            XmlElement subjectVarNode = existingXmlData.Document.CreateElement("subjectvar");
            activityDataNode.AppendChild(subjectVarNode);

            XmlElement contentTextNode = existingXmlData.Document.CreateElement("contenttext");
            activityDataNode.AppendChild(contentTextNode);

            XmlElement contentVarNode = existingXmlData.Document.CreateElement("contentvar");
            activityDataNode.AppendChild(contentVarNode);

            XmlElement urlTextNode = existingXmlData.Document.CreateElement("urltext");
            activityDataNode.AppendChild(urlTextNode);

            XmlElement urlVarNode = existingXmlData.Document.CreateElement("urlvar");
            activityDataNode.AppendChild(urlVarNode);

            XmlElement appendAssocFileNode = existingXmlData.Document.CreateElement("appendassocfile");
            appendAssocFileNode.InnerText = "0";
            activityDataNode.AppendChild(appendAssocFileNode);

            // With a notification present, the defaults are overwritten. Booleans and the
            // EmailToType enum become Int16 text, so SendEmail true is written as "1".
            if (this.Notification != null)
            {
                sendEmailNode.InnerText = Convert.ToInt16(this.Notification.SendEmail, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                emailToNode.InnerText = Convert.ToInt16(this.Notification.SendTo, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                subjectTextNode.InnerText = this.Notification.SubjectText;

                // Each variable reference is written only by its id, and a null variable leaves
                // its element empty. The readers turn an empty element back into a null variable.
                if (this.Notification.SubjectVariable != null)
                {
                    subjectVarNode.InnerText = this.Notification.SubjectVariable.Id;
                }

                contentTextNode.InnerText = this.Notification.ContentText;

                if (this.Notification.ContentVariable != null)
                {
                    contentVarNode.InnerText = this.Notification.ContentVariable.Id;
                }

                urlTextNode.InnerText = this.Notification.UrlText;

                if (this.Notification.UrlVariable != null)
                {
                    urlVarNode.InnerText = this.Notification.UrlVariable.Id;
                }

                // Convert.ToInt16 on a boolean gives 1 or 0, matching the "0" default written
                // earlier.
                appendAssocFileNode.InnerText = Convert.ToInt16(this.Notification.AppendAssociatedFile).ToString(CultureInfo.InvariantCulture);
            }
        }
        private void SetActivityNotoficationUrlVarNode(XPathNavigator activityDataNode)
        {
            var urlVarNode = activityDataNode.SelectSingleNode("urlvar");
            // A non-empty urlvar creates a new VariableIdentity holding only the id; an empty one
            // leaves UrlVariable as it was.
            if (!string.IsNullOrEmpty(urlVarNode.Value))
            {
                this.Notification.UrlVariable = new VariableIdentity();
                this.Notification.UrlVariable.Id = urlVarNode.Value;
            }
        }
        private void SetActivityNotificationUrlText(XPathNavigator activityDataNode)
        {
            var urlTextNode = activityDataNode.SelectSingleNode("urltext");
            // Url text is copied even when empty, unlike the content text.
            this.Notification.UrlText = urlTextNode.Value;
        }
        private void SetActivityNotificationContentVariable(XPathNavigator activityDataNode)
        {
            var contentVarNode = activityDataNode.SelectSingleNode("contentvar");
            // Only a non-empty contentvar creates the content variable reference.
            if (!string.IsNullOrEmpty(contentVarNode.Value))
            {
                this.Notification.ContentVariable = new VariableIdentity();
                this.Notification.ContentVariable.Id = contentVarNode.Value;
            }
        }
        private void SetActivityNotificationSubjectVar(XPathNavigator activityDataNode)
        {
            // When subjectvar has an id, this also copies contenttext into ContentText, even an
            // empty value. SetActivityNotificationContentText runs next and only replaces it with
            // non-empty text.
            if (!string.IsNullOrEmpty(activityDataNode.SelectSingleNode("subjectvar").Value))
            {
                this.Notification.SubjectVariable = new VariableIdentity();
                this.Notification.SubjectVariable.Id = activityDataNode.SelectSingleNode("subjectvar").Value;
                this.Notification.ContentText = activityDataNode.SelectSingleNode("contenttext").Value;
            }
        }
        private void SetPoolID(XPathNavigator activityDataNode)
        {
            // A fresh ThreadPoolIdentity replaces the one created in Initialize, holding only the
            // poolid narrowed to short.
            this.ThreadPool = new ThreadPoolIdentity();
            this.ThreadPool.Id = (short)activityDataNode.SelectSingleNode("poolid").ValueAsInt;
        }
        private void SetXMLData(XPathNavigator activityDataNode)
        {
            // Only the argument check runs; no field is read here.
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);
        }
        private void SetGetResourceInfo(XPathNavigator activityDataNode)
        {
            // Only the argument check runs; no field is read here.
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);
        }
        private void SetAssociatedFile(XPathNavigator activityDataNode)
        {
            XPathNavigator associatedFileNode = activityDataNode.SelectSingleNode("assocfile");
            // The assocfile element is required; its text becomes AssociatedFile before the
            // extension check below.
            this.AssociatedFile = associatedFileNode.Value;

            // fix for PSTAG - 9067 where the associated File is being created with sppx  
			if (this.AssociatedFile.IndexOf(".sppx", StringComparison.OrdinalIgnoreCase) > -1)
            {
                // Regex.Escape makes the dot literal, and the replacement ignores case, so
                // "Claim.SPPX" becomes "Claim.form". Every occurrence in the path is replaced, not
                // just the last one.
                this.AssociatedFile = Regex.Replace(this.AssociatedFile, Regex.Escape(".sppx"), ".form", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }
        }
        private void SetFixedCost(XPathNavigator activityDataNode)
        {
            // ValueAsDouble parses XML number format independent of culture, so "12.5" reads as
            // 12.5 on any machine locale.
            this.FixedCost = activityDataNode.SelectSingleNode("fixedcost").ValueAsDouble;
        }
        private void SetActivityInfo(XPathNavigator activityDataNode)
        {
            // The advanced workflow rules, as written under activityinfo; a missing element leaves
            // the rules as they were.
            XPathNavigator activityInfo = activityDataNode.SelectSingleNode(XmlTags.ActivityInfoTag);
            if (activityInfo == null)
            {
                return;
            }

            // A new rules object is built on each call and replaces Resources.AdvanceWorkflowRules
            // wholesale. Any value not found in the XML is therefore the AdvancedWorkflowRules
            // default, not the previous setting.
            AdvancedWorkflowRules rules = new AdvancedWorkflowRules();
            rules.UseAdvanceWorkflowRules = ReadActivityInfoFlag(activityInfo, XmlTags.UseAdvWorkflowRulesTag);
            rules.SequentialActivityAssignment = ReadActivityInfoFlag(activityInfo, XmlTags.SeqActivityAssignmentTag);
            rules.ConcurrentActivityAccess = ReadActivityInfoFlag(activityInfo, XmlTags.ConcurrentActivityAccessTag);
            rules.ExpandGroupResources = ReadActivityInfoFlag(activityInfo, XmlTags.ExpandGroupsTag);

            XPathNavigator resourcesRequired = activityInfo.SelectSingleNode(XmlTags.NoOfUsableResourcesReqTag);
            // The resource count is parsed only when the element has text; "3" gives 3, and empty
            // keeps the default.
            if (resourcesRequired != null && !string.IsNullOrEmpty(resourcesRequired.Value))
            {
                rules.NoOfResourcesRequired = Convert.ToInt16(resourcesRequired.Value, CultureInfo.InvariantCulture);
            }

            XPathNavigator resourcesRequiredVariable = activityInfo.SelectSingleNode(XmlTags.NoOfUsableResourcesReqVarIdTag);
            if (resourcesRequiredVariable != null && !string.IsNullOrEmpty(resourcesRequiredVariable.Value))
            {
                // A non-empty variable id becomes a VariableIdentity holding only that id.
                rules.NoOfResourcesRequiredVariable = new VariableIdentity { Id = resourcesRequiredVariable.Value };
            }

            XPathNavigator exitCondition = activityInfo.SelectSingleNode(XmlTags.ExitConditionTag);
            if (exitCondition != null)
            {
                rules.ExitCondition = exitCondition.Value;
                // UseExitCondition follows from whether the text is empty. For example, "x > 1"
                // sets it true, while an empty element stores "" and sets it false.
                rules.UseExitCondition = !string.IsNullOrEmpty(exitCondition.Value);
            }

            this.Resources.AdvanceWorkflowRules = rules;
        }
        private static bool ReadActivityInfoFlag(XPathNavigator activityInfo, string tag)
        {
            // Flags are written as 0 or 1; a missing or empty element reads as false.
            XPathNavigator flag = activityInfo.SelectSingleNode(tag);
            // Any non-zero integer counts as set, so "2" reads as true. Non-numeric text makes
            // Convert.ToInt16 throw a FormatException.
            return flag != null && !string.IsNullOrEmpty(flag.Value) && Convert.ToInt16(flag.Value, CultureInfo.InvariantCulture) != 0;
        }
        private void SetActivityRuntimeSettings(XPathNavigator activityDataNode)
        {
            // The runtime settings are a set of ActivityRuntimeSetting flags stored as a number.
            XPathNavigator runtimeSettings = activityDataNode.SelectSingleNode(XmlTags.ActivityRuntimeSettingsTag);
            if (runtimeSettings != null && !string.IsNullOrEmpty(runtimeSettings.Value))
            {
                // The text is parsed as an Int16 and cast to the enum; for example, "5" combines
                // the flags with values 1 and 4. A missing or empty element leaves RuntimeSetting
                // unchanged.
                this.RuntimeSetting = (ActivityRuntimeSetting)Convert.ToInt16(runtimeSettings.Value, CultureInfo.InvariantCulture);
            }
        }
        private void SetActivityPreConditions(XPathNavigator activityDataNode)
        {
            // Only the precondition text is read; its inputs are rebuilt from the text on save.
            XPathNavigator preconditionText = activityDataNode.SelectSingleNode(XmlTags.PreconditionTextTag);
            // A missing or empty element leaves PreconditionText as it was.
            if (preconditionText != null && !string.IsNullOrEmpty(preconditionText.Value))
            {
                this.PreconditionText = preconditionText.Value;
            }
        }
        private void SetDynamicResources(XPathNavigator activityDataNode)
        {
			ArgumentValidator.ValidateForNotNull("activityDataNode", activityDataNode);
			// Unlike the optional elements, dynamicresourcesdata and its overwriteusableresources
			// and dynamicresourcesvariables children must all exist.
			XPathNavigator dynamicResourcesData = activityDataNode.SelectSingleNode("dynamicresourcesdata");
			XPathNavigator overwriteResourcesNode = dynamicResourcesData.SelectSingleNode("overwriteusableresources");
			this.Resources.DynamicResourcesOverwriteStatic = overwriteResourcesNode.ValueAsBoolean;

			XPathNavigator dynamicResourcesVariablesData = dynamicResourcesData.SelectSingleNode("dynamicresourcesvariables");
			ActivityResource activityResource = null;
			// Each dynamicresourcesvariable becomes a new ActivityResource marked Dynamic. It is
			// appended after any resources already in UsableResources, which Initialize created.
			XPathNodeIterator dynamicResourcesVariablesIterator = dynamicResourcesVariablesData.Select("dynamicresourcesvariable");
            while (dynamicResourcesVariablesIterator.MoveNext())
            {
				activityResource = new ActivityResource();
				activityResource.DynamicResourceVariable = new VariableIdentity();
				var varIdData = dynamicResourcesVariablesIterator.Current.SelectSingleNode("varid");
				activityResource.DynamicResourceVariable.Id = varIdData.Value;

				var seqAssignOrder = dynamicResourcesVariablesIterator.Current.SelectSingleNode("seqassignorder");
				// Each entry needs varid, seqassignorder and excluded children; seqassignorder
				// must parse as an Int16.
				activityResource.SequentialOrder = Convert.ToInt16(seqAssignOrder.Value, CultureInfo.InvariantCulture);
				var excluded = dynamicResourcesVariablesIterator.Current.SelectSingleNode("excluded");

				activityResource.Excluded = excluded.ValueAsBoolean;
				activityResource.Dynamic = true;
				this.Resources.UsableResources.Add(activityResource);
			}
        }
        private void SetTriggers(XPathNavigator activityDataNode)
        {
			ArgumentValidator.ValidateForNotNull("activityDataNode", activityDataNode);
			// The bpescalations element is optional; without it no trigger is added and
			// HasDueDateTriggers is left as it was.
			XPathNavigator bpEscalationsData = activityDataNode.SelectSingleNode("bpescalations");
            if (bpEscalationsData != null)
            {
                Trigger trigger = null;
				XPathNodeIterator bpEscalationsIterator = bpEscalationsData.Select("bpescalation");
                while (bpEscalationsIterator.MoveNext())
                {
                    trigger = new Trigger();
					// XPathNodeIterator.CurrentPosition is 1-based, so trigger ids follow document
					// order: the first bpescalation gets id 1 and the second gets id 2.
					trigger.Identity.Id = Convert.ToInt16(bpEscalationsIterator.CurrentPosition, CultureInfo.InvariantCulture);
                    trigger.ExceptionMap = new ProcessIdentity();
                    trigger.TargetDuration = new Duration();

                    // <bpescalationmapid>34</bpescalationmapid>      
                    var mapIdData = bpEscalationsIterator.Current.SelectSingleNode("bpescalationmapid");
                    trigger.ExceptionMap.Id = mapIdData.Value;

                    // <bpescalationmapname>Capture Extraction</bpescalationmapname> 
                    var mapNameData = bpEscalationsIterator.Current.SelectSingleNode("bpescalationmapname");
                    trigger.ExceptionMap.Name = mapNameData.Value;

                    // <bpescalationtime>0</bpescalationtime>
                    var timeData = bpEscalationsIterator.Current.SelectSingleNode("bpescalationtime");
                    // The integer time replaces the empty Duration assigned above, via
                    // Duration.ConvertFromSeconds.
                    trigger.TargetDuration = Duration.ConvertFromSeconds(timeData.ValueAsInt);

                    //<bpescalationalerttaskdata>
                    XPathNavigator bpEscalationAlertTaskData = bpEscalationsIterator.Current.SelectSingleNode("bpescalationalerttaskdata");
                    // The alert task data is stored as text inside the element. Its string value
                    // is parsed as a separate XML document, and TrimStart drops leading whitespace
                    // so the document starts at its first markup character.
                    if (bpEscalationAlertTaskData != null && !string.IsNullOrEmpty(bpEscalationAlertTaskData.Value))
                    {
                        trigger.AlertTaskDetails = new AlertTaskDetails();

						//<bpescalationalerttaskdata>
						//   <escalationsdata> <escalation><taskdetails>xml</taskdetails></escalation></escalationsdata><notificationdata/>
						//</bpescalationalerttaskdata>
						XmlData taskXmlData = new XmlData(bpEscalationAlertTaskData.Value.TrimStart());
                        trigger.AlertTaskDetails.ConvertFromXml(taskXmlData);
                    }
                    this.DueDateTriggers.Add(trigger);
                }

                // The flag is only ever set to true here. Because triggers are appended, a count
                // from earlier calls also counts.
                if (this.DueDateTriggers.Count > 0)
                {
                    this.HasDueDateTriggers = true;
                }
            }
        }
        private void SetTriggersFromXml(XPathNavigator triggersNode)
        {
			// Reads the same bpescalation entries as SetTriggers, but from the bpescalations node
			// itself. It skips the alert task data and does not touch HasDueDateTriggers.
			ArgumentValidator.ValidateForNotNull("triggersNode",triggersNode);
			Trigger trigger = null;
			XPathNodeIterator bpEscalationsIterator = triggersNode.Select("bpescalation");
			while (bpEscalationsIterator.MoveNext())
			{
				trigger = new Trigger();
				// Ids are again the 1-based iterator position, so triggers appended after earlier
				// ones can repeat ids 1, 2, and so on.
				trigger.Identity.Id = Convert.ToInt16(bpEscalationsIterator.CurrentPosition, CultureInfo.InvariantCulture);
				trigger.ExceptionMap = new ProcessIdentity();
				trigger.TargetDuration = new Duration();

				// <bpescalationmapid>34</bpescalationmapid>      
				var mapIdData = bpEscalationsIterator.Current.SelectSingleNode("bpescalationmapid");
				trigger.ExceptionMap.Id = mapIdData.Value;

				// <bpescalationmapname>Capture Extraction</bpescalationmapname> 
				var mapNameData = bpEscalationsIterator.Current.SelectSingleNode("bpescalationmapname");
				trigger.ExceptionMap.Name = mapNameData.Value;

				// <bpescalationtime>0</bpescalationtime>
				var timeData = bpEscalationsIterator.Current.SelectSingleNode("bpescalationtime");
				trigger.TargetDuration = Duration.ConvertFromSeconds(timeData.ValueAsInt);
				this.DueDateTriggers.Add(trigger);
			}
		}
        private void GetInputOutputIdsAsXml(XmlDocument existingXmlData, XmlElement activityDataNode, ProcessExportOptions exportOptions)
        {
            var generalizedExport = exportOptions.GeneralizedExport;
            var processDocument = exportOptions.ProcessDocument;
            var isGeneralizedExport = false;
            bool isExporNodeForProcessType;
			// Only these node types take part in a generalized export. Any other type always
			// writes its variable lists, even when GeneralizedExport is set.
			if (this.NodeType == NodeType.Default ||
			this.NodeType == NodeType.Manual ||
			this.NodeType == NodeType.System ||
			this.NodeType == NodeType.Automatic ||
			this.NodeType == NodeType.Comment ||
			this.NodeType == NodeType.Agent ||
			this.NodeType == NodeType.Product ||
			this.NodeType == NodeType.Decision ||
			this.NodeType == NodeType.Mobile)
              isExporNodeForProcessType = true;
            else
              isExporNodeForProcessType = false;


			// For example, a Manual node with GeneralizedExport true writes empty inputvariables
			// and outputvariables elements, while a Manual node without it writes the full lists.
			if (isExporNodeForProcessType && generalizedExport)
                isGeneralizedExport = true;


            var inputVariablesNode = existingXmlData.CreateElement("inputvariables");
            if (!isGeneralizedExport)
            {
                // For process documents, the collection is passed to the two document helpers
                // before its ids are read, so the loop writes whatever ids those calls leave.
                if (processDocument)
                {
                    this.GetInputOutputIdsAsXmlForDoc(this.InputVariables);
                    this.UpdateVariableIdsForDoc(this.InputVariables, exportOptions);
                }

                foreach (Variable variable in this.InputVariables)
                {
                    XmlElement inputVariableNode = existingXmlData.CreateElement("inputvariable");
                    XmlElement inputVariableIdNode = existingXmlData.CreateElement("varid");
                    inputVariableIdNode.InnerText = variable.Identity.Id;
                    // In process documents each entry gets a varname child, appended before varid;
                    // otherwise it holds only varid.
                    if (exportOptions.ProcessDocument)
                    {
                        var inputVariableNameNode = existingXmlData.CreateElement("varname");
                        inputVariableNameNode.InnerText = variable.Identity.Name;
                        inputVariableNode.AppendChild(inputVariableNameNode);
                    }

                    inputVariableNode.AppendChild(inputVariableIdNode);

                    inputVariablesNode.AppendChild(inputVariableNode);
                }
            }
            // The inputvariables element is appended even when empty, so readers always find it.
            activityDataNode.AppendChild(inputVariablesNode);

            var outputVariablesNode = existingXmlData.CreateElement("outputvariables");
            if (!isGeneralizedExport)
            {
                if (processDocument)
                {
                    // The output list gets the same document treatment as the input list, in the
                    // same order.
                    this.GetInputOutputIdsAsXmlForDoc(this.OutputVariables);
                    this.UpdateVariableIdsForDoc(this.OutputVariables, exportOptions);
                }

                foreach (Variable variable in this.OutputVariables)
                {
                    XmlElement outputVariableNode = existingXmlData.CreateElement("outputvariable");
                    XmlElement outputVariableIdNode = existingXmlData.CreateElement("varid");
                    outputVariableIdNode.InnerText = variable.Identity.Id;
                    if (exportOptions.ProcessDocument)
                    {
                        var outputVariableNameNode = existingXmlData.CreateElement("varname");
                        outputVariableNameNode.InnerText = variable.Identity.Name;
                        outputVariableNode.AppendChild(outputVariableNameNode);
                    }
                    outputVariableNode.AppendChild(outputVariableIdNode);

                    outputVariablesNode.AppendChild(outputVariableNode);
                }
            }
            // The outputvariables element always follows inputvariables in the activity data.
            activityDataNode.AppendChild(outputVariablesNode);
        }
        private void Initialize()
        {
            // Creates every object the setters write into without null checks, such as Rag,
            // Resources, UsableResources, DueDateTriggers and DigitalAssistantRuleData. It must
            // run before any Set method.
            this.ThreadPool = new ThreadPoolIdentity();
            this.rag = new RagStatus();
            this.InputVariables = new VariableCollection();
            this.OutputVariables = new VariableCollection();
            this.DueDateTriggers = new TriggerCollection();
            this.Resources = new ActivityResources();
			// UsableResources is created explicitly so that SetDynamicResources can add to it
			// straight away.
			this.Resources.UsableResources=new ActivityResourceCollection(); //Added for PSTAG-3027
            this.LagDuration = new Duration();
            this.PendingDelayDuration = new Duration();
			this.BusinessEvents = new BusinessEventCollection();
			this.PreconditionInputs = new ActivityPreconditionCollection();
            this.DigitalAssistantRuleData = new DigitalAssistantRuleData();
            // ResetLimit starts at -1 rather than zero, and a timed-out activity defaults to
            // Retry.
            this.ResetLimit = -1;
            this.ActivityTimedOutAction = ActivityTimedOutAction.Retry;            
        }
    }
}
