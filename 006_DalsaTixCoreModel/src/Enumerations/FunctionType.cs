using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// NotUsed is 4; new aggregate functions inserted before it would shift its value.
    /// </summary>
    [DataContract]
    public enum FunctionType
    {
        [EnumMember]
        Sum = 0,
        [EnumMember]
        Count,
        [EnumMember]
        Max,
        [EnumMember]
        Min,
        [EnumMember]
        NotUsed,
        // Members the repositories (017, 037, 054) name.
        Additional = 5,
        ContentLastModified = 7,
        StringFilter = 10,
        UDF_SQL_Query = 11,
        Value = 12,  //To Make Some Evaluation in Dynamic Query Project
        Avg = 13,
        // Target criteria on a range; the criteria before it are static and dynamic filters.
        Range = 15,
    }
}
