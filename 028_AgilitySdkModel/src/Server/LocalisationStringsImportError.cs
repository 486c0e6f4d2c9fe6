/*
 * Describes one failure reported for an import of localisation strings, a Name and an Error text,
 * carried to and from the core-model LocalisationStringsImportError. It implements
 * IExtensibleDataObject, so members a newer sender adds are kept in ExtensionData and written back
 * if the object is serialized again.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisationStringsImportError")]
    public class LocalisationStringsImportError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.LocalisationStringsImportError>
    {
        /// <summary>
        /// Not copied by either conversion; only the serializer reads and writes it.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        public LocalisationStringsImportError()
        {
            // A new instance converts with empty strings rather than null; a deserialized one
            // skips this constructor, so a message without Name or Error leaves them null.
            this.Name = string.Empty;
            this.Error = string.Empty;
        }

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

        [DataMember(IsRequired = false, Name = "Error", Order = 1)]
        public string Error { get; set; }

        [DataMember(IsRequired = false, Name = "Name", Order = 2)]
        public string Name { get; set; }

        public DalsaTix.Core.Model.Server.LocalisationStringsImportError ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.LocalisationStringsImportError
            {
                Error = this.Error,
                Name = this.Name,
            };
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LocalisationStringsImportError coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Error = coreModelObject.Error;
            this.Name = coreModelObject.Name;
        }
    }
}
