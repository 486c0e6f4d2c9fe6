/*
 * Error kinds for an import. None is 0, the two clash kinds are 1 and 2, then Conflict, Duplicate
 * and Process take 3 to 5.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportErrorType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        ClashingTypeVariables,
        [EnumMember]
        ClashingVariables,
        [EnumMember]
        Conflict = 3,
        [EnumMember]
        Duplicate = 4,
        [EnumMember]
        Process = 5,
        /// <summary>
        /// Variable aliases ClashingVariables (2) and VariableType aliases ClashingTypeVariables
        /// (1), so they add names but no new values.
        /// </summary>
        [EnumMember]
        Variable = ClashingVariables,
        [EnumMember]
        VariableType = ClashingTypeVariables,
    }
}
