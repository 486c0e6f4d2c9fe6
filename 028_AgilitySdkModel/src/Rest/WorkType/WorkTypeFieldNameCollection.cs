/*
 * Collection data contract of work type field names, using default name and namespace.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest.WorkType
{
    [CollectionDataContract]
    public class WorkTypeFieldNameCollection : BaseCollection<WorkTypeFieldName> { }
}
