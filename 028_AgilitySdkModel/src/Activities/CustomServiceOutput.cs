/*
 * Carries one named, typed output value returned by a custom service or custom method, and
 * converts it to and from the core output type. It matches the input type's shape and conversion
 * but raises no change notification. The known-type attributes let the untyped Value hold object[]
 * and object[][] under both serializers.
 */
namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the outputs from custom services/custom methods
    /// </summary>
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [DataContract(Name = "CustomServiceOutput", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [XmlInclude(typeof(object[]))]
    [XmlInclude(typeof(object[][]))]
    public class CustomServiceOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceOutput>
    {
        #region Public Properties

        /// <summary>
        /// All three members are required, so deserialization rejects a message that lacks Name,
        /// Type or Value.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = true)]
        public string Name { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember(Name = "Type", Order = 2, IsRequired = true)]
        public short Type { get; set; }

        /// <summary>
        /// Declared as object so any serializable value, including the nested arrays listed as
        /// known types, can be returned.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = true)]
        public object Value { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceOutput.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceOutput ConvertToCoreModel()
        {
            // Type is cast from short to SimpleVariableType without a range check. For example, 3
            // becomes the enum member numbered 3, or an unnamed value if there is none.
            return new DalsaTix.Core.Model.Activities.CustomServiceOutput
            {
                Name = this.Name,
                Type = (DalsaTix.Core.Model.Enumerations.SimpleVariableType)this.Type,
                Value = this.Value
            };
        }

        /// <summary>
        /// Convert model from core.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service output.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceOutput coreModelObject)
        {
            // The argument is validated before its fields are copied; the enum is cast back to
            // short, so a round trip keeps the number.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Type = (short)coreModelObject.Type;
            this.Value = coreModelObject.Value;
        }
    }
}
