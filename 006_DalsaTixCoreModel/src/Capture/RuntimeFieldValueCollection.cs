using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="RuntimeFieldValue"/>.
	/// </summary>
	[CollectionDataContract]
	public class RuntimeFieldValueCollection : BaseCollection<RuntimeFieldValue>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldValueCollection" /> class.
		/// </summary>
		public RuntimeFieldValueCollection()
		{ }
	}
}
