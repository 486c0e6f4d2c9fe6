using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// How a .NET call made by the data access service reaches its component. The values are
    /// those of <see cref="CompleteReferenceType"/> that DotNetController loads from.
    /// </summary>
    [DataContract]
    public enum DotNetInvokeType
    {
        /// <summary>
        /// A web service proxy.
        /// </summary>
        [EnumMember]
        WebService = CompleteReferenceType.WebService,

        /// <summary>
        /// An external .NET assembly.
        /// </summary>
        [EnumMember]
        DotNetAssembly = CompleteReferenceType.ExternalDotNetAssembly,
    }

    /// <summary>
    /// What a .NET call made by the data access service executes.
    /// </summary>
    [DataContract]
    public enum DotNetClientExecType
    {
        /// <summary>
        /// A method, the first of its name.
        /// </summary>
        [EnumMember]
        Method = 0,
    }
}
