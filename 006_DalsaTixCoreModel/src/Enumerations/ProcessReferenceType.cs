using System;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Values are fixed explicitly, so new members must take unused numbers rather than reuse
    /// these.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum ProcessReferenceType
    {
        [EnumMember]
        LocalScriptAssembly = 0,
        [EnumMember]
        StoreScriptAssembly = 1,
        [EnumMember]
        StoreDotNetAssembly = 2,
        [EnumMember]
        LocalDotNetAssembly = 3
    }

}
