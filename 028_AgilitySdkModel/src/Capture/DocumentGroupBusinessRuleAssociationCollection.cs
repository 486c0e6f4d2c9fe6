using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>The DocumentGroupBusinessRuleAssociationCollection provides an object 
    /// representation that is a collection of DocumentGroupBusinessRuleAssociation objects.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [CollectionDataContract(Name = "DocumentGroupBusinessRuleAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupBusinessRuleAssociationCollection : BaseCollection<DocumentGroupBusinessRuleAssociation, DalsaTix.Core.Model.Capture.DocumentGroupBusinessRuleAssociation>
    {

    }
}
