using System.CodeDom;
using Agility.Sdk.Model.Forms.Controls;

namespace Agility.Sdk.Model.Integration.CCM
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Defines Metadata strucuture for project and subproject
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(MappedItem))]
    [XmlInclude(typeof(MappedItem))]
    public class OrganisationalMetaData : INotifyPropertyChanged, ICoreModelConvertible<Core.OrganisationalMetaData>
    {
        /// <summary> The item ID </summary>
        private string id;

        /// <summary> The item name </summary>
        private string name;

        /// <summary> The item value </summary>
        private object metaDataValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganisationalMetaData" /> class.
        /// </summary>
        public OrganisationalMetaData()
        {
        }

        /// <summary>
        ///  Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets id field.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets name field.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets item value field.
        /// </summary>
        [DataMember(Name = "MetaDataValue", Order = 2, IsRequired = false)]
        public object MetaDataValue
        {
            get
            {
                return this.metaDataValue;
            }

            set
            {
                this.metaDataValue = value;
                this.OnPropertyChanged("MetaDataValue");
            }
        }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.OrganisationalMetaData ConvertToCoreModel()
        {
            // Id and Name are copied as is. Only MetaDataValue needs type-specific handling.
            Core.OrganisationalMetaData organizationalMetaData = new Core.OrganisationalMetaData();
            organizationalMetaData.Id = Id;
            organizationalMetaData.Name = Name;
            // MetaDataValue is typed as object, and the SDK and core models use different
            // MappedItem types. An SDK MappedItem must therefore be converted. The KnownType and
            // XmlInclude attributes let serializers handle a MappedItem held in this object-typed
            // member.
            var mappedItem = MetaDataValue as Sdk.Model.Forms.Controls.MappedItem;
            if (mappedItem != null)
            {                
                organizationalMetaData.MetaDataValue = mappedItem.ConvertToCoreModel();
            }
            else
            {
                // Any other value, including null or a primitive, is passed through by reference
                // rather than copied.
                organizationalMetaData.MetaDataValue = MetaDataValue;
            }
            return organizationalMetaData;
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.OrganisationalMetaData coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            // This is the reverse of ConvertToCoreModel. A core MappedItem is wrapped in a new SDK
            // MappedItem, and anything else passes through unchanged.
            var mappedItem = coreModelObject.MetaDataValue as DalsaTix.Core.Model.Forms.Controls.MappedItem;
            if (mappedItem != null)
            {
                var metaDataValue = new MappedItem();
                metaDataValue.ConvertFromCoreModel(mappedItem);
                // Assigned through the property, so exactly one PropertyChanged is raised for
                // MetaDataValue per conversion.
                this.MetaDataValue = metaDataValue;
            }
            else
            {
                this.MetaDataValue = coreModelObject.MetaDataValue;
            }
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed between the check and
            // the call cannot cause a null invocation.
            var propertyChanged = this.PropertyChanged;

            if (propertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                propertyChanged(this, e);
            }
        }
    }
}
