using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    using System.Xml.Schema;

    /// <summary>
    /// Class The Variable Details.
    /// </summary>
    [XmlRoot(ElementName = "variabledetails")]
    [DataContract(Name = "VariableDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.VariableDetails>
    {
        /// <summary>
        ///  Property Name
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        [XmlElement("name", Form = XmlSchemaForm.Unqualified)]
        public string Name { get; set; }

        /// <summary>
        /// Property Type
        /// </summary>
        [XmlElement("type", Form = XmlSchemaForm.Unqualified)]
        [DataMember(Name = "VariableDetailsType", Order = 2, IsRequired = false)]
        public short VariableDetailsType { get; set; }

        /// <summary>
        /// Property Description
        /// </summary>
        [XmlElement("description", Form = XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Property Default Value
        /// </summary>
        [XmlElement("defaultvalue", Form = XmlSchemaForm.Unqualified)]
        [DataMember(Name = "DefaultValue", Order = 4, IsRequired = false)]
        public object DefaultValue { get; set; }

        /// <summary>
        /// The extension data programmability construct enables you to explicitly round trip the fields 
        /// that are not defined on the data contract. 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the contract type to an object model type
        /// </summary>
        /// <returns>The Variable Details in the object model representation</returns>
        public DalsaTix.Core.Model.BusinessRules.VariableDetails ConvertToCoreModel()
        {
            // ExtensionData does not travel to the core model, so unknown members received from a
            // newer client are dropped from this point onward. DefaultValue is object-typed and is
            // handed over as the same reference.
            return new DalsaTix.Core.Model.BusinessRules.VariableDetails
                {
                    DefaultValue = this.DefaultValue,
                    Description = this.Description,
                    Name = this.Name,
                    VariableDetailsType = this.VariableDetailsType
                };
        }

        /// <summary>
        /// Converts an object model type to a contract type
        /// </summary>
        /// <param name="coreModelObject">The object model representation of the Variable Details</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.VariableDetails coreModelObject)
        {
            // The argument is checked before any assignment, so an invalid call cannot leave this
            // object half-updated.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // All four fields are replaced unconditionally, so null strings or a zero
            // VariableDetailsType coming from the core model overwrite existing values.
            this.DefaultValue = coreModelObject.DefaultValue;
            this.Description = coreModelObject.Description;
            this.Name = coreModelObject.Name;
            this.VariableDetailsType = coreModelObject.VariableDetailsType;
        }
    }
}
