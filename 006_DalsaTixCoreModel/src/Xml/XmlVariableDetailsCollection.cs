/*
 * Declares a data-contract collection of XmlVariableDetails, with all of its behaviour inherited
 * from BaseCollection.
 */
namespace DalsaTix.Core.Model.Xml
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class XmlVariableDetailsCollection : BaseCollection<XmlVariableDetails>
    {
    }
}
