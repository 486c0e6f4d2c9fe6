#region

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModel = DalsaTix.Core.Model;

#endregion

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    ///     This class is a property to be added to other classes.
    /// </summary>
    [DataContract(Name = "Country", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Country : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.Tenants.Country>
    {
        #region Implementation of INotifyPropertyChanged

        /// <summary>
        ///     One or more properties for the current entity may have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Property Change Handler method.
        /// </summary>
        /// <param name="propertyName">Name of changed property. Null if unknown.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first. A subscriber removed between the null check
            // and the call therefore cannot leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// This is the backing field for ExtensionData. Unknown members read by the serializer are
        /// kept here for round trips and never reach the core model.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        ///     Gets or sets the ExtensionData.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        #endregion

        /// <summary>
        ///     Country Code.
        /// </summary>
        [DataMember(Name = "Code", Order = 1, IsRequired = false)]
        public string Code { get; set; }

        /// <summary>
        ///     Country Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        #region ICoreModelConvertible<Country> Members

        /// <summary>
        /// Converts this object to a new core Country, copying Code and Name as they are, including
        /// null.
        /// </summary>
        public CoreModel.Tenants.Country ConvertToCoreModel()
        {
            return new CoreModel.Tenants.Country
                {
                    Code = Code,
                    Name = Name
                };
        }

        /// <summary>
        /// Copies Code and Name from the core object after the null check. The auto-properties do
        /// not raise PropertyChanged, so listeners are not told about these assignments.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Tenants.Country coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Code = coreModelObject.Code;
            Name = coreModelObject.Name;
        }

        #endregion
    }

    /// <summary>
    ///     Defines a collection of 'Country'
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Country", Justification = "valid term for us")]
    [CollectionDataContract(Name = "CountryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CountryCollection : BaseCollection<Country, CoreModel.Tenants.Country>
    {
    }
}
