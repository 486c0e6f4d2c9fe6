namespace DalsaTix.Core.Model.Security
{
	using System.Globalization;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;

	/// <summary>
	/// Defines the identity for a solution security token.
	/// </summary>
	[DataContract]
	public class SolutionSecurityTokenIdentity
	{
		/// <summary>
		/// Initializes a new instance of the SolutionSecurityTokenIdentity class.
		/// </summary>
		public SolutionSecurityTokenIdentity()
		{
			// Initialize sets nothing, so a new instance has a null Id.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the SolutionSecurityTokenIdentity class.
		/// </summary>
		/// <param name="solutionSecurityTokenIdentity">The solution security token identity.</param>
		public SolutionSecurityTokenIdentity(SolutionSecurityTokenIdentity solutionSecurityTokenIdentity)
		{
			// A null source identity is rejected before its Id is copied.
			ArgumentValidator.ValidateForNotNull(nameof(solutionSecurityTokenIdentity), solutionSecurityTokenIdentity);
			this.Id = solutionSecurityTokenIdentity.Id;
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// ToString method.
		/// </summary>
		/// <returns>Converts an object to its string representation.</returns>
		public override string ToString()
		{
			// For Id "S1" this gives "Id:S1". A null Id gives "Id:".
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}", this.Id);
		}

		/// <summary>
		/// Performs the set up for the SolutionSecurityTokenIdentity object.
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
			// Initialize is empty, so a received identity holds only the Id from the payload.
			this.Initialize();
		}
	}
}
