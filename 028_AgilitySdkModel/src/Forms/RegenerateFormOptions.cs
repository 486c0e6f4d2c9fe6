/*
 * Carries the options of a form regeneration across the SDK service boundary as a data contract
 * and maps them onto the core RegenerateFormOptions type in either direction. Boolean flags are
 * copied as they are. Nested identities and collections are converted only when present, through
 * their own conversion methods. ConvertToCoreModel builds a new core object on each call.
 * ConvertFromCoreModel instead fills the current instance in place from a core object that must
 * not be null.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.RegenerateFormOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RegenerateFormOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RegenerateFormOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.RegenerateFormOptions>
    {
        /// <summary>
        /// Gets or sets the overwrite existing.
        /// </summary>
        [DataMember(Name = "OverwriteExisting", Order = 1, IsRequired = false)]
        public bool OverwriteExisting { get; set; }

        /// <summary>
        /// Gets or sets the release.
        /// </summary>
        [DataMember(Name = "Release", Order = 2, IsRequired = false)]
        public bool Release { get; set; }

        /// <summary>
        /// Gets or sets the new form identity.
        /// </summary>
        [DataMember(Name = "NewFormIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity NewFormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the update category.
        /// </summary>
        [DataMember(Name = "UpdateCategory", Order = 5, IsRequired = false)]
        public bool UpdateCategory { get; set; }

        /// <summary>
        /// Gets or sets the input variables.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the new resource access tokens.
        /// </summary>
        [DataMember(Name = "NewResourceAccessTokens", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection NewResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets the old resource access tokens.
        /// </summary>
        [DataMember(Name = "OldResourceAccessTokens", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection OldResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets the ignore source control item check out warning.
        /// </summary>
        [DataMember(Name = "IgnoreSourceControlItemCheckOutWarning", Order = 9, IsRequired = false)]
        public bool IgnoreSourceControlItemCheckOutWarning { get; set; }

        /// <summary>
        /// Holds members of incoming data that this contract does not define, so the data contract
        /// serializer can write them back on re-serialization; neither conversion method touches
        /// it, so such data never reaches the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.RegenerateFormOptions ConvertToCoreModel()
        {
            // A new core object is made on each call; any member not assigned below keeps the
            // value given by the core type's constructor.
            var coreModelObject = new DalsaTix.Core.Model.Forms.RegenerateFormOptions();
            coreModelObject.OverwriteExisting = this.OverwriteExisting;
            coreModelObject.Release = this.Release;
            // The identity is converted only when set; a null here leaves the core member
            // unassigned instead of producing an empty identity.
            if (this.NewFormIdentity != null)
            {
                coreModelObject.NewFormIdentity = this.NewFormIdentity.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            coreModelObject.UpdateCategory = this.UpdateCategory;
            // The core collection is created before ConvertCollectionToCoreModel is called because
            // that method fills a collection passed to it rather than returning one. A null list
            // leaves the core member unassigned, while an empty list gives an empty core
            // collection, so the two cases stay distinct.
            if (this.InputVariables != null)
            {
                coreModelObject.InputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.InputVariables.ConvertCollectionToCoreModel(coreModelObject.InputVariables);
            }
            // Uses the same create-then-fill step as the input variables; the new and old token
            // sets are each converted into a separate core collection.
            if (this.NewResourceAccessTokens != null)
            {
                coreModelObject.NewResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.NewResourceAccessTokens.ConvertCollectionToCoreModel(coreModelObject.NewResourceAccessTokens);
            }
            if (this.OldResourceAccessTokens != null)
            {
                coreModelObject.OldResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.OldResourceAccessTokens.ConvertCollectionToCoreModel(coreModelObject.OldResourceAccessTokens);
            }
            coreModelObject.IgnoreSourceControlItemCheckOutWarning = this.IgnoreSourceControlItemCheckOutWarning;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.RegenerateFormOptions coreModelObject)
        {
            // Checked before any assignment, so a null argument stops the call with no member of
            // this instance changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.OverwriteExisting = coreModelObject.OverwriteExisting;
            this.Release = coreModelObject.Release;
            // Members are overwritten in place, and when a nested core member is null this branch
            // is skipped and the instance keeps what it already held. For example, filling an
            // instance that has NewFormIdentity set from a core object without one leaves the
            // earlier identity in place.
            if (coreModelObject.NewFormIdentity != null)
            {
                this.NewFormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.NewFormIdentity.ConvertFromCoreModel(coreModelObject.NewFormIdentity);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            this.UpdateCategory = coreModelObject.UpdateCategory;
            if (coreModelObject.InputVariables != null)
            {
                // A new SDK collection replaces any existing one before it is filled, so entries
                // already on this instance are not merged with the converted entries.
                this.InputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.InputVariables.ConvertFromCoreModel(coreModelObject.InputVariables);
            }
            if (coreModelObject.NewResourceAccessTokens != null)
            {
                // The new and old token collections are rebuilt independently; one being null does
                // not affect conversion of the other.
                this.NewResourceAccessTokens = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                this.NewResourceAccessTokens.ConvertFromCoreModel(coreModelObject.NewResourceAccessTokens);
            }
            if (coreModelObject.OldResourceAccessTokens != null)
            {
                this.OldResourceAccessTokens = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                this.OldResourceAccessTokens.ConvertFromCoreModel(coreModelObject.OldResourceAccessTokens);
            }
            this.IgnoreSourceControlItemCheckOutWarning = coreModelObject.IgnoreSourceControlItemCheckOutWarning;
        }
    }
}
