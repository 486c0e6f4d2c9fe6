/*
 * Rebuilds an activity node's settings, variables, resources, durations and limits from the child
 * elements of an activity data XPath node, and writes the usable-resource list back out as XML.
 * SetSettingsXml picks a settings type from NodeType, turns the embedded settings text into an
 * object with XmlConverter, and for four capture types fills in a classification level that older
 * data left unset. Each Set helper reads one or a few named child elements into properties of this
 * node. Some elements are optional and leave the current value in place when absent; others are
 * read without a presence check. GetUsableResources is the writing side: it appends a
 * usableresources element to an existing XmlData document, either one entry per static resource or
 * a single fixed group entry for a generalized export. SetLagDuration reads DueDateMilestone, so
 * the milestone must already be assigned when it runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Nodes
{
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Fills ActivitySettings from the text of the settingsxml child. If that child is missing
        /// or its value is empty, nothing changes. A node type that has no case below also leaves
        /// the current ActivitySettings untouched. The concrete settings class comes from NodeType,
        /// not from the XML, so the text must match the class the node type expects.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is required")]
        protected virtual void SetSettingsXml(XPathNavigator activityDataNode)
        {
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);
            // The element's Value is the whole settings document held as text, which XmlConverter
            // parses on its own.
            XPathNavigator settingsNode = activityDataNode.SelectSingleNode("settingsxml");

            if ((settingsNode != null) && (!string.IsNullOrEmpty(settingsNode.Value)))
            {
                switch (NodeType)
                {
                    case NodeType.ScanCaptureActivity:
                        {
                            ScanCaptureActivitySettings settings = (ScanCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(ScanCaptureActivitySettings));
                            // A group counts as selected when either a fixed group with a
                            // non-empty Id or a group variable id is present. For example, a
                            // ClassificationGroup with Id "" and ClassificationGroupVarId "G7"
                            // still counts as selected.
                            bool classificationGrpSelected = ((settings.ClassificationGroup != null) && (!string.IsNullOrEmpty(settings.ClassificationGroup.Id))) || (!string.IsNullOrEmpty(settings.ClassificationGroupVarId));
                            // The migration only applies when a group is selected, ProcessLevel
                            // holds a value, and ClassificationGroupLevel was never set. For
                            // example, ProcessLevel converting to true gives Process, and
                            // converting to false gives Activity. A level that is already set is
                            // never overwritten here.
                            if (classificationGrpSelected && settings.ProcessLevel != null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                            {
                                // we are porting old and new models
                                // ProcessLevel is new and ClassificationGroupLevel is Old
                                // if user already upgraded then he has already based classification for that activity at process level 
                                // else need to do based on old value of new filed
                                if (Convert.ToBoolean(settings.ProcessLevel, CultureInfo.InvariantCulture))
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Process;
                                }
                                else
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                }
                            }
                            else
                            {
                                // in this as seen above new/old model values are empty
                                // that is case on scan activity with no classification configuration was set
                                // but still we need to default to Activity Level classification
                                if (classificationGrpSelected)
                                {
                                    // This branch is reached when no group is selected, when
                                    // ProcessLevel is null, or when the level is already set. Only
                                    // a selected group with both fields unset is defaulted to
                                    // Activity. With no group selected, the level stays
                                    // NotApplicable.
                                    if (settings.ProcessLevel == null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                                    {
                                        settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                    }
                                }
                            }

                            // The assignment comes after the normalisation, so ActivitySettings
                            // always receives the migrated level rather than the raw deserialized
                            // one.
                            this.ActivitySettings = settings;
                        }
                        break;

                    case NodeType.ValidationCaptureActivity:
                        {
                            // Same level migration and defaulting as the scan capture case,
                            // applied to validation capture settings.
                            ValidationCaptureActivitySettings settings = (ValidationCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(ValidationCaptureActivitySettings));
                            bool classificationGrpSelected = ((settings.ClassificationGroup != null) && (!string.IsNullOrEmpty(settings.ClassificationGroup.Id))) || (!string.IsNullOrEmpty(settings.ClassificationGroupVarId));
                            if (classificationGrpSelected && settings.ProcessLevel != null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                            {
                                // we are porting old and new models
                                // ProcessLevel is new and ClassificationGroupLevel is Old
                                // if user already upgraded then he has already based classification for that activity at process level 
                                // else need to do based on old value of new filed
                                if (Convert.ToBoolean(settings.ProcessLevel, CultureInfo.InvariantCulture))
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Process;
                                }
                                else
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                }
                            }
                            else
                            {
                                // in this as seen above new/old model values are empty
                                // that is case on classification activity with no classification configuration was set
                                // but still we need to default to Activity Level classification
                                if (classificationGrpSelected)
                                {
                                    if (settings.ProcessLevel == null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                                    {
                                        settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                    }
                                }
                            }

                            this.ActivitySettings = settings;
                        }
                        break;

                    case NodeType.SeparationClassificationCaptureActivity:
                        {
                            // Same level migration and defaulting as the scan capture case,
                            // applied to separation and classification settings.
                            SeparationClassificationCaptureActivitySettings settings = (SeparationClassificationCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(SeparationClassificationCaptureActivitySettings));
                            bool classificationGrpSelected = ((settings.ClassificationGroup != null) && (!string.IsNullOrEmpty(settings.ClassificationGroup.Id))) || (!string.IsNullOrEmpty(settings.ClassificationGroupVarId));
                            if (classificationGrpSelected && settings.ProcessLevel != null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                            {
                                // we are porting old and new models
                                // ProcessLevel is new and ClassificationGroupLevel is Old
                                // if user already upgraded then he has already based classification for that activity at process level 
                                // else need to do based on old value of new filed
                                if (Convert.ToBoolean(settings.ProcessLevel, CultureInfo.InvariantCulture))
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Process;
                                }
                                else
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                }
                            }
                            else
                            {
                                // in this as seen above new/old model values are empty
                                // that is case on classification activity with no classification configuration was set
                                // but still we need to default to Activity Level classification
                                if (classificationGrpSelected)
                                {
                                    if (settings.ProcessLevel == null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                                    {
                                        settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                    }
                                }
                            }

                            this.ActivitySettings = settings;
                        }
                        break;

                    case NodeType.VerificationCaptureActivity:
                        // From here on, except for document review, the deserialized settings are
                        // stored as they are, with no classification post-processing.
                        this.ActivitySettings = (VerificationCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(VerificationCaptureActivitySettings));
                        break;
                    case NodeType.ImageProcessing:
                        this.ActivitySettings = (ImageProcessingActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(ImageProcessingActivitySettings));
                        break;
                    case NodeType.PDFGenerationActivity:
                        this.ActivitySettings = (PdfActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(PdfActivitySettings));
                        break;
                    case NodeType.GarrotixSignDocuments:
                        this.ActivitySettings = (SignDocumentsActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(SignDocumentsActivitySettings));
                        break;
                    case NodeType.DocumentReviewCaptureActivity:
                        {
                            // Document review settings get the same classification-level migration
                            // as the three capture cases above.
                            DocumentReviewCaptureActivitySettings settings = (DocumentReviewCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(DocumentReviewCaptureActivitySettings));
                            bool classificationGrpSelected = ((settings.ClassificationGroup != null) && (!string.IsNullOrEmpty(settings.ClassificationGroup.Id))) || (!string.IsNullOrEmpty(settings.ClassificationGroupVarId));
                            if (classificationGrpSelected && settings.ProcessLevel != null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                            {
                                // we are porting old and new models
                                // ProcessLevel is new and ClassificationGroupLevel is Old
                                // if user already upgraded then he has already based classification for that activity at process level 
                                // else need to do based on old value of new filed
                                if (Convert.ToBoolean(settings.ProcessLevel, CultureInfo.InvariantCulture))
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Process;
                                }
                                else
                                {
                                    settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                }
                            }
                            else
                            {
                                // in this as seen above new/old model values are empty
                                // that is case on document review activity with no classification configuration was set
                                // but still we need to default to Activity Level classification
                                if (classificationGrpSelected)
                                {
                                    if (settings.ProcessLevel == null && settings.ClassificationGroupLevel == ClassificationGroupLevel.NotApplicable)
                                    {
                                        settings.ClassificationGroupLevel = ClassificationGroupLevel.Activity;
                                    }
                                }
                            }

                            this.ActivitySettings = settings;
                        }
                        break;
                    case NodeType.Composite:
                        this.ActivitySettings = (CompositeCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(CompositeCaptureActivitySettings));
                        break;
                    case NodeType.CCMCompose:
                        this.ActivitySettings = (CCMComposeActivityConfiguration)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(CCMComposeActivityConfiguration));
                        break;
                    case NodeType.CCMDistribute:
                        this.ActivitySettings = (CCMDistributeActivityConfiguration)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(CCMDistributeActivityConfiguration));
                        break;
                    case NodeType.DocumentConversion:
                        this.ActivitySettings = (DocumentConversionCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(DocumentConversionCaptureActivitySettings));
                        break;
                    case NodeType.BarcodePatchcodeDetection:
                        this.ActivitySettings = (BarcodePatchcodeDetectionActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(BarcodePatchcodeDetectionActivitySettings));
                        break;
                    case NodeType.OCRActivity:
                        this.ActivitySettings = (OCRActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(OCRActivitySettings));
                        break;
                    case NodeType.ImageQualityAnalysis:
                        this.ActivitySettings = (ImageQualityAnalysisActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(ImageQualityAnalysisActivitySettings));
                        break;
                    case NodeType.CreateSubJobActivity:
                        this.ActivitySettings = (CSJActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(CSJActivitySettings));
                        break;
                    case NodeType.CreateNewJobActivity:
                        this.ActivitySettings = (CNJActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(CNJActivitySettings));
                        break;
                    case NodeType.ExtractionCaptureActivity:
                        this.ActivitySettings = (ExtractionCaptureActivitySettings)XmlConverter.ConvertFromXml(settingsNode.Value, typeof(ExtractionCaptureActivitySettings));
                        break;
                    // Node types without settings handling keep whatever ActivitySettings already
                    // holds.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Literal text is used only when no variable id is set. Once SuspendReasonVarId is set,
        /// the result is the matching variable's Identity.Name, not any value of that variable. An
        /// empty string comes back when neither field is set, when variables is null, or when no
        /// variable has that id. For example, text "Waiting" with no var id gives "Waiting"; text
        /// "Waiting" with var id "V1" ignores the text and looks up V1.
        /// </summary>
        private string GetSuspendReason(VariableCollection variables)
        {
            string reason = string.Empty;
            if (SuspendReasonText != null && SuspendReasonVarId == null)
            {
                reason = SuspendReasonText;
            }
            else if (SuspendReasonVarId != null && variables != null)
            {
                // The string == comparison is ordinal and case-sensitive. If several variables
                // share the id, only the first in collection order is used.
                Variable suspendReasonVariable = variables.FirstOrDefault(variable => variable.Identity.Id == SuspendReasonVarId);
                if (suspendReasonVariable != null)
                    reason = suspendReasonVariable.Identity.Name;
            }

            return reason;
        }

        /// <summary>
        /// Adds one Variable per inputvariable element, carrying only an identity Id taken from its
        /// varid child; no name or value is filled in. Entries are appended to InputVariables
        /// without clearing it first, so running this twice on the same node lists every variable
        /// twice. The code expects the inputvariables element and each varid child to be present,
        /// since both are dereferenced directly.
        /// </summary>
        private void SetInputVariables(XPathNavigator activityDataNode)
        {
            ArgumentValidator.ValidateForNotNull("activity data", activityDataNode);
            XPathNavigator inputVariablesNode = activityDataNode.SelectSingleNode("inputvariables");

            Variable variable = null;

            XPathNodeIterator inputIterator = inputVariablesNode.Select("inputvariable");
            while (inputIterator.MoveNext())
            {
                // A fresh Variable for each element keeps list entries from sharing one instance.
                variable = new Variable();
                XPathNavigator varIdNode = inputIterator.Current.SelectSingleNode("varid");
                variable.Identity = new VariableIdentity() { Id = varIdNode.Value };
                this.InputVariables.Add(variable);
            }
        }

        /// <summary>
        /// Mirrors SetInputVariables for outputvariables/outputvariable. It has the same
        /// append-only behaviour and expects the same element layout.
        /// </summary>
        private void SetOutputVariables(XPathNavigator activityDataNode)
        {
            ArgumentValidator.ValidateForNotNull("outputVariablesNode", activityDataNode);
            XPathNavigator outputVariablesNode = activityDataNode.SelectSingleNode("outputvariables");
            Variable variable = null;

            XPathNodeIterator outputIterator = outputVariablesNode.Select("outputvariable");
            while (outputIterator.MoveNext())
            {
                variable = new Variable();
                XPathNavigator varIdNode = outputIterator.Current.SelectSingleNode("varid");
                variable.Identity = new VariableIdentity() { Id = varIdNode.Value };
                this.OutputVariables.Add(variable);
            }
        }

        /// <summary>
        /// Builds an ActivityResource with a new ResourceIdentity for every resource element and
        /// appends it to Resources.UsableResources. resourcetype, resourcename and resourceid are
        /// read without presence checks. emailaddress, seqassignorder and excluded are optional,
        /// and when absent the new ActivityResource keeps its constructor defaults.
        /// </summary>
        private void SetUsableResources(XPathNavigator activityDataNode)
        {
            ArgumentValidator.ValidateForNotNull("activityDataNode", activityDataNode);
            XPathNavigator usableResourcesNode = activityDataNode.SelectSingleNode("usableresources");
            ActivityResource activityResource = null;

            XPathNodeIterator resourceIterator = usableResourcesNode.Select("resource");
            while (resourceIterator.MoveNext())
            {
                activityResource = new ActivityResource();
                activityResource.StaticResource = new ResourceIdentity();

                XPathNavigator resourceTypeNode = resourceIterator.Current.SelectSingleNode("resourcetype");
                // The integer is cast straight to the enum. A number with no named member still
                // produces an enum value rather than failing.
                activityResource.StaticResource.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;

                XPathNavigator resourceNameNode = resourceIterator.Current.SelectSingleNode("resourcename");
                activityResource.StaticResource.Name = resourceNameNode.Value;

                XPathNavigator resourceNode = resourceIterator.Current.SelectSingleNode("resourceid");
                activityResource.StaticResource.Id = resourceNode.Value;

                XPathNavigator emailAddressNode = resourceIterator.Current.SelectSingleNode("emailaddress");
                if (emailAddressNode != null)
                {
                    activityResource.StaticResource.EmailAddress = emailAddressNode.Value;
                }

                XPathNavigator assignOrderNode = resourceIterator.Current.SelectSingleNode("seqassignorder");
                if (assignOrderNode != null)
                {
                    // The text is parsed with the invariant culture, so "3" gives 3. Text outside
                    // the short range throws OverflowException, and non-numeric text throws
                    // FormatException.
                    activityResource.SequentialOrder = Convert.ToInt16(assignOrderNode.Value, CultureInfo.InvariantCulture);
                }

                XPathNavigator excludedNode = resourceIterator.Current.SelectSingleNode("excluded");
                if (excludedNode != null)
                {
                    // ValueAsBoolean uses XML Schema booleans, so the "1" or "0" written by
                    // GetUsableResources reads back as true or false. "true" and "false" are
                    // accepted as well.
                    activityResource.Excluded = excludedNode.ValueAsBoolean;
                }

                Resources.UsableResources.Add(activityResource);
            }
        }

        /// <summary>
        /// Always appends a usableresources element to activityDataNode, even when no entries
        /// follow. A normal export writes one resource per usable resource that has a
        /// StaticResource; entries whose StaticResource is null are skipped. A generalized export
        /// replaces the whole list with one fixed group entry, and only when at least one usable
        /// resource exists.
        /// </summary>
        private void GetUsableResources(XmlData existingXmlData, XmlElement activityDataNode, ProcessExportOptions exportOptions)
        {
            XmlElement usableResourcesNode = existingXmlData.Document.CreateElement("usableresources");
            activityDataNode.AppendChild(usableResourcesNode);

            if (!exportOptions.GeneralizedExport)
            {
                foreach (ActivityResource usableResource in this.Resources.UsableResources)
                {
                    if (usableResource.StaticResource != null)
                    {
                        XmlElement resourceNode = existingXmlData.Document.CreateElement("resource");
                        usableResourcesNode.AppendChild(resourceNode);

                        XmlElement typeNode = existingXmlData.Document.CreateElement("resourcetype");
                        // Converting the enum through Convert.ToInt16 writes its underlying
                        // number, not its name. SetUsableResources casts that number back to
                        // ResourceType on reload.
                        short resourceType = Convert.ToInt16(usableResource.StaticResource.ResourceType, CultureInfo.InvariantCulture);
                        typeNode.InnerText = resourceType.ToString(CultureInfo.InvariantCulture);
                        resourceNode.AppendChild(typeNode);

                        XmlElement nameNode = existingXmlData.Document.CreateElement("resourcename");
                        nameNode.InnerText = usableResource.StaticResource.Name;
                        resourceNode.AppendChild(nameNode);

                        XmlElement idNode = existingXmlData.Document.CreateElement("resourceid");
                        idNode.InnerText = usableResource.StaticResource.Id;
                        resourceNode.AppendChild(idNode);

                        // serverid, unavailability and accesstype are written for every entry but
                        // are not read by SetUsableResources. They therefore do not survive a
                        // round trip through this class.
                        XmlElement serverIdNode = existingXmlData.Document.CreateElement("serverid");
                        serverIdNode.InnerText = Process.ServerId;
                        resourceNode.AppendChild(serverIdNode);

                        XmlElement unavailabilityNode = existingXmlData.Document.CreateElement("unavailability");
                        unavailabilityNode.InnerText = "Default";
                        resourceNode.AppendChild(unavailabilityNode);

                        XmlElement accessTypeNode = existingXmlData.Document.CreateElement("accesstype");
                        accessTypeNode.InnerText = "0";
                        resourceNode.AppendChild(accessTypeNode);

                        XmlElement assignOrderNode = existingXmlData.Document.CreateElement("seqassignorder");
                        // Written in the invariant culture so that the Convert.ToInt16 call in
                        // SetUsableResources parses it back the same way.
                        assignOrderNode.InnerText = Convert.ToString(usableResource.SequentialOrder, CultureInfo.InvariantCulture);
                        resourceNode.AppendChild(assignOrderNode);

                        XmlElement excludedNode = existingXmlData.Document.CreateElement("excluded");
                        // Convert.ToInt16 on a bool gives 1 for true and 0 for false, so Excluded
                        // is written as "1" or "0" rather than "True" or "False".
                        excludedNode.InnerText = Convert.ToInt16(usableResource.Excluded, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                        resourceNode.AppendChild(excludedNode);
                    }
                }
            }
            else
            {
                // With a generalized export, the presence of any usable resource, even one with a
                // null StaticResource, produces the single fixed entry. An empty list leaves
                // usableresources empty.
                if (this.Resources.UsableResources.Count > 0)
                {
                    XmlElement resourceNode = existingXmlData.Document.CreateElement("resource");
                    usableResourcesNode.AppendChild(resourceNode);

                    XmlElement typeNode = existingXmlData.Document.CreateElement("resourcetype");
                    // The fixed entry is always of the GroupOfWorkers type, whatever types the
                    // real resources have.
                    short resourceType = Convert.ToInt16(ResourceType.GroupOfWorkers, CultureInfo.InvariantCulture);
                    typeNode.InnerText = resourceType.ToString(CultureInfo.InvariantCulture);
                    resourceNode.AppendChild(typeNode);

                    XmlElement nameNode = existingXmlData.Document.CreateElement("resourcename");
                    nameNode.InnerText = "Everyone";
                    resourceNode.AppendChild(nameNode);

                    XmlElement idNode = existingXmlData.Document.CreateElement("resourceid");
                    // The resource id is a fixed literal that goes out together with the fixed
                    // name above, in place of any real resource identity.
                    idNode.InnerText = "7DF43CCDF24611D2804B00104B71BD15";
                    resourceNode.AppendChild(idNode);

                    XmlElement serverIdNode = existingXmlData.Document.CreateElement("serverid");
                    serverIdNode.InnerText = Process.ServerId;
                    resourceNode.AppendChild(serverIdNode);

                    XmlElement unavailabilityNode = existingXmlData.Document.CreateElement("unavailability");
                    unavailabilityNode.InnerText = "Default";
                    resourceNode.AppendChild(unavailabilityNode);

                    XmlElement accessTypeNode = existingXmlData.Document.CreateElement("accesstype");
                    accessTypeNode.InnerText = "0";
                    resourceNode.AppendChild(accessTypeNode);

                    XmlElement assignOrderNode = existingXmlData.Document.CreateElement("seqassignorder");
                    // The single fixed entry always carries sequence order 1 and, below, an
                    // excluded flag of 0.
                    assignOrderNode.InnerText = Convert.ToString(1, CultureInfo.InvariantCulture);
                    resourceNode.AppendChild(assignOrderNode);

                    XmlElement excludedNode = existingXmlData.Document.CreateElement("excluded");
                    excludedNode.InnerText = Convert.ToInt16(false, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    resourceNode.AppendChild(excludedNode);
                }
            }
        }

        /// <summary>
        /// targettime is read as an integer without a presence check, and a new Duration replaces
        /// any previous TargetDuration. A dynamic duration variable is attached only when
        /// dyntargetdurationvar exists and has non-empty text.
        /// </summary>
        private void SetTargetDuration(XPathNavigator activityDataNode)
        {
            XPathNavigator targetDurationNode = activityDataNode.SelectSingleNode("targettime");
            // The dynamic variable below is set on this new Duration, so it has to be created
            // first.
            this.TargetDuration = new Duration(targetDurationNode.ValueAsInt);

            XPathNavigator targetDynDurVariableNode = activityDataNode.SelectSingleNode("dyntargetdurationvar");
            if ((targetDynDurVariableNode != null) && (!string.IsNullOrEmpty(targetDynDurVariableNode.Value)))
            {
                this.TargetDuration.DynamicVariable = new VariableIdentity() { Id = targetDynDurVariableNode.Value };
            }
        }

        private void SetLagDuration(XPathNavigator activityDataNode)
        {
            // delaytime is required, and a fresh Duration replaces LagDuration before the optional
            // parts are applied to it.
            XPathNavigator lagDurationNode = activityDataNode.SelectSingleNode("delaytime");
            this.LagDuration = new Duration(lagDurationNode.ValueAsInt);

            XPathNavigator isNegativeNode = activityDataNode.SelectSingleNode("negativelagtime");
            // When negativelagtime is present, both UseNegative and Negative take its value. When
            // it is absent, both keep whatever the new Duration starts with.
            if (isNegativeNode != null)
            {
                this.LagDuration.UseNegative = isNegativeNode.ValueAsBoolean;
                this.LagDuration.Negative = isNegativeNode.ValueAsBoolean;
            }

            // NegativeDuration is copied after the optional flag is applied, so it always matches
            // LagDuration.UseNegative at this point.
            this.NegativeDuration = this.LagDuration.UseNegative;

            XPathNavigator delayVariableNode = activityDataNode.SelectSingleNode("dynduedatevar");
            // An empty dynduedatevar is treated the same as a missing one, and no variable
            // identity is attached.
            if ((delayVariableNode != null) && (!string.IsNullOrEmpty(delayVariableNode.Value)))
            {
                this.LagDuration.DynamicVariable = new VariableIdentity() { Id = delayVariableNode.Value };
            }

            // The milestone comes from this node's DueDateMilestone, not from the XML. It is
            // attached only when that milestone exists and its identity has a non-empty name.
            if ((this.DueDateMilestone != null) && (!string.IsNullOrEmpty(this.DueDateMilestone.Identity.Name)))
            {
                this.LagDuration.Milestone = this.DueDateMilestone;
            }
        }

        /// <summary>
        /// An absent pendingdelayduration keeps the current PendingDelayDuration. When the element
        /// is present, it is read as whole integer text.
        /// </summary>
        private void SetPendingDelayDuration(XPathNavigator activityDataNode)
        {
            XPathNavigator pendingDelayDurationNode = activityDataNode.SelectSingleNode("pendingdelayduration");
            if (pendingDelayDurationNode != null)
            {
                this.PendingDelayDuration = new Duration(pendingDelayDurationNode.ValueAsInt);
            }
        }

        private void SetExpectedCost(XPathNavigator activityDataNode)
        {
            // expectedcost is required and parsed as an XML double, so "12.5" gives 12.5
            // regardless of the machine's culture.
            XPathNavigator expectedCostNode = activityDataNode.SelectSingleNode("expectedcost");
            this.ExpectedCost = expectedCostNode.ValueAsDouble;
        }

        private void SetResetLimit(XPathNavigator activityDataNode)
        {
            XPathNavigator resetLimitNode = activityDataNode.SelectSingleNode("resetlimit");
            if (resetLimitNode != null)
            {
                // The int is narrowed to short. In an unchecked context a value such as 70000
                // wraps to 4464 instead of failing.
                this.ResetLimit = (short)resetLimitNode.ValueAsInt;
            }
        }

        private void SetActivityTimedOutAction(XPathNavigator activityDataNode)
        {
            XPathNavigator activityTimedOutActionNode = activityDataNode.SelectSingleNode("activitytimedoutaction");
            if (activityTimedOutActionNode != null)
            {
                // The integer is narrowed to short and then cast to the enum, and an absent
                // element keeps the current action.
                this.ActivityTimedOutAction = (ActivityTimedOutAction)((short)activityTimedOutActionNode.ValueAsInt);
            }
        }

        private void SetSuspendReasonText(XPathNavigator activityDataNode)
        {
            // An element that is present but empty sets SuspendReasonText to an empty string
            // rather than null. GetSuspendReason then returns that empty text when no variable id
            // is set.
            XPathNavigator suspendReasonNode = activityDataNode.SelectSingleNode("suspendreasontext");
            if (suspendReasonNode != null)
            {
                this.SuspendReasonText = suspendReasonNode.Value;
            }
        }
    }
}
