/*
 * A serializable list of CrmField items, the fields a CrmAction sends.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [CollectionDataContract]
    public class CrmFieldCollection : BaseCollection<CrmField>
    {
    }
}
