using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="FieldIdentity"/>.
	/// </summary>
	[CollectionDataContract]
	public class FieldIdentityCollection : BaseCollection<FieldIdentity>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldIdentityCollection" /> class.
		/// </summary>
		public FieldIdentityCollection()
		{ }
	}
}
