namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Runtime.Serialization;

	/// <summary>
	/// AIRagFilter collection class
	/// </summary>
	[CollectionDataContract]
	public class AIChatControlRagFilterCollection : BaseCollection<AIChatControlRagFilter>
	{
	}
}
