/*
 * Maps a navigation menu between its data-contract form and the core model form.
 * ConvertToCoreModel builds a new core object, and ConvertFromCoreModel fills the SDK object it is
 * called on; both go through the same ten members in the same order. Nested identities and the
 * tree data are converted through their own ConvertToCoreModel or ConvertFromCoreModel. The two
 * collections go through collection conversion, and the dates and language string are copied
 * straight across. A null nested member is skipped in either direction rather than converted.
 * ExtensionData is copied by neither method, so members unknown to this contract survive
 * serialization but never reach the core model.
 */
namespace Agility.Sdk.Model.Navigation
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Navigation.NavigationMenu"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "NavigationMenu", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NavigationMenu : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.NavigationMenu>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        [DataMember(Name = "Control", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.NavigationControlIdentity Control { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the internal modified date.
        /// </summary>
        [DataMember(Name = "InternalModifiedDate", Order = 6, IsRequired = false)]
        public System.DateTime InternalModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the navigation data.
        /// </summary>
        [DataMember(Name = "NavigationData", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.TreeNodeEntity2 NavigationData { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [DataMember(Name = "Language", Order = 8, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the string mappings.
        /// </summary>
        [DataMember(Name = "StringMappings", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Entities.StringMappingCollection StringMappings { get; set; }

        /// <summary>
        /// Gets or sets the localised string collection.
        /// </summary>
        [DataMember(Name = "LocalisedStringCollection", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Server.LocalisedStringCollection LocalisedStringCollection { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Navigation.NavigationMenu ConvertToCoreModel()
        {
            // Each call returns a new core object, and any member skipped below stays as the core
            // constructor leaves it.
            var coreModelObject = new DalsaTix.Core.Model.Navigation.NavigationMenu();
            // A nested member is converted only when set. For a menu with Identity set and
            // Category null, the result gets a converted Identity while its Category stays as
            // constructed.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.Control != null)
            {
                coreModelObject.Control = this.Control.ConvertToCoreModel();
            }
            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }
            // DateTime values are assigned as they are, with no change of kind or time zone.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.InternalModifiedDate = this.InternalModifiedDate;
            if (this.NavigationData != null)
            {
                coreModelObject.NavigationData = this.NavigationData.ConvertToCoreModel();
            }
            // The language string is assigned, not converted, so a null stays null.
            coreModelObject.Language = this.Language;
            if (this.StringMappings != null)
            {
                // The empty core collection is created and assigned before the call because
                // ConvertCollectionToCoreModel is handed the target collection to fill rather than
                // returning one.
                coreModelObject.StringMappings = new DalsaTix.Core.Model.Entities.StringMappingEntityCollection();
                this.StringMappings.ConvertCollectionToCoreModel(coreModelObject.StringMappings);
            }
            if (this.LocalisedStringCollection != null)
            {
                // Same pattern as the string mappings: the target is created and assigned first,
                // then filled from the SDK items.
                coreModelObject.LocalisedStringCollection = new DalsaTix.Core.Model.Server.LocalisedStringCollection();
                this.LocalisedStringCollection.ConvertCollectionToCoreModel(coreModelObject.LocalisedStringCollection);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.NavigationMenu coreModelObject)
        {
            // The null check comes before any member of coreModelObject is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member leaves the matching property untouched, so refilling an existing
            // SDK object keeps its earlier value there instead of clearing it.
            if (coreModelObject.Identity != null)
            {
                // A new SDK object is created and then filled, since ConvertFromCoreModel fills
                // the object it is called on rather than returning one.
                this.Identity = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.Control != null)
            {
                this.Control = new Agility.Sdk.Model.Navigation.NavigationControlIdentity();
                this.Control.ConvertFromCoreModel(coreModelObject.Control);
            }
            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            // The dates and Language are assigned unconditionally, so unlike the nested members
            // they are always overwritten, Language with null if the core value is null.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.InternalModifiedDate = coreModelObject.InternalModifiedDate;
            if (coreModelObject.NavigationData != null)
            {
                this.NavigationData = new Agility.Sdk.Model.Navigation.TreeNodeEntity2();
                this.NavigationData.ConvertFromCoreModel(coreModelObject.NavigationData);
            }
            this.Language = coreModelObject.Language;
            if (coreModelObject.StringMappings != null)
            {
                // In this direction the collections are filled through ConvertFromCoreModel on the
                // new SDK collection, rather than by passing a target as ConvertToCoreModel does.
                this.StringMappings = new Agility.Sdk.Model.Entities.StringMappingCollection();
                this.StringMappings.ConvertFromCoreModel(coreModelObject.StringMappings);
            }
            if (coreModelObject.LocalisedStringCollection != null)
            {
                this.LocalisedStringCollection = new Agility.Sdk.Model.Server.LocalisedStringCollection();
                this.LocalisedStringCollection.ConvertFromCoreModel(coreModelObject.LocalisedStringCollection);
            }
        }
    }
}
