using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>The DocumentGroupProcessAssociationCollection provides an object 
    /// representation that is a collection of DocumentGroupProcessAssociation objects.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [CollectionDataContract(Name = "DocumentGroupProcessAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupProcessAssociationCollection : BaseCollection<DocumentGroupProcessAssociation, DalsaTix.Core.Model.Capture.DocumentGroupProcessAssociation>
    {

    }
}
