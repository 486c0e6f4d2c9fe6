namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CssClass"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CssClass", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CssClass : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.CssClass>
    {
        /// <summary>
        /// Gets or sets the class name.
        /// </summary>
        [DataMember(Name = "ClassName", Order = 1, IsRequired = false)]
        public string ClassName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.CssClass ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.CssClass();
            coreModelObject.ClassName = this.ClassName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.CssClass coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ClassName = coreModelObject.ClassName;
        }
    }
}
