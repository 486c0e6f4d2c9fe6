/*
 * Defines an OCR capture activity node, its design-time settings and a runtime settings shape.
 * Most design-time options have a companion VariableIdentity that can supply the value from a
 * variable. Validate checks the input variable, requires a language for the OmniPage provider, and
 * rejects bound variable references that have an empty Id. CompareWith runs the base comparison
 * first. For another OCRActivity, it then adds a complex Changed entry carrying both process
 * versions for each option whose literal value or variable Id differs, without recording the
 * values themselves.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
	#region OCR Capture Activity
	/// <summary>
	/// An OCR capture activity node
	/// </summary>
	[DataContract]
	public class OCRActivity : ActivityNode, IXmlConvertible
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public OCRActivity()
		{
			// The default constructor and the process constructor set the same three values, so
			// nodes built either way validate and compare alike.
			NodeType = NodeType.OCRActivity;
			ActivitySettings = new OCRActivitySettings();
			NodeColorGroup = NodeColorGroup.AutomaticCapture;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public OCRActivity(ProcessSummary process)
			: base(process)
		{
			// The owning process summary goes to the base constructor before this node's own type,
			// settings and colour group are set.
			NodeType = NodeType.OCRActivity;
			ActivitySettings = new OCRActivitySettings();
			NodeColorGroup = NodeColorGroup.AutomaticCapture;
		}

		/// <summary>
		/// Base node data is loaded before a newly created activity repository is handed this same
		/// instance to fill with its capture-activity data.
		/// </summary>
		public override void LoadFromRepository()
		{
			base.LoadFromRepository();

			IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

			activityRepository.GetCaptureActivity(this);
		}


		/// <summary>
		/// Base data is saved first. Identity is then replaced by the value that AddCaptureActivity
		/// returns, so Identity should be read only after this call completes.
		/// </summary>
		public override void SaveToRepository()
		{
			base.SaveToRepository();

			IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

			Identity = activityRepository.AddCaptureActivity(this);

		}

		/// <summary>
		/// Reading is delegated to the base converter, and no OCR options are read here. The method
		/// returns null in every case that does not throw.
		/// </summary>
		public override object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			base.ConvertFromXml(xmlData, converterFilter);

			ArgumentValidator.ValidateForNotNull(nameof(xmlData), xmlData);

			return null;
		}

		/// <summary>
		/// Serialises the XML data.
		/// </summary>
		public override XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			// A null argument is rejected before the base writes into it. The same XmlData
			// instance is returned, and no OCR options are written to it here.
			ArgumentValidator.ValidateForNotNull(nameof(existingXmlData), existingXmlData);

			base.ConvertToXml(existingXmlData, options);

		   

			return existingXmlData;
		}

		/// <summary>
		/// Validates the node.
		/// </summary>
		public override void Validate(ArrayList errorsList,
			VariableCollection secureServerVariables,
			VariableCollection caseVariables,
			VariableCollection processVariables,
			bool overwrite,
			ref bool isSecureVariableUsedInactivity)
		{
			ArgumentValidator.ValidateForNotNull(nameof(errorsList), errorsList);

			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);
			// This is a direct cast, so any other settings type throws InvalidCastException before
			// the checks below run.
			OCRActivitySettings settings = (OCRActivitySettings)ActivitySettings;
			if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
			{
				string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MissingInputDocumentOrFolderVariable), Identity.Name);
				errorsList.Add(error);
			}

			// A language is required only when ProviderName matches OmniPage case-insensitively
			// and Language is null or empty. A LanguageVariable with a non-empty Id also satisfies
			// the rule. Example: "omnipage" with no Language and no LanguageVariable adds
			// MissingOCRLanguage, while any non-empty Language adds nothing. An empty ProviderName
			// skips the whole check.
			if (!string.IsNullOrEmpty(settings.ProviderName))
			{
				if (settings.ProviderName.Equals(OCRProviderType.OmniPage.ToString(), StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(settings.Language))
				{
					if (settings.LanguageVariable == null || string.IsNullOrEmpty(settings.LanguageVariable.Id))
					{
						string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MissingOCRLanguage), Identity.Name);
						errorsList.Add(error);
					}
				}
			}

		   
			// A null OCRModeVariable means no variable is bound, and it passes. A bound reference
			// whose Id is null or empty is an error.
			if (settings.OCRModeVariable != null)
			{
				if (string.IsNullOrEmpty(settings.OCRModeVariable.Id))
				{
					string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MissingOCRModeVariable), Identity.Name);
					errorsList.Add(error);
				}
			}

			// Detect orientation follows the same rule as OCR mode. The perfected-image and
			// raw-JSON variables are not checked here.
			if (settings.DetectOrientationVariable != null)
			{
				if (string.IsNullOrEmpty(settings.DetectOrientationVariable.Id))
				{
					string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MissingDetectOrientationVariable), Identity.Name);
					errorsList.Add(error);
				}
			}
		}

		/// <summary>
		/// Returns the base result, extended only when the other node is also an OCRActivity. The
		/// process versions from the compare info travel with every entry added here.
		/// </summary>
		public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
		{
			// Both the compare info and its target node must be non-null. The variable collections
			// and versions are passed on without being checked.
			ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo), nodeCompareInfo);
			ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo.NodeToCompareWith), nodeCompareInfo.NodeToCompareWith);

			//Do the basic compare.
			ArtefactCompareResult basicComparisonInfo = base.CompareWith(nodeCompareInfo);

			//Get the activity to compare with
			OCRActivity activityToCompareWith = nodeCompareInfo.NodeToCompareWith as OCRActivity;

			if (activityToCompareWith != null)
			{
				CompareConfigurationProperties(ref basicComparisonInfo, activityToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);
			}

			return basicComparisonInfo;
		}

		/// <summary>
		/// Each entry records only a label, the Changed status and the two versions, so the
		/// differing values themselves are not shown.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
		private void CompareConfigurationProperties(ref ArtefactCompareResult properties, OCRActivity activityToCompareWith, double version, double versionToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith)
		{
			OCRActivitySettings settings = this.ActivitySettings as OCRActivitySettings;
			OCRActivitySettings settingsToCompareWith = activityToCompareWith.ActivitySettings as OCRActivitySettings;

			Variable documentOrFolderVariable = new Variable();
			Variable documentOrFolderVariableToCompare = new Variable();

			// Each side's input variable is looked up in its own variable collection, and either
			// lookup may give null.
			documentOrFolderVariable = allVariables.FindDocumentOrFolderVariable(InputVariables);
			documentOrFolderVariableToCompare = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);

			// Identity is null-guarded here as well, so a missing variable and a variable without
			// an Identity both compare as a null Id.
			if (documentOrFolderVariable?.Identity?.Id != documentOrFolderVariableToCompare?.Identity?.Id)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DocOrFolderVariable), documentOrFolderVariable?.Identity?.Name, documentOrFolderVariableToCompare?.Identity?.Name, ArtefactCompareResultStatus.Changed);
			}

			// One entry covers both the literal value and its variable. Example: DetectOrientation
			// true on both sides, but variable Ids "a" and null, still reports a change.
			if (settings.DetectOrientation != settingsToCompareWith.DetectOrientation || settings.DetectOrientationVariable?.Id != settingsToCompareWith.DetectOrientationVariable?.Id)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.DetectOCRDocumentOrientation), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}

			// Language uses string !=, which is an ordinal comparison, so values that differ only
			// by case count as changed.
			if (settings.Language != settingsToCompareWith.Language || settings.LanguageVariable?.Id != settingsToCompareWith.LanguageVariable?.Id)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.NodeCompareOCRLanguage), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}

			// OCR mode changes are reported under the capture-type label, combining the enum value
			// and the variable Id.
			if (settings.OCRMode != settingsToCompareWith.OCRMode || settings.OCRModeVariable?.Id != settingsToCompareWith.OCRModeVariable?.Id)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.NodeCompareCaptureType), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}

			if (settings.CreatePerfectedImage != settingsToCompareWith.CreatePerfectedImage || settings.CreatePerfectedImageVariable?.Id != settingsToCompareWith.CreatePerfectedImageVariable?.Id)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.NodeCreatePerfectedImage), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}

			// ProviderName uses ordinal case-sensitive !=, so "OmniPage" against "omnipage"
			// reports a change even though Validate treats the two as the same provider.
			if (settings.ProviderName != settingsToCompareWith.ProviderName)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.OCRProvider), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}

			// The raw-JSON flag and its variable are combined into a single entry, in the same way
			// as the other paired options.
			if (settings.StoreRawJsonResults != settingsToCompareWith.StoreRawJsonResults || settings.StoreRawJsonResultsVariable?.Id != settingsToCompareWith.StoreRawJsonResultsVariable?.Id)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.OCRPerformanceMetrics), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}
		}
	}
	#endregion

	#region OCR Capture Activity Settings

	/// <summary>
	/// In these design-time OCR options, every literal value except ProviderName has a companion
	/// VariableIdentity, and CompareWith checks each pair together.
	/// </summary>
	[DataContract]
	public class OCRActivitySettings : ActivitySettings
	{
		/// <summary>
		/// The constructor sets nothing, so flags start false, OCRMode starts at its enum default,
		/// and strings and variable references start null.
		/// </summary>
		public OCRActivitySettings()
		{

		}

		#region Data Members

		/// <summary>
		/// Validate only reads DetectOrientationVariable, never this flag. CompareWith checks both
		/// together.
		/// </summary>
		[DataMember]
		public bool DetectOrientation { get; set; }

		[DataMember]
		public OCRMode OCRMode { get; set; }

		/// <summary>
		/// When this is empty and the provider is OmniPage, LanguageVariable must carry a non-empty
		/// Id for Validate to pass.
		/// </summary>
		[DataMember]
		public string Language { get; set; }

		/// <summary>
		/// Null means no variable is bound. A non-null reference must have a non-empty Id, or
		/// Validate reports an error.
		/// </summary>
		[DataMember]
		public VariableIdentity DetectOrientationVariable { get; set; }

		[DataMember]
		public VariableIdentity OCRModeVariable { get; set; }

		[DataMember]
		public VariableIdentity LanguageVariable { get; set; }

		/// <summary>
		/// Neither Validate nor CompareWith requires this to be set. CompareWith only compares its
		/// Id.
		/// </summary>
		[DataMember]
		public VariableIdentity CreatePerfectedImageVariable { get; set; }

		[DataMember]
		public bool CreatePerfectedImage { get; set; }

		/// <summary>
		/// Gets the name of the provider.
		/// </summary>
		/// <value>The name of the provider.</value>
		[DataMember]
		public string ProviderName { get; set; }

		[DataMember]
		public bool StoreRawJsonResults { get; set; }

		/// <summary>
		/// Like CreatePerfectedImageVariable, Validate does not check this variable; CompareWith
		/// only compares its Id against the other node's.
		/// </summary>
		[DataMember]
		public VariableIdentity StoreRawJsonResultsVariable { get; set; }

		#endregion
	}
	#endregion

	#region OCR Capture Activity Runtime Settings

	/// <summary>
	/// Holds the runtime settings of an OCR activity.
	/// </summary>
	[DataContract]
	public class OCRRuntimeActivitySettings : ActivitySettings
	{
		#region Constructor

		/// <summary>
		/// The constructor sets nothing, so every member starts at its language default until it is
		/// assigned.
		/// </summary>
		public OCRRuntimeActivitySettings()
		{
			  
		}

		#endregion

		#region Data Members
		
		/// <summary>
		/// Runtime settings keep only literal values, with no VariableIdentity members. They repeat
		/// the design-time option names: DetectOrientation, OCRMode, Language,
		/// CreatePerfectedImage, ProviderName and StoreRawJsonResults.
		/// </summary>
		[DataMember]
		public bool DetectOrientation { get; set; }

		[DataMember]
		public OCRMode OCRMode { get; set; }

		/// <summary>
		/// Null unless it is assigned, because the constructor sets no default.
		/// </summary>
		[DataMember]
		public string Language { get; set; }	

		[DataMember]
		public bool CreatePerfectedImage { get; set; }

		/// <summary>
		/// Gets the name of the provider.
		/// </summary>
		/// <value>The name of the provider.</value>
		[DataMember]
		public string ProviderName { get; set; }

		/// <summary>
		/// Defaults to false unless it is set.
		/// </summary>
		[DataMember]
		public bool StoreRawJsonResults { get; set; }

		#endregion
	}
	#endregion
}
