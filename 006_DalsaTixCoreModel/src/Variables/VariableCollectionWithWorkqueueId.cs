namespace DalsaTix.Core.Model.Variables
{
	#region Using Directives

	using System.Runtime.Serialization;

	#endregion Using Directives

	/// <summary>
	/// No member is marked DataMember, so neither property is carried by this contract.
	/// </summary>
	[DataContract]
	public class VariableCollectionWithWorkqueueId
	{
		#region Constructors

		public VariableCollectionWithWorkqueueId()
		{
			this.Initialize();
		}

		#endregion Constructors

		#region Properties

		public VariableCollection Variables { get; set; }

		public string WorkQueueDefinitionId { get; set; }

		#endregion Properties

		#region Methods

		private void Initialize()
		{
			this.Variables = new VariableCollection();
		}

		/// <summary>
		/// Variables is always an empty collection after deserialization.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion Methods
	}
}
