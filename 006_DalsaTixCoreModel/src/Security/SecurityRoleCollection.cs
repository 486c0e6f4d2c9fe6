/*
 * Serializable collection data contract holding security roles, built on the base collection.
 */
namespace DalsaTix.Core.Model.Security
{
    using System.Runtime.Serialization;
    
    [CollectionDataContract]
    public class SecurityRoleCollection : BaseCollection<SecurityRole>
    {
    }

}
