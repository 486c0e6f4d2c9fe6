/*
 * Models a manual document-review capture step in a process and keeps all of its own configuration
 * in a DocumentReviewCaptureActivitySettings object held in ActivitySettings; the
 * ClassificationGroup property reads and writes that object directly. Loading and saving run the
 * base node logic first and then the activity repository, which fills in or stores the
 * activity-specific settings. XML conversion adds nothing beyond the base node. Validate appends
 * localized error strings to the caller's list instead of throwing. CompareWith starts from the
 * base comparison result and, when the other node is the same type, adds one row per differing
 * setting through CompareConfigurationProperties.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    #region DocumentReviewCaptureActivity Class

    /// <summary>
    /// Data-contract serialization covers the members marked DataMember here and in the base node;
    /// ClassificationGroup is serialized through this class even though its value lives in the
    /// settings object.
    /// </summary>
    [DataContract]
    public class DocumentReviewCaptureActivity : ActivityNode, IXmlConvertible
    {
        #region Public API

        /// <summary>
        /// Every cast of ActivitySettings in this class expects a
        /// DocumentReviewCaptureActivitySettings, so both constructors create one; replacing it
        /// with another settings type makes those casts throw.
        /// </summary>
        public DocumentReviewCaptureActivity()
            : base()
        {
            NodeType = NodeType.DocumentReviewCaptureActivity;
            ActivitySettings = new DocumentReviewCaptureActivitySettings();
            NodeColorGroup = NodeColorGroup.ManualCapture;
        }

        /// <summary>
        /// Same setup as the parameterless constructor, plus the process passed to the base and an
        /// optional skin identity; the attribute only silences the analyzer warning about the
        /// default parameter value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "Only the skin id can default to null")]
        public DocumentReviewCaptureActivity(ProcessSummary process, SkinIdentity skinIdentity = null)
            : base(process)
        {
            NodeType = NodeType.DocumentReviewCaptureActivity;
            ActivitySettings = new DocumentReviewCaptureActivitySettings();
            SkinIdentity = skinIdentity;
            NodeColorGroup = NodeColorGroup.ManualCapture;
        }

        /// <summary>
        /// Forwards to the settings object with a hard cast, so a null ActivitySettings gives a
        /// NullReferenceException and a different settings type gives an InvalidCastException.
        /// </summary>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup
        {
            //Need to keep this here for serailzation and since this is available on all design tools
            get => ((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroup;
            set => ((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroup = value;
        }

        public override void LoadFromRepository()
        {
            // Base data loads first; GetCaptureActivity then fills the capture-specific settings
            // into this same instance.
            base.LoadFromRepository();
            
            // Get the Activity-specific settings
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            activityRepository.GetCaptureActivity(this);
        }

        public override void SaveToRepository()
        {
            base.SaveToRepository();
            
            // Save the Activity-specific settings to the database
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            // Identity is overwritten with whatever AddCaptureActivity returns, so after saving,
            // the node carries the identity assigned by the repository.
            Identity = activityRepository.AddCaptureActivity(this);
        }

        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base conversion runs before the argument check here; no activity-specific data
            // is read, and the method always returns null.
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            return null;
        }

        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Only the base node writes into the XML; the same instance that was passed in is
            // returned.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            base.ConvertToXml(existingXmlData, options);
            
            return existingXmlData;
        }

        /// <summary>
        /// Problems are reported by adding formatted messages to errorsList; the base validation
        /// runs first, so its messages come before the ones added here.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            DocumentReviewCaptureActivitySettings settings;
            settings = (DocumentReviewCaptureActivitySettings)ActivitySettings;

            // The message is formatted with the activity name and added when the document-variable
            // check on the case and process variables fails.
            if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.x8102008), Identity.Name);
                errorsList.Add(error);
            }

            //Check Classification group
            if (settings.ClassificationGroupLevel == ClassificationGroupLevel.Activity)
            {
                // The missing-group error is raised only at Activity level, and only when there is
                // neither a group id nor a variable id; for example, level Activity with a null
                // group and an empty ClassificationGroupVarId adds x8102002, while the same setup
                // with a variable id set adds nothing.
                if (settings.ClassificationGroup == null || string.IsNullOrEmpty(settings.ClassificationGroup.Id))
                {
                    if (string.IsNullOrEmpty(settings.ClassificationGroupVarId))
                    {
                        string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.x8102002), Identity.Name);
                        errorsList.Add(error);
                    }
                }
            }
        }

        /// <summary>
        /// Both the compare info and its target node must be non-null; otherwise the validator
        /// rejects them before any comparison.
        /// </summary>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            ArtefactCompareResult properties = base.CompareWith(nodeCompareInfo);

            // A target node of another type gets only the base comparison rows; the settings rows
            // below are added only when the types match.
            if (nodeCompareInfo.NodeToCompareWith is DocumentReviewCaptureActivity nodeToCompareAs)
            {
                CompareConfigurationProperties(ref properties, nodeToCompareAs, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith, nodeCompareInfo.PageRenditions);
            }

            return properties;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Adds one comparison row for each setting that differs. Both sides must hold
        /// DocumentReviewCaptureActivitySettings; a variable lookup that finds nothing shows as null.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, DocumentReviewCaptureActivity activityToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith, PageRenditionCollection pageRenditions)
        {
            DocumentReviewCaptureActivitySettings configuration = ActivitySettings as DocumentReviewCaptureActivitySettings;
            DocumentReviewCaptureActivitySettings configurationToCompareWith = activityToCompareWith.ActivitySettings as DocumentReviewCaptureActivitySettings;

            Variable sourceVariable = new Variable();
            Variable destinationVariable = new Variable();

            // Each side resolves its document or folder variable from its own variable collection
            // and input variables; the ids are compared, but the names are shown, and a side with
            // no match shows null.
            sourceVariable = allVariables.FindDocumentOrFolderVariable(InputVariables);
            destinationVariable = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);
            if (sourceVariable?.Identity.Id != destinationVariable?.Identity.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strDocumentVariable), sourceVariable?.Identity.Name, destinationVariable?.Identity.Name, ArtefactCompareResultStatus.Changed);
            }

            // The first availability flag is true for Activity or Process level, and a row is
            // added only when the flags differ; for example, Activity against Process gives true
            // and true, so no row, while Activity against None gives true and false, so a row.
            if (configuration.ClassificationGroupLevel != configurationToCompareWith.ClassificationGroupLevel)
            {
                bool sourceClassificationGroupLevelForProcess = configuration.ClassificationGroupLevel == ClassificationGroupLevel.Activity || configuration.ClassificationGroupLevel == ClassificationGroupLevel.Process;
                bool desitnationClassificationGroupLevelForProcess = configurationToCompareWith.ClassificationGroupLevel == ClassificationGroupLevel.Activity || configurationToCompareWith.ClassificationGroupLevel == ClassificationGroupLevel.Process;

                if (sourceClassificationGroupLevelForProcess != desitnationClassificationGroupLevelForProcess)
                {
                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strBpsValidationClassificationGroupAvailabilityMessageForProcess), sourceClassificationGroupLevelForProcess, desitnationClassificationGroupLevelForProcess, ArtefactCompareResultStatus.Changed);
                }
            }

            if (configuration.ClassificationGroupLevel != configurationToCompareWith.ClassificationGroupLevel)
            {
                // The second flag is true for any level except None and Activity; for example,
                // Activity against Process gives false and true, so a row is added, while None
                // against Activity gives false and false, so no row.
                bool sourceClassificationGroupLevelForActivity = configuration.ClassificationGroupLevel == ClassificationGroupLevel.None || configuration.ClassificationGroupLevel == ClassificationGroupLevel.Activity ? false : true;
                bool desitnationClassificationGroupLevelForActivity = configurationToCompareWith.ClassificationGroupLevel == ClassificationGroupLevel.None || configurationToCompareWith.ClassificationGroupLevel == ClassificationGroupLevel.Activity ? false : true;

                if (sourceClassificationGroupLevelForActivity != desitnationClassificationGroupLevelForActivity)
                {
                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strBpsValidationClassificationGroupAvailabilityMessageForActivity), sourceClassificationGroupLevelForActivity, desitnationClassificationGroupLevelForActivity, ArtefactCompareResultStatus.Changed);
                }
            }

            // Groups are matched by id, and a null group on either side counts as a null id; the
            // row shows the group names.
            if (configuration.ClassificationGroup?.Id != configurationToCompareWith.ClassificationGroup?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strClassificationGroup), configuration.ClassificationGroup?.Name, configurationToCompareWith.ClassificationGroup?.Name, ArtefactCompareResultStatus.Changed);
            }
            
            // A changed DefaultDisplayPageRendition always adds this row, even when neither side
            // is -1; for example, 3 against 5 records false and false, and 2 against -1 records
            // false and true.
            if (configuration.DefaultDisplayPageRendition != configurationToCompareWith.DefaultDisplayPageRendition)
            {
                //we are comparing -1 for "Use highest available modification rendition" otherwise we compare the affected rendition descriptions
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strDefaultDisplayUseHighestAvailablePageRendition), configuration.DefaultDisplayPageRendition == -1, configurationToCompareWith.DefaultDisplayPageRendition == -1, ArtefactCompareResultStatus.Changed);
            }

            if (configuration.DefaultDisplayPageRendition != configurationToCompareWith.DefaultDisplayPageRendition)
            {
                (string sourceDefaultDisplayPageRendition, string destinationDefaultDisplayPageRendition) = pageRenditions.GetRenditionAsString(configuration.DefaultDisplayPageRendition, configurationToCompareWith.DefaultDisplayPageRendition);
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strDefaultDisplayPageRendition), sourceDefaultDisplayPageRendition, destinationDefaultDisplayPageRendition, ArtefactCompareResultStatus.Changed);
            }
            
            // Each remaining boolean setting adds one row holding both raw values when they
            // differ.
            if (configuration.InheritDocumentModifySettings != configurationToCompareWith.InheritDocumentModifySettings)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strInheritModifySettingsFromDocumentNode), configuration.InheritDocumentModifySettings, configurationToCompareWith.InheritDocumentModifySettings, ArtefactCompareResultStatus.Changed);
            }

            if (configuration.AllowSplitMergeDeleteImportedDocument != configurationToCompareWith.AllowSplitMergeDeleteImportedDocument)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strSplitMergeDeletePropertyEdit), configuration.AllowSplitMergeDeleteImportedDocument, configurationToCompareWith.AllowSplitMergeDeleteImportedDocument, ArtefactCompareResultStatus.Changed);
            }

            if (configuration.AllowRotateReorderImportedImages != configurationToCompareWith.AllowRotateReorderImportedImages)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.strRotateReorderPropertyEdit), configuration.AllowRotateReorderImportedImages, configurationToCompareWith.AllowRotateReorderImportedImages, ArtefactCompareResultStatus.Changed);
            }
        }
        #endregion
    }
    #endregion
}
