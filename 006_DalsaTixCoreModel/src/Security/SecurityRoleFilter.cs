namespace DalsaTix.Core.Model.Security
{
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Categories;

	/// <summary>
	/// The security role filter.
	/// </summary>
	[DataContract]
	public class SecurityRoleFilter
	{
		/// <summary>
		/// Initializes a new instance of the SecurityRoleFilter class.
		/// </summary>
		public SecurityRoleFilter()
		{
			// Category starts as an empty identity, so the filter is never sent with a null
			// category unless one is assigned.
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the category.
		/// </summary>
		[DataMember]
		public CategoryIdentity Category { get; set; }

		/// <summary>
		/// Performs the set up for the SecurityRoleFilter object.
		/// </summary>
		private void Initialize()
		{
			// This is the only default. A payload without Category keeps this empty instance.
			this.Category = new CategoryIdentity();
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips constructors, so this call applies the Category default before
			// members are read.
			this.Initialize();
		}
	}
}
