using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// The process image processing activity.
    /// </summary>
    /// <seealso cref="DalsaTix.Core.Model.Nodes.ActivityNode" />
    /// <seealso cref="DalsaTix.Common.Xml.IXmlConvertible" />
    [DataContract]
    public class ImageProcessingActivity : ActivityNode, IXmlConvertible
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProcessingActivity" /> class.
        /// </summary>
        public ImageProcessingActivity()
        {
            // Both constructors set the same node type, settings object and color group, so the
            // ScanVrsProfile property can always cast ActivitySettings to
            // ImageProcessingActivitySettings.
            NodeType = NodeType.ImageProcessing;
            ActivitySettings = new ImageProcessingActivitySettings();
            NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        /// <summary>
        /// Initializes a new instance of the ImageProcessingActivity class.
        /// </summary>
        /// <param name="process">The process which owns the node.</param>
        public ImageProcessingActivity(ProcessSummary process)
            : base(process)
        {
            NodeType = NodeType.ImageProcessing;
            ActivitySettings = new ImageProcessingActivitySettings();
            NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        /// <summary>
        /// Gets or sets the scan profile used in the image processing activity.
        /// </summary>
        /// <value>The scan VRS profile.</value>
        [DataMember]
        public ScanVrsProfileIdentity ScanVrsProfile
        {
            // A direct cast, so it throws if ActivitySettings has been replaced with another
            // settings type. The profile is stored only in the settings object, and this property
            // passes reads and writes through to it.
            get => ((ImageProcessingActivitySettings)ActivitySettings).ScanVrsProfile;
            set => ((ImageProcessingActivitySettings)ActivitySettings).ScanVrsProfile = value;
        }
        #region "Core Model methods"

        /// <summary>
        /// Loads a node from the repository.
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base load runs first, then the capture repository fills the step's own settings
            // on this same instance.
            base.LoadFromRepository();
            RepositoryFactory.CreateActivityRepository().GetCaptureActivity(this);
        }

        /// <summary>
        /// Saves a node to the repository.
        /// </summary>
        public override void SaveToRepository()
        {
            // Base data is saved first. The capture repository then returns the identity, which
            // replaces the current one.
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            Identity = activityRepository.AddCaptureActivity(this);
        }

        /// <summary>
        /// Validates a node.
        /// </summary>
        /// <param name="errorsList">List of errors.</param>
        /// <param name="caseVariables">A list of <see cref="VariableCollection" /> of type case.</param>
        /// <param name="processVariables">A list of <see cref="VariableCollection" /> of type process.</param>
        /// <param name="secureServerVariables">A list of server <see cref="VariableCollection" /> of type server. Set this parameter to null in case the target class is not used in Design Time.</param>
        /// <param name="overwrite">True to let secret variables be ignored when checking variables</param>
        /// <param name="isSecureVariableUsedInactivity">True if a secret value is used in a eligible place like sql query</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            // Checked before the base call so a null list fails here with the argument name.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // Cast once and reused by all the checks below. Each failed check adds a message with
            // the step name and does not stop the later checks.
            ImageProcessingActivitySettings activitySettings = (ImageProcessingActivitySettings)ActivitySettings;

            // Reports a step with no usable document input variable.
            if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                string errorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureDocumentTypeVariableNotDefined), Identity.Name);
                errorsList.Add(errorMsg);
            }

            // A fixed profile with an id is enough. Only when it is missing does the profile
            // variable have to carry both an id and a display name.
            if (activitySettings.ScanVrsProfile == null || string.IsNullOrEmpty(activitySettings.ScanVrsProfile.Id))
            {
                if ((null == activitySettings.ScanVrsProfileVariable) || string.IsNullOrEmpty(activitySettings.ScanVrsProfileVariable.Id) || string.IsNullOrEmpty(activitySettings.ScanVrsProfileVariable.DisplayName))
                {
                    string errorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureScanVrsProfileNotDefined), Identity.Name);
                    errorsList.Add(errorMsg);
                }
            }

            // A rendition only has to be chosen when backups are on and the level is Activity. At
            // the Process level this check is skipped completely.
            if (activitySettings.RenditionLevel == RenditionLevel.Activity && activitySettings.BackupInputImageAsPageRendition)
            {
                // Zero means the user never picked a rendition.
                if (activitySettings.PageRendition == 0)
                {
                    string errorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureBackedUpInputImagesRenditionNotDefined), Identity.Name);
                    errorsList.Add(errorMsg);
                }
                else
                {
                    // The chosen id has to match a rendition in the owning process, for example
                    // after that rendition was removed from the process.
                    if (Process.PageRenditions.FindIndex(x => x.Id == activitySettings.PageRendition) < 0)
                    {
                        string errorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureBackedUpInputImagesRenditionNotExistsInProcess), Identity.Name);
                        errorsList.Add(errorMsg);
                    }
                }
            }
        }

        #endregion

        #region "IXmlConvertible Methods"

        /// <summary>
        /// Converts from XML.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        /// <returns></returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base converter reads all the data. This type adds nothing to it and always
            // returns null.
            base.ConvertFromXml(xmlData, converterFilter);
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            return null;
        }

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The converter options.</param>
        /// <returns>XmlData</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Checked before the base call so a null argument is reported here instead of inside
            // the base converter.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            base.ConvertToXml(existingXmlData, options);

            return existingXmlData;
        }

        /// <summary>
        /// Performs a comparison between the current node and another node.
        /// </summary>
        /// <param name="nodeCompareInfo">Contains the node to compare with and the list of variables from the current version.</param>
        /// <returns>
        /// ArtefactCompareResult .
        /// </returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            // Both the info object and the node inside it must be present before the base
            // comparison uses them.
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            ArtefactCompareResult artefactCompareResult = base.CompareWith(nodeCompareInfo);

            // If the other node is of another type, only the base differences are returned.
            ImageProcessingActivity activityToCompareWith = nodeCompareInfo.NodeToCompareWith as ImageProcessingActivity;
            if (activityToCompareWith != null)
            {
                CompareConfigurationProperties(ref artefactCompareResult, activityToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith, nodeCompareInfo.PageRenditions);
            }

            return artefactCompareResult;
        }

        /// <summary>
        /// Adds one entry to the result for each setting that differs. Settings that are equal add
        /// nothing.
        /// </summary>
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, ImageProcessingActivity activityToCompareWith, double version, double versionToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith, PageRenditionCollection pageRenditions)
        {
            ImageProcessingActivitySettings currentSettings = ActivitySettings as ImageProcessingActivitySettings;
            ImageProcessingActivitySettings settingsToCompareWith = activityToCompareWith.ActivitySettings as ImageProcessingActivitySettings;

            Variable currentInputVariables = new Variable();
            Variable inputVariablesToCompareWith = new Variable();

            // The lookups replace the Variable objects created just above. A lookup may return
            // null, so the ids are read null-safely.
            currentInputVariables = allVariables.FindDocumentOrFolderVariable(InputVariables);
            inputVariablesToCompareWith = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);
            if (currentInputVariables?.Identity.Id != inputVariablesToCompareWith?.Identity.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Document_variable), currentInputVariables?.Identity.Name, inputVariablesToCompareWith?.Identity.Name, ArtefactCompareResultStatus.Changed);
            }

            // The profile and its variable are compared together. A change in either one is
            // reported as a single complex entry with both versions, not as old and new values.
            if (currentSettings.ScanVrsProfile?.Id != settingsToCompareWith.ScanVrsProfile?.Id
                || currentSettings.ScanVrsProfileVariable?.Id != settingsToCompareWith.ScanVrsProfileVariable?.Id)
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.Scan_VRS_Profile__), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }

            if (currentSettings.ConvertPageImagesToTiff != settingsToCompareWith.ConvertPageImagesToTiff)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Convert_page_images_to_TIFF), currentSettings.ConvertPageImagesToTiff, settingsToCompareWith.ConvertPageImagesToTiff, ArtefactCompareResultStatus.Changed);
            }

            if (currentSettings.GenerateImageThumbnails != settingsToCompareWith.GenerateImageThumbnails)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Generate_image_thumnails), currentSettings.GenerateImageThumbnails, settingsToCompareWith.GenerateImageThumbnails, ArtefactCompareResultStatus.Changed);
            }

            if (currentSettings.SavePagePdfData != settingsToCompareWith.SavePagePdfData)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Save_page_PDF_data), currentSettings.SavePagePdfData, settingsToCompareWith.SavePagePdfData, ArtefactCompareResultStatus.Changed);
            }

            if (currentSettings.RenditionLevel != settingsToCompareWith.RenditionLevel)
            {
                // Shows the level as a flag that is true for Process, so any other level appears
                // as false.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Save_backed_up_input_images_as_1), (currentSettings.RenditionLevel == RenditionLevel.Process), (settingsToCompareWith.RenditionLevel == RenditionLevel.Process), ArtefactCompareResultStatus.Changed);
            }

            // Backup input image as page rendition
            if (currentSettings.BackupInputImageAsPageRendition != settingsToCompareWith.BackupInputImageAsPageRendition)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Save_backed_up_input_images_as), currentSettings.BackupInputImageAsPageRendition, settingsToCompareWith.BackupInputImageAsPageRendition, ArtefactCompareResultStatus.Changed);
            }

            // Input images rendition
            if (currentSettings.PageRendition != settingsToCompareWith.PageRendition)
            {
                (var renditionName, var renditionNameToCompareWith) = GetRenditionForImageProcessingActivityAsString(currentSettings.PageRendition, settingsToCompareWith.PageRendition, pageRenditions);
                // Rendition Ids are turned into names so the result shows readable values.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.in_rendition), renditionName, renditionNameToCompareWith, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Gets the names of the renditions to compare.
        /// </summary>
        /// <param name="renditionValue">Current activity rendition</param>
        /// <param name="renditionValueToCompareWithValue">Rendition to compare with activity rendition</param>
        /// <param name="renditions">PageRenditions</param>
        /// <returns>The names of both renditions, empty where no rendition is set</returns>
        protected (string currentRendition, string renditionToCompareWith) GetRenditionForImageProcessingActivityAsString(short renditionValue, short renditionValueToCompareWithValue, PageRenditionCollection renditions)
        {
            ArgumentValidator.ValidateForNotNull("renditions", renditions);

            var renditionName = "";
            var renditionNameToCompareWith = "";

            // Both minus one and zero count as "no rendition" and give an empty name.
            if (renditionValue != -1 && renditionValue != 0)
            {
                // The value is a rendition Id. An Id not found in the collection gives an empty
                // name.
                renditionName = renditions.Find(x => x.Id == renditionValue)?.Name ?? "";
            }

            if (renditionValueToCompareWithValue != -1 && renditionValueToCompareWithValue != 0)
            {
                renditionNameToCompareWith = renditions.Find(x => x.Id == renditionValueToCompareWithValue)?.Name ?? "";
            }

            return (renditionName, renditionNameToCompareWith);
        }

        #endregion
    }
}
