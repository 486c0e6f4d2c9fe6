using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
	/// <summary>
	/// One filter condition, held in AIChatControlRagSettings.RagFilters and serialized with it.
	/// </summary>
	[DataContract]
	public class AIChatControlRagFilter
	{
		#region Constructors and Deserialization

		/// <summary>
		/// Initializes a new instance of the <see cref="AIChatControlRagFilter"/> class.
		/// Constructor
		/// </summary>
		public AIChatControlRagFilter()
		{
			this.Initialize();
		}

		/// <summary>
		/// Called when deserializing.
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips the constructor, so defaults are reapplied here before members
			// are read.
			this.Initialize();
		}

		#endregion Constructors and Deserialization

		#region private methods

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			// Only Identifier is reset. When absent from the payload, IndexFieldId stays null and
			// IndexFieldOperator takes the enum's zero value.
			this.Identifier = null;
		}

		#endregion private methods

		#region Public Properties

		/// <summary>
		/// Gets or sets the index field id.
		/// </summary>
		/// <value>
		/// The index field id.
		/// </value>
		[DataMember]
		public string IndexFieldId { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		[DataMember]
		public MappedItem Identifier { get; set; }

		/// <summary>
		/// Gets or sets the index field operator.
		/// </summary>
		/// <value>
		/// The index field operator.
		/// </value>
		[DataMember]
		public Enumerations.IndexFieldOperatorType IndexFieldOperator { get; set; }

		#endregion Public Properties
	}
}
