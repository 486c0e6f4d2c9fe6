namespace DalsaTix.Core.Model.Security
{
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Categories;

	/// <summary>
	/// Defines the filter for a security token.
	/// </summary>
	[DataContract]
	public class SecurityTokenFilter
	{
		/// <summary>
		/// Initializes a new instance of the SecurityTokenFilter class.
		/// </summary>
		public SecurityTokenFilter()
		{
			// Only Category is defaulted. SearchText stays null unless set or received.
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the category.
		/// </summary>
		[DataMember]
		public CategoryIdentity Category { get; set; }
		
		/// <summary>
		/// Gets or sets the search text.
		/// </summary>
		[DataMember]
		public string SearchText { get; set; }

		/// <summary>
		/// Performs the set up for the SecurityTokenFilter object.
		/// </summary>
		private void Initialize()
		{
			// A payload without Category keeps this empty instance rather than null.
			this.Category = new CategoryIdentity();
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// This runs before members are read, so the Category default also applies to incoming
			// filters.
			this.Initialize();
		}
	}
}
