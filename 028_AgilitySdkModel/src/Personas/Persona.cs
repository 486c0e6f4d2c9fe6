/*
 * Maps a persona between the service contract and the core model, one member at a time in both
 * directions. Four members (identity, category, landing page, last-modified-by) are nested SDK
 * types that convert themselves and are handled only when not null. Description and
 * LastModifiedDate are copied as they are. ConvertToCoreModel returns a new core persona, while
 * ConvertFromCoreModel fills this instance in place, so a caller creates the object first and then
 * fills it.
 */
namespace Agility.Sdk.Model.Personas
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Personas.Persona"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Persona", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Persona : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Personas.Persona>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Personas.PersonaIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the landing page.
        /// </summary>
        [DataMember(Name = "LandingPage", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity LandingPage { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Keeps unknown serialized members for round trips. It is neither read nor written by
        /// either conversion.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Personas.Persona ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Personas.Persona();
            // Each nested member is converted only when set. A null one leaves the core member as
            // the new core object was constructed.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            // Description is a string and is copied even when null, so a null here becomes null in
            // the core persona.
            coreModelObject.Description = this.Description;
            if (this.LandingPage != null)
            {
                coreModelObject.LandingPage = this.LandingPage.ConvertToCoreModel();
            }
            // LastModifiedDate is a DateTime value and is always copied. If it was never set or
            // serialized, it holds DateTime.MinValue, and that value passes through as is.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Personas.Persona coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Null core members are skipped, not cleared, so on a reused instance the earlier SDK
            // value remains.
            if (coreModelObject.Identity != null)
            {
                // A new SDK identity is created before filling because ConvertFromCoreModel works
                // on an existing instance.
                this.Identity = new Agility.Sdk.Model.Personas.PersonaIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.Description = coreModelObject.Description;
            if (coreModelObject.LandingPage != null)
            {
                this.LandingPage = new Agility.Sdk.Model.Forms.FormIdentity();
                this.LandingPage.ConvertFromCoreModel(coreModelObject.LandingPage);
            }
            // Copied unconditionally, as in ConvertToCoreModel, because neither this date nor
            // Description is a nested convertible type.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
        }
    }
}
