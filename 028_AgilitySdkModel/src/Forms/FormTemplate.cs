/*
 * Moves a form template, with its identity, category, form content, modification and lock details
 * and the template it was based on, between the service contract and the core model.
 * ConvertToCoreModel returns a new core object, while ConvertFromCoreModel fills this existing
 * instance. Six of the eight members are nested SDK types, each converted by its own methods and
 * skipped when null; TouchEnabled and LastModifiedDate are value types copied as they are.
 * FormData holds a whole Form, so converting a template also runs Form's conversion on its
 * content.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormTemplate"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormTemplate", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormTemplate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormTemplate>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormTemplateIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the touch enabled.
        /// </summary>
        [DataMember(Name = "TouchEnabled", Order = 3, IsRequired = false)]
        public bool TouchEnabled { get; set; }

        /// <summary>
        /// Gets or sets the form data.
        /// </summary>
        [DataMember(Name = "FormData", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Form FormData { get; set; }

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
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the source form template identity.
        /// </summary>
        [DataMember(Name = "SourceFormTemplateIdentity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormTemplateIdentity SourceFormTemplateIdentity { get; set; }

        /// <summary>
        /// Keeps members of an incoming message that this contract does not declare, for
        /// serialization to write back; the conversions below leave it out, so those members stay
        /// on the SDK side.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormTemplate ConvertToCoreModel()
        {
            // Null nested members are skipped, so for example a template with no LockedBy leaves
            // the core LockedBy exactly as the core constructor made it.
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormTemplate();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.TouchEnabled = this.TouchEnabled;
            if (this.FormData != null)
            {
                // The form content goes through Form's own ConvertToCoreModel, so whatever that
                // conversion copies or drops applies to the template's content as well.
                coreModelObject.FormData = this.FormData.ConvertToCoreModel();
            }
            // LastModifiedDate is a non-nullable DateTime, so a message without it yields
            // DateTime.MinValue, which is copied like any real date.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            if (this.SourceFormTemplateIdentity != null)
            {
                // Identity and SourceFormTemplateIdentity share a type but are converted
                // separately, and FormTemplateIdentity.ConvertToCoreModel builds a new object each
                // time, so the core template gets two distinct instances even if both SDK members
                // point at one object.
                coreModelObject.SourceFormTemplateIdentity = this.SourceFormTemplateIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormTemplate coreModelObject)
        {
            // Runs before any member of coreModelObject is read, so every read below can rely on a
            // non-null source.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                // A fresh SDK instance is created before it is filled, so filling never writes
                // into an object that another member or caller may still reference.
                this.Identity = new Agility.Sdk.Model.Forms.FormTemplateIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.TouchEnabled = coreModelObject.TouchEnabled;
            // A null core FormData skips this block, so an instance reused from an earlier call
            // keeps its previous form content rather than being cleared.
            if (coreModelObject.FormData != null)
            {
                this.FormData = new Agility.Sdk.Model.Forms.Form();
                this.FormData.ConvertFromCoreModel(coreModelObject.FormData);
            }
            // Copied even when the core date is unset, so a core template without a date gives
            // this object DateTime.MinValue instead of keeping an earlier value.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            if (coreModelObject.LockedBy != null)
            {
                // LockedBy and LastModifiedBy each get their own ResourceIdentity, so a template
                // locked and last modified by the same resource still holds two separate objects
                // here.
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            if (coreModelObject.SourceFormTemplateIdentity != null)
            {
                this.SourceFormTemplateIdentity = new Agility.Sdk.Model.Forms.FormTemplateIdentity();
                this.SourceFormTemplateIdentity.ConvertFromCoreModel(coreModelObject.SourceFormTemplateIdentity);
            }
        }
    }
}
