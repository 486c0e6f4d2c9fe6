using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using CoreModel = DalsaTix.Core.Model;
    using Interfaces.CoreModelConversion;

    /// <summary>
    /// A single var being passed into a form
    /// </summary>
    [DataContract(Name = "InitializationVar", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class InitializationVar : ICoreModelConvertible<CoreModel.Forms.InitializationVar>, INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// Holds members in serialized data that this contract does not recognise, so they survive
        /// a round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string varId;
        private string varSource;

        /// <summary>
        /// The Var Id
        /// </summary>
        [DataMember(Name = "VarId", IsRequired = false, Order = 0)]
        public string VarId
        {
            get { return varId; }
            set
            {
                // Notifies only on a real change, and strings are compared by value.
                if (varId != value)
                {
                    varId = value;
                    this.OnPropertyChanged("VarId");
                }
            }
        }

        /// <summary>
        /// The Var Source
        /// </summary>
        [DataMember(Name = "VarSource", IsRequired = false, Order = 1)]
        public string VarSource
        {
            get { return varSource; }
            set
            {
                if (varSource != value)
                {
                    varSource = value;
                    this.OnPropertyChanged("VarSource");
                }
            }
        }

        /// <summary>
        /// Inherits from INotifyPropertyChanged. Allows the class to raise events if the attributes are changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the structure containing extra data.
        /// </summary>
        /// <returns>An System.Runtime.Serialization.ExtensionDataObject object that contains data that is not recognized as belonging to the data contract.</returns>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <inheritdoc />
        public CoreModel.Forms.InitializationVar ConvertToCoreModel()
        {
            // A plain copy of both strings, so null or empty values pass through as they are.
            return new CoreModel.Forms.InitializationVar
            {
                VarId = VarId,
                VarSource = VarSource,
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.Forms.InitializationVar coreModelObject)
        {
            // The argument is checked before either property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.VarId = coreModelObject.VarId;
            this.VarSource = coreModelObject.VarSource;
        }

        /// <summary>
        /// Method that invokes the PropertyChanged EventHandler and registers the PropertyChanged variable
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local guards against a subscriber being removed between the
            // null check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);

            }
        }
    }
    /// <summary>
    /// Collection class for InitalizationVarsCollection type
    /// </summary>
    [CollectionDataContract(Name = "InitializationVarsCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class InitializationVarsCollection : BaseCollection<InitializationVar, CoreModel.Forms.InitializationVar>
    {
    }
}
