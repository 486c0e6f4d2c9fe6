namespace DalsaTix.Core.Model.Security
{
	using System.Runtime.Serialization;

	using Agility.Common;
	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Represents a protected item summary.
	/// </summary>
	[DataContract]
	public class ProtectedItemSummary
	{
		/// <summary>
		/// Initializes a new instance of the ProtectedItemSummary class.
		/// </summary>
		public ProtectedItemSummary()
		{
			// Initialize sets nothing, so Id, Name and ItemType keep language defaults here.
			// ProcessType does too, which differs from the other constructor.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the ProtectedItemSummary class.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <param name="name">The name.</param>
		/// <param name="itemType">The item type.</param>
		public ProtectedItemSummary(string id, string name, SpaPackageItemType itemType)
		{
			// Both id and name must be non-null and non-empty; each is checked before any
			// assignment.
			ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(id), id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(name), name);
			this.Id = id;
			this.Name = name;
			this.ItemType = itemType;
			// ProcessType is always set to Process on this path, whatever itemType is passed.
			this.ProcessType = SpaPackageItemType.Process;
		}

		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the type of the item.
		/// </summary>
		[DataMember]
		public SpaPackageItemType ItemType { get; set; }

		/// <summary>
		/// Gets or sets the type of the process.
		/// </summary>
		[DataMember]
		public SpaPackageItemType ProcessType { get; set; }

		/// <summary>
		/// Performs the set up for the ProtectedItemSummary object.
		/// </summary>
		private void Initialize()
		{
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Initialize is empty, so a received summary holds only what the payload carries.
			// ProcessType takes the enum's zero value when absent.
			this.Initialize();
		}
	}
}
