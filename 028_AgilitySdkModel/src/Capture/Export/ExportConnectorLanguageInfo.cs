/*
 * Holds the name, display name, culture name and description of an export connector language, and
 * converts them to and from the core model type by copying the four strings.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Export
{
    [DataContract(Name = "ExportConnectorLanguageInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorLanguageInfo : ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorLanguageInfo>
    {
        /// <summary>
        /// No Order is given, so members are written alphabetically: CultureInfoName, Description,
        /// DisplayName, Name. None is required, and an absent element leaves its property null.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string CultureInfoName { get; set; }
        [DataMember]
        public string Description { get; set; }

        public DalsaTix.Core.Model.Capture.Export.ExportConnectorLanguageInfo ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Export.ExportConnectorLanguageInfo()
            {
                CultureInfoName = this.CultureInfoName,
                Description = this.Description,
                DisplayName = this.DisplayName,
                Name = this.Name
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnectorLanguageInfo coreModelObject)
        {
            // The argument is validated before any of the four strings is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);


            this.CultureInfoName = coreModelObject.CultureInfoName;
            this.Description = coreModelObject.Description;
            this.DisplayName = coreModelObject.DisplayName;
            this.Name = coreModelObject.Name;
        }
    }
}
