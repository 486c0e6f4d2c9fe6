namespace DalsaTix.Core.Model.Variables
{
	#region Using Directives

	using System.Runtime.Serialization;

	#endregion Using Directives

	/// <summary>
	/// Both properties are marked DataMember and carried by this contract.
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

		[DataMember]
		public VariableCollection Variables { get; set; }

		[DataMember]
		public string WorkQueueDefinitionId { get; set; }

		#endregion Properties

		#region Methods

		private void Initialize()
		{
			this.Variables = new VariableCollection();
		}

		/// <summary>
		/// Variables starts as an empty collection before the members are deserialized.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion Methods
	}
}
