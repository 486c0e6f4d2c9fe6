/*
 * Data contracts for web service reference settings, each paired with a core model type and copied
 * both ways by ConvertToCoreModel and ConvertFromCoreModel. HttpHeader holds a name and value pair
 * and raises PropertyChanged when either is set, and HttpHeaderCollection carries lists of them.
 * JsonWebSignature carries certificate data, its password and a token key id as plain
 * auto-properties. OpenAPIServiceSettings stores its two settings as short values on the wire and
 * casts them to and from core enumerations.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.References.WebServices
{
    using Core = DalsaTix.Core.Model.References.WebServices;
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "HttpHeader")]
    public class HttpHeader : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<Core.HttpHeader>
    {
        private string name;
        private string value;

        #region
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public string Value
        {
            get { return value; }
            set
            {
                // Inside a setter the bare name value means the incoming argument, so the field
                // has to be written through this.value. The getter has no such parameter and reads
                // the field directly.
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Copies name and value into a new core header; ExtensionData is not carried.
        /// </summary>
        public Core.HttpHeader ConvertToCoreModel()
        {
            var coreObject = new Core.HttpHeader()
            {
                Name = Name,
                Value = Value
            };

            return coreObject;
        }

        /// <summary>
        /// Assigns through the properties, so two PropertyChanged events fire, Name first and then
        /// Value.
        /// </summary>
        public void ConvertFromCoreModel(Core.HttpHeader coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Name = coreModelObject.Name;
            Value = coreModelObject.Value;            
        }
        #endregion

        #region Protected and Private _Methods
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion
    }

    /// <summary>
    /// Collection contract for lists of HttpHeader, paired with the core header type.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "HttpHeaderCollection")]
    public class HttpHeaderCollection : BaseCollection<HttpHeader, Core.HttpHeader>
    {
    }

    /// <summary>
    /// Has no change notification, unlike HttpHeader. Its member Order starts at 0.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JsonWebSignature")]
    public class JsonWebSignature : IExtensibleDataObject, ICoreModelConvertible<Core.JsonWebSignature>
    {
        /// <summary>
        /// Base64 encoded certificate raw bytes.
        /// </summary>
        [DataMember(Name = "Base64CertificateRawData", Order = 0, IsRequired = false)]
        public string Base64CertificateRawData { get; set; }

        /// <summary>
        /// Certificate password.
        /// </summary>
        [DataMember(Name = "CertificatePassword", Order = 1, IsRequired = false)]
        public string CertificatePassword { get; set; }

        /// <summary>
        /// Typed as object, so both conversions hand the same reference across rather than a copy.
        /// The serializer must be able to resolve its runtime type to write or read it.
        /// </summary>
        [DataMember(Name = "TokenKeyId", Order = 2, IsRequired = false)]
        public object TokenKeyId { get; set;  }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The certificate text and password are copied as they are; no Base64 decoding happens
        /// here.
        /// </summary>
        public Core.JsonWebSignature ConvertToCoreModel()
        {
            var coreObject = new Core.JsonWebSignature()
            {
                Base64CertificateRawData = Base64CertificateRawData,
                CertificatePassword = CertificatePassword,
                TokenKeyId = TokenKeyId
            };

            return coreObject;
        }

        /// <summary>
        /// Converts the JSON web signature object from the Core Model JSON web signature object.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(Core.JsonWebSignature coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Base64CertificateRawData = coreModelObject.Base64CertificateRawData;
            CertificatePassword = coreModelObject.CertificatePassword;
            TokenKeyId = coreModelObject.TokenKeyId;
        }
    }

    /// <summary>
    /// Both settings travel as short values and become enumerations only in the core model.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "OpenAPIServiceSettings")]
    public class OpenAPIServiceSettings : IExtensibleDataObject, ICoreModelConvertible<Core.OpenAPIServiceSettings>
    {
        /// <summary>
        /// Definition type for the OpenAPI service
        /// </summary>
        [DataMember(Name = "DefinitionType", Order = 0, IsRequired = false)]
        public short DefinitionType { get; set; }

        /// <summary>
        /// Specifies whether to default OpenAPI service method names or to update them according to the naming convention
        /// </summary>
        [DataMember(Name = "MethodNameGenerationMode", Order = 1, IsRequired = false)]
        public short MethodNameGenerationMode { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Casting a short to an enum does no range check. For example, a DefinitionType of 7
        /// becomes (OpenAPIDefinitionType)7 whether or not that enum defines 7.
        /// </summary>
        public Core.OpenAPIServiceSettings ConvertToCoreModel()
        {
            var coreObject = new Core.OpenAPIServiceSettings
            {
                DefinitionType = (OpenAPIDefinitionType)this.DefinitionType,
                MethodNameGenerationMode = (MethodNameGenerationMode)this.MethodNameGenerationMode
            };

            return coreObject;
        }

        /// <summary>
        /// Converts the OpenAPI service settings object from the Core Model OpenAPI service settings object.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(Core.OpenAPIServiceSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The reverse cast yields each enum's numeric value, so a value produced by
            // ConvertToCoreModel comes back unchanged.
            this.DefinitionType = (short)coreModelObject.DefinitionType;
            this.MethodNameGenerationMode = (short)coreModelObject.MethodNameGenerationMode;
        }
    }
}
