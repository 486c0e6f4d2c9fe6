namespace DalsaTix.Core.Model.Forms
{
	using System.Runtime.Serialization;

	/// <summary>
	/// This is an iterable collection of form columns.
	/// </summary>
	[CollectionDataContract]
	public class FormColumnCollection : BaseCollection<FormColumn>
	{
	}
}
