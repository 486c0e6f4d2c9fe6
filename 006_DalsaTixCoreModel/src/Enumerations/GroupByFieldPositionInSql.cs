using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// This enum is to distinguish different types of fields.
    /// Select field is one which appear in the 'select' in SQL Statement.
    /// Aggregate field is one which appear in the function as needed by the Reporting Engine and also as part of aggregate.
    /// Hidden field is one which does not appear in the SQL statement but added to the output as a hidden field as required by the Reporting Engine
    /// </summary>
    [DataContract]
    public enum GroupByFieldPositionInSql
    {
        /// <summary>
        /// GroupByFields is 3, after HiddenField; the values are implicit, so order matters.
        /// </summary>
        [EnumMember]
        SelectField = 0,
        [EnumMember]
        AggregateField,
        [EnumMember]
        HiddenField,
        [EnumMember]
        GroupByFields,
        // Members the repositories (017, 037, 054) name.
        BeforeOrderBy = 4,
        Both = 5,
        BothInSelectClauseAndHiddenField = 6,
        End = 7,
        HiddenFieldInsideGroup = 8,
        InSelectClause = 9,
        InsideGroup = 10,
        OutsideGroup = 11,
        Value = 12,
        WithCount = 13,
    }
}
