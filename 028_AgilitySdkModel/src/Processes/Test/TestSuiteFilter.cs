using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreTestSuiteFilter = DalsaTix.Core.Model.Processes.Test.TestSuiteFilter;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Contains search and category filter parameters for identifying TestSuite objects.
    /// </summary>
    [DataContract(Name = "TestSuiteFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteFilter : IExtensibleDataObject, ICoreModelConvertible<CoreTestSuiteFilter>
    {
        /// <summary>
        /// Identifies the case sensitive category name used as a filter. 
        /// </summary>
        [DataMember(Name = "Category", Order = 0, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// The case insensitive text substring to search in all TestSuite objects which have the Category filter.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }


        #region Extension Data

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        // Galtarix SDK Extension Points
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Extension Data

        #region Core Model Conversion

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public CoreTestSuiteFilter ConvertToCoreModel()
        {
            // SearchText may be null, and it is passed through without trimming or case changes.
            CoreTestSuiteFilter internalModelObject = new CoreTestSuiteFilter();
            if (Category != null)
            {
                // Category matching is case sensitive, so the name is copied exactly.
                internalModelObject.Category = Category.ConvertToCoreModel();
            }

            internalModelObject.SearchText = SearchText;
            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestSuiteFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core category leaves the local Category as it was.
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            SearchText = coreModelObject.SearchText;
        }

        #endregion Core Model Conversion
    }
}
