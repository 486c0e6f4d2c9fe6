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
        [EnumMember]
        BeforeOrderBy = 4,
        [EnumMember]
        Both = 5,
        [EnumMember]
        BothInSelectClauseAndHiddenField = 6,
        [EnumMember]
        End = BothInSelectClauseAndHiddenField,
        [EnumMember]
        HiddenFieldInsideGroup = 8,
        [EnumMember]
        InSelectClause = 9,
        [EnumMember]
        InsideGroup = 10,
        [EnumMember]
        OutsideGroup = 11,
        [EnumMember]
        Value = 12,
        [EnumMember]
        WithCount = Both,
    }
}
