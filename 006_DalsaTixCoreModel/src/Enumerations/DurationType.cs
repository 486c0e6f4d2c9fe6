/*
 * Three implicitly numbered duration kinds, Time as 0, Variable as 1 and Milestone as 2, so
 * reordering them changes their numbers.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum DurationType
    {
        [EnumMember]
        Time, 
        [EnumMember]
        Variable,
        [EnumMember]
        Milestone
    }
}
