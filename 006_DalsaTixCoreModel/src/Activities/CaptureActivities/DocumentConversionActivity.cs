/*
 * Defines a document conversion capture activity node and two settings shapes. The design-time
 * settings object is stored on the node and holds the profile identity and variable references.
 * The runtime settings object carries a resolved profile, PDF text-extraction options and
 * passwords. Both node constructors install a DocumentConversionCaptureActivitySettings into the
 * inherited ActivitySettings, and the DocumentConversionProfile property, Validate and CompareWith
 * all read through that object. Persistence runs the base step first and then the activity
 * repository. Comparison runs the base compare first and then appends one Changed entry for each
 * differing setting.
 */
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
	#region Document Conversion Capture Activity

	/// <summary>
	/// The node's DocumentConversionProfile member below stores nothing of its own; it forwards
	/// every read and write to the settings object held in ActivitySettings.
	/// </summary>
	[DataContract]
	public class DocumentConversionActivity : ActivityNode, IXmlConvertible
	{
		#region Constructor

		/// <summary>
		/// Sets the same node type, fresh settings and colour group as the process constructor, so
		/// a node built either way validates and compares the same way.
		/// </summary>
		public DocumentConversionActivity()
		{
			NodeType = NodeType.DocumentConversion;
			// Fresh settings start with a null profile, so Validate reports
			// MissingDocumentConversionProfile until a profile is assigned.
			ActivitySettings = new DocumentConversionCaptureActivitySettings();
			NodeColorGroup = NodeColorGroup.AutomaticCapture;
		}

		/// <summary>
		/// The owning process summary goes to the base constructor before the node type, settings
		/// and colour group are set.
		/// </summary>
		public DocumentConversionActivity(ProcessSummary process)
			: base(process)
		{
			NodeType = NodeType.DocumentConversion;
			ActivitySettings = new DocumentConversionCaptureActivitySettings();
			NodeColorGroup = NodeColorGroup.AutomaticCapture;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the document conversion profile.
		/// </summary>
		/// <value>The document conversion profile.</value>
		[DataMember]
		public DocumentConversionProfileIdentity DocumentConversionProfile
		{
			get
			{
				// This is a direct cast: if ActivitySettings holds any other settings type, the
				// getter throws InvalidCastException, and a null ActivitySettings throws
				// NullReferenceException when the member is read.
				return ((DocumentConversionCaptureActivitySettings)ActivitySettings).DocumentConversionProfile;
			}
			// Writes straight into the current settings object, so the new profile is seen by
			// anything holding that same ActivitySettings instance.
			set
			{
				((DocumentConversionCaptureActivitySettings)ActivitySettings).DocumentConversionProfile = value;
			}
		}
		#endregion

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
		/// Base data is saved first. Identity is then replaced by whatever AddCaptureActivity
		/// returns, so Identity should be read only after this call completes.
		/// </summary>
		public override void SaveToRepository()
		{
			base.SaveToRepository();

			IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

			Identity = activityRepository.AddCaptureActivity(this);

		}

		/// <summary>
		/// Reading is delegated to the base converter, and no activity-specific fields are read
		/// here. The method returns null in every case that does not throw.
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
			// instance is returned, and no activity-specific content is added to it here.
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
			// Base validation runs first and may append its own errors and update
			// isSecureVariableUsedInactivity. The checks below only append to errorsList and never
			// clear it.
			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);
			ArgumentValidator.ValidateForNotNull(nameof(errorsList), errorsList);

		   
			// The error is added when the capture document variable check fails against the case
			// and process variables. Every message is formatted with invariant culture, using the
			// node's Identity.Name as the argument.
			if (!ValidateCaptureActivityDocumentVariable(caseVariables, processVariables))
			{
				string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MissingInputDocumentOrFolderVariable), Identity.Name);
				errorsList.Add(error);
			}

			// A profile counts as missing when it is null or its Id is empty or whitespace. For
			// example, a profile whose Id is "  " adds the same error as having no profile at all.
			if (DocumentConversionProfile == null || string.IsNullOrWhiteSpace(DocumentConversionProfile.Id))
			{
				string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MissingDocumentConversionProfile), Identity.Name);
				errorsList.Add(error);
			}
		}

		/// <summary>
		/// Returns the base comparison result, extended with setting differences only when the
		/// other node is also a DocumentConversionActivity. For any other node type, the base
		/// result is returned unchanged.
		/// </summary>
		public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
		{
			// Both the compare info and its target node must be non-null. The two variable
			// collections are not checked before they are used below.
			ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo), nodeCompareInfo);
			ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo.NodeToCompareWith), nodeCompareInfo.NodeToCompareWith);

			//Do the basic compare.
			ArtefactCompareResult basicComparisonInfo = base.CompareWith(nodeCompareInfo);

			//Get the activity to compare with
			DocumentConversionActivity activityToCompareWith = nodeCompareInfo.NodeToCompareWith as DocumentConversionActivity;

			if (activityToCompareWith != null)
			{
				CompareConfigurationProperties(ref basicComparisonInfo, activityToCompareWith, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);
			}

			return basicComparisonInfo;
		}

		/// <summary>
		/// Adds one Changed child entry for each difference, with this node's value first and the
		/// other node's value second. The compared items are the input document-or-folder variable,
		/// the profile, SavePagePdfData and the passwords variable. Identities are compared through
		/// ?.Id, so two nulls count as equal, while a null on one side and an Id on the other
		/// counts as a change.
		/// </summary>
		private void CompareConfigurationProperties(ref ArtefactCompareResult properties, DocumentConversionActivity activityToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith)
		{
			// The as casts give null for any other settings type, and that would make the property
			// reads below throw. Both constructors install the matching type.
			DocumentConversionCaptureActivitySettings settings = this.ActivitySettings as DocumentConversionCaptureActivitySettings;
			DocumentConversionCaptureActivitySettings settingsToCompareWith = activityToCompareWith.ActivitySettings as DocumentConversionCaptureActivitySettings;

			Variable documentOrFolderVariable = new Variable();
			Variable documentOrFolderVariableToCompare = new Variable();

			// Either lookup may return null when no input variable is configured.
			documentOrFolderVariable = allVariables.FindDocumentOrFolderVariable(InputVariables);
			// Each side's input variable is resolved against its own variable collection, so the
			// two nodes may come from different variable sets.
			documentOrFolderVariableToCompare = allVariablesToCompareWith.FindDocumentOrFolderVariable(activityToCompareWith.InputVariables);

			// Example: Ids "v1" and "v2" report Changed with both names. Null on both sides
			// reports nothing. Null against "v1" reports a null name for this node.
			if (documentOrFolderVariable?.Identity.Id != documentOrFolderVariableToCompare?.Identity.Id)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DocOrFolderVariable), documentOrFolderVariable?.Identity.Name, documentOrFolderVariableToCompare?.Identity.Name, ArtefactCompareResultStatus.Changed);
			}

			// Profiles are matched by Id only, so a profile whose Name differs but whose Id is the
			// same produces no entry.
			if (settings.DocumentConversionProfile?.Id != settingsToCompareWith.DocumentConversionProfile?.Id)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeCompareConversionProfile), settings.DocumentConversionProfile?.Name, settingsToCompareWith.DocumentConversionProfile?.Name, ArtefactCompareResultStatus.Changed);
			}
			// Unlike the identity checks, this entry records the two raw boolean values rather
			// than names.
			if (settings.SavePagePdfData != settingsToCompareWith.SavePagePdfData)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.NodeSavePDFData), settings.SavePagePdfData, settingsToCompareWith.SavePagePdfData, ArtefactCompareResultStatus.Changed);
			}

			// The passwords variable is matched by Id, and the entry shows each side's variable
			// Name, which may be null.
			if (settings.PasswordsVariable?.Id != settingsToCompareWith.PasswordsVariable?.Id)
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PasswordsVariable), settings.PasswordsVariable?.Name, settingsToCompareWith.PasswordsVariable?.Name, ArtefactCompareResultStatus.Changed);
			}
		}
	}
		#endregion

		#region Document Conversion Capture Activity Settings

		/// <summary>
		/// Design-time settings hold the profile as an identity and the passwords as a variable
		/// reference, whereas the runtime settings below hold a DocumentConversionProfile and a
		/// StringCollection of passwords.
		/// </summary>
		[DataContract]
		public class DocumentConversionCaptureActivitySettings : ActivitySettings
		{
		/// <summary>
		/// Gets or sets the document conversion profile.
		/// </summary>
		/// <value>The document conversion profile.</value>
		[DataMember]
		public DocumentConversionProfileIdentity DocumentConversionProfile
		{
			get;
			set;
		}

		/// <summary>
		/// DocumentConversionProfileVariable
		/// </summary>
		[DataMember]
		public VariableIdentity DocumentConversionProfileVariable { get; set; }

		/// <summary>
		/// PasswordsVariable
		/// </summary>
		[DataMember]
		public VariableIdentity PasswordsVariable { get; set; }

		/// <summary>
		/// SavePagePdfData
		/// </summary>
		[DataMember]
		public bool SavePagePdfData { get; set; }

		/// <summary>
		/// RejectDocumentsOnExceptions
		/// </summary>
		[DataMember]
		public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }
	}
		
		#endregion

		#region Document Conversion Capture Activity Runtime Settings

		/// <summary>
		/// Holds the runtime settings of a document conversion activity.
		/// </summary>
		[DataContract]
		public class DocumentConversionRuntimeActivitySettings : ActivitySettings
		{
		#region Data Members

		/// <summary>
		/// Gets or sets the document conversion profile.
		/// </summary>
		/// <value>The document conversion profile.</value>
		[DataMember]
		public DocumentConversionProfile DocumentConversionProfile
		{
			// Holds the full profile object rather than the identity that the design-time settings
			// keep.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [fully process PDF].
		/// </summary>
		/// <value><c>true</c> if [fully process PDF]; <c>false</c> otherwise.</value>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "PDF", Justification = "ok")]
		[DataMember]
		public bool FullyProcessPDF
		{
			// Defaults to false when it is not set.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the PDF text extraction mode.
		/// </summary>
		/// <value>The PDF text extraction mode.</value>
		[DataMember]
		public ExtractionBehaviorType PdfTextExtractionMode
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the characters used for word separation on a PDF page.
		/// </summary>
		[DataMember]
		public string PdfTextWordSeparationChars
		{
			// This has no default value, so it stays null unless it is assigned.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the passwords.
		/// </summary>
		/// <value>The passwords.</value>
		[DataMember]
		public StringCollection Passwords
		{
			// The collection has no initial value and stays null until it is assigned; nothing
			// here creates an empty collection.
			get;
			set;
		}

		/// <summary>
		/// Runtime counterpart of the design-time SavePagePdfData flag that CompareWith reports on.
		/// It defaults to false.
		/// </summary>
		[DataMember]
		public bool SavePagePdfData
		{
			get;
			set;
		}

		/// <summary>
		/// RejectDocumentsOnExceptions
		/// </summary>
		[DataMember]
		public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

		/// <summary>
		/// Gets or sets the max number of PDF pages allowed by the server to process for text extraction
		/// </summary>
		[DataMember(IsRequired = false)]
		public long PdfTextExtractionMaxNumberOfPages { get; set; }

		#endregion
	}

		#endregion
}
