/*
 * Serializable session variable record: a string value with description, language, category,
 * last-modified time and localizable and secure flags. Its identity and category objects are
 * created both on construction and before deserialization.
 */
namespace DalsaTix.Core.Model.Variables
{
	#region Using Directives

	using System;
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Categories;

	#endregion Using Directives

	[DataContract]
	public class SessionVariable
	{
		#region Constructors

		public SessionVariable()
		{
			this.Initialize();
		}

		#endregion Constructors

		#region Properties

		[DataMember]
		public SessionVariableIdentity Identity { get; set; }

		[DataMember]
		public String Description { get; set; }

		[DataMember]
		public String Value { get; set; }

		[DataMember]
		public bool IsLocalizable { get; set; }

		[DataMember]
		public CategoryIdentity Category { get; set; }

		[DataMember]
		public String Language { get; set; }

		[DataMember]
		public DateTime LastModifiedDateTime { get; set; }

		[DataMember]
		public bool IsSecure { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Creates the identity and category objects so neither starts null; the two false
		/// assignments match the bool defaults.
		/// </summary>
		private void Initialize()
		{
			this.Identity = new SessionVariableIdentity();
			this.IsLocalizable = false;
			this.Category = new CategoryIdentity();
			this.IsSecure = false;
		}

		/// <summary>
		/// The constructor is skipped during DataContract deserialization, so the same defaults are
		/// set here.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion Methods
	}
}
