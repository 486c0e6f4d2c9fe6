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
        NotUsed,  //To Make Some Evaluation in Dynamic Query Project
        Avg = 5,
        none = 6,
    }
}
