using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Processes
{
	/// <summary>
	/// Represents an item selected for  import/export. 
	/// </summary>
	[DataContract]
	public class ProcessItem
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public Enumerations.ProcessItemType ItemType { get; set; }
	}

	/// <summary>
	/// Represents a list of process item.
	/// </summary>
	[CollectionDataContract]
	public class ProcessItemCollection : BaseCollection<ProcessItem> { }

	/// <summary>
	/// Represents a list of ProcessMetadata objects.
	/// </summary>
	[CollectionDataContract]
	public class ProcessMetadataCollection : BaseCollection<ProcessMetadata> { }

	/// <summary>
	/// Collection of AllowedProcess items carried as a WCF collection contract.
	/// </summary>
	[CollectionDataContract]
	public class AllowedProcessCollection : BaseCollection<AllowedProcess> { }

	/// <summary>
	/// Represents a collection of the mappings of Variables with Data fields.
	/// </summary>
	[CollectionDataContract]
	public class DataObjectVariableFieldMappingCollection : BaseCollection<DataObjectVariableFieldMapping>
	{
		/// <summary>
		/// Upddate a collection of variables from mappings. 
		/// This method is different to UpdateVariablesFromDataModel because it runs after a decision is
		/// executed and it will get latest values from variables, before it was getting latest values from data object model.
		/// </summary>
		/// <param name="variables"></param>
		public void UpdateVariableValueFromDataFieldMappings(Variables.VariableCollection variables, Variables.VariableCollection initVariables)
		{
			// An empty mapping collection leaves every variable unchanged; the field-value cache
			// is created fresh per call, so values are read only once per field within one pass.
			if (Count > 0)
			{
				Dictionary<string, object> mappedDataFields = new Dictionary<string, object>();

				foreach (DataObjectVariableFieldMapping fieldMapping in this)
				{
					string serializedDataFieldModel = string.Empty;

					// remove the <Variable ID> prefix	
					(string dataObjectId, string dataObjectFieldId) = Variables.DataObjectProcessor.RemoveVarIdPrefix(fieldMapping.DataObjectVariableFieldId, serializedDataFieldModel);

					// Ids are compared case-insensitively with the invariant culture, so "abc" and
					// "ABC" match the same variable regardless of server locale.
					Variables.Variable dataObjectVariable = variables.Find(delegate (Variables.Variable var) { return var.Identity.Id.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == dataObjectId.ToUpper(System.Globalization.CultureInfo.InvariantCulture); });

					// A data-object variable whose id is missing makes Find return null and this
					// dereference throw; its Value must be the serialized data object as a string,
					// since it is cast directly.
					object dataFieldValue = GetDataFieldValue(dataObjectFieldId, (string)dataObjectVariable.Value, mappedDataFields, fieldMapping.MappedVariableId);


					// Update the Mapped Variable value
					Variables.Variable toVar = variables.Find(delegate (Variables.Variable var) { return var.Identity.Id.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == fieldMapping.MappedVariableId.ToUpper(System.Globalization.CultureInfo.InvariantCulture); });
					// A mapped variable id with no matching variable is skipped silently, unlike a
					// missing data field, which throws.
					if (toVar != null)
					{
						// Variables present in initVariables keep their current value and are
						// never overwritten from the data object, so values supplied at start take
						// priority over mapped fields.
						if (initVariables.Find(v => v.Identity.Id == toVar.Identity.Id) is null)
						{
							toVar.Value = Variables.VariableConverter.ConvertVariableValue(dataFieldValue, toVar.VariableType, string.Empty, toVar.Identity.Name, false, false, false, true, false, false, false);
						}
					}
				}
			}
		}

		public void UpdateJobVariableValueFromDataFieldMappings(Variables.JobVariableCollection variables)
		{
			if (Count > 0)
			{
				Dictionary<string, object> mappedDataFields = new Dictionary<string, object>();

				foreach (DataObjectVariableFieldMapping fieldMapping in this)
				{
					string serializedDataFieldModel = string.Empty;

					// remove the <Variable ID> prefix	
					(string dataObjectId, string dataObjectFieldId) = Variables.DataObjectProcessor.RemoveVarIdPrefix(fieldMapping.DataObjectVariableFieldId, serializedDataFieldModel);

					// Job variables are matched on Id rather than Identity.Id, again ignoring case
					// with the invariant culture; a missing data-object variable throws on the
					// next line.
					Variables.JobVariable dataObjectVariable = variables.Find(delegate (Variables.JobVariable var) { return var.Id.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == dataObjectId.ToUpper(System.Globalization.CultureInfo.InvariantCulture); });

					object dataFieldValue = GetDataFieldValue(dataObjectFieldId, (string)dataObjectVariable.Value, mappedDataFields, fieldMapping.MappedVariableId);


					// Update the Mapped Variable value
					Variables.JobVariable toVar = variables.Find(delegate (Variables.JobVariable var) { return var.Id.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == fieldMapping.MappedVariableId.ToUpper(System.Globalization.CultureInfo.InvariantCulture); });
					if (toVar != null)
					{

						// Unlike the process-variable version, there is no initial-variable check
						// here, so every mapped job variable found is overwritten.
						toVar.Value = Variables.VariableConverter.ConvertVariableValue(dataFieldValue, toVar.VariableType, string.Empty, toVar.DisplayName, false, false, false, true, false, false, false);

					}
				}
			}
		}


		/// <summary>
		/// Keep a cache of the mapped fields to improve performance once found
		/// </summary>
		/// <param name="fieldId"></param>
		/// <param name="dataModelValue"></param>
		/// <param name="mappingFields"></param>
		/// <returns></returns>
		private object GetDataFieldValue(string fieldId, string dataModelValue, Dictionary<string, object> mappingFields, string mappedVariableId)
		{
			Variables.DataObjectProcessor processor = new Variables.DataObjectProcessor();

			// The cache is keyed on the field id together with the serialized data object, so
			// the same field id in different data objects is looked up separately.
			string cacheKey = fieldId.Length.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" + fieldId + dataModelValue;
			if (!mappingFields.ContainsKey(cacheKey))
			{
				// The data object is deserialized again for every field not yet cached, even when
				// several fields come from the same object.
				Server.DataObject dataObject = processor.DeserializeDataObject(dataModelValue);
				Server.DataObjectField dataObjectField = processor.GetObjectFieldById(dataObject.Fields, fieldId);
				if (dataObjectField != null)
				{
					// The stored value may be null; ContainsKey still finds it, so a null field is
					// not looked up again.
					mappingFields.Add(cacheKey, dataObjectField.Value);
				}
				else
				{
					// A field id absent from the data object aborts the whole update with a
					// user-facing error naming the mapped variable; variables updated earlier in
					// the loop keep their new values.
					throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ErrorCode_Mapping_DataField_Not_Exist, mappedVariableId));
				}
			}
			return mappingFields[cacheKey];
		}
	}

	/// <summary>
	/// Represents a collection of workflow variable default values.
	/// </summary>
	[CollectionDataContract]
	public class ProcessRuntimeSettingsCollection : BaseCollection<ProcessRuntimeSettings> { }

	/// <summary>
	/// Represents complete information about relationships between case and stage
	/// </summary>
	[DataContract]
	public class CaseCompatibilityData
	{
		/// <summary>
		/// Case process information.
		/// </summary>
		[DataMember]
		public ProcessIdentity Case { get; set; }

		/// <summary>
		/// Instance of the stage matching the stage name
		/// </summary>
		[DataMember]
		public ProcessIdentity CaseFragment { get; set; }

		/// <summary>
		/// True if the stage matching the stage name is found,false if otherwise.
		/// </summary>
		[DataMember]
		public bool isExists { get; set; }
	}

	/// <summary>
	/// Represents a list of <see cref="CaseCompatibilityData"/> objects.
	/// </summary>
	[CollectionDataContract]
	public class CaseCompatibilityDataCollection : BaseCollection<CaseCompatibilityData> { }

	/// <summary>
	/// Represents a list of compilation errors
	/// </summary>
	[CollectionDataContract]
	public class CompilationErrorCollection : BaseCollection<System.CodeDom.Compiler.CompilerError> { }

	/// <summary>
	/// Represents a list of <see cref="ImportErrorDetails"/> objects.
	/// </summary>
	public class ImportErrorDetailsCollection : BaseCollection<ImportErrorDetails> { }

	/// <summary>
	/// Represents processes to import into the system, data ready to be imported..
	/// </summary>
	[DataContract]
	public class ImportProcessInfo
	{
		public ImportProcessInfo()
		{
			// Empty on construction for the same reason; deserialized instances depend on the
			// payload to set it.
			ImportProcessDataCollection = new ImportProcessDataCollection();
		}

		/// <summary>
		/// Represents processes to import into the system, data ready to be imported.
		/// </summary>
		[DataMember]
		public ImportProcessDataCollection ImportProcessDataCollection { get; set; }

		/// <summary>
		/// Gets or sets the instance of parent process type
		/// </summary>
		[DataMember]
		public Enumerations.ProcessType ParentProcessType { get; set; }
	}

	/// <summary>
	/// Represents a version of a process.
	/// </summary>
	[DataContract]
	public class NewMapInfo
	{
		public NewMapInfo()
		{
			// Nodes starts as an empty collection so callers can add nodes without a null check;
			// on deserialization the constructor is skipped, and Nodes stays null if the payload
			// lacks it.
			Nodes = new Nodes.ActivityNodeCollection();
		}

		/// <summary>
		/// Instance of the category identifier.
		/// </summary>
		[DataMember]
		public string CategoryId { get; set; }

		/// <summary>
		/// Instance of the category name..
		/// </summary>
		[DataMember]
		public string CategoryName { get; set; }

		/// <summary>
		/// Instance of the description.
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Instance of the overdue exception process identifier.
		/// </summary>
		[DataMember]
		public string DueOverExceptionProcessId { get; set; }

		/// <summary>
		///  Instance of the overdue exception process name.
		/// </summary>
		[DataMember]
		public string DueOverExceptionProcessName { get; set; }

		/// <summary>
		/// Instance of the expected completion time duration.
		/// </summary>
		[DataMember]
		public Targets.Duration ExpectedDuration { get; set; }

		/// <summary>
		/// Instance of the map Name
		/// </summary>
		[DataMember]
		public string MapName { get; set; }

		/// <summary>
		/// Instance of the work queue definition identifier.
		/// </summary>
		[DataMember]
		public string WorkQDefId { get; set; }

		/// <summary>
		/// Instance of the work queue definition name.
		/// </summary>
		[DataMember]
		public string WorkQDefName { get; set; }

		/// <summary>
		/// Instance of the expected cost of process execution
		/// </summary>
		[DataMember]
		public double ExpectedCost { get; set; }

		/// <summary>
		/// Instance of the ActivityNodeCollection
		/// </summary>
		[DataMember]
		public Nodes.ActivityNodeCollection Nodes
		{
			get
			{
				return activityNodeCollection;
			}
			set
			{
				activityNodeCollection = value;
			}
		}
		private DalsaTix.Core.Model.Nodes.ActivityNodeCollection activityNodeCollection;
	}

	/// <summary>
	/// Represents a collection of <see cref="ProcessActivities"/> objects.
	/// </summary>
	[CollectionDataContract]
	public class ProcessActivitiesCollection : BaseCollection<ProcessActivities> { }

	/// <summary>
	/// Represents a compatible data between process instance and associated form instance
	/// </summary>
	[DataContract]
	public class ProcessAssociatedForm
	{
		/// <summary>
		/// Gets or sets the process identity
		/// </summary>
		[DataMember]
		public ProcessIdentity ProcessIdentity { get; set; }

		/// <summary>
		/// Gets or sets the associated form identity
		/// </summary>
		[DataMember]
		public Forms.FormIdentity FormIdentity { get; set; }

		/// <summary>
		/// Gets or sets the associated form name
		/// </summary>
		[DataMember]
		public string AssociatedFormName { get; set; }
	}


	/// <summary>
	/// Represents a collection of search criteria for querying processes.
	/// </summary>
	[DataContract]
	public class ProcessesSummaryFilter
	{
		public ProcessesSummaryFilter() { }

		[DataMember]
		public Enumerations.AccessType AccessType { get; set; }

		[DataMember]
		public Categories.CategoryIdentity Category { get; set; }

		/// <summary>
		/// ProcessType is applied to the search only when this is true, since the enum's default
		/// value would otherwise always filter.
		/// </summary>
		[DataMember]
		public bool UseProcessType { get; set; }

		[DataMember]
		public Enumerations.ProcessType ProcessType { get; set; }
	}

	/// <summary>
	/// Represent the information that is
	/// needed to uniquely identify a ProcessNote.
	/// </summary>
	[DataContract]
	public class ProcessNoteIdentity
	{
		/// <summary>
		/// The name of the note
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <inheritdoc />
		public override string ToString()
		{
			// Invariant culture keeps the text the same on every server, for example "Id:42".
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Id:{0}", Id);
		}
	}

	/// <summary>
	/// Represents process instance with capture document.
	/// </summary>
	[DataContract]
	public class ProcessWithDocumentInitialization : ProcessInitialization
	{

		public ProcessWithDocumentInitialization()
		{
			Initialize();
		}

		private void Initialize()
		{
			Document = new Capture.RuntimeDocument();
			CloudOCRMode = Enumerations.CloudOCRMode.None;
		}

		/// <summary>
		/// DataContractSerializer does not run constructors, so this hook recreates the default
		/// Document and the None OCR mode before members are read; members absent from the payload
		/// keep these defaults instead of null.
		/// </summary>
		[OnDeserializing()]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the capture document objects object
		/// </summary>
		[DataMember]
		public Capture.RuntimeDocument Document { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to store or not when the job is pushed.
		/// </summary>
		[DataMember]
		public bool StoreFolderAndDocuments { get; set; }

		/// <summary>
		/// Indicates whether or not this job was spawned to Cast warm up.
		/// </summary>
		[DataMember]
		public bool IsWarmUpJob { get; set; }

		/// <summary>
		/// Gets or sets the CloudOCR mode to be used
		/// </summary>
		[DataMember]
		public Enumerations.CloudOCRMode CloudOCRMode { get; set; }
	}

	[DataContract]
	public class RevertProcessOptions
	{
		public RevertProcessOptions() { }

		[DataMember]
		public Enumerations.RevertStatus ProcessStatus { get; set; }

		[DataMember]
		public bool IgnoreDuplicateProcessName { get; set; }
	}

	[DataContract]
	public class SavedProcess
	{
		public SavedProcess()
		{
			// Default identities and log data mean a newly built SavedProcess never has null
			// members, though deserialized ones may.
			Identity = new ProcessIdentity();
			AssociatedBusinessRule = new BusinessRules.BusinessRuleIdentity();
			ProcessRollbackLogData = new ProcessRollbackLogData();
		}

		/// <summary>
		/// Gets a Identifier of the saved item.
		/// </summary>
		[DataMember]
		public ProcessIdentity Identity { get; set; }

		[DataMember]
		public BusinessRules.BusinessRuleIdentity AssociatedBusinessRule { get; set; }

		/// <summary>
		/// Gets a collection of process datafield audit logs.
		/// </summary>
		[DataMember]
		public ProcessRollbackLogData ProcessRollbackLogData { get; set; }
	}

}
