/*
 * Describes the criteria for listing security tokens, an optional category and a search text, and
 * maps them onto the core SecurityTokenFilter. Assigning Category raises PropertyChanged through
 * OnPropertyChanged.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;

namespace Agility.Sdk.Model.Security
{
    /// <summary>
    /// This class represents the security token filter parameters.
    /// </summary>
    [DataContract(
        Name = "SecurityTokenFilter",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SecurityTokenFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.SecurityTokenFilter>
    {
        #region Private Members

        private ExtensionDataObject extensionDataObjectvalue;

        private Categories.CategoryIdentity category;

        private string searchText;
        #endregion

        #region "Constructors"
        /// <summary>
        /// A new filter starts with an empty CategoryIdentity, not null. ConvertToCoreModel
        /// therefore sends a converted empty category unless a caller first assigns null to
        /// Category.
        /// </summary>
        public SecurityTokenFilter()
        {
            Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
        }
        #endregion

        /// <summary>
        /// Provides a data structure to store extra data elements that are not defined in the current version of a data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Represents a security token category or null to search in all categories.
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category
        {
            get { return category; }
            set
            {
                category = value;
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Represents a search text filter.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
            }
        }

        #region "ICoreModelConvertible<SecurityTokenFilter> Implementation"
        public DalsaTix.Core.Model.Security.SecurityTokenFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.SecurityTokenFilter();
            // When Category is null, the core filter's Category keeps the value a new core
            // SecurityTokenFilter gives it.
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }

            coreModelObject.SearchText = this.SearchText;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.SecurityTokenFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core category leaves the current Category in place, which for a new filter is
            // the empty one from the constructor. SearchText is copied whether or not it is null.
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            this.SearchText = coreModelObject.SearchText;
        }
        #endregion


        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Reads the event into a local before testing it, so the call uses the delegate that
        /// passed the null check. PropertyChanged can be null after DataContractSerializer builds
        /// the object without running field initializers.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
