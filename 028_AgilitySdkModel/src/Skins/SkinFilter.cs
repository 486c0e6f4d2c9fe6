using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;

namespace Agility.Sdk.Model.Skins
{
    /// <summary>
    /// The SDK version of the <see cref="DalsaTix.Core.Model.Skins.SkinFilter"/> class.
    /// </summary>
    [DataContract(Name = "SkinFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.SkinFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SkinFilter"/> class.
        /// </summary>
        public SkinFilter()
        {
            // ConvertFromCoreModel uses CategoryIdentity without a null check, so it must stay
            // non-null. DataContractSerializer does not run this constructor on deserialization.
            this.CategoryIdentity = new CategoryIdentity();
            // Defaults to empty text rather than null for newly built filters.
            // ConvertFromCoreModel may still set it to null.
            this.SearchText = string.Empty;
        }

        /// <summary>
        /// Gets the identity of the Category.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public CategoryIdentity CategoryIdentity
        {
            // Serialized second. Order 2 places it after SearchText on the wire, even though it is
            // declared first here.
            get; set;
        }

        /// <summary>
        /// Gets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText
        {
            // Serialized first, because of Order 1.
            get; set;
        }

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get; set;
        }
        #endregion


        #region Implementation of ICoreModelConvertible<SkinFilter>

        /// <summary>
        /// Convert from its <see cref="DalsaTix.Core.Model.Skins.SkinFilter"/> representation.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.SkinFilter coreModelObject)
        {
            // Throws ArgumentNullException on null input before any field is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Converts into the existing CategoryIdentity rather than replacing it. Depends on the
            // instance created by the constructor.
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            // Copied as it is. A null here overrides the empty-string default.
            this.SearchText = coreModelObject.SearchText;
        }


        /// <summary>
        /// Convert this object to its <see cref="DalsaTix.Core.Model.Skins.SkinFilter"/> representation.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public DalsaTix.Core.Model.Skins.SkinFilter ConvertToCoreModel()
        {
            var filter = new DalsaTix.Core.Model.Skins.SkinFilter();

            // A null CategoryIdentity is converted as the empty one the constructor sets.
            filter.CategoryIdentity = (this.CategoryIdentity ?? new CategoryIdentity()).ConvertToCoreModel();
            filter.SearchText = this.SearchText;

            return filter;
        }
        #endregion
    }
}
