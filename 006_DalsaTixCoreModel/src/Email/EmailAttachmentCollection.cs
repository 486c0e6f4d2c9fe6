using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Email
{
	/// <summary>
	/// Defines a collection of <see cref="EmailAttachment"/> instances.
	/// </summary>
	[CollectionDataContract]
    public class EmailAttachmentCollection : BaseCollection<EmailAttachment>
	{        
	}
}
