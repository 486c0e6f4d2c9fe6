namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormsImportWarningsInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormsImportWarningsInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormsImportWarningsInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormsImportWarningsInfo>
    {
        /// <summary>
        /// Gets or sets the import warning type.
        /// </summary>
        [DataMember(Name = "ImportWarningType", Order = 1, IsRequired = false)]
        public Int16 ImportWarningType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormsImportWarningsInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormsImportWarningsInfo();
            coreModelObject.ImportWarningType = (DalsaTix.Core.Model.Enumerations.FormsImportWarningType)this.ImportWarningType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormsImportWarningsInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ImportWarningType = (Int16)coreModelObject.ImportWarningType;
        }
    }
}
