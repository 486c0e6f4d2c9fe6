/*
 * Holds the serializable settings of a CCM compose activity and reports how two versions of those
 * settings differ. CompareWith is the entry point: when the two version numbers differ, it runs
 * the private Compare helpers in a fixed order. Each helper appends a Changed entry to the shared
 * properties.ChildArtefacts for every setting that differs, and GetVariableName turns stored
 * variable ids into display names for those entries. UpdateSettingsWithActualValues replaces the
 * variable ids held in DataBackboneXml and TrackingId with the values of matching input variables.
 * Initialize supplies non-null defaults both on construction and before deserialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Compare;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;


namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMComposeActivityConfiguration: ActivitySettings
	{
		public CCMComposeActivityConfiguration()
		{
			Initialize();
		}

		/// <summary>
		/// Holds either a variable id or, after UpdateSettingsWithActualValues finds a matching
		/// input variable, that variable's value as text. It is compared ignoring case.
		/// </summary>
		[DataMember]
		public string DataBackboneXml { get; set; }

		[DataMember]
		public CCMDocumentConfigurationCollection DocumentsConfiguration { get; set; }

		[DataMember]
		public CCMDistributionType DistributionType { get; set; }

		/// <summary>
		/// Like DataBackboneXml, this may be a variable id that UpdateSettingsWithActualValues
		/// swaps for the variable's value. Comparisons show it through GetVariableName.
		/// </summary>
		[DataMember]
		public string TrackingId { get; set; }

		[DataMember]
		public bool StorePackage { get; set; }

		[DataMember]
		public CCMProjectIdentity Project { get; set; }

		[DataMember]
		public CCMTemplateIdentity Template { get; set; }

		[DataMember]
		public SignDocDistributionSettings SignDocDistributionSettings { get; set; }

		[DataMember]
		public OrganisationalMetaDataCollection OrganisationalMetaData { get; set; }

		[DataMember]
		public IntegrationSiteIdentity CCMServer { get; set; }

		/// <summary>
		/// Compared ignoring case alongside StorePackage and shown through GetVariableName, so it
		/// may hold a variable id.
		/// </summary>
		[DataMember]
		public string CCMPackageId { get; set; }

		/// <summary>
		/// Compared only when both sides use a template type other than CCMTemplateType.Document.
		/// </summary>
		[DataMember]
		public CCMImportSlotDocumentCollection ImportSlotDocuments { get; set; }

		[DataMember]
		public CCMOutputManagementConfiguration OutputManagementConfiguration { get; set; }

		/// <summary>
		/// Prefers the document template name and falls back to the document pack template name
		/// when that is null or empty. Both template compare helpers compare this value for each
		/// side.
		/// </summary>
		public string TemplateName
		{
			get
			{
				if (!string.IsNullOrEmpty(Template.DocumentTemplate.Name))
				{
					return Template.DocumentTemplate.Name;
				}
				return Template.DocumentPackTemplate.Name;
			}
		}

		/// <summary>
		/// Chooses the label from whether DocumentTemplate.Name is set, not from
		/// Template.TemplateType, so it matches the source TemplateName reads.
		/// </summary>
		public string TemplateTypeName
		{
			get
			{
				if (!string.IsNullOrEmpty(Template.DocumentTemplate.Name))
				{
					return Strings.GetString(StringName.Document);
				}
				return Strings.GetString(StringName.DocumentPack);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "We are adding up all the compare artefacts so properties has to be a ref param")]
		public void CompareWith(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare, double version, double versionToCompareWith, VariableCollection variables, VariableCollection variablesToCompare)
		{
			if (version != versionToCompareWith)
			{
				CompareDataBackBone(ref properties, ccmComposeActivitySettingsToCompare);
				CompareTrackingId(ref properties, ccmComposeActivitySettingsToCompare, variables, variablesToCompare);
				CompareTemplateType(ref properties, ccmComposeActivitySettingsToCompare);
				CompareTemplateSettings(ref properties, ccmComposeActivitySettingsToCompare, version, versionToCompareWith);
				CompareStorePackage(ref properties, ccmComposeActivitySettingsToCompare, variables, variablesToCompare);
				CompareSignDocSettings(ref properties, ccmComposeActivitySettingsToCompare);
			}
		}

		/// <summary>
		/// Each lookup matches an input variable whose Identity.Id equals the current property
		/// text. A missing variable or a null value leaves the property as it was. After a
		/// replacement the property holds the value, so a later call searches for a variable whose
		/// id equals that value.
		/// </summary>
		public void UpdateSettingsWithActualValues(InputOutputVariables variables)
		{
			ArgumentValidator.ValidateForNotNull("variables", variables);

			Variable inputVar = variables.InputVariables.Find(v => v.Identity.Id == DataBackboneXml);
			if (inputVar != null && inputVar.Value != null)
			{
				DataBackboneXml = inputVar.Value.ToString();
			}

			Variable inputVar2 = variables.InputVariables.Find(v => v.Identity.Id == TrackingId);
			if (inputVar2 != null && inputVar2.Value != null)
			{
				TrackingId = inputVar2.Value.ToString();
			}
		}

		/// <summary>
		/// Gives each member a non-null default: empty strings for the text settings, false for
		/// StorePackage and new empty objects for the rest. DistributionType keeps its enum
		/// default.
		/// </summary>
		private void Initialize()
		{
			DataBackboneXml = string.Empty;
			DocumentsConfiguration = new CCMDocumentConfigurationCollection();
			TrackingId = string.Empty;
			StorePackage = false;
			Project = new CCMProjectIdentity();
			Template = new CCMTemplateIdentity();
			SignDocDistributionSettings = new SignDocDistributionSettings();
			OrganisationalMetaData = new OrganisationalMetaDataCollection();
			CCMServer = new IntegrationSiteIdentity();
			CCMPackageId = string.Empty;
			ImportSlotDocuments = new CCMImportSlotDocumentCollection();
			OutputManagementConfiguration = new CCMOutputManagementConfiguration();
		}

		#region DataBackBoneXml Compare

		private void CompareDataBackBone(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare)
		{
			// The check is ordinal and ignores case, so "<Data/>" and "<DATA/>" count as equal and
			// add no entry. The raw texts are shown, not display names.
			if (!DataBackboneXml.Equals(ccmComposeActivitySettingsToCompare.DataBackboneXml, StringComparison.OrdinalIgnoreCase))
			{
				properties.ChildArtefacts.AddComparisonProperty
								  (Strings.GetString(StringName.DistributionDataBackBone),
								  DataBackboneXml,
								  ccmComposeActivitySettingsToCompare.DataBackboneXml,
								  ArtefactCompareResultStatus.Changed);
			}
		}

		#endregion

		#region Tracking ID Compare

		private void CompareTrackingId(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare, VariableCollection variables, VariableCollection variablesToCompare)
		{
			// The entry resolves each side's TrackingId against that side's own variable
			// collection. An id found there appears as a display name, and any other text appears
			// as is.
			if (!TrackingId.Equals(ccmComposeActivitySettingsToCompare.TrackingId, StringComparison.OrdinalIgnoreCase))
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DistributionTrackingId),
					GetVariableName(TrackingId, variables),
					GetVariableName(ccmComposeActivitySettingsToCompare.TrackingId, variablesToCompare),
					ArtefactCompareResultStatus.Changed);
			}
		}

		#endregion

		#region Template Property Compare

		private void CompareTemplateType(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare)
		{
			// Only a two-way label is shown: any type other than CCMTemplateType.Document is
			// labelled DocumentPack.
			if (Template.TemplateType != ccmComposeActivitySettingsToCompare.Template.TemplateType)
			{
				string variableType = (Template.TemplateType == CCMTemplateType.Document) ? Strings.GetString(StringName.Document) : Strings.GetString(StringName.DocumentPack);
				string localVariableType = (ccmComposeActivitySettingsToCompare.Template.TemplateType == CCMTemplateType.Document) ? Strings.GetString(StringName.Document) : Strings.GetString(StringName.DocumentPack);

				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DistributionType),
					variableType,
					localVariableType,
					ArtefactCompareResultStatus.Changed);
			}
		}

		private void CompareTemplateSettings(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare, double version, double versionToCompareWith)
		{
			// A change of template type is reported as one complex entry, and the name and
			// configuration checks in the else branch are skipped.
			if (Template.TemplateType != ccmComposeActivitySettingsToCompare.Template.TemplateType)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.DistributionTemplate), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}
			else
			{
				// The types are equal here, so checking this side's type decides the branch for
				// both sides.
				if (Template.TemplateType == CCMTemplateType.Document)
				{
					CompareDocumentTemplate(ref properties, ccmComposeActivitySettingsToCompare, version, versionToCompareWith);
				}
				else
				{
					CompareDocumentPackTemplate(ref properties, ccmComposeActivitySettingsToCompare, version, versionToCompareWith);
				}
			}
		}

		private void CompareDocumentTemplate(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare, double version, double versionToCompareWith)
		{
			// Compares through TemplateName, which reads DocumentTemplate.Name first, ignoring
			// case.
			if (!TemplateName.Equals(ccmComposeActivitySettingsToCompare.TemplateName, StringComparison.OrdinalIgnoreCase))
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Document), TemplateName, ccmComposeActivitySettingsToCompare.TemplateName, ArtefactCompareResultStatus.Changed);
			}

			// A collection difference is reported as a single complex entry carrying both
			// versions, not item by item.
			if (!JsonConverter.CompareComplexValues(DocumentsConfiguration, ccmComposeActivitySettingsToCompare.DocumentsConfiguration))
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.DistributionDocumentsConfig), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}
		}

		private void CompareDocumentPackTemplate(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare, double version, double versionToCompareWith)
		{
			if (!TemplateName.Equals(ccmComposeActivitySettingsToCompare.TemplateName, StringComparison.OrdinalIgnoreCase))
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Document), TemplateName, ccmComposeActivitySettingsToCompare.TemplateName, ArtefactCompareResultStatus.Changed);
			}

			if (!JsonConverter.CompareComplexValues(DocumentsConfiguration, ccmComposeActivitySettingsToCompare.DocumentsConfiguration))
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.DistributionDocumentsConfig), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}

			// Import slot documents are checked only in this pack branch, so a change to them
			// under a document template adds no entry.
			if (!JsonConverter.CompareComplexValues(ImportSlotDocuments, ccmComposeActivitySettingsToCompare.ImportSlotDocuments))
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.DistributionImportSlotsConfig), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}
		}

		#endregion

		#region Store Package Property Compare

		private void CompareStorePackage(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare, VariableCollection variables, VariableCollection variablesToCompare)
		{
			// Each side's boolean is rendered as the localized Store or DoNotStore text.
			if (StorePackage != ccmComposeActivitySettingsToCompare.StorePackage)
			{
				string localValue = (StorePackage) ? Strings.GetString(StringName.Store) : Strings.GetString(StringName.DoNotStore);
				string compareValue = (ccmComposeActivitySettingsToCompare.StorePackage) ? Strings.GetString(StringName.Store) : Strings.GetString(StringName.DoNotStore);

				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DistributionStorePackage),
					localValue,
					compareValue,
					ArtefactCompareResultStatus.Changed);
			}

			// CCMPackageId is checked in this helper even when StorePackage is unchanged.
			if (!CCMPackageId.Equals(ccmComposeActivitySettingsToCompare.CCMPackageId, StringComparison.OrdinalIgnoreCase))
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DistributionPackageId),
					GetVariableName(CCMPackageId, variables),
					GetVariableName(ccmComposeActivitySettingsToCompare.CCMPackageId, variablesToCompare),
					ArtefactCompareResultStatus.Changed);
			}
		}

		private void CompareSignDocSettings(ref ArtefactCompareResult properties, CCMComposeActivityConfiguration ccmComposeActivitySettingsToCompare)
		{
			// Delegates to the sign doc settings and passes the same result, so their entries join
			// the same list.
			SignDocDistributionSettings.CompareWith(ref properties, ccmComposeActivitySettingsToCompare.SignDocDistributionSettings);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns an empty string for a null or empty id, and the variable's display name when
		/// FindVariable finds it. Otherwise it returns the id itself: an id absent from variables,
		/// such as "Ref-1", comes back unchanged.
		/// </summary>
		private string GetVariableName(string varId, DalsaTix.Core.Model.Variables.VariableCollection variables)
		{
			string variableValue = string.Empty;
			if (!string.IsNullOrEmpty(varId))
			{
				DalsaTix.Core.Model.Variables.Variable variable = variables.FindVariable(varId);
				if (variable != null)
				{
					variableValue = variable.Identity.DisplayName;
				}
				else
				{
					variableValue = varId;
				}
			}
			return variableValue;
		}

		#endregion

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		/// <summary>
		/// DataContractSerializer does not run constructors, so this sets the defaults before
		/// members are read. Members absent from the stream keep those defaults instead of null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
