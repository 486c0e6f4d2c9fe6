using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;

namespace Agility.Sdk.Model.References.DotNet
{
    using Core = DalsaTix.Core.Model.References.DotNet;
    /// <summary>
    /// Defines the filter options when searching for a list of references
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DotNetReferenceFilter")]
    public class DotNetReferenceFilter : IExtensibleDataObject, ICoreModelConvertible<Core.DotNetReferenceFilter>
    {
        #region Constructor
        /// <summary>
        /// SearchText starts empty rather than null, and Category starts as an instance, because
        /// ConvertFromCoreModel fills Category without a null check. Deserialized instances skip
        /// this constructor.
        /// </summary>
        public DotNetReferenceFilter()
        {
            SearchText = string.Empty;
            Category = new CategoryIdentity();
        }
        #endregion


        #region Public Properties and Methods

        /// <summary>
        /// Specifies to load the reference with at least part of the given string.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Specifies to load the references of the given Category.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the dotnet reference filter object to the core dotnet reference filter object
        /// </summary>
        /// <returns>Core dotnet reference filter object</returns>
        public Core.DotNetReferenceFilter ConvertToCoreModel()
        {
            // Category is converted unconditionally; a null Category is converted as an empty
            // one, matching the constructor default.
            var coreObject = new Core.DotNetReferenceFilter() { SearchText = this.SearchText, Category = (this.Category ?? new CategoryIdentity()).ConvertToCoreModel() };

            return coreObject;
        }

        /// <summary>
        /// Converts the core model filter object to the filter object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(Core.DotNetReferenceFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.SearchText = coreModelObject.SearchText;

            // Fills the existing Category in place. The source Category is passed on as is, even
            // when it is null.
            this.Category.ConvertFromCoreModel(coreModelObject.Category);

        }
        #endregion
    }

    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DotNetReferenceIdentityCollection")]
    public class DotNetReferenceIdentityCollection : BaseCollection<DotNetReferenceIdentity, Core.DotNetReferenceIdentity>
    {
    }
}
