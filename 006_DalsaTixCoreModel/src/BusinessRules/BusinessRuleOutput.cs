/*
 * Carries one named business rule output with its SimpleVariableType and an untyped value.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// These attributes let both serializers handle a Value holding an object array or an array of
    /// object arrays.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(object[]))]
    [XmlInclude(typeof(object[][]))]
    [KnownType(typeof(object[][]))]
    [KnownType(typeof(object[]))]
    public class BusinessRuleOutput
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public SimpleVariableType Type { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
