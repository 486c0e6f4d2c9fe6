using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="RuntimeFieldIdentityAttribute"/>.
	/// </summary>
	public class RuntimeFieldIdentityAttributeCollection : BaseCollection<RuntimeFieldIdentityAttribute>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldIdentityAttributeCollection" /> class.
		/// </summary>
		public RuntimeFieldIdentityAttributeCollection()
		{ }
	}
}
