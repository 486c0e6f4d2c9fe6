using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="FieldGroupIdentity"/>.
	/// </summary>
	[CollectionDataContract]
	public class FieldGroupIdentityCollection : BaseCollection<FieldGroupIdentity>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldGroupIdentityCollection" /> class.
		/// </summary>
		public FieldGroupIdentityCollection()
		{ }
	}
}
