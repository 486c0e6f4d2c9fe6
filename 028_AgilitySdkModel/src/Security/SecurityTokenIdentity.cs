/*
 * Identifies a security token by an id string and a category, and converts that pair to and from
 * the core SecurityTokenIdentity. Both property setters raise PropertyChanged, and a category is
 * converted only when it is non-null in the source.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Security;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Security
{
    /// <summary>
    /// This class represents the identifying information for a security token.
    /// </summary>
    [DataContract(
        Name = "SecurityTokenIdentity",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
    )]
    public class SecurityTokenIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.SecurityTokenIdentity>
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #region Private Members

        private ExtensionDataObject extensionDataObjectvalue;

        private String id;

        private Categories.CategoryIdentity category;
        #endregion

        #region "Constructors"
        /// <summary>
        /// Copies Id and takes the same CategoryIdentity reference rather than a new object, so
        /// edits to that category object show through both identities. ExtensionData is not carried
        /// over, and a null source Category stays null because this constructor makes no default
        /// category.
        /// </summary>
        public SecurityTokenIdentity(SecurityTokenIdentity securityTokenIdentity)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);

            this.Id = securityTokenIdentity.Id;
            this.Category = securityTokenIdentity.Category;
        }
        /// <summary>
        /// The default constructor supplies an empty category, so Category is non-null until a
        /// caller assigns null.
        /// </summary>
        public SecurityTokenIdentity()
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
        /// Represents the identity of the security token.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public String Id
        {
            get
            {
                return id;
            }

            // Setting Id raises PropertyChanged with "Id" even when the value is unchanged,
            // because the setter does no comparison.
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Represents the category of the security token. 
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category
        {
            get { return category; }
            set
            {
                category = value;
                OnPropertyChanged("Category");
            }

        }

        #region ICoreModelConvertible<SecurityTokenIdentity> Implementation

        public DalsaTix.Core.Model.Security.SecurityTokenIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.SecurityTokenIdentity();
            coreModelObject.Id = this.Id;
            // A null Category yields a core identity whose Category is whatever a new core
            // SecurityTokenIdentity starts with.
            if (Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.SecurityTokenIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            // When the core category is null, the existing Category stays, which for a
            // default-constructed identity is the empty one. Id is always overwritten.
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }
        #endregion
        /// <summary>
        /// Raises PropertyChanged for the named property. The local copy keeps the null test and
        /// the call on one delegate, and the test covers instances made by deserialization, where
        /// the event's field initializer does not run.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
