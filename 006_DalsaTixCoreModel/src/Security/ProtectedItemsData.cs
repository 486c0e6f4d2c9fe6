namespace DalsaTix.Core.Model.Security
{
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents whether all items are protected or not. It also returns the list of protected items.
	/// </summary>
	[DataContract]
	public class ProtectedItemsData
	{
		/// <summary>
		/// Initializes a new instance of the ProtectedItemsData class.
		/// </summary>
		public ProtectedItemsData()
		{
			// A new instance protects nothing and holds an empty, non-null item list.
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets a value indicating whether The value to indicate whether all items are protected.
		/// </summary>
		[DataMember]
		public bool ProtectAllItems { get; set; }

		/// <summary>
		/// Gets or sets the protected items.
		/// </summary>
		[DataMember]
		public ProtectedItemCollection ProtectedItems { get; set; }

		/// <summary>
		/// Performs the set up for the ProtectedItemsData object.
		/// </summary>
		private void Initialize()
		{
			// All items count as unprotected unless ProtectAllItems is set or received as true.
			this.ProtectAllItems = false;
			// The list is created so that callers can add to it or search it without a null check.
			this.ProtectedItems = new ProtectedItemCollection();
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// This runs before members are read, so a payload without ProtectedItems still yields
			// an empty list.
			this.Initialize();
		}
	}
}
