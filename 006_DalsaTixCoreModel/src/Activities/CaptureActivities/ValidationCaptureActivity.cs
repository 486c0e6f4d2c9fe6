namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
	using System;
	using System.Collections;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	using Agility.Common;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Xml;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Compare;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Skins;
	using DalsaTix.Core.Model.Variables;

	/// <summary>
	/// The Validation Capture node.
	/// </summary>
	[DataContract]
	public class ValidationCaptureActivity : ActivityNode, IXmlConvertible
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationCaptureActivity"/> class.
		/// </summary>
		public ValidationCaptureActivity()
		{
			this.NodeType = NodeType.ValidationCaptureActivity;
			// The settings must be ValidationCaptureActivitySettings, because the properties and
			// checks cast ActivitySettings to that type. Any other type makes those casts throw
			// InvalidCastException.
			this.ActivitySettings = new ValidationCaptureActivitySettings();
			this.NodeColorGroup = NodeColorGroup.ManualCapture;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationCaptureActivity"/> class.
		/// </summary>
		/// <param name="process">The owner <see cref="ProcessSummary"/>.</param>
		/// <param name="skinIdentity">The skin identity.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026", Justification = "Only the skin id can default to null")]
		public ValidationCaptureActivity(ProcessSummary process, SkinIdentity skinIdentity = null)
			: base(process)
		{
			this.NodeType = NodeType.ValidationCaptureActivity;
			this.ActivitySettings = new ValidationCaptureActivitySettings();
			this.SkinIdentity = skinIdentity;
			this.NodeColorGroup = NodeColorGroup.ManualCapture;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the classification group for the classification group activity.
		/// </summary>
		/// <value>
		/// The classification group.
		/// </value>
		[DataMember]
		public ClassificationGroupIdentity ClassificationGroup
		{
			get
			{
				// This property stores nothing of its own; it reads and writes the classification
				// group held on ActivitySettings.
				return ((ValidationCaptureActivitySettings)this.ActivitySettings).ClassificationGroup;
			}

			set
			{
				((ValidationCaptureActivitySettings)this.ActivitySettings).ClassificationGroup = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the details of this <see cref="ActivityNode"/> from the Repository
		/// </summary>
		public override void LoadFromRepository()
		{
			// Base node details are loaded before the capture-specific details, which are read
			// into this same instance.
			base.LoadFromRepository();

			var rp = RepositoryFactory.CreateActivityRepository();
			rp.GetCaptureActivity(this);
		}

		/// <summary>
		/// Saves this <see cref="ValidationCaptureActivity"/> to the Repository.
		/// </summary>
		public override void SaveToRepository()
		{
			base.SaveToRepository();

			var rp = RepositoryFactory.CreateActivityRepository();
			// The Identity is replaced with the one returned by the repository. The base save runs
			// first, so the general node data is stored before the capture data.
			this.Identity = rp.AddCaptureActivity(this);
		}

		/// <summary>
		/// Checks the validity of a validation capture activity
		/// </summary>
		/// <param name="errorsList">A reference parameter containing the list of encountered errors.</param>
		/// <param name="secureServerVariables">The collection of Secure Server variables.</param>
		/// <param name="caseVariables">The collection of Case variables available.</param>
		/// <param name="processVariables">The collection of Process variables available.</param>
		/// <param name="overwrite">Specifies should overwrite flag be consider in validation.</param>
		/// <param name="isSecureVariableUsedInactivity">Specifies whether secure variable used in activity.</param>
		public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
		{
			// Validate input arguments
			ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

			// Validate other general Activity settings
			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

			// Validate capture activity settings
			ValidationCaptureActivitySettings activitySettings = (ValidationCaptureActivitySettings)this.ActivitySettings;

			// The document variable is looked up among both case and process variables; on failure
			// an error naming this activity is added and validation continues, so several errors
			// can be collected in one pass.
			if (!this.ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
			{
				string variableIdNotFound = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.VariableIsNotADocumentOrFolder), this.Identity.Name);
				errorsList.Add(variableIdNotFound);
			}

			// The classification group is only checked when it is set at Activity level. Any other
			// level, including Unknown, adds no error here.
			if (activitySettings.ClassificationGroupLevel == ClassificationGroupLevel.Activity)
			{
				if (activitySettings.ClassificationGroup == null || string.IsNullOrEmpty(activitySettings.ClassificationGroup.Id))
				{
					// Either a fixed group with a non-empty Id or a group variable Id is enough.
					// The error is added only when both are missing, e.g. a group with Id "" and
					// no variable id.
					if (string.IsNullOrEmpty(activitySettings.ClassificationGroupVarId))
					{
						string classificationGroupVariableIdNotFound = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ClassificationGroupOrVariableNotFoundIssueWithService), this.Identity.Name);
						errorsList.Add(classificationGroupVariableIdNotFound);
					}
				}
			}
		}

		/// <summary>
		/// Populates this <see cref="T:XmlConvertible"/> from the supplied <see cref="T:XmlData"/>.
		/// </summary>
		/// <param name="xmlData">The <see cref="T:XmlData"/> used to populate this <see cref="T:XmlConvertible"/></param>
		/// <param name="converterFilter">The converter filter parameters.</param>
		/// <returns>
		/// An object constructed from the XmlData.
		/// </returns>
		public override object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			// ConvertFromXml from base Activity Node
			base.ConvertFromXml(xmlData, converterFilter);

			// This instance is populated by the base conversion, so no new object is returned.
			return null;
		}

		/// <summary>
		/// Gets an xml representation of this object.
		/// </summary>
		/// <param name="existingXmlData">The existing xml data.</param>
		/// <param name="options">The converter filter parameters.</param>
		/// <returns>
		/// The <see cref="XmlData"/> of this <see cref="T:XmlConvertible"/>
		/// </returns>
		public override XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

			// ConvertToXml from base Activity Node
			base.ConvertToXml(existingXmlData, options);

			// The same XmlData passed in is returned after the base node has written into it.
			return existingXmlData;
		}

		/// <summary>
		/// Compares this <see cref="Node"/> with the specified <see cref="Node"/> to produce a <see cref="ArtefactCompareResult"/>.
		/// </summary>
		/// <param name="nodeCompareInfo"></param>
		/// <returns>
		/// The <see cref="ArtefactCompareResult"/> of the comparison
		/// </returns>
		/// <exception cref="ArgumentException">If the <paramref name="nodeCompareInfo"/> parameter is the same type as the node to compare with</exception>
		public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
		{
			ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
			ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);
			ArtefactCompareResult properties = base.CompareWith(nodeCompareInfo);

			// do specific other comparisons here
			var activityToCompareWith = nodeCompareInfo.NodeToCompareWith as ValidationCaptureActivity;

			// When the other node is not a validation capture activity, only the base comparison
			// result is returned.
			if (activityToCompareWith != null)
			{
				this.CompareConfigurationProperties
					(
						ref properties,
						activityToCompareWith,
						nodeCompareInfo.AllVariables,
						nodeCompareInfo.AllVariablesToCompareWith,
						nodeCompareInfo.PageRenditions);
			}

			return properties;
		}

		/// <summary>
		/// Compares the configuration properties for the skin.
		/// </summary>
		/// <param name="properties">The properties.</param>
		/// <param name="activityToCompareWith">The activity to compare with.</param>
		/// <param name="allVariables">All variables.</param>
		/// <param name="allVariablesToCompareWith">All variables to compare with.</param>
		/// <param name="pageRenditions">List of page renditions</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
		private void CompareConfigurationProperties(ref ArtefactCompareResult properties, ValidationCaptureActivity activityToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith, PageRenditionCollection pageRenditions)
		{
			ValidationCaptureActivitySettings captureActivitySettings = this.ActivitySettings as ValidationCaptureActivitySettings;
			ValidationCaptureActivitySettings captureActivitySettingsToCompareWith = activityToCompareWith.ActivitySettings as ValidationCaptureActivitySettings;

			Variable baseVariable, otherVariable = new Variable();

			// Each side resolves its document or folder variable from its own variable collection
			// and its own input variables.
			baseVariable = allVariables.FindDocumentOrFolderVariable(this.InputVariables);
			otherVariable = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);

			// Variables are matched by Id but reported by Name, so a renamed variable with the
			// same Id is not shown as a change.
			if (baseVariable?.Identity.Id != otherVariable?.Identity.Id)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_InputVariable),
					baseVariable?.Identity.Name,
					otherVariable?.Identity.Name,
					ArtefactCompareResultStatus.Changed);
			}

			if (captureActivitySettings.AllowCompleteActivityWithInvalidFields != captureActivitySettingsToCompareWith.AllowCompleteActivityWithInvalidFields)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Validation_Activity_Comparison_PropertyName_AllowCompleteActivityWithInvalidFields),
					captureActivitySettings.AllowCompleteActivityWithInvalidFields,
					captureActivitySettingsToCompareWith.AllowCompleteActivityWithInvalidFields,
					ArtefactCompareResultStatus.Changed);
			}

			if (captureActivitySettings.ClassificationGroupLevel != captureActivitySettingsToCompareWith.ClassificationGroupLevel)
			{
				// Activity and Process levels both count as grouped, so Unknown against Activity
				// is shown as false against true, while Activity against Process is shown as true
				// against true.
				bool captureActivitySettingsGrouped = captureActivitySettings.ClassificationGroupLevel == ClassificationGroupLevel.Activity ||
													  captureActivitySettings.ClassificationGroupLevel == ClassificationGroupLevel.Process;
				bool captureActivitySettingsToCompareWithGrouped = captureActivitySettingsToCompareWith.ClassificationGroupLevel == ClassificationGroupLevel.Activity ||
																   captureActivitySettingsToCompareWith.ClassificationGroupLevel == ClassificationGroupLevel.Process;

				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Validation_Activity_Comparison_PropertyName_ClassificationGroupLevel),
					captureActivitySettingsGrouped,
					captureActivitySettingsToCompareWithGrouped,
					ArtefactCompareResultStatus.Changed);
			}

			// This is a second view of the same level change. It is recorded only when the derived
			// "uses assigned group" flags differ.
			if (captureActivitySettings.ClassificationGroupLevel != captureActivitySettingsToCompareWith.ClassificationGroupLevel)
			{
				// A level uses the assigned group when it is neither Unknown nor Activity. For
				// example, Process gives true and Activity gives false.
				bool captureActivitySettingsClassificationUsesAssignedGroup = captureActivitySettings.ClassificationGroupLevel != ClassificationGroupLevel.Unknown &&
																			  captureActivitySettings.ClassificationGroupLevel != ClassificationGroupLevel.Activity;
				bool captureActivitySettingsToCompareClassificationUsesAssignedGroup = captureActivitySettingsToCompareWith.ClassificationGroupLevel != ClassificationGroupLevel.Unknown &&
																					   captureActivitySettingsToCompareWith.ClassificationGroupLevel != ClassificationGroupLevel.Activity;

				if (captureActivitySettingsClassificationUsesAssignedGroup != captureActivitySettingsToCompareClassificationUsesAssignedGroup)
				{
					properties.ChildArtefacts.AddComparisonProperty(
						Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_ClassificationUsesAssignedGroup),
						captureActivitySettingsClassificationUsesAssignedGroup,
						captureActivitySettingsToCompareClassificationUsesAssignedGroup,
						ArtefactCompareResultStatus.Changed);
				}
			}

			// The null-conditional reads make two absent groups compare equal. If only one side
			// has a group, the row shows a null name on the other side.
			if (captureActivitySettings.ClassificationGroup?.Id != captureActivitySettingsToCompareWith.ClassificationGroup?.Id)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_ClassificationGroup),
					captureActivitySettings.ClassificationGroup?.Name,
					captureActivitySettingsToCompareWith.ClassificationGroup?.Name,
					ArtefactCompareResultStatus.Changed);
			}

			// A rendition value of -1 means the page default is used. This row only records
			// whether each side uses the default, so 3 against 5 shows false against false.
			if (captureActivitySettings.DefaultDisplayPageRendition != captureActivitySettingsToCompareWith.DefaultDisplayPageRendition)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_UsePageDefaultRendition),
					captureActivitySettings.DefaultDisplayPageRendition == -1,
					captureActivitySettingsToCompareWith.DefaultDisplayPageRendition == -1,
					ArtefactCompareResultStatus.Changed);
			}

			// The same rendition change is also shown as readable names resolved through the
			// supplied page rendition collection. That collection must be non-null whenever the
			// renditions differ.
			if (captureActivitySettings.DefaultDisplayPageRendition != captureActivitySettingsToCompareWith.DefaultDisplayPageRendition)
			{
				var (defaultDisplayPageRenditionActual, defaultDisplayPageRenditionExpected) =
					pageRenditions.GetRenditionAsString(
					captureActivitySettings.DefaultDisplayPageRendition,
					captureActivitySettingsToCompareWith.DefaultDisplayPageRendition);

				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_DefaultPageRendition),
					defaultDisplayPageRenditionActual,
					defaultDisplayPageRenditionExpected,
					ArtefactCompareResultStatus.Changed);
			}

			if (captureActivitySettings.InheritDocumentModifySettings != captureActivitySettingsToCompareWith.InheritDocumentModifySettings)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_InheritDocumentModifySettings),
					captureActivitySettings.InheritDocumentModifySettings,
					captureActivitySettingsToCompareWith.InheritDocumentModifySettings,
					ArtefactCompareResultStatus.Changed);
			}

			if (captureActivitySettings.AllowSplitMergeDeleteImportedDocument != captureActivitySettingsToCompareWith.AllowSplitMergeDeleteImportedDocument)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_AllowSplitMergeDeleteImportedDocument),
					captureActivitySettings.AllowSplitMergeDeleteImportedDocument,
					captureActivitySettingsToCompareWith.AllowSplitMergeDeleteImportedDocument,
					ArtefactCompareResultStatus.Changed);
			}

			if (captureActivitySettings.AllowRotateReorderImportedImages != captureActivitySettingsToCompareWith.AllowRotateReorderImportedImages)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_AllowRotateReorderImportedImages),
					captureActivitySettings.AllowRotateReorderImportedImages,
					captureActivitySettingsToCompareWith.AllowRotateReorderImportedImages,
					ArtefactCompareResultStatus.Changed);
			}

			// The MFP readiness values are compared directly but reported by their description
			// text.
			if (this.MFPReady != activityToCompareWith.MFPReady)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Validation_Activity_Comparison_PropertyName_MfpReady),
					this.MFPReady.GetDescription(),
					activityToCompareWith.MFPReady.GetDescription(),
					ArtefactCompareResultStatus.Changed);
			}
		}

		#endregion
	}
}
