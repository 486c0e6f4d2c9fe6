namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Runtime.Serialization;


	/// <summary>
	/// Conditional Color collection class.
	/// </summary>
	[CollectionDataContract]
	public class ConditionalColorCollection : BaseCollection<ConditionalColor>
	{
	}
}
