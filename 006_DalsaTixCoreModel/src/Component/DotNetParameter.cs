using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    /// <summary>
    /// A parameter (or the return value) of a method of an uploaded .NET assembly.
    /// </summary>
    [DataContract]
    public class DotNetParameter
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ParameterTypeFullName { get; set; }

        [DataMember]
        public string ParameterType { get; set; }

        [DataMember]
        public bool IsByRef { get; set; }

        [DataMember]
        public bool IsEnum { get; set; }

        /// <summary>
        /// The reflected type, kept for the caller in process; it does not travel.
        /// </summary>
        public Type ParameterTypeAsType { get; set; }
    }
}
