/*
 * Data contract type with no members, so it carries no serialized data.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CustomException
{
    [DataContract]
    public class ActivityEscalation
    {
    }
}
