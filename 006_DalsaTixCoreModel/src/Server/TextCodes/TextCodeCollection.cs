/*
 * Serializable collection data contract of text codes, adding nothing to the base collection.
 */
namespace DalsaTix.Core.Model.Server.TextCodes
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class TextCodeCollection : BaseCollection<TextCode>
    {
    }
}
