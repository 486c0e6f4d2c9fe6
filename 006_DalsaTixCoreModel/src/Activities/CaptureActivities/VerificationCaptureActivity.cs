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
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Skins;
	using DalsaTix.Core.Model.Variables;

	/// <summary>
	/// The Verification Capture node.
	/// </summary>
	[DataContract]
	public class VerificationCaptureActivity : ActivityNode, IXmlConvertible
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VerificationCaptureActivity"/> class.
		/// </summary>
		public VerificationCaptureActivity()
		{
			this.NodeType = NodeType.VerificationCaptureActivity;
			// The settings must be VerificationCaptureActivitySettings, because the comparison
			// reads ActivitySettings as that type.
			this.ActivitySettings = new VerificationCaptureActivitySettings();
			this.NodeColorGroup = NodeColorGroup.ManualCapture;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VerificationCaptureActivity"/> class.
		/// </summary>
		/// <param name="process">The owner <see cref="ProcessSummary"/>.</param>
		/// <param name="skinIdentity">The skin identity.</param>
		[SuppressMessage("Microsoft.Design", "CA1026", Justification = "Only the skin id can default to null")]
		public VerificationCaptureActivity(ProcessSummary process, SkinIdentity skinIdentity = null)
			: base(process)
		{
			this.NodeType = NodeType.VerificationCaptureActivity;
			this.ActivitySettings = new VerificationCaptureActivitySettings();
			this.SkinIdentity = skinIdentity;
			this.NodeColorGroup = NodeColorGroup.ManualCapture;
		}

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
		/// Saves this <see cref="VerificationCaptureActivity"/> to the Repository.
		/// </summary>
		public override void SaveToRepository()
		{
			base.SaveToRepository();

			var rp = RepositoryFactory.CreateActivityRepository();
			// The repository returns the stored Identity, which replaces the current one. The base
			// save runs first.
			this.Identity = rp.AddCaptureActivity(this);
		}

		/// <summary>
		/// Checks the validity of a verification capture activity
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
			if (!this.ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
			{
				// The error is formatted with the activity name, and validation continues so other
				// errors can still be collected.
				string variableIdNotFound = string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.VariableIsNotADocumentOrFolder), this.Identity.Name);
				errorsList.Add(variableIdNotFound);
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
			// ConvertFromXml from base Activity Node
			base.ConvertFromXml(xmlData, converterFilter);

			// This check runs after the base conversion has already received the xmlData argument.
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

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
			var activityToCompareWith = nodeCompareInfo.NodeToCompareWith as VerificationCaptureActivity;

			// When the other node is not a verification capture activity, only the base comparison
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
		/// Verification compares fewer settings than validation: the input variable, invalid-field
		/// completion and the default page rendition.
		/// </summary>
		private void CompareConfigurationProperties(ref ArtefactCompareResult properties, VerificationCaptureActivity activityToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith, PageRenditionCollection pageRenditions)
		{
			VerificationCaptureActivitySettings captureActivitySettings = this.ActivitySettings as VerificationCaptureActivitySettings;
			VerificationCaptureActivitySettings captureActivitySettingsToCompareWith = activityToCompareWith.ActivitySettings as VerificationCaptureActivitySettings;

			Variable baseVariable, otherVariable = new Variable();

			// Each side resolves its document or folder variable from its own variable collection
			// and its own input variables.
			baseVariable = allVariables.FindDocumentOrFolderVariable(this.InputVariables);
			otherVariable = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);

			// Variables are matched by Id but reported by Name, so a rename that keeps the same Id
			// is not listed.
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
					Strings.GetString(StringName.Verification_Activity_Comparison_PropertyName_AllowCompleteActivityWithInvalidFields),
					captureActivitySettings.AllowCompleteActivityWithInvalidFields,
					captureActivitySettingsToCompareWith.AllowCompleteActivityWithInvalidFields,
					ArtefactCompareResultStatus.Changed);
			}

			// A rendition value of -1 means the page default is used. This row records only that
			// flag, so 2 against 4 shows false against false.
			if (captureActivitySettings.DefaultDisplayPageRendition != captureActivitySettingsToCompareWith.DefaultDisplayPageRendition)
			{
				properties.ChildArtefacts.AddComparisonProperty(
					Strings.GetString(StringName.Capture_Activity_Comparison_PropertyName_UsePageDefaultRendition),
					captureActivitySettings.DefaultDisplayPageRendition == -1,
					captureActivitySettingsToCompareWith.DefaultDisplayPageRendition == -1,
					ArtefactCompareResultStatus.Changed);
			}

			// The changed rendition is also shown by name, resolved through the page rendition
			// collection, which must be present when the values differ.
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
		}

		#endregion
	}
}
