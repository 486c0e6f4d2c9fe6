/*
 * Pairs a free-text search string with an optional category, and converts both to and from the
 * core SearchTextFilter.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Search;
using ServerModel = DalsaTix.Core.Model.Search;

using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Search
{
    /// <summary>
    /// This class represents the search text filter.
    /// </summary>
    [DataContract(
        Name = "SearchTextFilter",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SearchTextFilter : IExtensibleDataObject, ICoreModelConvertible<ServerModel.SearchTextFilter>
    {
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }

        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Provides a data structure to store extra data elements that are not defined in the current version of a data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public ServerModel.SearchTextFilter ConvertToCoreModel()
        {
            // The category is converted only if set, so a filter with no category produces a core
            // filter whose Category is null.
            return new ServerModel.SearchTextFilter
            {
                SearchText = this.SearchText,
                Category = Category != null ? Category.ConvertToCoreModel() : null
            };
        }

        public void ConvertFromCoreModel(ServerModel.SearchTextFilter coreModelObject)
        {
            // Validated before SearchText is read from it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            SearchText = coreModelObject.SearchText;
            // A null core category leaves any category already on this instance in place.
            // SearchText, by contrast, is always overwritten, even with null.
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }
    }
}
