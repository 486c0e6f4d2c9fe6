/*
 * Holds one named rule output with a numeric type code and an untyped value. The KnownType and
 * XmlInclude attributes let Value carry object arrays and arrays of object arrays through either
 * serializer. From the core model, currency values become invariant-culture strings while other
 * values pass through unchanged. Conversion back copies Value as it is.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents a BusinessRuleOutput
    /// </summary>
    [DataContract(Name = "BusinessRuleOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [XmlInclude(typeof(object[]))]
    [XmlInclude(typeof(object[][]))]
    public class BusinessRuleOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput>
    {
        /// <summary>
        /// Backing store for ExtensionData. The data-contract serializer keeps members it does not
        /// recognise here so they survive a round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 1, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember(Name = "Type", Order = 2, IsRequired = true)]
        public short Type { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember(Name = "Value", Order = 3, IsRequired = true)]
        public Object Value { get; set; }

        #region IExtensibleDataObject Members
        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }
        #endregion

        /// <inheritdoc/>
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput ConvertToCoreModel()
        {
            // Value is passed through untouched, so a currency value that ConvertFromCoreModel
            // turned into a string reaches the core as that string.
            var result = new DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput();
            result.Name = this.Name;
            result.Type = (DalsaTix.Core.Model.Enumerations.SimpleVariableType)this.Type;
            result.Value = this.Value;
            return result;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Type = (short)coreModelObject.Type;
            // Only CURRENCY values are rewritten. Every other type keeps the core object
            // reference.
            if (coreModelObject.Type == DalsaTix.Core.Model.Enumerations.SimpleVariableType.CURRENCY)
            {
                // The invariant culture fixes the text regardless of thread culture: a decimal
                // 1234.5 becomes "1234.5" and never "1234,5". A null value becomes an empty
                // string.
                this.Value = Convert.ToString(coreModelObject.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                this.Value = coreModelObject.Value;
            }
        }
    }
}
