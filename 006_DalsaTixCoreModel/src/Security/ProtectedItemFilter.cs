namespace DalsaTix.Core.Model.Security
{
	using System;
	using System.Runtime.Serialization;

	using Agility.Common;
	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Represents a protected item filter.
	/// </summary>
	[DataContract]
	public class ProtectedItemFilter
	{
		/// <summary>
		/// Initializes a new instance of the ProtectedItemFilter class.
		/// </summary>
		public ProtectedItemFilter()
		{
			// Only ItemType is defaulted here. Name stays null and ApplyItemTypeFilter stays
			// false.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the ProtectedItemFilter class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="applyItemTypeFilter">if set to <c>true</c> [apply item type filter].</param>
		/// <param name="itemType">Type of the item.</param>
		public ProtectedItemFilter(string name, bool applyItemTypeFilter, SpaPackageItemType itemType)
		{
			// A null or empty name is rejected before any member is assigned.
			ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(name), name);
			this.Name = name;
			// ItemType is stored as given even when applyItemTypeFilter is false. The flag and the
			// type are kept as two separate members.
			this.ItemType = itemType;
			this.ApplyItemTypeFilter = applyItemTypeFilter;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [apply item type filter].
		/// </summary>
		/// <value>
		///   <c>true</c> if [apply item type filter]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool ApplyItemTypeFilter { get; set; }

		/// <summary>
		/// Gets or sets the type of the item.
		/// </summary>
		/// <value>
		/// The type of the item.
		/// </value>
		[DataMember]
		public SpaPackageItemType ItemType { get; set; }

		/// <summary>
		/// Performs the set up for the ProtectedItemFilter object.
		/// </summary>
		private void Initialize()
		{
			// Process is the item type for a parameterless or deserialized filter whose payload
			// lacks ItemType.
			this.ItemType = SpaPackageItemType.Process;
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Constructors do not run during deserialization, so this call is what applies the
			// Process default to incoming filters.
			this.Initialize();
		}
	}
}
