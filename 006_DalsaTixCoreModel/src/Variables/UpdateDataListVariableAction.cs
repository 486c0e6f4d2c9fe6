/*
 * Serializable description of one update on a data-list variable. It holds the action kind, a
 * value, field-data and search-criteria mapping collections, a row index, two process identities,
 * model and field ids, and flags for top-level mapping and first-found search. The collections and
 * identities are created on construction and again before deserialization, so a caller or a stream
 * that omits them still sees empty objects rather than null.
 */
namespace DalsaTix.Core.Model.Variables
{
	#region Using Directives

	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Processes;

	#endregion Using Directives

	/// <summary>
	/// Only members marked DataMember are serialized. IsSearchTopLevelMapping is one, so it keeps
	/// its value after deserialization.
	/// </summary>
	[DataContract]
	public class UpdateDataListVariableAction
	{
		#region Constructors

		public UpdateDataListVariableAction()
		{
			this.Initialize();
		}

		#endregion Constructors

		#region Properties

		[DataMember]
		public UpdateDataListVariableActionType Action { get; set; }

		[DataMember]
		public object DataListVariableValue { get; set; }

		[DataMember]
		public DataListFieldMappingCollection FieldData { get; set; }

		[DataMember]
		public short RowIndex { get; set; }

		[DataMember]
		public DataListFieldMappingCollection SearchCriteria { get; set; }

		[DataMember]
		public ProcessIdentity CurrentProcessIdentity { get; set; }

		[DataMember]
		public ProcessIdentity AssociatedCaseProcessIdentity { get; set; }

		[DataMember]
		public string DataModelId { get; set; }

		[DataMember]
		public string MappedDataObjectModelId { get; set; }

		[DataMember]
		public bool IsTopLevelMapping { get; set; }

		[DataMember]
		public string MappedFieldId { get; set; }

		[DataMember]
		public bool ReturnFirstFound { get; set; }

		/// <summary>
		/// Whether Field Mappings within search criteria are top level mappings.
		/// </summary>
		[DataMember]
		public bool IsSearchTopLevelMapping { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Creates both mapping collections and both process identities; the string ids and flags
		/// keep their type defaults.
		/// </summary>
		private void Initialize()
		{
			this.FieldData = new DataListFieldMappingCollection();
			this.SearchCriteria = new DataListFieldMappingCollection();
			this.CurrentProcessIdentity = new ProcessIdentity();
			this.AssociatedCaseProcessIdentity = new ProcessIdentity();
		}

		/// <summary>
		/// DataContract deserialization skips the constructor, so the objects are created here
		/// before the stored members replace them.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion Methods
	}
}
