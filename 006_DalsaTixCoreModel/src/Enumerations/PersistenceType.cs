/*
 * Data-contract persistence choice: session only (0) or a configurable period (1).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PersistenceType
    {
        [EnumMember]
        SessionOnly,
        [EnumMember]
        ConfigurablePeriod
    }
}
