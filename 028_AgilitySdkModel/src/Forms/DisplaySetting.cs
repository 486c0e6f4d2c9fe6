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
    /// A single display setting for a control
    /// </summary>
    [DataContract(Name = "DisplaySetting", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DisplaySetting : ICoreModelConvertible<CoreModel.Forms.DisplaySetting>, INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// Holds members in serialized data that this contract does not recognise, so they survive
        /// a round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string id;
        private short settings;
        private short settingControlType;

        /// <summary>
        /// The id of the html control being affected.
        /// </summary>
        [DataMember(Name = "Id", IsRequired = false, Order = 0)]
        public string Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// The display setting being applied to the html control
        /// </summary>
        [DataMember(Name = "Setting", IsRequired = false, Order = 1)]
        public short Setting
        {
            // The backing field is named settings, but the property and its wire name are both the
            // singular "Setting".
            get { return settings; }
            set
            {
                if (settings != value)
                {
                    settings = value;
                    this.OnPropertyChanged("Setting");
                }
            }
        }

        /// <summary>
        /// The type of HTML Control this display rule is setup for
        /// </summary>
        [DataMember(Name = "ControlType", IsRequired = false, Order = 2)]
        public short ControlType
        {
            get { return settingControlType; }
            set
            {
                if (settingControlType != value)
                {
                    this.settingControlType = value;
                    this.OnPropertyChanged("ControlType");
                }
            }
        }

        /// <summary>
        /// Inherits from INotifyPropertyChanged. Allows the class to raise events is the attributes are changed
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
        public CoreModel.Forms.DisplaySetting ConvertToCoreModel()
        {
            // ControlType is cast to FormControlType here, while Condition casts its ControlType
            // to SourceControlType. The same short means different things in the two classes.
            return new CoreModel.Forms.DisplaySetting
            {
                Id = Id,
                ControlType = (CoreModel.Enumerations.FormControlType)ControlType,
                Setting = (CoreModel.Enumerations.DisplayRuleSetting)Setting
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.Forms.DisplaySetting coreModelObject)
        {
            // The argument is checked before any property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            // An explicit enum-to-short cast keeps only the low 16 bits of the underlying value.
            this.ControlType = (short)coreModelObject.ControlType;
            this.Setting = (short)coreModelObject.Setting;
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
    /// Collection class for DisplaySetting Collection
    /// </summary>
    [CollectionDataContract(Name = "DisplaySettingCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DisplaySettingCollection : BaseCollection<DisplaySetting, CoreModel.Forms.DisplaySetting>
    {

    }
}
