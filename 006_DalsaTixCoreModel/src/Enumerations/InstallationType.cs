/*
 * Installation kind: Evaluation is 0 and the default, Standard is 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum InstallationType
    {
        [EnumMember]
        Evaluation,
        [EnumMember]
        Standard
    }
}
