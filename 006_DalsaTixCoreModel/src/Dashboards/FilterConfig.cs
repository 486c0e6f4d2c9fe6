/*
 * Pairs a filter field number and name with a value of any type. Because Value is typed object,
 * the KnownType attributes are what let the serializer write and read a DateTime or one of the
 * three identity types in it.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Filter configuration for dashboards
    /// </summary>
    [Serializable]
    [DataContract]
    [System.Runtime.Serialization.KnownType(typeof(DateTime))]
    [System.Runtime.Serialization.KnownType(typeof(ProcessIdentity))]
    [System.Runtime.Serialization.KnownType(typeof(ResourceIdentity))]
    [System.Runtime.Serialization.KnownType(typeof(SessionVariableIdentity))]
    public class FilterConfig
    {
        [DataMember]
        public short FieldId { get; set; }
        /// <summary>
        /// Any other non-primitive type stored here must also be registered as a known type to
        /// serialize.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public string Name { get; set; }

        public FilterConfig()
        {
        }
    }
}
