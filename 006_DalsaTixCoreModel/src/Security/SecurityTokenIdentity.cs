namespace DalsaTix.Core.Model.Security
{
	using System;
	using System.Globalization;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Categories;

	/// <summary>
	/// Defines the identity for a security token.
	/// </summary>
	[DataContract]
	public class SecurityTokenIdentity
	{
		/// <summary>
		/// Initializes a new instance of the SecurityTokenIdentity class.
		/// </summary>
		public SecurityTokenIdentity()
		{
			// Category starts as an empty identity while Id stays null.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the SecurityTokenIdentity class.
		/// </summary>
		/// <param name="securityTokenIdentity">The security token identity.</param>
		public SecurityTokenIdentity(SecurityTokenIdentity securityTokenIdentity)
		{
			// A null source identity is rejected before Id and Category are copied.
			ArgumentValidator.ValidateForNotNull(nameof(securityTokenIdentity), securityTokenIdentity);
			this.Id = securityTokenIdentity.Id;
			// Category is assigned from the source as is, not constructed anew.
			this.Category = securityTokenIdentity.Category;
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the category.
		/// </summary>
		[DataMember]
		public CategoryIdentity Category { get; set; }

		/// <summary>
		/// Performs the set up for the SecurityTokenIdentity object.
		/// </summary>
		private void Initialize()
		{
			this.Category = new CategoryIdentity();
		}

		/// <summary>
		/// ToString method.
		/// </summary>
		/// <returns>Converts an object to its string representation.</returns>
		public override string ToString()
		{
			// Invariant culture keeps the text the same on every server locale. For Id "T1" the
			// output begins "Id:T1, Category:"; a null Category prints as an empty string.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Category:{1}", this.Id, Convert.ToString(this.Category, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips constructors, so this call supplies the Category default before
			// the payload is read.
			this.Initialize();
		}
	}
}
