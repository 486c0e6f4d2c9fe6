namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.ImportFormInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ImportFormInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportFormInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ImportFormInfo>
    {
        /// <summary>
        /// Gets or sets the form info xml.
        /// </summary>
        [DataMember(Name = "FormInfoXml", Order = 1, IsRequired = false)]
        public string FormInfoXml { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.ImportFormInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.ImportFormInfo();
            coreModelObject.FormInfoXml = this.FormInfoXml;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ImportFormInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FormInfoXml = coreModelObject.FormInfoXml;
        }
    }
}
