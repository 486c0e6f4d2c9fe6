/*
 * Defines an image quality analysis capture activity node and its settings, which hold six blur
 * and saturation thresholds. Both node constructors install ImageQualityAnalysisActivitySettings
 * into the inherited ActivitySettings. Validate checks only the input document variable, and
 * CompareWith reports each differing threshold as a Changed child entry after the base comparison.
 * The settings object applies fixed default thresholds both when it is constructed and when it is
 * deserialized, so stored data that omits a threshold keeps the default rather than zero.
 */
using System.Collections;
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
	#region Validate Quality Capture Activity
	/// <summary>
	/// An image quality analysis capture activity node
	/// </summary>
	[DataContract]
	public class ImageQualityAnalysisActivity : ActivityNode, IXmlConvertible
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public ImageQualityAnalysisActivity()
		{
			// The default constructor and the process constructor set the same three values, so
			// nodes built either way compare alike.
			NodeType = NodeType.ImageQualityAnalysis;
			// New settings already carry the default thresholds from their own constructor.
			ActivitySettings = new ImageQualityAnalysisActivitySettings();
			NodeColorGroup = NodeColorGroup.AutomaticCapture;
		}
		
		/// <summary>
		/// The owning process summary goes to the base constructor before this node's own type,
		/// settings and colour group are set.
		/// </summary>
		public ImageQualityAnalysisActivity(ProcessSummary process)
			: base(process)
		{
			NodeType = NodeType.ImageQualityAnalysis;
			ActivitySettings = new ImageQualityAnalysisActivitySettings();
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
		/// Reading is delegated to the base converter, and no threshold is read here. The method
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
			// instance is returned, and no thresholds are written to it here.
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
			// A null errorsList is rejected before base validation is given the list, so the base
			// never receives null from this node.
			ArgumentValidator.ValidateForNotNull(nameof(errorsList), errorsList);

			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);
			// This is the only check this node adds. The thresholds themselves are not
			// range-checked during validation.
			if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
			{
				// This node reports MissingInputDocumentVariable, whereas the document conversion
				// and OCR nodes report MissingInputDocumentOrFolderVariable when the same check
				// fails.
				string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MissingInputDocumentVariable), Identity.Name);
				errorsList.Add(error);
			}
		}

		/// <summary>
		/// Returns the base result, extended with threshold differences only when the other node is
		/// also an ImageQualityAnalysisActivity. For any other node type, the base result is
		/// returned unchanged.
		/// </summary>
		public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
		{
			// Both the compare info and its target node must be non-null. The variable collections
			// passed on below are not checked.
			ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo), nodeCompareInfo);
			ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo.NodeToCompareWith), nodeCompareInfo.NodeToCompareWith);

			//Do the basic compare.
			ArtefactCompareResult basicComparisonInfo = base.CompareWith(nodeCompareInfo);

			//Get the activity to compare with
			ImageQualityAnalysisActivity activityToCompareWith = nodeCompareInfo.NodeToCompareWith as ImageQualityAnalysisActivity;

			if (activityToCompareWith != null)
			{
				CompareConfigurationProperties(ref basicComparisonInfo, activityToCompareWith, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);
			}

			return basicComparisonInfo;
		}

		/// <summary>
		/// Compares the input variable by Id and the six thresholds by value. Each difference adds
		/// a Changed entry with this node's value first. RejectDocumentsOnExceptions is not part of
		/// the comparison.
		/// </summary>
		private void CompareConfigurationProperties(ref ArtefactCompareResult properties, ImageQualityAnalysisActivity activityToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith)
		{
			// The as casts give null for any other settings type, and the reads below would then
			// throw. Both constructors install the matching type.
			ImageQualityAnalysisActivitySettings settings = this.ActivitySettings as ImageQualityAnalysisActivitySettings;
			ImageQualityAnalysisActivitySettings settingsToCompareWith = activityToCompareWith.ActivitySettings as ImageQualityAnalysisActivitySettings;

			Variable documentOrFolderVariable = new Variable();
			Variable documentOrFolderVariableToCompare = new Variable();

			// Either lookup may return null, so the Identity reads below are guarded with ?.,
			// as in the OCR version of this method.
			documentOrFolderVariable = allVariables.FindDocumentOrFolderVariable(InputVariables);
			// Each side's input variable is looked up in its own variable collection.
			documentOrFolderVariableToCompare = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);
			
			// Example: a variable found on this side and none on the other compares an Id against
			// null, which differs, so the found name is reported against null.
			if (documentOrFolderVariable?.Identity.Id != documentOrFolderVariableToCompare?.Identity.Id)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DocOrFolderVariable), documentOrFolderVariable?.Identity.Name, documentOrFolderVariableToCompare?.Identity.Name, ArtefactCompareResultStatus.Changed);
			}

			// Example: BlurThreshold 10 here and 15 on the other node adds a Changed entry with
			// the values 10 and 15. Equal thresholds add nothing.
			if (settings.BlurThreshold != settingsToCompareWith.BlurThreshold)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeBlurThreshold), settings.BlurThreshold, settingsToCompareWith.BlurThreshold, ArtefactCompareResultStatus.Changed);
			}

			// Each threshold and its percent counterpart are checked separately, so changing both
			// adds two entries.
			if (settings.BlurPercentThreshold != settingsToCompareWith.BlurPercentThreshold)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeBlurPercentThreshold), settings.BlurPercentThreshold, settingsToCompareWith.BlurPercentThreshold, ArtefactCompareResultStatus.Changed);
			}

			// The under-saturation pair follows the same pattern, passing the raw short values for
			// display.
			if (settings.UnderSaturationThreshold != settingsToCompareWith.UnderSaturationThreshold)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeUnderSaturationThreshold), settings.UnderSaturationThreshold, settingsToCompareWith.UnderSaturationThreshold, ArtefactCompareResultStatus.Changed);
			}

			if (settings.UnderSaturationPercentThreshold != settingsToCompareWith.UnderSaturationPercentThreshold)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeUnderSaturationPercentThreshold), settings.UnderSaturationPercentThreshold, settingsToCompareWith.UnderSaturationPercentThreshold, ArtefactCompareResultStatus.Changed);
			}

			// The over-saturation pair is last, so entries are always appended in blur,
			// under-saturation, over-saturation order.
			if (settings.OversaturationThreshold != settingsToCompareWith.OversaturationThreshold)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeOversaturationThreshold), settings.OversaturationThreshold, settingsToCompareWith.OversaturationThreshold, ArtefactCompareResultStatus.Changed);
			}

			if (settings.OversaturationPercentThreshold != settingsToCompareWith.OversaturationPercentThreshold)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeOversaturationPercentThreshold), settings.OversaturationPercentThreshold, settingsToCompareWith.OversaturationPercentThreshold, ArtefactCompareResultStatus.Changed);
			}
		}
	}
	#endregion

	#region Validate Quality Capture Activity Settings

	/// <summary>
	/// Holds the settings for the image quality analysis activity.
	/// </summary>
	[DataContract]
	public class ImageQualityAnalysisActivitySettings : ActivitySettings
	{
		/// <summary>
		/// Creates the settings with their default thresholds.
		/// </summary>
		public ImageQualityAnalysisActivitySettings()
		{
			// The constructor and the deserialization hook both call Initialize, so new and
			// deserialized settings start from the same thresholds.
			Initialize();
		}

		#region Data Members

		/// <summary>
		/// BlurThreshold
		/// </summary>
		[DataMember]
		public short BlurThreshold { get; set; }

		/// <summary>
		/// BlurPercentThreshold
		/// </summary>
		[DataMember]
		public short BlurPercentThreshold { get; set; }

		/// <summary>
		/// UnderSaturationThreshold
		/// </summary>
		[DataMember]
		public short UnderSaturationThreshold { get; set; }

		/// <summary>
		/// UnderSaturationPercentThreshold
		/// </summary>
		[DataMember]
		public short UnderSaturationPercentThreshold { get; set; }

		/// <summary>
		/// OversaturationThreshold
		/// </summary>
		[DataMember]
		public short OversaturationThreshold { get; set; }

		/// <summary>
		/// OversaturationPercentThreshold
		/// </summary>
		[DataMember]
		public short OversaturationPercentThreshold { get; set; }

		/// <summary>
		/// RejectDocumentsOnExceptions
		/// </summary>
		[DataMember]
		public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

		#endregion

		/// <summary>
		/// Defaults are: blur 10 with percent 70, under-saturation 18 with percent 49,
		/// over-saturation 10 with percent 33. RejectDocumentsOnExceptions is not set here and
		/// keeps its type's default.
		/// </summary>
		private void Initialize()
		{
			BlurThreshold = 10;
			BlurPercentThreshold = 70;
			UnderSaturationThreshold = 18;
			UnderSaturationPercentThreshold = 49;
			OversaturationThreshold = 10;
			OversaturationPercentThreshold = 33;
		}

		/// <summary>
		/// DataContractSerializer does not run constructors, so this hook applies the defaults
		/// before the stored members are read. For example, a stream that carries only
		/// BlurThreshold 25 yields 25 there and the defaults everywhere else.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
	#endregion
}
