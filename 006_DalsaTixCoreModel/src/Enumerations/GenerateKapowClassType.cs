/*
 * Kinds of class to generate: Input 0 (the default), Output 1, RobotOutput 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum GenerateKapowClassType
    {
        [EnumMember]
        Input = 0,
        [EnumMember]
        Output,
        [EnumMember]
        RobotOutput,
    }
}
