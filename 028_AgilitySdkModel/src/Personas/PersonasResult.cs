namespace Agility.Sdk.Model.Personas
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Personas.PersonasResult"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PersonasResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PersonasResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Personas.PersonasResult>
    {
        /// <summary>
        /// Gets or sets the personas.
        /// </summary>
        [DataMember(Name = "Personas", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Personas.PersonaCollection Personas { get; set; }

        /// <summary>
        /// Gets or sets the page size.
        /// </summary>
        [DataMember(Name = "PageSize", Order = 2, IsRequired = false)]
        public int PageSize { get; set; }

        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        [DataMember(Name = "TotalCount", Order = 3, IsRequired = false)]
        public int TotalCount { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Personas.PersonasResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Personas.PersonasResult();
            if (this.Personas != null)
            {
                coreModelObject.Personas = new DalsaTix.Core.Model.Personas.PersonaCollection();
                this.Personas.ConvertCollectionToCoreModel(coreModelObject.Personas);
            }
            coreModelObject.PageSize = this.PageSize;
            coreModelObject.TotalCount = this.TotalCount;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Personas.PersonasResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Personas != null)
            {
                this.Personas = new Agility.Sdk.Model.Personas.PersonaCollection();
                this.Personas.ConvertFromCoreModel(coreModelObject.Personas);
            }
            this.PageSize = coreModelObject.PageSize;
            this.TotalCount = coreModelObject.TotalCount;
        }
    }
}
