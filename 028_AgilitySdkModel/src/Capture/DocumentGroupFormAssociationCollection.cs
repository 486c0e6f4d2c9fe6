using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>The DocumentGroupFormAssociationCollection provides an object 
    /// representation that is a collection of DocumentGroupFormAssociation objects.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [CollectionDataContract(Name = "DocumentGroupFormAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupFormAssociationCollection : BaseCollection<DocumentGroupFormAssociation, DalsaTix.Core.Model.Capture.DocumentGroupFormAssociation>
    {

    }
}
