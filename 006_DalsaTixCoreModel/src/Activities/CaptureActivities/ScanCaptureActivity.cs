/*
 * Defines a workflow node that scans documents, with its capture settings held in a
 * ScanCaptureActivitySettings object. Every public configuration property reads and writes that
 * settings object through a cast, so the node and its settings always show the same values.
 * Persistence and XML conversion call the base node first and then add the scan-specific step.
 * Validate adds localized error strings to a caller-supplied list rather than throwing.
 * CompareWith builds a change list against another scan node: it resolves the document or folder
 * variables of both nodes, sorts them into target and new slots, and then records one entry per
 * setting that differs.
 */
using System;
using System.Collections;
using System.Xml;

using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using Agility.Common;
using DalsaTix.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    ///<summary>
    /// A scan capture activity allows a user to scan documents, split them by barcodes or PatchCodes, create process cases and
    /// associated documents, and attach images to the documents. For a user to view the scanned documents
    /// in a display window, the process designer has to add a view activity or manual activity (with a display
    /// component if the scanned image are to viewed or indexed).
    /// </summary>
    [DataContract]
    public class ScanCaptureActivity : ActivityNode, IXmlConvertible
    {
        /// <summary>
        /// Parameterless constructor, which deserialization or other construction paths can use; it
        /// leaves the process and skin unset but still creates a fresh settings object so the
        /// property casts below can succeed.
        /// </summary>
        public ScanCaptureActivity()
        {
            // The node type and colour group are fixed here, so every scan capture node reports
            // the same type and is grouped with manual capture nodes.
            NodeType = Enumerations.NodeType.ScanCaptureActivity;
            ActivitySettings = new ScanCaptureActivitySettings();
            NodeColorGroup = NodeColorGroup.ManualCapture;
        }
        /// <summary>
        /// The skin identity is optional and defaults to null; the process is passed to the base
        /// constructor before the scan settings are created.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "Only the skin id can default to null")]
        public ScanCaptureActivity(ProcessSummary process, SkinIdentity skinIdentity = null) : base(process)
        {
            NodeType = Enumerations.NodeType.ScanCaptureActivity;
            ActivitySettings = new ScanCaptureActivitySettings();
            SkinIdentity = skinIdentity;
            NodeColorGroup = NodeColorGroup.ManualCapture;
        }

        #region Public Properties
        /// <summary>
        /// The <see cref="ClassificationGroupIdentity"/> of <see cref="ClassificationGroup"/> used for ML batch classsification.
        /// </summary>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup
        {
            // The cast throws InvalidCastException if ActivitySettings has been replaced by an
            // object of another type; the constructors are what make it hold by assigning a
            // ScanCaptureActivitySettings.
            get { return ((ScanCaptureActivitySettings)ActivitySettings).ClassificationGroup; }
            set { ((ScanCaptureActivitySettings)ActivitySettings).ClassificationGroup = value; }
        }
        /// <summary>
        /// Variable id that Validate accepts in place of a ClassificationGroup when the group is
        /// chosen at activity level.
        /// </summary>
        [DataMember]
        public string ClassificationGroupVarId
        {
            get { return ((ScanCaptureActivitySettings)ActivitySettings).ClassificationGroupVarId; }
            set { ((ScanCaptureActivitySettings)ActivitySettings).ClassificationGroupVarId = value; }
        }
        /// <summary>
        /// The <see cref="ScanVrsProfileIdentityCollection"/> for the scanner settings.
        /// </summary>
        [DataMember]
        public ScanVrsProfileIdentityCollection ScanVrsProfiles
        {
            get { return ((ScanCaptureActivitySettings)ActivitySettings).ScanVrsProfiles; }
            set { ((ScanCaptureActivitySettings)ActivitySettings).ScanVrsProfiles = value; }
        }
        /// <summary>
        /// The <see cref="SeparationProfileIdentity"/> representing a <see cref="SeparationProfile"/>.
        /// </summary>
        [DataMember]
        public SeparationProfileIdentity SeparationProfile
        {
            get { return ((ScanCaptureActivitySettings)ActivitySettings).SeparationProfile; }
            set { ((ScanCaptureActivitySettings)ActivitySettings).SeparationProfile = value; }
        }
        /// <summary>
        /// The <see cref="BarcodePatchcodeProfileIdentity"/> representing a <see cref="BarcodePatchcodeProfile"/>.
        /// </summary>
        [DataMember]
        public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile
        {
            get { return ((ScanCaptureActivitySettings)ActivitySettings).BarcodePatchcodeProfile; }
            set { ((ScanCaptureActivitySettings)ActivitySettings).BarcodePatchcodeProfile = value; }
        }
        /// <summary>
        /// After Scanning events <see cref="EventIdentity"/> representing  <see cref=" AfterScanEvent"/>.
        /// </summary>
        [DataMember]
        public EventIdentity AfterScanEvent
        {
            get { return ((ScanCaptureActivitySettings)ActivitySettings).AfterScanEvent; }
            set { ((ScanCaptureActivitySettings)ActivitySettings).AfterScanEvent = value; }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Retrieves the ScanCaptureActivity specific data from the database and populates it.
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base node data is loaded first, and the repository then fills in the
            // scan-specific fields on this same instance.
            base.LoadFromRepository();

            // GetCaptureActivity receives this object and fills it in place; its return value, if
            // any, is not used.
            RepositoryFactory.CreateActivityRepository().GetCaptureActivity(this);
        }

        /// <summary>
        /// Stores the ScanCaptureActivity specific data in the database.
        /// </summary>
        public override void SaveToRepository()
        {
            // The base node is saved before the capture data so that the shared node record is
            // written first.
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            // Identity is replaced by whatever AddCaptureActivity returns, so after saving this
            // node carries the identity handed back by the repository.
            Identity = activityRepository.AddCaptureActivity(this);
        }

        /// <summary>
        /// Validates the node and adds any validation error messages to the given list.
        /// </summary>
        /// <param name="errorsList">Used for adding validation error messages.</param>
        /// <param name="secureServerVariables">Secure variables on the server.</param>
        /// <param name="caseVariables">Variables at the case level of hierarchy.</param>
        /// <param name="processVariables">Variables at the process level of hierarchy.</param>
        /// <param name="overwrite">If true then the process locks are overwritten.</param>
        /// <param name="isSecureVariableUsedInactivity">true is secure variables are used in the activity else false.</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            // Only errorsList is checked for null here; the variable collections are passed on
            // unchecked to the base validation and the document variable check.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // The settings are cast once and the local is used for the checks that read fields
            // without a wrapper property.
            ScanCaptureActivitySettings settings = (ScanCaptureActivitySettings)ActivitySettings;

            // Each failed check below adds one formatted message built with the invariant culture
            // and the node name, so a single call can report several problems at once.
            if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                string error = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NoDocumentOrFolderVariableInScanCaptureActivity), Identity.Name);
                errorsList.Add(error);
            }

            // Only a null collection is reported here; an empty scan profile collection does not
            // produce this error.
            if (ScanVrsProfiles == null)
            {
                string error = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ScanProfileNotSetInScanCaptureActivity), Identity.Name);
                errorsList.Add(error);
            }

            // An error is added only when the level is Activity, the group is null or has an empty
            // id, and no group variable id is set either; a group variable alone is enough to pass
            // this check.
            if (settings.ClassificationGroupLevel == ClassificationGroupLevel.Activity && (settings.ClassificationGroup == null || string.IsNullOrEmpty(settings.ClassificationGroup.Id)) && string.IsNullOrEmpty(settings.ClassificationGroupVarId))
            {
                string error = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ClassificationGroupNotSetInScanCaptureActivity), Identity.Name);
                errorsList.Add(error);
            }

            // Rendition checks apply only when the rendition is chosen at activity level and the
            // scanned image is to be saved as a page rendition; in any other case the
            // PageRendition value is not checked.
            if (settings.RenditionLevel == RenditionLevel.Activity)
            {
                if (settings.SaveScannedImageAsPageRendition)
                {
                    // A PageRendition of 0 or -1 counts as not set. For example, with
                    // PageRendition 5, the value passes this test and is then looked up by Id in
                    // the process page renditions.
                    if (settings.PageRendition == 0 || settings.PageRendition == -1)
                    {
                        string error = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.PageRenditionNotSetInScanCaptureActivity), Identity.Name);
                        errorsList.Add(error);
                    }
                    else if (Process.PageRenditions.FindIndex(x => x.Id == settings.PageRendition) < 0)
                    {
                        // Reached when the id is set but no process page rendition has that Id,
                        // because FindIndex returned a negative index.
                        string error = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.PageRenditionNotValidForActivityInScanCaptureActivity), Identity.Name);
                        errorsList.Add(error);
                    }
                }
            }
        }


        /// <summary>
        /// Reads the activity from xml.
        /// 
        /// This method forms part of the <b>IXmlConvertible</b> implementation for
        ///  ScanCaptureActivity.
        /// </summary>
        /// <param name="xmlData">Xml from which to convert.</param>
        /// <param name="converterFilter">Filter passed on to the base conversion.</param>
        /// <returns>Always null.</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // All XML reading is done by the base; xmlData is checked for null only after the base
            // call has run.
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // The result is always null, whatever the input; callers read the state from this
            // instance and not from the return value.
            return null;
        }

        /// <summary>
        /// Converts an activity to xml. This method forms part of the
        /// <ref>IXmlConvertible</ref> implementation for ScanCaptureActivity.
        /// </summary>
        /// <param name="existingXmlData">The xml data to which to save the activity.</param>
        /// <param name="options">Used when generating the XML.</param>
        /// <returns>Returns the xml data.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The target XML is checked before the base writes into it; the same object is
            // returned, so callers can chain or ignore the return.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            base.ConvertToXml(existingXmlData, options);

            return existingXmlData;
        }

        ///<summary>
        /// Determine if the given ScanCaptureActivity is identical to this one or not.
        ///</summary>
        ///<param name="nodeCompareInfo">Has to have its NodeToCompareWith set to a ScanCaptureActivity to compare against.</param>
        ///<returns>An ArtefactCompareResult indicating if activities are the same, or if not, why not.</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            // Both the compare info and the node inside it must be non-null, or the validator
            // stops the comparison before the base is called.
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            // The base comparison builds the result object that the scan-specific differences are
            // added to as child entries.
            var properties = base.CompareWith(nodeCompareInfo);

            // If the other node is not a ScanCaptureActivity, the cast yields null and only the
            // base comparison result is returned.
            ScanCaptureActivity activityToCompareWith = nodeCompareInfo.NodeToCompareWith as ScanCaptureActivity;
            if (activityToCompareWith != null)
            {
                // Versions, both variable sets and the page renditions are passed through so that
                // the detail comparison can resolve names and show renditions as text.
                CompareConfigurationProperties(ref properties, activityToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, nodeCompareInfo.AllVariables,
                    nodeCompareInfo.AllVariablesToCompareWith, nodeCompareInfo.PageRenditions);
            }

            return properties;
        }
        #endregion Public Methods

        #region Private Methods

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, ScanCaptureActivity activityToCompareWith, double version, double versionToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith, PageRenditionCollection pageRenditions)
        {
            // Both nodes are read through their settings objects; the compare node is assumed to
            // carry ScanCaptureActivitySettings, since the members are read without a null check.
            ScanCaptureActivitySettings baseSettings = ActivitySettings as ScanCaptureActivitySettings;
            ScanCaptureActivitySettings compareSettings = activityToCompareWith.ActivitySettings as ScanCaptureActivitySettings;

            // Get the doc or folder variables. 
            Variable activityInputDocumentOrFolderVariable = null;
            // These four start as null and stay null when no matching document or folder variable
            // is found, including when the variable collections are empty.
            Variable activityToCompareInputDocumentOrFolderVariable = null;
            Variable activityOutputDocumentOrFolderVariable = null;
            Variable activityToCompareOutputDocumentOrFolderVariable = null;

            // Takes the first input variable whose id matches a Document or Folder variable in
            // allVariables; once one is found, the null check makes later iterations do nothing.
            // Ids are matched against this node's own variable set.
            InputVariables.ForEach(inputVar =>
            {
                if (activityInputDocumentOrFolderVariable == null)
                {
                    activityInputDocumentOrFolderVariable = allVariables.Find(docOrFolderVar =>
                    docOrFolderVar.Identity.Id == inputVar.Identity.Id &&
                    (docOrFolderVar.VariableType == VariableType.Folder
                    || docOrFolderVar.VariableType == VariableType.Document));
                }
            });

            // Same search for the other node, but ids are matched against
            // allVariablesToCompareWith, so each side is resolved in its own version's variable
            // set.
            activityToCompareWith.InputVariables.ForEach(inputVar =>
            {
                if (activityToCompareInputDocumentOrFolderVariable == null)
                {
                    activityToCompareInputDocumentOrFolderVariable = allVariablesToCompareWith.Find(docOrFolderVar =>
                    docOrFolderVar.Identity.Id == inputVar.Identity.Id &&
                    (docOrFolderVar.VariableType == VariableType.Folder
                    || docOrFolderVar.VariableType == VariableType.Document));
                }
            });

            // Output variables are resolved the same way; they are later sorted into the new
            // document or new folder slots.
            OutputVariables.ForEach(outputVar =>
            {
                if (activityOutputDocumentOrFolderVariable == null)
                {
                    activityOutputDocumentOrFolderVariable = allVariables.Find(docOrFolderVar =>
                    docOrFolderVar.Identity.Id == outputVar.Identity.Id &&
                    (docOrFolderVar.VariableType == VariableType.Folder
                    || docOrFolderVar.VariableType == VariableType.Document));
                }
            });

            activityToCompareWith.OutputVariables.ForEach(outputVar =>
            {
                if (activityToCompareOutputDocumentOrFolderVariable == null)
                {
                    activityToCompareOutputDocumentOrFolderVariable = allVariablesToCompareWith.Find(docOrFolderVar =>
                    docOrFolderVar.Identity.Id == outputVar.Identity.Id &&
                    (docOrFolderVar.VariableType == VariableType.Folder
                    || docOrFolderVar.VariableType == VariableType.Document));
                }
            });


            // The eight identities are filled by the helper below: the target pair comes from
            // input variables and the new pair comes from output variables, once for each node.
            VariableIdentity targetDocument;
            VariableIdentity targetFolder;
            VariableIdentity targetDocumentToCompare;
            VariableIdentity targetFolderToCompare;
            VariableIdentity newFolder;
            VariableIdentity newDocument;
            VariableIdentity newDocumentToCompare;
            VariableIdentity newFolderToCompare;
            // All out values are set by the helper before use, so the null-conditional accesses
            // below only have to cope with slots that were set to null.
            GetTargetOrNewDocumentFolderVariables(activityInputDocumentOrFolderVariable, activityToCompareInputDocumentOrFolderVariable, activityOutputDocumentOrFolderVariable, activityToCompareOutputDocumentOrFolderVariable,
                out targetDocument, out targetFolder, out targetDocumentToCompare, out targetFolderToCompare, out newFolder, out newDocument, out newDocumentToCompare, out newFolderToCompare);

            // Each block below adds one Changed child entry when a setting differs, with the label
            // from the string table and the old and new values shown side by side.
            if (baseSettings.ScanCaptureOption != compareSettings.ScanCaptureOption)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Scancaptureoption), EnumDescriptor.GetDescription(baseSettings.ScanCaptureOption), EnumDescriptor.GetDescription(compareSettings.ScanCaptureOption), ArtefactCompareResultStatus.Changed);
            }

            // Variables are compared by Id but shown by Name; a null on one side makes the Ids
            // differ unless the other side's Id is also null.
            if (newDocument?.Id != newDocumentToCompare?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Newdocument), newDocument?.Name, newDocumentToCompare?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (newFolder?.Id != newFolderToCompare?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Newfolder), newFolder?.Name, newFolderToCompare?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (targetDocument?.Id != targetDocumentToCompare?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Targetdocument), targetDocument?.Name, targetDocumentToCompare?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (targetFolder?.Id != targetFolderToCompare?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Targetfolder), targetFolder?.Name, targetFolderToCompare?.Name, ArtefactCompareResultStatus.Changed);
            }

            // Profiles are matched by Id, so two profiles with the same Id and different names
            // count as unchanged.
            if (baseSettings.SeparationProfile?.Id != compareSettings.SeparationProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Separationprofile), baseSettings.SeparationProfile?.Name, compareSettings.SeparationProfile?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (baseSettings.BarcodePatchcodeProfile?.Id != compareSettings.BarcodePatchcodeProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Barpatchprofile), baseSettings.BarcodePatchcodeProfile?.Name, compareSettings.BarcodePatchcodeProfile?.Name, ArtefactCompareResultStatus.Changed);
            }
            // Scan profile collections are compared as complex values through JsonConverter, and
            // any difference is recorded as a complex entry that carries both version numbers
            // rather than old and new values.
            if (!JsonConverter.CompareComplexValues(baseSettings.ScanVrsProfiles, compareSettings.ScanVrsProfiles))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.Scanvrsprofile), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }
            if (baseSettings.PageRendition != compareSettings.PageRendition)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.InheritDocumentModifySettings), baseSettings.PageRendition == 1, compareSettings.PageRendition == 1, ArtefactCompareResultStatus.Changed);
            }

            // Plain boolean settings are compared directly and recorded with their raw true or
            // false values.
            if (baseSettings.SaveScannedImageAsPageRendition != compareSettings.SaveScannedImageAsPageRendition)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Savescannedimageaspagerendition), baseSettings.SaveScannedImageAsPageRendition, compareSettings.SaveScannedImageAsPageRendition, ArtefactCompareResultStatus.Changed);
            }

            // When the page rendition ids differ, both ids are turned into display strings through
            // the page renditions collection in a single call that returns a pair.
            if (baseSettings.PageRendition != compareSettings.PageRendition)
            {
                var (baseRendition, compareRendition) = pageRenditions.GetRenditionAsString(baseSettings.PageRendition, compareSettings.PageRendition);
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Pagerendition), baseRendition, compareRendition, ArtefactCompareResultStatus.Changed);
            }

            // Runs only when the two levels differ; each side is reduced to whether its level is
            // Activity or Process, and the entry is added whatever those two flags turn out to be.
            if (baseSettings.ClassificationGroupLevel != compareSettings.ClassificationGroupLevel)
            {
                bool baseActivityLevel = baseSettings.ClassificationGroupLevel == ClassificationGroupLevel.Activity ||
                                         baseSettings.ClassificationGroupLevel == ClassificationGroupLevel.Process;
                bool compareActivityLevel = compareSettings.ClassificationGroupLevel == ClassificationGroupLevel.Activity ||
                                          compareSettings.ClassificationGroupLevel == ClassificationGroupLevel.Process;

                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.AtActivityOrProcessLevel), baseActivityLevel, compareActivityLevel,
                    ArtefactCompareResultStatus.Changed);                
            }

            // Also runs only when the levels differ, and adds an entry only if the at-case flags
            // differ as well.
            if (baseSettings.ClassificationGroupLevel != compareSettings.ClassificationGroupLevel)
            {
                // Any level other than Inherit or Activity counts as case level here. For example,
                // Inherit against Process gives false against true, so an at-case entry is added.
                bool baseAtCase = baseSettings.ClassificationGroupLevel != ClassificationGroupLevel.Inherit &&
                                  baseSettings.ClassificationGroupLevel != ClassificationGroupLevel.Activity;
                bool compareAtCase = compareSettings.ClassificationGroupLevel != ClassificationGroupLevel.Inherit &&
                                     compareSettings.ClassificationGroupLevel != ClassificationGroupLevel.Activity;

                if (baseAtCase != compareAtCase)
                {
                    properties.ChildArtefacts.AddComparisonProperty(
                        Strings.GetString(StringName.AtCaseLevel), baseAtCase, compareAtCase,
                        ArtefactCompareResultStatus.Changed);
                }
            }

            // Groups are matched by Id and shown by Name, as with the other profile identities.
            if (baseSettings.ClassificationGroup?.Id != compareSettings.ClassificationGroup?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Classificationgroup), baseSettings.ClassificationGroup?.Name, compareSettings.ClassificationGroup?.Name, ArtefactCompareResultStatus.Changed);
            }
            // A value of -1 is shown as showing the original document; for example, -1 against 3
            // is recorded as true against false.
            if (baseSettings.DefaultDisplayPageRendition != compareSettings.DefaultDisplayPageRendition)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Showoriginaldocument), baseSettings.DefaultDisplayPageRendition == -1, compareSettings.DefaultDisplayPageRendition == -1, ArtefactCompareResultStatus.Changed);
            }
            // For the same difference a second entry shows both default display renditions as
            // text, so a change in this setting adds two child entries.
            if (baseSettings.DefaultDisplayPageRendition != compareSettings.DefaultDisplayPageRendition)
            {
                var (baseRendition, compareRendition) = pageRenditions.GetRenditionAsString(baseSettings.DefaultDisplayPageRendition, compareSettings.DefaultDisplayPageRendition);
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Defaultdisplayrendition), baseRendition, compareRendition, ArtefactCompareResultStatus.Changed);
            }
            // The reject navigation and completion rules are booleans and are recorded with their
            // raw values.
            if (baseSettings.AutoNavigateToRejectedItems != compareSettings.AutoNavigateToRejectedItems)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AutoNavigateToReject), baseSettings.AutoNavigateToRejectedItems, compareSettings.AutoNavigateToRejectedItems, ArtefactCompareResultStatus.Changed);
            }
            if (baseSettings.AllowCompletionOnlyWhenNoRejectedItems != compareSettings.AllowCompletionOnlyWhenNoRejectedItems)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.RequireAllRejectedReviewed), baseSettings.AllowCompletionOnlyWhenNoRejectedItems, compareSettings.AllowCompletionOnlyWhenNoRejectedItems, ArtefactCompareResultStatus.Changed);
            }
            if (baseSettings.InheritDocumentModifySettings != compareSettings.InheritDocumentModifySettings)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.InheritDocumentModifySettings), baseSettings.InheritDocumentModifySettings, compareSettings.InheritDocumentModifySettings, ArtefactCompareResultStatus.Changed);
            }
            if (baseSettings.AllowSplitMergeDeleteImportedDocument != compareSettings.AllowSplitMergeDeleteImportedDocument)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AllowSplitMergeDeleteImportedDocument), baseSettings.AllowSplitMergeDeleteImportedDocument, compareSettings.AllowSplitMergeDeleteImportedDocument, ArtefactCompareResultStatus.Changed);
            }
            if (baseSettings.AllowRotateReorderImportedImages != compareSettings.AllowRotateReorderImportedImages)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AllowRotateReorderImportedImages), baseSettings.AllowRotateReorderImportedImages, compareSettings.AllowRotateReorderImportedImages, ArtefactCompareResultStatus.Changed);
            }

            // The after-scan event is matched by Name, not by Id, and is read through the wrapper
            // property, which reads the same settings field.
            if (AfterScanEvent?.Name != activityToCompareWith.AfterScanEvent?.Name)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AfterScanCompletionEvent), AfterScanEvent?.Name, activityToCompareWith.AfterScanEvent?.Name, ArtefactCompareResultStatus.Changed);
            }
        }

        private void GetTargetOrNewDocumentFolderVariables(Variable activityInputDocumentOrFolderVariable, Variable activityToCompareInputDocumentOrFolderVariable,
            Variable activityOutputDocumentOrFolderVariable, Variable activityToCompareOutputDocumentOrFolderVariable, out VariableIdentity targetDocument,
            out VariableIdentity targetFolder, out VariableIdentity targetDocumentToCompare, out VariableIdentity targetFolderToCompare,
            out VariableIdentity newFolder, out VariableIdentity newDocument, out VariableIdentity newDocumentToCompare, out VariableIdentity newFolderToCompare)
        {
            // All eight slots start out holding one shared default VariableIdentity instance, so
            // any slot that is not overwritten below compares equal to every other slot that was
            // also left unset.
            targetDocument = targetFolder = targetDocumentToCompare = targetFolderToCompare = newFolder = newDocument = newDocumentToCompare = newFolderToCompare = new VariableIdentity();
            // A Document input fills the target document slot; anything else, including a null
            // variable, goes to the target folder slot. A null variable therefore sets
            // targetFolder to null and leaves targetDocument as the shared default.
            if (activityInputDocumentOrFolderVariable?.VariableType == VariableType.Document)
            {
                targetDocument = activityInputDocumentOrFolderVariable?.Identity;
            }
            else
            {
                targetFolder = activityInputDocumentOrFolderVariable?.Identity;
            }

            // Same rule for the other node. For example, a Document input here and a Folder input
            // on this node leave targetDocument as D and targetDocumentToCompare as the default,
            // so their Ids are compared against each other.
            if (activityToCompareInputDocumentOrFolderVariable?.VariableType == VariableType.Document)
            {
                targetDocumentToCompare = activityToCompareInputDocumentOrFolderVariable?.Identity;
            }
            else
            {
                targetFolderToCompare = activityToCompareInputDocumentOrFolderVariable?.Identity;
            }

            // Output variables fill the new document slot when they are of type Document, and
            // otherwise the new folder slot, which also becomes null when no output variable was
            // found.
            if (activityOutputDocumentOrFolderVariable?.VariableType == VariableType.Document)
            {
                newDocument = activityOutputDocumentOrFolderVariable?.Identity;
            }
            else
            {
                newFolder = activityOutputDocumentOrFolderVariable?.Identity;
            }

            // Same rule for the other node's output variable, so for each node exactly one of its
            // new document and new folder slots is changed from the shared default.
            if (activityToCompareOutputDocumentOrFolderVariable?.VariableType == VariableType.Document)
            {
                newDocumentToCompare = activityToCompareOutputDocumentOrFolderVariable?.Identity;
            }
            else
            {
                newFolderToCompare = activityToCompareOutputDocumentOrFolderVariable?.Identity;
            }
        }
        #endregion Private Methods
    }
}
