using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.FormVariants
{
    /// <summary>
    /// Value Type for form element
    /// </summary>
    [DataContract(Name = "FormElement", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormElement : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormVariants.FormElement>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// Name is a required data member. Deserializing a payload without a Name element throws
        /// SerializationException.
        /// </summary>
        private string name;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // PropertyChanged is raised on every assignment, even when the value is unchanged.
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Converts this object into an equivalent core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Forms.FormVariants.FormElement ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.FormVariants.FormElement coreModel = new DalsaTix.Core.Model.Forms.FormVariants.FormElement();
            // Name is copied as it is; null and empty strings pass through.
            coreModel.Name = Name;
            return coreModel;
        }


        /// <summary>
        /// Converts a core model object into it's model class equivalent.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormVariants.FormElement coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // This goes through the property setter, so converting raises PropertyChanged for
            // Name.
            this.Name = coreModelObject.Name;
        }


        /// <summary>
        /// Raises PropertyChanged
        /// </summary>
        /// <param name="propertyName">Name of property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
