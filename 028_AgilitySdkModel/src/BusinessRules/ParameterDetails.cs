/*
 * Describes a business rule parameter (name, type code, description, default value and error code
 * mapping type) as a WCF and XML serializable object. It converts to and from the core model by
 * copying each field. ErrorCodeMappingType is the only field explicitly cast, between a short and
 * the core enumeration.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    [XmlRoot(ElementName = "parameterdetails")]
    [DataContract(Name = "ParameterDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ParameterDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.ParameterDetails>
    {

        [XmlElement("name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// XmlSerializer writes this as "type", while the contract calls it "ParameterDetailsType".
        /// </summary>
        [XmlElement("type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "ParameterDetailsType", Order = 2, IsRequired = false)]
        public short ParameterDetailsType { get; set; }

        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        [XmlElement("description", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description { get; set; }

        [XmlElement("defaultvalue", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "DefaultValue", Order = 4, IsRequired = false)]
        public object DefaultValue { get; set; }

        /// <summary>
        /// This has no XmlElement attribute, so XmlSerializer names the element after the property.
        /// </summary>
        [DataMember(Name = "ErrorCodeMappingType", Order = 5, IsRequired = false)]
        public short ErrorCodeMappingType { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        public DalsaTix.Core.Model.BusinessRules.ParameterDetails ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.BusinessRules.ParameterDetails()
            {
                DefaultValue = this.DefaultValue,

                Description = this.Description,

                Name = this.Name,

                ParameterDetailsType = this.ParameterDetailsType,

                ErrorCodeMappingType = (DalsaTix.Core.Model.Enumerations.ErrorCodeMappingType)this.ErrorCodeMappingType


            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.ParameterDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // DefaultValue is typed object and shares the core object's reference.
            DefaultValue = coreModelObject.DefaultValue;

            Description = coreModelObject.Description;
            Name = coreModelObject.Name;
            ParameterDetailsType = coreModelObject.ParameterDetailsType;

            // The enum goes through int to short, so values beyond short range wrap in an
            // unchecked context; for example, 32768 becomes -32768.
            ErrorCodeMappingType = (short)(int)coreModelObject.ErrorCodeMappingType;
        }
    }
}
