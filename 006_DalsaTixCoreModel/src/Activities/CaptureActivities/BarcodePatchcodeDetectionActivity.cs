/*
 * Defines a workflow activity node that carries a barcode/patchcode profile reference, which it
 * keeps in its settings object rather than in a field of its own. Both constructors set the node
 * type, the colour group and a fresh settings instance, and the profile property casts
 * ActivitySettings back to that settings type on every access. Repository load and save call the
 * base class first and then use an activity repository from the factory; saving replaces Identity
 * with what the repository returns. Validation adds error strings to a caller-supplied list, and
 * comparison adds changed-property entries to the result built by the base comparison.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// BarcodePatchcodeDetectionActivity
    /// </summary>
    [DataContract]
    public class BarcodePatchcodeDetectionActivity : ActivityNode, IXmlConvertible
    {
        /// <summary>
        /// BarcodePatchcodeDetectionActivity
        /// </summary>
        public BarcodePatchcodeDetectionActivity()
        {
            // The settings object created here is what BarcodePatchcodeProfile reads and writes,
            // so if ActivitySettings later holds any other type, that property's explicit cast
            // throws InvalidCastException.
            this.NodeType = NodeType.BarcodePatchcodeDetection;
            this.ActivitySettings = new BarcodePatchcodeDetectionActivitySettings();
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        /// <summary>
        /// BarcodePatchcodeDetectionActivity
        /// </summary>
        public BarcodePatchcodeDetectionActivity(ProcessSummary process) : base(process)
        {
            // Same three assignments as the parameterless constructor, made after the base
            // constructor has taken the process summary.
            this.NodeType = NodeType.BarcodePatchcodeDetection;
            this.ActivitySettings = new BarcodePatchcodeDetectionActivitySettings();
            this.NodeColorGroup = NodeColorGroup.AutomaticCapture;
        }

        /// <summary>
        /// The profile lives on the settings object, not on this node; reading or writing it needs
        /// ActivitySettings to be a non-null BarcodePatchcodeDetectionActivitySettings.
        /// </summary>
        [DataMember]
        public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile
        {
            get { return ((BarcodePatchcodeDetectionActivitySettings)this.ActivitySettings).BarcodePatchcodeProfile; }
            set { ((BarcodePatchcodeDetectionActivitySettings)this.ActivitySettings).BarcodePatchcodeProfile = value; }
        }

        #region Public Methods

        /// <summary>
        /// Load the <see cref="BarcodePatchcodeDetectionActivity" /> from Repository.
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base load runs first, then the capture-specific data is fetched by passing this
            // same instance to GetCaptureActivity.
            base.LoadFromRepository();

            IActivityRepository repository;
            repository = RepositoryFactory.CreateActivityRepository();
            repository.GetCaptureActivity(this);
        }

        /// <summary>
        /// Add <see cref="BarcodePatchcodeDetectionActivity" /> to the OLTP.
        /// </summary>
        public override void SaveToRepository()
        {
            // The base save runs before the capture activity is added; the Identity returned by
            // AddCaptureActivity then overwrites this node's Identity.
            base.SaveToRepository();

            IActivityRepository repository;
            repository = RepositoryFactory.CreateActivityRepository();
            Identity = repository.AddCaptureActivity(this);
        }

        /// <summary>
        /// Populate a <see cref="BarcodePatchcodeDetectionActivity"/> from XML data.
        /// </summary>
        /// <param name="xmlData">XML Data.</param>
        /// <param name="converterFilter">Additional Data.</param>        
        /// <returns>object</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base conversion is called before the null check on xmlData; this override reads
            // no fields of its own and always returns null.
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            return null;
        }

        /// <summary>
        /// Convert a <see cref="BarcodePatchcodeDetectionActivity"/> to XML data.
        /// </summary>
        /// <param name="existingXmlData">XML Data.</param>        
        /// <param name="options">Additional data.</param>        
        /// <returns>XmlData</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Unlike ConvertFromXml, the argument is checked before the base call, and the same
            // XmlData instance, as filled by the base class, is returned.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            base.ConvertToXml(existingXmlData, options);

            return existingXmlData;
        }

        #region Validate

        /// <summary>
        /// Validate the <see cref="BarcodePatchcodeDetectionActivity"/>.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            // Base validation runs first and may add its own errors; errorsList is checked for
            // null only after that call.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            // Verify location of input/output variables
            if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
            {
                // Reached when ValidateCaptureActivityDocumentVariable returns false for the case
                // and process collections; the message is the error string for this code with the
                // activity name as argument 0.
                const ErrorCode Code = ErrorCode.VariableMustBeDefinedAtTheCaseLevel;

                string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(Code), this.Identity.Name);

                errorsList.Add(error);
            }

            // A profile counts as missing when the reference is null or its Id is null, empty or
            // whitespace; this check is independent of the previous one, so both errors can be
            // added in one call.
            if (BarcodePatchcodeProfile == null || string.IsNullOrWhiteSpace(BarcodePatchcodeProfile.Id))
            {
                const ErrorCode Code = ErrorCode.NoBarcodePatchProfileExistsOnBarcodeDetectionActivity;

                string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(Code), this.Identity.Name);

                errorsList.Add(error);
            }
        }

        #endregion Validate

        #region Compare

        /// <summary>
        /// Returns the result of comparison of this node with the specified node.
        /// </summary>
        /// <param name="nodeCompareInfo">The object that contains <see cref="Node"/> to compare.</param>
        /// <returns>The specific <see cref="ArtefactCompareResult"/> object that stores the comparison information about the node.</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            // Both the info object and the node it names must be non-null; the base comparison
            // creates the result that the type-specific differences are added to.
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            ArtefactCompareResult properties = base.CompareWith(nodeCompareInfo);

            // When the other node is a different activity type, the cast yields null and only the
            // base comparison result is returned.
            BarcodePatchcodeDetectionActivity barcodePatchcodeDetectionActivity = nodeCompareInfo.NodeToCompareWith as BarcodePatchcodeDetectionActivity;

            if (barcodePatchcodeDetectionActivity != null)
            {
                this.CompareConfigurationProperties(ref properties, barcodePatchcodeDetectionActivity, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);
            }

            return properties;
        }

        /// <summary>
        /// Adds one Changed entry to properties.ChildArtefacts for each of three values that differ
        /// (input variable, profile, rescan flag); equal values add nothing.
        /// </summary>
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, BarcodePatchcodeDetectionActivity activityToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith)
        {
            // The rescan comparison below reads from both settings objects, so each node must hold
            // a BarcodePatchcodeDetectionActivitySettings.
            BarcodePatchcodeDetectionActivitySettings settings = this.ActivitySettings as BarcodePatchcodeDetectionActivitySettings;
            BarcodePatchcodeDetectionActivitySettings settingstoCompare = activityToCompareWith.ActivitySettings as BarcodePatchcodeDetectionActivitySettings;

            Variable variableInput = new Variable();
            Variable variableOutput = new Variable();
            // Each side resolves the document or folder variable from its own InputVariables in
            // its own collection, and the two are compared by Identity.Id with null-conditional
            // access. Example: one side found with Id "A" and the other not found gives "A" !=
            // null, so a change is reported whose second name is null.
            variableInput = allVariables.FindDocumentOrFolderVariable(this.InputVariables);
            variableOutput = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);
            if (variableInput?.Identity?.Id != variableOutput?.Identity?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.TransformSubNodeInput), variableInput?.Identity?.Name, variableOutput?.Identity?.Name, ArtefactCompareResultStatus.Changed);
            }
            // Profiles are compared by Id only; a profile with the same Id but a different Name is
            // not reported, although the names are what the entry displays.
            if (this.BarcodePatchcodeProfile?.Id != activityToCompareWith.BarcodePatchcodeProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.BarcodePatchcodeDetectionBarcodePatchcodeProfile), this.BarcodePatchcodeProfile?.Name, activityToCompareWith.BarcodePatchcodeProfile?.Name, ArtefactCompareResultStatus.Changed);
            }

            // Reported with the raw boolean values from both sides.
            if (settings.RescanExistingBarcodes != settingstoCompare.RescanExistingBarcodes)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.BarcodePatchcodeRescanExistingBarcodes), settings.RescanExistingBarcodes, settingstoCompare.RescanExistingBarcodes, ArtefactCompareResultStatus.Changed);
            }
            
        }

        #endregion Compare

        #endregion Public Methods
    }
}
