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
        [EnumMember]
        Additional = 5,
        [EnumMember]
        ContentLastModified = 7,
        [EnumMember]
        StringFilter = 10,
        [EnumMember]
        UDF_SQL_Query = 11,
        [EnumMember]
        Value = 12,  //To Make Some Evaluation in Dynamic Query Project
        [EnumMember]
        Avg = 13,
        // Target criteria on a range; the criteria before it are static and dynamic filters.
        [EnumMember]
        Range = 15,
    }
}
