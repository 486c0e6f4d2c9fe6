using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a <see cref="RuntimeFieldIdentityAttribute"/>.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Internal class for data")]
	[DataContract]
	public class RuntimeFieldIdentityAttribute
	{
		/// <summary>
		/// Gets or sets the field identity.
		/// </summary>
		/// <value>The field identity.</value>
		[DataMember]
		public RuntimeFieldIdentity FieldIdentity { get; set; }

		/// <summary>
		/// Gets or sets the field attribute.
		/// </summary>
		/// <value>The field attribute.</value>
		[DataMember]
		public RuntimeFieldIdentity FieldAttribute { get; set; }
	}
}
