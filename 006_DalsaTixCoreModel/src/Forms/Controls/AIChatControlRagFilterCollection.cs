namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Runtime.Serialization;
	using DalsaTix.Core.Model.ECM;

	/// <summary>
	/// AIRagFilter collection class
	/// </summary>
	[CollectionDataContract]
	public class AIChatControlRagFilterCollection : BaseCollection<AIChatControlRagFilter>
	{
	}
}
