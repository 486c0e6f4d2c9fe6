using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class ValidateResourcesCheck
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ValidateResourcesCheck"/> class.
		/// </summary>
		public ValidateResourcesCheck()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the invalid resources.
		/// </summary>
		/// <value>The invalid resources.</value>
		[DataMember]
		public ResourceIdentityCollection InvalidResources { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ValidateResourcesCheck"/> is valid.
		/// </summary>
		/// <value><c>true</c> if valid; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool Valid { get; set; }

		/// <summary>
		/// Valid starts false, so a result counts as not valid until it is set explicitly.
		/// InvalidResources is an empty collection and never null after construction.
		/// </summary>
		private void Initialize()
		{
			InvalidResources = new ResourceIdentityCollection();
			Valid = false;
		}

		/// <summary>
		/// Reapplies the defaults before members are read, because the serializer skips the
		/// constructor.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
