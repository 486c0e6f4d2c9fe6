/*
 * Identifies one method of a CLR component type, down to a number that tells apart methods sharing
 * a name, along with its parameters and assembly .NET version.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    [DataContract]
    public class ClrComponentMethod
    {
        [DataMember]
        public short CompleteReferenceType { get; set; }

        [DataMember]
        public string ComponentId { get; set; }

        [DataMember]
        public string TypeId { get; set; }

        [DataMember]
        public string MethodId { get; set; }

        /// <summary>
        /// DuplicateMethodNumber keeps overloads apart when MethodId alone repeats.
        /// </summary>
        [DataMember]
        public short DuplicateMethodNumber { get; set; }

        [DataMember]
        public int PropertyInfo { get; set; }

        [DataMember]
        public DotNetParameterCollection ParametersInfo { get; set; }

        [DataMember]
        public decimal? AssemblyDotNetVersion { get; set; }
    }
}
