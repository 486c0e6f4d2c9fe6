/*
 * Names clauses for a generator with only three distinct values: Priority 0, DueDate 1 and
 * PendingTime 2. Column and Orderby equal DueDate, while OrderByColumn and Select equal Priority.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum GeneratorClause
    {
        [EnumMember]
        Priority,
        [EnumMember]
        DueDate,
        [EnumMember]
        PendingTime,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Column = DueDate,
        [EnumMember]
        OrderByColumn = Priority,
        [EnumMember]
        Orderby = DueDate,
        [EnumMember]
        Select = Priority,
    }
}
