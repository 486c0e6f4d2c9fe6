/*
 * Describes one named input handed to a business rule validator: its value, its declared simple
 * variable type and whether it is inline. A matching data-contract collection carries several
 * inputs together.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class BusinessRuleValidatorInput
    {
        public BusinessRuleValidatorInput()
        { }

        [DataMember]
        public string BusinessRuleInputName { get; set; }

        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// The CA1721 suppression keeps the property named Type even though it collides with the
        /// inherited GetType method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "needed")]
        [DataMember]
        public SimpleVariableType Type { get; set; }

        [DataMember]
        public bool IsInline { get; set; }

    }

    [CollectionDataContract]
    public class BusinessRuleValidatorInputCollection : BaseCollection<BusinessRuleValidatorInput>
    {
    }
}
