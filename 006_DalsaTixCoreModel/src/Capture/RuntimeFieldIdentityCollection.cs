using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="RuntimeFieldIdentity "/>.
	/// </summary>
	[CollectionDataContract]
	public class RuntimeFieldIdentityCollection : BaseCollection<RuntimeFieldIdentity>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldIdentityCollection" /> class.
		/// </summary>
		public RuntimeFieldIdentityCollection()
		{ }
	}
}
