namespace DalsaTix.Core.Model.Security
{
	using System.Runtime.Serialization;

	using Agility.Common;
	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Represents an item that is protected at the data level.
	/// </summary>
	[DataContract]
	public class ProtectedItem
	{
		/// <summary>
		/// Initializes a new instance of the ProtectedItem class.
		/// </summary>
		public ProtectedItem()
		{
			// Only ArtefactType is defaulted on this path. Id and ServerId stay null until set or
			// received.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the ProtectedItem class.
		/// </summary>
		/// <param name="itemId">The item id.</param>
		/// <param name="itemType">The item type.</param>
		public ProtectedItem(string itemId, SpaPackageItemType itemType)
		{
			// A null or empty item id is rejected before anything is assigned.
			ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(itemId), itemId);
			this.Id = itemId;
			this.ArtefactType = itemType;
			// The server id is taken from GlobalSettings.ServerId at construction time. Only this
			// constructor stamps it; the parameterless constructor and deserialization leave it as
			// set or received.
			this.ServerId = GlobalSettings.ServerId;
		}

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the artefact type.
		/// </summary>
		/// <value>
		/// The artefact type.
		/// </value>
		[DataMember]
		public SpaPackageItemType ArtefactType { get; set; }

		/// <summary>
		/// Gets or sets the server id.
		/// </summary>
		/// <value>
		/// The server id.
		/// </value>
		[DataMember]
		public string ServerId { get; set; }

		/// <summary>
		/// Performs the set up for the ProtectedItem object.
		/// </summary>
		private void Initialize()
		{
			// Process is the artefact type used when none is given, including payloads that omit
			// ArtefactType.
			this.ArtefactType = SpaPackageItemType.Process;
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips constructors, so this supplies the Process default before the
			// payload is read.
			this.Initialize();
		}
	}
}
